/*
 * Base class for xUnit tests of the viewer controls. Each test instance owns one 640×480 form, and
 * Show puts controls on it and pumps messages. The static helpers drive the control's first child
 * by invoking protected Control handlers through reflection, read back the pixels it paints, and
 * write throwaway PDF files. Native, Drop, Mouse, Key and Pixels all go through
 * control.Controls[0], so they need a control that already holds its child, which the tests get
 * from Show or Open. Answer must be armed before the call that shows a modal dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace JallaRia.Tests
{
	// Hosts the controls on a shown Form, as a program does, and plays the user's part.
	public abstract class ControlTest : IDisposable
	{
		/// <summary>
		/// Shared by all helpers of one test instance: Show adds to it, and Answer ties its timer's
		/// life to this form's disposal.
		/// </summary>
		protected readonly Form m_form = new Form { Width = 640, Height = 480 };

		/// <summary>
		/// xUnit makes one instance per test and calls Dispose afterwards, so each test starts with
		/// a fresh form. Disposing it also disposes the controls that Show added and raises
		/// Disposed, which disposes any Answer timer.
		/// </summary>
		public void Dispose()
		{
			m_form.Dispose();
		}

		/// <summary>
		/// Docks the control before adding it, then shows the form and runs DoEvents so queued
		/// window messages are handled before the test goes on. A second call adds to the same
		/// form, so tests pass DockStyle.Right or Top to place another control beside the first.
		/// </summary>
		protected T Show<T>(T control, DockStyle dock = DockStyle.Fill) where T : Control
		{
			control.Dock = dock;
			m_form.Controls.Add(control);
			m_form.Show();
			Application.DoEvents();
			return control;
		}

		// The native window that the control made as its child.
		protected static Control Native(Control control)
		{
			// An empty Controls collection makes this indexer throw ArgumentOutOfRangeException.
			return control.Controls[0];
		}

		protected T Open<T>(T control, string pdf, DockStyle dock = DockStyle.Fill) where T : Control
		{
			// Opening goes through the same drop path that a user's drag would take.
			Drop(Show(control, dock), pdf);
			return control;
		}

		protected static void Call(Control control, string method, EventArgs e)
		{
			// GetMethod looks the name up on Control, so it must name a non-public instance method
			// with a single overload. Invoke dispatches to the concrete control's override, and
			// DoEvents then lets messages posted by the handler run before the test asserts.
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
			Application.DoEvents();
		}

		protected static void Drop(Control control, params string[] files)
		{
			// The data carries the paths under DataFormats.FileDrop, with key state and point 0
			// and Copy as both the allowed and the chosen effect.
			Call(Native(control), "OnDragDrop", new DragEventArgs(new DataObject(DataFormats.FileDrop, files), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
		}

		protected static void Mouse(Control control, string method, int x, int y, MouseButtons button = MouseButtons.Left)
		{
			// One click and wheel delta 0; x and y are in the child's client coordinates.
			Call(Native(control), method, new MouseEventArgs(button, 1, x, y, 0));
		}

		// The colours that the native window paints at the points.
		protected static int[] Pixels(Control control, params Point[] points)
		{
			// The bitmap has the outer control's size while the child draws into it, and a point
			// outside the bitmap makes GetPixel throw. Colours come back as ARGB ints to compare
			// with Color.ToArgb().
			using (Bitmap shot = new Bitmap(control.Width, control.Height))
			{
				Native(control).DrawToBitmap(shot, new Rectangle(Point.Empty, shot.Size));
				return points.Select(p => shot.GetPixel(p.X, p.Y).ToArgb()).ToArray();
			}
		}

		internal static DramevanViewerSDK.Document Doc(int hPDFDocument)
		{
			// Turns a handle that a control reports into its document object, so tests can inspect
			// the pages and their objects.
			return DramevanViewerSDK.Document.FromHandle(hPDFDocument);
		}

		protected static void Key(Control control, Keys key)
		{
			// The Keys value may carry modifiers, as in Keys.Control | Keys.F.
			Call(Native(control), "OnKeyDown", new KeyEventArgs(key));
		}

		// Answers the modal dialogs that come next: a text for the first text box and OK, or
		// null for Cancel.
		protected void Answer(params string[] answers)
		{
			Queue<string> queue = new Queue<string>(answers);
			HashSet<Form> answered = new HashSet<Form>();
			// A Windows Forms timer ticks on the UI thread, also inside the modal loop of
			// ShowDialog that blocks the test, so each tick can close whichever dialog is showing
			// at that moment.
			Timer timer = new Timer { Interval = 200 };
			timer.Tick += (s, e) =>
			{
				// The answered set keeps a dialog that is still closing from taking a second
				// answer on a later tick.
				Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible && !answered.Contains(f));
				if (dialog == null || queue.Count == 0)
					return;
				answered.Add(dialog);
				string answer = queue.Dequeue();
				TextBox box = dialog.Controls.OfType<TextBox>().FirstOrDefault();
				if (box != null)
					box.Text = answer;
				// Setting DialogResult closes a modal form. An empty string still means OK, with
				// an empty text box.
				dialog.DialogResult = answer == null ? DialogResult.Cancel : DialogResult.OK;
				// If fewer dialogs appear than there are answers, the timer keeps ticking until
				// the form's disposal below.
				if (queue.Count == 0)
					timer.Stop();
			};
			m_form.Disposed += (s, e) => timer.Dispose();
			timer.Start();
		}

		// A one-page PDF with user password "u" and owner password "o" that withholds printing.
		protected static readonly string Secret = Path.Combine(Path.GetDirectoryName(typeof(ControlTest).Assembly.Location), "secret.pdf");

		// Writes a PDF of US Letter pages, each showing its text; page 1 may link to a page.
		protected static string Pdf(string[] texts, int linkTo = 0)
		{
			// Objects are numbered from 1: catalog, page tree, font, then page i at 4 + 2i and its
			// content stream at 5 + 2i. For three texts the pages are 4, 6 and 8 and the contents
			// 5, 7 and 9. A linkTo of 3 targets object 2 + 2·3 = 8, the third page, and a linkTo
			// of 0 adds no link.
			List<string> objects = new List<string>
			{
				"<< /Type /Catalog /Pages 2 0 R >>",
				"<< /Type /Pages /Kids [" + string.Join(" ", texts.Select((t, i) => (4 + 2 * i) + " 0 R")) + "] /Count " + texts.Length + " >>",
				"<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"
			};
			for (int i = 0; i < texts.Length; i++)
			{
				// The link rectangle is in PDF user space, whose origin is the page's bottom left
				// corner.
				string link = i == 0 && linkTo > 0 ? " /Annots [<< /Type /Annot /Subtype /Link /Rect [72 600 272 700] /A << /S /GoTo /D [" + (2 + 2 * linkTo) + " 0 R /Fit] >> >>]" : "";
				string content = "BT /F1 24 Tf 72 720 Td (" + texts[i] + ") Tj ET";
				objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * i) + " 0 R" + link + " >>");
				// Length counts characters, which equal bytes because the file is written as
				// ASCII.
				objects.Add("<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream");
			}
			StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
			List<int> offsets = new List<int>();
			for (int i = 0; i < objects.Count; i++)
			{
				// Offsets are StringBuilder positions, which match byte offsets only because all
				// of the text is ASCII.
				offsets.Add(pdf.Length);
				pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
			}
			int xref = pdf.Length;
			// The table starts at object 0, the free entry, hence objects.Count + 1 in both the
			// header and /Size. Each entry is 20 bytes: a 10-digit offset, a space, a 5-digit
			// generation, a space, the flag, then a space and a newline.
			pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
			offsets.ForEach(o => pdf.Append(o.ToString("D10")).Append(" 00000 n \n"));
			pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
			// Each call writes a new, uniquely named temp file; nothing here deletes it.
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
			File.WriteAllText(path, pdf.ToString(), Encoding.ASCII);
			return path;
		}

		protected static string Pdf(int pages)
		{
			// Pdf(3) gives pages reading page1, page2 and page3, with no link.
			return Pdf(Enumerable.Range(1, pages).Select(n => "page" + n).ToArray());
		}
	}
}
