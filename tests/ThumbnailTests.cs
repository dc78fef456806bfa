/*
 * Exercises the thumbnail strip control end to end: each test shows or opens it on a generated PDF
 * and drives it through drops, simulated mouse and key input and its public methods. The tests
 * then check page numbers, selection, page text order, rotation and permissions. Page text is read
 * back from the native document through the strip's handle, so edits are checked against the
 * document itself rather than the control's own counters.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace JallaRia.Tests
{
	public class ThumbnailTests : ControlTest
	{
		// The y of the middle of a page's thumbnail at the default size.
		private static int Middle(int pageNo)
		{
			// Page 3 gives 8 + 2 * 124 + 50 = 306.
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

			// Only the first size is expected to stick; the control should ignore 20 and 400.
			strip.ThumbnailSize = 50;
			strip.ThumbnailSize = 20;
			strip.ThumbnailSize = 400;
			Assert.Equal(50, strip.ThumbnailSize);
			strip.BackgroundColor = Color.Navy;
			Assert.Equal(Color.Navy.ToArgb(), strip.BackgroundColor.ToArgb());
			int navy = Color.Navy.ToArgb();
			// With three pages at size 50, the probe at y 166 should land on a page and the one at
			// 240 past the last page, on the background.
			Assert.Equal(new[] { navy, Color.White.ToArgb(), navy }, Pixels(strip, new Point(2, 2), new Point(strip.Width / 2, 8 + 2 * 74 + 10), new Point(strip.Width / 2, 8 + 3 * 74 + 10)));

			strip.CloseDocument();
			Assert.False(strip.IsOpen);
			Assert.Equal(0, strip.CurrentPageNumber);
			// Closing must leave the native handle usable, since reattaching it brings back all
			// three pages.
			strip.AttachPDFDocument(opened);
			Assert.Equal(3, strip.PageCount);
		}

		[Fact]
		public void ClickOnAThumbnailSelectsItAndTurnsThePage()
		{
			PDFThumbnailCtrl strip = Open(new PDFThumbnailCtrl(), Pdf(3));
			List<int> turned = new List<int>();
			strip.PageTurned += turned.Add;
			// A press alone selects and turns the page; no release is sent.
			Mouse(strip, "OnMouseDown", strip.Width / 2, Middle(3));
			Assert.Equal(3, strip.CurrentPageNumber);
			Assert.Equal(1, strip.SelectedPageCount);

			strip.GotoPage(2);
			strip.GotoPage(2);
			strip.GotoPage(9);
			Assert.Equal(2, strip.CurrentPageNumber);
			strip.ResetView();
			// Going to the current page again adds no event and page 9 is out of range, so only
			// the click, the first GotoPage(2) and ResetView are recorded.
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

			// Focusing another control first proves that the later Focus call moves focus back to
			// the native strip.
			Show(new TextBox(), DockStyle.Top).Focus();
			Application.DoEvents();
			Assert.False(strip.HasFocus);
			strip.Focus();
			Application.DoEvents();
			Assert.True(strip.HasFocus);

			strip.Width = 120;
			Application.DoEvents();
			// After a resize the native child window is expected to fill the client area.
			Assert.Equal(new Rectangle(Point.Empty, strip.ClientSize), Native(strip).Bounds);
		}

		private static string Texts(PDFThumbnailCtrl strip)
		{
			return string.Join(" ", Doc(strip.GetPDFDocumentHandle()).Pages.Select(p => p.Text));
		}

		[Fact]
		public void SelectedPagesAreMovedCopiedAndRotated()
		{
			PDFThumbnailCtrl strip = Open(new PDFThumbnailCtrl(), Pdf(new[] { "one", "two", "three", "four" }), DockStyle.Left);
			// The page view shares the strip's document handle, so it should see the strip's
			// edits.
			PDFPageViewCtrl view = Show(new PDFPageViewCtrl());
			view.AttachPDFDocument(strip.GetPDFDocumentHandle());
			strip.MovePages(0);
			strip.SelectPage(4, true);
			strip.MovePages(5);
			strip.MovePages(-1);
			strip.MovePages(0);
			// The out-of-range targets should change nothing; the net effect is page four moving
			// to the front.
			Assert.Equal("four one two three", Texts(strip));

			strip.SelectAll(false);
			strip.SelectPage(2, true);
			strip.CopyPages(4);
			Assert.Equal("four one two three one", Texts(strip));
			// The copy shows up in the view as well because both controls hold the same document.
			Assert.Equal(5, view.PageCount);

			strip.SelectAll(false);
			strip.GotoPage(3);
			strip.RotatePages(90);
			// With nothing selected, rotation should apply to the current page and select it.
			Assert.Equal(1, strip.SelectedPageCount);
			Assert.Equal(90, strip.GetPageRotation(3));
			Assert.Equal(90, view.GetPageRotation(3));
		}

		[Fact]
		public void SelectedPagesAreCutPastedDeletedAndRestored()
		{
			PDFThumbnailCtrl strip = Open(new PDFThumbnailCtrl(), Pdf(4));
			Assert.False(strip.CanCut || strip.CanCopy || strip.CanDelete || strip.CanUndo || strip.IsModified);
			strip.SelectPage(2, true);
			strip.SelectPage(3, true);
			strip.Delete();
			Assert.Equal("page1 page4", Texts(strip));
			Assert.True(strip.IsModified);
			strip.Undo();
			Assert.Equal("page1 page2 page3 page4", Texts(strip));
			strip.Redo();
			strip.Undo();
			// After Redo and a second Undo the history should be empty, so one step has been
			// undone twice.
			Assert.False(strip.CanUndo);

			strip.SelectAll(true);
			// Deleting every page should be refused, so the following Delete leaves all four
			// pages.
			Assert.False(strip.CanDelete);
			strip.Delete();
			strip.SelectAll(false);
			strip.SelectPage(1, true);
			strip.Cut();
			Assert.True(strip.CanPaste);
			strip.GotoPage(2);
			strip.Paste();
			// After the cut, the second page is page3, and the pasted page should land right after
			// it.
			Assert.Equal("page2 page3 page1 page4", Texts(strip));

			strip.CtrlStyle = (int)DramevanCtrlStyle.AGCS_READONLY;
			Assert.False(strip.CanModifyPage || strip.CanUndo || strip.CanPaste || strip.CanCut);
			strip.SelectPage(1, true);
			// In read-only style these edits should do nothing, so four pages remain.
			strip.Delete();
			strip.Undo();
			Assert.Equal(4, strip.PageCount);
		}

		[Fact]
		public void ProtectedPdfTellsItsPermissions()
		{
			PDFThumbnailCtrl strip = Show(new PDFThumbnailCtrl());
			// The password reply is queued before the drop so the prompt raised by opening can be
			// answered.
			Answer("u");
			Drop(strip, Secret);
			Assert.True(strip.HasUserPassword && strip.HasOwnerPassword && strip.IsLockedByOwnerPassword);
			Assert.Equal(-2056, strip.SecurityPermissionFlag);
			strip.SecurityPermissionFlag = -4;
			Assert.False(strip.IsLockedByOwnerPassword);
			strip.SecurityPermissionFlag = -1024 - 4;
			Assert.False(strip.CanModifyPage);
		}
	}
}
