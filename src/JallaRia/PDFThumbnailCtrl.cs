using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using DramevanViewerSDK;

namespace JallaRia
{
	[ToolboxBitmap(typeof(JallaRia.PDFThumbnailCtrl), "JallaRia.PDFThumbnailCtrl.bmp")]
	public unsafe class PDFThumbnailCtrl : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;
		/// <summary>
		/// Pointer to the native viewer object. Every property and method dereferences it without a
		/// null check; only the Enter and Resize handlers test it for null, so other members must
		/// not be called until it has been set.
		/// </summary>
		private DramevanViewerSDK.PDFThumbnailCtrlNET* m_ctrl;

		[DllImport("user32.dll")]
		private static extern int IsWindow(void* hWnd);

		public PDFThumbnailCtrl()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			
			// Set again after InitializeComponent so the control accepts drops even if the
			// designer code is regenerated without it.
			AllowDrop = true;
		}

		/// <summary>
		/// The native strip is created as a child window of this control, and finds this control
		/// again through the GCHandle kept in m_pMgrPtr.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			m_ctrl = PDFThumbnailCtrlNET.Create(Handle.ToPointer());
			m_ctrl->m_pMgrPtr = GCHandle.ToIntPtr(GCHandle.Alloc(this)).ToPointer();
			PDFThumbnailCtrl_Resize(this, EventArgs.Empty);
		}

		protected override void OnHandleDestroyed(EventArgs e)
		{
			if(m_ctrl!=null)
			{
				m_ctrl->DestroyWindow();
				GCHandle.FromIntPtr(new IntPtr(m_ctrl->m_pMgrPtr)).Free();
				Module1.DeleteObject(m_ctrl);
				m_ctrl=null;
			}
			base.OnHandleDestroyed(e);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// On an explicit Dispose the designer container is released first. The finally block
			// makes sure base.Dispose still runs if that throws. On the finalizer path only the
			// base class is disposed.
			if(disposing)
			{
				try
				{
					if(components != null)
					{
						components.Dispose();
					}
				}
				finally { base.Dispose(true); }
			}
			else
			{
				base.Dispose(false);
			}
		}
		#region Properties
		public bool IsOpen{get{return m_ctrl->IsOpen();}}
		public bool IsModified {get{return m_ctrl->IsModified();}}
		public bool IsLockedByOwnerPassword {get{return m_ctrl->IsLockedByOwnerPassword();}}
		public bool HasFocus {get{return m_ctrl->HasFocus();}}
		public int CtrlStyle
		{
			get{return m_ctrl->GetCtrlStyle();}
			set{m_ctrl->SetCtrlStyle(value);}
		}
		/// <summary>
		/// 0- Invalid page number
		/// </summary>
		public int CurrentPageNumber {get{return m_ctrl->GetCurrentPageNumber();}}
		public int PageCount {get{return m_ctrl->GetPageCount();}}
		public int SelectedPageCount {get{return m_ctrl->GetSelectedPageCount();}}
		/// <summary>
		/// 30 - 300
		/// </summary>
		public int ThumbnailSize
		{
			get{return m_ctrl->GetThumbnailSize();}
			// Values outside 30..300 are silently ignored and the current size is kept; for
			// example, setting 20 or 400 leaves the size unchanged and raises no exception.
			set{if(30<=value && value<=300)m_ctrl->SetThumbnailSize(value);}
		}
		#endregion
		public virtual System.Drawing.Color BackgroundColor
		{
			// The native colour is a Win32 COLORREF held as uint. It is cast to int for
			// ColorTranslator, and the reverse cast is used in the setter, so the bit pattern is
			// kept in both directions.
			get{return ColorTranslator.FromWin32((int)m_ctrl->GetBackgroundColor());}
			set{m_ctrl->SetBackgroundColor((uint)ColorTranslator.ToWin32(value));}
		}
		public System.Drawing.Color TextColor
		{
			get{return ColorTranslator.FromWin32((int)m_ctrl->GetTextColor());}
			set{m_ctrl->SetTextColor((uint)ColorTranslator.ToWin32(value));}
		}

		#region Property about security
		public bool HasUserPassword {get{return m_ctrl->HasUserPassword();}}
		public bool HasOwnerPassword {get{return m_ctrl->HasOwnerPassword();}}
		public int SecurityPermissionFlag
		{
			// The native flag is unsigned. Casting it to int keeps the bits, so a value with the
			// high bit set reads as a negative number here.
			get{return (int)m_ctrl->GetSecurityPermissionFlag();}
			set{m_ctrl->SetSecurityPermissionFlag((uint)value);}
		}
		#endregion

		#region Property about edit
		public bool CanUndo{get{return m_ctrl->CanUndo();}}
		public bool CanRedo{get{return m_ctrl->CanRedo();}}
		public bool CanCut{get{return m_ctrl->CanCut();}}
		public bool CanCopy{get{return m_ctrl->CanCopy();}}
		public bool CanPaste{get{return m_ctrl->CanPaste();}}
		public bool CanDelete{get{return m_ctrl->CanDelete();}}
		public bool CanModifyPage {get{return m_ctrl->CanModifyPage();}}
		#endregion
		#region Method
		/// <summary>
		/// Close PDF file explicitly.
		/// Once this function is invoked, you can't call any functions related to current backing PDF document.
		/// </summary>
		public void CloseDocument()
		{
			// After this call, members that work on the current document must not be used until
			// another document is attached or opened.
			m_ctrl->CloseDocument();
		}

		/// <summary>
		/// Get PDF document handle.
		/// This can be used in other methods.
		/// </summary>
		/// <returns></returns>
		public int GetPDFDocumentHandle()
		{
			return m_ctrl->GetPDFDocumentHandle();
		}

		/// <summary>
		/// The handle uses the same int form that GetPDFDocumentHandle returns and that
		/// DocumentOpened passes to its handlers.
		/// </summary>
		public void AttachPDFDocument(int hPDFDocument)
		{
		    m_ctrl->AttachPDFDocument(hPDFDocument);
		}

		/// <summary>
		/// Init view to show from start page.
		/// </summary>
		public void ResetView()
		{
			m_ctrl->ResetView();
		}

		/// <summary>
		/// Move current view to specified page.
		/// </summary>
		/// <param name="pageNo">Page number to goto</param>
		public void GotoPage(int pageNo)
		{
			m_ctrl->GotoPage(pageNo);
		}

		/// <summary>
		/// Undo previous edit operation(insert, delete, move)(Not support redact object).
		/// </summary>
		public void Undo()
		{
			m_ctrl->Undo();
		}

		/// <summary>
		/// Redo the last undone operation(Not support redact object).
		/// </summary>
		public void Redo()
		{
			m_ctrl->Redo();
		}
		public void Cut()
		{
			m_ctrl->Cut();
		}
		public void Copy()
		{
			m_ctrl->Copy();
		}
		public void Paste()
		{
			m_ctrl->Paste();
		}
		public void Delete()
		{
			m_ctrl->Delete();
		}

		/// <summary>
		/// select/deselect all pages
		/// </summary>
		/// <param name="bSelect">TRUE:select all pages FALSE:deselect all pages</param>
		public void SelectAll(bool bSelect)
		{
			m_ctrl->SelectAll(bSelect);
		}

		/// <summary>
		/// Selects a page add/remove for multiple page operation
		/// </summary>
		/// <param name="pageNo"></param>
		/// <param name="bSelect">
		/// TRUE:select page
		/// FALSE:deselect page
		/// </param>
		public void SelectPage(int pageNo, bool bSelect)
		{
			m_ctrl->SelectPage(pageNo, bSelect);
		}

		/// <summary>
		/// Get rotation(%360)
		/// </summary>
		/// <param name="pageNo"></param>
		/// <returns>rotation (clockwise) 0, 90, 180, 270</returns>
		public int GetPageRotation(int pageNo)
		{
			return m_ctrl->GetPageRotation(pageNo);
		}

		/// <summary>
		/// Rotate pages(clockwise) rotated pages are added to the selected pages group
		/// </summary>
		/// <param name="rotation">clockwise rotate</param>
		public void RotatePages(int rotation)
		{
			// As the summary says, rotated pages join the selected pages group, so
			// SelectedPageCount can change after this call.
			m_ctrl->RotatePages(rotation);
		}

		/// <summary>
		/// Copy pages to the position before given page.(0=copy to head, count=copy to end)
		/// </summary>
		/// <param name="destIndex"></param>
		public void CopyPages(int destIndex)
		{
			// destIndex ranges from 0, which means before the first page, to PageCount, which
			// means after the last; with 5 pages, 5 appends at the end.
			m_ctrl->CopyPages(destIndex);
		}

		/// <summary>
		/// Move pages to the position before given page.
		/// </summary>
		/// <param name="destIndex">0=move to head, count=move to end</param>
		public void MovePages(int destIndex)
		{
			// Uses the same destIndex range as CopyPages: 0 is the head and PageCount is the end.
			m_ctrl->MovePages(destIndex);
		}
		#endregion
		#region Event
		public delegate void DocumentOpenedEventHandler(int hPDFDocument);
		private DocumentOpenedEventHandler onDocumentOpened;
		public event DocumentOpenedEventHandler DocumentOpened
		{
			add{onDocumentOpened += value;}
			remove{onDocumentOpened -= value;}
		}
		/// <summary>
		/// Public so that code outside the class can raise the event. The check skips the call when
		/// nothing is subscribed and so avoids invoking a null delegate.
		/// </summary>
		public void raise_DocumentOpened(int hPDFDocument)
		{
			if (onDocumentOpened != null)
				onDocumentOpened( hPDFDocument);
		}

		public delegate void PageTurnedEventHandler(int pageNumber);
		private PageTurnedEventHandler onPageTurned;
		public event PageTurnedEventHandler PageTurned
		{
			add{onPageTurned += value;}
			remove{onPageTurned -= value;}
		}
		public void raise_PageTurned(int pageNumber)
		{
			if (onPageTurned != null)
				onPageTurned( pageNumber);
		}

		/// <summary>
		/// Unlike the other events, this delegate returns a value, so with several subscribers only
		/// the last handler's result reaches the caller.
		/// </summary>
		public delegate int DragDropFilesEventHandler(String[] files);
		private DragDropFilesEventHandler onDragDropFiles;
		public event DragDropFilesEventHandler DragDropFiles
		{
			add{onDragDropFiles += value;}
			remove{onDragDropFiles -= value;}
		}
		/// <summary>
		/// Returns what the last subscribed handler returns when there are handlers, and 1 when
		/// none is attached. A caller cannot tell a handler that returned 1 from an event with no
		/// subscribers.
		/// </summary>
		public int raise_DragDropFiles(String[] files)
		{
			if (onDragDropFiles != null)
				return onDragDropFiles(files);
			// Default result when nothing handles the dropped files.
			return 1;
		}
		#endregion
		
		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// PDFThumbnailCtrl
			// 
			this.AllowDrop = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "PDFThumbnailCtrl";
			this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.PDFThumbnailCtrl_PreviewKeyDown);
			this.Enter += new System.EventHandler(this.PDFThumbnailCtrl_Enter);
			this.Resize += new System.EventHandler(this.PDFThumbnailCtrl_Resize);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// By default the arrow keys are treated as navigation keys and move focus between
		/// controls. Marking them as input keys keeps them in this control so the thumbnail view
		/// can use them.
		/// </summary>
		private void PDFThumbnailCtrl_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Left:
				case Keys.Up:
				case Keys.Right:
				case Keys.Down:
					// Only the four arrow keys are reclassified; every other key keeps its default
					// handling.
					e.IsInputKey=true;
					break;
			}
		}

		private void PDFThumbnailCtrl_Enter(object sender, System.EventArgs e)
		{
			// Focus arriving at the UserControl is handed on to the native window so that keyboard
			// input reaches the thumbnail view rather than staying on the wrapper.
			if(m_ctrl!=null)
				m_ctrl->SetFocus();
		}

		private void PDFThumbnailCtrl_Resize(object sender, System.EventArgs e)
		{
			// The size of the native window follows the client area only while its handle is still
			// a live window; IsWindow returns zero for a destroyed or never-created handle, and
			// then no move is attempted.
			if(m_ctrl!=null && IsWindow(m_ctrl->m_hWnd)!=0)
				m_ctrl->MoveWindow(0, 0, ClientSize.Width, ClientSize.Height, 1);
		}
	}

	#region enumarations
	public enum DramevanActionType
	{
		/// <summary>
		/// Nerver known action.
		/// </summary>
		AGAT_NONE=0,
		/// <summary>
		/// Go to page in this document(Destination changes).
		/// </summary>
		AGAT_GOTO,
		/// <summary>
		/// Go to page in other PDF document.
		/// </summary>
		AGAT_GOTOR,
		/// <summary>
		/// Go to page in another PDF embedded in current PDF.
		/// </summary>
		AGAT_GOTOE,
		/// <summary>
		/// Launch a execubtion program.
		/// </summary>
		AGAT_LAUNCH,
		/// <summary>
		/// Change current read thread.
		/// </summary>
		AGAT_THREAD,
		/// <summary>
		/// Execute a URI(GotoWeb or send e-mail).
		/// </summary>
		AGAT_URI,
		/// <summary>
		/// Play a sound.
		/// </summary>
		AGAT_SOUND,
		/// <summary>
		/// Start or stop a moivie object.
		/// </summary>
		AGAT_MOVIE,
		/// <summary>
		/// Set visibility of annotations (Ver.1.7).
		/// </summary>
		AGAT_SETOCGSTATE,
		/// <summary>
		/// Show or hide specified annotations.
		/// </summary>
		AGAT_HIDE,
		/// <summary>
		/// Execute a PDF builtin operation(Print, FullScreen...).
		/// </summary>
		AGAT_NAMED,
		/// <summary>
		/// SubmitForm(Uploading a form data to Web server and set returned page to browser).
		/// </summary>
		AGAT_SUBMITFORM,
		/// <summary>
		/// Reset all form values to default values.
		/// </summary>
		AGAT_RESETFORM,
		/// <summary>
		/// Import a form data from FDF, XFDF file.
		/// </summary>
		AGAT_IMPORTDATA,
		/// <summary>
		/// Notify javascript to C++.
		/// </summary>
		AGAT_JAVASCRIPT,
		/// <summary>
		/// Open Multimedia file.
		/// </summary>
		AGAT_RENDITION,
		/// <summary>
		/// Notify transition state(when starting and ending) of PDF document to C++:
		/// </summary>
		AGAT_TRANS,
		/// <summary>
		/// GoTo3DView(Ver.1.7)
		/// </summary>
		AGAT_GOTO3DVIEW,
		/// <summary>
		/// For an internelly implemented function.
		/// </summary>
		AGAT_INTERNALFILE = 1000
	};
	public enum DramevanBorderStyle
	{
		/// <summary>
		/// Border line style - Solid
		/// </summary>
		ABDS_SOLID=0,
		/// <summary>
		/// Border line style - Dot
		/// </summary>
		ABDS_DOT,
		/// <summary>
		/// Border line style - Dash
		/// </summary>
		ABDS_DASH1,
		/// <summary>
		/// Border line style - Dash dash
		/// </summary>
		ABDS_DASH2,
		/// <summary>
		/// Border line style - Dash dot
		/// </summary>
		ABDS_DASHDOT1,
		/// <summary>
		/// Border line style - Dash 2 dots
		/// </summary>
		ABDS_DASHDOT2,
		/// <summary>
		/// Border line style - Dash 3 dots
		/// </summary>
		ABDS_DASHDOT3,
		/// <summary>
		/// Border line style - Under line
		/// </summary>
		ABDS_UNDERLINE
	};
	/// <summary>
	/// These are bit flags meant to be combined with OR for CtrlStyle. The values are not in
	/// numeric order, for example 0x40 is listed before 0x20, so adding a new flag needs a check of
	/// every existing value.
	/// </summary>
	public enum DramevanCtrlStyle
	{
		/// <summary>
		/// Hide all PDF objects.
		/// </summary>
		AGCS_HIDEOBJECTS=0x00000001,
		/// <summary>
		/// Set preview mode.
		/// </summary>
		AGCS_PREVIEWMODE=0x00000002,
		/// <summary>
		/// Not show "Open by error" dialog
		/// </summary>
		AGCS_HIDEERRDLG=0x00000004,
		/// <summary>
		/// Not show "Enter Password" dialog
		/// </summary>
		AGCS_HIDEPASSWORDDLG=0x00000008,
		/// <summary>
		/// Disable edit and interact operations.
		/// </summary>
		AGCS_READONLY=0x00000010,
		/// <summary>
		/// Ignore Open Action specified in the PDF file
		/// </summary>
		AGCS_IGNOREOPENACTION=0x00000040,
		/// <summary>
		/// Ignore open page layout is sporecified in the PDF file.
		/// </summary>
		AGCS_IGNOREOPENPAGELAYOUT=0x00000020,
		/// <summary>
		/// Always display single page layout when document size smaller than control size.This has higher priority than AGCS_IGNOREOPENPAGELAYOUT
		/// </summary>
		AGCS_NOTURNATSINGLELAYOUT=0x00000100,
		/// <summary>
		/// Hide all annotations.
		/// </summary>
		AGCS_HIDEANNOTATIONS=0x00000080,
		/// <summary>
		/// Don't show form control highlitghts.
		/// </summary>
		AGCS_DONTOFFSAHIGHLIGHTS=0x00000400
	};
	public enum DramevanDestType
	{
		AGDT_XYZ=1,
		AGDT_FIT,
		AGDT_FITH,
		AGDT_FITV,
		AGDT_FITR,
		AGDT_FITB,
		AGDT_FITBH,
		AGDT_FITBV,
		AGDT_NAMED
	};
	public enum DramevanEnableOperation
	{
		AEO_RCOBJSEL=0x0001,
		AEO_TEXTSEL=0x0002,
		AEO_LINKOP=0x0008,
		AEO_LINKEDT=0x0010,
		AEO_ANNOTEDT=0x0020,
		AEO_FORMOP=0x0040,
		AEO_FORMEDT=0x0080,
		AEO_DRAGSCRL=0x0100,
		AEO_MQZOOM=0x0200
	};
	public enum DramevanFontStyle
	{
		AFTS_BOLD=0x0001,
		AFTS_ITALIC=0x0002,
		AFTS_UNDERLINE=0x0004,
		AFTS_STRIKEOUT=0x0008
	};
	public enum DramevanHitTestResult
	{
		GHR_NONE=0,
		GHR_TEXT,
		GHR_ANCHOR,
		GHR_TEXTV,
		GHR_OBJ_TOPLEFT,
		GHR_OBJ_BOTTOMLEFT,
		GHR_OBJ_BOTTOMRIGHT,
		GHR_OBJ_TOPRIGHT,
		GHR_OBJ_TOP,
		GHR_OBJ_LEFT,
		GHR_OBJ_BOTTOM,
		GHR_OBJ_RIGHT,
		GHR_OBJ_INBODY,
		GHR_OBJ_INTEXT,
		GHR_OBJ_BTN,
		GHR_OBJ_INBODY_PART,
		/// <summary>
		/// The last two values are placed far from the sequence that runs from 0 and take no part
		/// in its ordering.
		/// </summary>
		GHR_BADPOINT=1000,
		GHR_OBJ_POINT=10000
	};
	public enum DramevanImageColor
	{
		IMC_COLOR=0,
		IMC_256COLOR,
		IMC_GRAYSCALE,
		IMC_MONOCHROME
	};
	public enum DramevanLineCapType
	{
		ALCT_NONE=0,
		ALCT_OPENARROW,
		ALCT_CLOSEDARROW,
		ALCT_ROPENARROW,
		ALCT_RCLOSEDARROW,
		ALCT_BUTTON,
		ALCT_DIAMOND,
		ALCT_CIRCLE,
		ALCT_SQUARE,
		ALCT_SLASH
	};
	public enum DramevanMouseBtnType
	{
		AMBT_LBUTTON=0,
		AMBT_RBUTTON,
		AMBT_MBUTTON
	};
	public enum DramevanObjectMask
	{
		AOPM_COLOR=0x00000001,
		AOPM_FILLCOLOR=0x00000002,
		AOPM_OPACITY=0x00000004,
		AOPM_BORDERSTYLE=0x00000008,
		AOPM_BORDERWIDTH=0x00000010,
		AOPM_LINECAP=0x00000020,
		AOPM_FONTNAME=0x00000080,
		AOPM_FONTSTYLE=0x00000100,
		AOPM_FONTSIZE=0x00000200,
		AOPM_FONTCOLOR=0x00000400,
		AOPM_TEXT=0x00000800,
		AOPM_EXSTYLE=0x00001000,
		AOPM_COORDINATE=0x00010000,
		AOPM_STATE=0x00020000,
		AOPM_FILE=0x00040000,
		AOPM_SUBJECT=0x00080000,
		AOPM_AUTHOR=0x00100000,
		/// <summary>
		/// -1 sets every bit, so AOPM_ALL also covers masks that are not listed.
		/// </summary>
		AOPM_ALL=-1
	};
	public enum DramevanObjectState
	{
		OST_SELECTED=0x0001,
		OST_MODIFIED=0x0002,
		OST_OPENED=0x0004
	};
	/// <summary>
	/// PDF Object types
	/// </summary>
	public enum DramevanObjectType
	{
		OT_ANT_TEXT=0,
		OT_ANT_LINK,
		OT_ANT_FREETEXT,
		OT_ANT_LINE,
		OT_ANT_SQUARE,
		OT_ANT_CIRCLE,
		OT_ANT_POLYGON,
		OT_ANT_POLYLINE,
		OT_ANT_HIGHLIGHT,
		OT_ANT_UNDERLINE,
		OT_ANT_SQUIGGLY,
		OT_ANT_STRIKEOUT,
		OT_ANT_STAMP,
		OT_ANT_CARET,
		OT_ANT_INK,
		OT_ANT_POPUP,
		OT_ANT_FILEATTACHMENT,
		OT_ANT_SOUND,
		OT_ANT_MOVIE,
		OT_ANT_WIDGET,
		OT_ANT_SCREEN,
		OT_ANT_PRINTERMARK,
		OT_ANT_TRAPNET,
		OT_ANT_WATERMARK,
		OT_ANT_3D,
		OT_ANT_PROJECTION,
		OT_ANT_RICHMEDIA,
		/// <summary>
		/// -1 lies outside the 0-based sequence of the annotation types.
		/// </summary>
		OT_UNKNOWN=-1
	};
	public enum DramevanPageLayout
	{
		APL_SINGLE=0,
		APL_CONTINUOUS,
		APL_TWOUP,
		APL_TWOUP_CONTINUOUS
	};
	public enum DramevanPrintExMode
	{
		/// <summary>
		/// Print on both sides of the paper.
		/// </summary>
		APM_DUPLEX=1,
	};
	public enum DramevanPrintOrientation
	{
		/// <summary>
		/// Orientation is changed automatically if page width is bigger than height.
		/// </summary>
		APO_AUTO=0,
		/// <summary>
		/// Print only in portrait mode.
		/// </summary>
		APO_PORTRAIT,
		/// <summary>
		/// Print only in landscape mode.
		/// </summary>
		APO_LANDSCAPE
	};
	public enum DramevanPrintPageScaleMode
	{
		/// <summary>
		/// Don't scale.
		/// </summary>
		APS_NORMAL=0,
		/// <summary>
		/// Fit size to paper.
		/// </summary>
		APS_FITPAPER,
		/// <summary>
		/// Shrink size to paper.
		/// </summary>
		APS_SHRINKTOPAPER
	};
	/// <summary>
	/// ASPF_ENABLE_PRINTHIGHLEVEL includes the 0x4 bit of ASPF_ENABLE_PRINT. Testing it with (flags
	/// &amp; X) != 0 is therefore true when only plain print is set; compare against the full value
	/// instead.
	/// </summary>
	public enum DramevanSecurityPermissionFlag
	{
		ASPF_ENABLE_PRINT=0x000004,
		ASPF_ENABLE_CHANGEDOC=0x000008,
		ASPF_ENABLE_COPYCONTENT=0x000010,
		ASPF_ENABLE_MODIFYANNOT=0x000020,
		ASPF_ENABLE_FILLFORM=0x000100,
		ASPF_ENABLE_ACCESSIBILITY=0x000200,
		ASPF_ENABLE_ASSEMBLEDOC=0x000400,
		ASPF_ENABLE_PRINTHIGHLEVEL=0x000804
	};
	public enum DramevanSelectMode
	{
		/// <summary>
		/// Nomal mode.
		/// </summary>
		ASM_NORMAL=0,
		/// <summary>
		/// Select text mode.
		/// </summary>
		ASM_TXTSEL=1,
		/// <summary>
		/// Hand cursor mode.
		/// </summary>
		ASM_HAND,
		/// <summary>
		/// Magnifying glass cursor mode.
		/// </summary>
		ASM_MQZOOM,
		/// <summary>
		/// Edit PDF object(inserted object or anotation) by mouse.
		/// </summary>
		ASM_OBJEDIT,
		/// <summary>
		/// User defined mode.
		/// </summary>
		ASM_CUSTOM1=0x33,
		ASM_CUSTOM2=0x34,
		ASM_CUSTOM3=0x35,
		ASM_CUSTOM4=0x36,
		/// <summary>
		/// The custom modes take the consecutive values 0x33 to 0x37.
		/// </summary>
		ASM_CUSTOM5=0x37,
		/// <summary>
		/// sticky note mode.
		/// </summary>
		ASM_INS_STICKYNOTE=0x64,
		/// <summary>
		/// hyperlink mode.
		/// </summary>
		ASM_INS_LINK=0x65,
		/// <summary>
		/// file attachment mode.
		/// </summary>
		ASM_INS_FILEATTACHMENT=0x66,
		/// <summary>
		/// text box mode.
		/// </summary>
		ASM_INS_TEXTBOX=0x67,
		/// <summary>
		/// callout mode.
		/// </summary>
		ASM_INS_CALLOUT=0x68,
		/// <summary>
		/// typewriter mode.
		/// </summary>
		ASM_INS_TYPEWRITER=0x69,
		/// <summary>
		/// draw line mode.
		/// </summary>
		ASM_INS_LINE=0x6A,
		/// <summary>
		/// draw arrow mode.
		/// </summary>
		ASM_INS_ARROW=0x6B,
		/// <summary>
		/// draw rectangle mode.
		/// </summary>
		ASM_INS_RECTANGLE=0x6C,
		/// <summary>
		/// draw oval mode.
		/// </summary>
		ASM_INS_OVAL=0x6D,
		/// <summary>
		/// draw polygon mode.
		/// </summary>
		ASM_INS_POLYGON=0x6E,
		/// <summary>
		/// draw polyline mode.
		/// </summary>
		ASM_INS_POLYLINE=0x6F,
		/// <summary>
		/// highlight mode.
		/// </summary>
		ASM_INS_HIGHLIGHT=0x70,
		/// <summary>
		/// underline mode.
		/// </summary>
		ASM_INS_UNDERLINE=0x71,
		/// <summary>
		/// Crosss out mode.
		/// </summary>
		ASM_INS_CROSSOUT=0x72,
		/// <summary>
		/// squiggly mode.
		/// </summary>
		ASM_INS_SQUIGGLY=0x73
	};
	public enum DramevanTiffCompression
	{
		TCP_None=0,
		TCP_LZW,
		TCP_DCT,
		TCP_Flate,
		TCP_RunLength,
		TCP_CCITT3,
		TCP_CCITT4
	};
	public enum DramevanViewMode
	{
		AVM_CUSTOM=0,
		AVM_FITPAGE,
		AVM_FITWIDTH,
		AVM_FITHEIGHT
	};
	#endregion
}
