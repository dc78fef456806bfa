/*
 * xUnit tests for PDFPageViewCtrl. Each test builds a fresh control on the base class's form and
 * opens a generated PDF by a simulated drop. It then drives the control through reflected
 * handlers, keys and queued dialog answers, and checks its properties, the events it raises and
 * the pixels its child paints. The expected numbers come from Pdf's Letter pages of 612 by 792
 * points, and the fit-width assertion implies that at 100% one point takes one pixel.
 */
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
			// Both paths reach the handler in order. With the handler answering 1, the test
			// expects the three-page first file to open; second.pdf need not exist.
			Drop(view, pdf, "second.pdf");

			Assert.Equal(new[] { pdf, "second.pdf" }, dropped);
			Assert.True(view.IsOpen);
			Assert.Equal(3, view.PageCount);
			Assert.Equal(1, view.CurrentPageNumber);
			Assert.NotEqual(0, opened);
			Assert.Equal(opened, view.GetPDFDocumentHandle());

			PDFPageViewCtrl other = Show(new PDFPageViewCtrl(), DockStyle.Right);
			// This handler would reset opened to 0. The assertion below that opened still equals
			// the nonzero handle therefore shows that attaching raised no DocumentOpened on the
			// second control.
			other.DocumentOpened += hPDFDocument => opened = 0;
			other.AttachPDFDocument(view.GetPDFDocumentHandle());
			Assert.Equal(3, other.PageCount);
			Assert.Equal(view.GetPDFDocumentHandle(), opened);

			// Closing one view leaves the document open in the view it was attached to.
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
			// An answer of 0 is expected to keep the control from opening anything itself.
			view.DragDropFiles += files => answer;
			Drop(view, Pdf(1));
			Assert.False(view.IsOpen);

			answer = 2;
			string text = Path.GetTempFileName();
			File.WriteAllText(text, "not a PDF");
			// Queues OK for the one dialog that the failed open of a non-PDF is expected to show;
			// without it, the modal dialog would block the test.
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
			// Page 3 is already current here, so this call returns true but adds nothing: turned
			// holds five numbers for six calls.
			Assert.True(view.GotoPage(3));
			Assert.Equal(new[] { 3, 2, 1, 2, 3 }, turned);

			// From the last page, and for numbers outside 1..3, the moves fail and the current
			// page stays 3.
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
			// Three forward keys from page 1 must end on page 3, the last page.
			Key(view, Keys.Right);
			Key(view, Keys.Down);
			Key(view, Keys.Down);
			Assert.Equal(3, view.CurrentPageNumber);
			Key(view, Keys.Left);
			Assert.Equal(2, view.CurrentPageNumber);

			// Up has to be reported as an input key so that the arrow reaches the control's key
			// handling instead of moving focus.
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

			// After undocking and resizing, the native child must fill the control's client area
			// exactly.
			view.Dock = DockStyle.None;
			view.Size = new Size(300, 200);
			Application.DoEvents();
			Assert.Equal(new Rectangle(Point.Empty, view.ClientSize), Native(view).Bounds);
		}

		[Fact]
		public void ZoomRatioRaisesZoomOnAChangeAndStepsAlongTheLadder()
		{
			PDFPageViewCtrl view = Open(new PDFPageViewCtrl(), Pdf(4));
			List<float> zooms = new List<float>();
			view.Zoom += zooms.Add;
			view.ZoomRatio = 150;
			// Setting the same ratio again raises no second Zoom, and 5 and 8000 are rejected
			// without an event, so the list holds only 150.
			view.ZoomRatio = 150;
			view.ZoomRatio = 5;
			view.ZoomRatio = 8000;
			Assert.Equal(150, view.ZoomRatio);
			Assert.Equal(new[] { 150f }, zooms);
			Assert.Equal(6400, view.ZoomRatioLimit);

			// The ladder steps from 100 to 125 upward and to 75 downward, and at its ends, 6400
			// and 10, it returns the ratio itself. So 10 is a valid ratio while 5 is not.
			view.ZoomRatio = 100;
			Assert.Equal(125, view.GetNextZoomRatio(true));
			Assert.Equal(75, view.GetNextZoomRatio(false));
			view.ZoomRatio = 6400;
			Assert.Equal(6400, view.GetNextZoomRatio(true));
			view.ZoomRatio = 10;
			Assert.Equal(10, view.GetNextZoomRatio(false));
		}

		[Fact]
		public void FitModesFollowTheWindowAndLayoutsShowThePages()
		{
			PDFPageViewCtrl view = Open(new PDFPageViewCtrl(), Pdf(4));
			view.ViewMode = DramevanViewMode.AVM_FITWIDTH;
			// 7 is no defined mode, and setting it leaves fit width in place.
			view.ViewMode = (DramevanViewMode)7;
			Assert.Equal(DramevanViewMode.AVM_FITWIDTH, view.ViewMode);
			// Expected ratio = (client width − 20) × 100 / 612, where 612 is the page width. For
			// example, a client width of 632 gives 612 × 100 / 612 = 100. The one-digit precision
			// allows for rounding.
			Assert.Equal((view.ClientSize.Width - 20) * 100f / 612, view.ZoomRatio, 1);
			m_form.Width = 500;
			Application.DoEvents();
			Assert.Equal((view.ClientSize.Width - 20) * 100f / 612, view.ZoomRatio, 1);
			view.ViewMode = DramevanViewMode.AVM_FITPAGE;
			// Fit page uses the height against the page's 792 points instead.
			Assert.Equal((view.ClientSize.Height - 20) * 100f / 792, view.ZoomRatio, 1);

			m_form.Width = 640;
			view.ZoomRatio = 50;
			// Setting an explicit ratio switches the mode to custom.
			Assert.Equal(DramevanViewMode.AVM_CUSTOM, view.ViewMode);
			view.BackgroundColor = Color.Navy;
			int middle = view.ClientSize.Width / 2, navy = Color.Navy.ToArgb(), white = Color.White.ToArgb();
			// At 50% a page is 306 pixels wide, with edges at middle ± 153. So middle + 155 lies 2
			// pixels right of the edge, in the dim grey shadow, and middle + 160 lies on the navy
			// background.
			Assert.Equal(new[] { navy, navy, Color.DimGray.ToArgb() }, Pixels(view, new Point(2, 2), new Point(middle + 160, 200), new Point(middle + 155, 200)));
			view.PageShadow = false;
			view.PageLayout = DramevanPageLayout.APL_TWOUP;
			// 9 is no defined layout and is ignored.
			view.PageLayout = (DramevanPageLayout)9;
			Assert.Equal(DramevanPageLayout.APL_TWOUP, view.PageLayout);
			// With two 306-pixel pages side by side, points 160 pixels either side of the middle
			// both fall on a page.
			Assert.Equal(new[] { white, white }, Pixels(view, new Point(middle - 160, 200), new Point(middle + 160, 200)));
			view.ShowCoverPageDuringTwoUp = true;
			// With the cover page shown on its own, the first row holds only page 1, expected on
			// the left half, so the right point finds background.
			Assert.Equal(new[] { white, navy }, Pixels(view, new Point(middle - 100, 200), new Point(middle + 160, 200)));
			view.PageLayout = DramevanPageLayout.APL_CONTINUOUS;
			// At 50% a page is 396 pixels high; y 410 is expected in the gap after page 1, and y
			// 430 on page 2.
			Assert.Equal(new[] { navy, white }, Pixels(view, new Point(middle, 410), new Point(middle, 430)));
		}

		[Fact]
		public void ViewHistoryGoesBackAndForward()
		{
			PDFPageViewCtrl view = Open(new PDFPageViewCtrl(), Pdf(4));
			Assert.False(view.CanUndoView);
			view.GotoPage(3);
			view.ZoomRatio = 200;
			// Undo first takes back the zoom, and a second undo takes back the page turn.
			view.UndoView();
			Assert.Equal(new[] { 3f, 100 }, new[] { view.CurrentPageNumber, view.ZoomRatio });
			view.UndoView();
			Assert.Equal(new[] { 1f, 100 }, new[] { view.CurrentPageNumber, view.ZoomRatio });
			Assert.False(view.CanUndoView);
			view.RedoView();
			Assert.Equal(new[] { 3f, 100 }, new[] { view.CurrentPageNumber, view.ZoomRatio });
			// Redo restored only the page turn, so the zoom to 200 is still there to redo.
			Assert.True(view.CanRedoView);

			view.ResetView();
			Assert.Equal(new[] { 1f, 100 }, new[] { view.CurrentPageNumber, view.ZoomRatio });
			// Resetting discards the redo entries, but it is itself an undoable step: undo returns
			// to page 3.
			Assert.False(view.CanRedoView);
			view.UndoView();
			Assert.Equal(3, view.CurrentPageNumber);
		}

		private void Drag(PDFPageViewCtrl view, int x, int y)
		{
			// The drag spans 100 by 80 pixels of the child, and the button goes up where the mouse
			// stopped.
			Mouse(view, "OnMouseDown", x, y);
			Mouse(view, "OnMouseMove", x + 100, y + 80);
			Mouse(view, "OnMouseUp", x + 100, y + 80);
		}

		[Fact]
		public void DragInAnInsertModeAddsAnObjectAndObjEditSelectsIt()
		{
			PDFPageViewCtrl view = Open(new PDFPageViewCtrl(), Pdf(new[] { "one", "two", "three" }, 3));
			// Page 1 starts with one object, the link annotation that Pdf writes when linkTo is
			// set.
			Assert.Equal(1, view.GetObjectCount(1));
			string added = null;
			view.ObjectAdded += objectId => added = objectId;
			view.SelectMode = DramevanSelectMode.ASM_INS_RECTANGLE;
			// ASM_CUSTOM1 is refused, and the rectangle mode stays.
			view.SelectMode = DramevanSelectMode.ASM_CUSTOM1;
			Assert.Equal(DramevanSelectMode.ASM_INS_RECTANGLE, view.SelectMode);
			Drag(view, 300, 250);

			Assert.Equal(2, view.GetObjectCount(1));
			DramevanObject o = Doc(view.GetPDFDocumentHandle()).Pages[0].Objects[1];
			Assert.Equal(added, o.Id);
			Assert.Equal(DramevanObjectType.OT_ANT_SQUARE, o.Type);
			LogicalPoint from = (LogicalPoint)o.Coordinates[0], to = (LogicalPoint)o.Coordinates[1];
			// At 100% the drag of 100 by 80 pixels must become a square that is 100 by 80 logical
			// units on page 1.
			Assert.Equal(new[] { 1, 1, 100, 80 }, new[] { from.PageNumber, to.PageNumber, to.X - from.X, to.Y - from.Y });
			Assert.Equal("Arial", o.Property.FontName);

			view.SelectMode = DramevanSelectMode.ASM_OBJEDIT;
			// 350,290 lies inside the square from 300,250 to 400,330, so the click selects it;
			// 500,400 lies outside, so that click clears the selection.
			Mouse(view, "OnMouseDown", 350, 290);
			Assert.Equal(1, view.SelectedObjectCount);
			Mouse(view, "OnMouseDown", 500, 400);
			Assert.Equal(0, view.SelectedObjectCount);
			view.SelectAll(true);
			// Select all takes both objects on the page: the link and the new square.
			Assert.Equal(2, view.SelectedObjectCount);
			view.ClearSelect();
			Assert.Equal(0, view.SelectedObjectCount);

			// 300,290 is on the square's left edge, expected red. Hiding objects must leave the
			// white page there.
			Assert.Equal(Color.Red.ToArgb(), Pixels(view, new Point(300, 290))[0]);
			view.CtrlStyle = (int)DramevanCtrlStyle.AGCS_HIDEOBJECTS;
			Assert.Equal(Color.White.ToArgb(), Pixels(view, new Point(300, 290))[0]);
		}

		[Fact]
		public void SelectedObjectsAreCutPastedUndoneAndPagesRotated()
		{
			PDFPageViewCtrl view = Open(new PDFPageViewCtrl(), Pdf(new[] { "one", "two", "three" }, 3));
			Assert.False(view.CanCut || view.CanCopy || view.CanDelete || view.CanUndo || view.IsModified);
			// With nothing selected, Cut must change nothing.
			view.Cut();
			Assert.Equal(1, view.GetObjectCount(1));

			view.SelectAll(true);
			// Page 1 holds only the link here, so cutting everything leaves zero objects and fills
			// the clipboard.
			view.Cut();
			Assert.Equal(0, view.GetObjectCount(1));
			Assert.True(view.CanPaste);
			view.Paste();
			Assert.Equal(1, view.GetObjectCount(1));
			view.Undo();
			Assert.Equal(0, view.GetObjectCount(1));
			// The document stays modified after the undo.
			Assert.True(view.IsModified);
			view.Redo();
			Assert.Equal(1, view.GetObjectCount(1));
			view.RotatePages(2, 90);
			view.RotatePages(2, -180);
			// 0 + 90 = 90, and 90 − 180 = −90, which is reported as 270.
			Assert.Equal(270, view.GetPageRotation(2));

			view.CtrlStyle = (int)DramevanCtrlStyle.AGCS_READONLY;
			Assert.False(view.CanModifyAnnotation || view.CanModifyPage || view.CanUndo || view.CanPaste);
			view.SelectAll(true);
			view.Delete();
			view.RotatePages(2, 90);
			// In read-only mode, delete, rotate and undo must all leave the count at 1 and the
			// rotation at 270.
			view.Undo();
			Assert.Equal(new[] { 1, 270 }, new[] { view.GetObjectCount(1), view.GetPageRotation(2) });
		}

		[Fact]
		public void MouseHandlersAnswerWhetherTheViewActs()
		{
			PDFPageViewCtrl view = Open(new PDFPageViewCtrl(), Pdf(1));
			List<string> raised = new List<string>();
			int answer = 1;
			view.MouseDownC += (btnType, nFlags, point) => { raised.Add("down " + btnType + " " + nFlags + " " + point); return answer; };
			view.MouseMoveC += (nFlags, point) => { raised.Add("move"); return 2; };
			view.MouseUpC += (btnType, nFlags, point) => { raised.Add("up"); return 2; };
			view.DoubleClickC += (btnType, nFlags, point) => { raised.Add("double"); return 2; };
			view.ContextMenuC += point => { raised.Add("menu " + point); return 0; };
			view.SelectMode = DramevanSelectMode.ASM_INS_OVAL;
			Drag(view, 300, 250);
			// MouseDownC answering 1 stops the oval from being inserted, though move and up are
			// still raised. An answer of 2 lets the second drag insert it.
			Assert.Equal(0, view.GetObjectCount(1));
			answer = 2;
			Drag(view, 300, 250);
			Assert.Equal(1, view.GetObjectCount(1));

			Mouse(view, "OnMouseDoubleClick", 300, 250);
			Mouse(view, "OnMouseUp", 20, 30, MouseButtons.Right);
			// nFlags is 1 for the left button. The double click raises only DoubleClickC, and the
			// right-button up raises MouseUpC and then ContextMenuC with its point.
			Assert.Equal(new[] { "down AMBT_LBUTTON 1 {X=300,Y=250}", "move", "up", "down AMBT_LBUTTON 1 {X=300,Y=250}", "move", "up", "double", "up", "menu {X=20,Y=30}" }, raised);
		}

		[Fact]
		public void ClickOnALinkRaisesDoActionAndByDefaultTurnsThePage()
		{
			PDFPageViewCtrl view = Open(new PDFPageViewCtrl(), Pdf(new[] { "one", "two", "three" }, 3));
			string action = null;
			PDFPageViewCtrl.DoActionEventHandler handler = (actionType, data) => { action = actionType + " " + data; return 0; };
			view.DoAction += handler;
			Mouse(view, "OnMouseDown", 150, 150);
			Mouse(view, "OnMouseUp", 150, 150);
			// The handler gets the link's GoTo to page 3 and answers 0, so the view stays on page
			// 1. A button-up alone is enough to trigger the link.
			Assert.Equal("AGAT_GOTO 3", action);
			Assert.Equal(1, view.CurrentPageNumber);

			view.DoAction -= handler;
			// Without a handler, a release off the link keeps page 1, and a release on it turns to
			// page 3.
			Mouse(view, "OnMouseUp", 500, 400);
			Assert.Equal(1, view.CurrentPageNumber);
			Mouse(view, "OnMouseUp", 150, 150);
			Assert.Equal(3, view.CurrentPageNumber);
		}

		[Fact]
		public void DialogsChangeTheDefaultsOfTheCurrentModeOrTheSelectedObjects()
		{
			PDFPageViewCtrl view = Open(new PDFPageViewCtrl(), Pdf(1));
			List<DramevanSelectMode> changed = new List<DramevanSelectMode>();
			view.DefaultObjectPropertyChanged += changed.Add;
			view.SelectMode = DramevanSelectMode.ASM_INS_OVAL;
			// Oval mode offers no font style, while textbox mode does. Each default dialog in an
			// insert mode raises the change event with that mode.
			Assert.False(view.CanModifyFontStyle);
			Answer("");
			view.ShowObjectPropertyDialog();
			view.SelectMode = DramevanSelectMode.ASM_INS_TEXTBOX;
			Assert.True(view.CanModifyFontStyle);
			Answer("");
			view.ShowFontStyleDialog();
			Assert.Equal("ASM_INS_OVAL ASM_INS_TEXTBOX", string.Join(" ", changed));

			Drag(view, 300, 250);
			view.SelectAll(true);
			view.SelectMode = DramevanSelectMode.ASM_OBJEDIT;
			Assert.True(view.CanModifyFontStyle);
			Answer("");
			view.ShowObjectPropertyDialog();
			// With objects selected in edit mode, the property dialog changes the objects and not
			// the defaults, so no event is added.
			Assert.Equal(2, changed.Count);
			view.Undo();
			// One undo still leaves an earlier step to undo.
			Assert.True(view.CanUndo);
			Answer("");
			view.ShowDocumentPropertyDialog();
		}

		[Fact]
		public void SearchGoesToThePagesHoldingTheTextAndWrapsRound()
		{
			PDFPageViewCtrl view = Open(new PDFPageViewCtrl(), Pdf(new[] { "pear", "apple", "an apple" }));
			Answer("apple");
			view.SearchNext();
			// The first match is page 2. The next search goes to page 3 without having seen all
			// pages, and the third wraps back to 2 with all pages searched.
			Assert.Equal(2, view.CurrentPageNumber);
			Assert.True(view.IsSearched);
			view.SearchNext();
			Assert.False(view.IsSearchedAll);
			view.SearchNext();
			Assert.Equal(2, view.CurrentPageNumber);
			Assert.True(view.IsSearchedAll);
			view.SearchPrevious();
			// Searching backwards from page 2 wraps round to page 3.
			Assert.Equal(3, view.CurrentPageNumber);

			Answer("plum");
			Key(view, Keys.Control | Keys.F);
			// A text that matches nowhere leaves the page where it was, clears IsSearched and
			// still marks the search as complete.
			Assert.Equal(3, view.CurrentPageNumber);
			Assert.False(view.IsSearched);
			Assert.True(view.IsSearchedAll);
		}

		[Fact]
		public void ProtectedPdfOpensWithItsPasswordAndTellsItsPermissions()
		{
			PDFPageViewCtrl view = Show(new PDFPageViewCtrl());
			Drop(view, Pdf(1));
			Assert.False(view.HasUserPassword || view.HasOwnerPassword || view.IsLockedByOwnerPassword);
			Assert.True(view.CanPrint);

			// The wrong password is expected to bring a second prompt, which the user password
			// then answers.
			Answer("wrong", "u");
			Drop(view, Secret);
			Assert.True(view.HasUserPassword && view.HasOwnerPassword && view.IsLockedByOwnerPassword);
			Assert.False(view.CanPrint);
			Assert.Equal(-2056, view.SecurityPermissionFlag);
			// Setting the flag to −4 must allow printing and lift the owner lock.
			view.SecurityPermissionFlag = -4;
			Assert.True(view.CanPrint);
			Assert.False(view.IsLockedByOwnerPassword);

			PDFPageViewCtrl other = Show(new PDFPageViewCtrl(), DockStyle.Right);
			// With the password and error dialogs hidden, no Answer is needed. The protected file
			// then fails to open, as no password is given.
			other.CtrlStyle = (int)(DramevanCtrlStyle.AGCS_HIDEPASSWORDDLG | DramevanCtrlStyle.AGCS_HIDEERRDLG);
			Drop(other, Secret);
			Assert.False(other.IsOpen);
		}
	}
}
