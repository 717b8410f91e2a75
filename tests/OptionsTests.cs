/*
 * These tests drive the options dialog through its private controls, read by reflection, and check
 * what reaches the stored settings. WithOptions loads the settings, remembers the values it will
 * overwrite, saves a known set and opens the dialog with the configure command; the form is then
 * found in OptionsForm's static instance field. Each test edits controls, presses a button inside
 * Ui.Answering so any message box is closed, and reloads the settings to see what was saved.
 * WithTrial likewise sets the trial count and the private last-decrement time around a body and
 * restores both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace IxreLix.Tests
{
    public class OptionsTests
    {
        /// <summary>
        /// Covers private instance and static members, so one flag set reads form controls as well
        /// as the static instance and lastDecrement fields.
        /// </summary>
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>
        /// Reads a private field of OptionsForm; pass null as form for a static field such as
        /// instance. The cast throws if the field's type is not T.
        /// </summary>
        static T Field<T>(object form, string name)
        {
            return (T)typeof(OptionsForm).GetField(name, Private).GetValue(form);
        }

        /// <summary>
        /// Reads and writes Settings' private lastDecrement; the trial tests set it to yesterday or
        /// to now to choose whether CheckTrial takes a day.
        /// </summary>
        static DateTime LastDecrement
        {
            get { return (DateTime)typeof(Settings).GetField("lastDecrement", Private).GetValue(null); }
            set { typeof(Settings).GetField("lastDecrement", Private).SetValue(null, value); }
        }

        /// <summary>
        /// Stores known settings, runs the body with the options dialog opened by the configure
        /// command, then closes the dialog and stores the settings as they were.
        /// </summary>
        static void WithOptions(Action<OptionsForm> body)
        {
            // Load first so the values remembered below, and restored in the finally block, are
            // the stored ones.
            Ui.Answering(Settings.Load);
            int width = Settings.MaxWidth, decimals = Settings.LimitDecimalsTo;
            bool enabled = Settings.IsEnabled, pointers = Settings.ShowRawPointers, limit = Settings.LimitDecimals, hover = Settings.HoverPopups;
            var rules = new[] { Settings.Substitutions, Settings.Accessors, Settings.Formats };
            Settings.Done086Upgrade = Settings.Done095Upgrade = true;
            // Known values the tests assert against: width 33, enabled, raw pointers on, decimal
            // limit off at 2, hover popups off, and one row in each rule table.
            Settings.MaxWidth = 33;
            Settings.IsEnabled = true;
            Settings.ShowRawPointers = true;
            Settings.LimitDecimals = false;
            Settings.LimitDecimalsTo = 2;
            Settings.HoverPopups = false;
            Settings.Substitutions = new List<List<string>> { new List<string> { "this->", "self." } };
            Settings.Accessors = new List<List<string>> { new List<string> { "List", "Count", "size()" } };
            Settings.Formats = new List<List<string>> { new List<string> { "Point", "{x}" } };
            Ui.Answering(Settings.Save);
            OptionsForm form = null;
            try
            {
                // The command leaves the dialog open without blocking, so the form is found
                // through the static field afterwards.
                Ui.Answering(Host.Host.Command(ExtensionCommands.IxreLixConfigure).Invoke);
                form = Field<OptionsForm>(null, "instance");
                body(form);
            }
            finally
            {
                // Cancel disposes the form, so it is closed only if still open.
                if (form != null && !form.IsDisposed)
                    form.Close();
                Settings.MaxWidth = width;
                Settings.IsEnabled = enabled;
                Settings.ShowRawPointers = pointers;
                Settings.LimitDecimals = limit;
                Settings.LimitDecimalsTo = decimals;
                Settings.HoverPopups = hover;
                Settings.Substitutions = rules[0];
                Settings.Accessors = rules[1];
                Settings.Formats = rules[2];
                // Saved again so the stored settings end as they were before the test.
                Ui.Answering(Settings.Save);
            }
        }

        /// <summary>
        /// Flattens each rule row into one string joined by "|", e.g. ["Size", ""] becomes "Size|",
        /// so a table compares as a list of strings.
        /// </summary>
        static List<string> Rows(List<List<string>> rules)
        {
            return rules.Select(row => string.Join("|", row)).ToList();
        }

        [Fact]
        public void OptionsOpenWithTheStoredSettingsAndTheLogOnce() => Ui.Run(() =>
        {
            // Logged before the dialog opens; its log box must show this text.
            DebugLog.Log("options test mark");
            WithOptions(form =>
            {
                Assert.True(form.Visible);
                Assert.Equal("33", Field<TextBox>(form, "maxWidthTextBox").Text);
                Assert.True(Field<CheckBox>(form, "enabledCheckBox").Checked);
                Assert.True(Field<CheckBox>(form, "showRawPointersCheckBox").Checked);
                Assert.False(Field<CheckBox>(form, "limitDecimalsCheckBox").Checked);
                Assert.Equal(2, Field<NumericUpDown>(form, "decimalsUpDown").Value);
                Assert.False(Field<CheckBox>(form, "hoverPopupsCheckBox").Checked);
                Assert.Contains("self.", Field<TextBox>(form, "substitutionsTextBox").Text);
                Assert.Contains("size()", Field<TextBox>(form, "accessorsTextBox").Text);
                Assert.Contains("{x}", Field<TextBox>(form, "formatsTextBox").Text);
                Assert.Contains("options test mark", Field<TextBox>(form, "logTextBox").Text);
                // A second configure command while the dialog is open must reuse the same form,
                // not open another.
                Host.Host.Command(ExtensionCommands.IxreLixConfigure).Invoke();
                Assert.Same(form, Field<OptionsForm>(null, "instance"));
                Assert.Single(Application.OpenForms.OfType<OptionsForm>());
            });
        });

        [Fact]
        public void ApplySavesTheDialogsValues() => Ui.Run(() =>
        {
            WithOptions(form =>
            {
                Field<TextBox>(form, "maxWidthTextBox").Text = "40";
                Field<CheckBox>(form, "limitDecimalsCheckBox").Checked = true;
                Field<CheckBox>(form, "hoverPopupsCheckBox").Checked = true;
                // Rules are typed one row per line with tab-separated cells; Apply stores them as
                // lists of cells.
                Field<TextBox>(form, "substitutionsTextBox").Text = "a\tb\r\n";
                Field<TextBox>(form, "accessorsTextBox").Text = "Map\tsize\tcount()\r\n";
                // The lone "Size" line loads back as two cells, "Size" and an empty one, as the
                // assert below shows.
                Field<TextBox>(form, "formatsTextBox").Text = "Point\t{x}\t{x}, {y}\r\nSize\r\n";
                Ui.Answering(Field<Button>(form, "applyButton").PerformClick);
                // Memory is overwritten before Load, so the asserts see only what Apply saved.
                Settings.MaxWidth = 50;
                Settings.LimitDecimals = Settings.HoverPopups = false;
                Settings.Substitutions = Settings.Accessors = Settings.Formats = new List<List<string>>();
                Ui.Answering(Settings.Load);
                // Apply keeps the dialog open.
                Assert.True(form.Visible);
                Assert.Equal(40, Settings.MaxWidth);
                Assert.True(Settings.LimitDecimals);
                Assert.True(Settings.HoverPopups);
                Assert.Equal(new[] { "a|b" }, Rows(Settings.Substitutions));
                Assert.Equal(new[] { "Map|size|count()" }, Rows(Settings.Accessors));
                Assert.Equal(new[] { "Point|{x}|{x}, {y}", "Size|" }, Rows(Settings.Formats));
            });
        });

        [Fact]
        public void ApplyAndOkRefuseABadLimitOrRowOnItsTabAndSaveNothing() => Ui.Run(() =>
        {
            WithOptions(form =>
            {
                var tabs = Field<TabControl>(form, "tabControl");
                var settingsTab = Field<TabPage>(form, "settingsTabPage");
                // Each bad value with the tab its error must select: a width that is not a number,
                // a width of 7, a substitution row with one cell, an accessor row with two cells
                // and a format row with four.
                var cases = new[]
                {
                    Tuple.Create("maxWidthTextBox", "wide", settingsTab),
                    Tuple.Create("maxWidthTextBox", "7", settingsTab),
                    Tuple.Create("substitutionsTextBox", "a\tb\r\nc\r\n", Field<TabPage>(form, "substitutionsTabPage")),
                    Tuple.Create("accessorsTextBox", "Map\tsize\r\n", Field<TabPage>(form, "accessorsTabPage")),
                    Tuple.Create("formatsTextBox", "Point\ta\tb\tc\r\n", Field<TabPage>(form, "formatsTabPage")),
                };
                var errors = new List<string>();
                foreach (var bad in cases)
                {
                    var box = Field<TextBox>(form, bad.Item1);
                    var good = box.Text;
                    // A valid width each round so only the field under test fails; tab 0 is
                    // selected first so a move to that field's tab shows.
                    Field<TextBox>(form, "maxWidthTextBox").Text = "40";
                    tabs.SelectedIndex = 0;
                    box.Text = bad.Item2;
                    // The error is the window Apply opens besides the form itself; Answering
                    // closes it.
                    var opened = Ui.Answering(Field<Button>(form, "applyButton").PerformClick);
                    // The good text goes back so the next case fails only on its own field.
                    box.Text = good;
                    Assert.Equal(tabs.TabPages.IndexOf(bad.Item3), tabs.SelectedIndex);
                    errors.Add(Ui.MessageText(opened.Single(window => window != form)));
                }
                Assert.Equal(Licensing.Decode("TWFeGW ZacW Jmb mYZcGJ d bWEZZ15eXWwZ bWgZW 14ZWhlnbmZbXmsn"), errors[0]);
                Assert.Equal(Licensing.Decode("TWFeGWZa cWJ mbm YZcGJd b WEZZ1 5eXWwZ bW gZW14ZWm0 ZZV5abG0ZMSc."), errors[1]);
                // Five distinct messages for five cases: each bad value reports its own error.
                Assert.Equal(5, errors.Distinct().Count());
                // OK with a bad width must refuse too: the dialog stays open with the text
                // unchanged, and the stored width and rows remain those WithOptions saved.
                Field<TextBox>(form, "maxWidthTextBox").Text = "wide";
                Ui.Answering(Field<Button>(form, "okButton").PerformClick);
                Assert.True(form.Visible);
                Assert.Equal("wide", Field<TextBox>(form, "maxWidthTextBox").Text);
                Ui.Answering(Settings.Load);
                Assert.Equal(33, Settings.MaxWidth);
                Assert.Equal(new[] { "this->|self." }, Rows(Settings.Substitutions));
            });
        });

        [Fact]
        public void CancelClosesWithoutSaving() => Ui.Run(() =>
        {
            WithOptions(form =>
            {
                Field<TextBox>(form, "maxWidthTextBox").Text = "40";
                Field<TextBox>(form, "substitutionsTextBox").Text = "a\tb\r\n";
                Ui.Answering(Field<Button>(form, "cancelButton").PerformClick);
                // Cancel disposes the form and clears the static instance, and nothing typed is
                // saved.
                Assert.True(form.IsDisposed);
                Assert.Null(Field<OptionsForm>(null, "instance"));
                Ui.Answering(Settings.Load);
                Assert.Equal(33, Settings.MaxWidth);
                Assert.Equal(new[] { "this->|self." }, Rows(Settings.Substitutions));
            });
        });

        [Fact]
        public void ALicenceKeyTypedIsSavedAndRefused() => Ui.Run(() =>
        {
            WithOptions(form =>
            {
                // The licence button opens a FormatEditorForm; its text box is filled while that
                // window is open.
                var opened = Ui.Answering(Field<Button>(form, "licenseButton").PerformClick, window =>
                {
                    if (!(window is FormatEditorForm))
                        return;
                    try
                    {
                        var key = (TextBox)typeof(FormatEditorForm).GetField("formatTextBox", Private).GetValue(window);
                        // Typing inside Answering closes any box that opens while the key is
                        // checked.
                        Ui.Answering(() => key.Text = "typed key");
                    }
                    catch (ArgumentNullException e) when (e.StackTrace.Contains("Licensing.Verify"))
                    {
                        // The check refuses by throwing: its public key is absent (README).
                    }
                });
                Assert.Contains(opened, window => window is FormatEditorForm);
                // Cleared in memory so the load below must bring the typed key back from storage.
                Settings.LicenseKey = "";
                Ui.Answering(Settings.Load);
                Assert.Equal("typed key", Settings.LicenseKey);
                // The key is stored but not accepted as a licence.
                Assert.False(Settings.IsLicensed);
                // Cleared in memory so the typed key does not stay set for later tests.
                Settings.LicenseKey = "";
            });
        });

        [Fact]
        public void AboutOpensTheScriptDialogWithTheVersion() => Ui.Run(() =>
        {
            WithOptions(form =>
            {
                // The script button opens one ScriptForm, whose single label must show the
                // assembly's version.
                var about = Ui.Answering(Field<Button>(form, "scriptButton").PerformClick).OfType<ScriptForm>().Single();
                Assert.Contains(typeof(ScriptForm).Assembly.GetName().Version.ToString(), about.Controls.OfType<Label>().Single().Text);
            });
        });

        /// <summary>
        /// Runs the body with the trial count and its last day as given, and puts them back.
        /// </summary>
        static void WithTrial(int days, DateTime lastDecrement, Action body)
        {
            // Kept so the finally block can restore both the count and its date.
            int stored = Settings.TrialDaysRemaining;
            DateTime last = LastDecrement;
            Settings.TrialDaysRemaining = days;
            LastDecrement = lastDecrement;
            try
            {
                body();
            }
            finally
            {
                Settings.TrialDaysRemaining = stored;
                LastDecrement = last;
                // Cleared because a test that reaches zero days sets expired.
                Settings.IsExpired = false;
            }
        }

        [Fact]
        public void TrialCountsDownOneDayPerCalendarDayAndKeepsTheCount() => Ui.Run(() =>
        {
            // Last decrement yesterday: the first check takes one day, 20 to 19, and a second
            // check the same day takes none.
            WithTrial(20, DateTime.Now.AddDays(-1), () =>
            {
                Settings.CheckTrial(true, false);
                Assert.Equal(19, Settings.TrialDaysRemaining);
                Settings.CheckTrial(true, false);
                Assert.Equal(19, Settings.TrialDaysRemaining);
                // After the in-memory count is set to 999, CheckTrial(false, false) brings it back
                // to 19, the count kept by the earlier check.
                Settings.TrialDaysRemaining = 999;
                Settings.CheckTrial(false, false);
                Assert.Equal(19, Settings.TrialDaysRemaining);
                Assert.Equal(DateTime.Today, LastDecrement.Date);
                Assert.False(Settings.IsExpired);
            });
        });

        [Fact]
        public void TrialReminderShowsAtElevenSixAndThreeOrFewerDaysWithTheCount() => Ui.Run(() =>
        {
            var shownAt = new List<int>();
            // Each count from 12 down to 1 with a last decrement of now, so no day is taken and
            // only the reminder rule decides.
            for (int days = 12; days >= 1; days--)
            {
                WithTrial(days, DateTime.Now, () =>
                {
                    var reminders = Ui.Answering(() => Settings.CheckTrial(false, true)).OfType<TrialReminder>().ToList();
                    if (reminders.Count == 0)
                        return;
                    shownAt.Add(days);
                    var text = reminders.Single().Controls.OfType<Label>().Single().Text;
                    // The label must begin with the count, e.g. "6 day".
                    Assert.StartsWith(days + " day", text);
                });
            }
            // Reminders come at 11, at 6 and on each day from 3 down.
            Assert.Equal(new[] { 11, 6, 3, 2, 1 }, shownAt);
        });

        [Fact]
        public void TrialExpiresAtZero() => Ui.Run(() =>
        {
            // One day left and the last decrement yesterday: the check takes the count to 0 and
            // sets expired.
            WithTrial(1, DateTime.Now.AddDays(-1), () =>
            {
                Ui.Answering(() => Settings.CheckTrial(true, false));
                Assert.Equal(0, Settings.TrialDaysRemaining);
                Assert.True(Settings.IsExpired);
                // Another day passes at zero: the count stays at 0, not below, and the trial stays
                // expired.
                LastDecrement = DateTime.Now.AddDays(-1);
                Ui.Answering(() => Settings.CheckTrial(true, false));
                Assert.Equal(0, Settings.TrialDaysRemaining);
                Assert.True(Settings.IsExpired);
            });
        });
    }
}
