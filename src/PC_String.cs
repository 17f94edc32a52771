/// <summary>
/// This is an opaque eight-byte block, and only the PC_StringNative calls below touch its contents.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
public struct PC_String
{
	public static unsafe void CopyConstruct(PC_String* p_pThis, PC_String* p_pOther)
	{
		PC_StringNative.CopyConstruct(p_pThis, p_pOther);
	}

	public static unsafe void Destruct(PC_String* p_pThis)
	{
		PC_StringNative.Destruct(p_pThis);
	}
}
