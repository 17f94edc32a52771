/*
 * Xunit tests that open the configuration dialog non-modally over five fixed modes and drive its
 * combo boxes by control name. They check how each choice fills the next list and how a changed
 * choice empties the lists below it. They also cover the aspect-ratio and antialiasing resets,
 * when OK is enabled, what GetSelectedScreenResolution writes or withholds, banner blending and
 * rotation, and PC_String copying. Parallel runs are turned off so the tests, which all create
 * forms and pump messages, run one after another.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using P_GUI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public unsafe class PG_GraphicsContextConfigurationTests
{
	// API 1 comes first, so the Graphics API list must order its names by index.
	static readonly int[,] m_aModes = { { 1, 0, 0, 1920, 1080 }, { 0, 0, 0, 1920, 1080 }, { 0, 0, 0, 1366, 768 }, { 0, 0, 1, 1280, 1024 }, { 1, 0, 1, 1920, 1080 } };

	static Image Banner(Color p_pColor)
	{
		Bitmap pBanner = new Bitmap(8, 8);
		using (Graphics rGraphics = Graphics.FromImage(pBanner))
		{
			rGraphics.Clear(p_pColor);
		}
		return pBanner;
	}

	/// <summary>
	/// Each row of m_aModes is {API, device, output, width, height}, and the shown names are built
	/// from those indices. The refresh rate of 60000/1001 displays as "59.94 Hz" because 59.94006
	/// is rounded by the "0.##" format. Show is used instead of ShowDialog so the test keeps
	/// running, and each test must Close the dialog itself.
	/// </summary>
	static PG_GraphicsContextConfiguration Open(ArrayList p_gBannerImages, int p_iViewTime)
	{
		ArrayList aModes = new ArrayList();
		for (int i = 0; i < m_aModes.GetLength(0); i++)
		{
			PG_ScreenResolution pMode = new PG_ScreenResolution();
			pMode.m_iGraphicsContext = m_aModes[i, 0];
			pMode.m_sGraphicsContext = "API " + m_aModes[i, 0];
			pMode.m_iGraphicsContextDevice = m_aModes[i, 1];
			pMode.m_sGraphicsContextDevice = "Device " + m_aModes[i, 1];
			pMode.m_iGraphicsContextOutput = m_aModes[i, 2];
			pMode.m_sGraphicsContextOutput = "Output " + m_aModes[i, 2];
			pMode.m_iWidth = (uint)m_aModes[i, 3];
			pMode.m_iHeight = (uint)m_aModes[i, 4];
			pMode.m_iRefreshRate_Numerator = 60000;
			pMode.m_iRefreshRate_Denominator = 1001;
			aModes.Add(pMode);
		}
		// The view-time list always has two entries, even when only one banner is passed.
		PG_GraphicsContextConfiguration pDialog = new PG_GraphicsContextConfiguration(aModes, p_gBannerImages, new ArrayList { p_iViewTime, p_iViewTime });
		pDialog.Show();
		return pDialog;
	}

	static PG_GraphicsContextConfiguration Open()
	{
		return Open(new ArrayList { Banner(Color.Red) }, 1000);
	}

	/// <summary>
	/// Looks controls up by the name "comboBox" plus the given suffix; a missing name yields null
	/// and the cast passes null on.
	/// </summary>
	static ComboBox List(Form p_pDialog, string p_sName)
	{
		return (ComboBox)p_pDialog.Controls["comboBox" + p_sName];
	}

	/// <summary>
	/// Sets the lists top-down, because each selection is what fills the list below it.
	/// </summary>
	static void Pick(Form p_pDialog, int p_iGraphicsAPI, int p_iDevice, int p_iOutput, int p_iResolution)
	{
		List(p_pDialog, "GraphicsAPI").SelectedIndex = p_iGraphicsAPI;
		List(p_pDialog, "Device").SelectedIndex = p_iDevice;
		List(p_pDialog, "Output").SelectedIndex = p_iOutput;
		List(p_pDialog, "Resolution").SelectedIndex = p_iResolution;
	}

	[Fact]
	public void OpensWithIconAndGraphicsAPIsInIndexOrder()
	{
		PG_GraphicsContextConfiguration pDialog = Open();

		Assert.NotNull(pDialog.Icon);
		// API 1 appears first in m_aModes, so this checks that the names are sorted by index, not
		// by arrival.
		Assert.Equal(new object[] { "API 0", "API 1" }, List(pDialog, "GraphicsAPI").Items.Cast<object>());
		Assert.False(List(pDialog, "Device").Enabled);
		pDialog.Close();
	}

	[Fact]
	public void EachChoiceFillsTheNextListAndAChangedOneEmptiesTheListsBelow()
	{
		PG_GraphicsContextConfiguration pDialog = Open();

		// API 0, device 0 has modes on outputs 0 and 1, and output 0 has only 1920x1080 and
		// 1366x768.
		Pick(pDialog, 0, 0, 0, 1);
		Assert.Equal(new object[] { "Output 0", "Output 1" }, List(pDialog, "Output").Items.Cast<object>());
		Assert.Equal(new[] { "1920 x 1080, 59.94 Hz", "1366 x 768, 59.94 Hz" }, List(pDialog, "Resolution").Items.Cast<object>().Select(p => p.ToString()));
		Assert.True(pDialog.Controls["buttonOK"].Enabled);

		// Switching to API 1 offers only Device 0 and clears every list below, so OK turns off.
		List(pDialog, "GraphicsAPI").SelectedIndex = 1;
		Assert.True(List(pDialog, "Device").Enabled);
		Assert.Equal(new object[] { "Device 0" }, List(pDialog, "Device").Items.Cast<object>());
		foreach (string sName in new[] { "Output", "Resolution", "AspectRatio" })
		{
			Assert.False(List(pDialog, sName).Enabled);
			Assert.Equal(-1, List(pDialog, sName).SelectedIndex);
		}
		Assert.Empty(List(pDialog, "Resolution").Items);
		Assert.False(pDialog.Controls["buttonOK"].Enabled);
		pDialog.Close();
	}

	[Fact]
	public void ResolutionPicksItsAspectRatioAndResetsAntialiasing()
	{
		PG_GraphicsContextConfiguration pDialog = Open();

		Pick(pDialog, 0, 0, 0, 0);
		// Choosing 1920x1080 selects aspect index 5; switching to 1366x768 then selects index 0.
		Assert.Equal(5, List(pDialog, "AspectRatio").SelectedIndex);
		List(pDialog, "Antialiasing").SelectedIndex = 3;
		List(pDialog, "Resolution").SelectedIndex = 1;
		Assert.Equal(0, List(pDialog, "AspectRatio").SelectedIndex);
		Assert.Equal(0, List(pDialog, "Antialiasing").SelectedIndex);
		Assert.True(pDialog.Controls["buttonOK"].Enabled);

		// Clearing the aspect ratio alone is enough to disable OK.
		List(pDialog, "AspectRatio").SelectedIndex = -1;
		Assert.False(pDialog.Controls["buttonOK"].Enabled);
		List(pDialog, "AspectRatio").SelectedIndex = 2;
		Assert.True(pDialog.Controls["buttonOK"].Enabled);
		pDialog.Close();
	}

	[Fact]
	public void StartHandsTheChoiceToTheHost()
	{
		PG_GraphicsContextConfiguration pDialog = Open();
		PR_ScreenResolution pResolution;
		int iGraphicsContext, iDevice, iOutput;

		// Output 1 of API 1 holds the single row {1,0,1,1920,1080}.
		Pick(pDialog, 1, 0, 1, 0);
		List(pDialog, "AspectRatio").SelectedIndex = 6;
		List(pDialog, "Antialiasing").SelectedIndex = 2;
		((CheckBox)pDialog.Controls["checkBoxFullscreen"]).Checked = false;
		((Button)pDialog.Controls["buttonOK"]).PerformClick();

		Assert.True(pDialog.IsResultValid());
		Assert.True(pDialog.GetSelectedScreenResolution(&pResolution, &iGraphicsContext, &iDevice, &iOutput));
		// Antialiasing index 2 comes out as 4, while aspect index 6 and the 60000/1001 rate pass
		// through unchanged.
		Assert.Equal(new[] { 1920, 1080, 60000, 1001, 6, 4 }, new[] { pResolution.m_iWidth, pResolution.m_iHeight, pResolution.m_iRefreshRate_Numerator, pResolution.m_iRefreshRate_Denominator, pResolution.m_iAspectRatio, pResolution.m_iAntiAliasing });
		Assert.False(pResolution.m_bFullscreen);
		// VSync is never touched here, so it is reported as true.
		Assert.True(pResolution.m_bVSync);
		Assert.Equal(new[] { 1, 0, 1 }, new[] { iGraphicsContext, iDevice, iOutput });
	}

	[Fact]
	public void AbortOrANullPointerHandsNothing()
	{
		// Sentinel 7s show whether anything was written.
		PR_ScreenResolution pResolution = new PR_ScreenResolution { m_iWidth = 7 };
		int iGraphicsContext = 7, iDevice = 7, iOutput = 7;
		PG_GraphicsContextConfiguration pDialog = Open();

		Pick(pDialog, 0, 0, 0, 0);
		((Button)pDialog.Controls["buttonCancel"]).PerformClick();
		Assert.False(pDialog.IsResultValid());
		Assert.False(pDialog.GetSelectedScreenResolution(&pResolution, &iGraphicsContext, &iDevice, &iOutput));

		pDialog = Open();
		Pick(pDialog, 0, 0, 0, 0);
		((Button)pDialog.Controls["buttonOK"]).PerformClick();
		// A null device pointer makes the call fail and leaves every other output untouched.
		Assert.False(pDialog.GetSelectedScreenResolution(&pResolution, &iGraphicsContext, null, &iOutput));
		Assert.Equal(new[] { 7, 7, 7, 7 }, new[] { pResolution.m_iWidth, iGraphicsContext, iDevice, iOutput });
	}

	[Fact]
	public void BlendDrawsTheImageAtItsShareOfOpacity()
	{
		PG_GraphicsContextConfiguration pDialog = Open();
		Bitmap pTarget = new Bitmap(pDialog.Controls["pictureBoxBanner"].Width, pDialog.Controls["pictureBoxBanner"].Height);

		using (Graphics rGraphics = Graphics.FromImage(pTarget))
		{
			rGraphics.Clear(Color.Black);
			// Drawing white over black at 0.25 should give a red channel near 0.25 × 255 ≈ 64, so
			// the range 60–68 allows for rounding.
			pDialog.BlendBetweenImages(rGraphics, Banner(Color.White), 0.25f);
		}
		Assert.InRange(pTarget.GetPixel(pTarget.Width / 2, pTarget.Height / 2).R, 60, 68);
		pDialog.Close();
	}

	[Fact]
	public void BannersTakeTurnsAndClosingStopsThem()
	{
		Image pSecond = Banner(Color.Blue);
		PG_GraphicsContextConfiguration pDialog = Open(new ArrayList { Banner(Color.Red), pSecond }, 100);
		PictureBox pBanner = (PictureBox)pDialog.Controls["pictureBoxBanner"];
		DateTime pEnd = DateTime.Now.AddSeconds(5);

		while (pBanner.Image != pSecond && DateTime.Now < pEnd)
		{
			// No message loop runs in the test, so DoEvents lets the banner timer fire; the loop
			// gives up after 5 seconds.
			Application.DoEvents();
		}
		Assert.Same(pSecond, pBanner.Image);
		pDialog.Close();
		// Waits through several 100-long view times and pumps once more, so any timer still
		// running after Close would fire here.
		System.Threading.Thread.Sleep(1000);
		Application.DoEvents();
	}

	[Fact]
	public void CopyKeepsItsTextAfterTheOriginalIsDestructed()
	{
		// Each PC_String's first pointer-sized slot holds its character buffer, and pOriginal's is
		// set to an unmanaged ANSI copy of "P-GUI".
		PC_String pOriginal, pCopy;
		*(IntPtr*)&pOriginal = Marshal.StringToHGlobalAnsi("P-GUI");

		// The copy gets its own buffer, so destructing the original must leave the copy's text
		// readable.
		PC_String.CopyConstruct(&pCopy, &pOriginal);
		PC_String.Destruct(&pOriginal);
		Assert.Equal(IntPtr.Zero, *(IntPtr*)&pOriginal);
		Assert.Equal("P-GUI", Marshal.PtrToStringAnsi(*(IntPtr*)&pCopy));
		PC_String.Destruct(&pCopy);
	}
}
