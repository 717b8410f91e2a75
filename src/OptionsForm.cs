/*
 * A modeless options dialog that loads Settings into its controls, lets the user edit three
 * tab-separated tables and several scalar settings, and writes them back only when every value
 * passes validation. ShowOptions keeps at most one instance alive through a static field that the
 * closed handler clears. The constructor fills each control from Settings and reads an IDE
 * command's key bindings to extend the enable checkbox label. Apply and OK parse the three table
 * boxes with ParseRows and check the width box, then reload, assign and save Settings in one pass.
 * Editing any table box recomputes that box's tab stops so its columns line up.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using EnvDTE80;

namespace IxreLix {
internal class OptionsForm : Form {
    /// <summary>
    /// Holds the single open form, or null when none is open, so ShowOptions can tell whether to
    /// create a form or only reactivate one.
    /// </summary>
    private static OptionsForm instance;
    private IContainer components;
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
    // Whether the last OnApplyClick found every value valid and saved them.
    private bool applied;
    /// <summary>
    /// Win32 shell call used by the link handlers; no caller checks the returned handle.
    /// </summary>
    [DllImport("shell32.dll", EntryPoint = "ShellExecuteA")]
    public static extern IntPtr ShellExecuteA(IntPtr hwnd, string operation, string file, string parameters,
                                              string directory, int showCmd);
    /// <summary>
    /// A second call while the form is open only raises and focuses it rather than opening a
    /// duplicate. After the form closes, instance is null again, so the next call builds a fresh
    /// form that rereads Settings.
    /// </summary>
    public static void ShowOptions() {
        if (instance == null) {
            instance = new OptionsForm();
            Utils.ShowModeless(instance);
            return;
        }
        instance.BringToFront();
        instance.Focus();
    }
    public OptionsForm() {
        // Must come first, because every line below assigns to controls that it creates.
        InitializeComponent();
        Settings.Load();
        enabledCheckBox.Checked = Settings.IsEnabled;
        maxWidthTextBox.Text = string.Format(Licensing.Decode("dCl2"), Settings.MaxWidth);
        showRawPointersCheckBox.Checked = Settings.ShowRawPointers;
        limitDecimalsCheckBox.Checked = Settings.LimitDecimals;
        // decimalsUpDown allows 0 to 30, so a stored LimitDecimalsTo outside that range makes this
        // assignment throw.
        decimalsUpDown.Value = Settings.LimitDecimalsTo;
        hoverPopupsCheckBox.Checked = Settings.HoverPopups;
        logTextBox.Text = DebugLog.GetAll();
        licenseButton.Text = Licensing.Decode("G Q..") + Settings.LicenseStatus;
        // Both notices are shown only when PendingPinnedPopups is 2 or more.
        firstNoticeLabel.Visible = secondNoticeLabel.Visible = Settings.PendingPinnedPopups >= 2;
        var shortcutText = "";
        var commands = (Commands2)Utils.GetDte().Commands;
        EnvDTE.Command command = null;
        // A failed lookup is swallowed, which leaves command null and the checkbox label
        // unchanged.
        try {
            command = commands.Item(Licensing.Decode("TWh oZWwn Pmdta2J aZ0JnZWJnXlBabVxhTWhgYGVe PWJsaWVacg.."), 0);
        } catch (Exception) {
        }
        if (command != null) {
            object[] bindings = (object[])command.Bindings;
            if (bindings != null && bindings.Length != 0) {
                // The shortest binding string wins. Bindings have the form scope::keys, for
                // example "Global::Ctrl+Shift+D", which splits into "Global", "" and
                // "Ctrl+Shift+D"; the last part is the key text.
                string shortest = bindings[0].ToString();
                for (int index = 1; index < bindings.Length; index++)
                    if (bindings[index].ToString().Length < shortest.Length)
                        shortest = bindings[index].ToString();
                string[] parts = shortest.Split(new[] {':', ':'});
                var keys = parts[parts.Length - 1];
                // A binding that ends in a colon gives empty keys and adds no shortcut text.
                if (keys.Length > 0)
                    shortcutText = Licensing.Decode("GSFBY m0Z") + keys +
                                   Licensing.Decode("GWJnGW1hXh leXWJt aGsZbW gZbWhgYGVeG W1hYmwi");
            }
        }
        enabledCheckBox.Text += shortcutText;
        // One builder is reused for all three tables and cleared between them, so each box
        // receives only its own rows, one joined line per stored row.
        var builder = new StringBuilder();
        foreach (List<string> row in Settings.Substitutions) {
            var line = string.Join(Licensing.Decode("Ag.."), row) + Licensing.Decode("BgM.");
            builder.Append(line);
        }
        substitutionsTextBox.Text = builder.ToString();
        builder.Clear();
        foreach (List<string> row in Settings.Accessors) {
            var line = string.Join(Licensing.Decode("Ag.."), row) + Licensing.Decode("BgM.");
            builder.Append(line);
        }
        accessorsTextBox.Text = builder.ToString();
        builder.Clear();
        foreach (List<string> row in Settings.Formats) {
            var line = string.Join(Licensing.Decode("Ag.."), row) + Licensing.Decode("BgM.");
            builder.Append(line);
        }
        formatsTextBox.Text = builder.ToString();
        Settings.CheckTrial(false, true);
    }
    private void OnApplyClick(object sender, EventArgs e) {
        // All three tables and the width are checked before anything is written to Settings, so
        // the first failure leaves the stored settings unchanged.
        applied = false;
        // Substitutions need exactly 2 cells and accessors exactly 3, since neither allows
        // optional columns. A null result means ParseRows has already shown the error and switched
        // tabs.
        List<List<string>> substitutions = ParseRows(substitutionsTextBox, 2, 0, substitutionsTabPage);
        if (substitutions == null)
            return;
        List<List<string>> accessors = ParseRows(accessorsTextBox, 3, 0, accessorsTabPage);
        if (accessors == null)
            return;
        List<List<string>> formats = ParseRows(formatsTextBox, 1, 2, formatsTabPage);
        if (formats == null)
            return;
        // Empty text, non-digits and values outside the int range all fail TryParse and send the
        // user to the settings tab.
        int maxWidth;
        if (!int.TryParse(maxWidthTextBox.Text, out maxWidth)) {
            tabControl.SelectedTab = settingsTabPage;
            Utils.ShowError(
                  Licensing.Decode("TWFeGW ZacW Jmb mYZcGJ d bWEZZ15eXWwZ bWgZW 14ZWhlnbmZbXmsn"));
            maxWidthTextBox.Focus();
            return;
        }
        // Widths below 8 are refused.
        if (maxWidth < 8) {
            tabControl.SelectedTab = settingsTabPage;
            Utils.ShowError(
                  Licensing.Decode("TWFeGWZa cWJ mbm YZcGJd b WEZZ1 5eXWwZ bW gZW14ZWm0 ZZV5abG0ZMSc."));
            maxWidthTextBox.Focus();
            return;
        }
        // Reached only after every check has passed. Settings is reloaded and trial-checked, then
        // given all of the form's values and saved once.
        Settings.Load();
        Settings.CheckTrial(false, true);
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
    /// <summary>
    /// Closes without saving; anything an earlier Apply has written stays saved.
    /// </summary>
    private void OnCancelClick(object sender, EventArgs e) {
        Close();
    }
    private void OnOkClick(object sender, EventArgs e) {
        OnApplyClick(sender, e);
        // A refused value keeps the dialog open with the user's edits.
        if (applied)
            Close();
    }
    /// <summary>
    /// Clearing the static lets the next ShowOptions build a new form instead of reusing this
    /// closed one.
    /// </summary>
    private void OnFormClosed(object sender, FormClosedEventArgs e) {
        instance = null;
    }
    /// <summary>
    /// Returns one row per line, or null after showing an error and selecting errorTab. Blank lines
    /// become empty rows, so an empty box yields one empty row rather than none. A line may hold
    /// numColumns to numColumns + optionalColumns tab-separated cells. For the formats table (1,
    /// 2) that means 1 to 3 cells.
    /// </summary>
    private List<List<string>> ParseRows(TextBox textBox, int numColumns, int optionalColumns, TabPage errorTab) {
        // The whole text is trimmed before it is split, so leading blank lines are dropped and
        // reported line numbers count from the first non-blank line.
        string[] lines =
            textBox.Text.Replace(Licensing.Decode("Bg.."), "")
                   .Trim()
                   .Split('\n');
        var rows = new List<List<string>>();
        // Advances for every line that is kept, blank ones included, so the number matches the
        // line's position in the trimmed text.
        int lineNumber = 1;
        foreach (string line in lines) {
            // Only spaces and carriage returns are trimmed here. Tabs are kept because they
            // separate cells, so a line that begins with a tab gets an empty first cell.
            string trimmed = line.Trim(' ', '\r');
            // A line that starts with the prefix tested next is stored whole, untrimmed and
            // unsplit, as a single cell, so it skips the column count check.
            if (trimmed == "")
                rows.Add(new List<string>());
            else if (trimmed.StartsWith(Licensing.Decode("HA..")))
                rows.Add(new List<string> {line});
            else {
                string[] columns = trimmed.Split('\t');
                // For formats (1, 2), a line with 4 cells fails because 4 > 1 + 2. With 0 optional
                // columns, the check demands exactly numColumns cells.
                if (columns.Length < numColumns || columns.Length > numColumns + optionalColumns) {
                    tabControl.SelectedTab = errorTab;
                    // The format arguments are the line number, the cell count, a suffix left
                    // empty when there is exactly one cell, the required count, and a range part
                    // that is added only when optional columns exist.
                    Utils.ShowError(string.Format(
                                                Licensing.Decode(
                                                "TWF eG V5n bWty GWhnGWVi Z1 4ZdC l2 GW FabBl0KnYZXG h lbmZndCt2G S YZY m0ZbGF obmVdG WFab14ZdCx2dC12Jw.."),
                                                lineNumber, columns.Length, columns.Length == 1 ? "" : Licensing.Decode("bA.."),
                                                numColumns,
                                                optionalColumns == 0
                                                    ? ""
                                                    : string.Format(
                                                                    Licensing.Decode("GW 1oGX Qpdg.."),
                                                                    numColumns + optionalColumns)));
                    return null;
                }
                rows.Add(new List<string>(columns));
            }
            lineNumber++;
        }
        return rows;
    }
    private void OnScriptClick(object sender, EventArgs e) {
        Utils.ShowDialog(new ScriptForm());
    }
    /// <summary>
    /// Each link handler passes the shell a target with no owner window, empty parameters and
    /// directory, and show command 4.
    /// </summary>
    private void OnWebsiteLinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
        ShellExecuteA(IntPtr.Zero, Licensing.Decode("aGle Zw.."),
                      Licensing.Decode("YW1taTMoKF5nb WtiWmcnX Gh mKA.."), "", "", 4);
    }
    private void OnWebsiteClick(object sender, EventArgs e) {
        ShellExecuteA(IntPtr.Zero, Licensing.Decode("aG leZw.."),
                      Licensing.Decode("YW1taT MoKF5n bWtiW mcnXGhmKA.."), "", "", 4);
    }
    private void OnFormPaint(object sender, PaintEventArgs e) {
        Utils.PaintBackground(sender, e);
    }
    private void OnHelpLinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
        ShellExecuteA(IntPtr.Zero, Licensing.Decode("aGle Zw.."),
                      Licensing.Decode(
                                              "Y W 1taTM o KF5nbWtiWm cnXG hmKFxoZ21a XG0nYW1mZQ.."),
                      "", "", 4);
    }
    private void OnContactLinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
        ShellExecuteA(IntPtr.Zero, Licensing.Decode("aGleZw.."),
                      Licensing.Decode("ZlpiZW1oM2xuaWloa20 5Xm d ta2JaZydcaGY."), "", "",
                      4);
    }
    /// <summary>
    /// Each edit remeasures the whole box, so the stops follow the widest cell in each column.
    /// </summary>
    private void OnSubstitutionsTextChanged(object sender, EventArgs e) {
        SetTabStops(substitutionsTextBox);
    }
    private void OnAccessorsTextChanged(object sender, EventArgs e) {
        SetTabStops(accessorsTextBox);
    }
    private void OnFormatsTextChanged(object sender, EventArgs e) {
        SetTabStops(formatsTextBox);
    }
    /// <summary>
    /// Starts each of the three stops at 20 pixels and widens it to the widest measured cell in
    /// that column. Because of Math.Max, a stop never shrinks below 20 before scaling.
    /// </summary>
    private void SetTabStops(TextBox textBox) {
        var tabStops = new[] {20, 20, 20};
        using (Graphics graphics = textBox.CreateGraphics()) {
            Font font = textBox.Font;
            string[] lines =
                textBox.Text.Replace(Licensing.Decode("Bg.."), "")
                       .Split('\n');
            foreach (string line in lines) {
                string[] columns = line.Split('\t');
                // Measures only the first three cells of each line, matching the three stops that
                // are sent.
                for (int column = 0; column < Math.Min(columns.Length, 3); column++) {
                    var width = (int)graphics.MeasureString(columns[column] + Licensing.Decode("YFpp"), font).Width;
                    tabStops[column] = Math.Max(width, tabStops[column]);
                }
            }
        }
        // Scales the pixel widths by 7/10 with integer division, then turns them into cumulative
        // positions. For example, widths 50, 90 and 20 become 35, 63 and 14, which gives stops at
        // 35, 98 and 112.
        for (int column = 0; column < 3; column++)
            tabStops[column] = tabStops[column] * 7 / 10;
        for (int column = 1; column < 3; column++)
            tabStops[column] += tabStops[column - 1];
        // Message 203 is EM_SETTABSTOPS, sent with a count of 3 and the stop array.
        Utils.SendMessage(textBox.Handle, 203, 3, tabStops);
    }
    /// <summary>
    /// Message 256 is WM_KEYDOWN. The modifier test requires Control alone, so Ctrl+Shift+A falls
    /// through to the base handler. Returning true consumes the key after the log box selects all
    /// of its text.
    /// </summary>
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
        var keyCode = (Keys)(msg.WParam.ToInt32() & Convert.ToInt32(Keys.KeyCode));
        if (msg.Msg == 256 && keyCode == Keys.A && ModifierKeys == Keys.Control && logTextBox.Focused) {
            logTextBox.SelectAll();
            return true;
        }
        return base.ProcessCmdKey(ref msg, keyData);
    }
    private void OnLicenseClick(object sender, EventArgs e) {
        Utils.ShowDialog(new FormatEditorForm());
        // Refreshed because the licence dialog can change LicenseStatus.
        licenseButton.Text = Licensing.Decode("GQ..") + Settings.LicenseStatus;
    }
    protected override void Dispose(bool disposing) {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }
    /// <summary>
    /// Creates, lays out and wires every control. AcceptButton is Apply, so pressing Enter outside
    /// the multiline boxes saves without closing, while inside those boxes Enter inserts a line
    /// because AcceptsReturn is set.
    /// </summary>
    private void InitializeComponent() {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(OptionsForm));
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
        enabledCheckBox.Name = Licensing.Decode("XmdaW2VePGFeXGQ7a HE.");
        enabledCheckBox.Size = new Size(433, 17);
        enabledCheckBox.TabIndex = 16;
        enabledCheckBox.Text = Licensing.Decode(
                                            "H z5nWlt lXhk,Z2 1rYlp nGUJnZ WJnXhlQWm1 cYScZGU9aZW5ebBlwYmVlGVppaV5aaxlwYV5nGXJo biBrX hlsb WhpaV5dGWJnGW 1hXhldXltuYGBeayc.");
        enabledCheckBox.UseVisualStyleBackColor = false;
        cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        cancelButton.DialogResult = DialogResult.Cancel;
        cancelButton.Location = new Point(802, 442);
        cancelButton.Name = Licensing.Decode("XFp nXF 5lO25tbWhn");
        cancelButton.Size = new Size(75, 23);
        cancelButton.TabIndex = 19;
        cancelButton.Text = Licensing.Decode("Hzx a Z1 xeZQ..");
        cancelButton.UseVisualStyleBackColor = true;
        cancelButton.Click += OnCancelClick;
        applyButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        applyButton.Location = new Point(607, 442);
        applyButton.Name = Licensing.Decode("aGQ7bm1 t aGc.");
        applyButton.Size = new Size(75, 23);
        applyButton.TabIndex = 17;
        applyButton.Text = Licensing.Decode("HzppaWVy");
        applyButton.UseVisualStyleBackColor = true;
        applyButton.Click += OnApplyClick;
        tabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        tabControl.Controls.Add(generalTabPage);
        tabControl.Controls.Add(settingsTabPage);
        tabControl.Controls.Add(formatsTabPage);
        tabControl.Controls.Add(accessorsTabPage);
        tabControl.Controls.Add(substitutionsTabPage);
        tabControl.Controls.Add(logTabPage);
        tabControl.Location = new Point(100, 41);
        tabControl.Name = Licensing.Decode("Zlpi Z01a Wz xoZ21raGU.");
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
        generalTabPage.Name = Licensing.Decode("Z lpiZ 01a W0laYF4.");
        generalTabPage.Padding = new Padding(3);
        generalTabPage.Size = new Size(769, 366);
        generalTabPage.TabIndex = 0;
        generalTabPage.Text = Licensing.Decode("Pm dta2 JaZ x lCZ2ViZ14ZUFptXGE.");
        generalTabPage.UseVisualStyleBackColor = true;
        secondNoticeLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        secondNoticeLabel.AutoSize = true;
        secondNoticeLabel.ForeColor = SystemColors.GrayText;
        secondNoticeLabel.Location = new Point(20, 150);
        secondNoticeLabel.Name = Licensing.Decode("PGhdXj1 oZj 9u XGRu aVBaa2diZ2Ar");
        secondNoticeLabel.Size = new Size(197, 13);
        secondNoticeLabel.TabIndex = 24;
        secondNoticeLabel.Text = Licensing.Decode(
                                            "Wmdd GW F abBlsbWh paV 5dGW5sYmdgGWJ tG V9 oaxltYWJs GWxebGxiaGcn");
        secondNoticeLabel.Visible = false;
        firstNoticeLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        firstNoticeLabel.AutoSize = true;
        firstNoticeLabel.ForeColor = SystemColors.GrayText;
        firstNoticeLabel.Location = new Point(20, 133);
        firstNoticeLabel.Name = Licensing.Decode("PGhd Xj 1oZj9 uXGRua VBaa2diZ2Aq");
        firstNoticeLabel.Size = new Size(563, 13);
        firstNoticeLabel.TabIndex = 23;
        firstNoticeLabel.Text = Licensing.Decode(
                                            "R2h tXjMZPmdta2JaZ x lCZ2ViZ14 ZUFptXGEZYVps GV 1ebV 5cbV5dG VptG WVe W mxtGW 1w aBl laG dgGV1eZVpyb BlwYV5 nGWVoaGRiZ2 AZ bm kZ X 25 nXG1ia GcZYmdfaGtmWm1iaGcZb2JaGTxoXV5GaF1eZSU.");
        firstNoticeLabel.Visible = false;
        linkSeparatorLabel.AutoSize = true;
        linkSeparatorLabel.Location = new Point(241, 92);
        linkSeparatorLabel.Name = Licensing.Decode("ZVpb XmUqKQ..");
        linkSeparatorLabel.Size = new Size(44, 13);
        linkSeparatorLabel.TabIndex = 22;
        linkSeparatorLabel.Text = Licensing.Decode("Tmx eG Whuaw..");
        contactLinkLabel.AutoSize = true;
        contactLinkLabel.BackColor = Color.Transparent;
        contactLinkLabel.LinkColor = Color.DodgerBlue;
        contactLinkLabel.Location = new Point(391, 92);
        contactLinkLabel.Margin = new Padding(0);
        contactLinkLabel.Name = Licensing.Decode("ZWJnZ EVaW15lLA..");
        contactLinkLabel.Size = new Size(108, 13);
        contactLinkLabel.TabIndex = 21;
        contactLinkLabel.TabStop = true;
        contactLinkLabel.Text = Licensing.Decode("b G5p aWhr b TleZ21rYlpnJ1xoZg..");
        contactLinkLabel.LinkClicked += OnContactLinkClicked;
        linkJoinLabel.AutoSize = true;
        linkJoinLabel.Location = new Point(350, 92);
        linkJoinLabel.Name = Licensing.Decode("Z VpbXmUy");
        linkJoinLabel.Size = new Size(43, 13);
        linkJoinLabel.TabIndex = 20;
        linkJoinLabel.Text = Licensing.Decode("a GsZXmZ aYmU.");
        helpLinkLabel.AutoSize = true;
        helpLinkLabel.BackColor = Color.Transparent;
        helpLinkLabel.LinkColor = Color.DodgerBlue;
        helpLinkLabel.Location = new Point(284, 92);
        helpLinkLabel.Margin = new Padding(0);
        helpLinkLabel.Name = Licensing.Decode("ZW JnZEVaW15l Kw..");
        helpLinkLabel.Size = new Size(67, 13);
        helpLinkLabel.TabIndex = 19;
        helpLinkLabel.TabStop = true;
        helpLinkLabel.Text = Licensing.Decode("PGhnbVpcbRlfaGtm");
        helpLinkLabel.LinkClicked += OnHelpLinkClicked;
        linkPrefixLabel.AutoSize = true;
        linkPrefixLabel.Location = new Point(20, 92);
        linkPrefixLabel.Name = Licensing.Decode("ZVp bXmUx");
        linkPrefixLabel.Size = new Size(220, 13);
        linkPrefixLabel.TabIndex = 18;
        linkPrefixLabel.Text = Licensing.Decode(
                                            "SW toW2VeZmw4 GUxuYGBebG1ia GdsOBlJZV5 abF 4ZYF5tGWJnGW1oblxhGg..");
        descriptionLabel.AutoSize = true;
        descriptionLabel.Location = new Point(19, 56);
        descriptionLabel.Name = Licensing.Decode("Z VpbXmUw");
        descriptionLabel.Size = new Size(261, 13);
        descriptionLabel.TabIndex = 17;
        descriptionLabel.Text = Licensing.Decode(
                                            "Tmxe GW1hX hltWltsGV pbaG9eGW1 oGVxo Z19 iYG5 rXhk,Z2 1rYlpnGUJnZWJn XhlQWm1cYSc.");
        titleLabel.AutoSize = true;
        titleLabel.Font = new Font(Licensing.Decode("RmJca2hs aF9tGU xaZ 2w ZTF5rYl8."), 14F,
                             FontStyle.Regular, GraphicsUnit.Point, 0);
        titleLabel.Location = new Point(17, 14);
        titleLabel.Name = Licensing.Decode("Z VpbXmUq");
        titleLabel.Size = new Size(177, 24);
        titleLabel.TabIndex = 0;
        titleLabel.Text = Licensing.Decode("P m dta2JaZxlCZ2ViZ14 Z UFptXGE.");
        settingsTabPage.Controls.Add(hoverPopupsCheckBox);
        settingsTabPage.Controls.Add(decimalsUnitsLabel);
        settingsTabPage.Controls.Add(decimalsUpDown);
        settingsTabPage.Controls.Add(limitDecimalsCheckBox);
        settingsTabPage.Controls.Add(showRawPointersCheckBox);
        settingsTabPage.Controls.Add(maxWidthUnitsLabel);
        settingsTabPage.Controls.Add(maxWidthTextBox);
        settingsTabPage.Controls.Add(maxWidthLabel);
        settingsTabPage.Location = new Point(4, 22);
        settingsTabPage.Name = Licensing.Decode("bF 5tb W Jn YGxNWls.");
        settingsTabPage.Padding = new Padding(3);
        settingsTabPage.Size = new Size(769, 366);
        settingsTabPage.TabIndex = 5;
        settingsTabPage.Text = Licensing.Decode("TF5tb WJnYGw.");
        settingsTabPage.UseVisualStyleBackColor = true;
        hoverPopupsCheckBox.AutoSize = true;
        hoverPopupsCheckBox.Location = new Point(19, 102);
        hoverPopupsCheckBox.Name = Licensing.Decode("YWhv XmtJaGlua Ww8YV5 cZD tocQ..");
        hoverPopupsCheckBox.Size = new Size(464, 17);
        hoverPopupsCheckBox.TabIndex = 9;
        hoverPopupsCheckBox.Text = Licensing.Decode(
                                            "TGFocB lfbmVlJm9aZW5eGWloaW5pbBlwYV5nG WFob15rYmdgGW hnGVo Zb1plb l4ZIVxlY lxkYmdgGVo Z b1plbl4Z Wm VwWnJ sGW xha HB sGW1hXhlpaGluaSI.");
        hoverPopupsCheckBox.UseVisualStyleBackColor = true;
        decimalsUnitsLabel.AutoSize = true;
        decimalsUnitsLabel.Location = new Point(304, 77);
        decimalsUnitsLabel.Name = Licensing.Decode("ZVpbXmUrMA..");
        decimalsUnitsLabel.Size = new Size(80, 13);
        decimalsUnitsLabel.TabIndex = 8;
        decimalsUnitsLabel.Text = Licensing.Decode("X V5cYmZa ZRlpZ V pcXmwn");
        decimalsUpDown.Location = new Point(250, 75);
        decimalsUpDown.Maximum = 30;
        decimalsUpDown.Name = Licensing.Decode("ZW JmYm09XlxiZlp l bE5pPWhwZw..");
        decimalsUpDown.Size = new Size(51, 20);
        decimalsUpDown.TabIndex = 7;
        decimalsUpDown.Value = 4;
        limitDecimalsCheckBox.AutoSize = true;
        limitDecimalsCheckBox.Location = new Point(19, 76);
        limitDecimalsCheckBox.Margin = new Padding(0, 3, 0, 3);
        limitDecimalsCheckBox.Name = Licensing.Decode("Z WJmYm09XlxiZl plbDxhXl xkO2hx");
        limitDecimalsCheckBox.Size = new Size(229, 17);
        limitDecimalsCheckBox.TabIndex = 4;
        limitDecimalsCheckBox.Text = Licensing.Decode(
                                            "S2hu Z10ZX 2VoWm1sGVpnXRlda G 5 bZV5sGW1oGVoZZl pxYmZ uZhloXzM.");
        limitDecimalsCheckBox.UseVisualStyleBackColor = true;
        showRawPointersCheckBox.AutoSize = true;
        showRawPointersCheckBox.Location = new Point(19, 50);
        showRawPointersCheckBox.Name = Licensing.Decode("a1p wSWhiZ21ea2w8Y V5cZDt ocQ..");
        showRawPointersCheckBox.Size = new Size(628, 17);
        showRawPointersCheckBox.TabIndex = 3;
        showRawPointersCheckBox.Text = Licensing.Decode(
                                            "Qm cZPC QkJR ldY mxpZ VpyGWtacBlpa GJnbV5r GW9aZW5ebBl wYV 5nGW1 hXmteIGwZZ2gZ W 15tbV 5rGVplbV5r Z1ptYm9e G SFn bmV lGWloYmdtXmts GVprXhlaZXBacm wZX WJsaWVacl5dJRlrXmB aa11 lXmxsGWhfGW1hYmwZbF5tbWJnYCI.");
        showRawPointersCheckBox.UseVisualStyleBackColor = true;
        maxWidthUnitsLabel.AutoSize = true;
        maxWidthUnitsLabel.Location = new Point(210, 21);
        maxWidthUnitsLabel.Name = Licensing.Decode("ZVpbXm UrLQ..");
        maxWidthUnitsLabel.Size = new Size(113, 13);
        maxWidthUnitsLabel.TabIndex = 2;
        maxWidthUnitsLabel.Text = Licensing.Decode("XGFaa1pc bV5rb BkhX V5fWm5lb RkrKSI.");
        maxWidthTextBox.Location = new Point(150, 18);
        maxWidthTextBox.Name = Licensing.Decode("cGJdbWFNXnFtO2hx");
        maxWidthTextBox.Size = new Size(58, 20);
        maxWidthTextBox.TabIndex = 1;
        maxWidthTextBox.TextAlign = HorizontalAlignment.Right;
        maxWidthLabel.AutoSize = true;
        maxWidthLabel.Location = new Point(15, 21);
        maxWidthLabel.Name = Licensing.Decode("ZVpb XmUr LA..");
        maxWidthLabel.Size = new Size(132, 13);
        maxWidthLabel.TabIndex = 0;
        maxWidthLabel.Text = Licensing.Decode("Rlpx YmZ uZ hl wYl 1 tYRloXxla GW9aZW5eMw..");
        formatsTabPage.Controls.Add(formatsNoteLabel);
        formatsTabPage.Controls.Add(formatsExampleLabel);
        formatsTabPage.Controls.Add(formatsHintLabel);
        formatsTabPage.Controls.Add(formatsDetailLabel);
        formatsTabPage.Controls.Add(formatsTextBox);
        formatsTabPage.Controls.Add(formatsFormatLabel);
        formatsTabPage.Controls.Add(formatsDescriptionLabel);
        formatsTabPage.Controls.Add(formatsIntroLabel);
        formatsTabPage.Location = new Point(4, 22);
        formatsTabPage.Name = Licensing.Decode("aFtjXlxt TVp bSVp gXg..");
        formatsTabPage.Padding = new Padding(3);
        formatsTabPage.Size = new Size(769, 366);
        formatsTabPage.TabIndex = 1;
        formatsTabPage.Text = Licensing.Decode("SFtjXlxtGV1ibGllWnI.");
        formatsTabPage.UseVisualStyleBackColor = true;
        formatsNoteLabel.AutoSize = true;
        formatsNoteLabel.Location = new Point(47, 73);
        formatsNoteLabel.Name = Licensing.Decode("ZV pbXmUrLg..");
        formatsNoteLabel.Size = new Size(561, 13);
        formatsNoteLabel.TabIndex = 8;
        formatsNoteLabel.Text = Licensing.Decode(
                                            "UmhuGVxaZxll YmZibRltY V4ZZ25 mW1 5r G WhfG V1eXGJm WmUZaWVaXF5sGWJ nGV9 laFpt bBlaZ1 0ZXW huW2Ve bDM ZdGZeZ lteay UnK192GXBiZ WUZZWJmYm0Z bWF e GV1ib G llWnIZbWgZKxldXlxiZlplGWllWlxebCc.");
        formatsExampleLabel.AutoSize = true;
        formatsExampleLabel.Location = new Point(22, 57);
        formatsExampleLabel.Name = Licensing.Decode("ZV p bXmUrKw..");
        formatsExampleLabel.Size = new Size(595, 13);
        formatsExampleLabel.TabIndex = 7;
        formatsExampleLabel.Text = Licensing.Decode(
                                            "QW JnbTMZUmhu GVxaZxl ubF4ZT0 wZ XV5 bbmAZ X 2hrZ l ptGWxpXlx iX2J ea2wZYV5rXiUZXmA nGXRmXm Z b X m slXXYZbWgZXW Js aW VachliZxldXlx i ZlplJ Rli YGdoa2JnYBltYV4ZXV5 bbmBgXmsgbBlBXnEZbF5tbWJnYCc.");
        formatsHintLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        formatsHintLabel.AutoSize = true;
        formatsHintLabel.Location = new Point(614, 100);
        formatsHintLabel.Name = Licensing.Decode("ZVpbXmUrK g..");
        formatsHintLabel.Size = new Size(149, 13);
        formatsHintLabel.TabIndex = 6;
        formatsHintLabel.Text = Licensing.Decode(
                                            "H Bk8aGZ mX mdtGWViZ1 5 s GWVoaGQZZ WJkXh ltYWJsJw..");
        formatsDetailLabel.AutoSize = true;
        formatsDetailLabel.Location = new Point(22, 41);
        formatsDetailLabel.Name = Licensing.Decode("ZV pb XmUqMQ..");
        formatsDetailLabel.Size = new Size(572, 13);
        formatsDetailLabel.TabIndex = 4;
        formatsDetailLabel.Text = Licensing.Decode(
                                            "QWJnbT MZTmxeGW1hXhlPTBlQW m1 cYRlwYmdd aHAZbW gZX2J nXRlo bm0Z bWFeG W 1 yaV4ZJhlwYVptGXJo b hltYWJ nZBlib BlaG Us ,PE0lGW 1hXhldXltuYGB eaxlmYmBhbR ltYWJnZBlibBlaGW1aYEs,PE0n");
        formatsTextBox.AcceptsReturn = true;
        formatsTextBox.AcceptsTab = true;
        formatsTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        formatsTextBox.Location = new Point(10, 120);
        formatsTextBox.Multiline = true;
        formatsTextBox.Name = Licensing.Decode("X2hrZ lptbE 1e cW07aHE.");
        formatsTextBox.ScrollBars = ScrollBars.Both;
        formatsTextBox.Size = new Size(753, 239);
        formatsTextBox.TabIndex = 3;
        formatsTextBox.WordWrap = false;
        formatsTextBox.TextChanged += OnFormatsTextChanged;
        formatsFormatLabel.AutoSize = true;
        formatsFormatLabel.Location = new Point(7, 100);
        formatsFormatLabel.Name = Licensing.Decode("ZVpbXmUqMA..");
        formatsFormatLabel.Size = new Size(446, 13);
        formatsFormatLabel.TabIndex = 2;
        formatsFormatLabel.Text = Licensing.Decode(
                                            "Pn F aZmllX jM ZPEl o Ymd t GTVtW ls3GVV0 dHE lX XY lGXRyJV12 VXY ZbGFocGwZP EloYmdt GWJ nb G1 aZ1xebB labBl0Kisl GSwtdhkhWmVwWnJsGWJnGV1eXGJmWmUi");
        formatsDescriptionLabel.AutoSize = true;
        formatsDescriptionLabel.Location = new Point(7, 25);
        formatsDescriptionLabel.Name = Licensing.Decode("Z Vp bXmUqLw..");
        formatsDescriptionLabel.Size = new Size(735, 13);
        formatsDescriptionLabel.TabIndex = 1;
        formatsDescriptionLabel.Text = Licensing.Decode(
                                            "bmxiZ 2 AZdGZeZltea3Y ZbWgZXWJsaWVac hlaGWZeZ lteaxlvWm tiWltlXhlvWmV uXiUZWmd dGSFo aW 1ia GdaZWVyI hlaZxlaZ W1 ea2d abW JvXhlf aGtmWm0ZX2hr GWl oaW 5pbCcZGVJobhlcWmcZa15 fX msZbWgZbWF eGW hbY 15cbRl i bWxeZ V8ZbmxiZ2AZWmcZbmddXmtsXGhrXic.");
        formatsIntroLabel.AutoSize = true;
        formatsIntroLabel.Location = new Point(6, 9);
        formatsIntroLabel.Name = Licensing.Decode("ZV pbXmUu");
        formatsIntroLabel.Size = new Size(740, 13);
        formatsIntroLabel.TabIndex = 0;
        formatsIntroLabel.Text = Licensing.Decode(
                                            "TWgZXWJsaW VachlvWmVuX mwZX2 hrGWJn bG1aZ1x ebBloXxla GW1yaV4 lGV 1eX2JnXhla GV1 i bGllWn I Za25lXhl bXmVo cC cZG U5sXhltcGgZaGsZbWFr Xl4ZbVp b Jmxe aVprWm1 eX RlcaGVuZmd sMxl tYV4ZbX J pXhkh Ym dcZW5d YmdgGVp nchlnWmZebGlaXF4iJRlaGV9oa2ZabQ..");
        accessorsTabPage.Controls.Add(accessorsHintLabel);
        accessorsTabPage.Controls.Add(accessorsFormatLabel);
        accessorsTabPage.Controls.Add(accessorsDescriptionLabel);
        accessorsTabPage.Controls.Add(accessorsTextBox);
        accessorsTabPage.Controls.Add(accessorsIntroLabel);
        accessorsTabPage.Location = new Point(4, 22);
        accessorsTabPage.Name = Licensing.Decode("W lxcXmxsaGt NW ltJWmBe");
        accessorsTabPage.Padding = new Padding(3);
        accessorsTabPage.Size = new Size(769, 366);
        accessorsTabPage.TabIndex = 2;
        accessorsTabPage.Text = Licensing.Decode("Ol xcXm xs a GsZZl5tYWhdbA..");
        accessorsTabPage.UseVisualStyleBackColor = true;
        accessorsHintLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        accessorsHintLabel.AutoSize = true;
        accessorsHintLabel.Location = new Point(614, 49);
        accessorsHintLabel.Name = Licensing.Decode("ZVpbXmUq Mg..");
        accessorsHintLabel.Size = new Size(149, 13);
        accessorsHintLabel.TabIndex = 5;
        accessorsHintLabel.Text = Licensing.Decode(
                                            "HB k8 aGZm X mdtGWViZ15 s GWVoaG QZZ WJkX hltYWJsJw..");
        accessorsFormatLabel.AutoSize = true;
        accessorsFormatLabel.Location = new Point(7, 49);
        accessorsFormatLabel.Name = Licensing.Decode("ZVpbX mUqLg..");
        accessorsFormatLabel.Size = new Size(222, 13);
        accessorsFormatLabel.TabIndex = 4;
        accessorsFormatLabel.Text = Licensing.Decode(
                                            "PnFaZmllX jMZPEteXG0ZNW1aW zcZUGJd bWEZNW1aW zcZdGt i Y GFtJmVeX212");
        accessorsDescriptionLabel.AutoSize = true;
        accessorsDescriptionLabel.Location = new Point(7, 25);
        accessorsDescriptionLabel.Name = Licensing.Decode("Z Vpb XmUqLQ..");
        accessorsDescriptionLabel.Size = new Size(536, 13);
        accessorsDescriptionLabel.TabIndex = 3;
        accessorsDescriptionLabel.Text = Licensing.Decode(
                                            "IWJn XGVu XWJnYBla Z 3IZZ1 pmXmxpWlxeIiUZ bWFeGVpcXF 5sbGhrGWdaZl4lGVpnXRlaZxlIW 2NeX G0 ZPWJs aWVa chl e c WlrXmxs YmhnGSFsX l 4ZbWFeGRtI W2N eXG0ZXWJsaWVachsZbVpbIic.");
        accessorsTextBox.AcceptsReturn = true;
        accessorsTextBox.AcceptsTab = true;
        accessorsTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        accessorsTextBox.Location = new Point(10, 67);
        accessorsTextBox.Multiline = true;
        accessorsTextBox.Name = Licensing.Decode("Wl xcXm xsaG tN X nFtO2hx");
        accessorsTextBox.ScrollBars = ScrollBars.Vertical;
        accessorsTextBox.Size = new Size(753, 292);
        accessorsTextBox.TabIndex = 2;
        accessorsTextBox.TextChanged += OnAccessorsTextChanged;
        accessorsIntroLabel.AutoSize = true;
        accessorsIntroLabel.Location = new Point(6, 9);
        accessorsIntroLabel.Name = Licensing.Decode("ZVpbXmUv");
        accessorsIntroLabel.Size = new Size(708, 13);
        accessorsIntroLabel.TabIndex = 1;
        accessorsIntroLabel.Text = Licensing.Decode(
                                            "TWgZXWJsa W Vach laGW9aZW 5eGV9oaxlaZxlaXFxe bGxoaxlmXm1haF0ZXFp lZ SUZZW JkXhloW 2MnZ1pmXiEiGW hrGWkmN2o hIiUZbF 5t GW 5pGVoZa25lXhlbX mVocCcZGU5sX h ltYWteXhltWlsmbF5pWmta bV 5dG VxoZW5m Z2wzGW1hXhl tcmleGWhfGW1hXhloW2NeXG0.");
        substitutionsTabPage.Controls.Add(substitutionsHintLabel);
        substitutionsTabPage.Controls.Add(substitutionsTextBox);
        substitutionsTabPage.Controls.Add(substitutionsFormatLabel);
        substitutionsTabPage.Controls.Add(substitutionsDescriptionLabel);
        substitutionsTabPage.Controls.Add(substitutionsIntroLabel);
        substitutionsTabPage.Location = new Point(4, 22);
        substitutionsTabPage.Name = Licensing.Decode("aWteaWt oXF 5sbGhrT VpbSVpgXg..");
        substitutionsTabPage.Padding = new Padding(3);
        substitutionsTabPage.Size = new Size(769, 366);
        substitutionsTabPage.TabIndex = 4;
        substitutionsTabPage.Text = Licensing.Decode("PCg8 JCQZSW t ea Wto XF5sbGhr");
        substitutionsTabPage.UseVisualStyleBackColor = true;
        substitutionsHintLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        substitutionsHintLabel.AutoSize = true;
        substitutionsHintLabel.Location = new Point(614, 49);
        substitutionsHintLabel.Name = Licensing.Decode("Z VpbXm UrKQ..");
        substitutionsHintLabel.Size = new Size(149, 13);
        substitutionsHintLabel.TabIndex = 6;
        substitutionsHintLabel.Text = Licensing.Decode(
                                            "HBk8a GZmX mdt GWViZ 15sGWVoaGQZZW JkXhltYWJsJw..");
        substitutionsTextBox.AcceptsReturn = true;
        substitutionsTextBox.AcceptsTab = true;
        substitutionsTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        substitutionsTextBox.Location = new Point(10, 67);
        substitutionsTextBox.Multiline = true;
        substitutionsTextBox.Name = Licensing.Decode("aWt eaWtoXF5sbGhrTV 5 xb TtocQ..");
        substitutionsTextBox.ScrollBars = ScrollBars.Vertical;
        substitutionsTextBox.Size = new Size(753, 293);
        substitutionsTextBox.TabIndex = 3;
        substitutionsTextBox.TextChanged += OnSubstitutionsTextChanged;
        substitutionsFormatLabel.AutoSize = true;
        substitutionsFormatLabel.Location = new Point(7, 49);
        substitutionsFormatLabel.Name = Licensing.Decode("ZV pbX m UqLA..");
        substitutionsFormatLabel.Size = new Size(194, 13);
        substitutionsFormatLabel.TabIndex = 2;
        substitutionsFormatLabel.Text = Licensing.Decode(
                                            "NWxo bmtc XhltX nFt N x k1b V p bN xk1a15pZV pcXm ZeZ20ZbV5xbTc.");
        substitutionsDescriptionLabel.AutoSize = true;
        substitutionsDescriptionLabel.Location = new Point(7, 25);
        substitutionsDescriptionLabel.Name = Licensing.Decode("ZV p bXmU qKw..");
        substitutionsDescriptionLabel.Size = new Size(544, 13);
        substitutionsDescriptionLabel.TabIndex = 1;
        substitutionsDescriptionLabel.Text = Licensing.Decode(
                                            "Tmxe GW 1waBlt W lsZbF5pWmtabV5dGV xoZW5mZ2w lGW1hXhllXl9tJ mFa Z10ZbGJd Xh lgXm 1s GWteaWVaXF5dGVtyGW1hX h lrYmBhbSZh Wm d dGWxiXV4ZcGFeZxlpWmtsYmdgGTwoPCQkGVxoXV4n");
        substitutionsIntroLabel.AutoSize = true;
        substitutionsIntroLabel.Location = new Point(6, 9);
        substitutionsIntroLabel.Name = Licensing.Decode("ZVpbXmUqKg..");
        substitutionsIntroLabel.Size = new Size(628, 13);
        substitutionsIntroLabel.TabIndex = 0;
        substitutionsIntroLabel.Text = Licensing.Decode(
                                            "Ql8Zc mh ua xk 8KDwkJBlcaF 1eGW5sXm wZHF1eX2JnXm wZ b WFabRlc aG dfbmxe G W1h Xhk,Z2 1r YlpnG UJnZW JnXhlQ Wm1 cYRlpWmts XmslGXJob hl cWmcZbF 5 tGW5 pG W xobmtcX h lca F 1eGWteaWVaXF5mXmdtGWtuZV5sGWFea14n");
        logTabPage.Controls.Add(logTextBox);
        logTabPage.Location = new Point(4, 22);
        logTabPage.Name = Licensing.Decode("ZWhgTVpbSVpgXg..");
        logTabPage.Padding = new Padding(3);
        logTabPage.Size = new Size(769, 366);
        logTabPage.TabIndex = 3;
        logTabPage.Text = Licensing.Decode("PV5bbmAZZWhg");
        logTabPage.UseVisualStyleBackColor = true;
        logTextBox.BorderStyle = BorderStyle.None;
        logTextBox.Dock = DockStyle.Fill;
        logTextBox.Font = new Font(Licensing.Decode("PGhnb GhlWmw."), 8.25F, FontStyle.Regular,
                              GraphicsUnit.Point, 0);
        logTextBox.Location = new Point(3, 3);
        logTextBox.Margin = new Padding(0);
        logTextBox.Multiline = true;
        logTextBox.Name = Licensing.Decode("ZWhg TV5xbTtocQ..");
        logTextBox.ScrollBars = ScrollBars.Both;
        logTextBox.Size = new Size(763, 360);
        logTextBox.TabIndex = 0;
        logTextBox.WordWrap = false;
        websiteLinkLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        websiteLinkLabel.AutoSize = true;
        websiteLinkLabel.BackColor = Color.Transparent;
        websiteLinkLabel.LinkColor = Color.DodgerBlue;
        websiteLinkLabel.Location = new Point(11, 447);
        websiteLinkLabel.Name = Licensing.Decode("Xmdta2JaZ2 ViZ2RF W lteZQ..");
        websiteLinkLabel.Size = new Size(62, 13);
        websiteLinkLabel.TabIndex = 21;
        websiteLinkLabel.TabStop = true;
        websiteLinkLabel.Text = Licensing.Decode("Xmd ta2JaZydcaGY.");
        websiteLinkLabel.LinkClicked += OnWebsiteLinkClicked;
        scriptButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        scriptButton.AutoSize = true;
        scriptButton.BackColor = SystemColors.ButtonFace;
        scriptButton.FlatAppearance.BorderColor = SystemColors.ControlDark;
        scriptButton.FlatAppearance.BorderSize = 0;
        scriptButton.FlatStyle = FlatStyle.Flat;
        scriptButton.Image = Properties.Resources.script;
        scriptButton.ImageAlign = ContentAlignment.MiddleLeft;
        scriptButton.Location = new Point(100, 440);
        scriptButton.Name = Licensing.Decode("Wltobm07bm1taGc.");
        scriptButton.Padding = new Padding(2);
        scriptButton.Size = new Size(79, 27);
        scriptButton.TabIndex = 22;
        scriptButton.Text = Licensing.Decode("Oh9baG 5tJycn");
        scriptButton.TextAlign = ContentAlignment.MiddleRight;
        scriptButton.UseVisualStyleBackColor = false;
        scriptButton.Click += OnScriptClick;
        logoPictureBox.BackColor = Color.Transparent;
        logoPictureBox.Image = ((Image)(resources.GetObject(Licensing.Decode("aWJ cbW5rXjtocSonQmZaYF4."))));
        logoPictureBox.Location = new Point(16, 17);
        logoPictureBox.Name = Licensing.Decode("aWJcb W5rX jtocSo.");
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
        licenseButton.Image = Properties.Resources.key;
        licenseButton.ImageAlign = ContentAlignment.MiddleLeft;
        licenseButton.Location = new Point(190, 440);
        licenseButton.Name = Licensing.Decode("Z WJ cX mdsXjtub W1oZw..");
        licenseButton.Padding = new Padding(2);
        licenseButton.Size = new Size(222, 27);
        licenseButton.TabIndex = 24;
        licenseButton.Text = Licensing.Decode(
                                            "GU1 rYlplGWViXF5n bF4ZI Vx lYl xk GW1oGV5 nbV5rGWVi XF5nbF4ZZF5yIg..");
        licenseButton.TextAlign = ContentAlignment.MiddleLeft;
        licenseButton.TextImageRelation = TextImageRelation.ImageBeforeText;
        licenseButton.UseMnemonic = false;
        licenseButton.UseVisualStyleBackColor = false;
        licenseButton.Click += OnLicenseClick;
        okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        okButton.Location = new Point(688, 442);
        okButton.Name = Licensing.Decode("W mlpZXI6Z 108 ZWhs XjtubW1oZw..");
        okButton.Size = new Size(108, 23);
        okButton.TabIndex = 18;
        okButton.Text = Licensing.Decode("OmlpZXIZWmddGTxlH 2hsXg..");
        okButton.UseVisualStyleBackColor = true;
        okButton.Click += OnOkClick;
        AcceptButton = applyButton;
        AutoScaleDimensions = new SizeF(6F, 13F);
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
        Icon =
            ((Icon)(resources.GetObject(Licensing.Decode("HW1hY mwnQlxo Zw.."))));
        MinimumSize = new Size(905, 450);
        Name = Licensing.Decode("PGhn X 2JgP2 hrZg..");
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = Licensing.Decode("Pmdta 2JaZxlCZ2ViZ14ZU FptXGE.");
        FormClosed += OnFormClosed;
        Paint += OnFormPaint;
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
