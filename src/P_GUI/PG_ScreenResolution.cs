namespace P_GUI
{
	/**
	 * Description: One display mode that the host found, with the names shown for its API,
	 * device and output.
	**/
	public class PG_ScreenResolution
	{
		public uint m_iWidth;
		public uint m_iHeight;
		public uint m_iRefreshRate_Numerator;
		public uint m_iRefreshRate_Denominator;
		public int m_iAspectRatio;
		public int m_iAntiAliasing;
		public bool m_bFullscreen;
		public bool m_bVSync;
		public int m_iGraphicsContext;
		public int m_iGraphicsContextDevice;
		public int m_iGraphicsContextOutput;
		public string m_sGraphicsContext;
		public string m_sGraphicsContextDevice;
		public string m_sGraphicsContextOutput;

		/**
		 * Summary: The entry shown in the Resolution list; a denominator of 0 counts as 1.
		 **/
		public override string ToString()
		{
			return string.Format("{0} x {1}, {2:0.##} Hz", m_iWidth, m_iHeight, (double)m_iRefreshRate_Numerator / System.Math.Max(m_iRefreshRate_Denominator, 1u));
		}
	}
}
