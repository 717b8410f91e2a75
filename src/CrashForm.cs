/*
 * Shows a dialog that reports an exception and lets the user send, copy or dismiss the report.
 * ReportFatal and ReportNonFatal log a line and go through Report, which returns at once when the
 * static Disabled flag is set, sets that flag for fatal errors, captures the calling stack and
 * thread id, and builds the form through ShowForm. The constructor turns the exception chain into
 * the report text, with each exception's own frames followed by the captured caller frames, then
 * version info and recent DebugLog entries. The send button posts that text with the optional
 * email and comment through an HttpWebRequest and shows the reply. Send and close set Disabled
 * when the checkbox is ticked, and this silences later reports and makes CheckDisabled return
 * true.
 */
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Web;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Diagnostics;

namespace IxreLix
{
	/// <summary>
	/// Report dialog. Its constructor is protected, so it is created only here through ShowForm,
	/// and Disabled is the one piece of state shared between instances and the static entry points.
	/// </summary>
	internal class CrashForm : Form
	{
		private delegate void ReportHandler (Exception e, StackTrace parentStack, string crashingThreadName, bool isFatal);
		private delegate void ShowFormHandler (Exception e, bool isFatal, StackTrace parentStack, string crashingThreadName);
		/// <summary>
		/// Process-wide switch. Once true it stays true, because no code in this class clears it.
		/// It is set by a fatal report or by a ticked disable checkbox on send or close.
		/// </summary>
		public static bool Disabled;
		private IContainer components;
		private Label explanationLabel;
		private Label detailLabel1;
		private LinkLabel emailLink;
		private Label detailLabel2;
		private Button copyButton;
		private Button sendButton;
		private Label headingLabel;
		private TextBox crashTextBox;
		private CheckBox disableCheckBox;
		private Button closeButton;
		private Label label1;
		private Label label2;
		private TextBox emailTextBox;
		private Label emailLabel;
		private TextBox commentTextBox;
		private Label commentLabel;
		private PictureBox pictureBox1;
		private System.Windows.Forms.PictureBox pictureBox2;
		[DllImport("shell32.dll")]
		public static extern IntPtr ShellExecuteA(IntPtr hwnd, string operation, string file, string paramaters, string directory, int showCmd);
		/// <summary>
		/// Lets callers ask whether reporting is off; it warns the user with a message box only in
		/// the disabled case and returns the flag either way.
		/// </summary>
		public static bool CheckDisabled ()
		{
			if (Disabled)
				MessageBox.Show (Licensing.Decode("Pmdta2J aZxl CZ2ViZ14 Z UFp tXGEZ YVpsGWxuX19ea15dGV o ZX 1ptWm UZXGtabGEnGRlSaG4gZWU ZZ 15 eXRl t aBlr X mxtWmttGU9ibG 5a ZRlMbW5dYmgZW15fa G te GXJobh lcWmcZbmx eG T5nbW ti WmcZQmdlYmdeGVBabVxhGVpgWmJnJw.."), Licensing.Decode("S1 5 sbVpr bRlrXmpuYmteXQ.."), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

			return Disabled;
		}
		/// <summary>
		/// Fatal entry point: after this call, Report sets Disabled, so every later report of
		/// either kind is dropped.
		/// </summary>
		public static void ReportFatal (Exception e)
		{
			DebugLog.Log (Licensing.Decode("TGFocDxr WmxhPWJaZWhgWD 9abVplISI."));
			Report (e, true);
		}

		/// <summary>
		/// Non-fatal entry point: Disabled is left as it is, so further reports still show unless
		/// the user turns them off in the dialog.
		/// </summary>
		public static void ReportNonFatal (Exception e)
		{
			DebugLog.Log (Licensing.Decode("T GFocD xrWmxhP WJaZ Whg WEd oZ z9abVplISI."));
			Report (e, false);
		}

		/// <summary>
		/// Shared path of both entry points; they differ only in the log line and in the isFatal
		/// flag passed here.
		/// </summary>
		private static void Report (Exception e, Boolean isFatal)
		{
			// A report arriving after a fatal one, or after the user turned reporting off,
			// produces no dialog at all.
			if (Disabled)
				return;

			// Set before the form is shown, so a second fatal or non-fatal error raised while this
			// dialog is open returns at the check above.
			if (isFatal)
				Disabled = true;

			// Despite the variable's name, this holds the managed thread id as text (for example
			// "1"), not a thread name.
			string crashingThreadName = System.Threading.Thread.CurrentThread.ManagedThreadId.ToString();
			// Captures the current thread's stack with file and line info, skipping three frames
			// counted from Report itself, so the frames of this reporting path are left out of the
			// report.
			var parentStack = new StackTrace (3, true);

			// The caller's frames travel separately because the exception's own trace only covers
			// frames between the throw and the catch.
			ShowForm (e, isFatal, parentStack, crashingThreadName);
		}

		/// <summary>
		/// Builds the dialog and, for fatal errors, fixes the disable checkbox to ticked before
		/// showing it.
		/// </summary>
		private static void ShowForm (Exception e, Boolean isFatal, StackTrace parentStack, string crashingThreadName)
		{
			CrashForm form = new CrashForm (e, parentStack, crashingThreadName);
			// With the box ticked and greyed out, both the send and close handlers set Disabled
			// again, so the user cannot turn reporting back on after a fatal error.
			if (isFatal) {
				form.disableCheckBox.Checked = true;
				form.disableCheckBox.Enabled = false;
				form.disableCheckBox.Text = Licensing.Decode("Pmdta2JaZxlC Z 2ViZ14ZU Fpt XGEZ cG JlZR lnaHAZW14 ZX WJsWl t lXl 0ZX 2hrGW 1hYm w ZbF 5sbGJoZxkhW 1 5cWm5 sX h lt YV4ZXGta bGEZcFpsGVoZX1ptWmUZaGdeIg..");
			}

			// Showing is left to Utils.ShowDialog; nothing after this line reads the form again.
			Utils.ShowDialog (form);
		}

		/// <summary>
		/// Builds the whole report text once, at construction; later edits in the dialog only touch
		/// the email and comment boxes, which are added at send or copy time.
		/// </summary>
		protected CrashForm (Exception e, StackTrace parentStack, string crashingThreadName)
		{
			InitializeComponent ();

			var exCount = 0;
			var detailText = "";
			// Walks the InnerException chain, at most ten levels deep. For an exception with one
			// inner exception the loop runs twice and exCount ends at 2; a chain of fifteen stops
			// after the tenth.
			for (; e != null && exCount < 10; exCount++) {
				try {
					// Header line per exception: its Source, a separator, the short type Name (for
					// example InvalidOperationException, without the namespace) and the Message.
					detailText += e.Source + Licensing.Decode("GVxabmx eXRlaZ xlecVxeaW1iaG cZIQ..") + e.GetType ().Name + Licensing.Decode("IjMZ") + e.Message + Licensing.Decode("BgM.");

					// The true flag asks for file names and line numbers, which are present only
					// when debug symbols can be found.
					var trace = new StackTrace (e, true);
					// An empty StackTrace, as of an exception that was never thrown, returns null from
					// GetFrames, and the list and AddRange(null) would throw. The ?? and the guard keep
					// that case out.
					var frames = new List<StackFrame> (trace.GetFrames () ?? new StackFrame [0]);
					// The caller frames from Report are appended after every exception in the
					// chain, not only the outermost one.
					if (parentStack.FrameCount > 0)
						frames.AddRange (parentStack.GetFrames ());
					// Each frame becomes one indented line; a frame that cannot be described is
					// written as an error line and the loop goes on.
					foreach (var frame in frames) {
						try {
							// A frame with no method makes the next line throw, and that failure
							// lands in the catch below instead of ending the report.
							var method = frame.GetMethod ();

							// Parameters are listed by CLR type name and parameter name, so an int
							// shows as Int32 and a string as String.
							var prms = method.GetParameters ();
							var paramStr = "";
							// For a method Foo(int count, string name) this builds Int32,
							// separator, count, then the list separator, then String, separator,
							// name; the check below keeps a separator from trailing after the last
							// parameter.
							for (int i = 0; i < prms.Length; i++) {
								var prm = prms [i];

								paramStr += prm.ParameterType.Name + Licensing.Decode("GQ..") + prm.Name;
								if (i < prms.Length - 1)
									paramStr += Licensing.Decode("JRk.");
							}

							// Stays empty when the frame has no file info, so the line then starts
							// directly with the type name.
							var fileStr = "";
							if (frame.GetFileName () != null) {
								fileStr = frame.GetFileName () + Licensing.Decode("IQ..") + frame.GetFileLineNumber () + Licensing.Decode("IjMZ");
							}

							// Frame line: indent, optional file and line, declaring type's full
							// name, method name, parameter list, and the IL offset formatted with
							// a Decode'd format string.
							detailText += Licensing.Decode("GRkZGQ..") + fileStr + method.DeclaringType.FullName + Licensing.Decode("MzM.") + method.Name + Licensing.Decode("IQ..") + paramStr + Licensing.Decode("IhkkGSlx") + frame.GetILOffset ().ToString (Licensing.Decode("cQ..")) + Licensing.Decode("BgM.");
						} catch (Exception frameEx) {
							// Records the failing frame's exception type and message in the report
							// so one bad frame does not hide the rest.
							detailText += Licensing.Decode("GRkZGSFMXlxoZ11aa3IZX nFcXmltYmh n GSFiZ2de ayIzGQ..") + frameEx.GetType ().Name + Licensing.Decode("Mxk.") + frameEx.Message + Licensing.Decode("IgYD");
						}
					}

					detailText += Licensing.Decode("BgM.");

					// Advancing here, inside the try, means a failure earlier in the body skips
					// this step and the next pass sees the same exception again, within the
					// ten-pass limit.
					e = e.InnerException;
				} catch (Exception exEx) {
					// A failure while describing an exception is written into the text instead of
					// stopping the constructor.
					detailText += Licensing.Decode("I Ux eXGh nXVpr ch l ecVxeaW1 iaGcZIWhubV5rIjMZ") + exEx.GetType ().Name + Licensing.Decode("Mxk.") + exEx.Message + Licensing.Decode("IgYD");
				}
			}

			// Version info comes after the whole chain, once per report.
			detailText += Licensing.Decode("BgM6W2hubRk, Z21rYlpnGUJnZWJnXhl QWm1 cYTMGAw..") + VersionInfo.GetVersion ();

			// Recent DebugLog output is appended last, so it follows the version line.
			detailText += Licensing.Decode("BgNL XlxeZ 2 0Z XV 5 bb mA ZZWhgGV5nbWtiXmwzBgM.") + DebugLog.GetRecent ();

			crashTextBox.Text = detailText;
		}

		/// <summary>
		/// Sends the report and stays open unless the reply begins with the expected prefix.
		/// </summary>
		private void sendButton_Click (object sender, EventArgs ev)
		{
			// The disable choice is applied before sending, so it holds even if the send then
			// fails.
			if (disableCheckBox.Checked)
				Disabled = true;

			// The caption is kept so it can be restored after the send, on success or on a caught
			// failure.
			var caption = sendButton.Text;
			sendButton.Text = Licensing.Decode("TF5nX WJn YCc nJw..");
			// The request below blocks this thread, so the new caption is painted now rather than
			// after the send ends.
			sendButton.Refresh ();

			try {
				// A blank email or comment is replaced by a Decode'd placeholder, so each field
				// always carries a value.
				var userEmail = emailTextBox.Text == "" ? Licensing.Decode("IWdo Z14i") : emailTextBox.Text;
				var userMsg = commentTextBox.Text == "" ? Licensing.Decode("IW d oZ14i") : commentTextBox.Text;

				// Each value is UrlEncoded, so characters such as & or = inside the report or
				// comment cannot split the body into extra fields.
				String post = Licensing.Decode("XW5m aTY.") + HttpUtility.UrlEncode (crashTextBox.Text);
				post += Licensing.Decode("H1 5 mWm JlNg..") + HttpUtility.UrlEncode (userEmail);
				post += Licensing.Decode("H1xoZmZ eZ21sNg..") + HttpUtility.UrlEncode (userMsg);

				// Code page 1252 is used both to turn the body into bytes and to read the reply;
				// characters it cannot represent are replaced by its fallback.
				var encoding = Encoding.GetEncoding (1252);

				var bytes = encoding.GetBytes (post);
				// The target address, method and content type are all Decode'd strings.
				var request = (HttpWebRequest)WebRequest.Create (Licensing.Decode("YW1taTMo KF5 nbWti WmcnXGhm KFxgYiZb YmcoXGtabGEnaXI."));
				request.Method = Licensing.Decode("SUhMTQ..");
				// Eighteen thousand milliseconds, that is 18 seconds, for getting the request
				// stream and the response.
				request.Timeout = 18000;
				request.ContentType = Licensing.Decode("Wml pZWJcWm1iaGc ocS ZwcHA mX2hrZi Zua2VeZ1xoXV5d");
				// Set from the encoded bytes before the stream is opened; it has to match the
				// count written below.
				request.ContentLength = bytes.LongLength;

				// The stream, the response and the reader are closed on every path.
				using (Stream reqStream = request.GetRequestStream ())
					reqStream.Write (bytes, 0, bytes.Length);

				string txt;
				using (var webResponse = (HttpWebResponse)request.GetResponse ())
				using (var reader = new StreamReader (webResponse.GetResponseStream (), encoding))
					txt = reader.ReadToEnd ();

				// The server's reply text is shown to the user as it arrived.
				MessageBox.Show (txt, Licensing.Decode("P mdta2JaZxlCZ2ViZ14ZUFptXGE."), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

				// Only a reply starting with this prefix closes the dialog; any other reply leaves
				// it open.
				if (txt.StartsWith (Licensing.Decode("PGtabGE Za15p aGttGWte X F5ib15d")))
					Close ();
			} catch (Exception ex) when (ex is WebException || ex is IOException) {
				(ex as WebException)?.Response?.Close ();
				// Only network and stream failures are shown here; any other exception type leaves
				// the handler, skipping the caption restore.
				MessageBox.Show (Licensing.Decode("TWFea1 4 ZcFpsGVoZaWto W2VeZhl sX md dYmdgGW1 hXh lca1psYRlrX mlo a 20ZJhlcaG5lX Rl yaG 4ZaW VeWmxe GV5mWmJ lGW1hXhlc a1psYRlr Xmloa20Z YmdsbV5aXSUZWmd dGW1hXmcZXG V iXGQZ Gz1 oZyBtGWxeZ10bOBkZTWFaZ2RsGg.."), Licensing.Decode("Pmdt a2 JaZxlCZ2ViZ14ZUFptXGE."), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			// The dialog stays open after a failed send or another reply, ready to send again.
			sendButton.Text = caption;
		}

		/// <summary>
		/// Closes without sending; the checkbox decides whether later reports are shown.
		/// </summary>
		private void closeButton_Click (object sender, EventArgs e)
		{
			if (disableCheckBox.Checked)
				Disabled = true;
			Close ();
		}

		/// <summary>
		/// Copies the report as shown, with the email added only when it is not blank after
		/// trimming; the comment box is not included.
		/// </summary>
		private void copyButton_Click (object sender, EventArgs e)
		{
			var txt = crashTextBox.Text;
			// Trimming both for the test and for the appended text means an email of only spaces
			// adds nothing.
			if (emailTextBox.Text.Trim () != "")
				txt = txt + Licensing.Decode("Bg M ,ZlpiZTMZ") + emailTextBox.Text.Trim ();
			// The clipboard gets plain text built here, not the text box selection.
			Clipboard.SetText (txt);
		}

		/// <summary>
		/// Builds a target from a Decode'd prefix, the link label's own text and a Decode'd suffix,
		/// and hands it to the shell.
		/// </summary>
		private void emailLink_LinkClicked (object sender, LinkLabelLinkClickedEventArgs e)
		{
			var lnk = (LinkLabel)sender;
			var url = Licensing.Decode("Zlp i ZW1oMw..") + lnk.Text + Licensing.Decode("OGxuW 2N eXG02 Pm dta2JaZx4 r KUJn ZWJnXh4rKVB abVxh Hi spXGtab GEfW2hdcjZBYi UeKV0eKVoeKV0eKV o,Z21r YlpnH ispQmdl YmdeHispUF ptXGEeKyl hWmwe K yljbmxt H ispXGtabG FeXTMe K V0eK VoeKV0eKVo 2N j Y e KylJZV5abF 4 eKylpW mxtXh4rKW1hX h4 rK Vxr WmxhHis pX W5maR4rKWFea14lH il dHilaG RkZG XBibWEeKy laZ3IeKyl maGteHis pYmdfaGtmWm 1iaGceKyltYVptHispZmJgYW0eKylhXmVpJx4rKTY2Nh4pXR4pWg..");
			// The result of ShellExecuteA is not checked, so a failed launch shows nothing to the
			// user.
			ShellExecuteA (IntPtr.Zero, Licensing.Decode("aGleZw.."), url, "", "", 4);
		}

		/// <summary>
		/// Runs when the form loads, after the constructor has filled the report box.
		/// </summary>
		private void CrashForm_Load (object sender, EventArgs e)
		{
			// Leaves no text selected and the caret at the start, so the report box opens at its
			// first line instead of with text highlighted.
			crashTextBox.SelectionStart = 0;
			crashTextBox.SelectionLength = 0;
		}

		private void CrashForm_Paint (object sender, PaintEventArgs e)
		{
			// Background painting is left to Utils.PaintBackground, which gets the same sender and
			// event arguments.
			Utils.PaintBackground (sender, e);
		}

		/// <summary>
		/// Standard disposal: the components container is released only on an explicit Dispose,
		/// then the base form cleans up.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose ();
			base.Dispose (disposing);
		}

		/// <summary>
		/// Creates, places and wires every control. The event handlers are attached here, so the
		/// constructor must call this before touching any control.
		/// </summary>
		private void InitializeComponent ()
		{
			// The icon and both picture box images are loaded from the form's resources by
			// Decode'd names.
			var resources = new System.ComponentModel.ComponentResourceManager (typeof (CrashForm));
			explanationLabel = new System.Windows.Forms.Label ();
			detailLabel1 = new System.Windows.Forms.Label ();
			emailLink = new System.Windows.Forms.LinkLabel ();
			detailLabel2 = new System.Windows.Forms.Label ();
			crashTextBox = new System.Windows.Forms.TextBox ();
			copyButton = new System.Windows.Forms.Button ();
			sendButton = new System.Windows.Forms.Button ();
			headingLabel = new System.Windows.Forms.Label ();
			disableCheckBox = new System.Windows.Forms.CheckBox ();
			closeButton = new System.Windows.Forms.Button ();
			label1 = new System.Windows.Forms.Label ();
			label2 = new System.Windows.Forms.Label ();
			emailTextBox = new System.Windows.Forms.TextBox ();
			emailLabel = new System.Windows.Forms.Label ();
			commentTextBox = new System.Windows.Forms.TextBox ();
			commentLabel = new System.Windows.Forms.Label ();
			pictureBox1 = new PictureBox ();
			pictureBox2 = new PictureBox ();
			((System.ComponentModel.ISupportInitialize)(pictureBox1)).BeginInit ();
			((System.ComponentModel.ISupportInitialize)(pictureBox2)).BeginInit ();
			// Layout is suspended while dozens of properties change and resumed at the end, so the
			// form lays out once.
			SuspendLayout ();

			explanationLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			explanationLabel.BackColor = System.Drawing.Color.Transparent;
			explanationLabel.Location = new System.Drawing.Point (98, 38);
			explanationLabel.MinimumSize = new System.Drawing.Size (450, 0);
			explanationLabel.Name = Licensing.Decode("XnFpZVp nWm1iaGc.");
			explanationLabel.Size = new System.Drawing.Size (464, 18);
			explanationLabel.TabIndex = 3;
			explanationLabel.Text = Licensing.Decode("P mdta2JaZxlCZ2V iZ14ZUFptXGEZYVpsGVxrWmxhX l0n GR khPWhnIG 0ZcGh ra 3I ZJhlPYmxuWmUZTG1uXWJoG WJ sGW xtYmVlGUhEJyI.");

			detailLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			detailLabel1.AutoSize = true;
			detailLabel1.BackColor = System.Drawing.Color.Transparent;
			detailLabel1.Location = new System.Drawing.Point (98, 60);
			detailLabel1.Name = Licensing.Decode("aWV eWm x ePmZaYmUq");
			detailLabel1.Size = new System.Drawing.Size (462, 13);
			detailLabel1.TabIndex = 4;
			detailLabel1.Text = Licensing.Decode("O15laHAZYmwZWhlca1p sYRldbmZpGW x haHBiZ2AZ cGFea1 4Zb WF eGVxr W mxhGWFaa WleZ15 dJxkZQl8ZcmhuGV x o bmVdG WxeZ10Z Ym 0Zb WgZbmwZW3IZXGViXGRiZ2A.");

			emailLink.AutoSize = true;
			emailLink.BackColor = System.Drawing.Color.Transparent;
			emailLink.LinkColor = System.Drawing.Color.DodgerBlue;
			emailLink.Location = new System.Drawing.Point (198, 86);
			emailLink.Margin = new System.Windows.Forms.Padding (3, 0, 0, 0);
			emailLink.Name = Licensing.Decode("XmZ aYmVFYmdk");
			emailLink.Size = new System.Drawing.Size (99, 13);
			emailLink.TabIndex = 7;
			emailLink.TabStop = true;
			emailLink.Text = Licensing.Decode("XGt a b GE5X m dta2JaZydcaGY.");
			emailLink.LinkClicked += new LinkLabelLinkClickedEventHandler (emailLink_LinkClicked);

			detailLabel2.AutoSize = true;
			detailLabel2.BackColor = System.Drawing.Color.Transparent;
			detailLabel2.Location = new System.Drawing.Point (98, 86);
			detailLabel2.Margin = new System.Windows.Forms.Padding (0);
			detailLabel2.Name = Licensing.Decode("aWVeWmxe PmZaYmUr");
			detailLabel2.Size = new System.Drawing.Size (103, 13);
			detailLabel2.TabIndex = 6;
			detailLabel2.Text = Licensing.Decode("c mh uGVxobmVdGV5mWmJlG WJ tGW1oMw..");

			// Anchored on all four sides, so the report box is the control that grows when the
			// form is resized.
			crashTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			crashTextBox.BackColor = System.Drawing.SystemColors.Window;
			// With HideSelection off, a selection stays visible even when the box loses focus.
			crashTextBox.HideSelection = false;
			crashTextBox.Location = new System.Drawing.Point (101, 109);
			crashTextBox.Multiline = true;
			crashTextBox.Name = Licensing.Decode("XGtabGE9 bmZp");
			crashTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			crashTextBox.Size = new System.Drawing.Size (462, 115);
			crashTextBox.TabIndex = 9;
			// Word wrap off, with both scroll bars, keeps each frame on one line.
			crashTextBox.WordWrap = false;

			copyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			copyButton.AutoSize = true;
			copyButton.Location = new System.Drawing.Point (98, 395);
			copyButton.Name = Licensing.Decode("XGhpcjtubW1oZw..");
			copyButton.Size = new System.Drawing.Size (159, 23);
			copyButton.TabIndex = 15;
			copyButton.Text = Licensing.Decode("Hzxoa XIZXGtabGEZXW5ma RltaBlc ZWJ pW2haa10.");
			copyButton.UseVisualStyleBackColor = true;
			copyButton.Click += new EventHandler (copyButton_Click);

			sendButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			sendButton.Font = new System.Drawing.Font (Licensing.Decode("RmJca 2hsa F9tGUxa Z2wZ TF5rYl8."), 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			sendButton.Location = new System.Drawing.Point (485, 395);
			sendButton.Name = Licensing.Decode("bF 5nXTpnXTxlaGxeO 25tbWhn");
			sendButton.Size = new System.Drawing.Size (79, 23);
			// Tab index 0 makes the send button the first control in the tab order.
			sendButton.TabIndex = 0;
			sendButton.Text = Licensing.Decode("TF5nXQ..");
			sendButton.UseVisualStyleBackColor = true;
			sendButton.Click += new EventHandler (sendButton_Click);

			headingLabel.AutoSize = true;
			headingLabel.BackColor = System.Drawing.Color.Transparent;
			headingLabel.Font = new System.Drawing.Font (Licensing.Decode("Rm Jc a2h saF 9t G UxaZ2wZTF5rYl8."), 10.0f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			headingLabel.Location = new System.Drawing.Point (117, 15);
			headingLabel.Name = Licensing.Decode("YV5a XW JnYA..");
			headingLabel.Size = new System.Drawing.Size (58, 17);
			headingLabel.TabIndex = 2;
			headingLabel.Text = Licensing.Decode("SGEZR2ga");

			disableCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			disableCheckBox.AutoSize = true;
			disableCheckBox.BackColor = System.Drawing.Color.Transparent;
			disableCheckBox.Location = new System.Drawing.Point (100, 367);
			disableCheckBox.Name = Licensing.Decode("XmZ ea2 BeZ 1xy T G1 oaTxhXlxkO2hx");
			disableCheckBox.Size = new System.Drawing.Size (449, 17);
			disableCheckBox.TabIndex = 14;
			disableCheckBox.Text = Licensing.Decode("PWJs Wltl Xhk,Z21 rYlpnGUJn ZWJnXh lQWm1c Y RlfaGsZbWFibBlsXmxsYmhnGSF cY V5cZBltYWJ sGWJfGXJo biB r XhlgXm1tYmd gG WteaV5abV5dGVxrWmxhXmwi");
			disableCheckBox.UseVisualStyleBackColor = false;

			closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			closeButton.Location = new System.Drawing.Point (387, 395);
			closeButton.Name = Licensing.Decode("X G VobF5 QYm1haG5tTF5nXWJnYA..");
			closeButton.Size = new System.Drawing.Size (89, 23);
			closeButton.TabIndex = 16;
			closeButton.Text = Licensing.Decode("PWhn IG 0ZbF5nXQ..");
			closeButton.UseVisualStyleBackColor = true;
			closeButton.Click += new EventHandler (closeButton_Click);

			label1.AutoSize = true;
			label1.BackColor = System.Drawing.Color.Transparent;
			label1.Location = new System.Drawing.Point (98, 73);
			label1.Name = Licensing.Decode("ZVpbXmUq");
			label1.Size = new System.Drawing.Size (455, 13);
			label1.TabIndex = 5;
			label1.Text = Licensing.Decode("G0xe Z10bGX BeIF 0ZW14ZZ m5cY Rl oW 2Vi YF5dG h kZQl8Z b F5nXWJnYBlt YV4ZX Gtab GEZa15paGttG V1o XmxnIG0Zc G hr Z CUZc F4gXR lbXhlvXmtyGWBrWm1eX25lGWJf");

			label2.AutoSize = true;
			label2.BackColor = System.Drawing.Color.Transparent;
			label2.Location = new System.Drawing.Point (294, 86);
			label2.Name = Licensing.Decode("ZVpbXmUr");
			label2.Size = new System.Drawing.Size (46, 13);
			label2.TabIndex = 8;
			label2.Text = Licensing.Decode("TWFa Z2RsGg..");

			emailTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			emailTextBox.Location = new System.Drawing.Point (391, 335);
			emailTextBox.Name = Licensing.Decode("XmZa YmVNX nFtO2hx");
			emailTextBox.Size = new System.Drawing.Size (172, 20);
			emailTextBox.TabIndex = 13;

			emailLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			emailLabel.AutoSize = true;
			emailLabel.BackColor = System.Drawing.Color.Transparent;
			emailLabel.Location = new System.Drawing.Point (98, 338);
			emailLabel.Name = Licensing.Decode("ZVpbXmUs");
			emailLabel.Size = new System.Drawing.Size (289, 13);
			emailLabel.TabIndex = 12;
			emailLabel.Text = Licensing.Decode("U mhua xle Z lpiZRkhaGltY mhnWmUiGWx o GXBeGVxaZxltXmVlGXJobhliXx lwXhlfYnEZbWF e GWlraFtlXmYz");

			commentTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			commentTextBox.Location = new System.Drawing.Point (101, 256);
			commentTextBox.Multiline = true;
			commentTextBox.Name = Licensing.Decode("XG h mZl5nbWxNXn FtO2hx");
			commentTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			commentTextBox.Size = new System.Drawing.Size (462, 63);
			commentTextBox.TabIndex = 11;

			commentLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			commentLabel.AutoSize = true;
			commentLabel.BackColor = System.Drawing.Color.Transparent;
			commentLabel.Location = new System.Drawing.Point (98, 240);
			commentLabel.Name = Licensing.Decode("ZVpbXmUt");
			commentLabel.Size = new System.Drawing.Size (468, 13);
			commentLabel.TabIndex = 10;
			commentLabel.Text = Licensing.Decode("SW VeWmxeGW1 eZWUZbmwZc GFa bRly aG4Z cF5rX hldaGJ nYBlabRltYV4ZbWJmXhloXxltYV4Z XGtabGElGV pnXRlaZ3JtYWJ nYBleZW xeGW1hW m 0ZbF5eZmwZa15lXm9aZ20z");

			pictureBox1.BackColor = System.Drawing.Color.Transparent;
			// The first picture box holds an image resource drawn at the form's top left.
			pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject (Licensing.Decode("aWJc bW5rXjtoc SonQm ZaYF4."))));
			pictureBox1.Location = new System.Drawing.Point (16, 17);
			pictureBox1.Name = Licensing.Decode("a W J c bW5r XjtocSo.");
			pictureBox1.Size = new System.Drawing.Size (63, 50);
			pictureBox1.TabIndex = 17;
			pictureBox1.TabStop = false;

			pictureBox2.BackColor = System.Drawing.Color.Transparent;
			pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject (Licensing.Decode("aWJcbW5rXjtocS snQmZaYF4."))));
			pictureBox2.Location = new System.Drawing.Point (100, 13);
			pictureBox2.Name = Licensing.Decode("aWJcbW5rXjtocSs.");
			pictureBox2.Size = new System.Drawing.Size (20, 22);
			pictureBox2.TabIndex = 18;
			pictureBox2.TabStop = false;

			// Font-based scaling against a 6 by 13 base, so the layout grows with the system font.
			AutoScaleDimensions = new System.Drawing.SizeF (6.0f, 13.0f);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			BackColor = System.Drawing.SystemColors.Window;
			this.ClientSize = new System.Drawing.Size (579, 432);
			this.Controls.Add (pictureBox2);
			this.Controls.Add (pictureBox1);
			this.Controls.Add (commentLabel);
			this.Controls.Add (commentTextBox);
			this.Controls.Add (emailTextBox);
			this.Controls.Add (emailLabel);
			this.Controls.Add (label2);
			this.Controls.Add (label1);
			this.Controls.Add (closeButton);
			this.Controls.Add (disableCheckBox);
			this.Controls.Add (sendButton);
			this.Controls.Add (copyButton);
			this.Controls.Add (crashTextBox);
			this.Controls.Add (detailLabel2);
			this.Controls.Add (emailLink);
			this.Controls.Add (detailLabel1);
			this.Controls.Add (explanationLabel);
			this.Controls.Add (headingLabel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject (Licensing.Decode("HW1h YmwnQl xoZw.."))));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			// Minimum size keeps the bottom-anchored buttons and boxes from overlapping the report
			// box.
			this.MinimumSize = new System.Drawing.Size (492, 368);
			this.Name = Licensing.Decode("PGtabGE9Y lpl aGA.");
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			// Centered over its parent and left out of the taskbar.
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = Licensing.Decode("Pmd ta2JaZxlCZ 2V iZ 14ZU Fp t X GEZYVp sGVxrWmxhXl0.");
			this.Load += new EventHandler (CrashForm_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler (CrashForm_Paint);
			((System.ComponentModel.ISupportInitialize)(pictureBox1)).EndInit ();
			((System.ComponentModel.ISupportInitialize)(pictureBox2)).EndInit ();
			// Layout is resumed without an immediate pass, then PerformLayout applies the pending
			// layout once.
			ResumeLayout (false);
			PerformLayout ();

		}

	}

}
