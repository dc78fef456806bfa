/*
 * Hosts a native page-view control inside a Windows Forms UserControl. Each property and each
 * method in the public-functions region forwards to an Exports function, passing the native
 * pointer m_ctrl as the first argument, so state such as zoom, page and selection lives on the
 * native side rather than in fields of this class. The raise_ methods turn calls into .NET events,
 * and those returning int fall back to a fixed code when no one is subscribed. Several setters
 * check an enum or numeric range first and drop out-of-range values. InitializeComponent wires
 * Resize, Enter and arrow-key handling so the native window tracks the client area, receives focus
 * and sees navigation keys.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using static DramevanViewerSDK.Exports;

namespace JallaRia
{
	/// <summary>
	/// PDFPageViewCtrl 的摘要说明。
	/// </summary>
    [ToolboxBitmap(typeof(JallaRia.PDFPageViewCtrl), "JallaRia.PDFPageViewCtrl.bmp")]
    public sealed unsafe partial class PDFPageViewCtrl : System.Windows.Forms.UserControl
	{
		#region 事件声明

		/// <summary>
		/// These events fire only through the raise_ methods below; the delegates returning int let
		/// a subscriber hand a result code back to whoever called the raiser.
		/// </summary>
		public event DocumentOpenedEventHandler DocumentOpened;
		public event PageTurnedEventHandler PageTurned;
		public event ZoomEventHandler Zoom;
		public event ObjectAddedEventHandler ObjectAdded;
		public event DoActionEventHandler DoAction;
		public event DefaultObjectPropertyChangedEventHandler DefaultObjectPropertyChanged;
		public event DragDropFilesEventHandler DragDropFiles;
		public event MouseCEventHandler MouseDownC;
		public event MouseCEventHandler MouseUpC;
		public event MouseCEventHandler DoubleClickC;
		public event MouseMoveCEventHandler MouseMoveC;
		public event ContextMenuCEventHandler ContextMenuC;

		/// <summary>
		/// The ValueType point parameters receive a boxed value whose concrete type these
		/// signatures do not fix, so a handler must unbox it to the type the caller actually
		/// passed.
		/// </summary>
		public delegate void DocumentOpenedEventHandler(int hPDFDocument);
		public delegate void PageTurnedEventHandler(int pageNumber);
		public delegate void ZoomEventHandler(float ratio);
		public delegate void ObjectAddedEventHandler(string objectId);
		public delegate int DoActionEventHandler(DramevanActionType actionType, string data);
		public delegate void DefaultObjectPropertyChangedEventHandler(DramevanSelectMode type);
		public delegate int DragDropFilesEventHandler(string[] files);
		public delegate int MouseCEventHandler(DramevanMouseBtnType btnType, int nFlags, ValueType point);
		public delegate int MouseMoveCEventHandler(int nFlags, ValueType point);
		public delegate int ContextMenuCEventHandler(ValueType point);

		public void raise_DocumentOpened(int hPDFDocument)
		{
			// The null check skips the call when no handler is attached, since invoking a null
			// delegate would throw NullReferenceException; every raiser below repeats this
			// pattern.
			if (DocumentOpened != null)
				DocumentOpened(hPDFDocument);
		}

		public void raise_PageTurned(int pageNumber)
		{
			if (PageTurned != null)
				PageTurned(pageNumber);
		}

		public void raise_Zoom(float ratio)
		{
			if (Zoom != null)
				Zoom(ratio);
		}

		public void raise_ObjectAdded(string objectId)
		{
			if (ObjectAdded != null)
				ObjectAdded(objectId);
		}

		/// <summary>
		/// With no subscriber this returns 2. With several subscribers, the multicast invocation
		/// returns only the last handler's result.
		/// </summary>
		public int raise_DoAction(DramevanActionType actionType, string data)
		{
			if (DoAction != null)
				return DoAction(actionType, data);
			return 2;
		}

		public void raise_DefaultObjectPropertyChanged(DramevanSelectMode type)
		{
			if (DefaultObjectPropertyChanged != null)
				DefaultObjectPropertyChanged(type);
		}

		public int raise_DragDropFiles(string[] files)
		{
			// Unlike the other raisers that return int, the default here is 1 rather than 2.
			if (DragDropFiles != null)
				return DragDropFiles(files);
			return 1;
		}

		/// <summary>
		/// Like the other mouse raisers, the default is 2, the same value a handler may return, so
		/// the caller cannot tell an unhandled event from a handler that returned 2.
		/// </summary>
		public int raise_MouseDownC(DramevanMouseBtnType btnType, int nFlags, ValueType point)
		{
			if (MouseDownC != null)
				return MouseDownC(btnType, nFlags, point);
			return 2;
		}

		public int raise_MouseUpC(DramevanMouseBtnType btnType, int nFlags, ValueType point)
		{
			if (MouseUpC != null)
				return MouseUpC(btnType, nFlags, point);
			return 2;
		}

		public int raise_DoubleClickC(DramevanMouseBtnType btnType, int nFlags, ValueType point)
		{
			if (DoubleClickC != null)
				return DoubleClickC(btnType, nFlags, point);
			return 2;
		}

		public int raise_MouseMoveC(int nFlags, ValueType point)
		{
			if (MouseMoveC != null)
				return MouseMoveC(nFlags, point);
			return 2;
		}

		public int raise_ContextMenuC(ValueType point)
		{
			if (ContextMenuC != null)
				return ContextMenuC(point);
			return 2;
		}

		#endregion

		#region 公开数据成员(属性)

        /// <summary>
        /// Each getter queries the native control on every read, and nothing is cached here, so a
        /// value reflects the native state at the moment of the call.
        /// </summary>
        public bool IsOpen
        {
            get { return PDFPageViewCtrl_IsOpen(  m_ctrl ); }
        }

        public bool IsModified
        {
			get { return PDFPageViewCtrl_IsModified(  m_ctrl ); }
        }

		public bool IsSearched
        {
			get { return PDFPageViewCtrl_IsSearched(  m_ctrl ); }
        }

		public bool IsSearchedAll
        {
			get { return PDFPageViewCtrl_IsSearchedAll(  m_ctrl ); }
        }

        public bool IsLockedByOwnerPassword
        {
			get { return PDFPageViewCtrl_IsLockedByOwnerPassword(  m_ctrl ); }
        }

		public bool HasFocus
		{
			get{ return PDFPageViewCtrl_HasFocus(m_ctrl);}
		}

        public bool CanPrint
        {
			get { return PDFPageViewCtrl_CanPrint(  m_ctrl ); }
        }

        public bool CanUndoView
        {
			get { return PDFPageViewCtrl_CanUndoView(  m_ctrl ); }
		}

        public bool CanRedoView
        {
			get { return PDFPageViewCtrl_CanRedoView(  m_ctrl ); }
        }

        public bool CanUndo
        {
			get { return PDFPageViewCtrl_CanUndo(  m_ctrl ); }
        }

        public bool CanRedo
        {
			get { return PDFPageViewCtrl_CanRedo(  m_ctrl ); }
        }

        public bool CanCut
        {
			get { return PDFPageViewCtrl_CanCut(  m_ctrl ); }
        }

        public bool CanCopy
        {
			get { return PDFPageViewCtrl_CanCopy(  m_ctrl ); }
        }

        public bool CanPaste
        {
			get { return PDFPageViewCtrl_CanPaste(  m_ctrl ); }
        }

        public bool CanDelete
        {
			get { return PDFPageViewCtrl_CanDelete(  m_ctrl ); }
        }

        public bool CanModifyPage
        {
			get { return PDFPageViewCtrl_CanModifyPage(  m_ctrl ); }
        }

        public bool CanModifyAnnotation
        {
			get { return PDFPageViewCtrl_CanModifyAnnotation(  m_ctrl ); }
        }

        /// <summary>
        /// The style is passed through as a raw int with no validation, unlike ViewMode or
        /// PageLayout.
        /// </summary>
        public int CtrlStyle
        {
			get { return PDFPageViewCtrl_GetCtrlStyle(  m_ctrl ); }
			set { PDFPageViewCtrl_SetCtrlStyle(  m_ctrl, value ); }
        }

        public int PageCount
        {
			get { return PDFPageViewCtrl_GetPageCount(  m_ctrl ); }
        }

        public bool HasUserPassword
        {
			get { return PDFPageViewCtrl_HasUserPassword(  m_ctrl ); }
        }

        public bool HasOwnerPassword
        {
			get { return PDFPageViewCtrl_HasOwnerPassword(  m_ctrl ); }
        }

        public DramevanViewMode ViewMode
        {
			// The native value is cast to the enum without a check, so the getter can return a
			// value the setter would reject.
			get { return (DramevanViewMode)PDFPageViewCtrl_GetViewMode(  m_ctrl ); }
			// Values outside the range from AVM_CUSTOM to AVM_FITHEIGHT are ignored
			// silently, with no exception, so a bad cast from int leaves the current mode
			// unchanged.
			set
			{
				if (value >= DramevanViewMode.AVM_CUSTOM && 
					value <= DramevanViewMode.AVM_FITHEIGHT)
					PDFPageViewCtrl_SetViewMode(  m_ctrl, (uint)value, true ); 
			}
        }

        public DramevanPageLayout PageLayout
        {
			get { return (DramevanPageLayout)PDFPageViewCtrl_GetPageLayout(  m_ctrl ); }
			set
			{
            	// Values outside the range from APL_SINGLE to APL_TWOUP_CONTINUOUS are dropped
            	// silently.
            	if (value >= DramevanPageLayout.APL_SINGLE && 
					value <= DramevanPageLayout.APL_TWOUP_CONTINUOUS)
                	PDFPageViewCtrl_SetPageLayout(  m_ctrl, (uint)value );
			}
        }

		/// <summary> 设置或获取编辑模式 </summary>
        public DramevanSelectMode SelectMode
        {
			get { return (DramevanSelectMode)PDFPageViewCtrl_GetSelectMode(  m_ctrl ); }
			set
			{
				// Two separate ranges of the enum are accepted; any value between ASM_OBJEDIT
				// and ASM_INS_STICKYNOTE, or beyond either end, is ignored without error. The custom
				// operation is always 0 here.
				if ( (value >= DramevanSelectMode.ASM_NORMAL && value <= DramevanSelectMode.ASM_OBJEDIT) || 
					 (value >= DramevanSelectMode.ASM_INS_STICKYNOTE && value <= DramevanSelectMode.ASM_INS_SQUIGGLY)  )
				{
					PDFPageViewCtrl_SetSelectMode(  m_ctrl, (uint)value, 0 );
				}
			}
        }

        public bool PageShadow
        {
			get { return PDFPageViewCtrl_GetPageShadow(  m_ctrl ); }
			set { PDFPageViewCtrl_SetPageShadow(  m_ctrl, value ); }
        }

		public Color BackgroundColor
		{
			// Colors travel in Win32 COLORREF form (0x00BBGGRR), which has no alpha. Setting
			// Color.FromArgb(128, 255, 0, 0) sends 0x000000FF, and the getter returns it as opaque
			// red.
			get { return ColorTranslator.FromWin32( (int)PDFPageViewCtrl_GetBackgroundColor(  m_ctrl ) ); }
			set { PDFPageViewCtrl_SetBackgroundColor(  m_ctrl, (uint)ColorTranslator.ToWin32(value) ); }
		}

		/// <summary> 设置或获取显示比例 </summary>
		/// <remarks>显示比例范围为 10% 到 6400%。</remarks>
        public float ZoomRatio
        {
			get { return PDFPageViewCtrl_GetZoomRatio(  m_ctrl ); }
			set
			{
                // Values outside 10..6400 are dropped without error: 5 leaves the zoom unchanged,
                // while 10 and 6400 are accepted. NaN fails both comparisons and is dropped too.
                if (value >= 10 && value <= 6400 )
					PDFPageViewCtrl_SetZoomRatio( m_ctrl, value, true, 0, 0 );
			}
        }

        public int CurrentPageNumber
        {
			get { return PDFPageViewCtrl_GetCurrentPageNumber( m_ctrl ); }
        }

        /// <summary>
        /// The ZoomRatio setter does not consult this limit; it checks only its fixed 10..6400
        /// range.
        /// </summary>
        public float ZoomRatioLimit
        {
			get { return PDFPageViewCtrl_GetZoomRatioLimit( m_ctrl ); }
        }

        public bool ShowCoverPageDuringTwoUp
        {
			get { return PDFPageViewCtrl_GetShowCoverPageDuringTwoUp( m_ctrl ); }
			set { PDFPageViewCtrl_SetShowCoverPageDuringTwoUp( m_ctrl, value ); }
        }

		/// <summary>
		/// The int/uint casts keep the bit pattern in the default unchecked context, so a flag with
		/// the top bit set, 0x80000000, reads back as a negative int.
		/// </summary>
		public int SecurityPermissionFlag
		{
			get { return (int)PDFPageViewCtrl_GetSecurityPermissionFlag( m_ctrl ); }
			set { PDFPageViewCtrl_SetSecurityPermission( m_ctrl, (uint)value ); }
		}

		public bool CanModifyFontStyle
		{
			get { return PDFPageViewCtrl_CanModifyFontStyle( m_ctrl ); }
		}

		public int SelectedObjectCount
		{
			// The arguments -1 and OT_UNKNOWN ask the native side for the count across all pages and
			// all object types.
			get { return PDFPageViewCtrl_GetSelectedObjectCount( m_ctrl, -1, DramevanObjectType.OT_UNKNOWN ); }
		}

		#endregion



        #region 公开函数

        /// <summary>
        /// These wrappers add no checks of their own; return values and any failure signalling come
        /// directly from the native call.
        /// </summary>
        public void CloseDocument()
        {
			PDFPageViewCtrl_CloseDocument( m_ctrl );
        }

		public int GetPDFDocumentHandle()
		{
			return PDFPageViewCtrl_GetPDFDocumentHandle( m_ctrl );
		}

        public void AttachPDFDocument( int hPDFDocument )
        {
			PDFPageViewCtrl_AttachPDFDocument( m_ctrl, hPDFDocument );
        }

        public void ShowDocumentPropertyDialog()
        {
			PDFPageViewCtrl_ShowDocumentPropertyDialog( m_ctrl );
		}

		public void ShowFontStyleDialog()
		{
			PDFPageViewCtrl_ShowFontStyleDialog( m_ctrl );
		}

		public void ShowObjectPropertyDialog()
		{
			PDFPageViewCtrl_ShowObjectPropertyDialog( m_ctrl );
		}

		public void ResetView()
        {
			// The two flags are fixed here, so callers cannot choose a different reset behaviour
			// through this method.
			PDFPageViewCtrl_ResetView2( m_ctrl, true, false );
		}

		public void UndoView()
		{
			PDFPageViewCtrl_UndoView( m_ctrl );
		}

		public void RedoView()
		{
			PDFPageViewCtrl_RedoView( m_ctrl );
		}

		public void Undo()
		{
			PDFPageViewCtrl_Undo( m_ctrl );
		}

		public void Redo()
		{
			PDFPageViewCtrl_Redo( m_ctrl );
		}

		public void Cut()
		{
			PDFPageViewCtrl_Cut( m_ctrl );
		}

		public void Copy()
		{
			PDFPageViewCtrl_Copy( m_ctrl );
		}

		public void Paste()
		{
			PDFPageViewCtrl_Paste( m_ctrl );
		}

		public void Delete()
		{
			PDFPageViewCtrl_Delete( m_ctrl );
		}

		public void SelectAll( bool bSelect )
		{
			// Only bSelect comes from the caller; the remaining arguments true, false and -1 are
			// fixed.
			PDFPageViewCtrl_SelectAll(m_ctrl, bSelect, true, false, -1);
		}

		public void ClearSelect()
		{
			PDFPageViewCtrl_ClearSelect( m_ctrl, true );
		}

		public bool GotoPage( int pageNo )
		{
			return PDFPageViewCtrl_GotoPage( m_ctrl, pageNo );
		}

        public bool GotoFirstPage()
        {
			return PDFPageViewCtrl_GotoFirstPage( m_ctrl );
        }
		
		public bool GotoPreviousPage()
		{
			return PDFPageViewCtrl_GotoPreviousPage( m_ctrl );
		}

		public bool GotoNextPage()
		{
			return PDFPageViewCtrl_GotoNextPage( m_ctrl );
		}

		public bool GotoLastPage()
		{
			return PDFPageViewCtrl_GotoLastPage( m_ctrl );
		}

		public int GetPageRotation( int pageNo )
		{
			return PDFPageViewCtrl_GetPageRotation( m_ctrl, pageNo );
		}

		public void RotatePages( int pageNo, int rotation )
		{
			PDFPageViewCtrl_RotatePages( m_ctrl, pageNo, rotation);
		}

		/// <summary>
		/// The ratio is returned, not applied; assigning it to ZoomRatio applies it, subject to
		/// that setter's 10..6400 check.
		/// </summary>
		public float GetNextZoomRatio( bool bZoomIn )
		{
			return PDFPageViewCtrl_GetNextZoomRatio( m_ctrl, bZoomIn );
		}

		public void SearchNext()
		{
			PDFPageViewCtrl_SearchNext( m_ctrl );
		}

		public void SearchPrevious()
		{
			PDFPageViewCtrl_SearchPrevious( m_ctrl );
		}

		public int GetObjectCount( int pageNo )
		{
			return PDFPageViewCtrl_GetObjectCount( m_ctrl, pageNo );
		}

		/// <summary>
		/// Unlike the SelectMode setter, this does no range check and lets the caller pick the
		/// custom operation, so values the setter would ignore still reach the native side.
		/// </summary>
		public void SetSelectModeEx( DramevanSelectMode mode, int customOperation )
		{
			PDFPageViewCtrl_SetSelectMode( m_ctrl, (uint)mode, customOperation );
		}
		#endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "PDFPageViewCtrl";
            this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.PDFPageViewCtrl_PreviewKeyDown);
            this.Enter += new System.EventHandler(this.PDFPageViewCtrl_Enter);
            this.Resize += new System.EventHandler(this.PDFPageViewCtrl_Resize);
            this.ResumeLayout(false);
        }

        private void PDFPageViewCtrl_PreviewKeyDown(object sender,System.Windows.Forms.PreviewKeyDownEventArgs e)
        {
            // Arrow keys are marked as input keys so WinForms delivers them to the control instead
            // of using them to move focus between controls. All other keys keep the default
            // handling.
            switch (e.KeyCode)
            {
              case System.Windows.Forms.Keys.Left :
              case System.Windows.Forms.Keys.Up :
              case System.Windows.Forms.Keys.Right:
              case System.Windows.Forms.Keys.Down :
                e.IsInputKey = true;
                break;
            }
        }

        private void PDFPageViewCtrl_Enter(object sender, System.EventArgs e)
        {
            // Focus is forwarded to the native control whenever the UserControl is entered; the
            // call is skipped while m_ctrl is null.
            if ( m_ctrl != null )
            {
                PDFPageViewCtrl_SetFocus(m_ctrl);
            }
        }

        private void PDFPageViewCtrl_Resize(object sender, System.EventArgs e)
        {
            // Both checks are needed: m_ctrl is dereferenced to read hWnd, and IsWindow returns 0
            // for a handle that no longer names a window.
            if ( m_ctrl != null && IsWindow(m_ctrl->hWnd)!=0 )
			{
				int width = this.ClientSize.Width;
				int height= this.ClientSize.Height;
				// The native window is placed at 0,0 and sized to the full client area, so it
				// always fills the control after a resize.
				PDFPageViewCtrl_MoveWindow( m_ctrl, 0, 0, width, height, 1);
			}
        }
  
        //Required by the Microsoft Windows Forms Designer
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected sealed override void Dispose(bool disposing)
        {
            // When disposing, components are released first. base.Dispose sits in finally so it
            // still runs if releasing throws. The finalizer path, where disposing is false, goes
            // straight to the base.
            if (disposing)
            {
                try
                {
                    ReleaseComponents();
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
            else
                base.Dispose(false);
        }
        private void ReleaseComponents() 
        {
            // InitializeComponent never assigns components, so the null check turns this into a
            // no-op while the field is still null.
            if (this.components != null)
                this.components.Dispose();
        }

        /// <summary>
        /// This pointer to native control state is the first argument of every Exports call. It is
        /// raw unmanaged memory, which is why the class is declared unsafe. The event handlers test
        /// it for null before use.
        /// </summary>
        private DramevanViewerSDK.PDFPageViewCtrlNET* m_ctrl;

        #endregion

    }
}
