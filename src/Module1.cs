/*
 * Bridges callbacks from the native PDF viewer into managed controls. Each Call* method turns the
 * native object's m_pMgrPtr back into a GCHandle to find its managed PDFPageViewCtrl or
 * PDFThumbnailCtrl, raises the matching managed event, and, for mouse, action and drag-drop
 * callbacks, uses the returned code to decide whether the native view's own handler should also
 * run. So m_pMgrPtr must hold a live handle to the right control type before any callback fires.
 * The remaining helpers toggle window enablement, wrap memcpy_s so its error codes become MFC
 * exceptions, and append to native string arrays.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
	/// <summary>
	/// Native start-up hook: hands the application object to CWinApp's InitApplication, so the app
	/// type must stay derived from CWinApp.
	/// </summary>
	internal static unsafe void InitApplication(CJallaRiaApp* _app)
	{
		InitApplication((CWinApp*)_app);
	}

	internal static unsafe void Dump(CObject* _object, CDumpContext* dc)
	{
	}

	internal static unsafe void AssertValid(CObject* _object)
	{
	}

	internal static unsafe void SerializeElements(CObject* _object, CArchive* ar)
	{
	}

	internal static unsafe void DeleteObject(void* p)
	{
		delete(p);
	}

	internal static unsafe void CallDocumentOpenedEvent(DramevanViewerSDK.PDFPageViewCtrlNET* self, DramevanViewerSDK.PDFCtrlDocument* doc)
	{
		// Target is cast straight to the page view control, so a handle pointing to any other type
		// throws InvalidCastException here. The same lookup opens every page view callback below.
		JallaRia.PDFPageViewCtrl manageObj = (JallaRia.PDFPageViewCtrl)GCHandle.FromIntPtr(new IntPtr(self->m_pMgrPtr)).Target;

		// The native document pointer is passed to the managed event as a plain int value rather
		// than as a wrapped object.
		manageObj.raise_DocumentOpened((int)doc);
	}

	internal static unsafe void CallPageTurnedEvent(DramevanViewerSDK.PDFPageViewCtrlNET* self, int pageNo)
	{
		JallaRia.PDFPageViewCtrl manageObj = (JallaRia.PDFPageViewCtrl)GCHandle.FromIntPtr(new IntPtr(self->m_pMgrPtr)).Target;

		manageObj.raise_PageTurned(pageNo);
	}

	internal static unsafe void CallZoomEvent(DramevanViewerSDK.PDFPageViewCtrlNET* self, float ratio)
	{
		JallaRia.PDFPageViewCtrl manageObj = (JallaRia.PDFPageViewCtrl)GCHandle.FromIntPtr(new IntPtr(self->m_pMgrPtr)).Target;

		manageObj.raise_Zoom(ratio);
	}

	internal static unsafe void CallObjectAdded(DramevanViewerSDK.PDFPageViewCtrlNET* self, char* objectId)
	{
		JallaRia.PDFPageViewCtrl manageObj = (JallaRia.PDFPageViewCtrl)GCHandle.FromIntPtr(new IntPtr(self->m_pMgrPtr)).Target;

		// String(char*) copies characters up to the first null character, so the managed side gets
		// its own copy of the id.
		manageObj.raise_ObjectAdded(new String(objectId));
	}

	/// <summary>
	/// The managed handler answers 0 to report false to the viewer, 1 to report true, and 2 to pass
	/// the action on to the native view's OnUserAction. Any other value is reported as true.
	/// </summary>
	internal static unsafe bool CallUserAction(DramevanViewerSDK.PDFPageViewCtrlNET* self, DramevanViewerSDK.DramevanActionType type, char* data)
	{
		JallaRia.PDFPageViewCtrl manageObj = (JallaRia.PDFPageViewCtrl)GCHandle.FromIntPtr(new IntPtr(self->m_pMgrPtr)).Target;

		// The native action type is converted to the managed enum by numeric value, so both enums
		// must keep the same numbering for the handler to see the right action.
		int nRet = manageObj.raise_DoAction((JallaRia.DramevanActionType)type, new String(data));

		switch (nRet)
		{
			case 0:
				return false;
			case 1:
				return true;
			case 2:
				{
					// Reinterprets the bridge object as the native page view so the native
					// OnUserAction receives the original type and data pointer.
					DramevanViewerSDK.PDFPageViewCtrl* mc = (DramevanViewerSDK.PDFPageViewCtrl*)self;
					return OnUserAction(mc, type, data);
				}
		}

		return true;
	}

	/// <summary>
	/// The mouse and context menu handlers answer as the action handler does: 0 reports false, 1
	/// reports true, 2 passes the message on to the native view's own handling, any other value
	/// reports true. The point is the client position, boxed.
	/// </summary>
	internal static unsafe bool CallMouseDownEvent(DramevanViewerSDK.PDFPageViewCtrlNET* self, JallaRia.DramevanMouseBtnType btnType, int nFlags, System.Drawing.Point point)
	{
		JallaRia.PDFPageViewCtrl manageObj = (JallaRia.PDFPageViewCtrl)GCHandle.FromIntPtr(new IntPtr(self->m_pMgrPtr)).Target;

		// The managed handler gets the same button, flags and point the native view would get, so
		// passing 2 back lets the native view act on the same input unchanged.
		int nRet = manageObj.raise_MouseDownC(btnType, nFlags, point);

		switch (nRet)
		{
			case 0:
				return false;
			case 1:
				return true;
			case 2:
				{
					DramevanViewerSDK.PDFPageViewCtrl* mc = (DramevanViewerSDK.PDFPageViewCtrl*)self;
					return mc->OnMouseDown(btnType, nFlags, point);
				}
		}

		return true;
	}

	internal static unsafe bool CallMouseUpEvent(DramevanViewerSDK.PDFPageViewCtrlNET* self, JallaRia.DramevanMouseBtnType btnType, int nFlags, System.Drawing.Point point)
	{
		JallaRia.PDFPageViewCtrl manageObj = (JallaRia.PDFPageViewCtrl)GCHandle.FromIntPtr(new IntPtr(self->m_pMgrPtr)).Target;

		int nRet = manageObj.raise_MouseUpC(btnType, nFlags, point);

		switch (nRet)
		{
			case 0:
				return false;
			case 1:
				return true;
			case 2:
				{
					DramevanViewerSDK.PDFPageViewCtrl* mc = (DramevanViewerSDK.PDFPageViewCtrl*)self;
					return mc->OnMouseUp(btnType, nFlags, point);
				}
		}

		return true;
	}

	internal static unsafe bool CallDoubleClickEvent(DramevanViewerSDK.PDFPageViewCtrlNET* self, JallaRia.DramevanMouseBtnType btnType, int nFlags, System.Drawing.Point point)
	{
		JallaRia.PDFPageViewCtrl manageObj = (JallaRia.PDFPageViewCtrl)GCHandle.FromIntPtr(new IntPtr(self->m_pMgrPtr)).Target;

		int nRet = manageObj.raise_DoubleClickC(btnType, nFlags, point);

		switch (nRet)
		{
			case 0:
				return false;
			case 1:
				return true;
			case 2:
				{
					DramevanViewerSDK.PDFPageViewCtrl* mc = (DramevanViewerSDK.PDFPageViewCtrl*)self;
					return mc->OnDoubleClick(btnType, nFlags, point);
				}
		}

		return true;
	}

	internal static unsafe bool CallMouseMoveEvent(DramevanViewerSDK.PDFPageViewCtrlNET* self, int nFlags, System.Drawing.Point point)
	{
		JallaRia.PDFPageViewCtrl manageObj = (JallaRia.PDFPageViewCtrl)GCHandle.FromIntPtr(new IntPtr(self->m_pMgrPtr)).Target;

		int nRet = manageObj.raise_MouseMoveC(nFlags, point);

		switch (nRet)
		{
			case 0:
				return false;
			case 1:
				return true;
			case 2:
				{
					DramevanViewerSDK.PDFPageViewCtrl* mc = (DramevanViewerSDK.PDFPageViewCtrl*)self;
					return mc->OnMouseMove(nFlags, point);
				}
		}

		return true;
	}

	internal static unsafe bool CallContextMenuEvent(DramevanViewerSDK.PDFPageViewCtrlNET* self, System.Drawing.Point point)
	{
		JallaRia.PDFPageViewCtrl manageObj = (JallaRia.PDFPageViewCtrl)GCHandle.FromIntPtr(new IntPtr(self->m_pMgrPtr)).Target;

		int nRet = manageObj.raise_ContextMenuC(point);

		switch (nRet)
		{
			case 0:
				return false;
			case 1:
				return true;
			case 2:
				{
					DramevanViewerSDK.PDFPageViewCtrl* mc = (DramevanViewerSDK.PDFPageViewCtrl*)self;
					return mc->OnContextMenu(point);
				}
		}

		return true;
	}

	internal static unsafe void CallDefaultObjectPropertyChange(DramevanViewerSDK.PDFPageViewCtrlNET* self, DramevanViewerSDK.PDFPageViewCtrl.SelectMode _type)
	{
		JallaRia.PDFPageViewCtrl manageObj = (JallaRia.PDFPageViewCtrl)GCHandle.FromIntPtr(new IntPtr(self->m_pMgrPtr)).Target;

		// The native select mode is converted to the managed enum by numeric value, so the two
		// must stay numbered alike.
		manageObj.raise_DefaultObjectPropertyChanged((JallaRia.DramevanSelectMode)_type);
	}

	internal static unsafe void CallDragDropFiles(DramevanViewerSDK.PDFPageViewCtrlNET* self, CStringArray* files)
	{
		JallaRia.PDFPageViewCtrl manageObj = (JallaRia.PDFPageViewCtrl)GCHandle.FromIntPtr(new IntPtr(self->m_pMgrPtr)).Target;

		// An empty native list gives a zero-length array, and the managed event is still raised
		// with it.
		int len = files->m_nSize;
		String[] stringArray = new String[len];

		for (int i = 0; i < len; i++)
		{
			// Each element is turned into a null-terminated string through GetString; this relies
			// on m_pData holding m_nSize contiguous elements.
			stringArray[i] = new String(GetString((ATL.CSimpleStringT*)(files->m_pData + i)));
		}

		int nRet = manageObj.raise_DragDropFiles(stringArray);

		// Any nonzero answer hands the original native list to the native view's OnDragDropFiles;
		// zero means the managed side consumed the drop.
		if ( nRet != 0 )
		{
			DramevanViewerSDK.PDFPageViewCtrl* mc = (DramevanViewerSDK.PDFPageViewCtrl*)self;
			OnDragDropFiles(mc, files);
		}
	}

	internal static unsafe void EnableWnd(CWnd* _wnd)
	{
		// EnableWindow with 1 turns on mouse and keyboard input to the wrapped window; 0 in
		// DisableWnd turns it off. Both act on the raw m_hWnd, which must already exist.
		EnableWindow(_wnd->m_hWnd, 1);
	}

	internal static unsafe void DisableWnd(CWnd* _wnd)
	{
		EnableWindow(_wnd->m_hWnd, 0);
	}

	internal static unsafe void dataExchange(CWnd* _wnd, CDataExchange* pDX)
	{

	}

	internal static unsafe void Memcpy(void* _S1, uint _S1max, void* _S2, uint _N)
	{
		// Results 0 and 80 are accepted silently. 12 raises a memory exception. Every other code,
		// 22 and 34 included, raises an invalid-argument exception, so callers never see a raw
		// error number.
		switch(memcpy_s(_S1, _S1max, _S2, _N))
		{
			case 0		:
			case 80		:
				break;
			case 12		:
				AfxThrowMemoryException();
				break;
			case 22		:
			case 34		:
				AfxThrowInvalidArgException();
				break;
			default		:
				AfxThrowInvalidArgException();
				break;
		}
	}

	internal static unsafe int AddElement(CStringArray* stringArray, ATL.CStringT* newElement)
	{
		// The current size is also the index the new element will take. For example, a list of 3
		// strings grows to 4 and 3 is returned.
		int nCurSize = stringArray->m_nSize;

		// SetAtGrow grows the array when the index equals its size, so writing at nCurSize always
		// appends instead of overwriting an element.
		SetAtGrow(stringArray, nCurSize, newElement);

		return nCurSize;
	}

	internal static unsafe void CallThumbnailDocumentOpenedEvent(DramevanViewerSDK.PDFThumbnailCtrlNET* self, DramevanViewerSDK.PDFCtrlDocument* doc)
	{
		// Uses the same handle lookup as the page view callbacks, but casts the target to the
		// thumbnail control. A thumbnail bridge must therefore hold a handle to a
		// PDFThumbnailCtrl.
		JallaRia.PDFThumbnailCtrl manageObj = (JallaRia.PDFThumbnailCtrl)GCHandle.FromIntPtr(new IntPtr(self->m_pMgrPtr)).Target;

		manageObj.raise_DocumentOpened((int)doc);
	}

	internal static unsafe void CallThumbnailPageTurnedEvent(DramevanViewerSDK.PDFThumbnailCtrlNET* self, int pageNo)
	{
		JallaRia.PDFThumbnailCtrl manageObj = (JallaRia.PDFThumbnailCtrl)GCHandle.FromIntPtr(new IntPtr(self->m_pMgrPtr)).Target;

		manageObj.raise_PageTurned(pageNo);
	}

	internal static unsafe void CallThumbnailDragDropFiles(DramevanViewerSDK.PDFThumbnailCtrlNET* self, CStringArray* files)
	{
		// As in CallDragDropFiles, each native string is copied into a managed array before the
		// event is raised.
		JallaRia.PDFThumbnailCtrl manageObj = (JallaRia.PDFThumbnailCtrl)GCHandle.FromIntPtr(new IntPtr(self->m_pMgrPtr)).Target;

		int len = files->m_nSize;
		String[] stringArray = new String[len];

		for (int i = 0; i < len; i++)
		{
			stringArray[i] = new String(GetString((ATL.CSimpleStringT*)(files->m_pData + i)));
		}

		int nRet = manageObj.raise_DragDropFiles(stringArray);

		// A nonzero result passes the files back to the native strip's OnDragDropFiles for default
		// native handling.
		if ( nRet != 0 )
		{
			DramevanViewerSDK.PDFThumbnailCtrl* mc = (DramevanViewerSDK.PDFThumbnailCtrl*)self;
			OnDragDropFiles(mc, files);
		}
	}
}
