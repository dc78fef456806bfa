using System;
using System.Windows.Forms;
using JallaRia;

namespace JallaRia.Example
{
	/// <summary>
	/// A thumbnail strip beside a page view, showing the same document: drop a PDF file on
	/// either of them.
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static void Main()
		{
			Application.Run(CreateForm());
		}

		public static Form CreateForm()
		{
			Form form = new Form { Text = "JallaRia", Width = 900, Height = 700 };
			PDFPageViewCtrl view = new PDFPageViewCtrl { Dock = DockStyle.Fill };
			PDFThumbnailCtrl thumbnails = new PDFThumbnailCtrl { Dock = DockStyle.Left, Width = 160 };
			form.Controls.Add(view);
			form.Controls.Add(thumbnails);

			view.DocumentOpened += hPDFDocument => thumbnails.AttachPDFDocument(hPDFDocument);
			thumbnails.DocumentOpened += hPDFDocument => view.AttachPDFDocument(hPDFDocument);
			view.PageTurned += pageNumber => thumbnails.GotoPage(pageNumber);
			thumbnails.PageTurned += pageNumber => view.GotoPage(pageNumber);
			return form;
		}
	}
}
