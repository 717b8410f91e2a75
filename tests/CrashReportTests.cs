/*
 * Tests of the crash-report path, where a handler's caught exception goes to
 * ErrorReportForm.ReportError. They check what the report dialog shows, that DebugLog can be read
 * while another thread logs, that Send delivers the typed fields and the report to a ReportServer,
 * and that the dialog's disable box stops later reports. The send test points the form at its
 * server through IXRELIX_REPORT_URL and clears it afterwards. The disable test resets
 * ErrorReportForm.IsDisabled in a finally, since both are process-wide state.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using IxreLix.Host;
using Xunit;

namespace IxreLix.Tests
{
    public class CrashReportTests
    {
        /// <summary>
        /// What every handler does with its exception: hands it to the crash-report facade.
        /// </summary>
        static void Handler(string message)
        {
            // Throwing and catching gives the exception a stack trace, as a real handler's
            // exception has.
            try { throw new InvalidOperationException(message); }
            catch (Exception e) { ErrorReportForm.ReportError(e); }
        }

        [Fact]
        public void HandlersExceptionOpensTheReportWithTypeMessageAndRecentLog() => Ui.Run(() =>
        {
            DebugLog.Log("before the fault");
            string report = null;
            var opened = Ui.Answering(() => Handler("the handler failed"), form => report = form.Controls["reportTextBox"].Text);
            Assert.IsType<ErrorReportForm>(Assert.Single(opened));
            Assert.Contains("InvalidOperationException", report);
            Assert.Contains("the handler failed", report);
            // The leading "] " means the logged text must come after a closing bracket, not just
            // appear bare.
            Assert.Contains("] before the fault", report);
        });

        [Fact]
        public void RecentLogIsReadWhileAnotherThreadLogs() => Ui.Run(() =>
        {
            var logging = true;
            // Volatile.Read lets the writer see the flag that finally clears, so the loop ends.
            // The test passes if none of the 2000 reads throws while logging goes on.
            var writer = new Thread(() => { while (Volatile.Read(ref logging)) DebugLog.Log("from another thread"); });
            writer.Start();
            try
            {
                for (int i = 0; i < 2000; i++)
                    DebugLog.GetRecent();
            }
            finally
            {
                Volatile.Write(ref logging, false);
                // Join keeps the writer from logging into later tests.
                writer.Join();
            }
        });

        [Fact]
        public void SendDeliversTheTypedFieldsAndTheReportToTheServer() => Ui.Run(() =>
        {
            // A fresh folder holds no files, so the server numbers this report 1 and Assert.Single
            // sees only it.
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string receipt = null;
            using (var server = new ReportServer(folder))
            {
                Environment.SetEnvironmentVariable("IXRELIX_REPORT_URL", server.Url);
                try
                {
                    Ui.Answering(() => Handler("the sent fault"), form =>
                    {
                        // The non-ASCII letter checks that the UTF-8 percent escapes survive the
                        // server's code page 1252 body.
                        form.Controls["contactTextBox"].Text = "Opened a file, Zoë";
                        form.Controls["descriptionTextBox"].Text = "Step one, then two";
                        // The reply opens while this answer runs, so another answerer reads it.
                        Ui.Answering(((Button)form.Controls["sendButton"]).PerformClick, box =>
                        {
                            // The report dialog itself is skipped, so only the reply window gives
                            // the receipt.
                            if (box != form)
                                receipt = Ui.MessageText(box);
                        });
                    });
                }
                finally
                {
                    Environment.SetEnvironmentVariable("IXRELIX_REPORT_URL", null);
                }
            }
            var file = Assert.Single(Directory.GetFiles(folder));
            var kept = File.ReadAllText(file);
            Directory.Delete(folder, true);
            Assert.Contains("Opened a file, Zoë", kept);
            Assert.Contains("Step one, then two", kept);
            Assert.Contains("InvalidOperationException", kept);
            Assert.Contains("the sent fault", kept);
            // The receipt ends with the kept name, such as report-1.txt.
            Assert.Contains(Path.GetFileName(file), receipt);
        });

        [Fact]
        public void AfterDisablingReportErrorOpensNothing() => Ui.Run(() =>
        {
            try
            {
                Ui.Answering(() => Handler("first fault"), form =>
                {
                    ((CheckBox)form.Controls["disableCheckBox"]).Checked = true;
                    ((Button)form.Controls["ignoreButton"]).PerformClick();
                });
                Assert.True(ErrorReportForm.IsDisabled);
                Assert.Empty(Ui.Answering(() => Handler("second fault")));
            }
            finally
            {
                ErrorReportForm.IsDisabled = false;
            }
        });
    }
}
