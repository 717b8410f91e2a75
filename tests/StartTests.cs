/*
 * These tests cover stored settings and the two registered commands. SaveAnswered and LoadAnswered
 * wrap Settings.Save and Settings.Load in Ui.Answering so any dialog they open is closed. Tests
 * check the lower limit on the stored width, the length filter on rule rows, lookup of formats and
 * accessors by type name, and how the toggle command changes the stored enabled setting and its
 * check mark.
 */
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;
using IxreLix.Host;
using Xunit;

namespace IxreLix.Tests
{
    public class StartTests
    {
        static void SaveAnswered()
        {
            Ui.Answering(Settings.Save);
        }

        static void LoadAnswered()
        {
            Ui.Answering(Settings.Load);
        }

        [Fact]
        public void StoredWidthBelowEightLoadsAsEight() => Ui.Run(() =>
        {
            // 3 is stored as given; the minimum of 8 is applied on load.
            Settings.MaxWidth = 3;
            SaveAnswered();
            LoadAnswered();
            Assert.Equal(8, Settings.MaxWidth);
        });

        [Fact]
        public void FilterByLengthKeepsRowsFromLengthToLengthPlusOptional()
        {
            // Rows of 0 to 4 cells; with length 1 and 2 optional, counts 1 to 3 pass, and with
            // length 3 and none optional only 3 passes.
            var rows = Enumerable.Range(0, 5).Select(n => Enumerable.Repeat("x", n).ToList()).ToList();
            Assert.Equal(new[] { 1, 2, 3 }, Settings.FilterByLength(rows, 1, 2).Select(r => r.Count));
            Assert.Equal(new[] { 3 }, Settings.FilterByLength(rows, 3, 0).Select(r => r.Count));
        }

        [Fact]
        public void FormatsAndAccessorsAreFoundByTypeAndGenericBase() => Ui.Run(() =>
        {
            Settings.Done086Upgrade = Settings.Done095Upgrade = true;
            Settings.SetFormats(new List<List<string>> { new List<string> { "Point", "short", "full" }, new List<string> { "Size" } });
            Settings.SetAccessors(new List<List<string>> { new List<string> { "List", "Count", "count" } });
            Assert.Equal("short", Settings.GetFormat("Point", false));
            // false picks the first format cell and true the second, and Point<int> finds the
            // Point row through its generic base.
            Assert.Equal("full", Settings.GetFormat("Point<int>", true));
            // The Size row has no format cells: it gives "" for the first and null for the second,
            // while an unknown type gives null.
            Assert.Equal("", Settings.GetFormat("Size", false));
            Assert.Null(Settings.GetFormat("Size", true));
            Assert.Null(Settings.GetFormat("Rect", false));
            // Accessors also match through the generic base, but only for the member named in the
            // row.
            Assert.Equal("count", Settings.GetAccessor("List<int>", "Count"));
            Assert.Null(Settings.GetAccessor("List", "Length"));
            Assert.True(Settings.IsAccessor("Count"));
        });

        [Fact]
        public void StartRegistersBothCommands() => Ui.Run(() =>
        {
            Assert.NotNull(Host.Host.Command(ExtensionCommands.IxreLixConfigure));
            Assert.NotNull(Host.Host.Command(ExtensionCommands.IxreLixToggleDisplay));
        });

        [Fact]
        public void ToggleFlipsTheStoredSettingAndTheCheckMarkFollows() => Ui.Run(() =>
        {
            var toggle = Host.Host.Command(ExtensionCommands.IxreLixToggleDisplay);
            LoadAnswered();
            bool stored = Settings.IsEnabled;
            // The toggle saves the flipped value; memory is reset and reloaded to show it was
            // stored.
            Ui.Answering(toggle.Invoke);
            Settings.IsEnabled = stored;
            LoadAnswered();
            Assert.Equal(!stored, Settings.IsEnabled);
            // OleStatus is read so the check mark is updated, and it must match the stored value.
            var status = toggle.OleStatus;
            Assert.Equal(!stored, toggle.Checked);
            Ui.Answering(toggle.Invoke);
            LoadAnswered();
            Assert.Equal(stored, Settings.IsEnabled);
            status = toggle.OleStatus;
            Assert.Equal(stored, toggle.Checked);
        });

        [Fact]
        public void ToggleDoesNothingWhenDisabled() => Ui.Run(() =>
        {
            var toggle = Host.Host.Command(ExtensionCommands.IxreLixToggleDisplay);
            LoadAnswered();
            bool stored = Settings.IsEnabled;
            // The check mark is set opposite to the setting, so a toggle that ran would show.
            toggle.Checked = !stored;
            ErrorReportForm.IsDisabled = true;
            try
            {
                // With error reports disabled, invoking opens exactly one window and changes
                // neither the check mark nor the stored setting.
                var opened = Ui.Answering(toggle.Invoke);
                var status = toggle.OleStatus;
                Assert.Single(opened);
                Assert.Equal(!stored, toggle.Checked);
            }
            finally
            {
                ErrorReportForm.IsDisabled = false;
            }
            LoadAnswered();
            Assert.Equal(stored, Settings.IsEnabled);
        });
    }
}
