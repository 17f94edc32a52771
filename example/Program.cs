/*
 * Builds ten display modes, five for each of two graphics APIs spread over outputs 0 and 1, and
 * hands them to the configuration dialog with two solid-colour banners and a view-time list. It
 * then shows the dialog modally. Once the dialog closes, it reads the choice back through pointers
 * and prints it, or prints a notice when GetSelectedScreenResolution returns false.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using P_GUI;

/**
 * Description: The host's stand-in: it hands the dialog a small fixed set of display modes and
 * two plain banners, shows it, and prints what GetSelectedScreenResolution hands back.
**/
static class Program
{
	/// <summary>
	/// Fills one mode at a fixed 60/1 Hz. The device index keeps its default of 0, and the output
	/// name counts from 1, so output 1 becomes "Monitor 2".
	/// </summary>
	static PG_ScreenResolution Mode(int p_iContext, string p_sContext, int p_iOutput, uint p_iWidth, uint p_iHeight)
	{
		PG_ScreenResolution pMode = new PG_ScreenResolution();
		pMode.m_iGraphicsContext = p_iContext;
		pMode.m_sGraphicsContext = p_sContext;
		pMode.m_sGraphicsContextDevice = "Reference Device";
		pMode.m_iGraphicsContextOutput = p_iOutput;
		pMode.m_sGraphicsContextOutput = "Monitor " + (p_iOutput + 1);
		pMode.m_iWidth = p_iWidth;
		pMode.m_iHeight = p_iHeight;
		pMode.m_iRefreshRate_Numerator = 60;
		pMode.m_iRefreshRate_Denominator = 1;
		return pMode;
	}

	static Image Banner(Color p_pColor)
	{
		Bitmap pBanner = new Bitmap(407, 98);
		// Disposing the Graphics releases only the drawing surface; the bitmap goes back to the
		// caller, who owns it.
		using (Graphics rGraphics = Graphics.FromImage(pBanner))
		{
			rGraphics.Clear(p_pColor);
		}
		return pBanner;
	}

	/// <summary>
	/// Windows Forms dialogs need a single-threaded apartment on the UI thread.
	/// </summary>
	[STAThread]
	static unsafe void Main()
	{
		ArrayList aModes = new ArrayList();
		// Contexts 0 and 1 each add the same five sizes, so the list holds 2 × 5 = 10 modes.
		foreach (int iContext in new int[] { 0, 1 })
		{
			string sContext = iContext == 0 ? "Direct3D 11" : "OpenGL 4.5";
			aModes.Add(Mode(iContext, sContext, 0, 1920, 1080));
			aModes.Add(Mode(iContext, sContext, 0, 1366, 768));
			aModes.Add(Mode(iContext, sContext, 0, 1024, 768));
			aModes.Add(Mode(iContext, sContext, 1, 1280, 1024));
			aModes.Add(Mode(iContext, sContext, 1, 1680, 1050));
		}
		ArrayList gBanners = new ArrayList { Banner(Color.SteelBlue), Banner(Color.DarkOrange) };
		// Gives a view time of 3000 for each of the two entries, matching the two banners.
		ArrayList gViewTimes = new ArrayList { 3000, 3000 };

		PG_GraphicsContextConfiguration pDialog = new PG_GraphicsContextConfiguration(aModes, gBanners, gViewTimes);
		pDialog.ShowDialog();

		// The locals start unassigned, and the dialog fills them through their addresses, which is
		// why Main is unsafe.
		PR_ScreenResolution pResolution;
		int iGraphicsContext, iDevice, iOutput;
		// On false the outputs are not read, because they may never have been written.
		if (!pDialog.GetSelectedScreenResolution(&pResolution, &iGraphicsContext, &iDevice, &iOutput))
		{
			Console.WriteLine("No valid choice was made.");
			return;
		}
		Console.WriteLine("{0}x{1} at {2}/{3} Hz, aspect ratio {4}, antialiasing {5}x, fullscreen {6}, vsync {7}; API {8}, device {9}, output {10}",
			pResolution.m_iWidth, pResolution.m_iHeight, pResolution.m_iRefreshRate_Numerator, pResolution.m_iRefreshRate_Denominator,
			pResolution.m_iAspectRatio, pResolution.m_iAntiAliasing, pResolution.m_bFullscreen, pResolution.m_bVSync, iGraphicsContext, iDevice, iOutput);
	}
}
