/*
 * Shows debugger values inline beside expressions in an editor buffer while a debugging session is
 * stopped at a break. On each break the package calls OnExpressionsDirty, which picks a line range
 * to scan and collects expressions from ScopeParser tokens through ExpressionParser into
 * WatchItems. The enclosing function from the code model sets that range; failing that, a
 * top-level class range from CodeScopeMap; failing that, 40 lines either side of the break.
 * Evaluation then runs in short slices on the WPF dispatcher; values are published to
 * InlineWatchService and TagsChanged is raised for the affected lines. GetTags re-parses each
 * requested line and emits a ValueTag after every expression whose watch item has a value. After
 * break mode ends, a timer first marks values stale and later removes every tag.
 */
namespace IxreLix
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Globalization;
	using System.Text;
	using System.Text.RegularExpressions;
	using System.Windows.Forms;

	using EnvDTE;
	using EnvDTE80;

	using Microsoft.VisualStudio;
	using Microsoft.VisualStudio.Debugger.Interop;
	using Microsoft.VisualStudio.Shell.Interop;
	using Microsoft.VisualStudio.Text;
	using Microsoft.VisualStudio.Text.Classification;
	using Microsoft.VisualStudio.Text.Editor;
	using Microsoft.VisualStudio.Text.Tagging;

	using Timer = System.Windows.Forms.Timer;

	/// <summary>
	/// The tagger's only job is to return ValueTags for each identifier in the text
	/// </summary>
	internal class ValueTagger : ITagger<ValueTag>, IExpressionsHandler, IDisposable
	{
		#region Fields

		/// <summary>
		/// Classifier and the buffer's content type drive every ScopeParser built here; the
		/// buffer's current snapshot is what both the scan and GetTags read.
		/// </summary>
		private IClassifier Classifier;
		private ITextBuffer TextBuffer;
		private ITextView View;

		/// <summary>
		/// Taken from the package in the constructor; used to open the file for its code model and
		/// to query a DTE global at the end of an evaluation round.
		/// </summary>
		private DTE2 Dte;
		/// <summary>
		/// File path from the buffer's ITextDocument, used as the key when registering with and
		/// unregistering from the package.
		/// </summary>
		private string FileName;

		/// <summary>
		/// Written only through SetValuesStale; it also picks the StaleTimer interval, so the first
		/// timer tick marks values stale and the second removes them.
		/// </summary>
		private bool ValuesStale;
		/// <summary>
		/// Debugger locals keyed by their expression text, rebuilt only on the first break or after
		/// LineRanges is rebuilt; RemoveAllTags sets it to null.
		/// </summary>
		private Dictionary<string, LocalVariable> LocalVariables;
		/// <summary>
		/// For each name seen in a declaring position during the last scan, the first scanned line
		/// it appeared on; used to merge newly reported locals when watch items are reused.
		/// </summary>
		private Dictionary<string, int> LocalVariablesByName;
		/// <summary>
		/// Scope map parsed from the full buffer text; rebuilt on the first break and after any
		/// edit.
		/// </summary>
		private CodeScopeMap LineRanges;
		/// <summary>
		/// Set by CodeChanged and HardReset, cleared when LineRanges is rebuilt.
		/// </summary>
		private bool EdittedSinceLastBreak;
		/// <summary>
		/// Created anew by StartStaleTimer and disposed by StopStaleTimer, so at most one instance
		/// is alive at a time.
		/// </summary>
		private Timer StaleTimer;
		/// <summary>
		/// Non-null only while an evaluation round runs; setting it to null is how a round is
		/// abandoned, because EvaluateSubExpressions stops rescheduling once it sees null.
		/// </summary>
		private LocalIdentifierState CurrentLocalIdentifierState;
		/// <summary>
		/// One-shot timer: it is enabled at the end of a round and disabled again by its own tick
		/// before the values are written.
		/// </summary>
		private Timer QAPipeTimer;

		/// <summary>
		/// Attribute flags that make EvaluateExpression hide a value: evaluation errors and method
		/// or class-like entries.
		/// </summary>
		private const enum_DBG_ATTRIB_FLAGS ExcludeTypes = (
		 enum_DBG_ATTRIB_FLAGS.DBG_ATTRIB_VALUE_ERROR |
		 enum_DBG_ATTRIB_FLAGS.DBG_ATTRIB_METHOD |
		 enum_DBG_ATTRIB_FLAGS.DBG_ATTRIB_CLASS |
		 enum_DBG_ATTRIB_FLAGS.DBG_ATTRIB_BASECLASS |
		 enum_DBG_ATTRIB_FLAGS.DBG_ATTRIB_INTERFACE |
		 enum_DBG_ATTRIB_FLAGS.DBG_ATTRIB_INNERCLASS |
		 enum_DBG_ATTRIB_FLAGS.DBG_ATTRIB_MOSTDERIVEDCLASS);

		/// <summary>
		/// A TimeSpan despite the name; StaleValuePeriod treats a value as recent for this long
		/// after evaluation.
		/// </summary>
		internal TimeSpan StaleValuePeriodSeconds = TimeSpan.FromSeconds(0.4);

		/// <summary>
		/// -1 means no break has been handled since the last reset; GetTags yields nothing while it
		/// is -1.
		/// </summary>
		private int LastLineNumberEvaluated = -1;
		private int LastColumnEvaluated = -1;
		/// <summary>
		/// Zero-based scan range with MaxLineToParse exclusive; -1 in MinLineToParse means the
		/// range has to be found again.
		/// </summary>
		private int MinLineToParse = -1;
		private int MaxLineToParse = -1;
		/// <summary>
		/// Full name of the code-model function found at the break, or empty when the range came
		/// from a fallback.
		/// </summary>
		private string MethodNameAtLastBreak = "";

		/// <summary>
		/// Watch items keyed by expression text; while this is non-empty, later breaks reuse them
		/// and skip the token scan.
		/// </summary>
		private Dictionary<string, InlineWatchItem> WatchItems = new Dictionary<string, InlineWatchItem>();
		/// <summary>
		/// Set at construction and moved forward by the time spent in code-model lookups, so slow
		/// lookups do not use up the 20 second window checked after a scan.
		/// </summary>
		private DateTime FunctionStartTime = DateTime.Now;
		/// <summary>
		/// Only ever narrowed with &amp;=, so once false it stays false for this tagger.
		/// </summary>
		private bool CanMakeOneStepExecutionThisCallstack = true;

		/// <summary>
		/// Matched against a whole line's text to set LocalFound on main-identifier watch items.
		/// </summary>
		private static Regex localDeclarationRegex = new Regex(Licensing.Decode("V1VsJF9oa1VsI1Uh"));
		public static EmptyComponent SharedState = new EmptyComponent();
		/// <summary>
		/// The provider tag of every value adornment: the Controller asks each line for the
		/// adornment tags under it.
		/// </summary>
		internal static readonly object _dummy_ui = new object();
		/// <summary>
		/// Static, so it is shared by every tagger: a break line already sent by any of them is not
		/// sent again.
		/// </summary>
		private static int LastLineSentToPipe = -1;
		/// <summary>
		/// In EvaluateExpression a value that matches this pattern is shown only through group 1,
		/// and only when Settings.ShowRawPointers is on.
		/// </summary>
		private static Regex sharpTextOutput = new Regex(Licensing.Decode("ISlxV CkmM lomX 1lW JFVs IyI 4VX QhODM nIz YnIzZ1VSdVJ1UnVXYi"));
		/// <summary>
		/// Number format of a culture created with user overrides off, so its decimal separator
		/// does not depend on the user's regional settings.
		/// </summary>
		private static NumberFormatInfo usPrecisionSpec = new CultureInfo(Licensing.Decode("XmcmTkw."), false).NumberFormat;
		private static Regex hexValueMainlyForChar = new Regex(Licensing.Decode("V1V0VWwjVFomc1hWVFomcykmMlhWI1V sIzZVbCM h V Fc2ViR1G 1RX G 1YjG yJVbCNVdlVsIx0."), RegexOptions.IgnoreCase);
		private static Regex typeNameCleanup = new Regex(Licensing.Decode("V1RaJnM6Jl N WVFomczomUykmM lhVJ1YkVFomc z om UykmMlhWV XQhJyMiVXYd"));
		/// <summary>
		/// This and the three regexes after it are applied in order to every evaluated value in
		/// EvaluateExpression.
		/// </summary>
		private static Regex addressWithSuffixRegex = new Regex(Licensing.Decode("Vylx VCkmMlomX1lWdDEl dlVsJHRUVxpW JBpU V3ZWJHY."));
		private static Regex addressRegex = new Regex(Licensing.Decode("Vyl xVCkmM lomX1l Wd DEldlVsJA.."));
		private static Regex trailingNoiseRegex = new Regex(Licensing.Decode("KXFUKSYyW iZfWV Z0MSV 2GSE4NnR1G3VFGyI."));
		private static Regex spacingRegex = new Regex(Licensing.Decode("VV spcSE4 Myl0L XZZOC IkIVRaJl8pJjJWJCI."));
		private static Regex openBraceRegex = new Regex(Licensing.Decode("dBkhVFd2V iQi GXY."));
		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="classifier"></param>
		/// <param name="textView"></param>
		/// <param name="buffer"></param>
		internal ValueTagger(IClassifier classifier, ITextView textView, ITextBuffer buffer)
		{
			// Initializers
			this.Classifier = classifier;
			this.TextBuffer = buffer;
			this.View = textView;

			// When error reporting is disabled the tagger keeps its references but never
			// subscribes to events or registers, so it stays inert.
			if(ErrorReportForm.IsDisabled)
				return;

			try
			{
				DebugLog.Log(Licensing.Decode("PGhnbG1uXG1iZ2 AZT1p lbl5NWmBgXmsnJyc."));

				// Intialize our CodeChanged and other events
				this.TextBuffer.Changed += CodeChanged;

				// A missing document property or a null document throws here; the catch below
				// reports it, and the tagger is left partly initialised.
				ITextDocument doc = buffer.Properties.GetProperty(typeof(ITextDocument)) as ITextDocument;
				this.FileName = doc.FilePath;

				DebugLog.Log(String.Format(Licensing.Decode("GRlfaGsZ dCl2Jycn"), this.FileName));

				this.Dte = IxreLixPackage.Instance.GetServiceObject(typeof(SDTE)) as DTE2;

				// When closed, we need to remove cached watches and stop tracking.
				this.View.Closed += ViewClosed;

				// Fires 40 ms after being enabled; it stays off until an evaluation round
				// finishes.
				this.QAPipeTimer = new Timer();
				this.QAPipeTimer.Interval = 40;
				this.QAPipeTimer.Tick += new EventHandler(QAPipeTimerTick);
				this.QAPipeTimer.Enabled = false;

				// Registers this tagger with the package under its file path, so debugger break
				// and exit events reach it; ViewClosed undoes this.
				IxreLixPackage.Instance.ForceNewExpressionHandler(this.FileName, this);
				IxreLixPackage.Instance.StartRefreshTimer(100);

				DebugLog.Log(Licensing.Decode("T1p lbl5NWm BgXms ZX GhnbG1rbl xtYmhnGV1oZ14nJyc."));
			}
			catch (Exception x)
			{
				ErrorReportForm.ReportError(x);
			}
		}

		/// <summary>
		/// Edits only raise a flag; the scope map, locals and scan range are rebuilt at the next
		/// break, not here.
		/// </summary>
		void CodeChanged(Object sender, TextContentChangedEventArgs e)
		{
			if(ErrorReportForm.IsDisabled)
				return;
			try
			{
				DebugLog.Log(String.Format(Licensing.Decode("WFtuX19 ea1g8YVpn YF 5d GV 9oaxl0KXYnJyc."), this.FileName));
				this.EdittedSinceLastBreak = true;
				DebugLog.Log(String.Format(Licensing.Decode("WFtuX19ea1g8YVpnYF 5d GV9oax l0KXY ZX2JnYmxhXl0n"), this.FileName));
			}
			catch (Exception x)
			{
				ErrorReportForm.ReportError(x);
			}
		}

		void ViewClosed(Object sender, EventArgs e)
		{
			if(ErrorReportForm.IsDisabled)
				return;
			try
			{
				DebugLog.Log(String.Format(Licensing.Decode("WG1ecW1PYl5wWDx la GxeXRlfaG sZdCl2Jycn"), this.FileName));
				// Unregisters from the package and stops tracking edits once the view closes.
				IxreLixPackage.Instance.UnForceExpressionHandler(this.FileName);
				this.TextBuffer.Changed -= CodeChanged;
				DebugLog.Log(String.Format(Licensing.Decode("WG1ecW1PYl5 w WDxlaGxeXRlf aGs Zd C l 2GV9iZ2JsYV5dJw.."), this.FileName));
			}
			catch (Exception x)
			{
				ErrorReportForm.ReportError(x);
			}
		}

		/// <summary>
		/// How much longer a freshly evaluated value counts as recent.
		/// </summary>
		/// <param name="identifier"></param>
		/// <returns></returns>
		public TimeSpan? StaleValuePeriod(string identifier)
		{
			InlineWatchItem item;
			// Example: an item evaluated 0.1 s ago returns about 0.3 s; one evaluated 0.5 s ago,
			// or an unknown identifier, returns null.
			if(this.WatchItems.TryGetValue(identifier, out item) && DateTime.Now - item.LastEvaluated < this.StaleValuePeriodSeconds)
				return item.LastEvaluated + this.StaleValuePeriodSeconds - DateTime.Now;

			return null;
		}

		public bool WantsLocals()
		{
			// True only when the buffer's content type name equals one fixed value.
			return this.TextBuffer.ContentType.ToString() == Licensing.Decode("PCg8JCQ.");
		}

		#region IExpressionsHandler

		/// <summary>
		/// Called on each debugger break with the zero-based statement position and the current
		/// locals. Steps, in order: abandon any running round, refresh the scope map, find the scan
		/// range, record locals, scan tokens into watch items (first break only), then start an
		/// evaluation round. Any exception is reported and leaves whatever state was already set.
		/// </summary>
		public void OnExpressionsDirty(uint statementLineNumber, uint statementColumn, IDebugExpressionContext2 expressionContext, LocalVariable[] localVariables)
		{
			if(ErrorReportForm.IsDisabled)
				return;

			try
			{
				DebugLog.Log(String.Format(Licensing.Decode("SGc, cWlrXmxs YmhnbD 1ia21 y Mxl0KX YzdC p2 M3QrdicnJw.."), this.FileName, statementLineNumber, statementColumn));

				// Start with a clean slate
				StopStaleTimer();
				// Values become fresh again and any round still running for the previous break is
				// dropped before new state is built.
				SetValuesStale(false);
				DoneWithExpressionEvaluations();

				bool localsChanged = false;
				// localsChanged also clears the cached range below and forces LocalVariables to be
				// rebuilt.
				if(this.LineRanges == null || this.EdittedSinceLastBreak)
				{
					this.LineRanges = new CodeScopeMap(this.TextBuffer.ContentType.ToString(), this.TextBuffer.CurrentSnapshot.GetText(), this.FileName);

					this.EdittedSinceLastBreak = false;
					localsChanged = true;
				}

				// The debugger's line is zero-based; EnvDTE lines are one-based, hence the +1
				// wherever the two meet.
				this.LastLineNumberEvaluated = (int)statementLineNumber;
				this.LastColumnEvaluated = (int)statementColumn;

				// Still inside the method range found at the last break, so the cached range is reused
				if (!localsChanged
					&& this.MinLineToParse <= this.LastLineNumberEvaluated
					&& this.LastLineNumberEvaluated <= this.MaxLineToParse)
				{
					DebugLog.Log(String.Format(Licensing.Decode("TFxoaV4ZX2h r GXQpdhlrXmZaYmdsGW1hXh l sWmZeGV9oaxl l YmdeGXQ qdjMZdCt2GW 1oGXQsdg.."), this.FileName, this.LastLineNumberEvaluated, this.MinLineToParse, this.MaxLineToParse));
				}
				else
				{
					// Forces the range search below whenever the break left the cached function
					// range or the scope map was rebuilt.
					this.MinLineToParse = -1;
					this.MaxLineToParse = -1;
					this.MethodNameAtLastBreak = "";
				}

				// PendingPinnedPopups is incremented after each code-model lookup slower than 10
				// seconds; from two onward the lookup is skipped and the fallbacks below are used.
				if (this.MinLineToParse == -1 && Settings.PendingPinnedPopups >= 2)
				{
					DebugLog.Log(String.Format(Licensing.Decode("QmBnaG tiZ 2AZP GhdXj1 IRhl faGsZd Cl2GV1uXhltaBle cVxebGxi b14ZZVpgbCc."), this.FileName));
				}
				else if (MinLineToParse == -1)
				{
					DebugLog.Log(String.Format(Licensing.Decode("RWhoZ GJnYBluaRk 8aF1ePUh GGV 9 oaxl0 KXYnJyc."), this.FileName));

					#region Determine the bounds of the current function

					Stopwatch watch = Stopwatch.StartNew();
					try
					{
						CodeElement element = null;

						// Opens or activates the file so its FileCodeModel and selection can be
						// used to find the function at the break.
						EnvDTE.Window window = this.Dte.ItemOperations.OpenFile(this.FileName, Licensing.Decode("dDAvLio6MCk sJi kv P i4 mKio9KiYxPj s9JikpOik8M ik-Ky8,OnY."));
						if(window != null)
						{
							FileCodeModel codeModel = window.Document.ProjectItem.FileCodeModel;
							TextSelection selection = (TextSelection)window.Document.Selection;
							EditPoint editPoint = selection.ActivePoint.CreateEditPoint();

							// Tries the break line and then the line after it; exceptions on the
							// first try are swallowed, while exceptions on the second reach the
							// outer catch and leave the range unset.
							for (int i = 0; element == null && i <= 1; i++)
							{
								editPoint.MoveToLineAndOffset(this.LastLineNumberEvaluated + i + 1, 1);

								if (i == 0)
								{
									try
									{ element = codeModel.CodeElementFromPoint(editPoint, vsCMElement.vsCMElementFunction); }
									catch (Exception)
									{ /* try the other line */ }
								}
								else
									element = codeModel.CodeElementFromPoint(editPoint, vsCMElement.vsCMElementFunction);
							}
						}
						else
						{
							DebugLog.Log(String.Format(Licensing.Decode("Qm1 eZkhpXmt a bW JoZ 2wnSGl eZz9iZV4ZX1pi ZW5r XhlfaGsZdCl2"), this.FileName));
						}

						if (element == null)
						{
							if (window != null)
								DebugLog.Log(String.Format(Licensing.Decode("PGhdXj1IRhlla Gh k bmkZ X1piZW5rXhlfaGsZdCl2"), this.FileName));
						}
						else if (element.Kind != vsCMElement.vsCMElementFunction)
						{
							DebugLog.Log(String.Format(Licensing.Decode("PGhdXj1 IRhlmYmxmWm1cYR lfaG s Z dCl2Mxl0K n YZb WgZd Ct2GSFk YmddGXQsdiI."), this.FileName, element.GetStartPoint(vsCMPart.vsCMPartWholeWithAttributes).Line - 1, element.GetEndPoint(vsCMPart.vsCMPartWholeWithAttributes).Line, element.Kind.ToString()));
						}
						else
						{
							MinLineToParse = element.GetStartPoint(vsCMPart.vsCMPartWholeWithAttributes).Line - 1;
							MaxLineToParse = element.GetEndPoint(vsCMPart.vsCMPartWholeWithAttributes).Line;
							MethodNameAtLastBreak = element.FullName;
							DebugLog.Log(String.Format(Licensing.Decode("PGhd Xj1I RhllaG h kbmk ZbG5c XF5sb Bl faG s Z dCl2 Mxl0 K nYZb WgZdCt2G SFkYmdd GXQsdjMZdC12NBl0LnYi"), this.FileName, MinLineToParse, MaxLineToParse, element.Kind.ToString(), element.Name, element.FullName));

							MaxLineToParse = Math.Min(MaxLineToParse, this.TextBuffer.CurrentSnapshot.LineCount - 1);
						}
					}
					catch (Exception ex)
					{
						DebugLog.Log(String.Format(Licensing.Decode("P Gh dXj1IRhl laGhkbm kZXnFcX mltYmhnGV9oa xl0KX YzGXQqdg.."), this.FileName, ex.ToString()));
					}
					watch.Stop();

					// Converts Stopwatch ticks to milliseconds independently of the timer
					// frequency.
					long timeMs = watch.ElapsedTicks * 1000 / Stopwatch.Frequency;
					DebugLog.Log(String.Format(Licensing.Decode("PGhdXj1IRh l la Ghkbm k ZX2hrGXQpd hltaG hk GXQqdmZsAw.."), FileName, timeMs));

					// Lookup time is added so it does not count against the 20 second window used
					// after the scan.
					this.FunctionStartTime = this.FunctionStartTime.AddMilliseconds(timeMs);
					if (timeMs > 10000)
						Settings.PendingPinnedPopups++;

					#endregion
				}

				// Fallback: the top-level class around the break. Example: Start 5 and End -1 in a
				// 100-line buffer gives MinLineToParse 4 and MaxLineToParse 99.
				if (MinLineToParse == -1)
				{
					int snapshotLineCount = this.TextBuffer.CurrentSnapshot.LineCount;
					LineRange range = LineRanges.GetTopLevelClassDef((int)statementLineNumber + 1, snapshotLineCount);

					MinLineToParse = range.Start - 1;
					MaxLineToParse = (range.End == -1 ? snapshotLineCount : range.End) - 1;

					DebugLog.Log(String.Format(Licensing.Decode("SV prbF5rGV9oa xl0KXYZZWJ nXhl0KnYZbFpybDMZdCt2GW 1oGXQsdg.."), this.FileName, statementLineNumber, MinLineToParse, MaxLineToParse));
				}

				if (MinLineToParse == -1)
				{
					MinLineToParse = Math.Max(0, LastLineNumberEvaluated - 40);
					MaxLineToParse = Math.Min(LastLineNumberEvaluated + 40, this.TextBuffer.CurrentSnapshot.LineCount - 1);

					DebugLog.Log(String.Format(Licensing.Decode("P1plZVtaXGQZX2 hrG X Q p dhl lYmdeGXQq djMZdCt2GW1oGXQsdg.."), this.FileName, LastLineNumberEvaluated, MinLineToParse, MaxLineToParse));
				}

				// Tells the watch service which method the values belong to; the name is empty
				// when no function element was found.
				InlineWatchService.Instance.SetCurrentMethod(this.FileName, this.MethodNameAtLastBreak);

				#region Locate locals and rebuild map if needed

				// On other breaks the existing dictionary is kept and newly reported locals are
				// merged in the reuse branch below.
				if (LocalVariables == null || localsChanged)
				{
					this.LocalVariables = new Dictionary<string, LocalVariable>();

					foreach (var local in localVariables)
						this.LocalVariables[local.Expression] = local;
				}

				#endregion
				#region Process each identifier in the parse range

				ExpressionParser idParser = new ExpressionParser();
				// Tokens are scanned only while no watch items exist, that is on the first break
				// after construction or RemoveAllTags; otherwise the existing items are evaluated
				// again.
				if (WatchItems.Count == 0)
				{
					int numIdentifiersFound = 0;

					LocalVariablesByName = new Dictionary<string, int>();

					for (int i = MinLineToParse; i < MaxLineToParse; i++)
					{
						ITextSnapshotLine line = this.TextBuffer.CurrentSnapshot.GetLineFromLineNumber(i);
						ScopeParser scopeParser = new ScopeParser(line, this.Classifier, this.TextBuffer.ContentType.ToString());

						for (int n = 0; n < scopeParser.Count; n++)
						{
							SnapshotPoint start, end;
							string tokenText, fullClassifcationType, modifier, mappedClassification;

							scopeParser.GetTokenParseInfo(n, out start, out end, out tokenText, out fullClassifcationType, out modifier, out mappedClassification);

							LocalVariable local;
							// A token whose mapped classification is one fixed value and that
							// carries a modifier, and whose text ends with neither of two fixed
							// suffixes, counts as a declaration of that modifier name; the first
							// line is kept and fills a matching local's FirstLine if it is still
							// 0.
							if (modifier != null && mappedClassification == Licensing.Decode("Yl 1e Z21iX2Jeaw..")
								&& !tokenText.EndsWith(Licensing.Decode("Jw..")) && !tokenText.EndsWith(Licensing.Decode("Jjc.")))
							{
								if (!LocalVariablesByName.ContainsKey(modifier))
									LocalVariablesByName[modifier] = i;

								if(LocalVariables.TryGetValue(modifier, out local) && local.FirstLine == 0)
									local.FirstLine = i;
							}

							int backtrack = 0, overhang = 0;
							// The parser keeps state across tokens and returns an empty string
							// until an expression is complete; backtrack says how many tokens to
							// step back to its first token.
							string expression = ParseToken(idParser, i, tokenText, fullClassifcationType, modifier, mappedClassification, out backtrack, out overhang);

							if (expression != "")
							{
								#region Adjust parse backtrack points

								if (backtrack != 0)
								{
									// Steps the token index back so the loop carries on from the
									// start of the finished expression.
									n -= backtrack;
									scopeParser.GetTokenParseInfo(n, out start, out end, out tokenText, out fullClassifcationType, out modifier, out mappedClassification);
								}

								#endregion

								// Creates the item on first sight; recording the line lets a later
								// publish raise TagsChanged for exactly this line.
								InlineWatchItem item = GetExpressionMark(expression, line, i, ref numIdentifiersFound);
								item.SpanLineNumbers.Add(i);

								DebugLog.Log(String.Format(Licensing.Decode("P 2huZ10ZdCl2 GW hnG WViZ 14Z dCp2Aw.."), expression, i));

								// A call also gets an entry for its main identifier
								if (expression.EndsWith(Licensing.Decode("ISI.")))
								{
									InlineWatchItem secondTryItem = GetExpressionMark(item.MainIdentifier, line, i, ref numIdentifiersFound);
									secondTryItem.SpanLineNumbers.Add(i);

									DebugLog.Log(String.Format(Licensing.Decode("P2huZ10ZdCl2 GSFbWmxeQl1 eZ21iX2Je ayIZaGcZZW Jn Xhl0KnYD"), item.MainIdentifier, i));
								}
							}
						}
					}

					DebugLog.Log(String.Format(Licensing.Decode("P2huZ10Zd Cl2GV 5xaWte bGxiaGchbCIZW15tc F5 e ZxllYmdeGX Qqdh laZ10Z ZWJnXhl0K3YD"), numIdentifiersFound, MinLineToParse, MaxLineToParse));

					// Stays true only while every scan so far found no expressions and less than
					// 20 seconds have passed since FunctionStartTime; only then is the package
					// asked to refresh again, after 250.
					this.CanMakeOneStepExecutionThisCallstack &= (numIdentifiersFound == 0 && FunctionStartTime.AddSeconds(20) > DateTime.Now);
					if (this.CanMakeOneStepExecutionThisCallstack)
						IxreLixPackage.Instance.StartRefreshTimer(250);
				}
				else
				{
					// We are re-using watch items from before, so we can't just assign local variables blindly
					foreach(var local in localVariables)
					{
						int firstLine;
						// Only locals not yet known but seen in the last scan are added, taking
						// the scanned first line; a modified one with an existing watch item also
						// gets that line as a tag line and may lower FirstLineUsed.
						if (!LocalVariables.ContainsKey(local.Expression)
							&& LocalVariablesByName.TryGetValue(local.Expression, out firstLine))
						{
							local.FirstLine = firstLine;
							LocalVariables[local.Expression] = local;

							InlineWatchItem item;
							if(local.Modified && WatchItems.TryGetValue(local.Expression, out item))
							{
								item.SpanLineNumbers.Add(firstLine);
								item.FirstLineUsed = Math.Min(item.FirstLineUsed, firstLine);
							}
						}
					}
				}
				#endregion

				// Only schedules the first slice; values arrive later through TagsChanged.
				PerformExpressionEvaluations(expressionContext);

				DebugLog.Log(Licensing.Decode("SGc,c W l rXm xs YmhnbD1ia21yGV9iZ2 JsYV5dJw.."));
			}
			catch (Exception x)
			{
				ErrorReportForm.ReportError(x);
			}
		}

		/// <summary>
		/// Returns the item for an expression, creating it on first sight. A sub-expression
		/// inherits FirstLineUsed from its main identifier's item, or MinLineToParse if that item
		/// does not exist yet; a main identifier uses the current line and checks the line for a
		/// local declaration. Only new items are counted in numIdentifiersFound.
		/// </summary>
		private InlineWatchItem GetExpressionMark(string expression, ITextSnapshotLine line, int lineNumber, ref int numIdentifiersFound)
		{
			InlineWatchItem mark;
			if (!this.WatchItems.TryGetValue(expression, out mark))
			{
				mark = new InlineWatchItem(expression);
				mark.SpanLineNumbers = new HashSet<int>();

				if (mark.MainIdentifier != expression)
				{
					InlineWatchItem original;
					if (this.WatchItems.TryGetValue(mark.MainIdentifier, out original))
						mark.FirstLineUsed = original.FirstLineUsed;
					else
						mark.FirstLineUsed = this.MinLineToParse;
				}
				else
				{
					mark.FirstLineUsed = lineNumber;
					mark.LocalFound = localDeclarationRegex.Match(line.Extent.GetText()).Success;
				}

				this.WatchItems[expression] = mark;

				numIdentifiersFound++;
			}

			return mark;
		}

		public bool AreValuesStale()
		{
			return this.ValuesStale;
		}

		/// <summary>
		/// Pushes the flag to every ValueAdornment in the view's layer and to the watch service, so
		/// all displays dim or undim together.
		/// </summary>
		public void SetValuesStale(bool isStale)
		{
			this.ValuesStale = isStale;

			IWpfTextView wpfView = this.View as IWpfTextView;
			if (wpfView != null)
			{
				IAdornmentLayer layer = wpfView.GetAdornmentLayer(AdornmentTextViewCreationListener.LayerName);
				if (layer != null)
				{
					foreach (IAdornmentLayerElement element in layer.Elements)
					{
						ValueAdornment adornment = element.Adornment as ValueAdornment;
						if (adornment != null)
							adornment.SetValuesStale(isStale);
					}
				}
			}

			InlineWatchService.Instance.SetValuesStale(isStale);
		}

		private void QAPipeTimerTick(object sender, EventArgs e)
		{
			this.QAPipeTimer.Enabled = false;
			WriteValuesToQAPipe();
		}

		/// <summary>
		/// Sends the buffer text, with the displayed values inserted, to the QA pipe.
		/// </summary>
		public void WriteValuesToQAPipe()
		{
			List<AdornmentEntry> entries = new List<AdornmentEntry>();

			IWpfTextView wpfView = this.View as IWpfTextView;
			if (wpfView != null)
			{
				IAdornmentLayer layer = wpfView.GetAdornmentLayer(AdornmentTextViewCreationListener.LayerName);
				if (layer != null)
				{
					foreach (IAdornmentLayerElement element in layer.Elements)
					{
						ValueAdornment adornment = element.Adornment as ValueAdornment;
						if (adornment != null)
							entries.Add(new AdornmentEntry() { Position = adornment.Payload._end, value = adornment.Payload._value });
					}
				}
			}

			// Ascending positions let one running offset shift each insertion past the text added
			// before it.
			entries.Sort();

			string text = this.TextBuffer.CurrentSnapshot.GetText();
			int offset = 0;
			foreach (AdornmentEntry entry in entries)
			{
				// Example: values at positions 5 and 20 with a first value "abc" put the second
				// insertion at 20 + 3 + 10 = 33; the offset grows by the value length plus a fixed
				// 10 each time.
				text = text.Insert(entry.Position + offset, Licensing.Decode("GT U1 NRk.") + entry.value + Licensing.Decode("GTc3Nxk."));
				offset += entry.value.Length + 10;
			}

			if (!IxreLixPackage.Instance.QAPipe.IsConnected)
				IxreLixPackage.Instance.QAPipe.Connect();

			// Writes at most once per break line: first the text length as 4 bytes in machine byte
			// order, then the UTF-8 text.
			if (LastLineSentToPipe != this.LastLineNumberEvaluated)
			{
				byte[] textBytes = Encoding.UTF8.GetBytes(text);
				byte[] lengthBytes = BitConverter.GetBytes(textBytes.Length);
				IxreLixPackage.Instance.QAPipe.Write(lengthBytes, 0, lengthBytes.Length);
				IxreLixPackage.Instance.QAPipe.Write(textBytes, 0, textBytes.Length);
			}

			LastLineSentToPipe = this.LastLineNumberEvaluated;
		}

		/// <summary>
		/// Drops any running round and starts the stale countdown; values stay shown until the
		/// timer removes them, unless a new break stops it first.
		/// </summary>
		public void OnExitBreakMode()
		{
			if (ErrorReportForm.IsDisabled)
				return;

			try
			{
				DebugLog.Log(Licensing.Decode("SGc,cWJ tO2teW mRGaF1eJycn"));
				DoneWithExpressionEvaluations();
				StartStaleTimer();
				DebugLog.Log(Licensing.Decode("SG c,c WJ tO2teWmRGaF1eG V9iZ2JsYV5dJw.."));
			}
			catch (Exception x)
			{
				ErrorReportForm.ReportError(x);
			}
		}

		private void StartStaleTimer()
		{
			StopStaleTimer();

			this.StaleTimer = new Timer();
			// 400 ms while values are fresh, 1100 ms once stale: after leaving break mode values
			// dim after 0.4 s and disappear about 1.1 s later.
			this.StaleTimer.Interval = !this.ValuesStale ? 400 : 1100;
			this.StaleTimer.Tick += new EventHandler(StaleTimerTick);
			this.StaleTimer.Enabled = true;
		}

		private void StopStaleTimer()
		{
			if (this.StaleTimer != null)
			{
				this.StaleTimer.Stop();
				this.StaleTimer.Dispose();
				this.StaleTimer = null;
			}
		}

		/// <summary>
		/// Timer ticks arrive on the UI thread, so the tagger state is changed here without
		/// locking.
		/// </summary>
		private void StaleTimerTick(object sender, EventArgs e)
		{
			DebugLog.Log(Licensing.Decode("T1plbl 5NWmBgXmsnW G1i Zl5r WE1iXGQ."));
			StopStaleTimer();

			// First mark the values as stale, then remove them on the next tick
			if (!this.ValuesStale)
			{
				SetValuesStale(true);
				StartStaleTimer();
				return;
			}

			RemoveAllTags();
		}

		/// <summary>
		/// A modified local on its first line is returned as a complete expression by itself and
		/// the parser is reset; every other token goes through ExpressionParser. LocalVariables
		/// must be non-null here.
		/// </summary>
		private string ParseToken(ExpressionParser parser, int lineNumber, string token, string className, string nextToken, string nextClassName, out int backtrack, out int overhang)
		{
			LocalVariable local = null;
			if (LocalVariables.TryGetValue(token, out local) && local.Modified && lineNumber == local.FirstLine)
			{
				backtrack = 0;
				overhang = 0;
				parser.RetryExpression();
				return token;
			}
			else
				return parser.ParseExpression(token, className, nextToken, nextClassName, out backtrack, out overhang);
		}

		/// <summary>
		/// Starts evaluating all watch items against the given debugger context.
		/// </summary>
		/// <param name="expressionContext"></param>
		private void PerformExpressionEvaluations(IDebugExpressionContext2 expressionContext)
		{
			DebugLog.Log(Licensing.Decode("TG 1aa21AXm1PWmVuXmxQa GtkXmsn"));
			CurrentLocalIdentifierState = new LocalIdentifierState(expressionContext);

			// Input priority lets pending editor input run before each slice of evaluation.
			System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(
			System.Windows.Threading.DispatcherPriority.Input, new Action(EvaluateSubExpressions));
		}

		private void DoneWithExpressionEvaluations()
		{
			DebugLog.Log(Licensing.Decode("TG1 oaUBebU9aZ W5ebFBoa2R eayc."));
			CurrentLocalIdentifierState = null;
		}

		/// <summary>
		/// Evaluates a slice of the watch items and reschedules itself through the message pump until all are done.
		/// </summary>
		private void EvaluateSubExpressions()
		{
			if (ErrorReportForm.IsDisabled)
				return;

			try
			{
				if (CurrentLocalIdentifierState != null)
				{
					DebugLog.Log(Licensing.Decode("S Gd CXWVeGVxaZ W JnYBlAXm1P WmVuXmxQaGt kX m tFaGhpJw.."));
					evaluateParseStatement();

					// The round ends once every watch item key has been tried in one of the two
					// passes.
					if (CurrentLocalIdentifierState.EvaluatedKeys.Count == WatchItems.Count)
					{
						DebugLog.Log(Licensing.Decode("SG dCX W VeGVxlXlprYmdg GXBo a2ReaxlsbVptXic."));

						CurrentLocalIdentifierState = null;

						// The QA pipe write is scheduled only when one fixed DTE global exists and
						// CanMakeOneStepExecutionThisCallstack is false.
						if (Dte.Globals.get_VariableExists(Licensing.Decode("Pmdta2J a Z0J nZWJnXl BabVxh TV5sbUZoXV4.")) && !this.CanMakeOneStepExecutionThisCallstack)
							QAPipeTimer.Enabled = true;
					}
					else
					{
						// Reschedules itself so that each slice yields the UI thread between
						// batches.
						System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(
							System.Windows.Threading.DispatcherPriority.Input, new Action(EvaluateSubExpressions));
					}
				}
			}
			catch (Exception x)
			{
				CurrentLocalIdentifierState = null;
				ErrorReportForm.ReportError(x);
			}
		}

		/// <summary>
		/// Evaluates watch items for at most about 12 ms per call. The first pass refreshes items
		/// that already have values; once a first-pass slice finishes within the time limit it
		/// publishes and clears FirstPass, so later slices fill items that have no value yet.
		/// Changed values gather in FormatStringsByKey until published.
		/// </summary>
		private void evaluateParseStatement()
		{
			bool cbCalled = false;
			Stopwatch watch = Stopwatch.StartNew();
			foreach (var entry in WatchItems)
			{
				// The time limit is checked before each item, so a single slow evaluation can
				// still run past 12 ms.
				if (watch.ElapsedMilliseconds > 12)
				{
					cbCalled = true;
					break;
				}

				string err;
				uint errIndex;

				string expression = entry.Key;
				InlineWatchItem item = entry.Value;
				if (CurrentLocalIdentifierState.EvaluatedKeys.Contains(expression))
					continue;

				// The first pass refreshes items that already have values
				if (CurrentLocalIdentifierState.FirstPass && item.value == "")
					continue;

				// Later passes only handle items that have no value yet
				if (!CurrentLocalIdentifierState.FirstPass && item.value != "")
					continue;

				// Deliberately throws to exercise the error handling
				if (expression == Licensing.Decode("XG tabGFYXmdta 2J aZ1 hiZ 2ViZ15YcFptXGE."))
				{
					int foo = 0;
					int bar = 1;
					int trigger = bar / foo;
				}
				// Marking the key before evaluating means an item that is skipped or fails is not
				// retried in this round.
				CurrentLocalIdentifierState.EvaluatedKeys.Add(expression);

				if ((item.LocalCalculated && LastLineNumberEvaluated < item.FirstLineUsed)
					|| (!item.LocalCalculated && LastLineNumberEvaluated <= item.FirstLineUsed))
					if (LocalVariables.ContainsKey(item.MainIdentifier))
					{
						CurrentLocalIdentifierState.FormatStringsByKey[expression] = new Operation("", "", "");
						continue;
					}

				string value = null;
				string fullValue = null;
				var realSw = Stopwatch.StartNew();
				string fullExpression = expression;

				// Call expressions are never evaluated directly; only accessor calls whose object
				// value can be derived by ObjectEvaluator get a value.
				if (expression.EndsWith(Licensing.Decode("ISI.")))
				{
					// Starts three characters from the end and walks left over letters, digits and
					// underscores; the run it passes is the called name.
					int idStart = expression.Length - 3;

					for (; idStart >= 0 && (expression[idStart] == '_' || Char.IsLetterOrDigit(expression[idStart])); idStart--) ;

					int idEnd = idStart + 1;
					string guardedIdentifier = expression.Substring(idEnd, expression.Length - idStart - 3);

					// For accessors listed in Settings, walks left over '.', '-' and '>' to
					// isolate the member separator; only two fixed separators lead to evaluating
					// the object part.
					if (Settings.IsAccessor(guardedIdentifier))
					{
						for (; idStart >= 0 && (expression[idStart] == '.' || expression[idStart] == '-' || expression[idStart] == '>'); idStart--) ;
						int classStart = idStart + 1;
						string classAssociative = expression.Substring(classStart, idEnd - classStart);

						if (classAssociative == Licensing.Decode("Jw..") || classAssociative == Licensing.Decode("Jjc."))
						{
							string objectEvalStr = expression.Substring(0, classStart);

							IDebugExpression2 exprObject;
							if (CurrentLocalIdentifierState.Context.ParseText(objectEvalStr, enum_PARSEFLAGS.PARSE_EXPRESSION, 10, out exprObject, out err, out errIndex) == VSConstants.S_OK)
							{
								IDebugProperty2 objDebugProp = null;
								// Waits 500 ms, as EvaluateExpression does, so a stalled object
								// cannot freeze the editor.
								if (exprObject.EvaluateSync(ObjectEvaluator.EvalFlags, 500, null, out objDebugProp) == VSConstants.S_OK)
								{
									DEBUG_PROPERTY_INFO[] objDebugPropInfoString = new DEBUG_PROPERTY_INFO[1];
									// Radix 10 and a 250 ms timeout; the object needs a non-empty
									// type and a value other than two fixed strings before rules
									// are applied.
									if (objDebugProp.GetPropertyInfo(enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_TYPE |
										enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_VALUE,
										10, 250, null, 0, objDebugPropInfoString) == VSConstants.S_OK
										&& objDebugPropInfoString[0].bstrType != null && objDebugPropInfoString[0].bstrType != ""
										&& objDebugPropInfoString[0].bstrValue != null
										&& objDebugPropInfoString[0].bstrValue != Licensing.Decode("Z 25l ZQ..")
										&& objDebugPropInfoString[0].bstrValue != Licensing.Decode("R2h tYW JnYA.."))
									{
										ParseFromObject(objectEvalStr, guardedIdentifier, objDebugPropInfoString, ref value, ref fullValue);
									}
								}
							}
						}
					}
					// Calls with no derived value are dropped for this round.
					if (value == null)
						continue;
				}

				string type = "";
				long typeFlags = 0;
				if (value == null)
				{
					IDebugExpression2 debugExpression;
					if (CurrentLocalIdentifierState.Context.ParseText(fullExpression, enum_PARSEFLAGS.PARSE_EXPRESSION, 10, out debugExpression, out err, out errIndex) != VSConstants.S_OK)
					{
						DebugLog.Log(String.Format(Licensing.Decode("P1pi ZV5dGW1oGW laa2xe GV5xaWte bGxiaGcZdCl2Jw.."), fullExpression));
						continue;
					}

					value = EvaluateExpression(expression, debugExpression, 0, ref type, ref fullValue, ref typeFlags);
				}

				#region Check to see if changed

				// Only changed full values are queued, so unchanged items are neither republished
				// nor re-tagged.
				if (fullValue != item.FullValue)
				{
					CurrentLocalIdentifierState.FormatStringsByKey[expression] = new Operation(
						value,
						fullValue,
						type);

					DebugLog.Log(String.Format(Licensing.Decode("R1 5w GW9aZW 5 eGV9oaxl 0KXYZ IXQqdiU Zd C t2Ij MZdC x2GWhnG XQ t dhl lYm debBkhdC52ZmwiJwM."), expression, type, typeFlags.ToString(Licensing.Decode("cQ..")), value, item.SpanLineNumbers.Count, realSw.ElapsedMilliseconds));
				}
				else
				{
					DebugLog.Log(String.Format(Licensing.Decode("TFpmXhl vW m VuX hlfaGsZdCl2Mxl0 KnYZa GcZdC t2GWViZ1 5 sGSF0LHZmbCInAw.."), expression, value, item.SpanLineNumbers.Count, realSw.ElapsedMilliseconds));
				}
				#endregion
			}

			#region Publish the values gathered so far
			// Publishes when the slice finished in time, or, after the first pass, when changes
			// are pending and either all items are done or 500 ms have passed since the last
			// publish.
			if (!cbCalled || (!CurrentLocalIdentifierState.FirstPass && CurrentLocalIdentifierState.FormatStringsByKey.Count > 0 &&
				(CurrentLocalIdentifierState.EvaluatedKeys.Count == WatchItems.Count ||
				(CurrentLocalIdentifierState.LastPublished.AddMilliseconds(500) < DateTime.Now))))
			{
				CurrentLocalIdentifierState.FirstPass = false;
				CurrentLocalIdentifierState.LastPublished = DateTime.Now;

				// Items are updated after sending; LastEvaluated feeds StaleValuePeriod.
				InlineWatchService.Instance.SendPackets(CurrentLocalIdentifierState.FormatStringsByKey);

				#region Update all the information
				foreach (var op in CurrentLocalIdentifierState.FormatStringsByKey)
				{
					var key = op.Key;
					string value = op.Value.value;
					string fullValue = op.Value.FullValue;
					string type = op.Value.type;

					InlineWatchItem item = WatchItems[key];
					item.value = value;
					item.FullValue = fullValue;
					item.type = type;
					item.LastEvaluated = DateTime.Now;

					CurrentLocalIdentifierState.TagDependencies.UnionWith(item.SpanLineNumbers);
				}

				CurrentLocalIdentifierState.FormatStringsByKey.Clear();
				#endregion
				#region Tell the spans to re-evaluate their tags

				// One TagsChanged per affected line of the current snapshot makes the editor call
				// GetTags again for just those lines.
				EventHandler<SnapshotSpanEventArgs> handler = TagsChanged;
				if(handler != null && CurrentLocalIdentifierState.TagDependencies.Count > 0)
				{
					foreach(int affectedTagLine in CurrentLocalIdentifierState.TagDependencies)
					{
						ITextSnapshot snapshot = this.TextBuffer.CurrentSnapshot;
						ITextSnapshotLine tagLineSnapshot = snapshot.GetLineFromLineNumber(affectedTagLine);

						int start = tagLineSnapshot.Start.Position;
						int end = tagLineSnapshot.End.Position;
						SnapshotSpan span = new SnapshotSpan(snapshot, start, end - start);
						DebugLog.Log(String.Format(Licensing.Decode("P 2JrYmd gGU1aYGw8Y VpnYF5dGV9oax llYm deGXQpdicD"), affectedTagLine));
						handler(this, new SnapshotSpanEventArgs(span));
					}
					CurrentLocalIdentifierState.TagDependencies.Clear();
				}
				#endregion
			}
			#endregion
		}

		/// <summary>
		/// Applies ObjectEvaluator's type rules; a found rule with empty text gets a fixed
		/// placeholder, because an empty value means 'no value' to GetTags and publishing.
		/// </summary>
		private ObjectEvaluator.RuleResult ParseFromObject(string objectExpression, string accessor, DEBUG_PROPERTY_INFO[] info, ref string value, ref string fullValue)
		{
			ObjectEvaluator.RuleResult result = ObjectEvaluator.DeriveValue(objectExpression, info[0].bstrType, accessor, CurrentLocalIdentifierState.Context, ref value, true, ref fullValue);
			if (result == ObjectEvaluator.RuleResult.RuleFound)
			{
				if (value == "")
					value = Licensing.Decode("Gxs.");
				if (fullValue == "")
					fullValue = Licensing.Decode("Gxs.");
			}
			return result;
		}

		// Full clear for new session
		public void RemoveAllTags()
		{
			if (ErrorReportForm.IsDisabled)
				return;

			try
			{
				DebugLog.Log(Licensing.Decode("S15 maG9eO mVlTVpgbCcnJw.."));

				DoneWithExpressionEvaluations();

				// TagsChanged is raised only if there were items, so resets with nothing shown do
				// not force the editor to re-tag.
				bool changed = WatchItems.Count > 0;

				// With this at -1, GetTags yields nothing until the next break; MinLineToParse is
				// left as it is.
				LastLineNumberEvaluated = -1;

				WatchItems.Clear();
				LocalVariables = null;
				LocalVariablesByName = null;

				if (changed)
				{
					EventHandler<SnapshotSpanEventArgs> handler = TagsChanged;
					if (handler != null)
					{
						SnapshotSpan span = new SnapshotSpan(this.TextBuffer.CurrentSnapshot, 0, TextBuffer.CurrentSnapshot.Length);
						TagsChanged(this, new SnapshotSpanEventArgs(span));
					}
				}
				InlineWatchService.Instance.CleanupWatchItems();

				StopStaleTimer();

				DebugLog.Log(Licensing.Decode("S 15maG9e OmVlTVpgb Bl fYm dibGFeXSc."));
			}
			catch (Exception x)
			{
				ErrorReportForm.ReportError(x);
			}
		}

		// We must remove the tags when the debugger dies
		public void HardReset()
		{
			RemoveAllTags();
			// Forces the scope map and scan range to be rebuilt at the next break.
			this.EdittedSinceLastBreak = true;
		}

		#endregion
		#region ITagger

		/// <summary>
		/// Called by the editor whenever tags are needed for the given spans.
		/// </summary>
		/// <param name="spans"></param>
		/// <returns></returns>
		IEnumerable<ITagSpan<ValueTag>> ITagger<ValueTag>.GetTags(NormalizedSnapshotSpanCollection spans)
		{
			// No tags before the first break, after a reset, or when error reporting is disabled.
			if(this.LastLineNumberEvaluated == -1 || this.MinLineToParse == -1 || ErrorReportForm.IsDisabled)
				yield break;

			DebugLog.Log(Licensing.Decode("Q F5tTVpgbCcnJw.."));

			ExpressionParser parser = new ExpressionParser();
			foreach(SnapshotSpan span in spans)
			{
				string parsedByLine = null;

				ITextSnapshotLine parsedLine = span.Start.GetContainingLine();
				int lineNumber = parsedLine.LineNumber;

				DebugLog.Log(String.Format(Licensing.Decode("Q F5t TVpgbCU ZZWJ nX hl 0KXYnAw.."), lineNumber));

				// Same bounds as the scan: lines outside it have no watch items to show.
				if (lineNumber < MinLineToParse || lineNumber >= MaxLineToParse)
					continue;

				ScopeParser lexScope = new ScopeParser(parsedLine, this.Classifier, this.TextBuffer.ContentType.ToString());

				for (int n = 0; n < lexScope.Count; n++)
				{
					TagSpan<ValueTag> freshTag = null;
					try
					{
						SnapshotPoint start, end;
						string tokenText, fullClassifcationType, modifier, mappedClassification;
						lexScope.GetTokenParseInfo(n, out start, out end, out tokenText, out fullClassifcationType, out modifier, out mappedClassification);

						int backtrack = 0;
						int overhang = 0;
						string expression = ParseToken(parser, lineNumber, tokenText, fullClassifcationType, modifier, mappedClassification, out backtrack, out overhang);

						if (expression != "")
						{
							if (backtrack != 0)
							{
								n -= backtrack;
								lexScope.GetTokenParseInfo(n, out start, out end, out tokenText, out fullClassifcationType, out modifier, out mappedClassification);
							}

							// Overhang trims trailing tokens that the parser consumed but are not
							// part of the expression.
							if (overhang != 0)
							{
								end = end.Subtract(overhang);
							}

							int length = 0;

							InlineWatchItem item;
							// Counts the spaces between the expression and the next token; the
							// count goes into the payload as the space available beside the value.
							if (this.WatchItems.TryGetValue(expression, out item) && item.value != "")
							{
								if (parsedByLine == null)
								{
									parsedByLine = span.GetText();
								}

								// Count the white space up to the next token
								if (n < lexScope.Count - 1)
								{
									SnapshotPoint nextStart = lexScope.GetTokenStart(n + 1);
									for (int i = (int)end; i < (int)nextStart; i++)
									{
										if (parsedByLine[i - (int)span.Start] != ' ')
											break;
										length++;
									}
								}
							}
							else if (item != null && expression.EndsWith(Licensing.Decode("ISI.")) && this.WatchItems.TryGetValue(item.MainIdentifier, out item) && item.value != "")
							{
								// Show the value of the main identifier of the call instead
								start = start.Subtract(expression.Length - Licensing.Decode("ISI.").Length);
								end = start.Add(item.MainIdentifier.Length);

								expression = item.MainIdentifier;
							}

							// Here item may be the main identifier's item; a failed TryGetValue
							// sets it to null, so no tag is made.
							if (item != null && item.value != "")
							{
								string htmlMangledValue = item.value;
								htmlMangledValue = ValueTagger.SimplifyExpressionEvaluations(htmlMangledValue, item.type);

								// The tag covers one character at the expression's end; the
								// payload's end position is what WriteValuesToQAPipe inserts at.
								SnapshotSpan tagSpan = new SnapshotSpan(end, 1);
								ValueTagPayload tag = new ValueTagPayload(expression, htmlMangledValue, item.FullValue, item.type, length, (int)start, (int)end);
								freshTag = new TagSpan<ValueTag>(tagSpan, new ValueTag(tag));
								// Once shown, a declared local switches evaluateParseStatement to
								// the strict < test, so it is evaluated on its first-use line.
								item.LocalCalculated = item.LocalFound;
							}
						}
					}
					catch (Exception x)
					{
						// An exception ends the enumeration; tags already yielded remain.
						ErrorReportForm.ReportError(x);
						yield break;
					}

					if (freshTag != null)
					{
						yield return freshTag;
					}
				}
			}

			DebugLog.Log(Licensing.Decode("QF5tTVp gbB lfYm d ibGFeXSc."));
		}

		#endregion

		#region Value evaluation and formatting

		/// <summary>
		/// Evaluates synchronously with a 500 ms timeout and reads the property with radix 10 and a
		/// 250 ms timeout; any failure returns an empty string. The raw value is then filtered by
		/// type attributes, object rules and pointer handling, and passed through cleanup regexes
		/// that can blank it.
		/// </summary>
		private string EvaluateExpression(string identifier, IDebugExpression2 expression, int lineNumber, ref string type, ref string fullValue, ref long typeFlags)
		{
			fullValue = "";
			string value = "";

			try
			{
				IDebugProperty2 debugProperty = null;
				if (expression.EvaluateSync(ObjectEvaluator.EvalFlags, 500, null, out debugProperty) != VSConstants.S_OK)
					return "";

				DEBUG_PROPERTY_INFO[] info = new DEBUG_PROPERTY_INFO[1];
				if (debugProperty.GetPropertyInfo(enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_NAME |
					enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_TYPE |
					enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_VALUE |
					enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_ATTRIB |
					enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_VALUE_AUTOEXPAND,
					10, 250, null, 0, info) != VSConstants.S_OK)
					return "";

				typeFlags = (long)info[0].dwAttrib;

				// The type must be known and carry none of the ExcludeTypes attributes.
				bool show = info[0].bstrType != null && info[0].bstrType.Length > 0 && ((long)info[0].dwAttrib & (long)ExcludeTypes) == 0;
				if (show)
				{
					type = ObjectEvaluator.CleanTypeName(info[0].bstrType);
					// A pointer whose value, after one fixed substring is removed, matches a fixed
					// pattern gets a fixed placeholder and is hidden.
					if (ObjectEvaluator.IsPointer(info) && new Regex(Licensing.Decode("Vyl xKSRV Ww..")).Match(info[0].bstrValue.Replace(Licensing.Decode("WQ.."), "")).Success)
					{
						fullValue = value = Licensing.Decode("Z25lZQ..");
						show = false;
					}
				}

				// ObjectEvaluator rules take priority; the raw value is shown only when no rule
				// applies.
				if (show && value != Licensing.Decode("Z25lZ Q..") && info[0].bstrValue != Licensing.Decode("Z25lZQ..") && info[0].bstrValue != Licensing.Decode("R2htYWJn YA.."))
					show = ParseFromObject(identifier, "", info, ref value, ref fullValue) == ObjectEvaluator.RuleResult.RuleNotFound;

				// Also false when a rule supplied the value, which then bypasses the raw handling
				// below.
				show = show && info[0].bstrValue != null && info[0].bstrValue.Length > 0;
				if (show)
				{
					// Values not matching the pattern are taken raw and expanded; matching ones
					// keep only group 1, and only when ShowRawPointers is on, otherwise the value
					// stays empty.
					Match match = sharpTextOutput.Match(info[0].bstrValue);
					if (!match.Success)
					{
						fullValue = value = info[0].bstrValue;
						type = ObjectEvaluator.CleanTypeName(info[0].bstrType);
						ObjectEvaluator.ExpandValue(debugProperty, info, ref value, ref fullValue);
					}
					else if (match.Groups[1].Success && Settings.ShowRawPointers)
					{
						fullValue = info[0].bstrValue;
						value = match.Groups[1].Value.Trim();
						type = ObjectEvaluator.CleanTypeName(info[0].bstrType);
					}
				}
			}
			catch (Exception)
			{
			}

			// Blanks a value that only repeats its type name between two fixed delimiters;
			// exceptions above are swallowed, so whatever was set before them reaches here.
			string plainValue = value.Replace(Licensing.Decode("G Q.."), "");
			string plainType = typeNameCleanup.Replace(type.Replace(Licensing.Decode("GQ.."), ""), Licensing.Decode("H So."));
			if (plainValue == Licensing.Decode("dA..") + plainType + Licensing.Decode("dg.."))
				value = "";

			// Example: identifier "a.b" with value "b" and a type ending in "a" is blanked; a
			// leading dot at index 0 does not split.
			int lastDot = identifier.LastIndexOf('.');
			if (lastDot > 0)
			{
				string owner = identifier.Substring(0, lastDot);
				string member = identifier.Substring(lastDot + 1);
				if (value == member && type.EndsWith(owner))
					value = "";
			}

			value = addressWithSuffixRegex.Replace(value, "");
			value = addressRegex.Replace(value, "");
			value = trailingNoiseRegex.Replace(value, "");
			value = spacingRegex.Replace(value, Licensing.Decode("K XE dKg.."));

			// Regex.Escape makes the identifier match literally; a match marks the value as a
			// self-reference and blanks it.
			string selfReference = Licensing.Decode("IVd1G iIhVFomczomUykmMlhWJDM zIjg.") + Regex.Escape(identifier) + Licensing.Decode("V SE.");
			if (new Regex(selfReference).Match(value).Success)
				value = "";

			value = new Regex(Licensing.Decode("Vw..") + Regex.Escape(identifier) + Licensing.Decode("GThVISFV XSQiVSId")).Replace(value, Licensing.Decode("HSo."));

			int quoteIndex = value.IndexOf('"');
			int braceIndex = value.IndexOf('{');
			// Count 1 replaces only the first brace, and only when it comes before any quote, so
			// braces inside string text are kept.
			if (braceIndex >= 0 && (quoteIndex == -1 || quoteIndex > braceIndex))
				value = openBraceRegex.Replace(value, Licensing.Decode("dB0qd g.."), 1);

			value = value.Replace(Licensing.Decode("Ag.."), Licensing.Decode("VW0."));
			value = value.Replace(Licensing.Decode("Bg.."), "").Replace(Licensing.Decode("A w.."), Licensing.Decode("VWc."));
			return value;
		}

		// Shorten a value so that it fits the inline display
		internal static string SimplifyExpressionEvaluations(string value, string type)
		{
			// Formats by type and decimal settings first, then trims and shortens for the inline
			// display.
			value = ObjectEvaluator.ParseByType(value, type, Settings.LimitDecimals, Settings.LimitDecimalsTo);

			#region Process to take care of unsuffixed floating point values

			var match = ObjectEvaluator.ArrayValueRegex.Match(value);
			bool isNotMultiDimensional = match.Success && match.Groups.Count >= 2 && match.Groups[1].Index > 0;

			// For a value that matches ArrayValueRegex without a later group 1, ends with a fixed
			// suffix and contains the decimal separator, trailing zeros are trimmed and the suffix
			// is added back if only the separator was left.
			if (match.Success && !isNotMultiDimensional && value.EndsWith(Licensing.Decode("KQ..")) && value.IndexOf(usPrecisionSpec.NumberDecimalSeparator) != -1)
			{
				value = value.TrimEnd(new char[] { '0' });
				if (value.EndsWith(usPrecisionSpec.NumberDecimalSeparator))
					value = value + Licensing.Decode("KQ..");
			}

			#endregion
			#region Limit the display

			// Values within Settings.MaxWidth are returned unchanged.
			if (value.Length <= Settings.MaxWidth)
				return value;

			if (match.Success)
			{
				if (isNotMultiDimensional)
				{
					// Keeps the tail from group 1 on. Example: MaxWidth 30, length 50 and group 1
					// at 40 give cullLength 10, an 18-character front, a fixed marker, then the
					// 10-character tail.
					int start = match.Groups[1].Index;
					int cullLength = value.Length - start;
					string front = value.Substring(0, Settings.MaxWidth - cullLength - 2);
					string tail = value.Substring(start);
					return front + Licensing.Decode("Jycn") + tail;
				}

				// Other array values are cut at MaxWidth and marked.
				return value.Substring(0, Settings.MaxWidth) + Licensing.Decode("Jycn");
			}

			// A matching hex value is reduced to group 1 between fixed delimiters before the width
			// is checked again.
			var hex = hexValueMainlyForChar.Match(value);
			if(hex.Success)
				value = Licensing.Decode("dA..") + hex.Groups[1].Value + Licensing.Decode("dg..");

			// Otherwise it is cut in the middle: MaxWidth 20 and length 50 keep the first 9 and
			// last 9 characters around a marker.
			if(value.Length <= Settings.MaxWidth)
				return value;

			// Cut in the middle
			return value.Substring(0, Settings.MaxWidth / 2 - 1) + Licensing.Decode("Jycn") + value.Substring(value.Length - Settings.MaxWidth / 2 + 1);

			#endregion
		}

		#endregion

		/// <summary>
		/// Stops only the stale timer; package registration and buffer events are released in
		/// ViewClosed.
		/// </summary>
		public void Dispose()
		{
			StopStaleTimer();
		}

		/// <summary>
		/// Raised per line after each publish and for the whole buffer by RemoveAllTags.
		/// </summary>
		public event EventHandler<SnapshotSpanEventArgs> TagsChanged;

		#region Nested types

		/// <summary>
		/// Sorts adornment values by buffer position for the QA pipe text.
		/// </summary>
		private class AdornmentEntry : IComparable
		{
			public int Position;
			public string value;

			public int CompareTo(object obj)
			{
				return Position - ((AdornmentEntry)obj).Position;
			}
		}

		/// <summary>
		/// State of one round of expression evaluations.
		/// </summary>
		private class LocalIdentifierState
		{
			/// <summary>
			/// Debugger context that every ParseText call in this round uses.
			/// </summary>
			public IDebugExpressionContext2 Context;
			/// <summary>
			/// Changed values waiting to be published, keyed by expression.
			/// </summary>
			public Dictionary<string, Operation> FormatStringsByKey = new Dictionary<string, Operation>();
			/// <summary>
			/// Lines whose tags need refreshing after the next publish.
			/// </summary>
			public HashSet<int> TagDependencies = new HashSet<int>();
			public HashSet<string> EvaluatedKeys = new HashSet<string>();
			/// <summary>
			/// FirstPass selects which items a slice handles; LastPublished limits later publishes
			/// to one every 500 ms unless the round has finished.
			/// </summary>
			public bool FirstPass = true;
			public DateTime LastPublished = DateTime.Now;

			public LocalIdentifierState(IDebugExpressionContext2 context)
			{ Context = context; }
		}

		#endregion
	}
}
