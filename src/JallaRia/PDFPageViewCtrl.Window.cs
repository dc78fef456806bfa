using System;
using System.Runtime.InteropServices;
using static DramevanViewerSDK.Exports;

namespace JallaRia
{
	public sealed unsafe partial class PDFPageViewCtrl
	{
		[DllImport("user32.dll")]
		private static extern int IsWindow(void* hWnd);

		public PDFPageViewCtrl()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			AllowDrop = true;
		}

		/// <summary>
		/// The native view is created as a child window of this control, and finds this control
		/// again through the GCHandle kept in m_pMgrPtr.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			m_ctrl = PDFPageViewCtrl_Create(Handle.ToPointer());
			m_ctrl->m_pMgrPtr = GCHandle.ToIntPtr(GCHandle.Alloc(this)).ToPointer();
			PDFPageViewCtrl_Resize(this, EventArgs.Empty);
		}

		protected override void OnHandleDestroyed(EventArgs e)
		{
			if (m_ctrl != null)
			{
				PDFPageViewCtrl_DestroyWindow(m_ctrl);
				GCHandle.FromIntPtr(new IntPtr(m_ctrl->m_pMgrPtr)).Free();
				Module1.DeleteObject(m_ctrl);
				m_ctrl = null;
			}
			base.OnHandleDestroyed(e);
		}
	}
}
