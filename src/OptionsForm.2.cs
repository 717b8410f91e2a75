/*
 * A settings dialog that fills its controls from Settings, lets the user edit them across tabs,
 * and writes them back. ShowOptions keeps one modeless instance in a static field, which
 * OnFormClosed clears. The constructor turns each stored row list into one line of text per row.
 * OnApplyClick parses those lines back with ParseRows and checks the width, and only then assigns
 * to Settings and calls Save; OnOkClick closes the dialog only if that succeeded. SetTabStops
 * realigns the columns of the three rule text boxes after every edit.
 */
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
		/// <summary>
		/// The open dialog, or null when none is shown.
		/// </summary>
		private static OptionsForm instance = null;

		/// <summary>
		/// Disposed in Dispose when disposing is true and it is not null.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private CheckBox enabledCheckBox;
		private Button cancelButton;
		private Button applyButton;
		private TabControl tabControl;
		private TabPage generalTabPage;
		private Label titleLabel;
		private TabPage formatsTabPage;
		private TabPage accessorsTabPage;
		private Label formatsIntroLabel;
		private Label accessorsIntroLabel;
		private TabPage logTabPage;
		private TextBox logTextBox;
		private LinkLabel websiteLinkLabel;
		private Button scriptButton;
		private Label descriptionLabel;
		private PictureBox logoPictureBox;
		private LinkLabel helpLinkLabel;
		private Label linkPrefixLabel;
		private LinkLabel contactLinkLabel;
		private Label linkJoinLabel;
		private Label linkSeparatorLabel;
		private TabPage substitutionsTabPage;
		private Label substitutionsDescriptionLabel;
		private Label substitutionsIntroLabel;
		private TextBox substitutionsTextBox;
		private Label substitutionsFormatLabel;
		private Label accessorsFormatLabel;
		private Label accessorsDescriptionLabel;
		private TextBox accessorsTextBox;
		private TextBox formatsTextBox;
		private Label formatsFormatLabel;
		private Label formatsDescriptionLabel;
		private Label formatsDetailLabel;
		private Label accessorsHintLabel;
		private Label substitutionsHintLabel;
		private Label formatsHintLabel;
		private Label secondNoticeLabel;
		private Label firstNoticeLabel;
		private Label formatsExampleLabel;
		private TabPage settingsTabPage;
		private Label maxWidthUnitsLabel;
		private TextBox maxWidthTextBox;
		private Label maxWidthLabel;
		private CheckBox showRawPointersCheckBox;
		private Label formatsNoteLabel;
		private Label decimalsUnitsLabel;
		private NumericUpDown decimalsUpDown;
		private CheckBox limitDecimalsCheckBox;
		private CheckBox hoverPopupsCheckBox;
		private Button licenseButton;
		private Button okButton;

		/// <summary>
		/// Each link handler passes the operation and target as Licensing.Decode results, with
		/// empty parameters and directory.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("shell32.dll", EntryPoint = "ShellExecuteA")]
		public static extern IntPtr ShellExecuteA(IntPtr hwnd, string operation, string file, string parameters, string directory, int showCmd);

		/// <summary>
		/// Only one dialog exists at a time; a second menu click brings the open one forward.
		/// OnFormClosed clears instance so the next click builds a new dialog.
		/// </summary>
		public static void ShowOptions() {
			if (instance == null) {
				instance = new OptionsForm();
				Utils.ShowModeless(instance);
			} else {
				instance.BringToFront();
				instance.Focus();
			}
		}

		public OptionsForm() {
			InitializeComponent();

			// Settings.Load runs before any control is filled. decimalsUpDown gets a Maximum of 30
			// in InitializeComponent and keeps the default Minimum of 0, so a LimitDecimalsTo
			// outside 0..30 makes the Value assignment throw.
			Settings.Load();
			enabledCheckBox.Checked = Settings.IsEnabled;
			maxWidthTextBox.Text = string.Format(Licensing.Decode("dCl2"), Settings.MaxWidth);
			showRawPointersCheckBox.Checked = Settings.ShowRawPointers;
			limitDecimalsCheckBox.Checked = Settings.LimitDecimals;
			decimalsUpDown.Value = Settings.LimitDecimalsTo;
			hoverPopupsCheckBox.Checked = Settings.HoverPopups;
			logTextBox.Text = DebugLog.GetAll();
			licenseButton.Text = Licensing.Decode("GQ..") + Settings.LicenseStatus;

			// These labels show only when PendingPinnedPopups is 2 or more.
			firstNoticeLabel.Visible = secondNoticeLabel.Visible = Settings.PendingPinnedPopups >= 2;

			// Adds a command's keyboard shortcut to the enabled checkbox label. It adds nothing if
			// the lookup throws, the command has no bindings, or the key part is empty.
			var shortcutText = "";
			var commands = (EnvDTE80.Commands2)Utils.GetDte().Commands;
			EnvDTE.Command command = null;
			try {
				command = commands.Item(Licensing.Decode("TWhoZWwnPmdta2JaZ0JnZ WJnXl Bab Vx h TW hg Y G VePWJsaWVacg.."), 0);
			} catch (Exception) { }
			if (command != null) {
				object[] bindings = (object[])command.Bindings;
				if (bindings != null && bindings.Length > 0) {
					// Of several bindings the shortest string wins. A later one replaces it only
					// if strictly shorter, so ties keep the earlier one.
					string shortestBinding = bindings[0].ToString();
					for (int i = 1; i < bindings.Length; ++i) {
						if (bindings[i].ToString().Length < shortestBinding.Length)
							shortestBinding = bindings[i].ToString();
					}
					// Both array entries are ':', so this splits on every colon and keeps the last
					// piece. For example, "A::Ctrl+K" gives "A", "", "Ctrl+K", so keys is
					// "Ctrl+K".
					string[] parts = shortestBinding.Split(new char[] { ':', ':' });
					string keys = parts[parts.Length - 1];
					if (keys.Length > 0) {
						shortcutText = Licensing.Decode("GS FB Ym0Z") + keys + Licensing.Decode("GWJ nGW1hXhleXW Jt aG sZbWgZbWhgYGVeGW1hYmwi");
					}
				}
			}
			enabledCheckBox.Text += shortcutText;

			// Each row is joined back into one line of text, which OnApplyClick parses again with
			// ParseRows.
			var sb = new StringBuilder();
			foreach (var row in Settings.Substitutions) {
				var line = string.Join(Licensing.Decode("A g.."), row) + Licensing.Decode("BgM.");
				sb.Append(line);
			}
			substitutionsTextBox.Text = sb.ToString();
			// Clearing between boxes keeps each box to its own rows.
			sb.Clear();
			foreach (var row in Settings.Accessors) {
				var line = string.Join(Licensing.Decode("Ag.."), row) + Licensing.Decode("BgM.");
				sb.Append(line);
			}
			accessorsTextBox.Text = sb.ToString();
			sb.Clear();
			foreach (var row in Settings.Formats) {
				var line = string.Join(Licensing.Decode("A g.."), row) + Licensing.Decode("BgM.");
				sb.Append(line);
			}
			formatsTextBox.Text = sb.ToString();

			UserSettings.SaveDefaultsIfNecessary(false, true);
		}

		// Whether the last OnApplyClick found every value valid and applied them.
		bool applied;

		/// <summary>
		/// applied is reset first so OnOkClick never acts on an earlier click. All three boxes are
		/// parsed and the width is checked before Settings is touched, so any refusal leaves the
		/// stored settings unchanged. Substitutions need exactly 2 columns, accessors exactly 3,
		/// and formats 2 or 3.
		/// </summary>
		void OnApplyClick(object sender, EventArgs ev) {
			applied = false;
			var substitutions = ParseRows(substitutionsTextBox, 2, 0, substitutionsTabPage);
			if (substitutions == null)
				return;
			var accessors = ParseRows(accessorsTextBox, 3, 0, accessorsTabPage);
			if (accessors == null)
				return;
			var formats = ParseRows(formatsTextBox, 2, 1, formatsTabPage);
			if (formats == null)
				return;

			int maxWidth;
			// Text that is not a number switches to the settings tab, shows an error and focuses
			// the box.
			if (!int.TryParse(maxWidthTextBox.Text, out maxWidth)) {
				tabControl.SelectedTab = settingsTabPage;
				Utils.ShowError(Licensing.Decode("TWFe GWZacWJmbm YZ c GJdbWEZZ1 5eXWwZbWgZW 14ZWhlnbmZbXmsn"));
				maxWidthTextBox.Focus();
				return;
			}
			// Widths below 8 are rejected.
			if (maxWidth < 8) {
				tabControl.SelectedTab = settingsTabPage;
				Utils.ShowError(Licensing.Decode("TWFe G WZacWJmb mYZcGJdbWEZZ15e XWwZb WgZW14 ZW m 0ZZ V5abG0ZMSc."));
				maxWidthTextBox.Focus();
				return;
			}

			// The dialog values are assigned over freshly loaded settings, so values this dialog
			// does not edit keep their loaded state when Save writes.
			Settings.Load();
			UserSettings.SaveDefaultsIfNecessary(false, true);

			Settings.MaxWidth = maxWidth;
			Settings.ShowRawPointers = showRawPointersCheckBox.Checked;
			Settings.LimitDecimals = limitDecimalsCheckBox.Checked;
			Settings.LimitDecimalsTo = (int)decimalsUpDown.Value;
			Settings.HoverPopups = hoverPopupsCheckBox.Checked;

			Settings.SetEnabled(enabledCheckBox.Checked);
			Settings.SetSubstitutions(substitutions);
			Settings.SetAccessors(accessors);
			Settings.SetFormats(formats);

			Settings.Save();
			applied = true;
		}

		void OnCancelClick(object sender, EventArgs ev) {
			Close();
		}

		/// <summary>
		/// Runs the same validation and save as the Apply button.
		/// </summary>
		void OnOkClick(object sender, EventArgs e) {
			OnApplyClick(sender, e);
			// A refused value keeps the dialog open with the user's edits.
			if (applied)
				Close();
		}

		void OnFormClosed(object sender, FormClosedEventArgs e) {
			instance = null;
		}

		/// <summary>
		/// Returns one row per line, or null after showing an error on the given tab. The whole
		/// text is trimmed before splitting, so leading and trailing blank lines are dropped.
		/// </summary>
		List<List<string>> ParseRows(TextBox textBox, int numColumns, int optionalColumns, TabPage errorTab) {
			// Empty text trims to "", and splitting that gives one empty string. An empty box
			// therefore yields a list holding one empty row, not an empty list.
			var lines = textBox.Text.Replace(Licensing.Decode("B g.."), "").Trim().Split(new char[] { '\n' });
			var rows = new List<List<string>>();
			int lineNum = 1;
			foreach (var line in lines) {
				var trimmed = line.Trim(new char[] { ' ', '\r' });
				// Blank lines still add an empty row. A line starting with the Licensing.Decode
				// prefix is kept untrimmed as a one-column row and skips the column check.
				if (trimmed == "")
					rows.Add(new List<string>());
				else if (trimmed.StartsWith(Licensing.Decode("H A..")))
					rows.Add(new List<string>(new string[] { line }));
				else {
					var cols = trimmed.Split(new char[] { '\t' });
					// With numColumns 2 and optionalColumns 1, lines of 2 or 3 tab-separated
					// fields pass and a 4-field line fails. The message reports the line number
					// and found count.
					if (cols.Length < numColumns || cols.Length > numColumns + optionalColumns) {
						tabControl.SelectedTab = errorTab;
						Utils.ShowError(string.Format(Licensing.Decode("TWF eGV5n bW tyGWhn GWViZ1 4ZdCl2GWFabBl 0KnYZXGhlb mZndCt2GSYZY m0 ZbGFo b mVdGWFab 14ZdCx2dC12Jw.."), lineNum, cols.Length, cols.Length == 1 ? "" : Licensing.Decode("bA.."), numColumns, optionalColumns == 0 ? "" : string.Format(Licensing.Decode("GW hr GXQpdg.."), (numColumns + optionalColumns))));
						return null;
					} else
						rows.Add(new List<string>(cols));
				}
				// Counting from the first non-blank line, blank lines included, keeps the reported
				// number matching the line's position in the trimmed text.
				++lineNum;
			}
			return rows;
		}

		void OnScriptClick(object sender, EventArgs e) {
			Utils.ShowDialog(new ScriptForm());
		}

		void OnWebsiteLinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			ShellExecuteA(IntPtr.Zero, Licensing.Decode("aG leZw.."), (Licensing.Decode("YW 1taTMoKF5nbWt iWm c nXGhmKA..")), "", "", 4);
		}

		void OnWebsiteClick(object sender, EventArgs e) {
			// Makes the same call as OnWebsiteLinkClicked, but handles a plain Click event.
			ShellExecuteA(IntPtr.Zero, Licensing.Decode("a G l eZw.."), (Licensing.Decode("YW 1taTMoKF5nbWtiWmcnXGh mKA..")), "", "", 4);
		}

		void OnFormPaint(object sender, PaintEventArgs e) {
			Utils.PaintBackground(sender, e);
		}

		void OnHelpLinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			ShellExecuteA(IntPtr.Zero, Licensing.Decode("aGleZw.."), (Licensing.Decode("YW1taTMoKF5nbWtiWm cnX GhmKFxoZ21a XG0 nY W1mZQ..")), "", "", 4);
		}

		void OnContactLinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			ShellExecuteA(IntPtr.Zero, Licensing.Decode("aGleZw.."), (Licensing.Decode("Z lpiZW1oM2xuaWloa205 Xm dt a2 J aZydcaGY.")), "", "", 4);
		}

		/// <summary>
		/// Each box recomputes its own tab stops whenever its text changes.
		/// </summary>
		void OnSubstitutionsTextChanged(object sender, EventArgs e) {
			SetTabStops(substitutionsTextBox);
		}
		void OnAccessorsTextChanged(object sender, EventArgs e) {
			SetTabStops(accessorsTextBox);
		}
		void OnFormatsTextChanged(object sender, EventArgs e) {
			SetTabStops(formatsTextBox);
		}

		/// <summary>
		/// Measures the first three tab-separated fields of every line and sets stops so each
		/// column fits its widest entry, with 20 as the minimum per column.
		/// </summary>
		void SetTabStops(TextBox textBox) {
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
			// The widths are scaled to seven tenths, then made cumulative. For example, widths
			// 100, 50 and 30 become 70, 35 and 21, then stops at 70, 105 and 126.
			for (int i = 0; i < 3; ++i)
				tabStops[i] = tabStops[i] * 7 / 10;
			for (int i = 1; i < 3; ++i)
				tabStops[i] += tabStops[i - 1];
			// 0xCB is EM_SETTABSTOPS; it sends all three cumulative stops to the box.
			Utils.SendMessage(textBox.Handle, (uint)0xCB, (IntPtr)3, tabStops);
		}

		/// <summary>
		/// Ctrl+A selects the whole log only while logTextBox has focus. ModifierKeys must be
		/// exactly Control, so Ctrl+Shift+A falls through, as do all other keys.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
			var keyCode = (Keys)(msg.WParam.ToInt32() & Convert.ToInt32(Keys.KeyCode));
			if (msg.Msg == 0x100/*WM_KEYDOWN*/ && keyCode == Keys.A && ModifierKeys == Keys.Control) {
				if (logTextBox.Focused) {
					logTextBox.SelectAll();
					return true;
				}
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// The button text is rebuilt after the call returns, so a changed Settings.LicenseStatus
		/// shows on the button.
		/// </summary>
		void OnLicenseClick(object sender, EventArgs e) {
			Utils.ShowDialog(new FormatEditorForm());
			licenseButton.Text = Licensing.Decode("GQ..") + Settings.LicenseStatus;
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds and places every control and wires all event handlers, including OnFormClosed,
		/// which resets the single instance. Enter triggers applyButton and so applies without
		/// closing, while Escape triggers cancelButton. Layout is suspended while controls are
		/// added and resumed at the end.
		/// </summary>
		private void InitializeComponent() {
			var resources = new ComponentResourceManager(typeof(OptionsForm));
			enabledCheckBox = new CheckBox();
			cancelButton = new Button();
			applyButton = new Button();
			tabControl = new TabControl();
			generalTabPage = new TabPage();
			secondNoticeLabel = new Label();
			firstNoticeLabel = new Label();
			linkSeparatorLabel = new Label();
			contactLinkLabel = new LinkLabel();
			linkJoinLabel = new Label();
			helpLinkLabel = new LinkLabel();
			linkPrefixLabel = new Label();
			descriptionLabel = new Label();
			titleLabel = new Label();
			settingsTabPage = new TabPage();
			hoverPopupsCheckBox = new CheckBox();
			decimalsUnitsLabel = new Label();
			decimalsUpDown = new NumericUpDown();
			limitDecimalsCheckBox = new CheckBox();
			showRawPointersCheckBox = new CheckBox();
			maxWidthUnitsLabel = new Label();
			maxWidthTextBox = new TextBox();
			maxWidthLabel = new Label();
			formatsTabPage = new TabPage();
			formatsNoteLabel = new Label();
			formatsExampleLabel = new Label();
			formatsHintLabel = new Label();
			formatsDetailLabel = new Label();
			formatsTextBox = new TextBox();
			formatsFormatLabel = new Label();
			formatsDescriptionLabel = new Label();
			formatsIntroLabel = new Label();
			accessorsTabPage = new TabPage();
			accessorsHintLabel = new Label();
			accessorsFormatLabel = new Label();
			accessorsDescriptionLabel = new Label();
			accessorsTextBox = new TextBox();
			accessorsIntroLabel = new Label();
			substitutionsTabPage = new TabPage();
			substitutionsHintLabel = new Label();
			substitutionsTextBox = new TextBox();
			substitutionsFormatLabel = new Label();
			substitutionsDescriptionLabel = new Label();
			substitutionsIntroLabel = new Label();
			logTabPage = new TabPage();
			logTextBox = new TextBox();
			websiteLinkLabel = new LinkLabel();
			scriptButton = new Button();
			logoPictureBox = new PictureBox();
			licenseButton = new Button();
			okButton = new Button();
			tabControl.SuspendLayout();
			generalTabPage.SuspendLayout();
			settingsTabPage.SuspendLayout();
			((ISupportInitialize)decimalsUpDown).BeginInit();
			formatsTabPage.SuspendLayout();
			accessorsTabPage.SuspendLayout();
			substitutionsTabPage.SuspendLayout();
			logTabPage.SuspendLayout();
			((ISupportInitialize)logoPictureBox).BeginInit();
			SuspendLayout();

			enabledCheckBox.AutoSize = true;
			enabledCheckBox.BackColor = Color.Transparent;
			enabledCheckBox.Location = new Point(100, 16);
			enabledCheckBox.Name = Licensing.Decode("XmdaW2VePGFeXGQ7 aHE.");
			enabledCheckBox.Size = new Size(433, 17);
			enabledCheckBox.TabIndex = 16;
			enabledCheckBox.Text = Licensing.Decode("Hz5nWltlXhk,Z21rYlpnGUJnZWJn Xh lQW m1cYScZGU9a ZW5ebBlwYm Vl GVppaV 5aax lwYV5 n G XJob iBr Xhlsb Whpa V5d GWJnGW1hXhldXltuYGBeayc.");
			enabledCheckBox.UseVisualStyleBackColor = false;

			cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(802, 442);
			cancelButton.Name = Licensing.Decode("XF pnXF5lO25tbWhn");
			cancelButton.Size = new Size(75, 23);
			cancelButton.TabIndex = 19;
			cancelButton.Text = Licensing.Decode("H zx aZ1xeZQ..");
			cancelButton.UseVisualStyleBackColor = true;
			cancelButton.Click += new EventHandler(OnCancelClick);

			applyButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			applyButton.Location = new Point(607, 442);
			applyButton.Name = Licensing.Decode("aGQ7bm1taGc.");
			applyButton.Size = new Size(75, 23);
			applyButton.TabIndex = 17;
			applyButton.Text = Licensing.Decode("H zppaWVy");
			applyButton.UseVisualStyleBackColor = true;
			applyButton.Click += new EventHandler(OnApplyClick);

			tabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			tabControl.Controls.Add(generalTabPage);
			tabControl.Controls.Add(settingsTabPage);
			tabControl.Controls.Add(formatsTabPage);
			tabControl.Controls.Add(accessorsTabPage);
			tabControl.Controls.Add(substitutionsTabPage);
			tabControl.Controls.Add(logTabPage);
			tabControl.Location = new Point(100, 41);
			tabControl.Name = Licensing.Decode("ZlpiZ01 a WzxoZ21raGU.");
			tabControl.SelectedIndex = 0;
			tabControl.Size = new Size(777, 392);
			tabControl.TabIndex = 20;

			generalTabPage.Controls.Add(secondNoticeLabel);
			generalTabPage.Controls.Add(firstNoticeLabel);
			generalTabPage.Controls.Add(linkSeparatorLabel);
			generalTabPage.Controls.Add(contactLinkLabel);
			generalTabPage.Controls.Add(linkJoinLabel);
			generalTabPage.Controls.Add(helpLinkLabel);
			generalTabPage.Controls.Add(linkPrefixLabel);
			generalTabPage.Controls.Add(descriptionLabel);
			generalTabPage.Controls.Add(titleLabel);
			generalTabPage.Location = new Point(4, 22);
			generalTabPage.Name = Licensing.Decode("ZlpiZ01aW0 laYF4.");
			generalTabPage.Padding = new Padding(3);
			generalTabPage.Size = new Size(769, 366);
			generalTabPage.TabIndex = 0;
			generalTabPage.Text = Licensing.Decode("P mdta2JaZxlCZ2ViZ 14ZU FptXGE.");
			generalTabPage.UseVisualStyleBackColor = true;

			secondNoticeLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			secondNoticeLabel.AutoSize = true;
			secondNoticeLabel.ForeColor = SystemColors.GrayText;
			secondNoticeLabel.Location = new Point(20, 150);
			secondNoticeLabel.Name = Licensing.Decode("PGh dXj1oZj9uX GRua VBaa2diZ2Ar");
			secondNoticeLabel.Size = new Size(197, 13);
			secondNoticeLabel.TabIndex = 24;
			secondNoticeLabel.Text = Licensing.Decode("W mdd GWFabB l sbWhpaV5 d GW 5sYmdgGWJtGV9oa xltYWJs GWxebGxiaGcn");
			secondNoticeLabel.Visible = false;

			firstNoticeLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			firstNoticeLabel.AutoSize = true;
			firstNoticeLabel.ForeColor = SystemColors.GrayText;
			firstNoticeLabel.Location = new Point(20, 133);
			firstNoticeLabel.Name = Licensing.Decode("PGhdXj1oZj9uXGRuaVBaa2 diZ2Aq");
			firstNoticeLabel.Size = new Size(563, 13);
			firstNoticeLabel.TabIndex = 23;
			firstNoticeLabel.Text = Licensing.Decode("R 2 htXj MZPmdta 2JaZxlCZ2 Vi Z14 ZUFptX G EZYVpsGV1ebV5cbV5dGVptG WVeWmxtGW1waBllaG dg GV 1e ZVpybBl wYV5nG WVoa GRiZ2AZb mkZX 2 5nXG1i a GcZYmdf aGtmWm1iaGcZb2JaGTxoXV5GaF1eZSU.");
			firstNoticeLabel.Visible = false;

			linkSeparatorLabel.AutoSize = true;
			linkSeparatorLabel.Location = new Point(241, 92);
			linkSeparatorLabel.Name = Licensing.Decode("ZVpbXmUq KQ..");
			linkSeparatorLabel.Size = new Size(44, 13);
			linkSeparatorLabel.TabIndex = 22;
			linkSeparatorLabel.Text = Licensing.Decode("TmxeGWhua w..");

			contactLinkLabel.AutoSize = true;
			contactLinkLabel.BackColor = Color.Transparent;
			contactLinkLabel.LinkColor = Color.DodgerBlue;
			contactLinkLabel.Location = new Point(391, 92);
			contactLinkLabel.Margin = new Padding(0);
			contactLinkLabel.Name = Licensing.Decode("ZWJnZEVaW1 5lLA..");
			contactLinkLabel.Size = new Size(108, 13);
			contactLinkLabel.TabIndex = 21;
			contactLinkLabel.TabStop = true;
			contactLinkLabel.Text = Licensing.Decode("bG5 p aWhrbTleZ21rYl pn J1xoZg..");
			contactLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(OnContactLinkClicked);

			linkJoinLabel.AutoSize = true;
			linkJoinLabel.Location = new Point(350, 92);
			linkJoinLabel.Name = Licensing.Decode("ZVpbXmUy");
			linkJoinLabel.Size = new Size(43, 13);
			linkJoinLabel.TabIndex = 20;
			linkJoinLabel.Text = Licensing.Decode("aGsZ XmZaYmU.");

			helpLinkLabel.AutoSize = true;
			helpLinkLabel.BackColor = Color.Transparent;
			helpLinkLabel.LinkColor = Color.DodgerBlue;
			helpLinkLabel.Location = new Point(284, 92);
			helpLinkLabel.Margin = new Padding(0);
			helpLinkLabel.Name = Licensing.Decode("ZWJnZEVaW 15lKw..");
			helpLinkLabel.Size = new Size(67, 13);
			helpLinkLabel.TabIndex = 19;
			helpLinkLabel.TabStop = true;
			helpLinkLabel.Text = Licensing.Decode("PGhn bV p cbR lfaGtm");
			helpLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(OnHelpLinkClicked);

			linkPrefixLabel.AutoSize = true;
			linkPrefixLabel.Location = new Point(20, 92);
			linkPrefixLabel.Name = Licensing.Decode("Z Vp bXmUx");
			linkPrefixLabel.Size = new Size(220, 13);
			linkPrefixLabel.TabIndex = 18;
			linkPrefixLabel.Text = Licensing.Decode("SWt o W2VeZmw 4GUxu YGBe b G1iaGdsOBlJZV5 abF 4 ZYF5 tGWJ nGW1oblxhGg..");

			descriptionLabel.AutoSize = true;
			descriptionLabel.Location = new Point(19, 56);
			descriptionLabel.Name = Licensing.Decode("ZVpbXmUw");
			descriptionLabel.Size = new Size(261, 13);
			descriptionLabel.TabIndex = 17;
			descriptionLabel.Text = Licensing.Decode("TmxeGW1hXh lt W ltsGV pbaG9eGW1oGV x oZ19iY G5rXhk, Z21rYl pnG UJnZWJnXhlQWm1cYSc.");

			titleLabel.AutoSize = true;
			titleLabel.Font = new Font(Licensing.Decode("RmJca2hs aF9tGUxaZ2wZTF5rYl8."), 14f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			titleLabel.Location = new Point(17, 14);
			titleLabel.Name = Licensing.Decode("ZVpb XmUq");
			titleLabel.Size = new Size(177, 24);
			titleLabel.TabIndex = 0;
			titleLabel.Text = Licensing.Decode("Pmdta2J aZ xlCZ2ViZ1 4ZUFptXGE.");

			settingsTabPage.Controls.Add(hoverPopupsCheckBox);
			settingsTabPage.Controls.Add(decimalsUnitsLabel);
			settingsTabPage.Controls.Add(decimalsUpDown);
			settingsTabPage.Controls.Add(limitDecimalsCheckBox);
			settingsTabPage.Controls.Add(showRawPointersCheckBox);
			settingsTabPage.Controls.Add(maxWidthUnitsLabel);
			settingsTabPage.Controls.Add(maxWidthTextBox);
			settingsTabPage.Controls.Add(maxWidthLabel);
			settingsTabPage.Location = new Point(4, 22);
			settingsTabPage.Name = Licensing.Decode("b F 5tbWJnY GxNWls.");
			settingsTabPage.Padding = new Padding(3);
			settingsTabPage.Size = new Size(769, 366);
			settingsTabPage.TabIndex = 5;
			settingsTabPage.Text = Licensing.Decode("TF 5tbWJnYGw.");
			settingsTabPage.UseVisualStyleBackColor = true;

			hoverPopupsCheckBox.AutoSize = true;
			hoverPopupsCheckBox.Location = new Point(19, 102);
			hoverPopupsCheckBox.Name = Licensing.Decode("Y WhvX mt JaGluaWw8YV5c ZDtocQ..");
			hoverPopupsCheckBox.Size = new Size(464, 17);
			hoverPopupsCheckBox.TabIndex = 9;
			hoverPopupsCheckBox.Text = Licensing.Decode("TGFo cBlfbmVlJ m9aZW5e GWloaW5pbBlwY V 5 nGW Fob15 rYmdgGWhnGVoZb 1plbl4ZIVxlYlx kYmdgGVo Zb1 plb l4 ZWmVw Wn JsGWx haHBsGW1hXhlpaGluaSI.");
			hoverPopupsCheckBox.UseVisualStyleBackColor = true;

			decimalsUnitsLabel.AutoSize = true;
			decimalsUnitsLabel.Location = new Point(304, 77);
			decimalsUnitsLabel.Name = Licensing.Decode("ZVpbXmUrM A..");
			decimalsUnitsLabel.Size = new Size(80, 13);
			decimalsUnitsLabel.TabIndex = 8;
			decimalsUnitsLabel.Text = Licensing.Decode("XV5c Y m ZaZRlp ZVpcXmwn");

			decimalsUpDown.Location = new Point(250, 75);
			decimalsUpDown.Maximum = new decimal(new int[] { 30, 0, 0, 0 });
			decimalsUpDown.Name = Licensing.Decode("ZWJmYm 09XlxiZlplbE5pPWhwZw..");
			decimalsUpDown.Size = new Size(51, 20);
			decimalsUpDown.TabIndex = 7;
			decimalsUpDown.Value = new decimal(new int[] { 4, 0, 0, 0 });

			limitDecimalsCheckBox.AutoSize = true;
			limitDecimalsCheckBox.Location = new Point(19, 76);
			limitDecimalsCheckBox.Margin = new Padding(0, 3, 0, 3);
			limitDecimalsCheckBox.Name = Licensing.Decode("ZWJ mY m 09Xlxi Zlplb DxhXlxkO2hx");
			limitDecimalsCheckBox.Size = new Size(229, 17);
			limitDecimalsCheckBox.TabIndex = 4;
			limitDecimalsCheckBox.Text = Licensing.Decode("S2huZ 10ZX2V oWm1sGVp n XR ldaG5bZV5s GW1o GVoZ Zlpx YmZuZhloXzM.");
			limitDecimalsCheckBox.UseVisualStyleBackColor = true;

			showRawPointersCheckBox.AutoSize = true;
			showRawPointersCheckBox.Location = new Point(19, 50);
			showRawPointersCheckBox.Name = Licensing.Decode("a 1pwSWh iZ21 ea2w8YV5 cZDtocQ..");
			showRawPointersCheckBox.Size = new Size(628, 17);
			showRawPointersCheckBox.TabIndex = 3;
			showRawPointersCheckBox.Text = Licensing.Decode("Qm cZP CQkJRl dYm xpZ V py GWtacBlpaGJnbV5rGW 9aZW5e bBlwY V5n GW1hXmt eIGwZ Z2gZW15tb V5rGVplbV 5rZ1ptYm9eGSFnbm Vl GWloYm dtX mtsGVprXhlaZXBacmwZXWJsaWVacl5dJRlr X mBa a11 l XmxsGWhfGW1hYmwZbF5tbWJnYCI.");
			showRawPointersCheckBox.UseVisualStyleBackColor = true;

			maxWidthUnitsLabel.AutoSize = true;
			maxWidthUnitsLabel.Location = new Point(210, 21);
			maxWidthUnitsLabel.Name = Licensing.Decode("ZVpbXmUrLQ..");
			maxWidthUnitsLabel.Size = new Size(113, 13);
			maxWidthUnitsLabel.TabIndex = 2;
			maxWidthUnitsLabel.Text = Licensing.Decode("XGFaa1 pcb V5rbBk hXV5fWm5lb RkrKSI.");

			maxWidthTextBox.Location = new Point(150, 18);
			maxWidthTextBox.Name = Licensing.Decode("cGJdbWFNXn FtO2hx");
			maxWidthTextBox.Size = new Size(58, 20);
			maxWidthTextBox.TabIndex = 1;
			maxWidthTextBox.TextAlign = HorizontalAlignment.Right;

			maxWidthLabel.AutoSize = true;
			maxWidthLabel.Location = new Point(15, 21);
			maxWidthLabel.Name = Licensing.Decode("Z VpbXmUr LA..");
			maxWidthLabel.Size = new Size(132, 13);
			maxWidthLabel.TabIndex = 0;
			maxWidthLabel.Text = Licensing.Decode("R l pxYmZuZhlwYl1tYR loXxl a GW9 aZW5eMw..");

			formatsTabPage.Controls.Add(formatsNoteLabel);
			formatsTabPage.Controls.Add(formatsExampleLabel);
			formatsTabPage.Controls.Add(formatsHintLabel);
			formatsTabPage.Controls.Add(formatsDetailLabel);
			formatsTabPage.Controls.Add(formatsTextBox);
			formatsTabPage.Controls.Add(formatsFormatLabel);
			formatsTabPage.Controls.Add(formatsDescriptionLabel);
			formatsTabPage.Controls.Add(formatsIntroLabel);
			formatsTabPage.Location = new Point(4, 22);
			formatsTabPage.Name = Licensing.Decode("aF t j X lxt T VpbSVpgXg..");
			formatsTabPage.Padding = new Padding(3);
			formatsTabPage.Size = new Size(769, 366);
			formatsTabPage.TabIndex = 1;
			formatsTabPage.Text = Licensing.Decode("SFtjXlxt GV1ibGllWnI.");
			formatsTabPage.UseVisualStyleBackColor = true;

			formatsNoteLabel.AutoSize = true;
			formatsNoteLabel.Location = new Point(47, 73);
			formatsNoteLabel.Name = Licensing.Decode("ZVpb XmU rLg..");
			formatsNoteLabel.Size = new Size(561, 13);
			formatsNoteLabel.TabIndex = 8;
			formatsNoteLabel.Text = Licensing.Decode("Umh uG VxaZxl lYmZ i bRl tYV4ZZ25mW15rGW hfGV1eX GJmWmUZa WVaXF5 sGW JnG V9laFp tbBlaZ 1 0 ZX WhuW2 VebDMZd GZeZ lteayUnK19 2GXBiZ WUZ ZWJmYm0ZbWFeGV1i bGllWnIZ bWgZKxldXlxiZlplGWllWlxebCc.");

			formatsExampleLabel.AutoSize = true;
			formatsExampleLabel.Location = new Point(22, 57);
			formatsExampleLabel.Name = Licensing.Decode("ZV pb XmUrKw..");
			formatsExampleLabel.Size = new Size(595, 13);
			formatsExampleLabel.TabIndex = 7;
			formatsExampleLabel.Text = Licensing.Decode("QWJn bTMZU mhuGV xaZxlubF4 ZT0wZXV 5bbmAZX2 hrZlptG WxpXlxiX2J ea2 wZY V5rXiUZX m A nGXRmXmZb Xm slXXYZbWgZXWJsaWVachliZ xldXlx iZ lplJR liYGdo a 2J nY BltY V4ZXV5 b bmBgXmsgbBlBXnEZbF5tbWJnYCc.");

			formatsHintLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			formatsHintLabel.AutoSize = true;
			formatsHintLabel.Location = new Point(614, 100);
			formatsHintLabel.Name = Licensing.Decode("ZV pbXmUrKg..");
			formatsHintLabel.Size = new Size(149, 13);
			formatsHintLabel.TabIndex = 6;
			formatsHintLabel.Text = Licensing.Decode("HBk8aG ZmXmdtGWViZ15sGW V o aG QZ ZWJ k XhltYWJsJw..");

			formatsDetailLabel.AutoSize = true;
			formatsDetailLabel.Location = new Point(22, 41);
			formatsDetailLabel.Name = Licensing.Decode("ZVpbXmUqMQ..");
			formatsDetailLabel.Size = new Size(572, 13);
			formatsDetailLabel.TabIndex = 4;
			formatsDetailLabel.Text = Licensing.Decode("QW Jn bTMZT mx eGW1hXhlPTBlQW m1cYRlw Ym ddaHAZbWgZX2J n XRlob m0ZbWFeGW1yaV4ZJh lwY Vp tG X Jobh l tYWJn ZBli b Bl aGUs ,P E0lGW1h XhldXltuY GBe axlmYmBhbRltYWJnZBlibBlaGW1aYEs,PE0n");

			formatsTextBox.AcceptsReturn = true;
			formatsTextBox.AcceptsTab = true;
			formatsTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			formatsTextBox.Location = new Point(10, 120);
			formatsTextBox.Multiline = true;
			formatsTextBox.Name = Licensing.Decode("X 2hrZ lptbE1ecW07aHE.");
			formatsTextBox.ScrollBars = ScrollBars.Both;
			formatsTextBox.Size = new Size(753, 239);
			formatsTextBox.TabIndex = 3;
			formatsTextBox.WordWrap = false;
			formatsTextBox.TextChanged += new EventHandler(OnFormatsTextChanged);

			formatsFormatLabel.AutoSize = true;
			formatsFormatLabel.Location = new Point(7, 100);
			formatsFormatLabel.Name = Licensing.Decode("Z V p b XmUqMA..");
			formatsFormatLabel.Size = new Size(446, 13);
			formatsFormatLabel.TabIndex = 2;
			formatsFormatLabel.Text = Licensing.Decode("PnFaZmllXjMZPEloYmdtGT VtWls 3G VV0d HE lXXYlGXRyJV12VXY ZbGF ocG wZP E lo YmdtGW JnbG1a Z1xe bBla bB l0KislGS wtdhkhWmVwWnJsGWJnGV1eXGJmWmUi");

			formatsDescriptionLabel.AutoSize = true;
			formatsDescriptionLabel.Location = new Point(7, 25);
			formatsDescriptionLabel.Name = Licensing.Decode("ZVpbXmUq Lw..");
			formatsDescriptionLabel.Size = new Size(735, 13);
			formatsDescriptionLabel.TabIndex = 1;
			formatsDescriptionLabel.Text = Licensing.Decode("bmxiZ2AZdGZe Zltea 3YZb WgZXWJsa WV achl aGWZeZ lt eaxlvWmtiWltlXhlv WmVuXi UZ WmddGSFoa W1iaGdaZ WVyIhlaZxl aZW1ea2dabWJvX hlfaGtmWm0ZX2hr GWloaW5pbC c ZGVJobhlcW mcZa15f XmsZbWgZ bWFeGWhbY15 cbR libWxe ZV8 ZbmxiZ2AZWmcZbmddXmtsXGhrXic.");

			formatsIntroLabel.AutoSize = true;
			formatsIntroLabel.Location = new Point(6, 9);
			formatsIntroLabel.Name = Licensing.Decode("ZV pbXmUu");
			formatsIntroLabel.Size = new Size(740, 13);
			formatsIntroLabel.TabIndex = 0;
			formatsIntroLabel.Text = Licensing.Decode("T WgZXWJ saWVa chl vW mVu XmwZX2hr GWJnbG1 aZ1xebBl oXxl aGW1 y aV4lG V1e X2JnXhlaG V1ibGll Wn IZa25l X hlbXmVocCc ZGU5sX hltcGg Za GsZbWFrXl4ZbVpbJmxeaVprWm1eXRl ca GVuZmdsMxltYV4 ZbXJpXhkhYmd cZW5dYmd g GVpnchlnWmZebGlaXF4iJRlaGV9oa2ZabQ..");

			accessorsTabPage.Controls.Add(accessorsHintLabel);
			accessorsTabPage.Controls.Add(accessorsFormatLabel);
			accessorsTabPage.Controls.Add(accessorsDescriptionLabel);
			accessorsTabPage.Controls.Add(accessorsTextBox);
			accessorsTabPage.Controls.Add(accessorsIntroLabel);
			accessorsTabPage.Location = new Point(4, 22);
			accessorsTabPage.Name = Licensing.Decode("W l xcXmxs aG t N WltJWmBe");
			accessorsTabPage.Padding = new Padding(3);
			accessorsTabPage.Size = new Size(769, 366);
			accessorsTabPage.TabIndex = 2;
			accessorsTabPage.Text = Licensing.Decode("O lxcXmxsa Gs ZZl5 tYWhdbA..");
			accessorsTabPage.UseVisualStyleBackColor = true;

			accessorsHintLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			accessorsHintLabel.AutoSize = true;
			accessorsHintLabel.Location = new Point(614, 49);
			accessorsHintLabel.Name = Licensing.Decode("ZVpbXm UqMg..");
			accessorsHintLabel.Size = new Size(149, 13);
			accessorsHintLabel.TabIndex = 5;
			accessorsHintLabel.Text = Licensing.Decode("HBk8aGZmXmdtGWV iZ15 sGWVoaGQZ ZWJkXhl tYWJsJw..");

			accessorsFormatLabel.AutoSize = true;
			accessorsFormatLabel.Location = new Point(7, 49);
			accessorsFormatLabel.Name = Licensing.Decode("ZV pbXmUq Lg..");
			accessorsFormatLabel.Size = new Size(222, 13);
			accessorsFormatLabel.TabIndex = 4;
			accessorsFormatLabel.Text = Licensing.Decode("PnFaZmllXjMZPEteXG0ZNW1aWzcZUGJ dbWEZNW1aW zcZdGtiYGFtJmVeX212");

			accessorsDescriptionLabel.AutoSize = true;
			accessorsDescriptionLabel.Location = new Point(7, 25);
			accessorsDescriptionLabel.Name = Licensing.Decode("Z VpbXmUqLQ..");
			accessorsDescriptionLabel.Size = new Size(536, 13);
			accessorsDescriptionLabel.TabIndex = 3;
			accessorsDescriptionLabel.Text = Licensing.Decode("IWJn XGVuXWJnYBla Z3 IZ Z1pmXmx pW lx eIiUZb WFeGVpcXF5sbGhr GWdaZl4 lGVpnXRlaZ x lIW2NeXG0ZPWJsaWVachlec WlrXmxsYmh nGSFs Xl4ZbWFeGRt IW 2Ne XG0ZXWJsaWVachsZbVpbIic.");

			accessorsTextBox.AcceptsReturn = true;
			accessorsTextBox.AcceptsTab = true;
			accessorsTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			accessorsTextBox.Location = new Point(10, 67);
			accessorsTextBox.Multiline = true;
			accessorsTextBox.Name = Licensing.Decode("Wl xcX mx saGtNXnFtO2hx");
			accessorsTextBox.ScrollBars = ScrollBars.Vertical;
			accessorsTextBox.Size = new Size(753, 292);
			accessorsTextBox.TabIndex = 2;
			accessorsTextBox.TextChanged += new EventHandler(OnAccessorsTextChanged);

			accessorsIntroLabel.AutoSize = true;
			accessorsIntroLabel.Location = new Point(6, 9);
			accessorsIntroLabel.Name = Licensing.Decode("ZVpbXmUv");
			accessorsIntroLabel.Size = new Size(708, 13);
			accessorsIntroLabel.TabIndex = 1;
			accessorsIntroLabel.Text = Licensing.Decode("T WgZXWJsaWVachlaGW9aZ W5eGV9oaxl aZxlaXFxebGxoa xlmXm1 haF0 ZXFplZSUZ ZWJkXhl oW2MnZ1p m X iEi GWhrG WkmN2 ohI iUZbF5tGW5pG VoZa25 l XhlbXmVocC cZGU5s XhltYWteXhltWl smbF5p WmtabV5dGVxoZW5m Z 2 wzGW1hXhltcmleGWhfGW1hXhloW2NeXG0.");

			substitutionsTabPage.Controls.Add(substitutionsHintLabel);
			substitutionsTabPage.Controls.Add(substitutionsTextBox);
			substitutionsTabPage.Controls.Add(substitutionsFormatLabel);
			substitutionsTabPage.Controls.Add(substitutionsDescriptionLabel);
			substitutionsTabPage.Controls.Add(substitutionsIntroLabel);
			substitutionsTabPage.Location = new Point(4, 22);
			substitutionsTabPage.Name = Licensing.Decode("aWte aW toXF5s bGhrTV pbSVpgXg..");
			substitutionsTabPage.Padding = new Padding(3);
			substitutionsTabPage.Size = new Size(769, 366);
			substitutionsTabPage.TabIndex = 4;
			substitutionsTabPage.Text = Licensing.Decode("PCg8JCQZSWteaWtoXF5s bGhr");
			substitutionsTabPage.UseVisualStyleBackColor = true;

			substitutionsHintLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			substitutionsHintLabel.AutoSize = true;
			substitutionsHintLabel.Location = new Point(614, 49);
			substitutionsHintLabel.Name = Licensing.Decode("Z VpbXm UrKQ..");
			substitutionsHintLabel.Size = new Size(149, 13);
			substitutionsHintLabel.TabIndex = 6;
			substitutionsHintLabel.Text = Licensing.Decode("H Bk8aG ZmXmd t G WViZ 15sG WVoaGQZZ WJkX hltYWJsJw..");

			substitutionsTextBox.AcceptsReturn = true;
			substitutionsTextBox.AcceptsTab = true;
			substitutionsTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			substitutionsTextBox.Location = new Point(10, 67);
			substitutionsTextBox.Multiline = true;
			substitutionsTextBox.Name = Licensing.Decode("a Wt eaWtoXF 5sb Gh r TV 5xbTtocQ..");
			substitutionsTextBox.ScrollBars = ScrollBars.Vertical;
			substitutionsTextBox.Size = new Size(753, 293);
			substitutionsTextBox.TabIndex = 3;
			substitutionsTextBox.TextChanged += new EventHandler(OnSubstitutionsTextChanged);

			substitutionsFormatLabel.AutoSize = true;
			substitutionsFormatLabel.Location = new Point(7, 49);
			substitutionsFormatLabel.Name = Licensing.Decode("ZVp bXm UqLA..");
			substitutionsFormatLabel.Size = new Size(194, 13);
			substitutionsFormatLabel.TabIndex = 2;
			substitutionsFormatLabel.Text = Licensing.Decode("NW xob mt cXhlt X n FtNxk1bVpbNxk1a15pZV p cXmZ e Z20ZbV5xbTc.");

			substitutionsDescriptionLabel.AutoSize = true;
			substitutionsDescriptionLabel.Location = new Point(7, 25);
			substitutionsDescriptionLabel.Name = Licensing.Decode("ZVpbXmUq Kw..");
			substitutionsDescriptionLabel.Size = new Size(544, 13);
			substitutionsDescriptionLabel.TabIndex = 1;
			substitutionsDescriptionLabel.Text = Licensing.Decode("TmxeG W1 w a BltWl sZbF5pWm ta b V5dG Vx oZW5mZ2wlG W1 hXh ll Xl9tJmFaZ10 Zb GJdXhlgXm1s GW te aWVa XF5d GVtyGW1hXh lrY mB hbSZhWmdd G Wx iXV4ZcG FeZxlpWmtsYmdgGTwoPCQkGVxoXV4n");

			substitutionsIntroLabel.AutoSize = true;
			substitutionsIntroLabel.Location = new Point(6, 9);
			substitutionsIntroLabel.Name = Licensing.Decode("ZVpbX mUq Kg..");
			substitutionsIntroLabel.Size = new Size(628, 13);
			substitutionsIntroLabel.TabIndex = 0;
			substitutionsIntroLabel.Text = Licensing.Decode("Q l8Z cmhua xk8KDwkJBlcaF1eGW5sXmwZHF1eX2JnXmw Z bWFabR lca Gdfb mxe GW1hXhk ,Z21r YlpnGUJ nZ WJnXhlQWm 1 cYRl pWmts XmslGXJ o bhlc W mcZbF5tGW5p GWxob mtcXhl caF 1 eGWteaWVaXF5mXmdtGWtuZV5sGWFea14n");

			logTabPage.Controls.Add(logTextBox);
			logTabPage.Location = new Point(4, 22);
			logTabPage.Name = Licensing.Decode("ZWhgTVpbSVpgX g..");
			logTabPage.Padding = new Padding(3);
			logTabPage.Size = new Size(769, 366);
			logTabPage.TabIndex = 3;
			logTabPage.Text = Licensing.Decode("PV5bbmA Z ZWhg");
			logTabPage.UseVisualStyleBackColor = true;

			logTextBox.BorderStyle = BorderStyle.None;
			logTextBox.Dock = DockStyle.Fill;
			logTextBox.Font = new Font(Licensing.Decode("PG hnbGhlWmw."), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			logTextBox.Location = new Point(3, 3);
			logTextBox.Margin = new Padding(0);
			logTextBox.Multiline = true;
			logTextBox.Name = Licensing.Decode("ZWhgTV5xbTtocQ..");
			logTextBox.ScrollBars = ScrollBars.Both;
			logTextBox.Size = new Size(763, 360);
			logTextBox.TabIndex = 0;
			logTextBox.WordWrap = false;

			websiteLinkLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			websiteLinkLabel.AutoSize = true;
			websiteLinkLabel.BackColor = Color.Transparent;
			websiteLinkLabel.LinkColor = Color.DodgerBlue;
			websiteLinkLabel.Location = new Point(11, 447);
			websiteLinkLabel.Name = Licensing.Decode("X mdta2JaZ 2Vi Z2RFWl teZQ..");
			websiteLinkLabel.Size = new Size(62, 13);
			websiteLinkLabel.TabIndex = 21;
			websiteLinkLabel.TabStop = true;
			websiteLinkLabel.Text = Licensing.Decode("Xmdta 2Ja Zy dcaGY.");
			websiteLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(OnWebsiteLinkClicked);

			scriptButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			scriptButton.AutoSize = true;
			scriptButton.BackColor = SystemColors.ButtonFace;
			scriptButton.FlatAppearance.BorderColor = SystemColors.ControlDark;
			scriptButton.FlatAppearance.BorderSize = 0;
			scriptButton.FlatStyle = FlatStyle.Flat;
			scriptButton.Image = IxreLix.Properties.Resources.script;
			scriptButton.ImageAlign = ContentAlignment.MiddleLeft;
			scriptButton.Location = new Point(100, 440);
			scriptButton.Name = Licensing.Decode("Wl tob m07b m1taGc.");
			scriptButton.Padding = new Padding(2);
			scriptButton.Size = new Size(79, 27);
			scriptButton.TabIndex = 22;
			scriptButton.Text = Licensing.Decode("Oh9baG5 tJycn");
			scriptButton.TextAlign = ContentAlignment.MiddleRight;
			scriptButton.UseVisualStyleBackColor = false;
			scriptButton.Click += new EventHandler(OnScriptClick);

			logoPictureBox.BackColor = Color.Transparent;
			logoPictureBox.Image = (Image)resources.GetObject(Licensing.Decode("aWJ cbW5rX jtocSonQmZaYF4."));
			logoPictureBox.Location = new Point(16, 17);
			logoPictureBox.Name = Licensing.Decode("a W JcbW5rXjt ocSo.");
			logoPictureBox.Size = new Size(59, 50);
			logoPictureBox.TabIndex = 23;
			logoPictureBox.TabStop = false;

			licenseButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			licenseButton.AutoSize = true;
			licenseButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			licenseButton.BackColor = SystemColors.ButtonFace;
			licenseButton.FlatAppearance.BorderColor = SystemColors.ControlDark;
			licenseButton.FlatAppearance.BorderSize = 0;
			licenseButton.FlatStyle = FlatStyle.Flat;
			licenseButton.Image = IxreLix.Properties.Resources.key;
			licenseButton.ImageAlign = ContentAlignment.MiddleLeft;
			licenseButton.Location = new Point(190, 440);
			licenseButton.Name = Licensing.Decode("Z WJ cXmd sX jtub W1oZw..");
			licenseButton.Padding = new Padding(2);
			licenseButton.Size = new Size(222, 27);
			licenseButton.TabIndex = 24;
			licenseButton.Text = Licensing.Decode("GU 1r YlplGWViXF5nbF4ZIV xlYl x kG W1oGV 5 nbV5 rGWViXF 5nbF4ZZF5yIg..");
			licenseButton.TextAlign = ContentAlignment.MiddleLeft;
			licenseButton.TextImageRelation = TextImageRelation.ImageBeforeText;
			licenseButton.UseMnemonic = false;
			licenseButton.UseVisualStyleBackColor = false;
			licenseButton.Click += new EventHandler(OnLicenseClick);

			okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			okButton.Location = new Point(688, 442);
			okButton.Name = Licensing.Decode("W mlpZXI6Z108ZW hs XjtubW1oZw..");
			okButton.Size = new Size(108, 23);
			okButton.TabIndex = 18;
			okButton.Text = Licensing.Decode("Omlp ZXI ZWmd dGTxlH2hsXg..");
			okButton.UseVisualStyleBackColor = true;
			okButton.Click += new EventHandler(OnOkClick);

			AcceptButton = applyButton;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = SystemColors.Window;
			CancelButton = cancelButton;
			ClientSize = new Size(889, 477);
			Controls.Add(okButton);
			Controls.Add(licenseButton);
			Controls.Add(logoPictureBox);
			Controls.Add(scriptButton);
			Controls.Add(websiteLinkLabel);
			Controls.Add(tabControl);
			Controls.Add(applyButton);
			Controls.Add(cancelButton);
			Controls.Add(enabledCheckBox);
			Icon = (Icon)resources.GetObject(Licensing.Decode("HW1 hYmwnQ lxoZw.."));
			MinimumSize = new Size(905, 450);
			Name = Licensing.Decode("PGhnX2JgP2hrZg..");
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = Licensing.Decode("Pmdta2Ja ZxlCZ2V iZ14ZUFptXGE.");
			FormClosed += new FormClosedEventHandler(OnFormClosed);
			Paint += new PaintEventHandler(OnFormPaint);

			tabControl.ResumeLayout(false);
			generalTabPage.ResumeLayout(false);
			generalTabPage.PerformLayout();
			settingsTabPage.ResumeLayout(false);
			settingsTabPage.PerformLayout();
			((ISupportInitialize)decimalsUpDown).EndInit();
			formatsTabPage.ResumeLayout(false);
			formatsTabPage.PerformLayout();
			accessorsTabPage.ResumeLayout(false);
			accessorsTabPage.PerformLayout();
			substitutionsTabPage.ResumeLayout(false);
			substitutionsTabPage.PerformLayout();
			logTabPage.ResumeLayout(false);
			logTabPage.PerformLayout();
			((ISupportInitialize)logoPictureBox).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
