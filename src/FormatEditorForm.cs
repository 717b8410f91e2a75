/*
 * Dialog for entering a licence key: the constructor loads settings and puts the stored key in a
 * multiline box, and every edit of that box saves the key and runs Licensing.Verify again. A
 * passing key fills the two value labels with the summary and breadcrumb strings Verify returns. A
 * failing key resets them to fixed text and hands Verify's error text to errorTimer, which shows
 * it in a message box once typing pauses for the timer's 1000 ms interval.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxreLix
{
	/// <summary>
	/// The licence-key dialog, whose two result labels are refreshed on every change to the key box.
	/// </summary>
	class FormatEditorForm : Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label breadcrumbValueLabel;
		private System.Windows.Forms.Label summaryValueLabel;
		private System.Windows.Forms.Button closeButton;
		private System.Windows.Forms.Label breadcrumbCaptionLabel;
		private System.Windows.Forms.Label summaryCaptionLabel;
		private System.Windows.Forms.TextBox formatTextBox;
		private System.Windows.Forms.Label promptLabel;
		private System.Windows.Forms.PictureBox iconPictureBox;
		private System.Windows.Forms.Timer errorTimer;
		private string pendingErrors = "";

		public FormatEditorForm()
		{
			InitializeComponent();
			Settings.Load();
			// Assigning Text raises TextChanged when it differs from the empty initial box, so the
			// key is verified and the labels are filled before the dialog is shown.
			formatTextBox.Text = Settings.LicenseKey;
			// When the key is already licensed, focus moves off the key box to the close button.
			if (Settings.IsLicensed)
			{
				closeButton.Select();
				closeButton.Focus();
			}
		}

		private void formatTextBox_TextChanged(object sender, EventArgs e)
		{
			Settings.Load();
			// The key is saved on every keystroke, whether or not it verifies.
			Settings.LicenseKey = formatTextBox.Text;
			Settings.Save();

			string summaryInfo, breadcrumbInfo, errors;
			if (Licensing.Verify(formatTextBox.Text, out summaryInfo, out breadcrumbInfo, out errors))
			{
				summaryValueLabel.Text = summaryInfo;
				breadcrumbValueLabel.Text = breadcrumbInfo;
			}
			else
			{
				summaryValueLabel.Text = Licensing.Decode("IU 5nZ GdocGci");
				breadcrumbValueLabel.Text = Licensing.Decode("IU5nZGd ocGci");
				// An empty box resets the labels but queues no error message.
				if (formatTextBox.Text != "")
				{
					pendingErrors = errors;
					// Errors are only queued here; the timer shows them after a pause in typing,
					// and each new keystroke overwrites the queue and starts the pause again, so
					// only the latest errors appear.
					errorTimer.Stop();
					errorTimer.Start();
				}
			}
		}

		private void errorTimer_Tick(object sender, EventArgs e)
		{
			// show error dialog box after a brief pause (to avoid multiple appearances while typing)
			string toShow = pendingErrors;
			pendingErrors = "";
			// Disabling stops further ticks until the next edit restarts the timer, so each pause
			// shows at most one message.
			errorTimer.Enabled = false;
			if (toShow != "")
				MessageBox.Show(toShow, Licensing.Decode("Pmdta2J aZxlC Z2ViZ1 4ZUF ptXGE."), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}

		private void FormatEditorForm_Paint(object sender, PaintEventArgs e)
		{
			Utils.PaintBackground(sender, e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormatEditorForm));
			this.breadcrumbValueLabel = new System.Windows.Forms.Label();
			this.summaryValueLabel = new System.Windows.Forms.Label();
			this.closeButton = new System.Windows.Forms.Button();
			this.breadcrumbCaptionLabel = new System.Windows.Forms.Label();
			this.summaryCaptionLabel = new System.Windows.Forms.Label();
			this.formatTextBox = new System.Windows.Forms.TextBox();
			this.promptLabel = new System.Windows.Forms.Label();
			this.iconPictureBox = new System.Windows.Forms.PictureBox();
			this.errorTimer = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).BeginInit();
			this.SuspendLayout();
	// 
	// breadcrumbValueLabel
	// 
			this.breadcrumbValueLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.breadcrumbValueLabel.AutoSize = true;
			this.breadcrumbValueLabel.BackColor = System.Drawing.Color.Transparent;
			this.breadcrumbValueLabel.Font = new System.Drawing.Font(Licensing.Decode("R mJca2hsaF9t GUxaZ2 wZTF5rYl8."), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.breadcrumbValueLabel.Location = new System.Drawing.Point(173, 385);
			this.breadcrumbValueLabel.Name = Licensing.Decode("bF5rYl plRV pbXmU.");
			this.breadcrumbValueLabel.Size = new System.Drawing.Size(68, 13);
			this.breadcrumbValueLabel.TabIndex = 24;
			this.breadcrumbValueLabel.Text = Licensing.Decode("IU5nZ Gd ocGci");
			this.breadcrumbValueLabel.UseMnemonic = false;
	// 
	// summaryValueLabel
	// 
			this.summaryValueLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.summaryValueLabel.BackColor = System.Drawing.Color.Transparent;
			this.summaryValueLabel.Font = new System.Drawing.Font(Licensing.Decode("RmJca 2hsaF9tGU xaZ2w Z TF5rYl8."), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.summaryValueLabel.Location = new System.Drawing.Point(173, 368);
			this.summaryValueLabel.Name = Licensing.Decode("ZWJcXmdsXkdaZ l5FWlteZQ..");
			this.summaryValueLabel.Size = new System.Drawing.Size(300, 17);
			this.summaryValueLabel.TabIndex = 23;
			this.summaryValueLabel.Text = Licensing.Decode("IU5nZGdocGci");
			this.summaryValueLabel.UseMnemonic = false;
	// 
	// closeButton
	// 
			this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.closeButton.Location = new System.Drawing.Point(481, 375);
			this.closeButton.Name = Licensing.Decode("XG Vo bF47bm1taGc.");
			this.closeButton.Size = new System.Drawing.Size(75, 23);
			this.closeButton.TabIndex = 22;
			this.closeButton.Text = Licensing.Decode("PGVo bF4.");
			this.closeButton.UseVisualStyleBackColor = true;
	// 
	// breadcrumbCaptionLabel
	// 
			this.breadcrumbCaptionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.breadcrumbCaptionLabel.AutoSize = true;
			this.breadcrumbCaptionLabel.BackColor = System.Drawing.Color.Transparent;
			this.breadcrumbCaptionLabel.Location = new System.Drawing.Point(91, 385);
			this.breadcrumbCaptionLabel.Name = Licensing.Decode("ZVpbXmUt");
			this.breadcrumbCaptionLabel.Size = new System.Drawing.Size(74, 13);
			this.breadcrumbCaptionLabel.TabIndex = 21;
			this.breadcrumbCaptionLabel.Text = Licensing.Decode("TF5rYlp lGWduZ l teazM.");
	// 
	// summaryCaptionLabel
	// 
			this.summaryCaptionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.summaryCaptionLabel.AutoSize = true;
			this.summaryCaptionLabel.BackColor = System.Drawing.Color.Transparent;
			this.summaryCaptionLabel.Location = new System.Drawing.Point(91, 368);
			this.summaryCaptionLabel.Name = Licensing.Decode("Z Vpb XmUs");
			this.summaryCaptionLabel.Size = new System.Drawing.Size(76, 13);
			this.summaryCaptionLabel.TabIndex = 20;
			this.summaryCaptionLabel.Text = Licensing.Decode("RWJcXmdsX hl nWmZeMw..");
	// 
	// formatTextBox
	// 
			this.formatTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.formatTextBox.Location = new System.Drawing.Point(94, 31);
			this.formatTextBox.Multiline = true;
			this.formatTextBox.Name = Licensing.Decode("Z WJcXmdsXk1 ecW07aHE.");
			this.formatTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.formatTextBox.Size = new System.Drawing.Size(462, 328);
			this.formatTextBox.TabIndex = 19;
			this.formatTextBox.WordWrap = false;
			this.formatTextBox.TextChanged += new System.EventHandler(this.formatTextBox_TextChanged);
	// 
	// promptLabel
	// 
			this.promptLabel.AutoSize = true;
			this.promptLabel.BackColor = System.Drawing.Color.Transparent;
			this.promptLabel.Location = new System.Drawing.Point(91, 12);
			this.promptLabel.Name = Licensing.Decode("ZVpbXmUq");
			this.promptLabel.Size = new System.Drawing.Size(174, 13);
			this.promptLabel.TabIndex = 18;
			this.promptLabel.Text = Licensing.Decode("SWVe WmxeGWlabG1e GX Jo bmsZ ZWJ cX mdsXhlkXnIZYV5rXjM.");
	// 
	// iconPictureBox
	// 
			this.iconPictureBox.Image = ((System.Drawing.Image)(resources.GetObject(Licensing.Decode("aWJcbW5rXjtocSonQ mZaYF4."))));
			this.iconPictureBox.Location = new System.Drawing.Point(14, 12);
			this.iconPictureBox.Name = Licensing.Decode("aW JcbW5rXjtocSo.");
			this.iconPictureBox.Size = new System.Drawing.Size(48, 48);
			this.iconPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.iconPictureBox.TabIndex = 17;
			this.iconPictureBox.TabStop = false;
	// 
	// errorTimer
	// 
			this.errorTimer.Interval = 1000;
			this.errorTimer.Tick += new System.EventHandler(this.errorTimer_Tick);
	// 
	// FormatEditorForm
	// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(570, 410);
			this.Controls.Add(this.breadcrumbValueLabel);
			this.Controls.Add(this.summaryValueLabel);
			this.Controls.Add(this.closeButton);
			this.Controls.Add(this.breadcrumbCaptionLabel);
			this.Controls.Add(this.summaryCaptionLabel);
			this.Controls.Add(this.formatTextBox);
			this.Controls.Add(this.promptLabel);
			this.Controls.Add(this.iconPictureBox);
			this.Name = Licensing.Decode("RWJcXmdsXj9o a2Y.");
			this.Text = Licensing.Decode("RWJcXmds Xj9o a2Y.");
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.FormatEditorForm_Paint);
			((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
