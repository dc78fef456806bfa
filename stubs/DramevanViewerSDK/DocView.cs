// Stand-in for the viewer SDK's window base: what its page view and thumbnail strip share. Each
// native control is a WinForms control, child of the managed control, whose Handle is the native
// hWnd; it keeps the document it shows, its style and colours, takes dropped files and keys, and
// reaches the managed control only through Module1's Call… functions.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using JallaRia;

namespace DramevanViewerSDK
{
	internal abstract unsafe class DocView : ScrollableControl
	{
		public IntPtr Self;
		public Document Doc;
		public int Style;
		private int m_page;

		protected DocView()
		{
			AllowDrop = true;
			DoubleBuffered = true;
			BackColor = Color.Gray;
		}

		// Creates the native window as a child of the managed control's window.
		public static void* Create(DocView view, void* hWndParent, void* self)
		{
			view.Self = new IntPtr(self);
			Control.FromHandle(new IntPtr(hWndParent)).Controls.Add(view);
			return view.Handle.ToPointer();
		}

		public int Current
		{
			get { return Doc == null ? 0 : Math.Min(m_page, Doc.Pages.Count); }
			set { m_page = value; }
		}

		public int PageCount { get { return Doc == null ? 0 : Doc.Pages.Count; } }
		public int DocHandle { get { return Doc == null ? 0 : Doc.Handle; } }
		public bool IsModified { get { return Doc != null && Doc.Modified; } }
		public bool HasUserPassword { get { return Doc != null && Doc.UserPassword; } }
		public bool HasOwnerPassword { get { return Doc != null && Doc.Encrypted; } }
		public bool IsLockedByOwnerPassword { get { return HasOwnerPassword && (Permission & 0xF3C) != 0xF3C; } }
		public bool ReadOnly { get { return (Style & (int)DramevanCtrlStyle.AGCS_READONLY) != 0; } }
		public bool CanModifyPage { get { return Can(DramevanSecurityPermissionFlag.ASPF_ENABLE_ASSEMBLEDOC); } }
		public bool CanUndo { get { return Doc != null && !ReadOnly && Doc.CanUndo; } }
		public bool CanRedo { get { return Doc != null && !ReadOnly && Doc.CanRedo; } }
		public uint BackgroundColor { get { return (uint)ColorTranslator.ToWin32(BackColor); } set { BackColor = ColorTranslator.FromWin32((int)value); } }

		public uint Permission
		{
			get { return Doc == null ? 0 : Doc.Permission; }
			set { if (Doc != null) Doc.Permission = value; }
		}

		protected bool Can(DramevanSecurityPermissionFlag flag)
		{
			return Doc != null && !ReadOnly && (Permission & (uint)flag) != 0;
		}

		public void Attach(Document d)
		{
			Close();
			if (d == null)
				return;
			Doc = d;
			d.Views.Add(this);
			m_page = 1;
			Reset();
			Invalidate();
		}

		public void Close()
		{
			if (Doc != null)
				Doc.Views.Remove(this);
			Doc = null;
			Invalidate();
		}

		protected virtual void Reset()
		{
		}

		public void Undo()
		{
			if (CanUndo)
				Doc.Undo();
		}

		public void Redo()
		{
			if (CanRedo)
				Doc.Redo();
		}

		public int GetPageRotation(int pageNo)
		{
			return pageNo >= 1 && pageNo <= PageCount ? Doc.Pages[pageNo - 1].Rotation : 0;
		}

		protected static int Rotate(int rotation, int degrees)
		{
			return ((rotation + degrees) % 360 + 360) % 360;
		}

		public bool Goto(int pageNo)
		{
			if (pageNo < 1 || pageNo > PageCount)
				return false;
			if (pageNo != Current)
				Turn(pageNo);
			return true;
		}

		protected abstract void Turn(int pageNo);

		protected abstract void Dropped(CStringArray* files);

		protected abstract void Opened(int hDocument);

		// The default handling of dropped files (OnDragDropFiles): the first file is opened.
		public void Open(CStringArray* files)
		{
			if (files->m_nSize == 0)
				return;
			Document d = Document.Open(new string(files->m_pData[0].m_pszData), Style, this);
			if (d == null)
				return;
			Attach(d);
			Opened(d.Handle);
		}

		protected override void OnDragEnter(DragEventArgs e)
		{
			e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
		}

		protected override void OnDragDrop(DragEventArgs e)
		{
			string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
			if (files == null)
				return;
			CStringArray* array = (CStringArray*)Marshal.AllocHGlobal(sizeof(CStringArray));
			*array = new CStringArray();
			foreach (string file in files)
			{
				ATL.CStringT s;
				s.m_pszData = (char*)Marshal.StringToHGlobalUni(file);
				Module1.AddElement(array, &s);
			}
			try
			{
				Dropped(array);
			}
			finally
			{
				for (int i = 0; i < array->m_nSize; i++)
					Marshal.FreeHGlobal(new IntPtr(array->m_pData[i].m_pszData));
				Marshal.FreeHGlobal(new IntPtr(array->m_pData));
				Marshal.FreeHGlobal(new IntPtr(array));
			}
		}

		protected override bool IsInputKey(Keys keyData)
		{
			return keyData >= Keys.Left && keyData <= Keys.Down || base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Up)
				Goto(Current - 1);
			else if (e.KeyCode == Keys.Right || e.KeyCode == Keys.Down)
				Goto(Current + 1);
			base.OnKeyDown(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			Focus();
			base.OnMouseDown(e);
		}

		protected override void Dispose(bool disposing)
		{
			Close();
			base.Dispose(disposing);
		}

		// The SDK's prompt for a password or for the text to find; null when cancelled.
		public static string Prompt(IWin32Window owner, string caption, bool password)
		{
			using (Form f = new Form { Text = caption, ClientSize = new Size(260, 70), FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false })
			{
				TextBox box = new TextBox { Bounds = new Rectangle(10, 10, 240, 20), UseSystemPasswordChar = password };
				Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(94, 40, 75, 23) };
				Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(175, 40, 75, 23) };
				f.Controls.AddRange(new Control[] { box, ok, cancel });
				f.AcceptButton = ok;
				f.CancelButton = cancel;
				return f.ShowDialog(owner) == DialogResult.OK ? box.Text : null;
			}
		}
	}
}

internal partial class Module1
{
	// The native base classes' default handling of an action and of dropped files.
	internal static unsafe bool OnUserAction(DramevanViewerSDK.PDFPageViewCtrl* mc, DramevanViewerSDK.DramevanActionType type, char* data)
	{
		return mc->View.Act(type, new string(data));
	}

	internal static unsafe void OnDragDropFiles(DramevanViewerSDK.PDFPageViewCtrl* mc, CStringArray* files)
	{
		mc->View.Open(files);
	}

	internal static unsafe void OnDragDropFiles(DramevanViewerSDK.PDFThumbnailCtrl* mc, CStringArray* files)
	{
		((DramevanViewerSDK.DocView)Control.FromHandle(new IntPtr(mc->m_hWnd))).Open(files);
	}
}
