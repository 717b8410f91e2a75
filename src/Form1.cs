/*
 * A window with a multi-line text box whose contents are stored through top and passed to
 * Evaluator.get on every edit. On success the value and the message fill two labels. On failure
 * both labels show a fixed decoded text, and for non-empty input the clipboard text from
 * Evaluator.get is shown in a message box on the next tick of a 50 ms timer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace IxreLix
{
    /// <summary>
    /// Another version's licence-key dialog. Each edit is saved and checked again, and the
    /// result or error is shown in the two labels.
    /// </summary>
    class Form1 : Form
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Timer timer1;

        /// <summary>
        /// Text waiting to be shown by timer1_Tick, which clears it so it appears only once.
        /// </summary>
        private string clipboard = "";

        public Form1()
        {
            InitializeComponent();

            // top.init runs before top.expr and top.show are read.
            top.init();

            // Setting Text raises TextChanged when the value differs, so the handler below runs
            // and evaluates the stored expression.
            textBox1.Text = top.expr;

            // When top.show is set, the button takes the focus instead of the text box.
            if(top.show)
            {
                button1.Select();
                button1.Focus();
            }
        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void textBox_TextChanged(object sender, EventArgs e)
        {
            // Each edit reinitializes top, stores the text and saves before evaluating it.
            top.init();
            top.expr = textBox1.Text;
            top.save();

            // This local clipboard hides the field until it is copied into this.clipboard below.
            string value, error_message, clipboard;
            if (Evaluator.get(textBox1.Text, out value, out error_message, out clipboard))
            {
                label2.Text = value;
                label1.Text = error_message;
            }
            else
            {
                label2.Text = Licensing.Decode("IU5nZGdocGci");
                label1.Text = Licensing.Decode("IU5nZGdocGci");


                if(textBox1.Text != "")
                {
                    this.clipboard = clipboard;
                    this.timer1.Enabled = true;
                }
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            string clipboard = this.clipboard;
            this.clipboard = "";

            // The timer is switched off on its first tick, so it fires once per failing edit; an
            // empty text shows nothing.
            this.timer1.Enabled = false;

            if (clipboard != "")
                MessageBox.Show(clipboard, Licensing.Decode("Pmdta2JaZxlCZ2ViZ14Z UFp tXGE."), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void Form1_Paint(object sender, PaintEventArgs e)
        {
            FormBackground.paint(sender, e);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font(Licensing.Decode("Rm Jc a2h saF9tGUxaZ 2 wZTF5rYl8."), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(173, 385);
            this.label1.Name = Licensing.Decode("bF5rYlpl RVpbXmU.");
            this.label1.Size = new System.Drawing.Size(68, 13);
            this.label1.TabIndex = 24;
            this.label1.Text = Licensing.Decode("I U5 n ZG docGci");
            this.label1.UseMnemonic = false;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font(Licensing.Decode("RmJca2hsa F9tGUxaZ2wZTF5rYl8."), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(173, 368);
            this.label2.Name = Licensing.Decode("ZWJcXmds Xkd aZl 5FWlteZQ..");
            this.label2.Size = new System.Drawing.Size(300, 17);
            this.label2.TabIndex = 23;
            this.label2.Text = Licensing.Decode("IU 5 nZGd ocGci");
            this.label2.UseMnemonic = false;
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button1.Location = new System.Drawing.Point(481, 375);
            this.button1.Name = Licensing.Decode("XGV obF47b m1 taGc.");
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 22;
            this.button1.Text = Licensing.Decode("PGVobF4.");
            this.button1.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Location = new System.Drawing.Point(91, 385);
            this.label3.Name = Licensing.Decode("ZVpbXmUt");
            this.label3.Size = new System.Drawing.Size(74, 13);
            this.label3.TabIndex = 21;
            this.label3.Text = Licensing.Decode("TF5rYlplGW duZlteazM.");
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Location = new System.Drawing.Point(91, 368);
            this.label4.Name = Licensing.Decode("ZVpbXmUs");
            this.label4.Size = new System.Drawing.Size(76, 13);
            this.label4.TabIndex = 20;
            this.label4.Text = Licensing.Decode("RWJcXm dsXhl nWmZeMw..");
            // 
            // textBox1
            // 
            this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox1.Location = new System.Drawing.Point(94, 31);
            this.textBox1.Multiline = true;
            this.textBox1.Name = Licensing.Decode("Z WJc Xm dsXk1ecW 07aHE.");
            this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBox1.Size = new System.Drawing.Size(462, 328);
            this.textBox1.TabIndex = 19;
            this.textBox1.WordWrap = false;
            this.textBox1.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Location = new System.Drawing.Point(91, 12);
            this.label5.Name = Licensing.Decode("ZVpbXmUq");
            this.label5.Size = new System.Drawing.Size(174, 13);
            this.label5.TabIndex = 18;
            this.label5.Text = Licensing.Decode("SWVeWmxeGWlabG1eGXJob msZZWJ cXm dsXhl kXn IZYV5rXjM.");
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject(Licensing.Decode("aW JcbW5r X jt o cSon QmZaYF4."))));
            this.pictureBox1.Location = new System.Drawing.Point(14, 12);
            this.pictureBox1.Name = Licensing.Decode("aWJcbW5rXjtocSo.");
            this.pictureBox1.Size = new System.Drawing.Size(48, 48);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 17;
            this.pictureBox1.TabStop = false;
            // 
            // timer1
            // 
            this.timer1.Interval = 50;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(570, 410);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.pictureBox1);
            this.Name = Licensing.Decode("RWJcXmd sXj9oa2Y.");
            this.Text = Licensing.Decode("RWJ cXmds X j9oa2Y.");
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Form1_Paint);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
