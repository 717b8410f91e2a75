/*
 * These tests cover the tagger provider, value shortening and pinned popup storage. The provider
 * test builds a buffer with a file path and a view over it, and checks that CreateTagger gives one
 * ValueTagger per buffer, stored in the buffer's properties under TaggerKey. It gives null for a
 * buffer that is not the view's, one without a file path, or any buffer once error reports are
 * disabled. The width test sets MaxWidth and the decimal limit around
 * SimplifyExpressionEvaluations. The pin test saves popups grouped by scope and identifier and
 * loads them back.
 */
using System.Collections.Generic;
using System.Linq;
using IxreLix.Host;
using Microsoft.VisualStudio.Text;
using Xunit;

namespace IxreLix.Tests
{
    public class TaggerTests
    {
        [Fact]
        public void CreateTaggerKeepsOneTaggerPerCodeFileUnderTheKeyTheControllerReads() => Ui.Run(() =>
        {
            var provider = new ValueTaggerProvider { AggregatorService = new ClassifierAggregatorService() };
            // The third argument is the file path; a null path below stands for a buffer never
            // saved to a file.
            var buffer = new TextBuffer(Licensing.Decode("PExhWmtp"), "int x = 1;\n", @"C:\src\Tagged.cs");
            var view = new TextView(buffer);
            var tagger = provider.CreateTagger<ValueTag>(view, buffer);
            try
            {
                Assert.IsType<ValueTagger>(tagger);
                Assert.Same(tagger, buffer.Properties.GetProperty<ValueTagger>(ValueTaggerProvider.TaggerKey));
                // A second call for the same buffer returns the stored tagger rather than a new
                // one.
                Assert.Same(tagger, provider.CreateTagger<ValueTag>(view, buffer));
                // Only the view's own buffer, and only one opened from a file, gets a tagger.
                Assert.Null(provider.CreateTagger<ValueTag>(view, new TextBuffer("text", "", @"C:\src\Other.cs")));
                var unsaved = new TextBuffer("text", "", null);
                Assert.Null(provider.CreateTagger<ValueTag>(new TextView(unsaved), unsaved));
                // Once error reports are disabled, even a new file buffer gets no tagger.
                ErrorReportForm.IsDisabled = true;
                var later = new TextBuffer("text", "", @"C:\src\Later.cs");
                Assert.Null(provider.CreateTagger<ValueTag>(new TextView(later), later));
            }
            finally
            {
                ErrorReportForm.IsDisabled = false;
                // Switch and view are restored even when an assert fails.
                view.Close();
            }
        });

        [Fact]
        public void SimplifyingFitsAValueToTheWidth() => Ui.Run(() =>
        {
            int width = Settings.MaxWidth;
            bool limit = Settings.LimitDecimals;
            int decimals = Settings.LimitDecimalsTo;
            // The marker that replaces cut text, built at run time.
            string cut = Licensing.Decode("Jycn");
            try
            {
                Settings.MaxWidth = 10;
                Settings.LimitDecimals = false;
                // With width 10, a 5-character value comes back unchanged.
                Assert.Equal("short", ValueTagger.SimplifyExpressionEvaluations("short", "string"));
                // A long value loses its middle.
                Assert.Equal("abcd" + cut + "wxyz", ValueTagger.SimplifyExpressionEvaluations("abcdefghijklmnopqrstuvwxyz", "string"));
                // A long number keeps its exponent whole.
                Assert.Equal("1.2" + cut + "e+100", ValueTagger.SimplifyExpressionEvaluations("1.2345678901234567e+100", "double"));
                // An int longer than the width keeps its first 10 digits, with the marker at the
                // end rather than in the middle.
                Assert.Equal("1234567890" + cut, ValueTagger.SimplifyExpressionEvaluations("12345678901234", "int"));
                Settings.LimitDecimals = true;
                Settings.LimitDecimalsTo = 2;
                // With the decimal limit on at 2, 3.14159 keeps two decimals, 3.14.
                Assert.Equal("3.14", ValueTagger.SimplifyExpressionEvaluations("3.14159", "double"));
            }
            finally
            {
                Settings.MaxWidth = width;
                Settings.LimitDecimals = limit;
                Settings.LimitDecimalsTo = decimals;
            }
        });

        [Fact]
        public void PinnedPopupsSurviveSaveAndLoadPerScopeAndIdentifier() => Ui.Run(() =>
        {
            // Cleared first so only the three pins below are saved.
            Settings.PinnedPopups.Clear();
            // GetOrAdd creates a scope's map with CreatePinnedPopupMap; pins are keyed first by
            // scope, then by identifier.
            Settings.PinnedPopups.GetOrAdd("a.cs::F", Settings.CreatePinnedPopupMap)["x"] = new PinnedPopup { scope = "a.cs::F", identifier = "x", x = 10, y = 20, width = 250, height = 90 };
            // A second identifier in the same scope, with only x set.
            Settings.PinnedPopups.GetOrAdd("a.cs::F", Settings.CreatePinnedPopupMap)["p.y"] = new PinnedPopup { scope = "a.cs::F", identifier = "p.y", x = 30 };
            Settings.PinnedPopups.GetOrAdd("b.cs::G", Settings.CreatePinnedPopupMap)["x"] = new PinnedPopup { scope = "b.cs::G", identifier = "x", x = 40 };
            try
            {
                Ui.Answering(Settings.Save);
                // Cleared in memory so Load must rebuild both scopes from storage.
                Settings.PinnedPopups.Clear();
                Ui.Answering(Settings.Load);
                Assert.Equal(new[] { "a.cs::F", "b.cs::G" }, Settings.PinnedPopups.Keys.OrderBy(k => k));
                var pin = Settings.PinnedPopups["a.cs::F"]["x"];
                Assert.Equal(new[] { 10, 20, 250, 90 }, new[] { pin.x, pin.y, pin.width, pin.height });
                Assert.Equal(30, Settings.PinnedPopups["a.cs::F"]["p.y"].x);
                Assert.Equal(40, Settings.PinnedPopups["b.cs::G"]["x"].x);
            }
            finally
            {
                // An empty table is saved so no pins stay stored for later tests.
                Settings.PinnedPopups.Clear();
                Ui.Answering(Settings.Save);
            }
        });
    }
}
