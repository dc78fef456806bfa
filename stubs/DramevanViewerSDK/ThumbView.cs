// Stand-in for the viewer SDK's thumbnail strip: the native PDFThumbnailCtrl and
// PDFThumbnailCtrlNET. It draws a thumbnail a page (a blank sheet with the page's own number,
// its position below), keeps the selected pages and rotates, copies, moves, cuts, pastes and
// deletes them as changes of the document.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DramevanViewerSDK
{
	internal unsafe struct PDFThumbnailCtrl
	{
		public void* m_hWnd;
	}

	internal unsafe struct PDFThumbnailCtrlNET
	{
		public void* m_hWnd;
		public void* m_pMgrPtr;

		private ThumbView V { get { return (ThumbView)Control.FromHandle(new IntPtr(m_hWnd)); } }

		public static PDFThumbnailCtrlNET* Create(void* hWndParent)
		{
			PDFThumbnailCtrlNET* c = (PDFThumbnailCtrlNET*)Marshal.AllocHGlobal(sizeof(PDFThumbnailCtrlNET));
			c->m_pMgrPtr = null;
			c->m_hWnd = DocView.Create(new ThumbView(), hWndParent, c);
			return c;
		}

		public void DestroyWindow() { V.Dispose(); }
		public void MoveWindow(int x, int y, int width, int height, int bRepaint) { V.SetBounds(x, y, width, height); }
		public void SetFocus() { V.Focus(); }
		public bool HasFocus() { return V.Focused; }
		public bool IsOpen() { return V.Doc != null; }
		public bool IsModified() { return V.IsModified; }
		public bool IsLockedByOwnerPassword() { return V.IsLockedByOwnerPassword; }
		public bool HasUserPassword() { return V.HasUserPassword; }
		public bool HasOwnerPassword() { return V.HasOwnerPassword; }
		public uint GetSecurityPermissionFlag() { return V.Permission; }
		public void SetSecurityPermissionFlag(uint flag) { V.Permission = flag; }
		public int GetCtrlStyle() { return V.Style; }
		public void SetCtrlStyle(int style) { V.Style = style; }
		public int GetCurrentPageNumber() { return V.Current; }
		public int GetPageCount() { return V.PageCount; }
		public int GetSelectedPageCount() { return V.Selected.Count; }
		public int GetThumbnailSize() { return V.ThumbnailSize; }
		public void SetThumbnailSize(int size) { V.ThumbnailSize = size; V.Invalidate(); }
		public uint GetBackgroundColor() { return V.BackgroundColor; }
		public void SetBackgroundColor(uint color) { V.BackgroundColor = color; }
		public uint GetTextColor() { return (uint)ColorTranslator.ToWin32(V.TextColor); }
		public void SetTextColor(uint color) { V.TextColor = ColorTranslator.FromWin32((int)color); V.Invalidate(); }
		public bool CanUndo() { return V.CanUndo; }
		public bool CanRedo() { return V.CanRedo; }
		public bool CanCut() { return V.CanDelete; }
		public bool CanCopy() { return V.CanCopy; }
		public bool CanPaste() { return V.CanPaste; }
		public bool CanDelete() { return V.CanDelete; }
		public bool CanModifyPage() { return V.CanModifyPage; }
		public void CloseDocument() { V.Close(); }
		public int GetPDFDocumentHandle() { return V.DocHandle; }
		public void AttachPDFDocument(int hPDFDocument) { V.Attach(Document.FromHandle(hPDFDocument)); }
		public void ResetView() { V.Goto(1); V.AutoScrollPosition = Point.Empty; }
		public void GotoPage(int pageNo) { V.Goto(pageNo); }
		public void Undo() { V.Undo(); }
		public void Redo() { V.Redo(); }
		public void Cut() { V.Cut(); }
		public void Copy() { V.Copy(); }
		public void Paste() { V.Paste(); }
		public void Delete() { V.Delete(); }
		public void SelectAll(bool bSelect) { V.SelectAll(bSelect); }
		public void SelectPage(int pageNo, bool bSelect) { V.SelectPage(pageNo, bSelect); }
		public int GetPageRotation(int pageNo) { return V.GetPageRotation(pageNo); }
		public void RotatePages(int rotation) { V.RotatePages(rotation); }
		public void CopyPages(int destIndex) { V.Insert(destIndex, false); }
		public void MovePages(int destIndex) { V.Insert(destIndex, true); }
	}

	internal sealed unsafe class ThumbView : DocView
	{
		public int ThumbnailSize = 100;
		public Color TextColor = Color.Black;
		private readonly HashSet<Page> m_selected = new HashSet<Page>();

		public ThumbView()
		{
			AutoScroll = true;
			BackColor = Color.Silver;
		}

		private PDFThumbnailCtrlNET* Native { get { return (PDFThumbnailCtrlNET*)Self; } }
		private int ItemHeight { get { return ThumbnailSize + 24; } }

		public List<Page> Selected
		{
			get { return Doc == null ? new List<Page>() : Doc.Pages.Where(m_selected.Contains).ToList(); }
		}

		public bool CanCopy { get { return Selected.Count > 0; } }
		public bool CanDelete { get { return CanCopy && CanModifyPage && Selected.Count < PageCount; } }
		public bool CanPaste { get { return Document.PageClipboard.Count > 0 && CanModifyPage; } }

		protected override void Reset()
		{
			m_selected.Clear();
			AutoScrollPosition = Point.Empty;
		}

		protected override void Opened(int hDocument)
		{
			Module1.CallThumbnailDocumentOpenedEvent(Native, (PDFCtrlDocument*)hDocument);
		}

		protected override void Dropped(CStringArray* files)
		{
			Module1.CallThumbnailDragDropFiles(Native, files);
		}

		protected override void Turn(int pageNo)
		{
			Current = pageNo;
			Invalidate();
			Module1.CallThumbnailPageTurnedEvent(Native, pageNo);
		}

		public void SelectPage(int pageNo, bool select)
		{
			if (pageNo < 1 || pageNo > PageCount)
				return;
			if (select)
				m_selected.Add(Doc.Pages[pageNo - 1]);
			else
				m_selected.Remove(Doc.Pages[pageNo - 1]);
			Invalidate();
		}

		public void SelectAll(bool select)
		{
			m_selected.Clear();
			if (select && Doc != null)
				m_selected.UnionWith(Doc.Pages);
			Invalidate();
		}

		// The selected pages, or the current one, which then joins the selection.
		public void RotatePages(int rotation)
		{
			if (!CanModifyPage)
				return;
			if (Selected.Count == 0)
				m_selected.Add(Doc.Pages[Current - 1]);
			List<Page> pages = Selected;
			Doc.Change(() => pages.ForEach(p => p.Rotation = Rotate(p.Rotation, rotation)));
		}

		// Copies or moves the selected pages before destIndex (0 the head, PageCount the end).
		public void Insert(int destIndex, bool move)
		{
			List<Page> pages = Selected;
			if (!CanModifyPage || pages.Count == 0 || destIndex < 0 || destIndex > PageCount)
				return;
			Doc.Change(() =>
			{
				if (move)
				{
					destIndex -= pages.Count(p => Doc.Pages.IndexOf(p) < destIndex);
					Doc.Pages.RemoveAll(m_selected.Contains);
				}
				Doc.Pages.InsertRange(destIndex, move ? pages : pages.ConvertAll(p => p.Copy()));
			});
		}

		public void Copy()
		{
			if (CanCopy)
				Document.PageClipboard = Selected.ConvertAll(p => p.Copy());
		}

		public void Cut()
		{
			if (!CanDelete)
				return;
			Copy();
			Delete();
		}

		public void Delete()
		{
			if (CanDelete)
				Doc.Change(() => Doc.Pages.RemoveAll(m_selected.Contains));
		}

		public void Paste()
		{
			if (!CanPaste)
				return;
			List<Page> pages = Document.PageClipboard.ConvertAll(p => p.Copy());
			Doc.Change(() => Doc.Pages.InsertRange(Current, pages));
		}

		private Rectangle Thumb(int index)
		{
			Page p = Doc.Pages[index];
			int width = (int)(ThumbnailSize * (p.Rotation % 180 == 0 ? p.Width / p.Height : p.Height / p.Width));
			return new Rectangle((ClientSize.Width - width) / 2, 8 + index * ItemHeight + AutoScrollPosition.Y, width, ThumbnailSize);
		}

		// A click on a thumbnail selects it (Ctrl adds) and turns the page.
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			int pageNo = (e.Y - AutoScrollPosition.Y - 8) / ItemHeight + 1;
			if (e.Button != MouseButtons.Left || pageNo < 1 || pageNo > PageCount)
				return;
			if ((ModifierKeys & Keys.Control) == 0)
				m_selected.Clear();
			m_selected.Add(Doc.Pages[pageNo - 1]);
			Invalidate();
			Goto(pageNo);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			AutoScrollMinSize = new Size(0, PageCount * ItemHeight + 8);
			using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
			using (Brush text = new SolidBrush(TextColor))
			using (Pen current = new Pen(SystemColors.Highlight, 3))
				for (int i = 0; i < PageCount; i++)
				{
					Rectangle r = Thumb(i);
					if (m_selected.Contains(Doc.Pages[i]))
						e.Graphics.FillRectangle(SystemBrushes.Highlight, Rectangle.Inflate(r, 4, 4));
					e.Graphics.FillRectangle(Brushes.White, r);
					e.Graphics.DrawRectangle(i + 1 == Current ? current : Pens.Black, r);
					e.Graphics.DrawString(Doc.Pages[i].Source.ToString(), Font, Brushes.Gray, r, format);
					e.Graphics.DrawString((i + 1).ToString(), Font, text, new RectangleF(0, r.Bottom, ClientSize.Width, 20), format);
				}
		}
	}
}
