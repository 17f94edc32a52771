/**
 * Description: The engine's native screen resolution, written by
 * P_GUI.PG_GraphicsContextConfiguration.GetSelectedScreenResolution through a pointer.
**/
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
public struct PR_ScreenResolution
{
	public int m_iWidth;
	public int m_iHeight;
	public int m_iRefreshRate_Numerator;
	public int m_iRefreshRate_Denominator;
	public int m_iAspectRatio;
	public int m_iAntiAliasing;
	public bool m_bFullscreen;
	public bool m_bVSync;
}
