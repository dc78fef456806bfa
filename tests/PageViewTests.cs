using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace JallaRia.Tests
{
	public class PageViewTests : ControlTest
	{
		[Fact]
		public void DroppedPdfOpensAndCanBeAttachedElsewhereAndClosed()
		{
			PDFPageViewCtrl view = Show(new PDFPageViewCtrl());
			string[] dropped = null;
			int opened = 0;
			view.DragDropFiles += files => { dropped = files; return 1; };
			view.DocumentOpened += hPDFDocument => opened = hPDFDocument;
			string pdf = Pdf(3);
			Drop(view, pdf, "second.pdf");

			Assert.Equal(new[] { pdf, "second.pdf" }, dropped);
			Assert.True(view.IsOpen);
			Assert.Equal(3, view.PageCount);
			Assert.Equal(1, view.CurrentPageNumber);
			Assert.NotEqual(0, opened);
			Assert.Equal(opened, view.GetPDFDocumentHandle());

			PDFPageViewCtrl other = Show(new PDFPageViewCtrl(), DockStyle.Right);
			other.DocumentOpened += hPDFDocument => opened = 0;
			other.AttachPDFDocument(view.GetPDFDocumentHandle());
			Assert.Equal(3, other.PageCount);
			Assert.Equal(view.GetPDFDocumentHandle(), opened);

			view.CloseDocument();
			Assert.False(view.IsOpen);
			Assert.Equal(0, view.CurrentPageNumber);
			Assert.Equal(0, view.GetPDFDocumentHandle());
			Assert.True(other.IsOpen);
		}

		[Fact]
		public void DropOpensNothingWhenTheHandlerTakesItOrTheFileIsNoPdf()
		{
			PDFPageViewCtrl view = Show(new PDFPageViewCtrl());
			int answer = 0;
			view.DragDropFiles += files => answer;
			Drop(view, Pdf(1));
			Assert.False(view.IsOpen);

			answer = 2;
			string text = Path.GetTempFileName();
			File.WriteAllText(text, "not a PDF");
			Answer("");
			Drop(view, text);
			Assert.False(view.IsOpen);
			Assert.Equal(0, view.PageCount);
		}

		[Fact]
		public void PagesTurnWithinTheDocumentAndRaisePageTurned()
		{
			PDFPageViewCtrl view = Open(new PDFPageViewCtrl(), Pdf(3));
			List<int> turned = new List<int>();
			view.PageTurned += turned.Add;

			Assert.True(view.GotoPage(3));
			Assert.True(view.GotoPreviousPage());
			Assert.True(view.GotoFirstPage());
			Assert.True(view.GotoNextPage());
			Assert.True(view.GotoLastPage());
			Assert.True(view.GotoPage(3));
			Assert.Equal(new[] { 3, 2, 1, 2, 3 }, turned);

			Assert.False(view.GotoNextPage());
			Assert.False(view.GotoPage(0));
			Assert.False(view.GotoPage(4));
			Assert.Equal(3, view.CurrentPageNumber);

			view.CloseDocument();
			Assert.False(view.GotoFirstPage());
			Assert.Equal(0, view.CurrentPageNumber);
		}

		[Fact]
		public void ArrowKeysTurnPagesAndFocusAndSizeGoToTheNativeView()
		{
			PDFPageViewCtrl view = Open(new PDFPageViewCtrl(), Pdf(3));
			Key(view, Keys.Right);
			Key(view, Keys.Down);
			Key(view, Keys.Down);
			Assert.Equal(3, view.CurrentPageNumber);
			Key(view, Keys.Left);
			Assert.Equal(2, view.CurrentPageNumber);

			PreviewKeyDownEventArgs preview = new PreviewKeyDownEventArgs(Keys.Up);
			Call(view, "OnPreviewKeyDown", preview);
			Assert.True(preview.IsInputKey);

			TextBox box = Show(new TextBox(), DockStyle.Top);
			box.Focus();
			Application.DoEvents();
			Assert.False(view.HasFocus);
			view.Focus();
			Application.DoEvents();
			Assert.True(view.HasFocus);

			view.Dock = DockStyle.None;
			view.Size = new Size(300, 200);
			Application.DoEvents();
			Assert.Equal(new Rectangle(Point.Empty, view.ClientSize), Native(view).Bounds);
		}
	}
}
