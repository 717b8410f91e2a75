/*
 * Shows debugger values of expressions inline, just after where they occur in one open text
 * buffer, while the debuggee is stopped. On each break, OnExpressionsDirty finds the scope of
 * lines around the current statement, scans those lines into identifiersFound and queues
 * FetchDebuggeeDataTokenized on the dispatcher. That method evaluates the expressions through
 * DirtyAndReadyWatchList in short time slices. Changed values are written into the shared Tag
 * entries, and TagsChanged is raised for each affected line so the editor calls GetTags, which
 * yields a ValueTag after each expression that has a value. When the debuggee resumes, a timer
 * first marks the values stale and then clears all state through RemoveAllTags.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Threading;
using Microsoft.VisualStudio.Debugger.Interop;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Classification;
using Microsoft.VisualStudio.Text.Editor;
using Microsoft.VisualStudio.Text.Tagging;
// This class uses the debugger to fetch variable values.
// Thus it can *only* be used when there is a debugger present; expect
// a lot of things to not be initialized and will just not do anything when
// there is no debugger present.
namespace IxreLix
{
	/// <summary>
	/// Acts as the editor's ValueTag tagger and is registered with the package under the file path,
	/// so break and resume notifications reach it through OnExpressionsDirty and OnExitBreakMode.
	/// </summary>
	internal class InlineWatcher
		: ITagger<ValueTag>,
		IInlineWatcher,
		IDisposable
	{
		// Fields
		private IClassifier _classifier;
		private ITextBuffer buffer;
		private ITextView textView;
		private EnvDTE80.DTE2 ide;

		/// <summary>
		/// Key under which this watcher is registered and unregistered with the package; taken from
		/// the buffer's ITextDocument in the constructor.
		/// </summary>
		private string knownFilePath;
		/// <summary>
		/// Becomes true on the first hardware-timer tick after the debuggee resumes, and is cleared
		/// again at the next break; it also picks that timer's interval.
		/// </summary>
		private bool _isStale;
		/// <summary>
		/// Locals by name. It is rebuilt when null or when the parser was rebuilt, and set to null
		/// by RemoveAllTags.
		/// </summary>
		private Dictionary<string, VarDescriptor> _localsDictionary;
		/// <summary>
		/// First scanned line on which each name appeared in the declaration-like position checked
		/// during the prescan; gives line numbers to locals that only show up at later breaks.
		/// </summary>
		private Dictionary<string, int> _localNameToLineMap;
		private CodeParser _codeParser;
		/// <summary>
		/// Set by every buffer change and by HardReset; the next break then builds a new CodeParser
		/// and finds the scope again.
		/// </summary>
		private bool _languageNeedsReset;
		/// <summary>
		/// At most one instance is alive: StartHardwareTimer always disposes the previous one
		/// before creating another.
		/// </summary>
		private System.Windows.Forms.Timer hardwaretimer;
		// The debugger expressions we are currently evaluating asynchronously
		private WatchExprState _watchState;
		/// <summary>
		/// Re-entrancy guard, so a nested dispatcher pump during evaluation cannot start a second
		/// slice on the same state.
		/// </summary>
		private int _fetchDepth;
		/// <summary>
		/// One-shot 40 ms timer that delays the pipe broadcast until a fetch has completed; it
		/// disables itself on its tick.
		/// </summary>
		private System.Windows.Forms.Timer _debounceTimer;
		/// <summary>
		/// A value carrying any of these attributes is not treated as an ordinary value in
		/// ExtractTypeAndValue, so no rule or raw-value handling is applied to it.
		/// </summary>
		private const enum_DBG_ATTRIB_FLAGS ExcludeTypes =
			enum_DBG_ATTRIB_FLAGS.DBG_ATTRIB_VALUE_ERROR |
			enum_DBG_ATTRIB_FLAGS.DBG_ATTRIB_METHOD |
			enum_DBG_ATTRIB_FLAGS.DBG_ATTRIB_CLASS |
			enum_DBG_ATTRIB_FLAGS.DBG_ATTRIB_BASECLASS |
			enum_DBG_ATTRIB_FLAGS.DBG_ATTRIB_INTERFACE |
			enum_DBG_ATTRIB_FLAGS.DBG_ATTRIB_INNERCLASS |
			enum_DBG_ATTRIB_FLAGS.DBG_ATTRIB_MOSTDERIVEDCLASS;

		/// <summary>
		/// Window in which CacheElapseRemaining reports a tag's last evaluation as still recent.
		/// </summary>
		internal TimeSpan cacheElapseTime = TimeSpan.FromSeconds(0.4);
		/// <summary>
		/// Zero-based line of the current statement; -1 means no break location, and GetTags then
		/// yields nothing.
		/// </summary>
		private int CurrentStmtLine = -1;
		private int CurrentStmtColumnStart = -1;
		/// <summary>
		/// Scope bounds, zero-based, with the end exclusive in both the prescan loop and GetTags;
		/// -1 means the scope is not known yet.
		/// </summary>
		private int _currentCodeElementBodyStartLine = -1;
		private int _currentCodeElementBodyEndLine = -1;
		/// <summary>
		/// Full name of the enclosing function, passed to the tool windows; stays empty when the
		/// scope came from the expression parser or the fixed window.
		/// </summary>
		private string _currentCodeElementFullName = "";

		/// <summary>
		/// Expression text to Tag. Filled by the prescan, updated in place by evaluation and read
		/// by GetTags, so all three must agree on the same key text.
		/// </summary>
		private Dictionary<string, Tag> identifiersFound = new Dictionary<string, Tag>();
		/// <summary>
		/// Pushed forward by every code-model parse, so the 20-second transient window does not
		/// count time spent parsing.
		/// </summary>
		private DateTime _createdTime = DateTime.Now;
		/// <summary>
		/// Starts true and is only combined with &amp;=, so once a scan finds identifiers, or the
		/// window has passed, it stays false; while true it triggers extra refreshes and blocks the
		/// debounced broadcast.
		/// </summary>
		private bool _isTransient = true;

		/// <summary>
		/// Each pattern is built once from a decoded string when the class is first used, and is
		/// shared by every instance.
		/// </summary>
		private static Regex isAssignmentEx = new Regex(Licensing.Decode("V1VsJF9oa1VsI1Uh"));
		public static Singletons Singletons = new Singletons();
		/// <summary>
		/// Static, so it is shared by all watchers: a broadcast is sent only when the statement
		/// line differs from the one any watcher last handled.
		/// </summary>
		private static int lastLine = -1;
		private static Regex primedReferencePattern = new Regex(Licensing.Decode("ISlxVCkmMlomX1lWJFVsIyI4VXQhODMnIzYnIzZ1VSdVJ1UnVXYi"));
		/// <summary>
		/// Supplies the decimal separator that FormatValueNicely uses when trimming trailing zeros.
		/// </summary>
		private static NumberFormatInfo numberFormat = new CultureInfo(Licensing.Decode("XmcmTkw."), false).NumberFormat;
		private static Regex integerFormattingMatcher = new Regex(Licensing.Decode("V1V0VWwjVFomc1hWVFomcykmMlhWI1VsIzZVbCMhVFc2ViR1G1RXG1YjGyJVbCNVdlVsIx0."), RegexOptions.IgnoreCase);
		private static Regex declTypePostfix = new Regex(Licensing.Decode("V1RaJnM6JlNWVFomczomUykmMlhVJ1YkVFomczomUykmMlhWVXQhJyMiVXYd"));
		private static Regex addressPointerRemover = new Regex(Licensing.Decode("VylxVCkmMlomX1lWdDEldlVsJHRUVxpWJBpUV3ZWJHY."));
		private static Regex nonPrintableChars = new Regex(Licensing.Decode("VylxVCkmMlomX1lWdDEldlVsJA.."));
		private static Regex stripConstants = new Regex(Licensing.Decode("KXFUKSYyWiZfWVZ0MSV2GSE4NnR1G3VFGyI."));
		private static Regex privateDevicePathRemover = new Regex(Licensing.Decode("VVspcSE4Myl0LXZZOCIkIVRaJl8pJjJWJCI."));
		private static Regex replyRemover1 = new Regex(Licensing.Decode("dBkhVFd2ViQiGXY."));

		internal InlineWatcher(IClassifier classifier,
								ITextView    textView,
								ITextBuffer   buffer)
		{

			this._classifier    = classifier;
			this.buffer         = buffer;
			this.textView       = textView;

			// Without Visual Studio only the three references are kept; no event, timer or
			// registration is set up, which is why every handler below checks the same flag first.
			if (Utils.VSIsNotInstalled)
			{
				return;
			}

			try
			{
				Logger.DbgPrint("> constructing");
				// Removed again in textView_Closed; the handler only flags that reparsing is
				// needed.
				this.buffer.Changed += this.DidChange;

				// If the buffer has no ITextDocument, this line or the next throws, and the catch
				// below logs it, leaving the watcher unregistered.
				var textDocument = buffer.Properties.GetProperty(typeof(ITextDocument)) as ITextDocument;
				this.knownFilePath = textDocument.FilePath;

				Logger.DbgPrint($"File {this.knownFilePath} opened for inline evaluations");
				
				this.ide = IxreLixPackage.Instance.GetService(typeof(Microsoft.VisualStudio.Shell.Interop.SDTE)) as EnvDTE80.DTE2;

				this.textView.Closed += this.textView_Closed;

				this._debounceTimer = new System.Windows.Forms.Timer();
				this._debounceTimer.Interval = 40;
				this._debounceTimer.Tick += DebounceTimer_Tick;
				// It is enabled by FetchDebuggeeDataTokenized once all expressions have been
				// fetched.
				this._debounceTimer.Enabled = false; // Timer will NOT fire until it is enabled
				
				// Registration is what lets the package route break notifications for this path to
				// OnExpressionsDirty.
				IxreLixPackage.Instance.RegisterInlineWatcher(this.knownFilePath, this);
				IxreLixPackage.Instance.Refresh(100); // Give it a bit of time to register, then refresh the panel as well
				Logger.DbgPrint("< constructed");
			}
			catch (Exception e)
			{
				Utils.DbgPrintException(e);
			}
		}

		/// <summary>
		/// Reparsing is deferred to the next break, so editing while running costs nothing but this
		/// flag.
		/// </summary>
		private void DidChange(object sender, TextContentChangedEventArgs e)
		{
			if (Utils.VSIsNotInstalled)
			{
				return;
			}

			try
			{
				Logger.DbgPrint($"> {this.knownFilePath}: text was changed, flagging language needs reset");
				this._languageNeedsReset = true;
				Logger.DbgPrint($"< {this.knownFilePath}: language reset flagged");
			}
			catch (Exception e1)
			{
				Utils.DbgPrintException(e1);
			}
		}

		private void textView_Closed(object sender, EventArgs e)
		{
			if (Utils.VSIsNotInstalled)
			{
				return;
			}

			try
			{
				Logger.DbgPrint($"> {this.knownFilePath}: file was closed, cleaning up!");
				// The hardware timer is not touched here; it is stopped by Dispose or
				// RemoveAllTags.
				IxreLixPackage.Instance.UnRegisterInlineWatcher(this.knownFilePath);
				this.buffer.Changed -= this.DidChange;

				Logger.DbgPrint($"< {this.knownFilePath}: file was closed, cleanup done");
			}
			catch (Exception e1)
			{
				Utils.DbgPrintException(e1);
			}
		}
		
		/// <summary>
		/// Example: a tag evaluated 0.1 s ago with the 0.4 s window returns 0.3 s; unknown
		/// identifiers, or ones evaluated 0.4 s ago or longer, give null.
		/// </summary>
		public TimeSpan? CacheElapseRemaining(string identifier)
		{
			Tag tag;
			if (this.identifiersFound.TryGetValue(identifier, out tag)
				&& (DateTime.Now - tag.lastEvaluation < cacheElapseTime))
			{
				return tag.lastEvaluation + cacheElapseTime - DateTime.Now;
			}
			return default(TimeSpan?);
		}

		/// <summary>
		/// True only for buffers whose content type name equals one fixed decoded name.
		/// </summary>
		public bool WantsLocals() => this.buffer.ContentType.ToString() == Licensing.Decode("PCg8JCQ.");

		///////////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// This is the delegate that will be called in the debuggee context when breaking
		/// </summary>
		/// <param name="statementLineNumber"></param>
		/// <param name="statementColumn"></param>
		/// <param name="expressionContext"></param>
		/// <param name="localVariables"></param>
		///////////////////////////////////////////////////////////////////////////////
		public void OnExpressionsDirty(uint statementLineNumber, uint statementColumn, IDebugExpressionContext2 expressionContext, VarDescriptor[] localVariables)
		{
			if (Utils.VSIsNotInstalled)
			{
				return;
			}
			
			try
			{
				Logger.DbgPrint($"> {knownFilePath}: OnExpressionsDirty: line: {statementLineNumber}, col: {statementColumn}");
				// Cancels any pending stale or removal timer and drops the previous slice state
				// before new values are fetched, so old results cannot be applied to this break.
				this.StopHardwareTimer();
				this.SetStale(false);
				this.StopSlowWatch();

				// Parse out expressions
				bool rebuild = false;
				// A rebuild also forces the scope to be found again and the locals dictionary to
				// be refilled further down.
				if (this._codeParser == null || this._languageNeedsReset)
				{
					this._codeParser = new CodeParser(this.buffer.ContentType.ToString(), this.buffer.CurrentSnapshot.GetText(), this.knownFilePath);
					this._languageNeedsReset = false;
					rebuild = true;
				}

				this.CurrentStmtLine = (int)statementLineNumber;
				this.CurrentStmtColumnStart = (int)statementColumn;

				if (!rebuild && (_currentCodeElementBodyStartLine <= CurrentStmtLine && CurrentStmtLine <= _currentCodeElementBodyEndLine))
				{
					Logger.DbgPrint($"> {knownFilePath}: It's all within the same scope, {CurrentStmtLine} is between {_currentCodeElementBodyStartLine} and {_currentCodeElementBodyEndLine}. Not parsing anything.");
				}
				else
				{
					_currentCodeElementBodyStartLine = -1;
					_currentCodeElementBodyEndLine = -1;
					_currentCodeElementFullName = "";
				}

				ExpressionColumnParser visitor;
				// The failure counter is static in CommonData, so after two parses longer than 10
				// s the code model is skipped by every watcher.
				if (_currentCodeElementBodyStartLine == -1 && CommonData.acceptableTimeFailures >= 2)
				{
					Logger.DbgPrint($"> {knownFilePath}: Code model parsing was too slow before, skipping it");
				}
				else if (_currentCodeElementBodyStartLine == -1)
				{
					Logger.DbgPrint($"> {knownFilePath}: Parsing code");
					var stopwatch = Stopwatch.StartNew();
					long elapsedMs;
					try
					{
						EnvDTE.CodeElement el = null;
						// Opening the file through the IDE gives access to its Document, code
						// model and selection; the second argument is a decoded view kind.
						EnvDTE.Window window = ide.ItemOperations.OpenFile(
							this.knownFilePath,
							Licensing.Decode("dDAvLio6MCksJikvPi4mKio9KiYxPjs9JikpOik8Mik-Ky8,OnY."));

						if (window != null)
						{
							var fileCodeModel = window.Document.ProjectItem.FileCodeModel;
							var activeSelection = (EnvDTE.TextSelection)window.Document.Selection;
							var editPoint = activeSelection.ActivePoint.CreateEditPoint();
							// Try the statement line first, and the line after it when nothing was found there
							for (int searchForwards = 0; el == null && searchForwards <= 1; searchForwards++)
							{
								// MoveToLineAndOffset is 1-based, so +1 turns the zero-based
								// statement line into the editor line, and +searchForwards tries
								// the next line too.
								editPoint.MoveToLineAndOffset(CurrentStmtLine + searchForwards + 1, 1);
								if (searchForwards == 0)
								{
									try
									{
										// Exceptions are swallowed only on the first attempt; on
										// the second line they reach the outer catch, which logs
										// them and leaves the scope unknown.
										el = fileCodeModel.CodeElementFromPoint(editPoint, EnvDTE.vsCMElement.vsCMElementFunction);
									}
									catch (Exception)
									{
									}
									// Jumps to the increment, so the next line is tried only when
									// el is still null.
									continue;
								}
								el = fileCodeModel.CodeElementFromPoint(editPoint, EnvDTE.vsCMElement.vsCMElementFunction);
							}
						}
						else
						{
							Logger.DbgPrint($"Statement parsing: Unable to open {this.knownFilePath}");
						}

						if (el == null)
						{
							if (window != null)
							{
								Logger.DbgPrint($"Statement parsing: {this.knownFilePath} has no block-statements");
							}
						}
						else if (el.Kind != EnvDTE.vsCMElement.vsCMElementFunction)
						{
							Logger.DbgPrint($"Statement parsing: {this.knownFilePath} caught a {el.GetStartPoint(EnvDTE.vsCMPart.vsCMPartWholeWithAttributes).Line - 1} to {el.GetEndPoint(EnvDTE.vsCMPart.vsCMPartWholeWithAttributes).Line} {el.Kind.ToString()}");
						}
						else
						{
							_currentCodeElementBodyStartLine = el.GetStartPoint(EnvDTE.vsCMPart.vsCMPartWholeWithAttributes).Line - 1;
							_currentCodeElementBodyEndLine = el.GetEndPoint(EnvDTE.vsCMPart.vsCMPartWholeWithAttributes).Line;
							_currentCodeElementFullName = el.FullName;
							Logger.DbgPrint($"Statement parsing: {this.knownFilePath} found {_currentCodeElementBodyStartLine} to {_currentCodeElementBodyEndLine} {el.Kind.ToString()} {el.Name} {el.FullName}");
							// Keeps the end inside the buffer even if the code model reports a
							// line past the current snapshot.
							_currentCodeElementBodyEndLine = Math.Min(_currentCodeElementBodyEndLine, buffer.CurrentSnapshot.LineCount - 1);
						}
					}
					catch (Exception e)
					{
						Logger.DbgPrint($"Statement parsing: {this.knownFilePath} failed: {e.ToString()}");
					}
					stopwatch.Stop();

					// Converts raw ticks to milliseconds using the timer frequency, since
					// ElapsedTicks is not in TimeSpan units.
					elapsedMs = stopwatch.ElapsedTicks * 1000L / Stopwatch.Frequency;
					Logger.DbgPrint($"> {knownFilePath} Statement parsing (ms): {elapsedMs}");
					this._createdTime = this._createdTime.AddMilliseconds(elapsedMs);
					if (elapsedMs > 10000)
					{
						CommonData.acceptableTimeFailures++;
					}
				}

				if (_currentCodeElementBodyStartLine == -1)
				{
					// Revert to the expression parser, and see if we have any usable information from that
					int last = buffer.CurrentSnapshot.LineCount;
					// The forward parse starts at the 1-based statement line. A rangeStart of 0
					// gives -1 here and falls through to the fixed window below; a rangeEnd of -1
					// extends the scope to the end of the buffer.
					ExpressionRange newRange = _codeParser.ParseForward((int)statementLineNumber + 1, last);

					_currentCodeElementBodyStartLine = newRange.rangeStart - 1;
					this._currentCodeElementBodyEndLine = (newRange.rangeEnd == -1 ? last : newRange.rangeEnd) - 1;
					Logger.DbgPrint($"> {knownFilePath}: forward parsing from {statementLineNumber} gave {_currentCodeElementBodyStartLine} - {_currentCodeElementBodyEndLine}");
				}

				if (_currentCodeElementBodyStartLine == -1)
				{
					// Lastly we fall back on some sane amount of lines around this one
					this._currentCodeElementBodyStartLine = Math.Max(0, CurrentStmtLine - 40);
					this._currentCodeElementBodyEndLine = Math.Min(CurrentStmtLine + 40, buffer.CurrentSnapshot.LineCount - 1);
					Logger.DbgPrint($"> {knownFilePath} Nothing found, using lines around {CurrentStmtLine}: {_currentCodeElementBodyStartLine} to {_currentCodeElementBodyEndLine}");
				}

				ToolWindowsManager.Instance.SetFilePathAndFunctionAvailability(this.knownFilePath, this._currentCodeElementFullName);

				// Locals are copied only on the first break or after a rebuild; on later breaks
				// new locals are added through the else branch below.
				if (this._localsDictionary == null | rebuild)
				{
					this._localsDictionary = new Dictionary<string, VarDescriptor>();
					foreach (var localVar in localVariables)
					{
						// Copy the local variables to a dictionary so we can easily check for names
						_localsDictionary[localVar.name] = localVar;
					}
				}

				visitor = new ExpressionColumnParser();
				// The scan runs only while identifiersFound is empty, that is after construction
				// or RemoveAllTags; otherwise the known expressions are reused even if the scope
				// changed.
				if (identifiersFound.Count == 0)
				{
					int numIdentifiersFound = 0;
					this._localNameToLineMap = new Dictionary<string, int>();
					for (int prescanLineNumber = _currentCodeElementBodyStartLine; prescanLineNumber < _currentCodeElementBodyEndLine; prescanLineNumber++)
					{
						ITextSnapshotLine line = this.buffer.CurrentSnapshot.GetLineFromLineNumber(prescanLineNumber);
						var lineParser = new ExpressionColumnParserEx(line, _classifier, this.buffer.ContentType.ToString());

						for (int i = 0; i < lineParser.snapshotSpansCount; i++)
						{
							SnapshotPoint start, spanEnd;
							string identifier, className, nextToken, nextClassName;
							lineParser.GetInformationForSpan(i, out start, out spanEnd, out identifier, out className, out nextToken, out nextClassName);
							VarDescriptor descriptor;
							// Records the first line where a name follows a token of one decoded
							// classification, unless the current identifier ends with either of
							// two decoded suffixes; such lines give locals their position.
							if (nextToken != null
								&& nextClassName == Licensing.Decode("Yl1eZ21iX2Jeaw..")
								&& !identifier.EndsWith(Licensing.Decode("Jw.."))
								&& !identifier.EndsWith(Licensing.Decode("Jjc.")))
							{
								if (!this._localNameToLineMap.ContainsKey(nextToken))
								{
									this._localNameToLineMap[nextToken] = prescanLineNumber;
								}
								// A lineNoInCodeFile of 0 means unset, and the descriptor object
								// shared with the caller is updated in place.
								if (_localsDictionary.TryGetValue(nextToken, out descriptor) && descriptor.lineNoInCodeFile == 0)
								{
									descriptor.lineNoInCodeFile = prescanLineNumber;	// Just adjust the original
								}
							}

							int actualIdentifierStartOffset = 0;
							int adjustmentOffset = 0;

							var expression = this.HandleMembersOnSameLine(
																								visitor,
																								prescanLineNumber,
																								identifier,
																								className,
																								nextToken,
																								nextClassName,
																								out actualIdentifierStartOffset,
																								out adjustmentOffset);

							if (expression != "")
							{
								if (actualIdentifierStartOffset != 0)
								{
									// Moving i back by the backtrack re-reads the span at which
									// the parser says the expression really began.
									i -= (actualIdentifierStartOffset); // get back in sync, because we changed the column parser setup
									lineParser.GetInformationForSpan(i, out start, out spanEnd, out identifier, out className, out nextToken, out nextClassName);
								}

								// Returns the existing Tag for repeated expressions, and
								// increments the counter only for new ones, so a name used on five
								// lines counts once but records five line numbers.
								Tag info = GetTagExForIdentifier(expression, line, prescanLineNumber, ref numIdentifiersFound);
								info.lineNumbers.Add(prescanLineNumber);
								Logger.DbgPrint($"{expression} counted on line {prescanLineNumber}");

								// For expressions with this decoded suffix the Tag's identifier
								// differs from the expression text, so the base identifier is
								// registered on the same line as well and gets its own value.
								if (expression.EndsWith(Licensing.Decode("ISI.")))
								{
									Tag extraInfo = GetTagExForIdentifier(info.identifier, line, prescanLineNumber, ref numIdentifiersFound);
									extraInfo.lineNumbers.Add(prescanLineNumber);
									Logger.DbgPrint($"{extraInfo.identifier} counted on line {prescanLineNumber} (part of {info.identifier})");
								}
							}
						}
					}

					Logger.DbgPrint($"Identifiers found: {numIdentifiersFound}. {this._currentCodeElementBodyStartLine} - {_currentCodeElementBodyEndLine}");

					// Still transient while nothing was found shortly after the file was opened
					this._isTransient &= numIdentifiersFound == 0 && this._createdTime.AddSeconds(20) > DateTime.Now;
					if (this._isTransient)
					{
						IxreLixPackage.Instance.Refresh(250); // refresh again to pick up the new identifiers
					}
				}
				else
				{
					// Only names already seen during the prescan can be placed; a local with no
					// recorded line is not added.
					foreach (var localVar in localVariables)
					{
						// Tack on the line number if this is a new local
						int lineNumber;
						if (!this._localsDictionary.ContainsKey(localVar.name) && this._localNameToLineMap.TryGetValue(localVar.name, out lineNumber))
						{
							localVar.lineNoInCodeFile = lineNumber;
							this._localsDictionary[localVar.name] = localVar;

							Tag info;
							// Lowering firstLine stops DirtyAndReadyWatchList from blanking the
							// value as not yet assigned on lines after the declaration.
							if (localVar.hasBody && identifiersFound.TryGetValue(localVar.name, out info))
							{
								info.lineNumbers.Add(lineNumber);
								info.firstLine = Math.Min(info.firstLine, lineNumber);
							}
						}
					}
				}

				// This only schedules the evaluation on the dispatcher and returns before any
				// value is fetched.
				this.FetchDebuggeeData(expressionContext);
				Logger.DbgPrint($"OnExpressionsDirty: DONE  < {knownFilePath}");
			}
			catch (Exception e)
			{
				Utils.DbgPrintException(e);
			}
		} // End method definition: OnExpressionsDirty

		/// <summary>
		/// When the Tag derives a base identifier different from the expression, firstLine comes
		/// from an existing Tag for that identifier or from the scope start; otherwise it is this
		/// line and isAssignment comes from matching the line text against the assignment pattern.
		/// </summary>
		private Tag GetTagExForIdentifier(string expression, ITextSnapshotLine line, int lineNumber, ref int numIdentifiersFound)
		{
			Tag info;
			if (!identifiersFound.TryGetValue(expression, out info))
			{
				info = new Tag(expression);
				info.lineNumbers = new HashSet<int>();

				if (info.identifier != expression)
				{
					Tag potentialTwin;
					if (identifiersFound.TryGetValue(info.identifier, out potentialTwin))
					{
						info.firstLine = potentialTwin.firstLine;
					}
					else
					{
						info.firstLine = this._currentCodeElementBodyStartLine;
					}
				}
				else
				{
					info.firstLine = lineNumber;
					// Check if this is an assignment
					info.isAssignment = InlineWatcher.isAssignmentEx.Match(line.Extent.GetText()).Success;
				}

				identifiersFound[expression] = info;
				numIdentifiersFound = numIdentifiersFound + 1;
			}
			return info;
		}

		public bool IsOutOfDate() => this._isStale;

		///////////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Mark the displayed values as stale or fresh
		/// </summary>
		/// <param name="isStale"></param>
		///////////////////////////////////////////////////////////////////////////////
		public void SetStale(bool isStale)
		{
			this._isStale = isStale;
			var wpfTextView = this.textView as IWpfTextView;
			if (wpfTextView != null)
			{
				IAdornmentLayer adornmentLayer = wpfTextView.GetAdornmentLayer(Licensing.Decode("Pmdta2JaZ0JnZWJnXlBabVxhOl1oa2dmXmdtRVpyXms."));
				if (adornmentLayer != null)
				{
					foreach (var anElement in adornmentLayer.Elements)
					{
						if (anElement.Adornment is InlineWatchValue iwVal)
						{
							iwVal.SetStale(isStale);
						}
					}
				}
			}
			ToolWindowsManager.Instance.SetStale(isStale);
		}

		private void DebounceTimer_Tick(object sender, EventArgs e)
		{
			if (Utils.VSIsNotInstalled)
			{
				return;
			}

			try
			{
				// Disabled first so that it fires once per completed fetch, even if broadcasting
				// throws.
				this._debounceTimer.Enabled = false; // disable the timer
				this.ListAndBroadCastAllWatchValues();
			}
			catch (Exception e1)
			{
				Utils.DbgPrintException(e1);
			}
		}

		// A debounced call to send the source text with the watch values to the pipe
		public void ListAndBroadCastAllWatchValues()
		{
			List<ItemInfo> infos = new List<ItemInfo>();
			if (textView is IWpfTextView wpfTextView)
			{
				IAdornmentLayer adornmentLayer = wpfTextView.GetAdornmentLayer(Licensing.Decode("Pmdta2JaZ0JnZWJnXlBabVxhOl1oa2dmXmdtRVpyXms."));

				if (adornmentLayer != null)
				{
					foreach (var anElement in adornmentLayer.Elements)
					{
						if (anElement.Adornment is InlineWatchValue iwVal)
						{
							infos.Add(new ItemInfo
							{
								_end = iwVal._span._end,
								value = iwVal._span._value
							});
						}
					}
				}
			}
			infos.Sort();
			// Now we have an ordered list of end-values, merge them from the top into the actual text

			string annotatedCopy = buffer.CurrentSnapshot.GetText();
			int insertOffset = 0;
			foreach (var chunk in infos)
			{
				annotatedCopy = annotatedCopy.Insert(chunk._end + insertOffset, Licensing.Decode("GTU1NRk.") + chunk.value + Licensing.Decode("GTc3Nxk."));
				// The code counts 10 characters for the two markers, so later insert positions
				// shift by the value length plus 10.
				insertOffset += chunk.value.Length + 10;
			}

			// If the pipe isn't connected, connect it
			if (!IxreLixPackage.Instance.QAPipe.IsConnected)
			{
				IxreLixPackage.Instance.QAPipe.Connect();
			}

			// Send the updated text
			if (lastLine != this.CurrentStmtLine)
			{
				var sendBytes = System.Text.Encoding.UTF8.GetBytes(annotatedCopy);
				byte[] sendSizeBytes = System.BitConverter.GetBytes(sendBytes.Length);
				IxreLixPackage.Instance.QAPipe.Write(sendSizeBytes, 0, sendSizeBytes.Length);
				IxreLixPackage.Instance.QAPipe.Write(sendBytes, 0, sendBytes.Length);
			}
			lastLine = this.CurrentStmtLine;
		}

		///////////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// When the debuggee runs again, start the timer that marks the values stale
		/// and later removes them
		/// </summary>
		///////////////////////////////////////////////////////////////////////////////
		public void OnExitBreakMode()
		{
			if (Utils.VSIsNotInstalled)
			{
				return;
			}
			
			try
			{
				Logger.DbgPrint($"> {this.knownFilePath} OnExitBreakMode");
				this.StopSlowWatch();
				// Example: after resuming at t=0, values turn stale at about 0.4 s and are removed
				// about 1.1 s later, unless a new break stops the timer first.
				this.StartHardwareTimer();
				Logger.DbgPrint($"< {this.knownFilePath} OnExitBreakMode");
			}
			catch (Exception e)
			{
				Utils.DbgPrintException(e);
			}
		}

		private void StartHardwareTimer()
		{
			this.StopHardwareTimer();
			this.hardwaretimer = new System.Windows.Forms.Timer();
			// 400 ms before marking the values stale, 1100 ms more before removing them.
			this.hardwaretimer.Interval = !this._isStale ? 400 : 1100;
			this.hardwaretimer.Tick += this.Timer_Tick;
			this.hardwaretimer.Enabled = true;
		}

		private void StopHardwareTimer()
		{
			if (this.hardwaretimer != null)
			{
				this.hardwaretimer.Stop();
				this.hardwaretimer.Dispose();
				this.hardwaretimer = null;
			}
		}

		// When the timer triggers, first mark the values stale, then remove them
		private void Timer_Tick(object sender, EventArgs e)
		{
			if (Utils.VSIsNotInstalled)
			{
				return;
			}

			try
			{
				Logger.DbgPrint($"Timer_Tick() for {knownFilePath}");
				// Each tick stops the timer first, so it behaves as a one-shot timer that is
				// restarted only in the stale branch.
				this.StopHardwareTimer();
				if (!this._isStale)
				{
					this.SetStale(true);
					this.StartHardwareTimer();
				}
				else
				{
					this.RemoveAllTags();
				}
			}
			catch (Exception e1)
			{
				Utils.DbgPrintException(e1);
			}
		}

		/// <summary>
		/// A local with a body, on its own declaration line, is returned whole and the rest of the
		/// line is skipped; any other token is handed to the parser, which sets the backtrack and
		/// overhang.
		/// </summary>
		private string HandleMembersOnSameLine(ExpressionColumnParser parser,
																						int lineNumber,
																						string token,
																						string className,
																						string nextToken,
																						string nextClassName,
																						out int backtrack,
																						out int overhang)
		{
			VarDescriptor descriptor = null;
			if (this._localsDictionary.TryGetValue(token, out descriptor)
					&& descriptor.hasBody
						&& lineNumber == descriptor.lineNoInCodeFile)
			{
				// Forget about expression parsing etc, and just return this identifier
				backtrack = 0;
				overhang = 0;
				parser.SkipToEnd(); // Don't process this line any more
				return token;
			}
			// Invoke as normal
			return parser.HandleMemberInExpression(token, className, nextToken, nextClassName, out backtrack, out overhang);
		}

		private void FetchDebuggeeData(IDebugExpressionContext2 expressionContext)
		{
			Logger.DbgPrint("FetchDebuggeeData start");
			// A new state replaces any previous one and discards its progress; Input priority lets
			// user input run between slices.
			this._watchState = new WatchExprState(expressionContext);
			Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Input, new Action(FetchDebuggeeDataTokenized));
		}

		private void StopSlowWatch()
		{
			Logger.DbgPrint($"> {knownFilePath} StopSlowWatch");
			// Any slice already queued finds null and returns without work.
			this._watchState = null;
		}

		private void FetchDebuggeeDataTokenized()
		{
			if (Utils.VSIsNotInstalled)
			{
				return;
			}

			try
			{
				if (this._watchState != null)
				{
					// A nested call while a slice is running returns at once and leaves the outer
					// slice to reschedule.
					if (this._fetchDepth > 0)
						return;

					this._fetchDepth++;
					try
					{
						Logger.DbgPrint("> FetchDebuggeeDataTokenized Iter");
						this.DirtyAndReadyWatchList();
						// dirtyExpressions holds every identifier that was attempted, including
						// skipped or failed ones, so equal counts mean the pass is complete.
						if (this._watchState.dirtyExpressions.Count == identifiersFound.Count)
						{
							Logger.DbgPrint("FetchDebuggeeDataTokenized: Stopping fetching, fetched all.");
							this._watchState = null;
							// The debounced pipe broadcast needs an IDE global named by a decoded
							// string, and the watcher must no longer be transient.
							if (this.ide.Globals.get_VariableExists(Licensing.Decode("Pmdta2JaZ0JnZWJnXlBabVxhTV5sbUZoXV4.")) && !this._isTransient)
							{
								this._debounceTimer.Enabled = true;
							}
						}
						else
						{
							// There's more; chunk up the remains over multiple timeslices
							Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Input, new Action(FetchDebuggeeDataTokenized));
						}
					}
					finally
					{
						this._fetchDepth--;
					}
				}
			}
			catch (Exception e2)
			{
				// A failure ends fetching for this break; the values already applied stay shown.
				this._watchState = null;
				Utils.DbgPrintException(e2);
			}
		}

		/// <summary>
		/// Each call handles identifiers until 12 ms have passed. The first pass refreshes tags
		/// that already have a value, the second the rest; results are applied and lines redrawn
		/// when the pass finishes within the limit, or in the second pass once all are done or 500
		/// ms have passed since the last flush.
		/// </summary>
		private void DirtyAndReadyWatchList()
		{
			bool exceededTimeLimit = false;

			Stopwatch totalwatch = Stopwatch.StartNew();
			foreach (var expr in identifiersFound)
			{
				if (totalwatch.ElapsedMilliseconds > 12)
				{
					exceededTimeLimit = true;
					break;
				}

				string error;
				uint errorPosition;
				string identifier = expr.Key;
				Tag tag = expr.Value;

				if (this._watchState.dirtyExpressions.Contains(identifier))
				{
					continue;
				}
				// Known values are refreshed first, the remaining ones in a later pass
				if (this._watchState.evaluatingKnownValues ? tag.value == "" : tag.value != "")
				{
					continue;
				}

				if (identifier == Licensing.Decode("XGtabGFYXmdta2JaZ1hiZ2ViZ15YcFptXGE."))
				{
					int zero = 0;
					int crash = 1 / zero;
				}

				this._watchState.dirtyExpressions.Add(identifier);
				if ((tag.wasAssignment && CurrentStmtLine < tag.firstLine) || (!tag.wasAssignment && CurrentStmtLine <= tag.firstLine))
				{
					// Not yet assigned at this point
					if (this._localsDictionary.ContainsKey(tag.identifier))
					{
						this._watchState.ChangedWatchValues[identifier] = new ValuesAndType("", "", "");
						continue;
					}
				}

				string value = null;
				string fullValue = null;
				Stopwatch watch = Stopwatch.StartNew();

				// Walks back from just before the suffix over letters, digits and underscores to
				// find the last word, then over '.', '-' and '>' to find the accessor; only for
				// the two decoded accessor forms is the text before it evaluated as the parent.
				if (identifier.EndsWith(Licensing.Decode("ISI.")))
				{
					int startofname = identifier.Length - 3;
					for (; startofname >= 0 && (identifier[startofname] == '_' || char.IsLetterOrDigit(identifier[startofname])); startofname--)
					{
						// Just iterate
					}
					int lastLetter = startofname + 1;
					string lastword = identifier.Substring(lastLetter, identifier.Length - startofname - 3);
					if (CommonData.IsKeywordPrefixWorthEvaluating(lastword))
					{
						for (; startofname >= 0 && (identifier[startofname] == '.' || identifier[startofname] == '-' || identifier[startofname] == '>'); startofname--)
						{
							// Iterate again
						}
						int parentOrigin = startofname + 1; // Find the name of the parent (owning/member accessor), if any
						string objectAccessor = identifier.Substring(parentOrigin, lastLetter - parentOrigin);
						if (objectAccessor == Licensing.Decode("Jw..") || objectAccessor == Licensing.Decode("Jjc."))
						{
							string valueExpression = identifier.Substring(0, parentOrigin); // The parent, which is the body to eval
							IDebugExpression2 parentExpression;
							if (this._watchState.debugExpressionContext.ParseText(valueExpression, enum_PARSEFLAGS.PARSE_EXPRESSION, 10U, out parentExpression, out error, out errorPosition) == 0)
							{
								IDebugProperty2 parentProperty = null;
								// The parent evaluation waits 500 ms, as every other one does, so a
								// stalled parent cannot freeze the editor.
								if (parentExpression.EvaluateSync(Rule.EvalFlags, 500U, null, out parentProperty) == 0)
								{
									var info = new DEBUG_PROPERTY_INFO[1];
									if (parentProperty.GetPropertyInfo(enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_TYPE | enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_VALUE,
																		10U,
																		250U,
																		null,
																		0U,
																		info) == 0
										&& info[0].bstrType != null && info[0].bstrType != ""
										&& info[0].bstrValue != null && info[0].bstrValue != Licensing.Decode("Z25lZQ..") && info[0].bstrValue != Licensing.Decode("R2htYWJnYA.."))
									{
										this.ConsiderRules(valueExpression, lastword, info, ref value, ref fullValue);
									}
								}
							}
						}
					}
					// Without a rule result the expression stays marked dirty, so it counts as
					// done and is not evaluated directly.
					if (value == null)
					{
						continue;
					}
				}

				string typeName = "";
				long typeFlags = 0;
				if (value == null)
				{
					IDebugExpression2 expression;
					if (this._watchState.debugExpressionContext.ParseText(identifier, enum_PARSEFLAGS.PARSE_EXPRESSION, 10U, out expression, out error, out errorPosition) != 0)
					{
						Logger.DbgPrint($"  ..'{identifier}' invalid expression");
						continue;
					}
					// The line number passed here is 0; the method as shown does not read it.
					value = this.ExtractTypeAndValue(identifier, expression, 0, ref typeName, ref fullValue, ref typeFlags);
				}

				// Changes are detected on fullValue, so a value whose short form is unchanged but
				// whose full text differs still triggers a redraw.
				if (fullValue != tag.fullValue)
				{
					this._watchState.ChangedWatchValues[identifier] = new ValuesAndType(value, fullValue, typeName);
					Logger.DbgPrint($"..{identifier} (Type: {typeName}, flags: {typeFlags.ToString(Licensing.Decode("cQ.."))}) = {value} (lines:{tag.lineNumbers.Count}; ms:{watch.ElapsedMilliseconds})");
				}
				else
				{
					Logger.DbgPrint($"  ..'{identifier}' = {value} (Same as before) (lines:{tag.lineNumbers.Count}; ms:{watch.ElapsedMilliseconds})");
				}
			}

			if (!exceededTimeLimit
				|| (!this._watchState.evaluatingKnownValues
					&& this._watchState.ChangedWatchValues.Count > 0
					&& (this._watchState.dirtyExpressions.Count == identifiersFound.Count
						|| this._watchState.timeCapReached.AddMilliseconds(500) < DateTime.Now)))
			{
				this._watchState.evaluatingKnownValues = false;
				this._watchState.timeCapReached = DateTime.Now;

				// Tool windows receive the batch before the tags are updated and the batch is
				// cleared.
				ToolWindowsManager.Instance.BroadcastFilePathVariableState(this._watchState.ChangedWatchValues);

				foreach (var changedValue in this._watchState.ChangedWatchValues)
				{
					Tag tag = identifiersFound[changedValue.Key];
					tag.value = changedValue.Value.value;
					tag.fullValue = changedValue.Value.fullValue;
					tag.type = changedValue.Value.type;
					tag.lastEvaluation = DateTime.Now;
					this._watchState.linesToRedraw.UnionWith(tag.lineNumbers);
				}
				this._watchState.ChangedWatchValues.Clear();

				var changed = this.TagsChanged;
				if (changed != null && this._watchState.linesToRedraw.Count > 0)
				{
					// Start repaint cycle for the changed lines in the buffer
					foreach (var lineToRedraw in this._watchState.linesToRedraw)
					{
						ITextSnapshot snapshot = this.buffer.CurrentSnapshot;
						ITextSnapshotLine snapshotLine = snapshot.GetLineFromLineNumber(lineToRedraw);
						int start = snapshotLine.Start.Position;
						int end = snapshotLine.End.Position;
						// Raising TagsChanged for the whole line makes the editor call GetTags
						// again for it.
						SnapshotSpan fakeSpanToForceRepaint = new SnapshotSpan(snapshot, start, end - start);
						Logger.DbgPrint("Redraw " + lineToRedraw);
						changed.Invoke(this, new SnapshotSpanEventArgs(fakeSpanToForceRepaint));
					}
					this._watchState.linesToRedraw.Clear();
				}
			}
		}

		private Rule.State ConsiderRules(string objectExpression, string accessor, DEBUG_PROPERTY_INFO[] info, ref string value, ref string fullValue)
		{
			// The final true and the object expression are passed to the rules as they stand;
			// value and fullValue are filled only when a rule applies.
			Rule.State ret = Rule.EvaluateValueByType(objectExpression, info[0].bstrType, accessor, this._watchState.debugExpressionContext, ref value, true, ref fullValue);

			if (ret == Rule.State.RuleFound)
			{
				// An empty rule result is replaced by a decoded placeholder, because GetTags and
				// the known-values pass ignore tags whose value is empty.
				if (value == "")
				{
					value = Licensing.Decode("Gxs.");
				}
				if (fullValue == "")
				{
					fullValue = Licensing.Decode("Gxs.");
				}
			}
			return ret;
		}

		///////////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// When we no longer need any tags, wipe them off
		/// </summary>
		///////////////////////////////////////////////////////////////////////////////
		public void RemoveAllTags()
		{
			if (Utils.VSIsNotInstalled)
			{
				return;
			}

			try
			{
				Logger.DbgPrint("RemoveAllTags() > ");
				this.StopSlowWatch();

				var hasEntries = this.identifiersFound.Count > 0;

				// -1 makes GetTags yield nothing until the next break sets a statement line.
				this.CurrentStmtLine = -1;
				this.identifiersFound.Clear();
				this._localsDictionary = null;
				this._localNameToLineMap = null;

				// Counted before clearing, so a full repaint is requested only when something
				// could have been shown.
				if (hasEntries)
				{
					var changed = TagsChanged;
					if (changed != null)
					{
						SnapshotSpan fakeSpanToForceRepaintAll = new SnapshotSpan(buffer.CurrentSnapshot, 0, buffer.CurrentSnapshot.Length);
						TagsChanged(this, new SnapshotSpanEventArgs(fakeSpanToForceRepaintAll));
					}
				}
				ToolWindowsManager.Instance.ClearVariableState();
				// When called from Timer_Tick the timer is already stopped; this covers direct
				// calls such as HardReset.
				this.StopHardwareTimer();
				Logger.DbgPrint("RemoveAllTags() < ");
			}
			catch (Exception e1)
			{
				Utils.DbgPrintException(e1);
			}
		}

		public void HardReset()
		{
			this.RemoveAllTags();
			// Forces a new CodeParser and a new scope search at the next break.
			this._languageNeedsReset = true;
		}

		/// <summary>
		/// Runs lazily as the editor enumerates; only lines inside the scope that the last break
		/// set produce tags.
		/// </summary>
		IEnumerable<ITagSpan<ValueTag>> ITagger<ValueTag>.GetTags(NormalizedSnapshotSpanCollection spans)
		{
			if (CurrentStmtLine == -1 || _currentCodeElementBodyStartLine == -1 || Utils.VSIsNotInstalled)
			{
				yield break;
			}

			Logger.DbgPrint("YIELD RETURN START]");
			var parser = new ExpressionColumnParser();
			
			foreach (SnapshotSpan curSpan in spans)
			{
				string spanText = null;
				var line = curSpan.Start.GetContainingLine();
				int lineNumber = line.LineNumber;
				Logger.DbgPrint($"YIELD RETURN line {lineNumber}");
				// Only evaluate inside the current scope
				if (lineNumber < _currentCodeElementBodyStartLine || lineNumber >= _currentCodeElementBodyEndLine)
				{
					continue;
				}

				var lineParser = new ExpressionColumnParserEx(line, this._classifier, this.buffer.ContentType.ToString());

				for (int i = 0; i < lineParser.snapshotSpansCount; i++)
				{
					TagSpan<ValueTag> tagSpan = null;
					bool failed = false;
					try
					{
						SnapshotPoint start, spanEnd;
						string identifier, className, nextToken, nextClassName;
						lineParser.GetInformationForSpan(i, out start, out spanEnd, out identifier, out className, out nextToken, out nextClassName);

						int actualIdentifierStartOffset = 0;
						int adjustmentOffset =  0;

						string expression = this.HandleMembersOnSameLine(
																						parser,
																						lineNumber,
																						identifier,
																						className,
																						nextToken,
																						nextClassName,
																						out actualIdentifierStartOffset,
																						out adjustmentOffset);
						if (expression != "")
						{
							if (actualIdentifierStartOffset != 0)
							{
								i -= actualIdentifierStartOffset;
								lineParser.GetInformationForSpan(i, out start, out spanEnd, out identifier, out className, out nextToken, out nextClassName);
							}
							if (adjustmentOffset != 0)
							{
								spanEnd = spanEnd.Subtract(adjustmentOffset);
							}

							// Example: "x   = 5" with the span ending after x and the next span at
							// "=" three columns later gives 3 trailing spaces.
							int trailingSpaces = 0;
							Tag tag;
							if (identifiersFound.TryGetValue(expression, out tag) && tag.value != "")
							{
								if (spanText == null)
								{
									spanText = curSpan.GetText();
								}
								if (i < lineParser.snapshotSpansCount - 1)
								{
									SnapshotPoint nextSpanStart = lineParser.GetSpanStart(i + 1);
									for (int j = (int)spanEnd; j < (int)nextSpanStart; j++)
									{
										if (spanText[j - (int)curSpan.Start] != ' ') break;
										trailingSpaces++;
									}
								}
							}
							else if (tag != null && expression.EndsWith(Licensing.Decode("ISI.")) && identifiersFound.TryGetValue(tag.identifier, out tag) && tag.value != "")
							{
								// Retrieve the value for the item that has a reference
								start = start.Subtract(expression.Length - Licensing.Decode("ISI.").Length);
								spanEnd = start.Add(tag.identifier.Length);
								expression = tag.identifier;
							}
							if (tag != null && tag.value != "")
							{
								string value = InlineWatcher.FormatValueNicely(tag.value, tag.type);
								// The tag covers one character at the expression's end, where the
								// value adornment is anchored.
								SnapshotSpan span = new SnapshotSpan(spanEnd, 1);
								var data = new ValueTagPayload(expression, value, tag.fullValue, tag.type, trailingSpaces, (int)start, (int)spanEnd);
								tagSpan = new TagSpan<ValueTag>(span, new ValueTag(data));
								// After the first render, an assignment's value is no longer
								// blanked on its own first line.
								tag.wasAssignment = tag.isAssignment; // We have rendered it
							}
						}
					}
					catch (Exception e)
					{
						Utils.DbgPrintException(e);
						failed = true;
					}
					if (failed)
					{
						// Any exception ends the whole enumeration, not just the current span.
						yield break;
					}
					if (tagSpan != null)
					{
						yield return tagSpan;
					}
				}
			}
			Logger.DbgPrint("YIELD RETURN DONE]");
		}

		/// <summary>
		/// Returns "" when evaluation or the property query fails or throws; otherwise it applies
		/// rules, dereferencing and a chain of text cleanups, and fills typeName, fullValue and the
		/// attribute flags.
		/// </summary>
		private string ExtractTypeAndValue(string identifier, IDebugExpression2 expression, int lineNumber, ref string typeName, ref string fullValue, ref long typeFlags)
		{
			fullValue = "";
			string value = "";
			bool ruleOverridden = false;

			try
			{
				IDebugProperty2 expressionResult = null;
				if (expression.EvaluateSync(Rule.EvalFlags, 500U, null, out expressionResult) != 0)
				{
					return "";
				}

				var info = new DEBUG_PROPERTY_INFO[1];
				if (expressionResult.GetPropertyInfo(enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_NAME
														| enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_TYPE
														| enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_VALUE
														| enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_ATTRIB
														| enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_VALUE_AUTOEXPAND,
						10U,
						250U,
						null,
						0U,
						info) != 0)
				{
					return "";
				}

				typeFlags = (long)info[0].dwAttrib;
				// A value counts as ordinary only if it has a type name and none of the
				// ExcludeTypes attributes.
				bool isotherTypeInfo = info[0].bstrType != null
										&& info[0].bstrType.Length > 0
										&& ((long)info[0].dwAttrib & (long)ExcludeTypes) == 0L;
				if (isotherTypeInfo)
				{
					typeName = Rule.InterpretCType(info[0].bstrType);
					if (Rule.HasNoValue(info) && new Regex(Licensing.Decode("VylxKSRVWw..")).Match(info[0].bstrValue.Replace(Licensing.Decode("WQ.."), "")).Success)
					{
						fullValue = value = Licensing.Decode("Z25lZQ..");
						isotherTypeInfo = false;
					}
				}

				if (isotherTypeInfo && value != Licensing.Decode("Z25lZQ..") && info[0].bstrValue != Licensing.Decode("Z25lZQ..") && info[0].bstrValue != Licensing.Decode("R2htYWJnYA.."))
				{
					// When a rule applies, ruleOverridden later skips the printable-character and
					// path cleanups, so rule output keeps those characters.
					isotherTypeInfo = this.ConsiderRules(identifier, "", info, ref value, ref fullValue) == Rule.State.RuleNotFound;
					ruleOverridden = !isotherTypeInfo;
				}

				isotherTypeInfo = isotherTypeInfo && info[0].bstrValue != null && info[0].bstrValue.Length > 0;
				if (isotherTypeInfo)
				{
					// If the pattern does not match, the raw value is used and dereferencing is
					// tried; if it matches and debugReferences is off, value stays "".
					Match match = InlineWatcher.primedReferencePattern.Match(info[0].bstrValue);
					if (!match.Success)
					{
						fullValue = value = info[0].bstrValue;
						typeName = Rule.InterpretCType(info[0].bstrType);

						// Get the value at the other end of that reference
						Rule.TryHumanReadableReferenceOrDeref(expressionResult, info, ref value, ref fullValue);
					}
					else if (match.Groups[1].Success && CommonData.debugReferences)
					{
						fullValue = info[0].bstrValue;
						value = match.Groups[1].Value.Trim();
						typeName = Rule.InterpretCType(info[0].bstrType);
					}
				}
			}
			catch (Exception)
			{
				// Nothing to see here, move along
			}

			var valueText = value.Replace(Licensing.Decode("GQ.."), "");
			var resolvedType = InlineWatcher.declTypePostfix.Replace(typeName.Replace(Licensing.Decode("GQ.."), ""), Licensing.Decode("HSo."));
			// A value that is only the type name between decoded delimiters says nothing and is
			// dropped.
			if (valueText == Licensing.Decode("dA..") + resolvedType + Licensing.Decode("dg.."))
			{
				value = "";
			}
			int identifierIndex = identifier.LastIndexOf('.');
			if (identifierIndex > 0)
			{
				var parentType = identifier.Substring(0, identifierIndex);
				var rightmostPart = identifier.Substring(identifierIndex + 1);
				// Example: identifier "a.b" evaluating to "b" with a type name ending in "a" is
				// dropped as an echo of the member name.
				if (value == rightmostPart && typeName.EndsWith(parentType))
				{
					value = "";
				}
			}

			value = InlineWatcher.addressPointerRemover.Replace(value, "");
			if (!ruleOverridden) value = InlineWatcher.nonPrintableChars.Replace(value, "");
			value = InlineWatcher.stripConstants.Replace(value, "");
			if (!ruleOverridden) value = InlineWatcher.privateDevicePathRemover.Replace(value, Licensing.Decode("KXEdKg.."));

			var foregroundCheck = Licensing.Decode("IVd1GiIhVFomczomUykmMlhWJDMzIjg.") + Regex.Escape(identifier) + Licensing.Decode("VSE.");
			// Any value matching a decoded pattern built around the escaped identifier is dropped
			// entirely.
			if (new Regex(foregroundCheck).Match(value).Success) value = "";

			value = new Regex(Licensing.Decode("Vw..") + Regex.Escape(identifier) + Licensing.Decode("GThVISFVXSQiVSId")).Replace(value, Licensing.Decode("HSo."));

			int quoteIndex = value.IndexOf('"');
			int braceIndex = value.IndexOf('{');
			if (braceIndex >= 0)
			{
				if (quoteIndex == -1 || quoteIndex > braceIndex)
				{
					// Replaces only the first match, and only when a brace comes before any quote,
					// so braces inside string text are left alone.
					value = InlineWatcher.replyRemover1.Replace(value, Licensing.Decode("dB0qdg.."), 1);
				}
			}
			value = value.Replace(Licensing.Decode("Ag.."), Licensing.Decode("VW0."));
			value = value.Replace(Licensing.Decode("Bg.."), "").Replace(Licensing.Decode("Aw.."), Licensing.Decode("VWc."));

			return value;
		}

		internal static string FormatValueNicely(string value, string type)
		{
			// Trailing zeros are trimmed only when the decimal separator is present, the value
			// ends with a decoded suffix and nothing precedes the matched group; one character is
			// added back if the separator would end the value.
			value = Rule.TypeToCastOperator(value, type, CommonData.debugHexadecimalExponentials, CommonData.automatic);
			var nonNumericMatch = Rule.nonNumericExponentMatcher.Match(value);
			bool hasLeadingNonDisplayCommonData = nonNumericMatch.Success && nonNumericMatch.Groups.Count >= 2 && nonNumericMatch.Groups[1].Index > 0;
			if (nonNumericMatch.Success && !hasLeadingNonDisplayCommonData
				&& value.EndsWith(Licensing.Decode("KQ..")) && value.IndexOf(InlineWatcher.numberFormat.NumberDecimalSeparator) != -1)
			{
				value = value.TrimEnd(new char[] { '0' });
				if (value.EndsWith(InlineWatcher.numberFormat.NumberDecimalSeparator))
				{
					value += Licensing.Decode("KQ..");
				}
			}

			if (value.Length <= CommonData.maxDisplayUXLength)
			{
				return value;
			}

			if (nonNumericMatch.Success)
			{
				if (hasLeadingNonDisplayCommonData)
				{
					var digitsIndex = nonNumericMatch.Groups[1].Index;
					var digitsLength = value.Length - digitsIndex;
					// Keeps the whole part from the matched group onward and cuts the prefix so
					// that prefix, decoded ellipsis and that part fit the limit.
					var part1 = value.Substring(0, CommonData.maxDisplayUXLength - digitsLength - 2);
					var part2 = value.Substring(digitsIndex);
					return part1 + Licensing.Decode("Jycn") + part2;
				}
				return value.Substring(0, CommonData.maxDisplayUXLength) + Licensing.Decode("Jycn");
			}

			// Remove any type elements to permit the data to fit in the available space
			var integerMatch = InlineWatcher.integerFormattingMatcher.Match(value);
			// Values still too long are reduced to the matched group between decoded delimiters
			// before any cut is made.
			if (integerMatch.Success)
				value = Licensing.Decode("dA..") + integerMatch.Groups[1].Value + Licensing.Decode("dg..");

			// Example: with a limit of 20, a 30-character value keeps its first 9 characters, the
			// ellipsis, and the last 9 characters from index 21.
			if (value.Length <= CommonData.maxDisplayUXLength) return value;

			// Split the remaining space in equal proportions, left and right of the ellipsis
			return value.Substring(0, CommonData.maxDisplayUXLength / 2 - 1) + Licensing.Decode("Jycn") + value.Substring(value.Length - CommonData.maxDisplayUXLength / 2 + 1);
		}

		/// <summary>
		/// Stops only the hardware timer; the debounce timer and event subscriptions are handled
		/// elsewhere.
		/// </summary>
		public void Dispose() => this.StopHardwareTimer();

		public event EventHandler<SnapshotSpanEventArgs> TagsChanged;

		private class ItemInfo : IComparable
		{
			public int _end;
			public string value;

			/// <summary>
			/// Orders the entries by ascending end offset, so the insertions in
			/// ListAndBroadCastAllWatchValues proceed from the start of the text.
			/// </summary>
			public int CompareTo(object obj) => this._end - ((ItemInfo)obj)._end;
		}

		// The debugger expressions being evaluated asynchronously after a break
		private class WatchExprState
		{
			public IDebugExpressionContext2 debugExpressionContext;
			/// <summary>
			/// Pending results that have not been applied to tags yet; cleared at each flush.
			/// </summary>
			public Dictionary<string, ValuesAndType> ChangedWatchValues = new Dictionary<string, ValuesAndType>();
			public HashSet<int> linesToRedraw = new HashSet<int>();
			/// <summary>
			/// Every identifier attempted in this fetch, including skipped and failed ones;
			/// compared with identifiersFound.Count to detect completion.
			/// </summary>
			public HashSet<string> dirtyExpressions = new HashSet<string>();
			/// <summary>
			/// True during the first pass over tags that already have values; set to false at the
			/// first flush.
			/// </summary>
			public bool evaluatingKnownValues = true;
			/// <summary>
			/// Time of the last flush, used for the 500 ms pacing of later flushes.
			/// </summary>
			public DateTime timeCapReached = DateTime.Now;

			public WatchExprState(IDebugExpressionContext2 context) => debugExpressionContext = context;
		}
	}
}
