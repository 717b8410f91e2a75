using System.Windows.Forms;
namespace IxreLix
{
    partial class ErrorReportForm : Form
    {
        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ErrorReportForm));
            this.emailInstructionLabel = new System.Windows.Forms.Label();
            this.detailsLabel = new System.Windows.Forms.Label();
            this.moreInfoLinkLabel = new System.Windows.Forms.LinkLabel();
            this.moreInfoLabel = new System.Windows.Forms.Label();
            this.reportTextBox = new System.Windows.Forms.TextBox();
            this.copyButton = new System.Windows.Forms.Button();
            this.sendButton = new System.Windows.Forms.Button();
            this.titleLabel = new System.Windows.Forms.Label();
            this.disableCheckBox = new System.Windows.Forms.CheckBox();
            this.ignoreButton = new System.Windows.Forms.Button();
            this.forumLabel = new System.Windows.Forms.Label();
            this.linkSuffixLabel = new System.Windows.Forms.Label();
            this.contactTextBox = new System.Windows.Forms.TextBox();
            this.contactLabel = new System.Windows.Forms.Label();
            this.descriptionTextBox = new System.Windows.Forms.TextBox();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.logoPictureBox = new System.Windows.Forms.PictureBox();
            this.titlePictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.titlePictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // emailInstructionLabel
            // 
            this.emailInstructionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.emailInstructionLabel.BackColor = System.Drawing.Color.Transparent;
            this.emailInstructionLabel.Location = new System.Drawing.Point(98, 38);
            this.emailInstructionLabel.MinimumSize = new System.Drawing.Size(450, 0);
            this.emailInstructionLabel.Name = "emailInstructionLabel";
            this.emailInstructionLabel.Size = new System.Drawing.Size(464, 18);
            this.emailInstructionLabel.TabIndex = 3;
            this.emailInstructionLabel.Text = "Please email the text below to support@vendor.example";
            // 
            // detailsLabel
            // 
            this.detailsLabel.Anchor =((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.detailsLabel.AutoSize = true;
            this.detailsLabel.BackColor = System.Drawing.Color.Transparent;
            this.detailsLabel.Location = new System.Drawing.Point(98, 60);
            this.detailsLabel.Name = "detailsLabel";
            this.detailsLabel.Size = new System.Drawing.Size(462, 13);
            this.detailsLabel.TabIndex = 4;
            this.detailsLabel.Text = "Please include the following details when reporting: issue with a brief description" +
    ", and how to reproduce the issue";
            // 
            // moreInfoLinkLabel
            // 
            this.moreInfoLinkLabel.AutoSize = true;
            this.moreInfoLinkLabel.BackColor = System.Drawing.Color.Transparent;
            this.moreInfoLinkLabel.LinkColor = System.Drawing.Color.DodgerBlue;
            this.moreInfoLinkLabel.Location = new System.Drawing.Point(198, 86);
            this.moreInfoLinkLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.moreInfoLinkLabel.Name = "moreInfoLinkLabel";
            this.moreInfoLinkLabel.Size = new System.Drawing.Size(99, 13);
            this.moreInfoLinkLabel.TabIndex = 7;
            this.moreInfoLinkLabel.TabStop = true;
            this.moreInfoLinkLabel.Text = "vendor.example/fbg";
            this.moreInfoLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.MoreInfoLinkLabel_LinkClicked);
            // 
            // moreInfoLabel
            // 
            this.moreInfoLabel.AutoSize = true;
            this.moreInfoLabel.BackColor = System.Drawing.Color.Transparent;
            this.moreInfoLabel.Location = new System.Drawing.Point(98, 86);
            this.moreInfoLabel.Margin = new System.Windows.Forms.Padding(0);
            this.moreInfoLabel.Name = "moreInfoLabel";
            this.moreInfoLabel.Size = new System.Drawing.Size(103, 13);
            this.moreInfoLabel.TabIndex = 6;
            this.moreInfoLabel.Text = "More information at:";
            // 
            // reportTextBox
            // 
            this.reportTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.reportTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.reportTextBox.HideSelection = false;
            this.reportTextBox.Location = new System.Drawing.Point(101, 109);
            this.reportTextBox.Multiline = true;
            this.reportTextBox.Name = "reportTextBox";
            this.reportTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.reportTextBox.Size = new System.Drawing.Size(462, 115);
            this.reportTextBox.TabIndex = 9;
            this.reportTextBox.WordWrap = false;
            // 
            // copyButton
            // 
            this.copyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.copyButton.AutoSize = true;
            this.copyButton.Location = new System.Drawing.Point(98, 395);
            this.copyButton.Name = "copyButton";
            this.copyButton.Size = new System.Drawing.Size(159, 23);
            this.copyButton.TabIndex = 15;
            this.copyButton.Text = "Copy Report to Cl&ipboard";
            this.copyButton.UseVisualStyleBackColor = true;
            this.copyButton.Click += new System.EventHandler(this.CopyButton_Click);
            // 
            // sendButton
            // 
            this.sendButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.sendButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sendButton.Location = new System.Drawing.Point(485, 395);
            this.sendButton.Name = "sendButton";
            this.sendButton.Size = new System.Drawing.Size(79, 23);
            this.sendButton.TabIndex = 0;
            this.sendButton.Text = "Send &Log";
            this.sendButton.UseVisualStyleBackColor = true;
            this.sendButton.Click += new System.EventHandler(this.SendButton_Click);
            // 
            // titleLabel
            // 
            this.titleLabel.AutoSize = true;
            this.titleLabel.BackColor = System.Drawing.Color.Transparent;
            this.titleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.titleLabel.Location = new System.Drawing.Point(117, 15);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new System.Drawing.Size(58, 17);
            this.titleLabel.TabIndex = 2;
            this.titleLabel.Text = "Use Log";
            // 
            // disableCheckBox
            // 
            this.disableCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.disableCheckBox.AutoSize = true;
            this.disableCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.disableCheckBox.Location = new System.Drawing.Point(100, 367);
            this.disableCheckBox.Name = "disableCheckBox";
            this.disableCheckBox.Size = new System.Drawing.Size(449, 17);
            this.disableCheckBox.TabIndex = 14;
            this.disableCheckBox.Text = "&Plugin is in unusable state (Pressing this checkbox disables all Vendor featu" +
    "res until the next restart)";
            this.disableCheckBox.UseVisualStyleBackColor = false;
            // 
            // ignoreButton
            // 
            this.ignoreButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ignoreButton.Location = new System.Drawing.Point(387, 395);
            this.ignoreButton.Name = "ignoreButton";
            this.ignoreButton.Size = new System.Drawing.Size(89, 23);
            this.ignoreButton.TabIndex = 16;
            this.ignoreButton.Text = "Ign&ore";
            this.ignoreButton.UseVisualStyleBackColor = true;
            this.ignoreButton.Click += new System.EventHandler(this.IgnoreButton_Click);
            // 
            // forumLabel
            // 
            this.forumLabel.AutoSize = true;
            this.forumLabel.BackColor = System.Drawing.Color.Transparent;
            this.forumLabel.Location = new System.Drawing.Point(98, 73);
            this.forumLabel.Name = "forumLabel";
            this.forumLabel.Size = new System.Drawing.Size(455, 13);
            this.forumLabel.TabIndex = 5;
            this.forumLabel.Text = "Alternati{vely our products are also discussed by this community: http://vendor" +
    ".example/forum/";
            // 
            // linkSuffixLabel
            // 
            this.linkSuffixLabel.AutoSize = true;
            this.linkSuffixLabel.BackColor = System.Drawing.Color.Transparent;
            this.linkSuffixLabel.Location = new System.Drawing.Point(294, 86);
            this.linkSuffixLabel.Name = "linkSuffixLabel";
            this.linkSuffixLabel.Size = new System.Drawing.Size(46, 13);
            this.linkSuffixLabel.TabIndex = 8;
            this.linkSuffixLabel.Text = "Make It";
            // 
            // contactTextBox
            // 
            this.contactTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.contactTextBox.Location = new System.Drawing.Point(391, 335);
            this.contactTextBox.Name = "contactTextBox";
            this.contactTextBox.Size = new System.Drawing.Size(172, 20);
            this.contactTextBox.TabIndex = 13;
            // 
            // contactLabel
            // 
            this.contactLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.contactLabel.AutoSize = true;
            this.contactLabel.BackColor = System.Drawing.Color.Transparent;
            this.contactLabel.Location = new System.Drawing.Point(98, 338);
            this.contactLabel.Name = "contactLabel";
            this.contactLabel.Size = new System.Drawing.Size(289, 13);
            this.contactLabel.TabIndex = 12;
            this.contactLabel.Text = "Summarize what you were trying to do when the bug was encountered ";
            // 
            // descriptionTextBox
            // 
            this.descriptionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.descriptionTextBox.Location = new System.Drawing.Point(101, 256);
            this.descriptionTextBox.Multiline = true;
            this.descriptionTextBox.Name = "descriptionTextBox";
            this.descriptionTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.descriptionTextBox.Size = new System.Drawing.Size(462, 63);
            this.descriptionTextBox.TabIndex = 11;
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.descriptionLabel.AutoSize = true;
            this.descriptionLabel.BackColor = System.Drawing.Color.Transparent;
            this.descriptionLabel.Location = new System.Drawing.Point(98, 240);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new System.Drawing.Size(468, 13);
            this.descriptionLabel.TabIndex = 10;
            this.descriptionLabel.Text = "Specify the steps required to reproduce this bug and include enough code to allow " +
    "us to recreate the bug";
            // 
            // logoPictureBox
            // 
            this.logoPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.logoPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("logoPictureBox.Image")));
            this.logoPictureBox.Location = new System.Drawing.Point(16, 17);
            this.logoPictureBox.Name = "logoPictureBox";
            this.logoPictureBox.Size = new System.Drawing.Size(63, 50);
            this.logoPictureBox.TabIndex = 17;
            this.logoPictureBox.TabStop = false;
            // 
            // titlePictureBox
            // 
            this.titlePictureBox.BackColor = System.Drawing.Color.Transparent;
            this.titlePictureBox.Image = ((System.Drawing.Image)(resources.GetObject("titlePictureBox.Image")));
            this.titlePictureBox.Location = new System.Drawing.Point(100, 13);
            this.titlePictureBox.Name = "titlePictureBox";
            this.titlePictureBox.Size = new System.Drawing.Size(20, 22);
            this.titlePictureBox.TabIndex = 18;
            this.titlePictureBox.TabStop = false;
            // 
            // ErrorReportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(579, 432);
            this.Controls.Add(this.titlePictureBox);
            this.Controls.Add(this.logoPictureBox);
            this.Controls.Add(this.descriptionLabel);
            this.Controls.Add(this.descriptionTextBox);
            this.Controls.Add(this.contactTextBox);
            this.Controls.Add(this.contactLabel);
            this.Controls.Add(this.linkSuffixLabel);
            this.Controls.Add(this.forumLabel);
            this.Controls.Add(this.ignoreButton);
            this.Controls.Add(this.disableCheckBox);
            this.Controls.Add(this.sendButton);
            this.Controls.Add(this.copyButton);
            this.Controls.Add(this.reportTextBox);
            this.Controls.Add(this.moreInfoLabel);
            this.Controls.Add(this.moreInfoLinkLabel);
            this.Controls.Add(this.detailsLabel);
            this.Controls.Add(this.emailInstructionLabel);
            this.Controls.Add(this.titleLabel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(492, 368);
            this.Name = "ErrorReportForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Vendor error reporter";
            this.Load += new System.EventHandler(this.Form_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Form_Paint);
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.titlePictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
