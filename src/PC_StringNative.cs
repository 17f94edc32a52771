using System;
using System.Runtime.InteropServices;

/**
 * Description: The module's native functions: PC_String's copy constructor and destructor.
 * A PC_String holds at its start a pointer to its zero-terminated 8-bit characters
 * in unmanaged memory, or null.
**/
public static unsafe class PC_StringNative
{
	/**
	 * Summary: Gives p_pThis its own copy of p_pOther's characters; null copies as null.
	 **/
	public static void CopyConstruct(PC_String* p_pThis, PC_String* p_pOther)
	{
		byte* pOther = *(byte**)p_pOther;
		byte* pCopy = null;

		if (pOther != null)
		{
			int iLength = 0;
			while (pOther[iLength] != 0)
			{
				iLength++;
			}
			pCopy = (byte*)Marshal.AllocHGlobal(iLength + 1);
			Buffer.MemoryCopy(pOther, pCopy, iLength + 1, iLength + 1);
		}
		*(byte**)p_pThis = pCopy;
	}

	/**
	 * Summary: Frees p_pThis's characters and leaves its pointer null.
	 **/
	public static void Destruct(PC_String* p_pThis)
	{
		Marshal.FreeHGlobal(*(IntPtr*)p_pThis);
		*(IntPtr*)p_pThis = IntPtr.Zero;
	}
}
