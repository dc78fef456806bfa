// Stand-in for the parts of MFC, ATL, the CRT and user32 that the managed half reaches; the
// native DLL linked them in. The MFC types are plain structs, a CString is a pointer to its
// null-terminated characters, and CStringArray grows through Module1.Memcpy as MFC's does.
using System;
using System.Runtime.InteropServices;

internal struct CObject { }
internal struct CDumpContext { }
internal struct CArchive { }
internal struct CDataExchange { }
internal struct CWinApp { }
internal struct CJallaRiaApp { }

internal unsafe struct CWnd
{
	public void* m_hWnd;
}

internal unsafe struct CStringArray
{
	public ATL.CStringT* m_pData;
	public int m_nSize;
}

namespace ATL
{
	public unsafe struct CSimpleStringT
	{
		public char* m_pszData;
	}

	public unsafe struct CStringT
	{
		public char* m_pszData;
	}
}

internal partial class Module1
{
	// CWinApp::InitApplication: MFC has nothing left to set up here.
	internal static unsafe int InitApplication(CWinApp* app)
	{
		return 1;
	}

	internal static unsafe void delete(void* p)
	{
		Marshal.FreeHGlobal(new IntPtr(p));
	}

	internal static unsafe char* GetString(ATL.CSimpleStringT* s)
	{
		return s->m_pszData;
	}

	// CStringArray::SetAtGrow
	internal static unsafe void SetAtGrow(CStringArray* array, int index, ATL.CStringT* newElement)
	{
		if (index >= array->m_nSize)
		{
			uint size = (uint)((index + 1) * sizeof(ATL.CStringT));
			ATL.CStringT* data = (ATL.CStringT*)Marshal.AllocHGlobal((int)size);
			for (int i = 0; i <= index; i++)
				data[i].m_pszData = null;
			Memcpy(data, size, array->m_pData, (uint)(array->m_nSize * sizeof(ATL.CStringT)));
			Marshal.FreeHGlobal(new IntPtr(array->m_pData));
			array->m_pData = data;
			array->m_nSize = index + 1;
		}
		array->m_pData[index] = *newElement;
	}

	internal static unsafe int memcpy_s(void* dest, uint destMax, void* src, uint count)
	{
		if (count == 0)
			return 0;
		if (dest == null)
			return 22;
		if (src == null || destMax < count)
		{
			for (uint i = 0; i < destMax; i++)
				((byte*)dest)[i] = 0;
			return src == null ? 22 : 34;
		}
		Buffer.MemoryCopy(src, dest, destMax, count);
		return 0;
	}

	internal static void AfxThrowMemoryException()
	{
		throw new OutOfMemoryException();
	}

	internal static void AfxThrowInvalidArgException()
	{
		throw new ArgumentException();
	}

	[DllImport("user32.dll")]
	private static extern unsafe int EnableWindow(void* hWnd, int bEnable);
}
