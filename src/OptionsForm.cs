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
    private static OptionsForm instance;
    private IContainer components;
    private CheckBox enabledCheckBox;
    private Button cancelButton;
    private Button applyButton;
    private TabControl tabControl;
    private TabPage generalTabPage;
    private Label titleLabel;
    private TabPage variableColumnTabPage;
    private TabPage threeColumnTabPage;
    private Label variableColumnIntroLabel;
    private Label threeColumnIntroLabel;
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
    private TabPage twoColumnTabPage;
    private Label twoColumnDescriptionLabel;
    private Label twoColumnIntroLabel;
    private TextBox twoColumnTextBox;
    private Label twoColumnFormatLabel;
    private Label threeColumnFormatLabel;
    private Label threeColumnDescriptionLabel;
    private TextBox threeColumnTextBox;
    private TextBox variableColumnTextBox;
    private Label variableColumnFormatLabel;
    private Label variableColumnDescriptionLabel;
    private Label variableColumnDetailLabel;
    private Label threeColumnHintLabel;
    private Label twoColumnHintLabel;
    private Label variableColumnHintLabel;
    private Label secondNoticeLabel;
    private Label firstNoticeLabel;
    private Label variableColumnExampleLabel;
    private TabPage settingsTabPage;
    private Label limitUnitsLabel;
    private TextBox limitTextBox;
    private Label limitLabel;
    private CheckBox firstOptionCheckBox;
    private Label variableColumnNoteLabel;
    private Label countUnitsLabel;
    private NumericUpDown countUpDown;
    private CheckBox countCheckBox;
    private CheckBox lastOptionCheckBox;
    private Button licenseButton;
    private Button okButton;
    // Whether the last OnApplyClick found every value valid and saved them.
    private bool applied;
    /// <summary>
    /// showCmd 4, used by every link handler, is SW_SHOWNOACTIVATE.
    /// </summary>
    [DllImport("shell32.dll", EntryPoint = "ShellExecuteA")]
    public static extern IntPtr ShellExecuteA(IntPtr hwnd, string operation, string file, string paramaters,
                                              string directory, int showCmd);
    /// <summary>
    /// Keeps a single modeless dialog. A second call brings the open one forward instead of
    /// creating another.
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
        InitializeComponent();
        Settings.Load();
        enabledCheckBox.Checked = Settings.IsEnabled;
        limitTextBox.Text = string.Format(Licensing.Decode("dCl2"), Settings.MaxWidth);
        firstOptionCheckBox.Checked = Settings.ShowRawPointers;
        countCheckBox.Checked = Settings.LimitDecimals;
        // countUpDown allows 0 to 30, so a stored Count outside that range makes this assignment
        // throw.
        countUpDown.Value = Settings.LimitDecimalsTo;
        lastOptionCheckBox.Checked = Settings.HoverPopups;
        logTextBox.Text = DebugLog.GetAll();
        licenseButton.Text = Licensing.Decode("G Q..") + Settings.LicenseStatus;
        // Both notices are shown only when LicenseState is 2 or more.
        firstNoticeLabel.Visible = secondNoticeLabel.Visible = Settings.PendingPinnedPopups >= 2;
        var shortcutText = "";
        var commands = (Commands2)Utils.GetDte().Commands;
        EnvDTE.Command command = null;
        // Item throws when the command is not registered, and the shortcut hint is then left
        // empty.
        try {
            command = commands.Item(Licensing.Decode("TWh oZWwn Pmdta2J aZ0JnZWJnXlBabVxhTWhgYGVe PWJsaWVacg.."), 0);
        } catch (Exception) {
        }
        if (command != null) {
            object[] bindings = (object[])command.Bindings;
            if (bindings != null && bindings.Length != 0) {
                // Picks the shortest binding. A binding reads like "Global::Ctrl+Q". Splitting on
                // ':' gives "Global", "" and "Ctrl+Q", and the last part is the key chord.
                string shortest = bindings[0].ToString();
                for (int index = 1; index < bindings.Length; index++)
                    if (bindings[index].ToString().Length < shortest.Length)
                        shortest = bindings[index].ToString();
                string[] parts = shortest.Split(new[] {':', ':'});
                var keys = parts[parts.Length - 1];
                if (keys.Length > 0)
                    shortcutText = Licensing.Decode("GSFBY m0Z") + keys +
                                   Licensing.Decode("GWJnGW1hXh leXWJt aGsZbW gZbWhgYGVeG W1hYmwi");
            }
        }
        enabledCheckBox.Text += shortcutText;
        var builder = new StringBuilder();
        foreach (List<string> row in Settings.Substitutions) {
            var line = string.Join(Licensing.Decode("Ag.."), row) + Licensing.Decode("BgM.");
            builder.Append(line);
        }
        twoColumnTextBox.Text = builder.ToString();
        builder.Clear();
        foreach (List<string> row in Settings.Accessors) {
            var line = string.Join(Licensing.Decode("Ag.."), row) + Licensing.Decode("BgM.");
            builder.Append(line);
        }
        threeColumnTextBox.Text = builder.ToString();
        builder.Clear();
        foreach (List<string> row in Settings.Formats) {
            var line = string.Join(Licensing.Decode("Ag.."), row) + Licensing.Decode("BgM.");
            builder.Append(line);
        }
        variableColumnTextBox.Text = builder.ToString();
        Settings.CheckTrial(false, true);
    }
    private void OnApplyClick(object sender, EventArgs e) {
        // All three tables and the limit are checked before anything is written to Settings, so
        // the first failure leaves the stored settings unchanged.
        applied = false;
        List<List<string>> twoColumnRows = ParseRows(twoColumnTextBox, 2, 0, twoColumnTabPage);
        if (twoColumnRows == null)
            return;
        List<List<string>> threeColumnRows = ParseRows(threeColumnTextBox, 3, 0, threeColumnTabPage);
        if (threeColumnRows == null)
            return;
        List<List<string>> variableColumnRows = ParseRows(variableColumnTextBox, 1, 2, variableColumnTabPage);
        if (variableColumnRows == null)
            return;
        int limit;
        if (!int.TryParse(limitTextBox.Text, out limit)) {
            tabControl.SelectedTab = settingsTabPage;
            Utils.ShowError(
                  Licensing.Decode("TWFeGW ZacW Jmb mYZcGJ d bWEZZ15eXWwZ bWgZW 14ZWhlnbmZbXmsn"));
            limitTextBox.Focus();
            return;
        }
        // Limits below 8 are refused.
        if (limit < 8) {
            tabControl.SelectedTab = settingsTabPage;
            Utils.ShowError(
                  Licensing.Decode("TWFeGWZa cWJ mbm YZcGJd b WEZZ1 5eXWwZ bW gZW14ZWm0 ZZV5abG0ZMSc."));
            limitTextBox.Focus();
            return;
        }
        // Reloads first, so settings this form does not edit keep their stored values when saved.
        Settings.Load();
        Settings.CheckTrial(false, true);
        Settings.MaxWidth = limit;
        Settings.ShowRawPointers = firstOptionCheckBox.Checked;
        Settings.LimitDecimals = countCheckBox.Checked;
        Settings.LimitDecimalsTo = (int)countUpDown.Value;
        Settings.HoverPopups = lastOptionCheckBox.Checked;
        Settings.SetEnabled(enabledCheckBox.Checked);
        Settings.SetSubstitutions(twoColumnRows);
        Settings.SetAccessors(threeColumnRows);
        Settings.SetFormats(variableColumnRows);
        Settings.Save();
        applied = true;
    }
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
    /// Cleared here so the next ShowOptions builds a new form instead of reusing a closed one.
    /// </summary>
    private void OnFormClosed(object sender, FormClosedEventArgs e) {
        instance = null;
    }
    /// <summary>
    /// Returns one row per line, or null after showing an error and selecting errorTab. Blank lines
    /// become empty rows, so an empty box yields one empty row rather than none. A line may hold
    /// numColumns to numColumns + optionalColumns tab-separated cells. For the variable table (1,
    /// 2) that means 1 to 3 cells.
    /// </summary>
    private List<List<string>> ParseRows(TextBox textBox, int numColumns, int optionalColumns, TabPage errorTab) {
        string[] lines =
            textBox.Text.Replace(Licensing.Decode("Bg.."), "")
                   .Trim()
                   .Split('\n');
        var rows = new List<List<string>>();
        // Counts from the first line left after the whole text was trimmed.
        int lineNumber = 1;
        foreach (string line in lines) {
            string trimmed = line.Trim(' ', '\r');
            if (trimmed == "")
                rows.Add(new List<string>());
            else if (trimmed.StartsWith(Licensing.Decode("HA..")))
                rows.Add(new List<string> {line});
            else {
                // Only spaces and carriage returns were trimmed, so a trailing tab adds an empty
                // cell that counts toward the limit.
                string[] columns = trimmed.Split('\t');
                if (columns.Length < numColumns || columns.Length > numColumns + optionalColumns) {
                    tabControl.SelectedTab = errorTab;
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
        ScriptForm scriptForm = new ScriptForm();
        Utils.ShowDialog(scriptForm);
    }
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
    private void OnTwoColumnTextChanged(object sender, EventArgs e) {
        SetTabStops(twoColumnTextBox);
    }
    private void OnThreeColumnTextChanged(object sender, EventArgs e) {
        SetTabStops(threeColumnTextBox);
    }
    private void OnVariableColumnTextChanged(object sender, EventArgs e) {
        SetTabStops(variableColumnTextBox);
    }
    /// <summary>
    /// Sets three tab stops on the box from the widest text in each of its first three
    /// tab-separated columns, so the columns line up. Every line is measured again on each text
    /// change. Each stop starts at 20 and only grows from there.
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
                for (int column = 0; column < Math.Min(columns.Length, 3); column++) {
                    var width = (int)graphics.MeasureString(columns[column] + Licensing.Decode("YFpp"), font).Width;
                    tabStops[column] = Math.Max(width, tabStops[column]);
                }
            }
        }
        // Widths are scaled by 7/10 and then summed into positions. Measured widths of 100, 60 and
        // 20 become 70, 42 and 14, which gives stops at 70, 112 and 126.
        for (int column = 0; column < 3; column++)
            tabStops[column] = tabStops[column] * 7 / 10;
        for (int column = 1; column < 3; column++)
            tabStops[column] += tabStops[column - 1];
        // 203 is EM_SETTABSTOPS. The array holds the three absolute stop positions.
        Utils.SendMessage(textBox.Handle, 203, 3, tabStops);
    }
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
        var keyCode = (Keys)(msg.WParam.ToInt32() & Convert.ToInt32(Keys.KeyCode));
        // 256 is WM_KEYDOWN. A multiline TextBox does not select all on Ctrl+A by itself, so it is
        // done here for the log box. ModifierKeys must be exactly Control, so Ctrl+Shift+A passes
        // through.
        if (msg.Msg == 256 && keyCode == Keys.A && ModifierKeys == Keys.Control && logTextBox.Focused) {
            logTextBox.SelectAll();
            return true;
        }
        return base.ProcessCmdKey(ref msg, keyData);
    }
    private void OnLicenseClick(object sender, EventArgs e) {
        Utils.ShowDialog(new FormatEditorForm());
        // Refreshed because the licence dialog can change LicenseText.
        licenseButton.Text = Licensing.Decode("GQ..") + Settings.LicenseStatus;
    }
    protected override void Dispose(bool disposing) {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }
    /// <summary>
    /// AcceptButton is Apply, but the rule boxes set AcceptsReturn, so Enter inside them inserts a
    /// new line instead.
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
        lastOptionCheckBox = new CheckBox();
        countUnitsLabel = new Label();
        countUpDown = new NumericUpDown();
        countCheckBox = new CheckBox();
        firstOptionCheckBox = new CheckBox();
        limitUnitsLabel = new Label();
        limitTextBox = new TextBox();
        limitLabel = new Label();
        variableColumnTabPage = new TabPage();
        variableColumnNoteLabel = new Label();
        variableColumnExampleLabel = new Label();
        variableColumnHintLabel = new Label();
        variableColumnDetailLabel = new Label();
        variableColumnTextBox = new TextBox();
        variableColumnFormatLabel = new Label();
        variableColumnDescriptionLabel = new Label();
        variableColumnIntroLabel = new Label();
        threeColumnTabPage = new TabPage();
        threeColumnHintLabel = new Label();
        threeColumnFormatLabel = new Label();
        threeColumnDescriptionLabel = new Label();
        threeColumnTextBox = new TextBox();
        threeColumnIntroLabel = new Label();
        twoColumnTabPage = new TabPage();
        twoColumnHintLabel = new Label();
        twoColumnTextBox = new TextBox();
        twoColumnFormatLabel = new Label();
        twoColumnDescriptionLabel = new Label();
        twoColumnIntroLabel = new Label();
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
        ((ISupportInitialize)countUpDown).BeginInit();
        variableColumnTabPage.SuspendLayout();
        threeColumnTabPage.SuspendLayout();
        twoColumnTabPage.SuspendLayout();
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
        tabControl.Controls.Add(variableColumnTabPage);
        tabControl.Controls.Add(threeColumnTabPage);
        tabControl.Controls.Add(twoColumnTabPage);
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
        settingsTabPage.Controls.Add(lastOptionCheckBox);
        settingsTabPage.Controls.Add(countUnitsLabel);
        settingsTabPage.Controls.Add(countUpDown);
        settingsTabPage.Controls.Add(countCheckBox);
        settingsTabPage.Controls.Add(firstOptionCheckBox);
        settingsTabPage.Controls.Add(limitUnitsLabel);
        settingsTabPage.Controls.Add(limitTextBox);
        settingsTabPage.Controls.Add(limitLabel);
        settingsTabPage.Location = new Point(4, 22);
        settingsTabPage.Name = Licensing.Decode("bF 5tb W Jn YGxNWls.");
        settingsTabPage.Padding = new Padding(3);
        settingsTabPage.Size = new Size(769, 366);
        settingsTabPage.TabIndex = 5;
        settingsTabPage.Text = Licensing.Decode("TF5tb WJnYGw.");
        settingsTabPage.UseVisualStyleBackColor = true;
        lastOptionCheckBox.AutoSize = true;
        lastOptionCheckBox.Location = new Point(19, 102);
        lastOptionCheckBox.Name = Licensing.Decode("YWhv XmtJaGlua Ww8YV5 cZD tocQ..");
        lastOptionCheckBox.Size = new Size(464, 17);
        lastOptionCheckBox.TabIndex = 9;
        lastOptionCheckBox.Text = Licensing.Decode(
                                            "TGFocB lfbmVlJm9aZW5eGWloaW5pbBlwYV5nG WFob15rYmdgGW hnGVo Zb1plb l4ZIVxlY lxkYmdgGVo Z b1plbl4Z Wm VwWnJ sGW xha HB sGW1hXhlpaGluaSI.");
        lastOptionCheckBox.UseVisualStyleBackColor = true;
        countUnitsLabel.AutoSize = true;
        countUnitsLabel.Location = new Point(304, 77);
        countUnitsLabel.Name = Licensing.Decode("ZVpbXmUrMA..");
        countUnitsLabel.Size = new Size(80, 13);
        countUnitsLabel.TabIndex = 8;
        countUnitsLabel.Text = Licensing.Decode("X V5cYmZa ZRlpZ V pcXmwn");
        countUpDown.Location = new Point(250, 75);
        countUpDown.Maximum = 30;
        countUpDown.Name = Licensing.Decode("ZW JmYm09XlxiZlp l bE5pPWhwZw..");
        countUpDown.Size = new Size(51, 20);
        countUpDown.TabIndex = 7;
        countUpDown.Value = 4;
        countCheckBox.AutoSize = true;
        countCheckBox.Location = new Point(19, 76);
        countCheckBox.Margin = new Padding(0, 3, 0, 3);
        countCheckBox.Name = Licensing.Decode("Z WJmYm09XlxiZl plbDxhXl xkO2hx");
        countCheckBox.Size = new Size(229, 17);
        countCheckBox.TabIndex = 4;
        countCheckBox.Text = Licensing.Decode(
                                            "S2hu Z10ZX 2VoWm1sGVpnXRlda G 5 bZV5sGW1oGVoZZl pxYmZ uZhloXzM.");
        countCheckBox.UseVisualStyleBackColor = true;
        firstOptionCheckBox.AutoSize = true;
        firstOptionCheckBox.Location = new Point(19, 50);
        firstOptionCheckBox.Name = Licensing.Decode("a1p wSWhiZ21ea2w8Y V5cZDt ocQ..");
        firstOptionCheckBox.Size = new Size(628, 17);
        firstOptionCheckBox.TabIndex = 3;
        firstOptionCheckBox.Text = Licensing.Decode(
                                            "Qm cZPC QkJR ldY mxpZ VpyGWtacBlpa GJnbV5r GW9aZW5ebBl wYV 5nGW1 hXmteIGwZZ2gZ W 15tbV 5rGVplbV5r Z1ptYm9e G SFn bmV lGWloYmdtXmts GVprXhlaZXBacm wZX WJsaWVacl5dJRlrXmB aa11 lXmxsGWhfGW1hYmwZbF5tbWJnYCI.");
        firstOptionCheckBox.UseVisualStyleBackColor = true;
        limitUnitsLabel.AutoSize = true;
        limitUnitsLabel.Location = new Point(210, 21);
        limitUnitsLabel.Name = Licensing.Decode("ZVpbXm UrLQ..");
        limitUnitsLabel.Size = new Size(113, 13);
        limitUnitsLabel.TabIndex = 2;
        limitUnitsLabel.Text = Licensing.Decode("XGFaa1pc bV5rb BkhX V5fWm5lb RkrKSI.");
        limitTextBox.Location = new Point(150, 18);
        limitTextBox.Name = Licensing.Decode("cGJdbWFNXnFtO2hx");
        limitTextBox.Size = new Size(58, 20);
        limitTextBox.TabIndex = 1;
        limitTextBox.TextAlign = HorizontalAlignment.Right;
        limitLabel.AutoSize = true;
        limitLabel.Location = new Point(15, 21);
        limitLabel.Name = Licensing.Decode("ZVpb XmUr LA..");
        limitLabel.Size = new Size(132, 13);
        limitLabel.TabIndex = 0;
        limitLabel.Text = Licensing.Decode("Rlpx YmZ uZ hl wYl 1 tYRloXxla GW9aZW5eMw..");
        variableColumnTabPage.Controls.Add(variableColumnNoteLabel);
        variableColumnTabPage.Controls.Add(variableColumnExampleLabel);
        variableColumnTabPage.Controls.Add(variableColumnHintLabel);
        variableColumnTabPage.Controls.Add(variableColumnDetailLabel);
        variableColumnTabPage.Controls.Add(variableColumnTextBox);
        variableColumnTabPage.Controls.Add(variableColumnFormatLabel);
        variableColumnTabPage.Controls.Add(variableColumnDescriptionLabel);
        variableColumnTabPage.Controls.Add(variableColumnIntroLabel);
        variableColumnTabPage.Location = new Point(4, 22);
        variableColumnTabPage.Name = Licensing.Decode("aFtjXlxt TVp bSVp gXg..");
        variableColumnTabPage.Padding = new Padding(3);
        variableColumnTabPage.Size = new Size(769, 366);
        variableColumnTabPage.TabIndex = 1;
        variableColumnTabPage.Text = Licensing.Decode("SFtjXlxtGV1ibGllWnI.");
        variableColumnTabPage.UseVisualStyleBackColor = true;
        variableColumnNoteLabel.AutoSize = true;
        variableColumnNoteLabel.Location = new Point(47, 73);
        variableColumnNoteLabel.Name = Licensing.Decode("ZV pbXmUrLg..");
        variableColumnNoteLabel.Size = new Size(561, 13);
        variableColumnNoteLabel.TabIndex = 8;
        variableColumnNoteLabel.Text = Licensing.Decode(
                                            "UmhuGVxaZxll YmZibRltY V4ZZ25 mW1 5r G WhfG V1eXGJm WmUZaWVaXF5sGWJ nGV9 laFpt bBlaZ1 0ZXW huW2Ve bDM ZdGZeZ lteay UnK192GXBiZ WUZZWJmYm0Z bWF e GV1ib G llWnIZbWgZKxldXlxiZlplGWllWlxebCc.");
        variableColumnExampleLabel.AutoSize = true;
        variableColumnExampleLabel.Location = new Point(22, 57);
        variableColumnExampleLabel.Name = Licensing.Decode("ZV p bXmUrKw..");
        variableColumnExampleLabel.Size = new Size(595, 13);
        variableColumnExampleLabel.TabIndex = 7;
        variableColumnExampleLabel.Text = Licensing.Decode(
                                            "QW JnbTMZUmhu GVxaZxl ubF4ZT0 wZ XV5 bbmAZ X 2hrZ l ptGWxpXlx iX2J ea2wZYV5rXiUZXmA nGXRmXm Z b X m slXXYZbWgZXW Js aW VachliZxldXlx i ZlplJ Rli YGdoa2JnYBltYV4ZXV5 bbmBgXmsgbBlBXnEZbF5tbWJnYCc.");
        variableColumnHintLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        variableColumnHintLabel.AutoSize = true;
        variableColumnHintLabel.Location = new Point(614, 100);
        variableColumnHintLabel.Name = Licensing.Decode("ZVpbXmUrK g..");
        variableColumnHintLabel.Size = new Size(149, 13);
        variableColumnHintLabel.TabIndex = 6;
        variableColumnHintLabel.Text = Licensing.Decode(
                                            "H Bk8aGZ mX mdtGWViZ1 5 s GWVoaGQZZ WJkXh ltYWJsJw..");
        variableColumnDetailLabel.AutoSize = true;
        variableColumnDetailLabel.Location = new Point(22, 41);
        variableColumnDetailLabel.Name = Licensing.Decode("ZV pb XmUqMQ..");
        variableColumnDetailLabel.Size = new Size(572, 13);
        variableColumnDetailLabel.TabIndex = 4;
        variableColumnDetailLabel.Text = Licensing.Decode(
                                            "QWJnbT MZTmxeGW1hXhlPTBlQW m1 cYRlwYmdd aHAZbW gZX2J nXRlo bm0Z bWFeG W 1 yaV4ZJhlwYVptGXJo b hltYWJ nZBlib BlaG Us ,PE0lGW 1hXhldXltuYGB eaxlmYmBhbR ltYWJnZBlibBlaGW1aYEs,PE0n");
        variableColumnTextBox.AcceptsReturn = true;
        variableColumnTextBox.AcceptsTab = true;
        variableColumnTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        variableColumnTextBox.Location = new Point(10, 120);
        variableColumnTextBox.Multiline = true;
        variableColumnTextBox.Name = Licensing.Decode("X2hrZ lptbE 1e cW07aHE.");
        variableColumnTextBox.ScrollBars = ScrollBars.Both;
        variableColumnTextBox.Size = new Size(753, 239);
        variableColumnTextBox.TabIndex = 3;
        variableColumnTextBox.WordWrap = false;
        variableColumnTextBox.TextChanged += OnVariableColumnTextChanged;
        variableColumnFormatLabel.AutoSize = true;
        variableColumnFormatLabel.Location = new Point(7, 100);
        variableColumnFormatLabel.Name = Licensing.Decode("ZVpbXmUqMA..");
        variableColumnFormatLabel.Size = new Size(446, 13);
        variableColumnFormatLabel.TabIndex = 2;
        variableColumnFormatLabel.Text = Licensing.Decode(
                                            "Pn F aZmllX jM ZPEl o Ymd t GTVtW ls3GVV0 dHE lX XY lGXRyJV12 VXY ZbGFocGwZP EloYmdt GWJ nb G1 aZ1xebB labBl0Kisl GSwtdhkhWmVwWnJsGWJnGV1eXGJmWmUi");
        variableColumnDescriptionLabel.AutoSize = true;
        variableColumnDescriptionLabel.Location = new Point(7, 25);
        variableColumnDescriptionLabel.Name = Licensing.Decode("Z Vp bXmUqLw..");
        variableColumnDescriptionLabel.Size = new Size(735, 13);
        variableColumnDescriptionLabel.TabIndex = 1;
        variableColumnDescriptionLabel.Text = Licensing.Decode(
                                            "bmxiZ 2 AZdGZeZltea3Y ZbWgZXWJsaWVac hlaGWZeZ lteaxlvWm tiWltlXhlvWmV uXiUZWmd dGSFo aW 1ia GdaZWVyI hlaZxlaZ W1 ea2d abW JvXhlf aGtmWm0ZX2hr GWl oaW 5pbCcZGVJobhlcWmcZa15 fX msZbWgZbWF eGW hbY 15cbRl i bWxeZ V8ZbmxiZ2AZWmcZbmddXmtsXGhrXic.");
        variableColumnIntroLabel.AutoSize = true;
        variableColumnIntroLabel.Location = new Point(6, 9);
        variableColumnIntroLabel.Name = Licensing.Decode("ZV pbXmUu");
        variableColumnIntroLabel.Size = new Size(740, 13);
        variableColumnIntroLabel.TabIndex = 0;
        variableColumnIntroLabel.Text = Licensing.Decode(
                                            "TWgZXWJsaW VachlvWmVuX mwZX2 hrGWJn bG1aZ1x ebBloXxla GW1yaV4 lGV 1eX2JnXhla GV1 i bGllWn I Za25lXhl bXmVo cC cZG U5sXhltcGgZaGsZbWFr Xl4ZbVp b Jmxe aVprWm1 eX RlcaGVuZmd sMxl tYV4ZbX J pXhkh Ym dcZW5d YmdgGVp nchlnWmZebGlaXF4iJRlaGV9oa2ZabQ..");
        threeColumnTabPage.Controls.Add(threeColumnHintLabel);
        threeColumnTabPage.Controls.Add(threeColumnFormatLabel);
        threeColumnTabPage.Controls.Add(threeColumnDescriptionLabel);
        threeColumnTabPage.Controls.Add(threeColumnTextBox);
        threeColumnTabPage.Controls.Add(threeColumnIntroLabel);
        threeColumnTabPage.Location = new Point(4, 22);
        threeColumnTabPage.Name = Licensing.Decode("W lxcXmxsaGt NW ltJWmBe");
        threeColumnTabPage.Padding = new Padding(3);
        threeColumnTabPage.Size = new Size(769, 366);
        threeColumnTabPage.TabIndex = 2;
        threeColumnTabPage.Text = Licensing.Decode("Ol xcXm xs a GsZZl5tYWhdbA..");
        threeColumnTabPage.UseVisualStyleBackColor = true;
        threeColumnHintLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        threeColumnHintLabel.AutoSize = true;
        threeColumnHintLabel.Location = new Point(614, 49);
        threeColumnHintLabel.Name = Licensing.Decode("ZVpbXmUq Mg..");
        threeColumnHintLabel.Size = new Size(149, 13);
        threeColumnHintLabel.TabIndex = 5;
        threeColumnHintLabel.Text = Licensing.Decode(
                                            "HB k8 aGZm X mdtGWViZ15 s GWVoaG QZZ WJkX hltYWJsJw..");
        threeColumnFormatLabel.AutoSize = true;
        threeColumnFormatLabel.Location = new Point(7, 49);
        threeColumnFormatLabel.Name = Licensing.Decode("ZVpbX mUqLg..");
        threeColumnFormatLabel.Size = new Size(222, 13);
        threeColumnFormatLabel.TabIndex = 4;
        threeColumnFormatLabel.Text = Licensing.Decode(
                                            "PnFaZmllX jMZPEteXG0ZNW1aW zcZUGJd bWEZNW1aW zcZdGt i Y GFtJmVeX212");
        threeColumnDescriptionLabel.AutoSize = true;
        threeColumnDescriptionLabel.Location = new Point(7, 25);
        threeColumnDescriptionLabel.Name = Licensing.Decode("Z Vpb XmUqLQ..");
        threeColumnDescriptionLabel.Size = new Size(536, 13);
        threeColumnDescriptionLabel.TabIndex = 3;
        threeColumnDescriptionLabel.Text = Licensing.Decode(
                                            "IWJn XGVu XWJnYBla Z 3IZZ1 pmXmxpWlxeIiUZ bWFeGVpcXF 5sbGhrGWdaZl4lGVpnXRlaZxlIW 2NeX G0 ZPWJs aWVa chl e c WlrXmxs YmhnGSFsX l 4ZbWFeGRtI W2N eXG0ZXWJsaWVachsZbVpbIic.");
        threeColumnTextBox.AcceptsReturn = true;
        threeColumnTextBox.AcceptsTab = true;
        threeColumnTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        threeColumnTextBox.Location = new Point(10, 67);
        threeColumnTextBox.Multiline = true;
        threeColumnTextBox.Name = Licensing.Decode("Wl xcXm xsaG tN X nFtO2hx");
        threeColumnTextBox.ScrollBars = ScrollBars.Vertical;
        threeColumnTextBox.Size = new Size(753, 292);
        threeColumnTextBox.TabIndex = 2;
        threeColumnTextBox.TextChanged += OnThreeColumnTextChanged;
        threeColumnIntroLabel.AutoSize = true;
        threeColumnIntroLabel.Location = new Point(6, 9);
        threeColumnIntroLabel.Name = Licensing.Decode("ZVpbXmUv");
        threeColumnIntroLabel.Size = new Size(708, 13);
        threeColumnIntroLabel.TabIndex = 1;
        threeColumnIntroLabel.Text = Licensing.Decode(
                                            "TWgZXWJsa W Vach laGW9aZW 5eGV9oaxlaZxlaXFxe bGxoaxlmXm1haF0ZXFp lZ SUZZW JkXhloW 2MnZ1pmXiEiGW hrGWkmN2o hIiUZbF 5t GW 5pGVoZa25lXhlbX mVocCcZGU5sX h ltYWteXhltWlsmbF5pWmta bV 5dG VxoZW5m Z2wzGW1hXhl tcmleGWhfGW1hXhloW2NeXG0.");
        twoColumnTabPage.Controls.Add(twoColumnHintLabel);
        twoColumnTabPage.Controls.Add(twoColumnTextBox);
        twoColumnTabPage.Controls.Add(twoColumnFormatLabel);
        twoColumnTabPage.Controls.Add(twoColumnDescriptionLabel);
        twoColumnTabPage.Controls.Add(twoColumnIntroLabel);
        twoColumnTabPage.Location = new Point(4, 22);
        twoColumnTabPage.Name = Licensing.Decode("aWteaWt oXF 5sbGhrT VpbSVpgXg..");
        twoColumnTabPage.Padding = new Padding(3);
        twoColumnTabPage.Size = new Size(769, 366);
        twoColumnTabPage.TabIndex = 4;
        twoColumnTabPage.Text = Licensing.Decode("PCg8 JCQZSW t ea Wto XF5sbGhr");
        twoColumnTabPage.UseVisualStyleBackColor = true;
        twoColumnHintLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        twoColumnHintLabel.AutoSize = true;
        twoColumnHintLabel.Location = new Point(614, 49);
        twoColumnHintLabel.Name = Licensing.Decode("Z VpbXm UrKQ..");
        twoColumnHintLabel.Size = new Size(149, 13);
        twoColumnHintLabel.TabIndex = 6;
        twoColumnHintLabel.Text = Licensing.Decode(
                                            "HBk8a GZmX mdt GWViZ 15sGWVoaGQZZW JkXhltYWJsJw..");
        twoColumnTextBox.AcceptsReturn = true;
        twoColumnTextBox.AcceptsTab = true;
        twoColumnTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        twoColumnTextBox.Location = new Point(10, 67);
        twoColumnTextBox.Multiline = true;
        twoColumnTextBox.Name = Licensing.Decode("aWt eaWtoXF5sbGhrTV 5 xb TtocQ..");
        twoColumnTextBox.ScrollBars = ScrollBars.Vertical;
        twoColumnTextBox.Size = new Size(753, 293);
        twoColumnTextBox.TabIndex = 3;
        twoColumnTextBox.TextChanged += OnTwoColumnTextChanged;
        twoColumnFormatLabel.AutoSize = true;
        twoColumnFormatLabel.Location = new Point(7, 49);
        twoColumnFormatLabel.Name = Licensing.Decode("ZV pbX m UqLA..");
        twoColumnFormatLabel.Size = new Size(194, 13);
        twoColumnFormatLabel.TabIndex = 2;
        twoColumnFormatLabel.Text = Licensing.Decode(
                                            "NWxo bmtc XhltX nFt N x k1b V p bN xk1a15pZV pcXm ZeZ20ZbV5xbTc.");
        twoColumnDescriptionLabel.AutoSize = true;
        twoColumnDescriptionLabel.Location = new Point(7, 25);
        twoColumnDescriptionLabel.Name = Licensing.Decode("ZV p bXmU qKw..");
        twoColumnDescriptionLabel.Size = new Size(544, 13);
        twoColumnDescriptionLabel.TabIndex = 1;
        twoColumnDescriptionLabel.Text = Licensing.Decode(
                                            "Tmxe GW 1waBlt W lsZbF5pWmtabV5dGV xoZW5mZ2w lGW1hXhllXl9tJ mFa Z10ZbGJd Xh lgXm 1s GWteaWVaXF5dGVtyGW1hX h lrYmBhbSZh Wm d dGWxiXV4ZcGFeZxlpWmtsYmdgGTwoPCQkGVxoXV4n");
        twoColumnIntroLabel.AutoSize = true;
        twoColumnIntroLabel.Location = new Point(6, 9);
        twoColumnIntroLabel.Name = Licensing.Decode("ZVpbXmUqKg..");
        twoColumnIntroLabel.Size = new Size(628, 13);
        twoColumnIntroLabel.TabIndex = 0;
        twoColumnIntroLabel.Text = Licensing.Decode(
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
        ((ISupportInitialize)countUpDown).EndInit();
        variableColumnTabPage.ResumeLayout(false);
        variableColumnTabPage.PerformLayout();
        threeColumnTabPage.ResumeLayout(false);
        threeColumnTabPage.PerformLayout();
        twoColumnTabPage.ResumeLayout(false);
        twoColumnTabPage.PerformLayout();
        logTabPage.ResumeLayout(false);
        logTabPage.PerformLayout();
        ((ISupportInitialize)logoPictureBox).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
}
