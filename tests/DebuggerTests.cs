/*
 * These tests drive the host's debugger through breaks, runs, frame selection and resets, and
 * check what reaches a per-file expression handler. WithHandlers runs on the UI thread. It
 * initializes the package and its events, switches the settings on and resets the debugger, then
 * forces one RecordingHandler per file path so each listener call is logged as a short string.
 * Each test compares those strings with the expected order. The finally block unregisters the
 * handlers and puts the enabled, expiry and error-report switches back for later tests.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using IxreLix.Host;
using Microsoft.VisualStudio.Debugger.Interop;
using Xunit;

namespace IxreLix.Tests
{
    public class DebuggerTests
    {
        /// <summary>
        /// A value handler that records what the listener tells it.
        /// </summary>
        class RecordingHandler : IExpressionsHandler
        {
            /// <summary>
            /// Each listener call appends one entry, "dirty line:column", "exit", "remove" or
            /// "reset", in call order; tests clear it between steps so they check only what one
            /// step causes.
            /// </summary>
            public readonly List<string> Calls = new List<string>();
            /// <summary>
            /// The locals handed over with the last dirty call; EventRulesReachTheHandlers expects
            /// an empty array here when Wants is false.
            /// </summary>
            public LocalVariable[] Locals;
            public IDebugExpressionContext2 Context;
            /// <summary>
            /// The answer WantsLocals gives; a test sets it false to check that no locals are
            /// passed.
            /// </summary>
            public bool Wants = true;

            public bool WantsLocals() { return Wants; }
            public void OnExpressionsDirty(uint line, uint column, IDebugExpressionContext2 context, LocalVariable[] locals)
            {
                Calls.Add("dirty " + line + ":" + column);
                Context = context;
                Locals = locals;
            }
            public void OnExitBreakMode() { Calls.Add("exit"); }
            public void RemoveAllTags() { Calls.Add("remove"); }
            public void HardReset() { Calls.Add("reset"); }
        }

        /// <summary>
        /// Shorthand for the host's debugger, which every test here drives directly.
        /// </summary>
        static Host.Debugger Debugger => Host.Host.Debugger;

        /// <summary>
        /// Registers a recording handler for each file through the package, runs the body, and
        /// unregisters them again.
        /// </summary>
        static void WithHandlers(string[] files, System.Action<RecordingHandler[]> body)
        {
            Ui.Run(() =>
            {
                var package = Host.Host.Package;
                package.EnsureInitialized();
                package.EnsureEventsRegistered();
                // Enabled, not expired and reset before the handlers are forced, so state left by
                // an earlier test cannot add calls to the new handlers.
                Settings.IsEnabled = true;
                Settings.IsExpired = false;
                Debugger.Reset();
                // One handler per file, index-matched, so h[i] in a test belongs to files[i].
                var handlers = files.Select(f => new RecordingHandler()).ToArray();
                for (int i = 0; i < files.Length; i++)
                    package.ForceNewExpressionHandler(files[i], handlers[i]);
                try
                {
                    body(handlers);
                }
                finally
                {
                    foreach (var file in files)
                        package.UnForceExpressionHandler(file);
                    // Tests switch these off to check suppression; restoring them here keeps a
                    // failed assertion from leaving the package silent for later tests.
                    Settings.IsEnabled = true;
                    Settings.IsExpired = false;
                    ErrorReportForm.IsDisabled = false;
                }
            });
        }

        [Fact]
        public void BreakHandsTheFramesPositionContextAndLocalsToTheFilesHandler() => WithHandlers(new[] { @"C:\Src\Shapes.cs" }, h =>
        {
            string reference = "Point" + Licensing.Decode("Vg..");
            // The frame's path differs in case from the registered file, yet the handler still
            // gets the call.
            Debugger.Break(new Frame(@"c:\src\shapes.cs", "Area", 9, 4, new Variable("width", "int", "3"), new Variable("origin", reference, "{...}")));
            Assert.Equal(new[] { "dirty 9:4" }, h[0].Calls);
            Assert.Equal(new[] { "width", "origin" }, h[0].Locals.Select(l => l.Expression));
            // Only the second local, whose type name is built above, is reported as modified.
            Assert.Equal(new[] { false, true }, h[0].Locals.Select(l => l.Modified));
            Assert.NotNull(h[0].Context);
        });

        [Fact]
        public void EventRulesReachTheHandlers() => WithHandlers(new[] { @"C:\a.cs", @"C:\b.cs" }, h =>
        {
            var a = new Frame(@"C:\a.cs", "F", 1, 0, new Variable("x", "int", "1"));
            // With Wants false the dirty call still comes, but with no locals.
            h[0].Wants = false;
            Debugger.Break(a);
            Assert.Equal(new[] { "dirty 1:0" }, h[0].Calls);
            Assert.Empty(h[0].Locals);

            // The same function at the same depth keeps the tags; a run leaves break mode.
            Debugger.Break(new Frame(@"C:\a.cs", "F", 2, 0));
            Debugger.Run();
            Assert.Equal(new[] { "dirty 1:0", "dirty 2:0", "exit" }, h[0].Calls);

            // Another function, in another file, removes the previous file's tags.
            h[0].Calls.Clear();
            // b's frame is on top and a's below it; moving to a new function removes a's tags and
            // dirties b's handler.
            Debugger.Break(new Frame(@"C:\b.cs", "G", 5, 2), a);
            Assert.Equal(new[] { "remove" }, h[0].Calls);
            Assert.Equal(new[] { "dirty 5:2" }, h[1].Calls);

            // The same file and function at another depth is another function.
            h[1].Calls.Clear();
            Debugger.Break(new Frame(@"C:\b.cs", "G", 7, 2), new Frame(@"C:\b.cs", "G", 5, 2));
            Debugger.SelectFrame(1);
            Host.Host.Package.Refresh();
            Assert.Equal(new[] { "dirty 7:2", "remove", "dirty 5:2" }, h[1].Calls);

            // A reset removes every handler's tags.
            h[0].Calls.Clear();
            h[1].Calls.Clear();
            Debugger.Reset();
            Assert.Equal(new[] { "remove" }, h[0].Calls);
            Assert.Equal(new[] { "remove" }, h[1].Calls);
        });

        [Fact]
        public void NothingReachesTheHandlersWhenDisabledSwitchedOffOrExpired() => WithHandlers(new[] { @"C:\a.cs" }, h =>
        {
            var a = new Frame(@"C:\a.cs", "F", 1, 0);
            // The three switches are tried one at a time, and the handler must see no call from
            // any of the three breaks.
            ErrorReportForm.IsDisabled = true;
            Debugger.Break(a);
            Debugger.Reset();
            ErrorReportForm.IsDisabled = false;
            Settings.IsEnabled = false;
            Debugger.Break(a);
            Settings.IsEnabled = true;
            Settings.IsExpired = true;
            Debugger.Break(a);
            Assert.Empty(h[0].Calls);
            Settings.IsExpired = false;
            // With every switch back on, the same frame gives one dirty call, so the handler was
            // reachable throughout.
            Debugger.Break(a);
            Assert.Equal(new[] { "dirty 1:0" }, h[0].Calls);
        });

        [Fact]
        public void TheRefreshTimerRefreshesOncePerStart() => WithHandlers(new[] { @"C:\a.cs" }, h =>
        {
            Debugger.Break(new Frame(@"C:\a.cs", "F", 1, 0));
            // A 50 ms timer while the loop pumps messages for at least 400 ms; exactly one extra
            // dirty call is expected, so the timer fires once per start.
            Host.Host.Package.StartRefreshTimer(50);
            for (int i = 0; i < 20; i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.Equal(new[] { "dirty 1:0", "dirty 1:0" }, h[0].Calls);
        });

        [Fact]
        public void ShownValuesCountATrialDayAtTheNextSolutionOrResetEvent() => WithHandlers(new string[0], h =>
        {
            // Cast to the host's own SolutionEvents type so Opened can be raised directly.
            var solutionEvents = (SolutionEvents)Host.Host.Dte.Events.SolutionEvents;
            Settings.TrialDaysRemaining = 32;
            // The first open leaves the count at 32; once WasPurchased is set, the next open
            // clears it and takes one day, 32 to 31.
            solutionEvents.RaiseOpened();
            Assert.Equal(32, Settings.TrialDaysRemaining);
            Settings.WasPurchased = true;
            solutionEvents.RaiseOpened();
            Assert.False(Settings.WasPurchased);
            Assert.Equal(31, Settings.TrialDaysRemaining);
            Settings.TrialDaysRemaining = 32;
            Settings.WasPurchased = true;
            // A debugger reset has the same effect as an open: the flag is cleared and 32 becomes
            // 31.
            Debugger.Reset();
            Assert.False(Settings.WasPurchased);
            Assert.Equal(31, Settings.TrialDaysRemaining);
        });
    }
}
