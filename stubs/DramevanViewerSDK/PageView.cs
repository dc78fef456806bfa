// Stand-in for the viewer SDK's page view: the native PDFPageViewCtrl, its flat PDFPageViewCtrl_…
// exports and its property block. It keeps the view's state, lays pages out (single, continuous,
// two-up), draws them as blank sheets with their number and their objects (no PDF content),
// keeps the view history, adds, selects and edits objects, searches the pages' text and follows
// links.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using JallaRia;

namespace DramevanViewerSDK
{
	internal enum DramevanActionType
	{
		AGAT_GOTO = 1,
		AGAT_URI = 6
	}

	public struct DramevanObjectProperty
	{
		public int m_nColor;
		public int m_nFillColor;
		public int m_nBorderStyle;
		public float m_fBorderWidth;
		public float m_fOpacity;
		public int m_nLineCap1;
		public int m_nLineCap2;
		public ATL.CSimpleStringT m_szFontName;
		public int m_nFontStyle;
		public int m_nFontSize;
		public int m_nFontColor;
		public ATL.CSimpleStringT m_szText;
		public int m_nExStyle;
	}

	internal unsafe struct PDFPageViewCtrl
	{
		public void* hWnd;

		// The select modes are the values of JallaRia.DramevanSelectMode.
		public enum SelectMode
		{
		}

		public PageView View { get { return (PageView)Control.FromHandle(new IntPtr(hWnd)); } }

		// The native handlers of the mouse and of the context menu.
		public bool OnMouseDown(DramevanMouseBtnType btnType, int nFlags, Point point) { return View.HandleMouseDown(btnType, nFlags, point); }
		public bool OnMouseUp(DramevanMouseBtnType btnType, int nFlags, Point point) { return View.HandleMouseUp(btnType, point); }
		public bool OnMouseMove(int nFlags, Point point) { return View.HandleMouseMove(point); }
		public bool OnDoubleClick(DramevanMouseBtnType btnType, int nFlags, Point point) { return false; }
		public bool OnContextMenu(Point point) { return View.ShowContextMenu(point); }
	}

	internal unsafe struct PDFPageViewCtrlNET
	{
		public void* hWnd;
		public void* m_pMgrPtr;
	}

	internal static unsafe class Exports
	{
		private static PageView V(PDFPageViewCtrlNET* c) { return (PageView)Control.FromHandle(new IntPtr(c->hWnd)); }

		public static PDFPageViewCtrlNET* PDFPageViewCtrl_Create(void* hWndParent)
		{
			PDFPageViewCtrlNET* c = (PDFPageViewCtrlNET*)Marshal.AllocHGlobal(sizeof(PDFPageViewCtrlNET));
			c->m_pMgrPtr = null;
			c->hWnd = DocView.Create(new PageView(), hWndParent, c);
			return c;
		}

		public static void PDFPageViewCtrl_DestroyWindow(PDFPageViewCtrlNET* c) { V(c).Dispose(); }
		public static void PDFPageViewCtrl_MoveWindow(PDFPageViewCtrlNET* c, int x, int y, int width, int height, int bRepaint) { V(c).SetBounds(x, y, width, height); }
		public static void PDFPageViewCtrl_SetFocus(PDFPageViewCtrlNET* c) { V(c).Focus(); }
		public static bool PDFPageViewCtrl_HasFocus(PDFPageViewCtrlNET* c) { return V(c).Focused; }
		public static bool PDFPageViewCtrl_IsOpen(PDFPageViewCtrlNET* c) { return V(c).Doc != null; }
		public static bool PDFPageViewCtrl_IsModified(PDFPageViewCtrlNET* c) { return V(c).IsModified; }
		public static bool PDFPageViewCtrl_IsSearched(PDFPageViewCtrlNET* c) { return V(c).Searched; }
		public static bool PDFPageViewCtrl_IsSearchedAll(PDFPageViewCtrlNET* c) { return V(c).SearchedAll; }
		public static bool PDFPageViewCtrl_IsLockedByOwnerPassword(PDFPageViewCtrlNET* c) { return V(c).IsLockedByOwnerPassword; }
		public static bool PDFPageViewCtrl_HasUserPassword(PDFPageViewCtrlNET* c) { return V(c).HasUserPassword; }
		public static bool PDFPageViewCtrl_HasOwnerPassword(PDFPageViewCtrlNET* c) { return V(c).HasOwnerPassword; }
		public static uint PDFPageViewCtrl_GetSecurityPermissionFlag(PDFPageViewCtrlNET* c) { return V(c).Permission; }
		public static void PDFPageViewCtrl_SetSecurityPermission(PDFPageViewCtrlNET* c, uint flag) { V(c).Permission = flag; }
		public static bool PDFPageViewCtrl_CanPrint(PDFPageViewCtrlNET* c) { return V(c).Doc != null && (V(c).Permission & (uint)DramevanSecurityPermissionFlag.ASPF_ENABLE_PRINT) != 0; }
		public static bool PDFPageViewCtrl_CanUndoView(PDFPageViewCtrlNET* c) { return V(c).CanUndoView; }
		public static bool PDFPageViewCtrl_CanRedoView(PDFPageViewCtrlNET* c) { return V(c).CanRedoView; }
		public static bool PDFPageViewCtrl_CanUndo(PDFPageViewCtrlNET* c) { return V(c).CanUndo; }
		public static bool PDFPageViewCtrl_CanRedo(PDFPageViewCtrlNET* c) { return V(c).CanRedo; }
		public static bool PDFPageViewCtrl_CanCut(PDFPageViewCtrlNET* c) { return V(c).CanCut; }
		public static bool PDFPageViewCtrl_CanCopy(PDFPageViewCtrlNET* c) { return V(c).CanCopy; }
		public static bool PDFPageViewCtrl_CanPaste(PDFPageViewCtrlNET* c) { return V(c).CanPaste; }
		public static bool PDFPageViewCtrl_CanDelete(PDFPageViewCtrlNET* c) { return V(c).CanCut; }
		public static bool PDFPageViewCtrl_CanModifyPage(PDFPageViewCtrlNET* c) { return V(c).CanModifyPage; }
		public static bool PDFPageViewCtrl_CanModifyAnnotation(PDFPageViewCtrlNET* c) { return V(c).CanModifyAnnotation; }
		public static bool PDFPageViewCtrl_CanModifyFontStyle(PDFPageViewCtrlNET* c) { return V(c).CanModifyFontStyle; }
		public static int PDFPageViewCtrl_GetCtrlStyle(PDFPageViewCtrlNET* c) { return V(c).Style; }
		public static void PDFPageViewCtrl_SetCtrlStyle(PDFPageViewCtrlNET* c, int style) { V(c).Style = style; V(c).Invalidate(); }
		public static int PDFPageViewCtrl_GetPageCount(PDFPageViewCtrlNET* c) { return V(c).PageCount; }
		public static int PDFPageViewCtrl_GetCurrentPageNumber(PDFPageViewCtrlNET* c) { return V(c).Current; }
		public static int PDFPageViewCtrl_GetViewMode(PDFPageViewCtrlNET* c) { return V(c).ViewMode; }
		public static void PDFPageViewCtrl_SetViewMode(PDFPageViewCtrlNET* c, uint mode, bool bRedraw) { V(c).SetViewMode((int)mode); }
		public static int PDFPageViewCtrl_GetPageLayout(PDFPageViewCtrlNET* c) { return V(c).PageLayout; }
		public static void PDFPageViewCtrl_SetPageLayout(PDFPageViewCtrlNET* c, uint layout) { V(c).PageLayout = (int)layout; V(c).Fit(false); }
		public static bool PDFPageViewCtrl_GetShowCoverPageDuringTwoUp(PDFPageViewCtrlNET* c) { return V(c).Cover; }
		public static void PDFPageViewCtrl_SetShowCoverPageDuringTwoUp(PDFPageViewCtrlNET* c, bool show) { V(c).Cover = show; V(c).Invalidate(); }
		public static bool PDFPageViewCtrl_GetPageShadow(PDFPageViewCtrlNET* c) { return V(c).Shadow; }
		public static void PDFPageViewCtrl_SetPageShadow(PDFPageViewCtrlNET* c, bool shadow) { V(c).Shadow = shadow; V(c).Invalidate(); }
		public static uint PDFPageViewCtrl_GetBackgroundColor(PDFPageViewCtrlNET* c) { return V(c).BackgroundColor; }
		public static void PDFPageViewCtrl_SetBackgroundColor(PDFPageViewCtrlNET* c, uint color) { V(c).BackgroundColor = color; }
		public static int PDFPageViewCtrl_GetSelectMode(PDFPageViewCtrlNET* c) { return V(c).SelectMode; }
		public static void PDFPageViewCtrl_SetSelectMode(PDFPageViewCtrlNET* c, uint mode, int customOperation) { V(c).SelectMode = (int)mode; }
		public static float PDFPageViewCtrl_GetZoomRatio(PDFPageViewCtrlNET* c) { return V(c).Zoom; }
		public static void PDFPageViewCtrl_SetZoomRatio(PDFPageViewCtrlNET* c, float ratio, bool bRedraw, int x, int y) { V(c).SetZoom(ratio); }
		public static float PDFPageViewCtrl_GetZoomRatioLimit(PDFPageViewCtrlNET* c) { return 6400; }
		public static float PDFPageViewCtrl_GetNextZoomRatio(PDFPageViewCtrlNET* c, bool bZoomIn) { return V(c).NextZoom(bZoomIn); }
		public static int PDFPageViewCtrl_GetPDFDocumentHandle(PDFPageViewCtrlNET* c) { return V(c).DocHandle; }
		public static void PDFPageViewCtrl_AttachPDFDocument(PDFPageViewCtrlNET* c, int hPDFDocument) { V(c).Attach(Document.FromHandle(hPDFDocument)); }
		public static void PDFPageViewCtrl_CloseDocument(PDFPageViewCtrlNET* c) { V(c).Close(); }
		public static void PDFPageViewCtrl_ShowDocumentPropertyDialog(PDFPageViewCtrlNET* c) { V(c).ShowDocumentProperties(); }
		public static void PDFPageViewCtrl_ShowFontStyleDialog(PDFPageViewCtrlNET* c) { V(c).ShowFontStyle(); }
		public static void PDFPageViewCtrl_ShowObjectPropertyDialog(PDFPageViewCtrlNET* c) { V(c).ShowObjectProperty(); }
		public static void PDFPageViewCtrl_ResetView2(PDFPageViewCtrlNET* c, bool bFirstPage, bool bKeepHistory) { V(c).ResetView(); }
		public static void PDFPageViewCtrl_UndoView(PDFPageViewCtrlNET* c) { V(c).UndoView(); }
		public static void PDFPageViewCtrl_RedoView(PDFPageViewCtrlNET* c) { V(c).RedoView(); }
		public static void PDFPageViewCtrl_Undo(PDFPageViewCtrlNET* c) { V(c).Undo(); }
		public static void PDFPageViewCtrl_Redo(PDFPageViewCtrlNET* c) { V(c).Redo(); }
		public static void PDFPageViewCtrl_Cut(PDFPageViewCtrlNET* c) { V(c).Cut(); }
		public static void PDFPageViewCtrl_Copy(PDFPageViewCtrlNET* c) { V(c).Copy(); }
		public static void PDFPageViewCtrl_Paste(PDFPageViewCtrlNET* c) { V(c).Paste(); }
		public static void PDFPageViewCtrl_Delete(PDFPageViewCtrlNET* c) { V(c).Delete(); }
		public static void PDFPageViewCtrl_SelectAll(PDFPageViewCtrlNET* c, bool bSelect, bool bRedraw, bool bNotify, int pageNo) { V(c).SelectAll(bSelect, pageNo); }
		public static void PDFPageViewCtrl_ClearSelect(PDFPageViewCtrlNET* c, bool bRedraw) { V(c).SelectAll(false, -1); }
		public static int PDFPageViewCtrl_GetSelectedObjectCount(PDFPageViewCtrlNET* c, int pageNo, DramevanObjectType type) { return V(c).Count(pageNo, type, true); }
		public static int PDFPageViewCtrl_GetObjectCount(PDFPageViewCtrlNET* c, int pageNo) { return V(c).Count(pageNo, DramevanObjectType.OT_UNKNOWN, false); }
		public static bool PDFPageViewCtrl_GotoPage(PDFPageViewCtrlNET* c, int pageNo) { return V(c).Goto(pageNo); }
		public static bool PDFPageViewCtrl_GotoFirstPage(PDFPageViewCtrlNET* c) { return V(c).Goto(1); }
		public static bool PDFPageViewCtrl_GotoPreviousPage(PDFPageViewCtrlNET* c) { return V(c).Goto(V(c).Current - 1); }
		public static bool PDFPageViewCtrl_GotoNextPage(PDFPageViewCtrlNET* c) { return V(c).Goto(V(c).Current + 1); }
		public static bool PDFPageViewCtrl_GotoLastPage(PDFPageViewCtrlNET* c) { return V(c).Goto(V(c).PageCount); }
		public static int PDFPageViewCtrl_GetPageRotation(PDFPageViewCtrlNET* c, int pageNo) { return V(c).GetPageRotation(pageNo); }
		public static void PDFPageViewCtrl_RotatePages(PDFPageViewCtrlNET* c, int pageNo, int rotation) { V(c).RotatePage(pageNo, rotation); }
		public static void PDFPageViewCtrl_SearchNext(PDFPageViewCtrlNET* c) { V(c).Search(1); }
		public static void PDFPageViewCtrl_SearchPrevious(PDFPageViewCtrlNET* c) { V(c).Search(-1); }
	}

	internal sealed unsafe class PageView : DocView
	{
		// The object type that each insert mode, from ASM_INS_STICKYNOTE on, adds.
		private static readonly int[] s_types = { 0, 1, 16, 2, 2, 2, 3, 3, 4, 5, 6, 7, 8, 9, 11, 10 };
		private static readonly float[] s_zooms = { 10, 25, 50, 75, 100, 125, 150, 200, 300, 400, 600, 800, 1200, 1600, 2400, 3200, 6400 };
		private static readonly Dictionary<int, IntPtr> s_defaults = new Dictionary<int, IntPtr>();

		public float Zoom = 100;
		public int ViewMode;
		public int PageLayout;
		public bool Cover;
		public bool Shadow = true;
		public int SelectMode;
		public bool Searched;
		private int m_searched;
		private string m_find;
		private LogicalPoint m_from;
		private Point m_to;
		private readonly HashSet<Obj> m_selected = new HashSet<Obj>();
		private readonly Stack<KeyValuePair<int, float>> m_back = new Stack<KeyValuePair<int, float>>();
		private readonly Stack<KeyValuePair<int, float>> m_forward = new Stack<KeyValuePair<int, float>>();

		private PDFPageViewCtrlNET* Native { get { return (PDFPageViewCtrlNET*)Self; } }

		public bool CanUndoView { get { return m_back.Count > 0; } }
		public bool CanRedoView { get { return m_forward.Count > 0; } }
		public bool SearchedAll { get { return Doc != null && m_searched >= PageCount; } }
		public bool CanModifyAnnotation { get { return Can(DramevanSecurityPermissionFlag.ASPF_ENABLE_MODIFYANNOT); } }
		public bool CanCopy { get { return Selected.Count > 0; } }
		public bool CanCut { get { return CanCopy && CanModifyAnnotation; } }
		public bool CanPaste { get { return Document.ObjectClipboard.Count > 0 && CanModifyAnnotation; } }
		public bool CanModifyFontStyle { get { return CanModifyAnnotation && (TextMode || Selected.Any(IsText)); } }
		private bool TextMode { get { return SelectMode >= (int)DramevanSelectMode.ASM_INS_TEXTBOX && SelectMode <= (int)DramevanSelectMode.ASM_INS_TYPEWRITER; } }

		private List<Obj> Selected
		{
			get { return Doc == null ? new List<Obj>() : Doc.Pages.SelectMany(p => p.Objects).Where(m_selected.Contains).ToList(); }
		}

		private static bool IsText(Obj o)
		{
			return o.Type == DramevanObjectType.OT_ANT_FREETEXT;
		}

		protected override void Reset()
		{
			m_back.Clear();
			m_forward.Clear();
			m_selected.Clear();
			m_find = null;
			m_searched = 0;
			Searched = false;
			Fit(false);
		}

		protected override void Opened(int hDocument)
		{
			Module1.CallDocumentOpenedEvent(Native, (PDFCtrlDocument*)hDocument);
		}

		protected override void Dropped(CStringArray* files)
		{
			Module1.CallDragDropFiles(Native, files);
		}

		protected override void Turn(int pageNo)
		{
			SetView(pageNo, Zoom, true);
		}

		// Shows a page at a zoom; the view it leaves is recorded for UndoView when asked.
		private void SetView(int pageNo, float zoom, bool record)
		{
			int page = Current;
			float old = Zoom;
			if (pageNo == page && zoom == old)
				return;
			if (record)
			{
				m_back.Push(new KeyValuePair<int, float>(page, old));
				m_forward.Clear();
			}
			Current = pageNo;
			Zoom = zoom;
			Invalidate();
			if (pageNo != page)
				Module1.CallPageTurnedEvent(Native, pageNo);
			if (zoom != old)
				Module1.CallZoomEvent(Native, zoom);
		}

		private void Back(Stack<KeyValuePair<int, float>> from, Stack<KeyValuePair<int, float>> to)
		{
			if (from.Count == 0)
				return;
			to.Push(new KeyValuePair<int, float>(Current, Zoom));
			KeyValuePair<int, float> view = from.Pop();
			SetView(view.Key, view.Value, false);
		}

		public void UndoView()
		{
			Back(m_back, m_forward);
		}

		public void RedoView()
		{
			Back(m_forward, m_back);
		}

		public void ResetView()
		{
			ViewMode = (int)DramevanViewMode.AVM_CUSTOM;
			if (Doc != null)
				SetView(1, 100, true);
		}

		public void SetZoom(float ratio)
		{
			ViewMode = (int)DramevanViewMode.AVM_CUSTOM;
			SetView(Current, ratio, true);
		}

		public float NextZoom(bool zoomIn)
		{
			return zoomIn ? s_zooms.Where(z => z > Zoom).DefaultIfEmpty(6400).First() : s_zooms.Where(z => z < Zoom).DefaultIfEmpty(10).Last();
		}

		public void SetViewMode(int mode)
		{
			ViewMode = mode;
			Fit(true);
		}

		// In a fit mode the zoom follows the window and the current page.
		public void Fit(bool record)
		{
			Invalidate();
			if (ViewMode == (int)DramevanViewMode.AVM_CUSTOM || Doc == null)
				return;
			SizeF page = SheetSize(Current, 100);
			if (PageLayout >= (int)DramevanPageLayout.APL_TWOUP)
				page.Width = page.Width * 2 + 10;
			float width = (ClientSize.Width - 20) * 100 / page.Width, height = (ClientSize.Height - 20) * 100 / page.Height;
			float zoom = ViewMode == (int)DramevanViewMode.AVM_FITWIDTH ? width : ViewMode == (int)DramevanViewMode.AVM_FITHEIGHT ? height : Math.Min(width, height);
			SetView(Current, Math.Max(10, Math.Min(6400, zoom)), record);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			Fit(false);
		}

		private SizeF SheetSize(int pageNo, float zoom)
		{
			Page p = Doc.Pages[pageNo - 1];
			return p.Rotation % 180 == 0 ? new SizeF(p.Width * zoom / 100, p.Height * zoom / 100) : new SizeF(p.Height * zoom / 100, p.Width * zoom / 100);
		}

		// The pages on screen and where: the current row of one page, or two in two-up, and in
		// the continuous layouts the rows below it as far as the window reaches.
		private List<KeyValuePair<int, Rectangle>> Sheets()
		{
			List<KeyValuePair<int, Rectangle>> sheets = new List<KeyValuePair<int, Rectangle>>();
			if (Doc == null)
				return sheets;
			bool twoUp = PageLayout >= (int)DramevanPageLayout.APL_TWOUP;
			int first = Current, y = 10;
			if (twoUp && !(Cover && first == 1))
				first -= (first + (Cover ? 0 : 1)) % 2;
			do
			{
				int last = twoUp && !(Cover && first == 1) ? Math.Min(first + 1, PageCount) : first;
				int width = -10, height = 0;
				for (int i = first; i <= last; i++)
				{
					Size size = Size.Ceiling(SheetSize(i, Zoom));
					width += size.Width + 10;
					height = Math.Max(height, size.Height);
				}
				int x = Math.Max(10, (ClientSize.Width - width) / 2);
				for (int i = first; i <= last; i++)
				{
					Size size = Size.Ceiling(SheetSize(i, Zoom));
					sheets.Add(new KeyValuePair<int, Rectangle>(i, new Rectangle(new Point(x, y), size)));
					x += size.Width + 10;
				}
				y += height + 10;
				first = last + 1;
			}
			while (PageLayout % 2 == 1 && first <= PageCount && y < ClientSize.Height);
			return sheets;
		}

		// The point in the logical coordinates of the page under it, or of the given page.
		private LogicalPoint Hit(Point point, int pageNo)
		{
			foreach (KeyValuePair<int, Rectangle> s in Sheets())
				if (s.Key == pageNo || pageNo == 0 && s.Value.Contains(point))
					return new LogicalPoint(s.Key, (int)((point.X - s.Value.X) * 100 / Zoom), (int)((point.Y - s.Value.Y) * 100 / Zoom));
			return null;
		}

		private Obj ObjectAt(LogicalPoint p)
		{
			if (p == null)
				return null;
			return Doc.Pages[p.PageNumber - 1].Objects.LastOrDefault(o => Rectangle.Inflate(Box(o.From, o.To), 2, 2).Contains(p.X, p.Y));
		}

		private static Rectangle Box(LogicalPoint a, LogicalPoint b)
		{
			return Rectangle.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
		}

		private Point ToScreen(Rectangle sheet, LogicalPoint p)
		{
			return new Point(sheet.X + (int)(p.X * Zoom / 100), sheet.Y + (int)(p.Y * Zoom / 100));
		}

		private static DramevanObjectProperty* Defaults(int mode)
		{
			IntPtr block;
			if (!s_defaults.TryGetValue(mode, out block))
			{
				block = Marshal.AllocHGlobal(sizeof(DramevanObjectProperty));
				DramevanObjectProperty* d = (DramevanObjectProperty*)block;
				*d = new DramevanObjectProperty { m_nColor = 255, m_nFillColor = -1, m_fBorderWidth = 1, m_fOpacity = 1, m_nFontSize = 12 };
				d->m_szFontName.m_pszData = (char*)Marshal.StringToHGlobalUni("Arial");
				d->m_szText.m_pszData = (char*)Marshal.StringToHGlobalUni("");
				s_defaults[mode] = block;
			}
			return (DramevanObjectProperty*)block;
		}

		private static DramevanMouseBtnType Button(MouseEventArgs e)
		{
			return e.Button == MouseButtons.Right ? DramevanMouseBtnType.AMBT_RBUTTON : e.Button == MouseButtons.Middle ? DramevanMouseBtnType.AMBT_MBUTTON : DramevanMouseBtnType.AMBT_LBUTTON;
		}

		// The MK_ flags of a mouse message.
		private static int Flags(MouseEventArgs e)
		{
			return ((e.Button & MouseButtons.Left) != 0 ? 1 : 0) | ((e.Button & MouseButtons.Right) != 0 ? 2 : 0) | ((e.Button & MouseButtons.Middle) != 0 ? 0x10 : 0) |
				((ModifierKeys & Keys.Shift) != 0 ? 4 : 0) | ((ModifierKeys & Keys.Control) != 0 ? 8 : 0);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Module1.CallMouseDownEvent(Native, Button(e), Flags(e), e.Location);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			Module1.CallMouseMoveEvent(Native, Flags(e), e.Location);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			Module1.CallMouseUpEvent(Native, Button(e), Flags(e), e.Location);
			if (e.Button == MouseButtons.Right)
				Module1.CallContextMenuEvent(Native, e.Location);
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			Module1.CallDoubleClickEvent(Native, Button(e), Flags(e), e.Location);
		}

		// A drag in an insert mode starts here; in ASM_OBJEDIT a click selects (Ctrl adds).
		public bool HandleMouseDown(DramevanMouseBtnType btnType, int nFlags, Point point)
		{
			LogicalPoint p = Doc == null || btnType != DramevanMouseBtnType.AMBT_LBUTTON ? null : Hit(point, 0);
			if (p == null)
				return false;
			if (SelectMode >= (int)DramevanSelectMode.ASM_INS_STICKYNOTE && SelectMode <= (int)DramevanSelectMode.ASM_INS_SQUIGGLY)
			{
				if (!CanModifyAnnotation)
					return false;
				m_from = p;
				m_to = point;
				return true;
			}
			if (SelectMode != (int)DramevanSelectMode.ASM_OBJEDIT)
				return false;
			if ((nFlags & 8) == 0)
				m_selected.Clear();
			Obj o = ObjectAt(p);
			if (o != null)
				m_selected.Add(o);
			Invalidate();
			return true;
		}

		public bool HandleMouseMove(Point point)
		{
			if (m_from == null)
				return false;
			m_to = point;
			Invalidate();
			return true;
		}

		// Ends a drag with a new object, or follows the link under a click.
		public bool HandleMouseUp(DramevanMouseBtnType btnType, Point point)
		{
			if (m_from != null && Doc != null)
			{
				Obj o = new Obj((DramevanObjectType)s_types[SelectMode - (int)DramevanSelectMode.ASM_INS_STICKYNOTE], m_from, Hit(point, m_from.PageNumber) ?? m_from);
				m_from = null;
				o.Property.FromUnmanagedObject(Defaults(SelectMode));
				Doc.Change(() => Doc.Pages[o.From.PageNumber - 1].Objects.Add(o));
				fixed (char* id = o.Id)
					Module1.CallObjectAdded(Native, id);
				return true;
			}
			m_from = null;
			if (Doc == null || btnType != DramevanMouseBtnType.AMBT_LBUTTON || SelectMode == (int)DramevanSelectMode.ASM_OBJEDIT || SelectMode >= (int)DramevanSelectMode.ASM_INS_STICKYNOTE)
				return false;
			Obj link = ObjectAt(Hit(point, 0));
			if (link == null || link.Data == null)
				return false;
			fixed (char* data = link.Data)
				return Module1.CallUserAction(Native, link.Action, data);
		}

		// The default handling of an action: a go-to link turns the page.
		public bool Act(DramevanActionType type, string data)
		{
			int pageNo;
			return type == DramevanActionType.AGAT_GOTO && int.TryParse(data, out pageNo) && Goto(pageNo);
		}

		public bool ShowContextMenu(Point point)
		{
			ContextMenuStrip menu = new ContextMenuStrip();
			menu.Items.Add("Cut", null, (s, e) => Cut()).Enabled = CanCut;
			menu.Items.Add("Copy", null, (s, e) => Copy()).Enabled = CanCopy;
			menu.Items.Add("Paste", null, (s, e) => Paste()).Enabled = CanPaste;
			menu.Items.Add("Delete", null, (s, e) => Delete()).Enabled = CanCut;
			menu.Show(this, point);
			return true;
		}

		public int Count(int pageNo, DramevanObjectType type, bool selected)
		{
			int n = 0;
			for (int i = 0; i < PageCount; i++)
				if (pageNo == -1 || pageNo == i + 1)
					n += Doc.Pages[i].Objects.Count(o => (!selected || m_selected.Contains(o)) && (type == DramevanObjectType.OT_UNKNOWN || o.Type == type));
			return n;
		}

		public void SelectAll(bool select, int pageNo)
		{
			m_selected.Clear();
			if (select)
				for (int i = 0; i < PageCount; i++)
					if (pageNo == -1 || pageNo == i + 1)
						m_selected.UnionWith(Doc.Pages[i].Objects);
			Invalidate();
		}

		public void Copy()
		{
			if (CanCopy)
				Document.ObjectClipboard = Selected.ConvertAll(o => o.Copy());
		}

		public void Cut()
		{
			if (!CanCut)
				return;
			Copy();
			Delete();
		}

		public void Delete()
		{
			if (CanCut)
				Doc.Change(() => Doc.Pages.ForEach(p => p.Objects.RemoveAll(m_selected.Contains)));
		}

		public void Paste()
		{
			if (!CanPaste)
				return;
			List<Obj> objects = Document.ObjectClipboard.ConvertAll(o => o.CopyTo(Current));
			Doc.Change(() => Doc.Pages[Current - 1].Objects.AddRange(objects));
			m_selected.Clear();
			m_selected.UnionWith(objects);
		}

		public void RotatePage(int pageNo, int rotation)
		{
			if (CanModifyPage && pageNo >= 1 && pageNo <= PageCount)
				Doc.Change(() => Doc.Pages[pageNo - 1].Rotation = Rotate(Doc.Pages[pageNo - 1].Rotation, rotation));
		}

		// Goes to the next page (or the previous one) whose text holds what was asked for,
		// wrapping round; asks for the text first when there is none yet.
		public void Search(int direction)
		{
			if (Doc == null || m_find == null && !Find())
				return;
			int pageNo = Current;
			for (int i = 0; i < PageCount; i++)
			{
				pageNo = (pageNo - 1 + direction + PageCount) % PageCount + 1;
				m_searched++;
				if (Doc.Pages[pageNo - 1].Text.IndexOf(m_find, StringComparison.OrdinalIgnoreCase) >= 0)
				{
					Searched = true;
					Goto(pageNo);
					return;
				}
			}
			Searched = false;
		}

		private bool Find()
		{
			string text = Prompt(this, "Find", false);
			if (string.IsNullOrEmpty(text))
				return false;
			m_find = text;
			m_searched = 0;
			Searched = false;
			return true;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F && e.Control && Doc != null && Find())
				Search(1);
			base.OnKeyDown(e);
		}

		// The colour of the selected objects, or with none the current mode's default.
		public void ShowObjectProperty()
		{
			List<Obj> selected = Selected;
			using (ColorDialog dialog = new ColorDialog())
			{
				dialog.Color = ColorTranslator.FromWin32(selected.Count > 0 ? selected[0].Property.Color : Defaults(SelectMode)->m_nColor);
				if (dialog.ShowDialog(this) != DialogResult.OK)
					return;
				int color = ColorTranslator.ToWin32(dialog.Color);
				if (selected.Count == 0)
				{
					Defaults(SelectMode)->m_nColor = color;
					Module1.CallDefaultObjectPropertyChange(Native, (PDFPageViewCtrl.SelectMode)SelectMode);
				}
				else if (CanModifyAnnotation)
					Doc.Change(() => selected.ForEach(o => o.Property.Color = color));
			}
		}

		// The font of the selected free-text objects, or of the text modes' default.
		public void ShowFontStyle()
		{
			List<Obj> selected = Selected.Where(IsText).ToList();
			if (!CanModifyFontStyle)
				return;
			ObjectProperty p = new ObjectProperty();
			DramevanObjectProperty* d = Defaults(SelectMode);
			if (selected.Count > 0)
				p = selected[0].Property;
			else
				p.FromUnmanagedObject(d);
			using (FontDialog dialog = new FontDialog { ShowColor = true, Color = ColorTranslator.FromWin32(p.FontColor), Font = new Font(p.FontName ?? "Arial", p.FontSize, (FontStyle)(p.FontStyle & 15)) })
			{
				if (dialog.ShowDialog(this) != DialogResult.OK)
					return;
				Font font = dialog.Font;
				int color = ColorTranslator.ToWin32(dialog.Color);
				if (selected.Count > 0)
				{
					Doc.Change(() => selected.ForEach(o =>
					{
						o.Property.FontName = font.Name;
						o.Property.FontSize = (int)font.Size;
						o.Property.FontStyle = (int)font.Style;
						o.Property.FontColor = color;
					}));
					return;
				}
				Marshal.FreeHGlobal(new IntPtr(d->m_szFontName.m_pszData));
				d->m_szFontName.m_pszData = (char*)Marshal.StringToHGlobalUni(font.Name);
				d->m_nFontSize = (int)font.Size;
				d->m_nFontStyle = (int)font.Style;
				d->m_nFontColor = color;
				Module1.CallDefaultObjectPropertyChange(Native, (PDFPageViewCtrl.SelectMode)SelectMode);
			}
		}

		public void ShowDocumentProperties()
		{
			if (Doc == null)
				return;
			Page p = Doc.Pages[Current - 1];
			MessageBox.Show(this, string.Format("File: {0}\nPages: {1}\nPage size: {2} x {3} pt\nEncrypted: {4}", Doc.Path, PageCount, p.Width, p.Height, Doc.Encrypted ? "yes" : "no"), "Document Properties");
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			bool hidden = (Style & (int)(DramevanCtrlStyle.AGCS_HIDEOBJECTS | DramevanCtrlStyle.AGCS_HIDEANNOTATIONS)) != 0;
			foreach (KeyValuePair<int, Rectangle> s in Sheets())
			{
				Rectangle r = s.Value;
				Page page = Doc.Pages[s.Key - 1];
				if (Shadow)
					g.FillRectangle(Brushes.DimGray, r.X + 4, r.Y + 4, r.Width, r.Height);
				g.FillRectangle(Brushes.White, r);
				g.DrawRectangle(Pens.Black, r);
				using (Font font = new Font(FontFamily.GenericSansSerif, Math.Max(6, r.Height / 8f), GraphicsUnit.Pixel))
				using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
					g.DrawString(page.Source.ToString(), font, Brushes.LightGray, r, format);
				foreach (Obj o in hidden ? new List<Obj>() : page.Objects)
				{
					Point a = ToScreen(r, o.From), b = ToScreen(r, o.To);
					Rectangle box = Rectangle.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
					using (Pen pen = new Pen(ColorTranslator.FromWin32(o.Property.Color)))
					{
						if (o.Type == DramevanObjectType.OT_ANT_LINE)
							g.DrawLine(pen, a, b);
						else if (o.Type == DramevanObjectType.OT_ANT_CIRCLE)
							g.DrawEllipse(pen, box);
						else
							g.DrawRectangle(pen, box);
						if (IsText(o))
							g.DrawString(o.Property.Text, Font, pen.Brush, box);
					}
					if (m_selected.Contains(o))
						using (Pen pen = new Pen(SystemColors.Highlight) { DashStyle = DashStyle.Dash })
							g.DrawRectangle(pen, Rectangle.Inflate(box, 3, 3));
				}
				if (m_from != null && m_from.PageNumber == s.Key)
				{
					Point a = ToScreen(r, m_from);
					using (Pen pen = new Pen(Color.Black) { DashStyle = DashStyle.Dot })
						g.DrawRectangle(pen, Rectangle.FromLTRB(Math.Min(a.X, m_to.X), Math.Min(a.Y, m_to.Y), Math.Max(a.X, m_to.X), Math.Max(a.Y, m_to.Y)));
				}
			}
		}
	}
}
