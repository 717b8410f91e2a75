/*
 * Collects the details of an exception into a dialog and lets the user send them to a server, copy
 * them, or dismiss them, with one static flag that can switch the feature off. ReportError and
 * ReportFatalError write a debug log line, then Report records the current managed thread id and a
 * stack trace of the callers, and ShowReport builds the form and shows it through
 * Utils.ShowDialog. The constructor walks the exception and its inner exceptions, writing each
 * one's frames followed by the caller frames, then appends the version and the recent debug log.
 * The button handlers share IsDisabled with the static entry points, which stop showing dialogs
 * once it is true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using Assembly = System.Reflection.Assembly;
using File = System.IO.File;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using Timer = System.Windows.Forms.Timer;
namespace IxreLix
{
    partial class ErrorReportForm : Form
    {
        /// <summary>
        /// Becomes true on a fatal report, or when the user ticks the checkbox and then sends or
        /// ignores; nothing in this class sets it back to false, so every later report is dropped.
        /// </summary>
        public static bool IsDisabled = false;
        
        private System.ComponentModel.IContainer components;
        private Label emailInstructionLabel;
        private Label detailsLabel;
        private LinkLabel moreInfoLinkLabel;
        private Label moreInfoLabel;
        private Button copyButton;
        private Button sendButton;
        private Label titleLabel;
        private TextBox reportTextBox;
        private CheckBox disableCheckBox;
        private Button ignoreButton;
        private Label forumLabel;
        private Label linkSuffixLabel;
        private TextBox contactTextBox;
        private Label contactLabel;
        private TextBox descriptionTextBox;
        private Label descriptionLabel;
        private PictureBox logoPictureBox;
        private PictureBox titlePictureBox;
        /// <summary>
        /// ANSI ShellExecute import, called only by the link handler with show command 4 and empty
        /// parameters and directory.
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "ShellExecuteA")]
        public static extern IntPtr ShellExecuteA(IntPtr hwnd, string operation, string file, string paramaters, string directory, int showCmd);
        /// <summary>
        /// Shows a warning box before returning when the flag is set, so a caller only has to test
        /// the result to skip its work.
        /// </summary>
        public static bool CheckDisabled()
        {
            if (IsDisabled)
               MessageBox.Show(Licensing.Decode("Pmdta2Ja ZxlC Z2ViZ14ZUFp t XGEZYVp sGWxuX19ea15 dG VoZ X 1 ptWmUZXGt a b GEnGRlSa G4gZ WUZZ15eXRl taBlr XmxtWmttGU9ib G 5aZRl MbW 5dYmg ZW15faGteGXJobhlcWm cZbmxeGT5 nbWt iWmcZQmdlYmdeGVBabVxhGVpgWmJnJw.."), Licensing.Decode("S 15 sb Vpr bRlrXmpuYmteXQ.."), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return IsDisabled;
        }
        /// <summary>
        /// The fatal path sets IsDisabled inside Report before the dialog opens, so any error
        /// reported while or after this dialog is open gets no dialog.
        /// </summary>
        public static void ReportFatalError(Exception e)
        {
            DebugLog.Log(Licensing.Decode("TGF ocDxr WmxhPWJa ZW hgWD9ab VplISI."));
            Report(e, true);
        }
        public static void ReportError(Exception e)
        {
            DebugLog.Log(Licensing.Decode("TGFo cDxr Wmx hPWJa ZWhgW EdoZz9abVpl ISI."));
            Report(e, false);
        }
        private static void Report(Exception e, bool isFatal)
        {
            // When the feature is already off the exception is dropped silently, with no dialog
            // and no message box.
            if (!IsDisabled)
            {
                if (isFatal)
                    IsDisabled = true;
                // The managed thread id, not the thread's Name, is what travels as
                // crashingThreadName.
                string threadName = Thread.CurrentThread.ManagedThreadId.ToString();
                // Skips three frames counted from Report: Report itself, ReportError or
                // ReportFatalError, and the method that called it, so the trace starts at that
                // method's caller; true asks for file and line data where symbols exist.
                StackTrace parentStack = new StackTrace(3, true);
                ShowReport(e, isFatal, parentStack, threadName);
            }
        }
        private static void ShowReport(Exception e, bool isFatal, StackTrace parentStack, string crashingThreadName)
        {
            ErrorReportForm form = new ErrorReportForm(e, parentStack, crashingThreadName);
            if (isFatal)
            {
                // IsDisabled is already true here; checking and disabling the box shows that state
                // and keeps the user from unticking it.
                form.disableCheckBox.Checked = true;
                form.disableCheckBox.Enabled = false;
                form.disableCheckBox.Text = Licensing.Decode("P mdta2JaZxlC Z2Vi Z14 Z UFptXGEZcGJlZR lnaHAZW14 ZXWJ sWlt lXl0Z X2 hrGW1hYmw Z bF5 sbG JoZx khW 15cWm5s X hltYV4ZXGtabGEZcFpsGVoZX1ptWmUZaGdeIg..");
            }
            Utils.ShowDialog(form);
        }
        /// <summary>
        /// The loop covers at most ten exceptions: with twelve nested inner exceptions only the
        /// first ten are listed. If the outer catch runs, e is not advanced, so the next pass
        /// retries the same exception; count still bounds the passes at ten.
        /// </summary>
        protected ErrorReportForm(Exception e, StackTrace parentStack, string crashingThreadName)
        {
            InitializeComponent();
            int count = 0;
            // build up a string for display
            string txt = "";
            for (; e != null && (count < 10); count++)
            {
                try
                {
                    txt = txt + e.Source + Licensing.Decode("GVxabmx eXRlaZx lec V xea W1iaGcZIQ..") + e.GetType().Name + Licensing.Decode("IjMZ") + e.Message + Licensing.Decode("BgM.");
                    StackTrace trace = new StackTrace(e, true);
                    // An exception that was never thrown has no frames, and GetFrames returns null.
                    List<StackFrame> frames = new List<StackFrame>(trace.GetFrames() ?? new StackFrame[0]);
                    // The caller frames are appended after every exception's own frames, so with
                    // three chained exceptions they appear three times; the FrameCount guard keeps
                    // a null frame array out of AddRange.
                    if (parentStack.FrameCount > 0)
                        frames.AddRange(parentStack.GetFrames());
                    foreach (StackFrame frame in frames)
                    {
                        try
                        {
                            MethodBase method = frame.GetMethod();
                            ParameterInfo[] parameters = method.GetParameters();
                            string paramList = "";
                            // Writes each parameter as its type name, a separator and its name,
                            // with the second separator only between items: for (int a, string b)
                            // the list is Int32, a, then a separator, then String, b, and nothing
                            // after b.
                            for (int i = 0; i < parameters.Length; i++)
                            {
                                ParameterInfo param = parameters[i];
                                paramList = paramList + param.ParameterType.Name + Licensing.Decode("GQ..") + param.Name;
                                if (i < (parameters.Length - 1))
                                    paramList = paramList + Licensing.Decode("JRk.");
                            }
                            string location = "";
                            // File name and line are only known when symbols are loaded; otherwise
                            // location stays empty and the line starts with the type name.
                            if (frame.GetFileName() != null)
                                location = frame.GetFileName() + Licensing.Decode("I Q..") + frame.GetFileLineNumber() + Licensing.Decode("IjMZ");
                            txt = txt + Licensing.Decode("GRk ZGQ..") + location + method.DeclaringType.FullName + Licensing.Decode("MzM.") + method.Name + Licensing.Decode("IQ..") + paramList + Licensing.Decode("Ihk kGSlx") + frame.GetILOffset().ToString(Licensing.Decode("cQ..")) + Licensing.Decode("BgM.");
                        }
                        catch (Exception ex)
                        {
                            // A frame that cannot be formatted, for instance when GetMethod or
                            // DeclaringType is null, adds one line with the failure's type and
                            // message, and the loop goes on with the next frame.
                            txt = txt + Licensing.Decode("GRkZGSFMXl xo Z11aa3IZXnF cXmltYmhnGSFiZ2 deayIzGQ..") + ex.GetType().Name + Licensing.Decode("Mxk.") + ex.Message + Licensing.Decode("IgYD");
                        }
                    }
                    txt += Licensing.Decode("BgM.");
                    e = e.InnerException;
                }
                catch (Exception ex)
                {
                    txt = txt + Licensing.Decode("IUx eXGhnXVpr ch le c Vxe aW1 iaG cZIWhubV5rIjMZ") + ex.GetType().Name + Licensing.Decode("Mxk.") + ex.Message + Licensing.Decode("IgYD");
                }
            }
            // Version and recent log are appended once, after all exceptions, whatever the loop
            // managed to write.
            txt = txt + Licensing.Decode("Bg M6W2h ubRk,Z 21rYlpn GUJn ZWJnXhl QWm1cYTMGAw..") + VersionInfo.GetVersion();
            txt = txt + Licensing.Decode("BgNL Xlx eZ20ZXV5bbmAZZWhgGV5nbWti Xm wzBgM.") + DebugLog.GetRecent();
            reportTextBox.Text = txt;
        }
        private void SendButton_Click(object sender, EventArgs ev)
        {
            // The flag is set before sending, so it holds even when the send then fails.
            if (disableCheckBox.Checked)
                IsDisabled = true;
            string caption = sendButton.Text;
            sendButton.Text = Licensing.Decode("TF5nXWJnYCcnJw..");
            // The request runs synchronously on the UI thread and blocks the message loop, so
            // Refresh forces the new caption to paint before the wait.
            sendButton.Refresh();
            try
            {
                // Empty fields are replaced by a placeholder so each form field always carries a
                // value.
                string name = contactTextBox.Text == "" ? Licensing.Decode("IWdoZ14i") : contactTextBox.Text;
                string email = descriptionTextBox.Text == "" ? Licensing.Decode("IWdoZ 14i") : descriptionTextBox.Text;
                string reportstring = Licensing.Decode("XW5maTY.") + HttpUtility.UrlEncode(reportTextBox.Text);
                reportstring = reportstring + Licensing.Decode("H15 mWmJlNg..") + HttpUtility.UrlEncode(name);
                reportstring = reportstring + Licensing.Decode("H1xo Z mZe Z21sNg..") + HttpUtility.UrlEncode(email);
                // UrlEncode turns the values into ASCII percent-escapes, so code page 1252 changes
                // nothing in them.
                byte[] buffer = Encoding.GetEncoding(1252).GetBytes(reportstring);
                // IXRELIX_REPORT_URL, when set, points the report at another server (README).
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(Environment.GetEnvironmentVariable("IXRELIX_REPORT_URL") ?? Licensing.Decode("YW1taTMoKF5nbWt iWmcnXGhmKF xg YiZbYmco XGt abG EnaX I."));
                req.Method = Licensing.Decode("SUhMTQ..");
                // Timeout is in milliseconds, 18 seconds here, and bounds both GetRequestStream
                // and GetResponse.
                req.Timeout = 18000;
                req.ContentType = Licensing.Decode("Wm lpZWJ cWm1 i aGco cSZ wc HA mX2hrZiZua2VeZ1xoXV5d");
                // ContentLength must equal the byte count and be set before GetRequestStream is
                // called.
                req.ContentLength = buffer.Length;
                // The streams, the response and the reader are closed also when the connection fails.
                using (Stream stream = req.GetRequestStream())
                    stream.Write(buffer, 0, buffer.Length);
                string Response;
                Encoding enc = Encoding.GetEncoding(1252);
                using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
                using (StreamReader loResponseStream = new StreamReader(resp.GetResponseStream(), enc))
                    Response = loResponseStream.ReadToEnd();
                // The server's reply is shown as received; only a reply with the expected prefix
                // closes the form.
                MessageBox.Show(Response, Licensing.Decode("Pmdt a2JaZxl CZ2ViZ14 ZUFptXGE."), MessageBoxButtons.OK, MessageBoxIcon.Information);
                if (Response.StartsWith(Licensing.Decode("PGt abGEZa15paGttGWte XF5ib 15d")))
                    Close();
            }
            catch (Exception ex) when (ex is WebException || ex is IOException)
            {
                (ex as WebException)?.Response?.Close();
                // Only network and stream failures are caught here; any other exception leaves the
                // click handler unhandled.
                MessageBox.Show(Licensing.Decode("TWFea1 4ZcFp sGVoZa Wto W2 VeZhl sXmd dYmdgGW1hXhlca1psYR lrX mlo a20ZJhlcaG5lXRlyaG4Z aWVeWmxe GV5 mWmJlGW1hXhlca1psYRlrXmloa20ZYmdsbV5aXS UZWmdd G W1hXmcZXGVi X GQZGz1 oZyBt GWxeZ10bOBkZTWFaZ2RsGg.."), Licensing.Decode("Pmdta2JaZxl CZ2ViZ1 4ZUFptXGE."), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // The dialog stays open after a failed send or another reply, ready to send again.
            sendButton.Text = caption;
        }
        /// <summary>
        /// Closing with the title bar button skips this, so the checkbox then has no effect.
        /// </summary>
        private void IgnoreButton_Click(object sender, EventArgs e)
        {
            if (disableCheckBox.Checked)
                IsDisabled = true;
			Close();
        }
        private void CopyButton_Click(object sender, EventArgs e)
        {
            string s = reportTextBox.Text;
            // Only a non-blank contact entry is appended, trimmed, after a label; the description
            // box is not part of the copied text.
            if (contactTextBox.Text.Trim() != "")
                 s = s + Licensing.Decode("BgM,Zlpi ZTMZ") + contactTextBox.Text.Trim();
            Clipboard.SetText(s);
        }
        private void MoreInfoLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            LinkLabel link = (LinkLabel)sender;
            // The link is built from a decoded prefix, the link label's visible text and a decoded
            // suffix.
            string webLink = Licensing.Decode("ZlpiZW1oMw..") + link.Text + Licensing.Decode("O GxuW2NeXG02 Pmdta2JaZx4rKUJn ZWJ nXh4rKVBabVxhH i sp X G tabGEfW2hd cjZB Yi UeKV0eKVoeKV0eKVo, Z 21rYlpnHispQmdlYmdeHispUFptXGEeKy lhWmweKyljbmxtHis pX GtabGFeXTMeKV0e KVo eKV 0eKVo2NjY eKylJZ V5abF 4eKylpWmxtX h4rK W1hXh4r KVxrWm xh H i spXW5m aR4rKW Fea14lHildHi laGRkZGXBibWEeKylaZ 3IeKylmaGteHispYmdfaGt mWm1iaGc eKy ltYVpt HispZmJgYW0eKylhXmVpJx4rKTY2Nh4pXR4pWg..");
            ShellExecuteA(IntPtr.Zero, Licensing.Decode("a Gle Zw.."), webLink, "", "", 4);
        }
        private void Form_Load(object sender, EventArgs e)
        {
            // HideSelection is false on this box, so any selection would stay visible while the
            // send button has focus; this leaves the caret at the start with nothing selected.
            reportTextBox.SelectionStart = 0;
            reportTextBox.SelectionLength = 0;
        }
        private void Form_Paint(object sender, PaintEventArgs e) => Utils.PaintBackground(sender, e);
        /// <summary>
        /// Disposes the designer container only on an explicit dispose and only when it was
        /// created.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private delegate void ReportCallback(Exception e, StackTrace parentStack, string crashingThreadName, bool isFatal);
        private delegate void ShowReportCallback(Exception e, bool isFatal, StackTrace parentStack, string crashingThreadName);
    }
}
