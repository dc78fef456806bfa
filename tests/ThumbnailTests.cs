using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace JallaRia.Tests
{
	public class ThumbnailTests : ControlTest
	{
		// The y of the middle of a page's thumbnail at the default size.
		private static int Middle(int pageNo)
		{
			return 8 + (pageNo - 1) * 124 + 50;
		}

		[Fact]
		public void DroppedPdfShowsAThumbnailAPage()
		{
			PDFThumbnailCtrl strip = Show(new PDFThumbnailCtrl());
			int opened = 0;
			strip.DocumentOpened += hPDFDocument => opened = hPDFDocument;
			Drop(strip, Pdf(3));
			Assert.True(strip.IsOpen);
			Assert.Equal(3, strip.PageCount);
			Assert.Equal(1, strip.CurrentPageNumber);
			Assert.Equal(opened, strip.GetPDFDocumentHandle());

			strip.ThumbnailSize = 50;
			strip.ThumbnailSize = 20;
			strip.ThumbnailSize = 400;
			Assert.Equal(50, strip.ThumbnailSize);
			strip.BackgroundColor = Color.Navy;
			Assert.Equal(Color.Navy.ToArgb(), strip.BackgroundColor.ToArgb());
			using (Bitmap shot = new Bitmap(strip.Width, strip.Height))
			{
				Native(strip).DrawToBitmap(shot, new Rectangle(Point.Empty, shot.Size));
				Assert.Equal(Color.Navy.ToArgb(), shot.GetPixel(2, 2).ToArgb());
				Assert.Equal(Color.White.ToArgb(), shot.GetPixel(strip.Width / 2, 8 + 2 * 74 + 10).ToArgb());
				Assert.Equal(Color.Navy.ToArgb(), shot.GetPixel(strip.Width / 2, 8 + 3 * 74 + 10).ToArgb());
			}

			strip.CloseDocument();
			Assert.False(strip.IsOpen);
			Assert.Equal(0, strip.CurrentPageNumber);
			strip.AttachPDFDocument(opened);
			Assert.Equal(3, strip.PageCount);
		}

		[Fact]
		public void ClickOnAThumbnailSelectsItAndTurnsThePage()
		{
			PDFThumbnailCtrl strip = Open(new PDFThumbnailCtrl(), Pdf(3));
			List<int> turned = new List<int>();
			strip.PageTurned += turned.Add;
			Mouse(strip, "OnMouseDown", strip.Width / 2, Middle(3));
			Assert.Equal(3, strip.CurrentPageNumber);
			Assert.Equal(1, strip.SelectedPageCount);

			strip.GotoPage(2);
			strip.GotoPage(2);
			strip.GotoPage(9);
			Assert.Equal(2, strip.CurrentPageNumber);
			strip.ResetView();
			Assert.Equal(new[] { 3, 2, 1 }, turned);
		}

		[Fact]
		public void ArrowKeysTurnPagesAndFocusAndSizeGoToTheNativeStrip()
		{
			PDFThumbnailCtrl strip = Open(new PDFThumbnailCtrl(), Pdf(2), DockStyle.Left);
			Key(strip, Keys.Down);
			Assert.Equal(2, strip.CurrentPageNumber);
			Key(strip, Keys.Up);
			Assert.Equal(1, strip.CurrentPageNumber);

			Show(new TextBox(), DockStyle.Top).Focus();
			Application.DoEvents();
			Assert.False(strip.HasFocus);
			strip.Focus();
			Application.DoEvents();
			Assert.True(strip.HasFocus);

			strip.Width = 120;
			Application.DoEvents();
			Assert.Equal(new Rectangle(Point.Empty, strip.ClientSize), Native(strip).Bounds);
		}
	}
}
