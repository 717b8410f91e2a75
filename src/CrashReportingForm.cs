/*
 * Shows a crash report dialog for an exception and lets the user copy the report, post it over
 * HTTP, or open a link built from the email label. HandleFatalException and
 * HandleNonFatalException both go through HandleException, which checks the shared static
 * IsInFatalState, captures the caller's stack, and passes everything to ShowCrashForm, which
 * builds and shows the form through FormUtils.ShowForm. The constructor turns the exception chain,
 * the stack frames, the product version and the recent debug log into the text in the details box.
 * Once the flag is true, HandleException shows no more forms, and QueryCrashedAlready warns the
 * user.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.Net;
using System.IO;
using System.Text;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Web;

namespace IxreLix
{
	/// <summary>
	/// A general, dead-simple form for displaying crash report information.
	/// </summary>
	internal class CrashReportingForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// Shared by all forms and static methods, and set by a fatal exception or by Send or Close
        /// while the checkbox is ticked; nothing here clears it, so once set it lasts for the
        /// process.
        /// </summary>
        public static bool IsInFatalState;

		private delegate void ShowCrashFormDelegate(Exception e,StackTrace parentStack,string crashingThreadName,bool isFatal);
		private delegate void HandleCrashDelegate(Exception e,bool isFatal,StackTrace parentStack,string crashingThreadName);

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label explanationLabel;
		private System.Windows.Forms.Label detailsLabel1;
		private System.Windows.Forms.LinkLabel emailLink;
		private System.Windows.Forms.Label detailsLabel2;
		private System.Windows.Forms.Button copyButton;
		private System.Windows.Forms.Button sendButton;
		private System.Windows.Forms.Label headingLabel;
		private System.Windows.Forms.TextBox crashDetailsTextBox;
		private System.Windows.Forms.CheckBox preventFurtherCrashesCheckBox;
		private System.Windows.Forms.Button closeButton;
		private System.Windows.Forms.Label detailsLabel3;
		private System.Windows.Forms.Label thanksLabel;
		private System.Windows.Forms.TextBox contactTextBox;
		private System.Windows.Forms.Label contactLabel;
		private System.Windows.Forms.TextBox commentsTextBox;
		private System.Windows.Forms.Label commentsLabel;
		private System.Windows.Forms.PictureBox iconPictureBox;
		private System.Windows.Forms.PictureBox headingPictureBox;

        [DllImport("shell32.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr ShellExecuteA(IntPtr hwnd, string operation, string file, string paramaters, string directory, int showCmd);
        #region queryCrashedAlready
        /// <summary>
        /// Lets callers test the flag before doing work; when it is set, a warning box is shown
        /// first, then true is returned.
        /// </summary>
        public static bool QueryCrashedAlready()
		{
			if(IsInFatalState)
				MessageBox.Show(Licensing.Decode("Pm dta 2Ja Z xlCZ2V iZ14ZUFp tXGEZYVps GW x uX19ea15 dG Vo ZX1ptWmUZXGtabGEnGRlS aG4gZWU ZZ15 eXR ltaBlrX mxtWmttGU9ibG5aZRlMbW5dYmgZ W1 5faGt eGXJobhl cWmcZbmxeGT5 nbWtiWmcZQmdlYmdeGVBabVxhGVpgWmJnJw.."),Licensing.Decode("S1 5sbVpr bRl rXmpuYmteXQ.."),MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
			
			return IsInFatalState;
		}
		#endregion


		/// <summary>
		/// Intelligently handles an unknown exception.
		/// Will show one message per session and check if a fatal state has been reached.
		/// </summary>
		public static void HandleFatalException(Exception e)
		{
			// Fatal path: HandleException sets the flag before showing the form, so this form is
			// the last one shown.
			DebugLog.Write(Licensing.Decode("T GFocDxrWmxhPWJa ZWhgWD9a bVplISI."));
			HandleException(e, true);
		}

		/// <summary>
		/// Intelligently handles an unknown exception.
		/// Shows a crash report form unless a fatal state has been reached, and will never turn on fatal state.
		/// </summary>
		public static void HandleNonFatalException(Exception e)
		{
			DebugLog.Write(Licensing.Decode("T GF ocDxrWmxhPWJ aZWhgW E doZz9abVplISI."));
			HandleException(e, false);
		}

		/// <summary>
		/// A non-fatal call never changes the flag, and any call made after the flag is set shows
		/// nothing at all.
		/// </summary>
		private static void HandleException(Exception e, bool isFatal)
		{
			if(IsInFatalState==false)
			{	
				if(isFatal)
					IsInFatalState = true;

				String currentThreadName = Thread.CurrentThread.ManagedThreadId.ToString();
				// Skipping 3 frames drops this method, the public Handle method and one more
				// level; true asks for file and line data where symbols exist.
				System.Diagnostics.StackTrace parentStack = new System.Diagnostics.StackTrace(3, true);	//We're not the original creation point, so get the parent stack too
				ShowCrashForm(e,isFatal,parentStack,currentThreadName);
			}
		}

		private static void ShowCrashForm(Exception e,bool isFatal,StackTrace parentStack,string crashingThreadName)
		{
			CrashReportingForm crashForm = new CrashReportingForm(e,parentStack,crashingThreadName);
			
			// For a fatal crash the box is forced on and locked, so Send or Close also keep the
			// flag set.
			if(isFatal)
			{
				crashForm.preventFurtherCrashesCheckBox.Checked = true;
				crashForm.preventFurtherCrashesCheckBox.Enabled = false;
				crashForm.preventFurtherCrashesCheckBox.Text = Licensing.Decode("Pmdta2 J aZ xlCZ2V i Z14ZUFptX GEZcGJ lZRl naHAZW14 ZXWJ sWltlXl0 ZX2hrGW1hYm wZ bF5 sbGJoZxkhW 15cWm 5sXh lt YV4 ZXGtabGEZcFpsGVoZX1ptWmUZaGdeIg..");
			}

			FormUtils.ShowForm(crashForm);
		}

		/// <summary>
		/// Builds the report once, at construction; the user can still edit the text box before
		/// copying or sending.
		/// </summary>
		protected CrashReportingForm(Exception e,StackTrace parentStack,string crashingThreadName)
		{
			InitializeComponent();

			int iter = 0;
			string internalErrors = "";
			
			// The cap limits the chain walk: with 12 nested exceptions, only the first 10 are
			// listed.
			while(e!=null && iter < 10)	//Show max of 10 exceptions.
			{
				try
				{	
					internalErrors = internalErrors + e.Source + Licensing.Decode("GVx abmxeX Rla ZxlecVxeaW1iaG cZIQ..") + e.GetType().Name + Licensing.Decode("IjMZ") + e.Message + Licensing.Decode("BgM.");
					
					// These frames come from the point where the exception was thrown, not where
					// it was caught.
					StackTrace currentStackTrace = new StackTrace(e, true); //Get the stack trace from where the exception was CREATED

					// An exception that was never thrown has no frames, and GetFrames returns null.
					List<StackFrame> stackFrames = new List<StackFrame>(currentStackTrace.GetFrames() ?? new StackFrame[0]);
					// The same caller frames are appended after every exception in the chain, so
					// each entry ends with how the handler was reached.
					if(parentStack.FrameCount>0)
						stackFrames.AddRange(parentStack.GetFrames());	//To get the line we were ORIGINALLY calling the code from

					foreach(StackFrame frame in stackFrames)
					{
						try
						{
							MethodBase method = frame.GetMethod();
							ParameterInfo[] parameters = method.GetParameters();
			
							string methodParameters = "";
							// The separator goes between entries only, so two parameters give one
							// separator and an empty list gives an empty string.
							for(int jtr=0;jtr<parameters.Length;jtr++)
							{
								ParameterInfo param = parameters[jtr];
								methodParameters = methodParameters + param.ParameterType.Name + Licensing.Decode("GQ..") + param.Name;
								if(jtr<(parameters.Length-1)) methodParameters += Licensing.Decode("JRk.");
							}

							string fileName = "";
							// A file name and line appear only when symbols supply them; otherwise
							// the line starts at the type name.
							if(frame.GetFileName()!=null)
								fileName = frame.GetFileName() + Licensing.Decode("IQ..") + frame.GetFileLineNumber() + Licensing.Decode("IjMZ");

							internalErrors = internalErrors + Licensing.Decode("GRkZ GQ..") + fileName + method.DeclaringType.FullName + Licensing.Decode("MzM.") + method.Name + Licensing.Decode("IQ..") + methodParameters + Licensing.Decode("I h kkGSlx") + frame.GetILOffset().ToString(Licensing.Decode("cQ..")) + Licensing.Decode("BgM."); 
						}
						catch(Exception ex)
						{
							// A frame that can't be described, for instance when the method has no
							// declaring type, adds an error line, and the loop goes on to the next
							// frame.
							internalErrors = internalErrors + Licensing.Decode("GRk ZGSF MXlxoZ11aa3IZXnFcXmltYmh n GSFi Z2deayIzGQ..") + ex.GetType().Name + Licensing.Decode("M xk.") + ex.Message + Licensing.Decode("IgYD");
						}
					}

					internalErrors += Licensing.Decode("BgM.");

					e = e.InnerException; //Get next error in chain
				}
				catch(Exception ex)
				{
					internalErrors = internalErrors + Licensing.Decode("IU xeXGhnXVprchlecVxeaW 1 iaGcZI Whub V5rIjMZ") + ex.GetType().Name + Licensing.Decode("Mxk.") + ex.Message + Licensing.Decode("IgYD");
				}
				iter++;
			}

            // Version and recent log are added once, after the whole chain.
            internalErrors += Licensing.Decode("BgM6W2hub Rk,Z21rYlpnGUJnZW JnXhlQWm1cYTMGAw..") + ProductInfo.GetVersionDescription();

            internalErrors += Licensing.Decode("BgNLXlxeZ20Z XV5bbmAZZW hgGV5nbWtiXmwzBgM.") + DebugLog.GetRecentLog();

            crashDetailsTextBox.Text = internalErrors;
		}
		
		private void SendButton_Click(object sender, System.EventArgs ev)
		{
			// The flag is set before any network work, so it stays set even if the send fails.
			if(preventFurtherCrashesCheckBox.Checked)
				IsInFatalState = true; //Prevent any of the windows later crashing for the remainder of this instance.

			string caption = sendButton.Text;
			sendButton.Text = Licensing.Decode("TF5nXW J nYCcnJw..");
			// The handler blocks the UI thread during the request, so Refresh repaints the new
			// caption first.
			sendButton.Refresh();			
			try
			{
				// An empty box is replaced by a decoded placeholder; note that the second value
				// comes from the comments box.
				string nameString = (contactTextBox.Text=="")?Licensing.Decode("IWdoZ14i"):contactTextBox.Text;
				string emailString = (commentsTextBox.Text=="")?Licensing.Decode("IWdoZ 14i"):commentsTextBox.Text;

				// Three url-encoded fields form the body; UrlEncode gives ASCII only, so the code
				// page 1252 byte count equals the string length used for ContentLength.
				string emailBuffer = Licensing.Decode("XW5m aTY.") + HttpUtility.UrlEncode(crashDetailsTextBox.Text);
				emailBuffer = emailBuffer + Licensing.Decode("H 15mWmJlNg..") + HttpUtility.UrlEncode(nameString);
				emailBuffer = emailBuffer + Licensing.Decode("H1xo ZmZe Z2 1sNg..") + HttpUtility.UrlEncode(emailString);
				byte[] sendBufferPtr = Encoding.GetEncoding(1252).GetBytes(emailBuffer);
					
				HttpWebRequest request = (HttpWebRequest) WebRequest.Create(Licensing.Decode("YW 1taTMoK F 5 nbWtiWmcnX GhmK FxgYiZb Y mcoXGtabGEnaXI."));
				request.Method = Licensing.Decode("SUh M TQ..");
				// 18000 ms, that is 18 seconds, for the request.
				request.Timeout = 18000;	
				request.ContentType = Licensing.Decode("W mlp Z WJcWm1iaGcocSZw cHA mX2hrZiZu a2VeZ1xoXV5d");
				request.ContentLength = sendBufferPtr.Length;
			
				// The stream, the response and the reader are closed also when the connection drops.
				using(Stream sendStreamPtr = request.GetRequestStream())
					sendStreamPtr.Write(sendBufferPtr,0,sendBufferPtr.Length);
			
				string responseString;
				Encoding encode = Encoding.GetEncoding(1252);
				using(HttpWebResponse response = (HttpWebResponse) request.GetResponse())
				using(StreamReader responseReader = new StreamReader(response.GetResponseStream(), encode ))
					responseString = responseReader.ReadToEnd();

				// The server's reply is shown as given; the form closes only when the reply starts
				// with a decoded prefix.
				MessageBox.Show(responseString,Licensing.Decode("Pmdta2JaZ xlCZ2ViZ14ZUFp tXGE."),MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				if(responseString.StartsWith(Licensing.Decode("PGta bGEZa15paGttGWteXF 5 ib15d")))
					this.Close();

			}
			catch(Exception ex) when (ex is WebException || ex is IOException)
			{				
				(ex as WebException)?.Response?.Close();
				MessageBox.Show(Licensing.Decode("TW Fea 14ZcF psGVoZaW toW 2 V eZhls XmddYmdgG W1h X h lc a1p sYRlrXmloa20 ZJhlcaG5l XRlyaG 4 ZaWVeWm xeGV 5mWm JlG W1h Xhlca1psYRlrX mloa20ZY mdsb V5aXSUZWmddGW1h Xmc Z XGViXG QZGz1oZyBtGWxeZ10bOBkZTWFaZ2RsGg.."),Licensing.Decode("Pmdt a2 JaZxl CZ2V iZ14Z UFptXGE."),MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
				return;
			}	
			finally
			{
				// The dialog stays open after a failed send or another reply, ready to send again.
				sendButton.Text = caption;
			}
		}

		private void CloseButton_Click(object sender, System.EventArgs e)
		{
			// Same rule as Send: a ticked box marks the session fatal before the form closes.
			if(preventFurtherCrashesCheckBox.Checked)
				IsInFatalState = true; //Prevent any of the windows later crashing for the remainder of this instance.

			this.Close();
		}

		private void CopyButton_Click(object sender, System.EventArgs e)
		{
			//Copy error log to the clipboard.
			string annotationString = crashDetailsTextBox.Text;
			// Only trimmed, non-blank contact text is appended, under a decoded label; the
			// comments box is not copied.
			if(contactTextBox.Text.Trim()!="")
				annotationString = annotationString + Licensing.Decode("Bg M,ZlpiZTMZ") + contactTextBox.Text.Trim();	//Append the info on the bottom of the comments           
				
			Clipboard.SetText(annotationString);
		}

		/// <summary>
		/// The URL is a decoded prefix, the link's own text and a decoded suffix, handed to the
		/// shell with a decoded operation and no owner window.
		/// </summary>
		private void EmailLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			LinkLabel jumpLabel = (LinkLabel)sender;

			string url = Licensing.Decode("ZlpiZW 1oMw..") + jumpLabel.Text + Licensing.Decode("OGxuW2NeXG02P mdta2Ja Zx4r KUJ n ZWJnXh4 rK VBabVxhHisp XGta bGEfW2hdcjZB YiUeKV0e KVoeKV 0eKVo,Z2 1r YlpnHi spQmdlYmdeH ispU F ptXGEeKylh WmweKylj bmxtHispXGtab GFeXTMeKV0eKVoeKV0 eKVo2 N jYeKylJZV5ab F4eKylpWmx tXh4rK W1hX h4r KVx rWmxh HispXW5maR4rKWFea14lHildHilaGRkZ GXBibWEeKylaZ3IeK ylmaGteHispYmdfa Gtm Wm1i aGceKylt Y VptHispZmJgYW0eKylhXmVpJx4rKTY2Nh4pXR4pWg..");

			ShellExecuteA(System.IntPtr.Zero, Licensing.Decode("aGl eZw.."), url, "", "", 4);
		}

		private void CrashReportingForm_Load(object sender, System.EventArgs e)
		{
			// Putting the caret at 0 with no selection shows the top of a long report instead of
			// its end.
			crashDetailsTextBox.SelectionStart = 0;	//Need to scroll back to the top
            crashDetailsTextBox.SelectionLength = 0;
        }

		private void CrashReportingForm_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
            // Background drawing is shared through FormUtils.
            FormUtils.PaintFormBackground(sender, e);
        }


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer container only on an explicit Dispose, then lets the base form
			// release the rest.
			if(disposing && components != null)
				components.Dispose();
			
			base.Dispose(disposing);
		}

		#region Designer stuff

		/// <summary>
		/// Designer layout: the details and comments boxes stretch with the form through their
		/// anchors, the buttons stay pinned to the bottom, the send button has tab index 0, and
		/// control names and captions come from Licensing.Decode.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CrashReportingForm));
			this.explanationLabel = new System.Windows.Forms.Label();
			this.detailsLabel1 = new System.Windows.Forms.Label();
			this.emailLink = new System.Windows.Forms.LinkLabel();
			this.detailsLabel2 = new System.Windows.Forms.Label();
			this.crashDetailsTextBox = new System.Windows.Forms.TextBox();
			this.copyButton = new System.Windows.Forms.Button();
			this.sendButton = new System.Windows.Forms.Button();
			this.headingLabel = new System.Windows.Forms.Label();
			this.preventFurtherCrashesCheckBox = new System.Windows.Forms.CheckBox();
			this.closeButton = new System.Windows.Forms.Button();
			this.detailsLabel3 = new System.Windows.Forms.Label();
			this.thanksLabel = new System.Windows.Forms.Label();
			this.contactTextBox = new System.Windows.Forms.TextBox();
			this.contactLabel = new System.Windows.Forms.Label();
			this.commentsTextBox = new System.Windows.Forms.TextBox();
			this.commentsLabel = new System.Windows.Forms.Label();
			this.iconPictureBox = new System.Windows.Forms.PictureBox();
			this.headingPictureBox = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.headingPictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// explanationLabel
			// 
			this.explanationLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.explanationLabel.BackColor = System.Drawing.Color.Transparent;
			this.explanationLabel.Location = new System.Drawing.Point(98, 38);
			this.explanationLabel.MinimumSize = new System.Drawing.Size(450, 0);
			this.explanationLabel.Name = Licensing.Decode("XnF pZ V pnWm1iaGc.");
			this.explanationLabel.Size = new System.Drawing.Size(464, 18);
			this.explanationLabel.TabIndex = 3;
			this.explanationLabel.Text = Licensing.Decode("Pmdt a 2 JaZxlC Z2 ViZ14ZUFp t XGEZYVpsGV xrWmxhXl0 nGRkhP WhnIG0ZcGhra3 IZJ h lP YmxuWmUZTG1u X WJoGWJsGWxtYmVlGUhEJyI.");
			// 
			// detailsLabel1
			// 
			this.detailsLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.detailsLabel1.AutoSize = true;
			this.detailsLabel1.BackColor = System.Drawing.Color.Transparent;
			this.detailsLabel1.Location = new System.Drawing.Point(98, 60);
			this.detailsLabel1.Name = Licensing.Decode("aWV eWmxePmZaYmUq");
			this.detailsLabel1.Size = new System.Drawing.Size(462, 13);
			this.detailsLabel1.TabIndex = 4;
			this.detailsLabel1.Text = Licensing.Decode("O15l a HA ZY m wZW hlca1psYRldbmZpGW xhaHBiZ2AZcGFea14ZbWFeGV xrWmxh GWFa aWle Z15dJx kZQl8Z c mhuGVxobmVdGW x e Z 10ZYm0ZbW gZbmwZW3IZXGViXGRiZ2A.");
			// 
			// emailLink
			// 
			this.emailLink.AutoSize = true;
			this.emailLink.BackColor = System.Drawing.Color.Transparent;
			this.emailLink.LinkColor = System.Drawing.Color.DodgerBlue;
			this.emailLink.Location = new System.Drawing.Point(198, 86);
			this.emailLink.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.emailLink.Name = Licensing.Decode("XmZaYmVFYmdk");
			this.emailLink.Size = new System.Drawing.Size(99, 13);
			this.emailLink.TabIndex = 7;
			this.emailLink.TabStop = true;
			this.emailLink.Text = Licensing.Decode("XGtabGE5Xmdta2JaZy dcaGY.");
			this.emailLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.EmailLink_LinkClicked);
			// 
			// detailsLabel2
			// 
			this.detailsLabel2.AutoSize = true;
			this.detailsLabel2.BackColor = System.Drawing.Color.Transparent;
			this.detailsLabel2.Location = new System.Drawing.Point(98, 86);
			this.detailsLabel2.Margin = new System.Windows.Forms.Padding(0);
			this.detailsLabel2.Name = Licensing.Decode("a WVe WmxePmZaYmUr");
			this.detailsLabel2.Size = new System.Drawing.Size(103, 13);
			this.detailsLabel2.TabIndex = 6;
			this.detailsLabel2.Text = Licensing.Decode("c mhuG VxobmVdG V5 m W m Jl GWJtGW1oMw..");
			// 
			// crashDetailsTextBox
			// 
			this.crashDetailsTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.crashDetailsTextBox.BackColor = System.Drawing.SystemColors.Window;
			this.crashDetailsTextBox.HideSelection = false;
			this.crashDetailsTextBox.Location = new System.Drawing.Point(101, 109);
			this.crashDetailsTextBox.Multiline = true;
			this.crashDetailsTextBox.Name = Licensing.Decode("XG tabGE9bmZp");
			this.crashDetailsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.crashDetailsTextBox.Size = new System.Drawing.Size(462, 115);
			this.crashDetailsTextBox.TabIndex = 9;
			this.crashDetailsTextBox.WordWrap = false;
			// 
			// copyButton
			// 
			this.copyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.copyButton.AutoSize = true;
			this.copyButton.Location = new System.Drawing.Point(98, 395);
			this.copyButton.Name = Licensing.Decode("XGhpcjtubW 1oZw..");
			this.copyButton.Size = new System.Drawing.Size(159, 23);
			this.copyButton.TabIndex = 15;
			this.copyButton.Text = Licensing.Decode("H zxoaXIZX GtabG EZXW 5maRltaBlcZWJp W2haa10.");
			this.copyButton.UseVisualStyleBackColor = true;
			this.copyButton.Click += new EventHandler(this.CopyButton_Click);
			// 
			// sendButton
			// 
			this.sendButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.sendButton.Font = new System.Drawing.Font(Licensing.Decode("RmJc a2hsaF9tGUxaZ2wZTF5rYl8."), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.sendButton.Location = new System.Drawing.Point(485, 395);
			this.sendButton.Name = Licensing.Decode("bF5nX TpnXTxlaGx eO25tbWhn");
			this.sendButton.Size = new System.Drawing.Size(79, 23);
			this.sendButton.TabIndex = 0;
			this.sendButton.Text = Licensing.Decode("TF5nXQ..");
			this.sendButton.UseVisualStyleBackColor = true;
			this.sendButton.Click += new EventHandler(this.SendButton_Click);
			// 
			// headingLabel
			// 
			this.headingLabel.AutoSize = true;
			this.headingLabel.BackColor = System.Drawing.Color.Transparent;
			this.headingLabel.Font = new System.Drawing.Font(Licensing.Decode("Rm J c a2hsaF9 tGUxaZ2wZTF5rYl8."), 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.headingLabel.Location = new System.Drawing.Point(117, 15);
			this.headingLabel.Name = Licensing.Decode("YV5aXWJ nYA..");
			this.headingLabel.Size = new System.Drawing.Size(58, 17);
			this.headingLabel.TabIndex = 2;
			this.headingLabel.Text = Licensing.Decode("SGEZ R2ga");
			// 
			// preventFurtherCrashesCheckBox
			// 
			this.preventFurtherCrashesCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.preventFurtherCrashesCheckBox.AutoSize = true;
			this.preventFurtherCrashesCheckBox.BackColor = System.Drawing.Color.Transparent;
			this.preventFurtherCrashesCheckBox.Location = new System.Drawing.Point(100, 367);
			this.preventFurtherCrashesCheckBox.Name = Licensing.Decode("XmZea2BeZ1xy T G1o aTxhXlxkO2hx");
			this.preventFurtherCrashesCheckBox.Size = new System.Drawing.Size(449, 17);
			this.preventFurtherCrashesCheckBox.TabIndex = 14;
			this.preventFurtherCrashesCheckBox.Text = Licensing.Decode("P WJs Wltl Xhk ,Z21rYl pnGUJn ZWJ nX hlQW m1 cYRl fa GsZbWFi bBls Xm xs Ym hnGS FcYV5c ZBltY WJsGWJfG X JobiBrXhl gXm1t YmdgGWteaV5abV5dGVxrWmxhXmwi");
			this.preventFurtherCrashesCheckBox.UseVisualStyleBackColor = false;
			// 
			// closeButton
			// 
			this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.closeButton.Location = new System.Drawing.Point(387, 395);
			this.closeButton.Name = Licensing.Decode("XG Vo bF 5QYm1 ha G5tT F5nXWJnYA..");
			this.closeButton.Size = new System.Drawing.Size(89, 23);
			this.closeButton.TabIndex = 16;
			this.closeButton.Text = Licensing.Decode("PWhnIG0Zb F5n XQ..");
			this.closeButton.UseVisualStyleBackColor = true;
			this.closeButton.Click += new EventHandler(this.CloseButton_Click);
			// 
			// detailsLabel3
			// 
			this.detailsLabel3.AutoSize = true;
			this.detailsLabel3.BackColor = System.Drawing.Color.Transparent;
			this.detailsLabel3.Location = new System.Drawing.Point(98, 73);
			this.detailsLabel3.Name = Licensing.Decode("ZVpb XmUq");
			this.detailsLabel3.Size = new System.Drawing.Size(455, 13);
			this.detailsLabel3.TabIndex = 5;
			this.detailsLabel3.Text = Licensing.Decode("G0xeZ10bGXBe IF0ZW14 ZZm 5cY RloW 2V i YF5dGh kZQl 8ZbF 5 nX WJ nYBltYV4ZXGt a bGEZa 15pa Gtt GV1 oXm xnIG0ZcGhr ZCUZcF4g XRlbXhlvXmtyGWBrWm1eX25lGWJf");
			// 
			// thanksLabel
			// 
			this.thanksLabel.AutoSize = true;
			this.thanksLabel.BackColor = System.Drawing.Color.Transparent;
			this.thanksLabel.Location = new System.Drawing.Point(294, 86);
			this.thanksLabel.Name = Licensing.Decode("ZV pbXmUr");
			this.thanksLabel.Size = new System.Drawing.Size(46, 13);
			this.thanksLabel.TabIndex = 8;
			this.thanksLabel.Text = Licensing.Decode("TW FaZ2RsGg..");
			// 
			// contactTextBox
			// 
			this.contactTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.contactTextBox.Location = new System.Drawing.Point(391, 335);
			this.contactTextBox.Name = Licensing.Decode("XmZaYmVNXnFtO 2hx");
			this.contactTextBox.Size = new System.Drawing.Size(172, 20);
			this.contactTextBox.TabIndex = 13;
			// 
			// contactLabel
			// 
			this.contactLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.contactLabel.AutoSize = true;
			this.contactLabel.BackColor = System.Drawing.Color.Transparent;
			this.contactLabel.Location = new System.Drawing.Point(98, 338);
			this.contactLabel.Name = Licensing.Decode("ZVpbXmUs");
			this.contactLabel.Size = new System.Drawing.Size(289, 13);
			this.contactLabel.TabIndex = 12;
			this.contactLabel.Text = Licensing.Decode("Um huaxleZ lp i ZRkhaGltYmhnWmUiGWxoGXBeGVxaZxltXmVlGXJobhli Xx lwX hlfY n EZbW FeGWlraFtlXmYz");
			// 
			// commentsTextBox
			// 
			this.commentsTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.commentsTextBox.Location = new System.Drawing.Point(101, 256);
			this.commentsTextBox.Multiline = true;
			this.commentsTextBox.Name = Licensing.Decode("X Gh mZl 5nbWxNXnFtO2hx");
			this.commentsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.commentsTextBox.Size = new System.Drawing.Size(462, 63);
			this.commentsTextBox.TabIndex = 11;
			// 
			// commentsLabel
			// 
			this.commentsLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.commentsLabel.AutoSize = true;
			this.commentsLabel.BackColor = System.Drawing.Color.Transparent;
			this.commentsLabel.Location = new System.Drawing.Point(98, 240);
			this.commentsLabel.Name = Licensing.Decode("Z VpbXmUt");
			this.commentsLabel.Size = new System.Drawing.Size(468, 13);
			this.commentsLabel.TabIndex = 10;
			this.commentsLabel.Text = Licensing.Decode("SWV eWmxeG W1eZWUZbmwZcGFabR lyaG 4Z cF 5rXhldaGJnYBlabRltYV4Zb WJ m XhloXxltYV4ZXGt abG El GVpnX Rl a Z3JtYW J nY BleZWx e GW 1hWm0ZbF5eZmwZa15lXm9aZ20z");
			// 
			// iconPictureBox
			// 
			this.iconPictureBox.BackColor = System.Drawing.Color.Transparent;
			this.iconPictureBox.Image = ((System.Drawing.Image)(resources.GetObject(Licensing.Decode("aWJcbW5rXjtocSonQ mZaYF4."))));
			this.iconPictureBox.Location = new System.Drawing.Point(16, 17);
			this.iconPictureBox.Name = Licensing.Decode("aW J cbW5rXjtocSo.");
			this.iconPictureBox.Size = new System.Drawing.Size(63, 50);
			this.iconPictureBox.TabIndex = 17;
			this.iconPictureBox.TabStop = false;
			// 
			// headingPictureBox
			// 
			this.headingPictureBox.BackColor = System.Drawing.Color.Transparent;
			this.headingPictureBox.Image = ((System.Drawing.Image)(resources.GetObject(Licensing.Decode("aW J cbW5rXjtocSsnQmZaYF4."))));
			this.headingPictureBox.Location = new System.Drawing.Point(100, 13);
			this.headingPictureBox.Name = Licensing.Decode("aWJ cbW 5r XjtocSs.");
			this.headingPictureBox.Size = new System.Drawing.Size(20, 22);
			this.headingPictureBox.TabIndex = 18;
			this.headingPictureBox.TabStop = false;
			// 
			// CrashReportingForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.ClientSize = new System.Drawing.Size(579, 432);
			this.Controls.Add(this.headingPictureBox);
			this.Controls.Add(this.iconPictureBox);
			this.Controls.Add(this.commentsLabel);
			this.Controls.Add(this.commentsTextBox);
			this.Controls.Add(this.contactTextBox);
			this.Controls.Add(this.contactLabel);
			this.Controls.Add(this.thanksLabel);
			this.Controls.Add(this.detailsLabel3);
			this.Controls.Add(this.closeButton);
			this.Controls.Add(this.preventFurtherCrashesCheckBox);
			this.Controls.Add(this.sendButton);
			this.Controls.Add(this.copyButton);
			this.Controls.Add(this.crashDetailsTextBox);
			this.Controls.Add(this.detailsLabel2);
			this.Controls.Add(this.emailLink);
			this.Controls.Add(this.detailsLabel1);
			this.Controls.Add(this.explanationLabel);
			this.Controls.Add(this.headingLabel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject(Licensing.Decode("HW1hYm wnQlxo Zw.."))));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(492, 368);
			this.Name = Licensing.Decode("PGtabGE9Y lp laGA.");
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = Licensing.Decode("Pmdta2 JaZx lCZ2Vi Z14 ZUFpt XGEZYVpsGVxrWmxhXl0.");
			this.Load += new EventHandler(this.CrashReportingForm_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.CrashReportingForm_Paint);
			((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.headingPictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
