using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Resources;

namespace IxreLix {
	internal class OptionsForm : Form {
		private static OptionsForm Instance = null;

		private System.ComponentModel.IContainer components = null;
		private CheckBox checkBox1;
		private Button button2;
		private Button button3;
		private TabControl tabControl1;
		private TabPage tabPage5;
		private Label label1;
		private TabPage tabPage1;
		private TabPage tabPage4;
		private Label label2;
		private Label label3;
		private TabPage tabPage6;
		private TextBox textBox1;
		private LinkLabel linkLabel1;
		private Button button4;
		private Label label4;
		private PictureBox pictureBox1;
		private LinkLabel linkLabel2;
		private Label label5;
		private LinkLabel linkLabel3;
		private Label label6;
		private Label label7;
		private TabPage tabPage3;
		private Label label8;
		private Label label9;
		private TextBox textBox2;
		private Label label10;
		private Label label11;
		private Label label14;
		private TextBox textBox3;
		private TextBox textBox4;
		private Label label15;
		private Label label16;
		private Label label17;
		private Label label18;
		private Label label19;
		private Label label20;
		private Label label13;
		private Label label12;
		private Label label21;
		private TabPage tabPage2;
		private Label label22;
		private TextBox textBox5;
		private Label label23;
		private CheckBox checkBox3;
		private Label label24;
		private Label label25;
		private NumericUpDown numericUpDown2;
		private CheckBox checkBox2;
		private CheckBox checkBox4;
		private Button button1;
		private Button button5;

		[System.Runtime.InteropServices.DllImport("shell32.dll", EntryPoint = "ShellExecuteA")]
		public static extern IntPtr ShellExecuteA(IntPtr hwnd, string operation, string file, string paramaters, string directory, int showCmd);

		/// <summary>
		/// Only one dialog exists at a time; a second menu click brings the open one forward.
		/// OnFormClosed clears Instance so the next click builds a new dialog.
		/// </summary>
		public static void HandleMenuClick() {
			if (Instance == null) {
				Instance = new OptionsForm();
				Common.CenterAndShow(Instance);
			} else {
				Instance.BringToFront();
				Instance.Focus();
			}
		}

		public OptionsForm() {
			InitializeComponent();

			UserSettings.Load();
			checkBox1.Checked = UserSettings.ConvertOnSave;
			textBox5.Text = string.Format(Licensing.Decode("dCl2"), UserSettings.IndentWidth);
			checkBox3.Checked = UserSettings.UppercaseKeywords;
			checkBox2.Checked = UserSettings.AutoDot;
			numericUpDown2.Value = UserSettings.AutoDotRecentCount;
			checkBox4.Checked = UserSettings.AutoSemicolon;
			textBox1.Text = Log.GetText();
			button1.Text = Licensing.Decode("GQ..") + UserSettings.LicenseStatus;

			// These labels show only when RecordingVersion is 2 or more.
			label12.Visible = label13.Visible = UserSettings.RecordingVersion >= 2;

			var bindingSetting = "";
			var commands = (EnvDTE80.Commands2)Common.GetDTE().Commands;
			EnvDTE.Command command = null;
			try {
				// Item throws when the command is not found; command then stays null and the
				// checkbox text is left unchanged.
				command = commands.Item(Licensing.Decode("TWhoZWwnPmdta2JaZ0JnZ WJnXl Bab Vx h TW hg Y G VePWJsaWVacg.."), 0);
			} catch (Exception) { }
			if (command != null) {
				object[] bindings = (object[])command.Bindings;
				if (bindings != null && bindings.Length > 0) {
					// Of all bindings, the shortest is used. Only the text after its last ':' is
					// kept, so a "scope::keys" binding yields just the keys.
					string shortestBinding = bindings[0].ToString();
					for (int i = 1; i < bindings.Length; ++i) {
						if (bindings[i].ToString().Length < shortestBinding.Length)
							shortestBinding = bindings[i].ToString();
					}
					string[] parts = shortestBinding.Split(new char[] { ':', ':' });
					string keys = parts[parts.Length - 1];
					if (keys.Length > 0) {
						bindingSetting = Licensing.Decode("GS FB Ym0Z") + keys + Licensing.Decode("GWJ nGW1hXhleXW Jt aG sZbWgZbWhgYGVeGW1hYmwi");
					}
				}
			}
			checkBox1.Text += bindingSetting;

			// Each row is joined back into one line of text, which OnSave parses again with
			// CheckColumnsTable.
			var sb = new StringBuilder();
			foreach (var list in UserSettings.ProcessesPerWatchHost) {
				var str = string.Join(Licensing.Decode("A g.."), list) + Licensing.Decode("BgM.");
				sb.Append(str);
			}
			textBox2.Text = sb.ToString();
			sb.Clear();
			foreach (var list in UserSettings.ModulesPerProcess) {
				var str = string.Join(Licensing.Decode("Ag.."), list) + Licensing.Decode("BgM.");
				sb.Append(str);
			}
			textBox3.Text = sb.ToString();
			sb.Clear();
			foreach (var list in UserSettings.PerLocationScriptTypes) {
				var str = string.Join(Licensing.Decode("A g.."), list) + Licensing.Decode("BgM.");
				sb.Append(str);
			}
			textBox4.Text = sb.ToString();

			UserSettings.SaveDefaultsIfNecessary(false, true);
		}

		// Whether the last OnSave found every value valid and saved them.
		bool saved;

		void OnSave(object sender, EventArgs ev) {
			// The tables are checked in order, and the first failure ends the save before any
			// setting is written.
			saved = false;
			var processTable = CheckColumnsTable(textBox2, 2, 0, tabPage3);
			if (processTable == null)
				return;
			var schemesTable = CheckColumnsTable(textBox3, 3, 0, tabPage4);
			if (schemesTable == null)
				return;
			var typesTable = CheckColumnsTable(textBox4, 2, 1, tabPage1);
			if (typesTable == null)
				return;

			int indentWidth;
			if (!int.TryParse(textBox5.Text, out indentWidth)) {
				tabControl1.SelectedTab = tabPage2;
				Common.ShowError(Licensing.Decode("TWFe GWZacWJmbm YZ c GJdbWEZZ1 5eXWwZbWgZW 14ZWhlnbmZbXmsn"));
				textBox5.Focus();
				return;
			}
			// Indent widths below 8 are rejected.
			if (indentWidth < 8) {
				tabControl1.SelectedTab = tabPage2;
				Common.ShowError(Licensing.Decode("TWFe G WZacWJmb mYZcGJdbWEZZ15e XWwZb WgZW14 ZW m 0ZZ V5abG0ZMSc."));
				textBox5.Focus();
				return;
			}

			// Settings are reloaded first, and the values from this form are applied on top before
			// saving.
			UserSettings.Load();
			UserSettings.SaveDefaultsIfNecessary(false, true);

			UserSettings.IndentWidth = indentWidth;
			UserSettings.UppercaseKeywords = checkBox3.Checked;
			UserSettings.AutoDot = checkBox2.Checked;
			UserSettings.AutoDotRecentCount = (int)numericUpDown2.Value;
			UserSettings.AutoSemicolon = checkBox4.Checked;

			UserSettings.SetConvertOnSave(checkBox1.Checked);
			UserSettings.SetProcessesPerWatchHost(processTable);
			UserSettings.SetModulesPerProcess(schemesTable);
			UserSettings.SetPerLocationScriptTypes(typesTable);

			UserSettings.Save();
			saved = true;
		}

		void OnCancel(object sender, EventArgs ev) {
			Close();
		}

		void OnOK(object sender, EventArgs e) {
			OnSave(sender, e);
			// A refused value keeps the dialog open with the user's edits.
			if (saved)
				Close();
		}

		void OnFormClosed(object sender, FormClosedEventArgs e) {
			Instance = null;
		}

		/// <summary>
		/// Parses a tab-separated table, one row per line. A blank line becomes an empty row; a
		/// line with the marker prefix is kept as one untrimmed cell; any other line needs
		/// numColumns to numColumns+optionalColumns cells. With 2 and 1, a line of 2 or 3 cells
		/// passes and 4 fails. On the first bad line it selects errorTab, reports the line number
		/// and returns null.
		/// </summary>
		List<List<string>> CheckColumnsTable(TextBox textBox, int numColumns, int optionalColumns, TabPage errorTab) {
			var lines = textBox.Text.Replace(Licensing.Decode("B g.."), "").Trim().Split(new char[] { '\n' });
			var rows = new List<List<string>>();
			int lineNum = 1;
			foreach (var line0 in lines) {
				var line = line0.Trim(new char[] { ' ', '\r' });
				if (line == "")
					rows.Add(new List<string>());
				else if (line.StartsWith(Licensing.Decode("H A..")))
					rows.Add(new List<string>(new string[] { line0 }));
				else {
					var cols = line.Split(new char[] { '\t' });
					if (cols.Length < numColumns || cols.Length > numColumns + optionalColumns) {
						tabControl1.SelectedTab = errorTab;
						Common.ShowError(string.Format(Licensing.Decode("TWF eGV5n bW tyGWhn GWViZ1 4ZdCl2GWFabBl 0KnYZXGhlb mZndCt2GSYZY m0 ZbGFo b mVdGWFab 14ZdCx2dC12Jw.."), lineNum, cols.Length, cols.Length == 1 ? "" : Licensing.Decode("bA.."), numColumns, optionalColumns == 0 ? "" : string.Format(Licensing.Decode("GW hr GXQpdg.."), (numColumns + optionalColumns))));
						return null;
					} else
						rows.Add(new List<string>(cols));
				}
				++lineNum;
			}
			return rows;
		}

		void OnScripts(object sender, EventArgs e) {
			var form = new ScriptsForm();
			Common.ShowModal(form);
		}

		void OnWebsiteLinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			// showCmd 4 is SW_SHOWNOACTIVATE.
			ShellExecuteA(IntPtr.Zero, Licensing.Decode("aG leZw.."), (Licensing.Decode("YW 1taTMoKF5nbWt iWm c nXGhmKA..")), "", "", 4);
		}

		void OnWebsiteClick(object sender, EventArgs e) {
			ShellExecuteA(IntPtr.Zero, Licensing.Decode("a G l eZw.."), (Licensing.Decode("YW 1taTMoKF5nbWtiWmcnXGh mKA..")), "", "", 4);
		}

		void OnFormPaint(object sender, PaintEventArgs e) {
			Common.PaintForm(sender, e);
		}

		void OnContactLinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			ShellExecuteA(IntPtr.Zero, Licensing.Decode("aGleZw.."), (Licensing.Decode("YW1taTMoKF5nbWtiWm cnX GhmKFxoZ21a XG0 nY W1mZQ..")), "", "", 4);
		}

		void OnEmailLinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			ShellExecuteA(IntPtr.Zero, Licensing.Decode("aGleZw.."), (Licensing.Decode("Z lpiZW1oM2xuaWloa205 Xm dt a2 J aZydcaGY.")), "", "", 4);
		}

		void OnTableResetIndent(object sender, EventArgs e) {
			ProcessTreatedScriptLocationsAsText(textBox2);
		}
		void OnSchemeResetIndent(object sender, EventArgs e) {
			ProcessTreatedScriptLocationsAsText(textBox3);
		}
		void OnScriptTypesResetIndent(object sender, EventArgs e) {
			ProcessTreatedScriptLocationsAsText(textBox4);
		}

		/// <summary>
		/// Sets the box's tab stops from the widest text in each of the first three columns, with
		/// 20 as the floor. Widths 100, 60 and 40 scale by 7/10 to 70, 42 and 28, then add up to
		/// stops at 70, 112 and 140.
		/// </summary>
		void ProcessTreatedScriptLocationsAsText(TextBox textBox) {
			var tabStops = new int[3] { 20, 20, 20 };
			using (var g = textBox.CreateGraphics()) {
				var font = textBox.Font;
				var lines = textBox.Text.Replace(Licensing.Decode("Bg.."), "").Split(new char[] { '\n' });
				foreach (var line in lines) {
					var cols = line.Split(new char[] { '\t' });
					for (int i = 0; i < Math.Min(cols.Length, 3); ++i) {
						var colWidth = (int)g.MeasureString(cols[i] + Licensing.Decode("Y Fpp"), font).Width;
						tabStops[i] = Math.Max(colWidth, tabStops[i]);
					}
				}
			}
			for (int i = 0; i < 3; ++i)
				tabStops[i] = tabStops[i] * 7 / 10;
			for (int i = 1; i < 3; ++i)
				tabStops[i] += tabStops[i - 1];
			// 0xCB is EM_SETTABSTOPS; the stops are cumulative positions, not column widths.
			Common.SendMessage(textBox.Handle, (uint)0xCB, (IntPtr)3, tabStops);
		}

		/// <summary>
		/// Ctrl+A with no other modifier selects the whole log text while the log box has focus;
		/// any other key goes to the base handler.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
			var KeyCode = (Keys)(msg.WParam.ToInt32() & Convert.ToInt32(Keys.KeyCode));
			if (msg.Msg == 0x100/*WM_KEYDOWN*/ && KeyCode == Keys.A && ModifierKeys == Keys.Control) {
				if (textBox1.Focused) {
					textBox1.SelectAll();
					return true;
				}
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		void OnLicense(object sender, EventArgs e) {
			Common.ShowModal(new LicenseForm());
			// The status is read again because the licence dialog may change it.
			button1.Text = Licensing.Decode("GQ..") + UserSettings.LicenseStatus;
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			var resources = new ComponentResourceManager(typeof(OptionsForm));
			checkBox1 = new CheckBox();
			button2 = new Button();
			button3 = new Button();
			tabControl1 = new TabControl();
			tabPage5 = new TabPage();
			label13 = new Label();
			label12 = new Label();
			label7 = new Label();
			linkLabel3 = new LinkLabel();
			label6 = new Label();
			linkLabel2 = new LinkLabel();
			label5 = new Label();
			label4 = new Label();
			label1 = new Label();
			tabPage2 = new TabPage();
			checkBox4 = new CheckBox();
			label25 = new Label();
			numericUpDown2 = new NumericUpDown();
			checkBox2 = new CheckBox();
			checkBox3 = new CheckBox();
			label22 = new Label();
			textBox5 = new TextBox();
			label23 = new Label();
			tabPage1 = new TabPage();
			label24 = new Label();
			label21 = new Label();
			label20 = new Label();
			label17 = new Label();
			textBox4 = new TextBox();
			label15 = new Label();
			label16 = new Label();
			label2 = new Label();
			tabPage4 = new TabPage();
			label18 = new Label();
			label11 = new Label();
			label14 = new Label();
			textBox3 = new TextBox();
			label3 = new Label();
			tabPage3 = new TabPage();
			label19 = new Label();
			textBox2 = new TextBox();
			label10 = new Label();
			label8 = new Label();
			label9 = new Label();
			tabPage6 = new TabPage();
			textBox1 = new TextBox();
			linkLabel1 = new LinkLabel();
			button4 = new Button();
			pictureBox1 = new PictureBox();
			button1 = new Button();
			button5 = new Button();
			tabControl1.SuspendLayout();
			tabPage5.SuspendLayout();
			tabPage2.SuspendLayout();
			((ISupportInitialize)numericUpDown2).BeginInit();
			tabPage1.SuspendLayout();
			tabPage4.SuspendLayout();
			tabPage3.SuspendLayout();
			tabPage6.SuspendLayout();
			((ISupportInitialize)pictureBox1).BeginInit();
			SuspendLayout();

			checkBox1.AutoSize = true;
			checkBox1.BackColor = Color.Transparent;
			checkBox1.Location = new Point(100, 16);
			checkBox1.Name = Licensing.Decode("XmdaW2VePGFeXGQ7 aHE.");
			checkBox1.Size = new Size(433, 17);
			checkBox1.TabIndex = 16;
			checkBox1.Text = Licensing.Decode("Hz5nWltlXhk,Z21rYlpnGUJnZWJn Xh lQW m1cYScZGU9a ZW5ebBlwYm Vl GVppaV 5aax lwYV5 n G XJob iBr Xhlsb Whpa V5d GWJnGW1hXhldXltuYGBeayc.");
			checkBox1.UseVisualStyleBackColor = false;

			button2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			button2.DialogResult = DialogResult.Cancel;
			button2.Location = new Point(802, 442);
			button2.Name = Licensing.Decode("XF pnXF5lO25tbWhn");
			button2.Size = new Size(75, 23);
			button2.TabIndex = 19;
			button2.Text = Licensing.Decode("H zx aZ1xeZQ..");
			button2.UseVisualStyleBackColor = true;
			button2.Click += new EventHandler(OnCancel);

			button3.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			button3.Location = new Point(607, 442);
			button3.Name = Licensing.Decode("aGQ7bm1taGc.");
			button3.Size = new Size(75, 23);
			button3.TabIndex = 17;
			button3.Text = Licensing.Decode("H zppaWVy");
			button3.UseVisualStyleBackColor = true;
			button3.Click += new EventHandler(OnSave);

			tabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			tabControl1.Controls.Add(tabPage5);
			tabControl1.Controls.Add(tabPage2);
			tabControl1.Controls.Add(tabPage1);
			tabControl1.Controls.Add(tabPage4);
			tabControl1.Controls.Add(tabPage3);
			tabControl1.Controls.Add(tabPage6);
			tabControl1.Location = new Point(100, 41);
			tabControl1.Name = Licensing.Decode("ZlpiZ01 a WzxoZ21raGU.");
			tabControl1.SelectedIndex = 0;
			tabControl1.Size = new Size(777, 392);
			tabControl1.TabIndex = 20;

			tabPage5.Controls.Add(label13);
			tabPage5.Controls.Add(label12);
			tabPage5.Controls.Add(label7);
			tabPage5.Controls.Add(linkLabel3);
			tabPage5.Controls.Add(label6);
			tabPage5.Controls.Add(linkLabel2);
			tabPage5.Controls.Add(label5);
			tabPage5.Controls.Add(label4);
			tabPage5.Controls.Add(label1);
			tabPage5.Location = new Point(4, 22);
			tabPage5.Name = Licensing.Decode("ZlpiZ01aW0 laYF4.");
			tabPage5.Padding = new Padding(3);
			tabPage5.Size = new Size(769, 366);
			tabPage5.TabIndex = 0;
			tabPage5.Text = Licensing.Decode("P mdta2JaZxlCZ2ViZ 14ZU FptXGE.");
			tabPage5.UseVisualStyleBackColor = true;

			label13.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			label13.AutoSize = true;
			label13.ForeColor = SystemColors.GrayText;
			label13.Location = new Point(20, 150);
			label13.Name = Licensing.Decode("PGh dXj1oZj9uX GRua VBaa2diZ2Ar");
			label13.Size = new Size(197, 13);
			label13.TabIndex = 24;
			label13.Text = Licensing.Decode("W mdd GWFabB l sbWhpaV5 d GW 5sYmdgGWJtGV9oa xltYWJs GWxebGxiaGcn");
			label13.Visible = false;

			label12.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			label12.AutoSize = true;
			label12.ForeColor = SystemColors.GrayText;
			label12.Location = new Point(20, 133);
			label12.Name = Licensing.Decode("PGhdXj1oZj9uXGRuaVBaa2 diZ2Aq");
			label12.Size = new Size(563, 13);
			label12.TabIndex = 23;
			label12.Text = Licensing.Decode("R 2 htXj MZPmdta 2JaZxlCZ2 Vi Z14 ZUFptX G EZYVpsGV1ebV5cbV5dGVptG WVeWmxtGW1waBllaG dg GV 1e ZVpybBl wYV5nG WVoa GRiZ2AZb mkZX 2 5nXG1i a GcZYmdf aGtmWm1iaGcZb2JaGTxoXV5GaF1eZSU.");
			label12.Visible = false;

			label7.AutoSize = true;
			label7.Location = new Point(241, 92);
			label7.Name = Licensing.Decode("ZVpbXmUq KQ..");
			label7.Size = new Size(44, 13);
			label7.TabIndex = 22;
			label7.Text = Licensing.Decode("TmxeGWhua w..");

			linkLabel3.AutoSize = true;
			linkLabel3.BackColor = Color.Transparent;
			linkLabel3.LinkColor = Color.DodgerBlue;
			linkLabel3.Location = new Point(391, 92);
			linkLabel3.Margin = new Padding(0);
			linkLabel3.Name = Licensing.Decode("ZWJnZEVaW1 5lLA..");
			linkLabel3.Size = new Size(108, 13);
			linkLabel3.TabIndex = 21;
			linkLabel3.TabStop = true;
			linkLabel3.Text = Licensing.Decode("bG5 p aWhrbTleZ21rYl pn J1xoZg..");
			linkLabel3.LinkClicked += new LinkLabelLinkClickedEventHandler(OnEmailLinkClicked);

			label6.AutoSize = true;
			label6.Location = new Point(350, 92);
			label6.Name = Licensing.Decode("ZVpbXmUy");
			label6.Size = new Size(43, 13);
			label6.TabIndex = 20;
			label6.Text = Licensing.Decode("aGsZ XmZaYmU.");

			linkLabel2.AutoSize = true;
			linkLabel2.BackColor = Color.Transparent;
			linkLabel2.LinkColor = Color.DodgerBlue;
			linkLabel2.Location = new Point(284, 92);
			linkLabel2.Margin = new Padding(0);
			linkLabel2.Name = Licensing.Decode("ZWJnZEVaW 15lKw..");
			linkLabel2.Size = new Size(67, 13);
			linkLabel2.TabIndex = 19;
			linkLabel2.TabStop = true;
			linkLabel2.Text = Licensing.Decode("PGhn bV p cbR lfaGtm");
			linkLabel2.LinkClicked += new LinkLabelLinkClickedEventHandler(OnContactLinkClicked);

			label5.AutoSize = true;
			label5.Location = new Point(20, 92);
			label5.Name = Licensing.Decode("Z Vp bXmUx");
			label5.Size = new Size(220, 13);
			label5.TabIndex = 18;
			label5.Text = Licensing.Decode("SWt o W2VeZmw 4GUxu YGBe b G1iaGdsOBlJZV5 abF 4 ZYF5 tGWJ nGW1oblxhGg..");

			label4.AutoSize = true;
			label4.Location = new Point(19, 56);
			label4.Name = Licensing.Decode("ZVpbXmUw");
			label4.Size = new Size(261, 13);
			label4.TabIndex = 17;
			label4.Text = Licensing.Decode("TmxeGW1hXh lt W ltsGV pbaG9eGW1oGV x oZ19iY G5rXhk, Z21rYl pnG UJnZWJnXhlQWm1cYSc.");

			label1.AutoSize = true;
			label1.Font = new Font(Licensing.Decode("RmJca2hs aF9tGUxaZ2wZTF5rYl8."), 14f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			label1.Location = new Point(17, 14);
			label1.Name = Licensing.Decode("ZVpb XmUq");
			label1.Size = new Size(177, 24);
			label1.TabIndex = 0;
			label1.Text = Licensing.Decode("Pmdta2J aZ xlCZ2ViZ1 4ZUFptXGE.");

			tabPage2.Controls.Add(checkBox4);
			tabPage2.Controls.Add(label25);
			tabPage2.Controls.Add(numericUpDown2);
			tabPage2.Controls.Add(checkBox2);
			tabPage2.Controls.Add(checkBox3);
			tabPage2.Controls.Add(label22);
			tabPage2.Controls.Add(textBox5);
			tabPage2.Controls.Add(label23);
			tabPage2.Location = new Point(4, 22);
			tabPage2.Name = Licensing.Decode("b F 5tbWJnY GxNWls.");
			tabPage2.Padding = new Padding(3);
			tabPage2.Size = new Size(769, 366);
			tabPage2.TabIndex = 5;
			tabPage2.Text = Licensing.Decode("TF 5tbWJnYGw.");
			tabPage2.UseVisualStyleBackColor = true;

			checkBox4.AutoSize = true;
			checkBox4.Location = new Point(19, 102);
			checkBox4.Name = Licensing.Decode("Y WhvX mt JaGluaWw8YV5c ZDtocQ..");
			checkBox4.Size = new Size(464, 17);
			checkBox4.TabIndex = 9;
			checkBox4.Text = Licensing.Decode("TGFo cBlfbmVlJ m9aZW5e GWloaW5pbBlwY V 5 nGW Fob15 rYmdgGWhnGVoZb 1plbl4ZIVxlYlx kYmdgGVo Zb1 plb l4 ZWmVw Wn JsGWx haHBsGW1hXhlpaGluaSI.");
			checkBox4.UseVisualStyleBackColor = true;

			label25.AutoSize = true;
			label25.Location = new Point(304, 77);
			label25.Name = Licensing.Decode("ZVpbXmUrM A..");
			label25.Size = new Size(80, 13);
			label25.TabIndex = 8;
			label25.Text = Licensing.Decode("XV5c Y m ZaZRlp ZVpcXmwn");

			numericUpDown2.Location = new Point(250, 75);
			numericUpDown2.Maximum = new decimal(new int[] { 30, 0, 0, 0 });
			numericUpDown2.Name = Licensing.Decode("ZWJmYm 09XlxiZlplbE5pPWhwZw..");
			numericUpDown2.Size = new Size(51, 20);
			numericUpDown2.TabIndex = 7;
			numericUpDown2.Value = new decimal(new int[] { 4, 0, 0, 0 });

			checkBox2.AutoSize = true;
			checkBox2.Location = new Point(19, 76);
			checkBox2.Margin = new Padding(0, 3, 0, 3);
			checkBox2.Name = Licensing.Decode("ZWJ mY m 09Xlxi Zlplb DxhXlxkO2hx");
			checkBox2.Size = new Size(229, 17);
			checkBox2.TabIndex = 4;
			checkBox2.Text = Licensing.Decode("S2huZ 10ZX2V oWm1sGVp n XR ldaG5bZV5s GW1o GVoZ Zlpx YmZuZhloXzM.");
			checkBox2.UseVisualStyleBackColor = true;

			checkBox3.AutoSize = true;
			checkBox3.Location = new Point(19, 50);
			checkBox3.Name = Licensing.Decode("a 1pwSWh iZ21 ea2w8YV5 cZDtocQ..");
			checkBox3.Size = new Size(628, 17);
			checkBox3.TabIndex = 3;
			checkBox3.Text = Licensing.Decode("Qm cZP CQkJRl dYm xpZ V py GWtacBlpaGJnbV5rGW 9aZW5e bBlwY V5n GW1hXmt eIGwZ Z2gZW15tb V5rGVplbV 5rZ1ptYm9eGSFnbm Vl GWloYm dtX mtsGVprXhlaZXBacmwZXWJsaWVacl5dJRlr X mBa a11 l XmxsGWhfGW1hYmwZbF5tbWJnYCI.");
			checkBox3.UseVisualStyleBackColor = true;

			label22.AutoSize = true;
			label22.Location = new Point(210, 21);
			label22.Name = Licensing.Decode("ZVpbXmUrLQ..");
			label22.Size = new Size(113, 13);
			label22.TabIndex = 2;
			label22.Text = Licensing.Decode("XGFaa1 pcb V5rbBk hXV5fWm5lb RkrKSI.");

			textBox5.Location = new Point(150, 18);
			textBox5.Name = Licensing.Decode("cGJdbWFNXn FtO2hx");
			textBox5.Size = new Size(58, 20);
			textBox5.TabIndex = 1;
			textBox5.TextAlign = HorizontalAlignment.Right;

			label23.AutoSize = true;
			label23.Location = new Point(15, 21);
			label23.Name = Licensing.Decode("Z VpbXmUr LA..");
			label23.Size = new Size(132, 13);
			label23.TabIndex = 0;
			label23.Text = Licensing.Decode("R l pxYmZuZhlwYl1tYR loXxl a GW9 aZW5eMw..");

			tabPage1.Controls.Add(label24);
			tabPage1.Controls.Add(label21);
			tabPage1.Controls.Add(label20);
			tabPage1.Controls.Add(label17);
			tabPage1.Controls.Add(textBox4);
			tabPage1.Controls.Add(label15);
			tabPage1.Controls.Add(label16);
			tabPage1.Controls.Add(label2);
			tabPage1.Location = new Point(4, 22);
			tabPage1.Name = Licensing.Decode("aF t j X lxt T VpbSVpgXg..");
			tabPage1.Padding = new Padding(3);
			tabPage1.Size = new Size(769, 366);
			tabPage1.TabIndex = 1;
			tabPage1.Text = Licensing.Decode("SFtjXlxt GV1ibGllWnI.");
			tabPage1.UseVisualStyleBackColor = true;

			label24.AutoSize = true;
			label24.Location = new Point(47, 73);
			label24.Name = Licensing.Decode("ZVpb XmU rLg..");
			label24.Size = new Size(561, 13);
			label24.TabIndex = 8;
			label24.Text = Licensing.Decode("Umh uG VxaZxl lYmZ i bRl tYV4ZZ25mW15rGW hfGV1eX GJmWmUZa WVaXF5 sGW JnG V9laFp tbBlaZ 1 0 ZX WhuW2 VebDMZd GZeZ lteayUnK19 2GXBiZ WUZ ZWJmYm0ZbWFeGV1i bGllWnIZ bWgZKxldXlxiZlplGWllWlxebCc.");

			label21.AutoSize = true;
			label21.Location = new Point(22, 57);
			label21.Name = Licensing.Decode("ZV pb XmUrKw..");
			label21.Size = new Size(595, 13);
			label21.TabIndex = 7;
			label21.Text = Licensing.Decode("QWJn bTMZU mhuGV xaZxlubF4 ZT0wZXV 5bbmAZX2 hrZlptG WxpXlxiX2J ea2 wZY V5rXiUZX m A nGXRmXmZb Xm slXXYZbWgZXWJsaWVachliZ xldXlx iZ lplJR liYGdo a 2J nY BltY V4ZXV5 b bmBgXmsgbBlBXnEZbF5tbWJnYCc.");

			label20.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			label20.AutoSize = true;
			label20.Location = new Point(614, 100);
			label20.Name = Licensing.Decode("ZV pbXmUrKg..");
			label20.Size = new Size(149, 13);
			label20.TabIndex = 6;
			label20.Text = Licensing.Decode("HBk8aG ZmXmdtGWViZ15sGW V o aG QZ ZWJ k XhltYWJsJw..");

			label17.AutoSize = true;
			label17.Location = new Point(22, 41);
			label17.Name = Licensing.Decode("ZVpbXmUqMQ..");
			label17.Size = new Size(572, 13);
			label17.TabIndex = 4;
			label17.Text = Licensing.Decode("QW Jn bTMZT mx eGW1hXhlPTBlQW m1cYRlw Ym ddaHAZbWgZX2J n XRlob m0ZbWFeGW1yaV4ZJh lwY Vp tG X Jobh l tYWJn ZBli b Bl aGUs ,P E0lGW1h XhldXltuY GBe axlmYmBhbRltYWJnZBlibBlaGW1aYEs,PE0n");

			textBox4.AcceptsReturn = true;
			textBox4.AcceptsTab = true;
			textBox4.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			textBox4.Location = new Point(10, 120);
			textBox4.Multiline = true;
			textBox4.Name = Licensing.Decode("X 2hrZ lptbE1ecW07aHE.");
			textBox4.ScrollBars = ScrollBars.Both;
			textBox4.Size = new Size(753, 239);
			textBox4.TabIndex = 3;
			textBox4.WordWrap = false;
			textBox4.TextChanged += new EventHandler(OnScriptTypesResetIndent);

			label15.AutoSize = true;
			label15.Location = new Point(7, 100);
			label15.Name = Licensing.Decode("Z V p b XmUqMA..");
			label15.Size = new Size(446, 13);
			label15.TabIndex = 2;
			label15.Text = Licensing.Decode("PnFaZmllXjMZPEloYmdtGT VtWls 3G VV0d HE lXXYlGXRyJV12VXY ZbGF ocG wZP E lo YmdtGW JnbG1a Z1xe bBla bB l0KislGS wtdhkhWmVwWnJsGWJnGV1eXGJmWmUi");

			label16.AutoSize = true;
			label16.Location = new Point(7, 25);
			label16.Name = Licensing.Decode("ZVpbXmUq Lw..");
			label16.Size = new Size(735, 13);
			label16.TabIndex = 1;
			label16.Text = Licensing.Decode("bmxiZ2AZdGZe Zltea 3YZb WgZXWJsa WV achl aGWZeZ lt eaxlvWmtiWltlXhlv WmVuXi UZ WmddGSFoa W1iaGdaZ WVyIhlaZxl aZW1ea2dabWJvX hlfaGtmWm0ZX2hr GWloaW5pbC c ZGVJobhlcW mcZa15f XmsZbWgZ bWFeGWhbY15 cbR libWxe ZV8 ZbmxiZ2AZWmcZbmddXmtsXGhrXic.");

			label2.AutoSize = true;
			label2.Location = new Point(6, 9);
			label2.Name = Licensing.Decode("ZV pbXmUu");
			label2.Size = new Size(740, 13);
			label2.TabIndex = 0;
			label2.Text = Licensing.Decode("T WgZXWJ saWVa chl vW mVu XmwZX2hr GWJnbG1 aZ1xebBl oXxl aGW1 y aV4lG V1e X2JnXhlaG V1ibGll Wn IZa25l X hlbXmVocCc ZGU5sX hltcGg Za GsZbWFrXl4ZbVpbJmxeaVprWm1eXRl ca GVuZmdsMxltYV4 ZbXJpXhkhYmd cZW5dYmd g GVpnchlnWmZebGlaXF4iJRlaGV9oa2ZabQ..");

			tabPage4.Controls.Add(label18);
			tabPage4.Controls.Add(label11);
			tabPage4.Controls.Add(label14);
			tabPage4.Controls.Add(textBox3);
			tabPage4.Controls.Add(label3);
			tabPage4.Location = new Point(4, 22);
			tabPage4.Name = Licensing.Decode("W l xcXmxs aG t N WltJWmBe");
			tabPage4.Padding = new Padding(3);
			tabPage4.Size = new Size(769, 366);
			tabPage4.TabIndex = 2;
			tabPage4.Text = Licensing.Decode("O lxcXmxsa Gs ZZl5 tYWhdbA..");
			tabPage4.UseVisualStyleBackColor = true;

			label18.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			label18.AutoSize = true;
			label18.Location = new Point(614, 49);
			label18.Name = Licensing.Decode("ZVpbXm UqMg..");
			label18.Size = new Size(149, 13);
			label18.TabIndex = 5;
			label18.Text = Licensing.Decode("HBk8aGZmXmdtGWV iZ15 sGWVoaGQZ ZWJkXhl tYWJsJw..");

			label11.AutoSize = true;
			label11.Location = new Point(7, 49);
			label11.Name = Licensing.Decode("ZV pbXmUq Lg..");
			label11.Size = new Size(222, 13);
			label11.TabIndex = 4;
			label11.Text = Licensing.Decode("PnFaZmllXjMZPEteXG0ZNW1aWzcZUGJ dbWEZNW1aW zcZdGtiYGFtJmVeX212");

			label14.AutoSize = true;
			label14.Location = new Point(7, 25);
			label14.Name = Licensing.Decode("Z VpbXmUqLQ..");
			label14.Size = new Size(536, 13);
			label14.TabIndex = 3;
			label14.Text = Licensing.Decode("IWJn XGVuXWJnYBla Z3 IZ Z1pmXmx pW lx eIiUZb WFeGVpcXF5sbGhr GWdaZl4 lGVpnXRlaZ x lIW2NeXG0ZPWJsaWVachlec WlrXmxsYmh nGSFs Xl4ZbWFeGRt IW 2Ne XG0ZXWJsaWVachsZbVpbIic.");

			textBox3.AcceptsReturn = true;
			textBox3.AcceptsTab = true;
			textBox3.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			textBox3.Location = new Point(10, 67);
			textBox3.Multiline = true;
			textBox3.Name = Licensing.Decode("Wl xcX mx saGtNXnFtO2hx");
			textBox3.ScrollBars = ScrollBars.Vertical;
			textBox3.Size = new Size(753, 292);
			textBox3.TabIndex = 2;
			textBox3.TextChanged += new EventHandler(OnSchemeResetIndent);

			label3.AutoSize = true;
			label3.Location = new Point(6, 9);
			label3.Name = Licensing.Decode("ZVpbXmUv");
			label3.Size = new Size(708, 13);
			label3.TabIndex = 1;
			label3.Text = Licensing.Decode("T WgZXWJsaWVachlaGW9aZ W5eGV9oaxl aZxlaXFxebGxoa xlmXm1 haF0 ZXFplZSUZ ZWJkXhl oW2MnZ1p m X iEi GWhrG WkmN2 ohI iUZbF5tGW5pG VoZa25 l XhlbXmVocC cZGU5s XhltYWteXhltWl smbF5p WmtabV5dGVxoZW5m Z 2 wzGW1hXhltcmleGWhfGW1hXhloW2NeXG0.");

			tabPage3.Controls.Add(label19);
			tabPage3.Controls.Add(textBox2);
			tabPage3.Controls.Add(label10);
			tabPage3.Controls.Add(label8);
			tabPage3.Controls.Add(label9);
			tabPage3.Location = new Point(4, 22);
			tabPage3.Name = Licensing.Decode("aWte aW toXF5s bGhrTV pbSVpgXg..");
			tabPage3.Padding = new Padding(3);
			tabPage3.Size = new Size(769, 366);
			tabPage3.TabIndex = 4;
			tabPage3.Text = Licensing.Decode("PCg8JCQZSWteaWtoXF5s bGhr");
			tabPage3.UseVisualStyleBackColor = true;

			label19.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			label19.AutoSize = true;
			label19.Location = new Point(614, 49);
			label19.Name = Licensing.Decode("Z VpbXm UrKQ..");
			label19.Size = new Size(149, 13);
			label19.TabIndex = 6;
			label19.Text = Licensing.Decode("H Bk8aG ZmXmd t G WViZ 15sG WVoaGQZZ WJkX hltYWJsJw..");

			textBox2.AcceptsReturn = true;
			textBox2.AcceptsTab = true;
			textBox2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			textBox2.Location = new Point(10, 67);
			textBox2.Multiline = true;
			textBox2.Name = Licensing.Decode("a Wt eaWtoXF 5sb Gh r TV 5xbTtocQ..");
			textBox2.ScrollBars = ScrollBars.Vertical;
			textBox2.Size = new Size(753, 293);
			textBox2.TabIndex = 3;
			textBox2.TextChanged += new EventHandler(OnTableResetIndent);

			label10.AutoSize = true;
			label10.Location = new Point(7, 49);
			label10.Name = Licensing.Decode("ZVp bXm UqLA..");
			label10.Size = new Size(194, 13);
			label10.TabIndex = 2;
			label10.Text = Licensing.Decode("NW xob mt cXhlt X n FtNxk1bVpbNxk1a15pZV p cXmZ e Z20ZbV5xbTc.");

			label8.AutoSize = true;
			label8.Location = new Point(7, 25);
			label8.Name = Licensing.Decode("ZVpbXmUq Kw..");
			label8.Size = new Size(544, 13);
			label8.TabIndex = 1;
			label8.Text = Licensing.Decode("TmxeG W1 w a BltWl sZbF5pWm ta b V5dG Vx oZW5mZ2wlG W1 hXh ll Xl9tJmFaZ10 Zb GJdXhlgXm1s GW te aWVa XF5d GVtyGW1hXh lrY mB hbSZhWmdd G Wx iXV4ZcG FeZxlpWmtsYmdgGTwoPCQkGVxoXV4n");

			label9.AutoSize = true;
			label9.Location = new Point(6, 9);
			label9.Name = Licensing.Decode("ZVpbX mUq Kg..");
			label9.Size = new Size(628, 13);
			label9.TabIndex = 0;
			label9.Text = Licensing.Decode("Q l8Z cmhua xk8KDwkJBlcaF1eGW5sXmwZHF1eX2JnXmw Z bWFabR lca Gdfb mxe GW1hXhk ,Z21r YlpnGUJ nZ WJnXhlQWm 1 cYRl pWmts XmslGXJ o bhlc W mcZbF5tGW5p GWxob mtcXhl caF 1 eGWteaWVaXF5mXmdtGWtuZV5sGWFea14n");

			tabPage6.Controls.Add(textBox1);
			tabPage6.Location = new Point(4, 22);
			tabPage6.Name = Licensing.Decode("ZWhgTVpbSVpgX g..");
			tabPage6.Padding = new Padding(3);
			tabPage6.Size = new Size(769, 366);
			tabPage6.TabIndex = 3;
			tabPage6.Text = Licensing.Decode("PV5bbmA Z ZWhg");
			tabPage6.UseVisualStyleBackColor = true;

			textBox1.BorderStyle = BorderStyle.None;
			textBox1.Dock = DockStyle.Fill;
			textBox1.Font = new Font(Licensing.Decode("PG hnbGhlWmw."), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			textBox1.Location = new Point(3, 3);
			textBox1.Margin = new Padding(0);
			textBox1.Multiline = true;
			textBox1.Name = Licensing.Decode("ZWhgTV5xbTtocQ..");
			textBox1.ScrollBars = ScrollBars.Both;
			textBox1.Size = new Size(763, 360);
			textBox1.TabIndex = 0;
			textBox1.WordWrap = false;

			linkLabel1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			linkLabel1.AutoSize = true;
			linkLabel1.BackColor = Color.Transparent;
			linkLabel1.LinkColor = Color.DodgerBlue;
			linkLabel1.Location = new Point(11, 447);
			linkLabel1.Name = Licensing.Decode("X mdta2JaZ 2Vi Z2RFWl teZQ..");
			linkLabel1.Size = new Size(62, 13);
			linkLabel1.TabIndex = 21;
			linkLabel1.TabStop = true;
			linkLabel1.Text = Licensing.Decode("Xmdta 2Ja Zy dcaGY.");
			linkLabel1.LinkClicked += new LinkLabelLinkClickedEventHandler(OnWebsiteLinkClicked);

			button4.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			button4.AutoSize = true;
			button4.BackColor = SystemColors.ButtonFace;
			button4.FlatAppearance.BorderColor = SystemColors.ControlDark;
			button4.FlatAppearance.BorderSize = 0;
			button4.FlatStyle = FlatStyle.Flat;
			button4.Image = IxreLix.Properties.Resources.script;
			button4.ImageAlign = ContentAlignment.MiddleLeft;
			button4.Location = new Point(100, 440);
			button4.Name = Licensing.Decode("Wl tob m07b m1taGc.");
			button4.Padding = new Padding(2);
			button4.Size = new Size(79, 27);
			button4.TabIndex = 22;
			button4.Text = Licensing.Decode("Oh9baG5 tJycn");
			button4.TextAlign = ContentAlignment.MiddleRight;
			button4.UseVisualStyleBackColor = false;
			button4.Click += new EventHandler(OnScripts);

			pictureBox1.BackColor = Color.Transparent;
			pictureBox1.Image = (Image)resources.GetObject(Licensing.Decode("aWJ cbW5rX jtocSonQmZaYF4."));
			pictureBox1.Location = new Point(16, 17);
			pictureBox1.Name = Licensing.Decode("a W JcbW5rXjt ocSo.");
			pictureBox1.Size = new Size(59, 50);
			pictureBox1.TabIndex = 23;
			pictureBox1.TabStop = false;

			button1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			button1.AutoSize = true;
			button1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			button1.BackColor = SystemColors.ButtonFace;
			button1.FlatAppearance.BorderColor = SystemColors.ControlDark;
			button1.FlatAppearance.BorderSize = 0;
			button1.FlatStyle = FlatStyle.Flat;
			button1.Image = IxreLix.Properties.Resources.key;
			button1.ImageAlign = ContentAlignment.MiddleLeft;
			button1.Location = new Point(190, 440);
			button1.Name = Licensing.Decode("Z WJ cXmd sX jtub W1oZw..");
			button1.Padding = new Padding(2);
			button1.Size = new Size(222, 27);
			button1.TabIndex = 24;
			button1.Text = Licensing.Decode("GU 1r YlplGWViXF5nbF4ZIV xlYl x kG W1oGV 5 nbV5 rGWViXF 5nbF4ZZF5yIg..");
			button1.TextAlign = ContentAlignment.MiddleLeft;
			button1.TextImageRelation = TextImageRelation.ImageBeforeText;
			button1.UseMnemonic = false;
			button1.UseVisualStyleBackColor = false;
			button1.Click += new EventHandler(OnLicense);

			button5.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			button5.Location = new Point(688, 442);
			button5.Name = Licensing.Decode("W mlpZXI6Z108ZW hs XjtubW1oZw..");
			button5.Size = new Size(108, 23);
			button5.TabIndex = 18;
			button5.Text = Licensing.Decode("Omlp ZXI ZWmd dGTxlH2hsXg..");
			button5.UseVisualStyleBackColor = true;
			button5.Click += new EventHandler(OnOK);

			AcceptButton = button3;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = SystemColors.Window;
			CancelButton = button2;
			ClientSize = new Size(889, 477);
			Controls.Add(button5);
			Controls.Add(button1);
			Controls.Add(pictureBox1);
			Controls.Add(button4);
			Controls.Add(linkLabel1);
			Controls.Add(tabControl1);
			Controls.Add(button3);
			Controls.Add(button2);
			Controls.Add(checkBox1);
			Icon = (Icon)resources.GetObject(Licensing.Decode("HW1 hYmwnQ lxoZw.."));
			MinimumSize = new Size(905, 450);
			Name = Licensing.Decode("PGhnX2JgP2hrZg..");
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = Licensing.Decode("Pmdta2Ja ZxlCZ2V iZ14ZUFptXGE.");
			FormClosed += new FormClosedEventHandler(OnFormClosed);
			Paint += new PaintEventHandler(OnFormPaint);

			tabControl1.ResumeLayout(false);
			tabPage5.ResumeLayout(false);
			tabPage5.PerformLayout();
			tabPage2.ResumeLayout(false);
			tabPage2.PerformLayout();
			((ISupportInitialize)numericUpDown2).EndInit();
			tabPage1.ResumeLayout(false);
			tabPage1.PerformLayout();
			tabPage4.ResumeLayout(false);
			tabPage4.PerformLayout();
			tabPage3.ResumeLayout(false);
			tabPage3.PerformLayout();
			tabPage6.ResumeLayout(false);
			tabPage6.PerformLayout();
			((ISupportInitialize)pictureBox1).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
