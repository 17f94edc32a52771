/*
 * Shows the host's display modes as cascading lists for graphics API, device, output and
 * resolution, and cycles the banner images with a cross-fade while the user chooses. Each list's
 * change handler calls FillList for the level below, so picking higher up always clears and
 * refills every list beneath it. Start copies the chosen mode and the dialog's own settings into
 * m_pPGScreenResolution and sets m_bIsValid, which GetSelectedScreenResolution then reports back
 * through native pointers. The banner runs on a one-shot thread-pool timer that reschedules itself
 * each tick and is stopped on closing through the m_bIsStopped flag.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;


namespace P_GUI
{
	/**
	 * Description: P-GUI Graphics Context Configuration.
	**/
	public partial class PG_GraphicsContextConfiguration : Form
	{
		/*
			Public methods section
		*/

		/**
		 * Summary: Shows the host's display modes and banners.
		 * 
		 * Arguments:
		 *			1. ArrayList p_aScreenResolutions: The modes (PG_ScreenResolution) the host found.
		 *			2. ArrayList p_gBannerImages: The banners (Image), shown in turn.
		 *			3. ArrayList p_gViewTimes: Each banner's view time (int, milliseconds).
		 **/
		public PG_GraphicsContextConfiguration(ArrayList p_aScreenResolutions, ArrayList p_gBannerImages, ArrayList p_gViewTimes)
		{
			// The controls must exist before FillList and the banner code below use them.
			InitializeComponent();
			m_aScreenResolutions = p_aScreenResolutions;
			m_aSelectableScreenResolutions = new ArrayList();
			m_gBannerImages = p_gBannerImages;
			m_gViewTimes = p_gViewTimes;
			// At level 0 there is no list above to check, so every host mode adds its API name.
			FillList(0);

			// With no banners the picture box stays empty; with exactly one it is shown but no
			// timer starts, as there is nothing to fade to.
			if (m_gBannerImages.Count > 0)
			{
				pictureBoxBanner.Image = (Image)m_gBannerImages[0];
			}
			if (m_gBannerImages.Count > 1)
			{
				// The period is Timeout.Infinite, so the timer fires once and BlendTimer_Tick
				// reschedules it with Change. m_gViewTimes needs an int entry for each banner.
				m_rBlendTimer = new System.Threading.Timer(BlendTimer_Tick, null, (int)m_gViewTimes[0], Timeout.Infinite);
			}
		}

		/// <summary>
		/// Writes nothing and returns false unless Start was pressed and all four pointers are
		/// non-null. Width and height are held as uint here and narrowed with int casts.
		/// </summary>
		public unsafe bool GetSelectedScreenResolution(PR_ScreenResolution* p_pSelectedScreenResolution, int* p_pGraphicsContext, int* p_pGraphicsDevice, int* p_pGraphicsOutput)
		{
			if (m_bIsValid && p_pSelectedScreenResolution != null && p_pGraphicsContext != null && p_pGraphicsDevice != null && p_pGraphicsOutput != null)
			{
                p_pSelectedScreenResolution->m_iHeight = (int)m_pPGScreenResolution.m_iHeight;
                p_pSelectedScreenResolution->m_iWidth = (int)m_pPGScreenResolution.m_iWidth;
                p_pSelectedScreenResolution->m_iRefreshRate_Denominator = (int)m_pPGScreenResolution.m_iRefreshRate_Denominator;
                p_pSelectedScreenResolution->m_iRefreshRate_Numerator = (int)m_pPGScreenResolution.m_iRefreshRate_Numerator;
                p_pSelectedScreenResolution->m_iAspectRatio = m_pPGScreenResolution.m_iAspectRatio;
                p_pSelectedScreenResolution->m_bFullscreen = m_pPGScreenResolution.m_bFullscreen;
                p_pSelectedScreenResolution->m_bVSync = m_pPGScreenResolution.m_bVSync;
                p_pSelectedScreenResolution->m_iAntiAliasing = m_pPGScreenResolution.m_iAntiAliasing;
                *p_pGraphicsContext = m_pPGScreenResolution.m_iGraphicsContext;
                *p_pGraphicsDevice = m_pPGScreenResolution.m_iGraphicsContextDevice;
                *p_pGraphicsOutput = m_pPGScreenResolution.m_iGraphicsContextOutput;

				return true;
			}

			return false;
		}

		/// <summary>
		/// Stays false after Abort or closing the window without Start.
		/// </summary>
		public bool IsResultValid()
		{
			return m_bIsValid;
		}


		/*
			Private variables section
		*/

		private bool m_bIsValid;
		/// <summary>
		/// Set once on closing; the timer callback checks it before each tick and before drawing
		/// and flushing.
		/// </summary>
		private bool m_bIsStopped;

		/// <summary>
		/// Fade state is touched only by the timer callback, and the timer is rescheduled only at
		/// the end of a tick, so ticks run one after another.
		/// </summary>
		private bool m_bIsBlending;
		private int m_iCurrentBlendStep;
		private int m_iCurrentBanner;
		private int m_iPreviousBanner;
		private System.Threading.Timer m_rBlendTimer;


		/// <summary>
		/// 10 steps of 50 ms give a fade of about half a second.
		/// </summary>
		private const int m_iBlendSteps = 10;
		private const int m_iBlendStepTime = 50;

		private ArrayList m_aScreenResolutions;
		/// <summary>
		/// Parallel to m_gViewTimes: entry i of that list is banner i's view time in milliseconds.
		/// </summary>
		private ArrayList m_gBannerImages;
		private ArrayList m_gViewTimes;


		private System.Windows.Forms.Label labelGraphicsAPI;
		private System.Windows.Forms.Label labelDevice;
		private System.Windows.Forms.Label labelOutput;
		private System.Windows.Forms.Label labelResolution;
		private System.Windows.Forms.Label labelAspectRatio;
		private System.Windows.Forms.ComboBox comboBoxGraphicsAPI;
		private System.Windows.Forms.ComboBox comboBoxDevice;
		private System.Windows.Forms.ComboBox comboBoxOutput;
		private System.Windows.Forms.ComboBox comboBoxResolution;
		private System.Windows.Forms.ComboBox comboBoxAspectRatio;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// Kept index for index with comboBoxResolution's items: both are cleared in FillList and
		/// added together at level 3.
		/// </summary>
		private ArrayList m_aSelectableScreenResolutions;
		private PG_ScreenResolution m_pPGScreenResolution;
		private System.Windows.Forms.CheckBox checkBoxFullscreen;
		private System.Windows.Forms.CheckBox checkBoxVSync;
		private System.Windows.Forms.ComboBox comboBoxAntialiasing;
		private System.Windows.Forms.Label labelAntialiasing;
		private System.Windows.Forms.PictureBox pictureBoxBanner;
		private System.ComponentModel.Container components;


		/// <summary>
		/// The color matrix is the identity except that alpha is scaled by p_fAlpha, e.g. step 3 of
		/// 10 draws at 0.3 opacity. The image is stretched over the whole picture box; the second
		/// stop check keeps a closing form from being flushed to.
		/// </summary>
		public void BlendBetweenImages(Graphics p_rGraphicsObject, Image p_pImage, float p_fAlpha)
		{
			float[][] aMatrixItems = {	new float[]{1f, 0f, 0f, 0f, 0f},
									new float[]{0f, 1f, 0f, 0f, 0f},
									new float[]{0f, 0f, 1f, 0f, 0f}, 
									new float[]{0f, 0f, 0f, p_fAlpha, 0f}, 
									new float[]{0f, 0f, 0f, 0f, 1f}};
			ColorMatrix pColorMatrix = new ColorMatrix(aMatrixItems);
			ImageAttributes pImageAttributes = new ImageAttributes();
			pImageAttributes.SetColorMatrix(pColorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

			if (!m_bIsStopped)
			{
				System.Drawing.Rectangle pDstRect = new System.Drawing.Rectangle(0, 0, pictureBoxBanner.Width, pictureBoxBanner.Height);

                p_rGraphicsObject.DrawImage(p_pImage, pDstRect, 0, 0, p_pImage.Width, p_pImage.Height, GraphicsUnit.Pixel, pImageAttributes);

				if (!m_bIsStopped)
				{
                    p_rGraphicsObject.Flush(System.Drawing.Drawing2D.FlushIntention.Sync);
				}
			}
			pImageAttributes.Dispose();
		}

		/**
		 * Summary: Clean up any resources being used.
		 **/
		void ReleaseComponents()
		{
			if (components != null)
			{
				components.Dispose();
			}
		}
		
		/**
		 * Summary: One step of the banner's turn, on a thread-pool thread: after the view time
		 * the next banner is blended in over the last one, then shown for its own view time.
		 **/
		void BlendTimer_Tick(object p_pState)
		{
			// Returning without Change leaves the timer idle for good.
			if (m_bIsStopped)
			{
				return;
			}
			if (!m_bIsBlending)
			{
				m_iPreviousBanner = m_iCurrentBanner;
				// Starts a new fade; the index wraps, e.g. with 3 banners the one after index 2 is
				// 0.
				m_iCurrentBanner = (m_iCurrentBanner + 1) % m_gBannerImages.Count;
				m_iCurrentBlendStep = 0;
				m_bIsBlending = true;
			}
			// Incremented before drawing, so the first frame has alpha 0.1 and the tenth 1.0.
			m_iCurrentBlendStep++;

			using (Graphics rGraphics = pictureBoxBanner.CreateGraphics())
			{
				// The old banner is redrawn fully opaque under each frame so the partial frames
				// don't pile up on each other.
				BlendBetweenImages(rGraphics, (Image)m_gBannerImages[m_iPreviousBanner], 1f);
				BlendBetweenImages(rGraphics, (Image)m_gBannerImages[m_iCurrentBanner], (float)m_iCurrentBlendStep / m_iBlendSteps);
			}

			// Steps remain: run the next one after 50 ms.
			if (m_iCurrentBlendStep < m_iBlendSteps)
			{
				m_rBlendTimer.Change(m_iBlendStepTime, Timeout.Infinite);
				return;
			}
			m_bIsBlending = false;
			Image pBanner = (Image)m_gBannerImages[m_iCurrentBanner];
			// The control belongs to the UI thread, so Image is set there by BeginInvoke; later
			// repaints then show the new banner. pBanner is captured so the delegate sets this
			// banner even if the index moves on.
			BeginInvoke((MethodInvoker)delegate { pictureBoxBanner.Image = pBanner; });
			// The new banner stays for its own view time before the next fade.
			m_rBlendTimer.Change((int)m_gViewTimes[m_iCurrentBanner], Timeout.Infinite);
		}

		/// <summary>
		/// Blocks the UI thread 150 ms after raising the flag, giving a tick already drawing time
		/// to finish. The timer is not disposed; later ticks return at once.
		/// </summary>
		void StopBannerBlending()
		{
			m_bIsStopped = true;
			Thread.Sleep(150);
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PG_GraphicsContextConfiguration));
			this.labelDevice = new System.Windows.Forms.Label();
			this.comboBoxGraphicsAPI = new System.Windows.Forms.ComboBox();
			this.labelGraphicsAPI = new System.Windows.Forms.Label();
			this.comboBoxDevice = new System.Windows.Forms.ComboBox();
			this.labelOutput = new System.Windows.Forms.Label();
			this.labelResolution = new System.Windows.Forms.Label();
			this.labelAspectRatio = new System.Windows.Forms.Label();
			this.comboBoxOutput = new System.Windows.Forms.ComboBox();
			this.comboBoxResolution = new System.Windows.Forms.ComboBox();
			this.comboBoxAspectRatio = new System.Windows.Forms.ComboBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.checkBoxFullscreen = new System.Windows.Forms.CheckBox();
			this.checkBoxVSync = new System.Windows.Forms.CheckBox();
			this.comboBoxAntialiasing = new System.Windows.Forms.ComboBox();
			this.labelAntialiasing = new System.Windows.Forms.Label();
			this.pictureBoxBanner = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxBanner)).BeginInit();
			this.SuspendLayout();
			// 
			// labelDevice
			// 
			this.labelDevice.AutoSize = true;
			this.labelDevice.Location = new System.Drawing.Point(17, 165);
			this.labelDevice.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.labelDevice.Name = "labelDevice";
			this.labelDevice.Size = new System.Drawing.Size(51, 17);
			this.labelDevice.TabIndex = 0;
			this.labelDevice.Text = "Device";
			// 
			// comboBoxGraphicsAPI
			// 
			this.comboBoxGraphicsAPI.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxGraphicsAPI.FormattingEnabled = true;
			this.comboBoxGraphicsAPI.Location = new System.Drawing.Point(149, 128);
			this.comboBoxGraphicsAPI.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.comboBoxGraphicsAPI.Name = "comboBoxGraphicsAPI";
			this.comboBoxGraphicsAPI.Size = new System.Drawing.Size(271, 24);
			this.comboBoxGraphicsAPI.TabIndex = 0;
			this.comboBoxGraphicsAPI.SelectedIndexChanged += new System.EventHandler(this.comboBoxGraphicsAPI_SelectedIndexChanged);
			// 
			// labelGraphicsAPI
			// 
			this.labelGraphicsAPI.AutoSize = true;
			this.labelGraphicsAPI.Location = new System.Drawing.Point(17, 132);
			this.labelGraphicsAPI.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.labelGraphicsAPI.Name = "labelGraphicsAPI";
			this.labelGraphicsAPI.Size = new System.Drawing.Size(90, 17);
			this.labelGraphicsAPI.TabIndex = 0;
			this.labelGraphicsAPI.Text = "Graphics API";
			// 
			// comboBoxDevice
			// 
			this.comboBoxDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxDevice.Enabled = false;
			this.comboBoxDevice.FormattingEnabled = true;
			this.comboBoxDevice.Location = new System.Drawing.Point(149, 161);
			this.comboBoxDevice.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.comboBoxDevice.Name = "comboBoxDevice";
			this.comboBoxDevice.Size = new System.Drawing.Size(271, 24);
			this.comboBoxDevice.TabIndex = 1;
			this.comboBoxDevice.SelectedIndexChanged += new System.EventHandler(this.comboBoxDevice_SelectedIndexChanged);
			// 
			// labelOutput
			// 
			this.labelOutput.AutoSize = true;
			this.labelOutput.Location = new System.Drawing.Point(17, 198);
			this.labelOutput.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.labelOutput.Name = "labelOutput";
			this.labelOutput.Size = new System.Drawing.Size(51, 17);
			this.labelOutput.TabIndex = 0;
			this.labelOutput.Text = "Output";
			// 
			// labelResolution
			// 
			this.labelResolution.AutoSize = true;
			this.labelResolution.Location = new System.Drawing.Point(17, 231);
			this.labelResolution.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.labelResolution.Name = "labelResolution";
			this.labelResolution.Size = new System.Drawing.Size(75, 17);
			this.labelResolution.TabIndex = 0;
			this.labelResolution.Text = "Resolution";
			// 
			// labelAspectRatio
			// 
			this.labelAspectRatio.AutoSize = true;
			this.labelAspectRatio.Location = new System.Drawing.Point(17, 265);
			this.labelAspectRatio.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.labelAspectRatio.Name = "labelAspectRatio";
			this.labelAspectRatio.Size = new System.Drawing.Size(88, 17);
			this.labelAspectRatio.TabIndex = 0;
			this.labelAspectRatio.Text = "Aspect Ratio";
			// 
			// comboBoxOutput
			// 
			this.comboBoxOutput.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxOutput.Enabled = false;
			this.comboBoxOutput.FormattingEnabled = true;
			this.comboBoxOutput.Location = new System.Drawing.Point(149, 194);
			this.comboBoxOutput.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.comboBoxOutput.Name = "comboBoxOutput";
			this.comboBoxOutput.Size = new System.Drawing.Size(271, 24);
			this.comboBoxOutput.TabIndex = 2;
			this.comboBoxOutput.SelectedIndexChanged += new System.EventHandler(this.comboBoxOutput_SelectedIndexChanged);
			// 
			// comboBoxResolution
			// 
			this.comboBoxResolution.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxResolution.Enabled = false;
			this.comboBoxResolution.FormattingEnabled = true;
			this.comboBoxResolution.Location = new System.Drawing.Point(149, 228);
			this.comboBoxResolution.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.comboBoxResolution.Name = "comboBoxResolution";
			this.comboBoxResolution.Size = new System.Drawing.Size(271, 24);
			this.comboBoxResolution.TabIndex = 3;
			this.comboBoxResolution.SelectedIndexChanged += new System.EventHandler(this.comboBoxResolution_SelectedIndexChanged);
			// 
			// comboBoxAspectRatio
			// 
			this.comboBoxAspectRatio.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxAspectRatio.Enabled = false;
			this.comboBoxAspectRatio.FormattingEnabled = true;
			this.comboBoxAspectRatio.Items.AddRange(new object[] {
            "Auto",
            "3:2",
            "4:3",
            "5:3",
            "5:4",
            "16:9",
            "16:10"});
			this.comboBoxAspectRatio.Location = new System.Drawing.Point(149, 261);
			this.comboBoxAspectRatio.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.comboBoxAspectRatio.Name = "comboBoxAspectRatio";
			this.comboBoxAspectRatio.Size = new System.Drawing.Size(271, 24);
			this.comboBoxAspectRatio.TabIndex = 4;
			this.comboBoxAspectRatio.SelectedIndexChanged += new System.EventHandler(this.comboBoxAspectRatio_SelectedIndexChanged);
			// 
			// buttonOK
			// 
			this.buttonOK.Enabled = false;
			this.buttonOK.Location = new System.Drawing.Point(313, 357);
			this.buttonOK.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(109, 30);
			this.buttonOK.TabIndex = 9;
			this.buttonOK.Text = "Start";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(195, 357);
			this.buttonCancel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(109, 30);
			this.buttonCancel.TabIndex = 8;
			this.buttonCancel.Text = "Abort";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// checkBoxFullscreen
			// 
			this.checkBoxFullscreen.AutoSize = true;
			this.checkBoxFullscreen.Checked = true;
			this.checkBoxFullscreen.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxFullscreen.Location = new System.Drawing.Point(149, 329);
			this.checkBoxFullscreen.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.checkBoxFullscreen.Name = "checkBoxFullscreen";
			this.checkBoxFullscreen.Size = new System.Drawing.Size(95, 21);
			this.checkBoxFullscreen.TabIndex = 6;
			this.checkBoxFullscreen.Text = "Fullscreen";
			this.checkBoxFullscreen.UseVisualStyleBackColor = true;
			// 
			// checkBoxVSync
			// 
			this.checkBoxVSync.AutoSize = true;
			this.checkBoxVSync.Checked = true;
			this.checkBoxVSync.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxVSync.Location = new System.Drawing.Point(292, 329);
			this.checkBoxVSync.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.checkBoxVSync.Name = "checkBoxVSync";
			this.checkBoxVSync.Size = new System.Drawing.Size(123, 21);
			this.checkBoxVSync.TabIndex = 7;
			this.checkBoxVSync.Text = "Wait for VSync";
			this.checkBoxVSync.UseVisualStyleBackColor = true;
			// 
			// comboBoxAntialiasing
			// 
			this.comboBoxAntialiasing.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.comboBoxAntialiasing.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxAntialiasing.Enabled = false;
			this.comboBoxAntialiasing.FormattingEnabled = true;
			this.comboBoxAntialiasing.Items.AddRange(new object[] {
            "1x",
            "2x",
            "4x",
            "8x"});
			this.comboBoxAntialiasing.Location = new System.Drawing.Point(149, 294);
			this.comboBoxAntialiasing.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.comboBoxAntialiasing.Name = "comboBoxAntialiasing";
			this.comboBoxAntialiasing.Size = new System.Drawing.Size(271, 24);
			this.comboBoxAntialiasing.TabIndex = 5;
			// 
			// labelAntialiasing
			// 
			this.labelAntialiasing.AutoSize = true;
			this.labelAntialiasing.Location = new System.Drawing.Point(17, 298);
			this.labelAntialiasing.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.labelAntialiasing.Name = "labelAntialiasing";
			this.labelAntialiasing.Size = new System.Drawing.Size(80, 17);
			this.labelAntialiasing.TabIndex = 0;
			this.labelAntialiasing.Text = "Antialiasing";
			// 
			// pictureBoxBanner
			// 
			this.pictureBoxBanner.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.pictureBoxBanner.Location = new System.Drawing.Point(16, 15);
			this.pictureBoxBanner.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.pictureBoxBanner.Name = "pictureBoxBanner";
			this.pictureBoxBanner.Size = new System.Drawing.Size(407, 98);
			this.pictureBoxBanner.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBoxBanner.TabIndex = 10;
			this.pictureBoxBanner.TabStop = false;
			// 
			// PG_GraphicsContextConfiguration
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(437, 400);
			this.Controls.Add(this.pictureBoxBanner);
			this.Controls.Add(this.comboBoxAntialiasing);
			this.Controls.Add(this.labelAntialiasing);
			this.Controls.Add(this.checkBoxVSync);
			this.Controls.Add(this.checkBoxFullscreen);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.comboBoxAspectRatio);
			this.Controls.Add(this.comboBoxResolution);
			this.Controls.Add(this.comboBoxOutput);
			this.Controls.Add(this.labelAspectRatio);
			this.Controls.Add(this.labelResolution);
			this.Controls.Add(this.labelOutput);
			this.Controls.Add(this.comboBoxDevice);
			this.Controls.Add(this.labelGraphicsAPI);
			this.Controls.Add(this.comboBoxGraphicsAPI);
			this.Controls.Add(this.labelDevice);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.MaximizeBox = false;
			this.Name = "PG_GraphicsContextConfiguration";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "PG_GraphicsContextConfiguration";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PG_GraphicsContextConfiguration_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxBanner)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		
		/**
		 * Summary: Empties and disables the lists from p_iList down, and Start with them, then
		 * fills that list with the entries that fit the choices above it and enables it. An
		 * API, device or output name stands at the item index of its own index.
		 * 
		 * Arguments:
		 *			1. int p_iList: 0 Graphics API, 1 Device, 2 Output, 3 Resolution.
		 **/
		void FillList(int p_iList)
		{
			// Array position is the level number p_iList and the loops below use.
			ComboBox[] aLists = { comboBoxGraphicsAPI, comboBoxDevice, comboBoxOutput, comboBoxResolution };

			for (int i = p_iList; i < aLists.Length; i++)
			{
				aLists[i].Items.Clear();
				aLists[i].Enabled = false;
			}
			m_aSelectableScreenResolutions.Clear();
			// Clearing the aspect ratio also turns Start off through its change handler when it
			// had a selection.
			comboBoxAspectRatio.SelectedIndex = -1;
			comboBoxAspectRatio.Enabled = false;
			comboBoxAntialiasing.Enabled = false;

			// Nothing is chosen above, so this list stays empty and disabled.
			if (p_iList > 0 && aLists[p_iList - 1].SelectedIndex == -1)
			{
				return;
			}
			foreach (PG_ScreenResolution pScreenResolution in m_aScreenResolutions)
			{
				int[] aIndices = { pScreenResolution.m_iGraphicsContext, pScreenResolution.m_iGraphicsContextDevice, pScreenResolution.m_iGraphicsContextOutput };
				string[] aNames = { pScreenResolution.m_sGraphicsContext, pScreenResolution.m_sGraphicsContextDevice, pScreenResolution.m_sGraphicsContextOutput };
				bool bFits = true;

				// An entry fits when its index at every level above equals that list's selection,
				// e.g. at level 2 both API and device indices must match.
				for (int i = 0; i < p_iList; i++)
				{
					bFits &= aIndices[i] == aLists[i].SelectedIndex;
				}
				if (!bFits)
				{
					continue;
				}
				if (p_iList == 3)
				{
					m_aSelectableScreenResolutions.Add(pScreenResolution);
					comboBoxResolution.Items.Add(pScreenResolution);
					continue;
				}
				// Pads with empty items so a name lands at the item index equal to its own index,
				// e.g. device indices 0 and 2 give "A", "", "C". A repeated index just rewrites
				// the same item.
				while (aLists[p_iList].Items.Count <= aIndices[p_iList])
				{
					aLists[p_iList].Items.Add("");
				}
				aLists[p_iList].Items[aIndices[p_iList]] = aNames[p_iList];
			}
			// Enabled even when no entry fit.
			aLists[p_iList].Enabled = true;
		}

		/// <summary>
		/// Each level's change refills only the levels below it.
		/// </summary>
		void comboBoxGraphicsAPI_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			FillList(1);
		}

		void comboBoxDevice_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			FillList(2);
		}

		void comboBoxOutput_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			FillList(3);
		}

		void comboBoxResolution_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			buttonOK.Enabled=true;
			comboBoxAspectRatio.Enabled=true;
			comboBoxAntialiasing.Enabled=true;
			// Antialiasing starts at 1x on every resolution change.
			comboBoxAntialiasing.SelectedIndex=0;

			uint iSelectedResolutionWidth = ((PG_ScreenResolution)m_aSelectableScreenResolutions[comboBoxResolution.SelectedIndex]).m_iWidth;
			uint iSelectedResolutionHeight = ((PG_ScreenResolution)m_aSelectableScreenResolutions[comboBoxResolution.SelectedIndex]).m_iHeight;

			// The first ratio that divides both sides exactly is chosen, tested in list order:
			// 1920x1080 gives 120 == 120 for 16:9, index 5; 1280x1024 gives 256 for 5:4, index 4.
			// Anything else gets Auto.
			if (iSelectedResolutionWidth % 3 == 0 &&
				iSelectedResolutionHeight % 2 == 0 && iSelectedResolutionWidth / 3 == iSelectedResolutionHeight / 2)
			{
				comboBoxAspectRatio.SelectedIndex=1;
			}
			else if (iSelectedResolutionWidth % 4 == 0 &&
				iSelectedResolutionHeight % 3 == 0 && iSelectedResolutionWidth / 4 == iSelectedResolutionHeight / 3)
			{
				comboBoxAspectRatio.SelectedIndex=2;
			}
			else if (iSelectedResolutionWidth % 5 == 0 &&
				iSelectedResolutionHeight % 3 == 0 && iSelectedResolutionWidth / 5 == iSelectedResolutionHeight / 3)
			{
				comboBoxAspectRatio.SelectedIndex=3;
			}
			else if (iSelectedResolutionWidth % 5 == 0 &&
				iSelectedResolutionHeight % 4 == 0 && iSelectedResolutionWidth / 5 == iSelectedResolutionHeight / 4)
			{
				comboBoxAspectRatio.SelectedIndex=4;
			}
			else if (iSelectedResolutionWidth % 16 == 0 &&
				iSelectedResolutionHeight % 9 == 0 && iSelectedResolutionWidth / 16 == iSelectedResolutionHeight / 9)
			{
				comboBoxAspectRatio.SelectedIndex=5;
			}
			else if (iSelectedResolutionWidth % 16 == 0 &&
				iSelectedResolutionHeight % 10 == 0 && iSelectedResolutionWidth / 16 == iSelectedResolutionHeight / 10)
			{
				comboBoxAspectRatio.SelectedIndex=6;
			}
			else
			{
				comboBoxAspectRatio.SelectedIndex=0;
			}
		}

		void comboBoxAspectRatio_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Start follows whether an aspect ratio is chosen.
			if (comboBoxAspectRatio.SelectedIndex != -1)
			{
				buttonOK.Enabled = true;
			}
			else
			{
				buttonOK.Enabled = false;
			}
		}

		void buttonOK_Click(object sender, System.EventArgs e)
		{
			m_bIsValid=true;
			// The chosen mode is taken by the same index from the parallel list, then overwritten
			// with the dialog's own settings.
			m_pPGScreenResolution = (PG_ScreenResolution)m_aSelectableScreenResolutions[comboBoxResolution.SelectedIndex];
			m_pPGScreenResolution.m_iAspectRatio = comboBoxAspectRatio.SelectedIndex;
			m_pPGScreenResolution.m_bFullscreen = checkBoxFullscreen.Checked;
			m_pPGScreenResolution.m_bVSync = checkBoxVSync.Checked;
			// Item index 0 to 3 maps to 1, 2, 4 or 8 samples; any other index leaves the field as
			// it was.
			switch (comboBoxAntialiasing.SelectedIndex)
			{
				case 0:
					m_pPGScreenResolution.m_iAntiAliasing = 1;
				break;
				case 1:
					m_pPGScreenResolution.m_iAntiAliasing = 2;
				break;
				case 2:
					m_pPGScreenResolution.m_iAntiAliasing = 4;
				break;
				case 3:
					m_pPGScreenResolution.m_iAntiAliasing = 8;
				break;
			}
			Close();
		}

		/// <summary>
		/// Also the form's CancelButton, so Escape lands here.
		/// </summary>
		void buttonCancel_Click(object sender, System.EventArgs e)
		{
			m_bIsValid=false;
			Close();
		}

		/// <summary>
		/// Every way of closing stops the banner.
		/// </summary>
		void PG_GraphicsContextConfiguration_FormClosing(object sender, FormClosingEventArgs e)
		{
			StopBannerBlending();
		}

		/**
		 * Summary: Clean up any resources being used.
		 * 
		 * Arguments:
		 *			1. bool p_bIsDisposing: Specifies whether this method was called
		 *				by the consumer or runtime.
		 * 
		 * Returns:
		 *			1. void
		 **/
		protected override void Dispose(bool p_bIsDisposing)
		{
			// Components are released only on an explicit dispose; base.Dispose runs even if that
			// throws.
			if (p_bIsDisposing)
			{
				try
				{
					ReleaseComponents();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}
	}
}
