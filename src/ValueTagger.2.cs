using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Adornments;
using Microsoft.VisualStudio.Text.Editor;
using Microsoft.VisualStudio.Text.Tagging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Threading;
using Microsoft.VisualStudio.Debugger.Interop;
using Microsoft.VisualStudio.Text.Classification;
using System.Globalization;

namespace IxreLix
{
    /// <summary>
    /// This tagger shows the debugger's values of expressions inline in a code view.
    /// </summary>
    class ValueTagger : ITagger<ValueTag>, IExpressionsHandler, IDisposable
    {
        private IClassifier classifier;                      // The syntax highlighting classifier which can split code into tokens
        private ITextBuffer buffer;                          // The buffer (document) containing the code
        private ITextView view;                              // The view of the document
        private DTE2 dte;                                    // DTE instance for accessing devenv in general
        private string fileName;                             // The name of the file backing the view
        private bool isStale;                                // True if the shown values are stale (debugger not in break mode)
        private Dictionary<string, LocalVariable> shadowedLocals;    // Dictionary of varname->vardata for local variables
        private Dictionary<string, int> identifierFirstLines; // Dictionary of identifiername->first line number found
        private CodeScopeMap parseState;                     // State related to the current file
        private bool textChanged;                            // True if the text in the buffer has possibly changed since our last parse of it
        private System.Windows.Forms.Timer refreshTimer;     // The timer after which we mark the values stale or remove them
        private ComputeState computeState;                   // Active state for evaluating the expressions
        private int reentrancyCount;                         // Reentrancy counter for ProcessComputation
        private System.Windows.Forms.Timer pipeTimer;        // The timer after which the tagged code is written to the QA pipe
        private const enum_DBG_ATTRIB_FLAGS ExcludeTypes =
            enum_DBG_ATTRIB_FLAGS.DBG_ATTRIB_VALUE_ERROR |
            enum_DBG_ATTRIB_FLAGS.DBG_ATTRIB_METHOD |
            enum_DBG_ATTRIB_FLAGS.DBG_ATTRIB_CLASS |
            enum_DBG_ATTRIB_FLAGS.DBG_ATTRIB_BASECLASS |
            enum_DBG_ATTRIB_FLAGS.DBG_ATTRIB_INTERFACE |
            enum_DBG_ATTRIB_FLAGS.DBG_ATTRIB_INNERCLASS |
            enum_DBG_ATTRIB_FLAGS.DBG_ATTRIB_MOSTDERIVEDCLASS;

        public event EventHandler<SnapshotSpanEventArgs> TagsChanged;

        internal TimeSpan StaleValuePeriodSeconds =          // How long a freshly fetched value counts as recent
            TimeSpan.FromSeconds(0.4);
        private int currentLine = -1;                        // The line currently executed on, -1 if debugger not in break mode
        private int currentColumn = -1;                      // The column currently executed on
        private int firstLine = -1;                          // The first line processed, -1 if not yet known
        private int lastLine = -1;                           // Last + 1 line processed, -1 if not yet known
        private string functionName = "";                    // Full name of the function the processed expressions are in
        private Dictionary<string, InlineWatchItem> expressions =     // Dictionary of all expressions mapped to what we know about their value
            new Dictionary<string, InlineWatchItem>();
        private DateTime startTime = DateTime.Now;           // When we started looking for expressions in this file
        private bool keepRetrying = true;                    // True while no expressions have been found and we're still retrying

        private static Regex lineFlagRegex =
            new Regex(Licensing.Decode("V1V sJF9o a1VsI1Uh"));
        public static EmptyComponent SharedState = new EmptyComponent();
        private static int lastSentLine = -1;               // The line whose tagged code was last written to the QA pipe
        private static Regex stringValueRegex =
            new Regex(Licensing.Decode("ISlxVCk mMlo mX1lWJF VsIyI4VXQhODMnIzYnIz Z1 VSdVJ1UnVXYi"));
        /// <summary>
        /// Passing false for useUserOverride keeps user settings from changing the decimal
        /// separator used when formatting values.
        /// </summary>
        private static NumberFormatInfo numberFormat =
            new CultureInfo(Licensing.Decode("Xmcm Tkw."), false).NumberFormat;
        private static Regex collectionValueRegex =
            new Regex(Licensing.Decode("V1 V0V WwjVFomc1hWVFo mc y k mMl hWI1VsIzZV bCMhVFc2 V iR 1G 1RXG1Yj GyJVbCNVdlVsIx0."), RegexOptions.IgnoreCase);
        private static Regex typeNameRegex =
            new Regex(Licensing.Decode("V1R aJnM6JlNWVFomc zomUy kmM lhVJ1Yk VF om cz o mUykmM lhWVXQhJyMiVXYd"));
        private static Regex valueNoiseRegex =
            new Regex(Licensing.Decode("Vy lxVCk mM lomX1lW dDEld lVs JH RU VxpWJBpUV3ZWJHY."));
        private static Regex valuePrefixRegex =
            new Regex(Licensing.Decode("VylxVCkmMl om X1lWdDEldlVsJA.."));
        private static Regex valueSuffixRegex =
            new Regex(Licensing.Decode("KXFUK SYyWiZf WVZ0 MSV2GSE4 Nn R1G3VFGyI."));
        private static Regex braceContentRegex =
            new Regex(Licensing.Decode("VVsp cSE4 M yl0L X ZZOCIkIVRaJl8pJjJWJCI."));
        private static Regex leadingBraceRegex =
            new Regex(Licensing.Decode("dBkhVFd 2 ViQiGXY."));

        private class TagPosition : IComparable               // Helper class to sort tags by position
        {
            public int position;
            public string value;

            public int CompareTo(object obj)
            {
                // Positions are non-negative buffer offsets, so the subtraction cannot overflow
                // and its sign gives the order.
                return this.position - ((TagPosition)obj).position;
            }
        }

        /// <summary>
        /// results hold values not yet published, dirtyLines the lines whose tags must be redrawn,
        /// and processed the expressions already handled in this computation.
        /// </summary>
        private class ComputeState                            // State of an evaluation of the expressions
        {
            public IDebugExpressionContext2 context;
            public Dictionary<string, Operation> results = new Dictionary<string, Operation>();
            public HashSet<int> dirtyLines = new HashSet<int>();
            public HashSet<string> processed = new HashSet<string>();
            public bool firstPass = true;
            public DateTime lastPublished = DateTime.Now;

            public ComputeState(IDebugExpressionContext2 context)
            {
                this.context = context;
            }
        }

        /// <summary>
        /// Tagger constructor. Also registers us with the package so that we're told about the debugger state.
        /// </summary>
        /// <param name="classifier">The classifier used to syntax-color code. We need it to detect what 'variables' are in the code.</param>
        /// <param name="textView">The view of the code (document) we're analyzing and drawing tags for.</param>
        /// <param name="buffer">The buffer (document) we're analyzing and drawing tags for.</param>
        internal ValueTagger(IClassifier classifier, ITextView textView, ITextBuffer buffer)
        {
            this.classifier = classifier;
            this.buffer = buffer;
            this.view = textView;

            if (ErrorReportForm.IsDisabled)
                return;

            try
            {
                DebugLog.Log(Licensing.Decode("PGhnbG1 rblxt Ym d gGU9aZW5e TVpgYF5rJycn"));
                // Install an event handler that fires when the text in the buffer changes
                this.buffer.Changed += this.OnBufferChanged;

                // Lookup the filename corresponding to the buffer
                ITextDocument document =
                    buffer.Properties.GetProperty(typeof(ITextDocument))
                    as ITextDocument;
                this.fileName = document.FilePath;

                DebugLog.Log(String.Format(Licensing.Decode("G R lfaGsZ d Cl2Jycn"), fileName));
                dte = IxreLixPackage.Instance.GetServiceObject(typeof(SDTE)) as DTE2;

                // Install the handler for when the view is closed
                this.view.Closed += new EventHandler(OnViewClosed);

                pipeTimer = new System.Windows.Forms.Timer();

                // The pipe timer is one-shot: it is enabled when a computation completes and
                // disables itself on its tick.
                pipeTimer.Interval = 40;
                pipeTimer.Tick += new EventHandler(OnPipeTimerTick);
                pipeTimer.Enabled = false;

                // Register ourselves with the package central tracker object
                IxreLixPackage.Instance.ForceNewExpressionHandler(fileName, this);

                // Attempt to kick off the debugger expression parsing
                IxreLixPackage.Instance.ConnectToPipe(100);
                DebugLog.Log(Licensing.Decode("T1plbl5NWmBgXmsZXG hnbG1 rblxtYmhnGV 1 oZ14nJyc."));
            }
            catch (Exception ex)
            {
                ErrorReportForm.ReportError(ex);
            }
        }

        /// <summary>
        /// Because the text is changing, the file has to be parsed again.
        /// Setting textChanged to true here makes that so.
        /// </summary>
        private void OnBufferChanged(object sender, TextContentChangedEventArgs e)
        {
            if (ErrorReportForm.IsDisabled)
                return;

            try
            {
                DebugLog.Log(String.Format(Licensing.Decode("WF tuX19ea1g8Y VpnY F5dGV 9oaxl0K XYnJyc."), fileName));
                textChanged = true;
                DebugLog.Log(String.Format(Licensing.Decode("WFt uX19ea1g 8Y VpnYF5d G V9oaxl0KX YZX2JnYmxhXl0n"), fileName));
            }
            catch (Exception ex)
            {
                ErrorReportForm.ReportError(ex);
            }
        }

        /// <summary>
        /// Called if and when the code view is closed, to remove this tagging class from the
        /// files we track
        /// </summary>
        private void OnViewClosed(object sender, EventArgs e)
        {
            if (ErrorReportForm.IsDisabled)
                return;

            try
            {
                DebugLog.Log(String.Format(Licensing.Decode("WG1ec W 1PYl5wWDxlaGxeXRlfaG s Z dCl2Jycn"), fileName));
                IxreLixPackage.Instance.UnForceExpressionHandler(fileName);
                this.buffer.Changed -= this.OnBufferChanged;
                DebugLog.Log(String.Format(Licensing.Decode("W G1ecW1PYl5wWDxlaG xeXRlfaGsZdCl2GV 9 iZ2JsYV5dJw.."), fileName));
            }
            catch (Exception ex)
            {
                ErrorReportForm.ReportError(ex);
            }
        }

        // If the value of the given expression was fetched only recently, return how long it
        // still counts as recent. Otherwise return null.
        public TimeSpan? StaleValuePeriod(string identifier)
        {
            InlineWatchItem state;
            // Example: a value fetched 0.1 s ago with a 0.4 s window returns 0.3 s. From 0.4 s on
            // this returns null, as it does for an unknown expression.
            if (expressions.TryGetValue(identifier, out state) && DateTime.Now - state.LastEvaluated < StaleValuePeriodSeconds)
            {
                return state.LastEvaluated + StaleValuePeriodSeconds - DateTime.Now;
            }

            return null;
        }

        /// <summary>
        /// Is this a code file we specifically want local variable handling for?
        /// </summary>
        public bool WantsLocals()
        {
            return this.buffer.ContentType.ToString() == Licensing.Decode("PCg8JCQ.");
        }

        /// <summary>
        /// Called whenever the current IP or call stack has changed.
        /// This is our major callback for analyzing the current state of the debugger and what it
        /// thinks the code is that it is debugging.
        /// </summary>
        /// <param name="statementLineNumber">Current line of execution.</param>
        /// <param name="statementColumn">Current column the IP is on.</param>
        /// <param name="expressionContext">Debugger API specifics.</param>
        /// <param name="localVariables">List of local variables.</param>
        public void OnExpressionsDirty(uint statementLineNumber, uint statementColumn, IDebugExpressionContext2 expressionContext, LocalVariable[] localVariables)
        {
            if (ErrorReportForm.IsDisabled)
                return;

            try
            {
                DebugLog.Log(String.Format(Licensing.Decode("SGc ,cWlrX m xsYmhnbD1ia21 yMxl0 KXYzd Cp2M3QrdicnJw.."), fileName, statementLineNumber, statementColumn));

                // We've hit a breakpoint --> make sure that if we have a refresh timer pending, it gets stopped now
                StopRefreshTimer();
                SetValuesStale(false);
                // Dropping the old state means a still-queued ProcessComputation call finds either
                // null or the new state made by StartComputation, never the previous break's
                // results.
                CancelComputation();

                bool parseStateIsNew = false;
                // The buffer is re-parsed only after an edit or HardReset; otherwise the previous
                // parse state is reused.
                if (parseState == null || textChanged)
                {
                    parseState = new CodeScopeMap(this.buffer.ContentType.ToString(), buffer.CurrentSnapshot.GetText(), this.fileName);
                    textChanged = false;
                    parseStateIsNew = true;
                }

                currentLine = (int)statementLineNumber;         // Track the line currently executed on
                currentColumn = (int)statementColumn;           // Track the column currently executed on

                // Don't bother re-processing the range if the line is still inside the one we processed
                if (!parseStateIsNew && firstLine <= currentLine && currentLine <= lastLine)
                {
                    DebugLog.Log(String.Format(Licensing.Decode("TFxoaV4Z X2 hr GXQpdhlrX mZa Ymds GW1h Xhl sWmZ eGV9 oaxl lYmdeGXQqdj M ZdCt2GW1oGXQsdg.."), new object[] { this.fileName, this.currentLine, this.firstLine, this.lastLine }));
                }
                else
                {
                    firstLine = -1;
                    lastLine = -1;
                    functionName = "";
                }

                ExpressionParser parser;
                Dictionary<string, PinnedPopup> pinnedPopups;

                // Skip asking DTE for the function if that has been slow repeatedly
                if (firstLine == -1 && Settings.PendingPinnedPopups >= 2)
                {
                    DebugLog.Log(String.Format(Licensing.Decode("QmB naGt i Z2AZPGhdXj1IRhlfa G sZdCl2GV1 u X hl taBl e cVxebG xib14ZZVpgbCc."), this.fileName));
                }
                else if (firstLine == -1)
                {
                    DebugLog.Log(String.Format(Licensing.Decode("RWhoZ GJnY BluaR k8a F1ePUh GGV9oaxl0KXYnJyc."), this.fileName));
                    Stopwatch sw2 = Stopwatch.StartNew();
                    try
                    {
                        CodeElement codeElement =
                            null;

                        Window window =
                            dte.ItemOperations.OpenFile(this.fileName, Licensing.Decode("dD A vLio6MCk sJi kvPi4mKio9KiYxPj s9JikpO ik8Mik-Ky8,OnY."));

                        if (window != null)
                        {
                            FileCodeModel fileCodeModel =
                                window.Document.ProjectItem.FileCodeModel;

                            TextSelection selection =
                                (TextSelection)window.Document.Selection;

                            EditPoint point =
                                selection.ActivePoint.CreateEditPoint();

                            for (int i = 0; codeElement == null && i <= 1; i++)
                            {
                                // statementLineNumber is 0-based while MoveToLineAndOffset is
                                // 1-based, hence the + 1. The second try looks one line further
                                // down. Only the first attempt swallows its exception; one thrown
                                // by the second reaches the outer catch.
                                point.MoveToLineAndOffset((int)statementLineNumber + i + 1, 1);

                                if (i == 0)
                                {
                                    try
                                    {
                                        codeElement = fileCodeModel.CodeElementFromPoint(point, vsCMElement.vsCMElementFunction);
                                    }
                                    catch (Exception)
                                    { }
                                }
                                else
                                {
                                    codeElement = fileCodeModel.CodeElementFromPoint(point, vsCMElement.vsCMElementFunction);
                                }
                            }
                        }
                        else
                        {
                            DebugLog.Log(String.Format(Licensing.Decode("Q m 1eZk h pXmtabW J o Z2w nSGleZz9iZV4ZX1piZW5 rXhlfaGsZdCl2"), this.fileName));
                        }

                        if (codeElement == null)
                        {
                            if (window != null)
                                DebugLog.Log(String.Format(Licensing.Decode("P GhdXj1I RhllaGh kbmkZX 1 piZ W 5rXhlfaGsZdCl2"), fileName));
                        }
                        else if (codeElement.Kind != vsCMElement.vsCMElementFunction)
                        {
                            DebugLog.Log(String.Format(Licensing.Decode("P G hdXj 1I Rhl mYmxmWm1cY RlfaGs Z dCl2M xl0KnYZbW gZdC t2GSFkYmddGXQsdiI."), new object[] { fileName, codeElement.GetStartPoint(vsCMPart.vsCMPartWholeWithAttributes).Line - 1, codeElement.GetEndPoint(vsCMPart.vsCMPartWholeWithAttributes).Line, codeElement.Kind.ToString() }));
                        }
                        else
                        {
                            firstLine = codeElement.GetStartPoint(vsCMPart.vsCMPartWholeWithAttributes).Line - 1;
                            lastLine = codeElement.GetEndPoint(vsCMPart.vsCMPartWholeWithAttributes).Line;
                            functionName = codeElement.FullName;

                            DebugLog.Log(String.Format(Licensing.Decode("PGhd Xj1 IRh llaGhkbm kZbG5cXF5sbBlf aGsZdCl2M x l0Kn YZbWgZdCt2GSF kY mddGXQsdjMZdC12NBl0LnYi"), new object[] { fileName, firstLine, lastLine, codeElement.Kind.ToString(), codeElement.Name, codeElement.FullName }));
                            // Clamping keeps lastLine a valid line number for
                            // GetLineFromLineNumber.
                            lastLine = Math.Min(lastLine, buffer.CurrentSnapshot.LineCount - 1);
                        }
                    }
                    catch (Exception ex)
                    {
                        DebugLog.Log(String.Format(Licensing.Decode("P Gh d X j1IRhl laGhkb mkZ XnFcXmlt YmhnGV9oaxl0 KXYzGXQqdg.."), this.fileName, ex.ToString()));
                    }

                    sw2.Stop();
                    long elapsedMilliseconds =
                        sw2.ElapsedTicks * 1000 / Stopwatch.Frequency;

                    DebugLog.Log(String.Format(Licensing.Decode("PG hdXj1IRhllaGhkbmkZ X2hrG X QpdhltaGhk GXQqdmZsAw.."), fileName, elapsedMilliseconds));
                    // Pushing startTime forward by the time spent here keeps a slow lookup from
                    // using up the 20-second retry window.
                    startTime = startTime.AddMilliseconds(elapsedMilliseconds);
                    // Each lookup over 10 s counts toward Settings.PendingPinnedPopups. From two
                    // such lookups on, the DTE lookup above is skipped for every tagger.
                    if (elapsedMilliseconds > 10000)
                        Settings.PendingPinnedPopups++;
                }

                if (firstLine == -1)
                {
                    int numLines = buffer.CurrentSnapshot.LineCount;
                    // The parse state is asked with a 1-based line, and its results are converted
                    // to 0-based. An End of -1 means up to the end of the buffer: with 300 lines,
                    // lastLine becomes 299. A Start of 0 leaves firstLine at -1, so the fallback
                    // window below is used.
                    LineRange lines = parseState.GetTopLevelClassDef((int)statementLineNumber + 1, numLines);
                    firstLine = lines.Start - 1;
                    lastLine = (lines.End == -1 ? numLines : lines.End) - 1;
                    DebugLog.Log(String.Format(Licensing.Decode("SVprb F5rGV9oaxl 0KXYZZWJn Xh l0KnYZ bFpybD MZdCt2G W1oGXQsdg.."), new object[] { fileName, statementLineNumber, firstLine, lastLine }));
                }
                if (firstLine == -1)
                {
                    firstLine = Math.Max(0, currentLine - 40);
                    lastLine = Math.Min(currentLine + 40, buffer.CurrentSnapshot.LineCount - 1);
                    DebugLog.Log(String.Format(Licensing.Decode("P1plZV taXG QZ X 2hrGXQpdhll YmdeGXQq djMZ dC t2GW1oGXQsdg.."),
                        new object[] { fileName, currentLine, firstLine, lastLine }));
                }

                InlineWatchService.Instance.SetCurrentMethod(fileName, functionName);

                // Cache all local variables
                if (shadowedLocals == null || parseStateIsNew)
                {
                    shadowedLocals = new Dictionary<string, LocalVariable>();
                    foreach (LocalVariable localVar in localVariables)
                    {
                        shadowedLocals[localVar.Expression] = localVar;
                    }
                }

                parser = new ExpressionParser();

                // The function is scanned only while no expressions are known. RemoveAllTags
                // empties the dictionary, so the next break after the tags are removed scans
                // again. While tags are still shown, only newly reported locals are merged in
                // below.
                if (this.expressions.Count == 0)
                {
                    int numIdentifiersFound =
                        0;

                    this.identifierFirstLines =
                        new Dictionary<string, int>();

                    for (int lineNumber = this.firstLine;
                         lineNumber < this.lastLine;
                         lineNumber++)
                    {
                        ITextSnapshotLine line =
                            this.buffer.CurrentSnapshot.GetLineFromLineNumber(lineNumber);

                        ScopeParser tokens =
                            new ScopeParser(line, this.classifier, this.buffer.ContentType.ToString());

                        for (int i = 0;
                             i < tokens.Count;
                             i++)
                        {
                            SnapshotPoint codeStart;
                            SnapshotPoint codeEnd;
                            string codeText;
                            string tokenClass;
                            string nextToken;
                            string nextClass;

                            tokens.GetTokenParseInfo(i, out codeStart, out codeEnd, out codeText, out tokenClass, out nextToken, out nextClass);

                            // Records the first line on which each name appears in this position. A
                            // FirstLine of 0 counts as not yet set, so only the first such line is
                            // stored on a local.
                            if (nextToken != null && nextClass == Licensing.Decode("Yl1eZ21iX2Jeaw..") && !codeText.EndsWith(Licensing.Decode("Jw..")) && !codeText.EndsWith(Licensing.Decode("Jjc.")))
                            {
                                if (!this.identifierFirstLines.ContainsKey(nextToken))
                                {
                                    this.identifierFirstLines[nextToken] = lineNumber;
                                }

                                LocalVariable localVar;
                                if (this.shadowedLocals.TryGetValue(nextToken, out localVar) && localVar.FirstLine == 0)
                                    localVar.FirstLine = lineNumber;
                            }

                            int backtrackCount = 0;
                            int overhangCount = 0;
                            string ident = this.GetIdentifier(parser, lineNumber, codeText, tokenClass, nextToken, nextClass, out backtrackCount, out overhangCount);
                            if (ident != "")
                            {
                                if (backtrackCount != 0)             // Restart the loop at the earlier token
                                {
                                    i -= backtrackCount;
                                    tokens.GetTokenParseInfo(i, out codeStart, out codeEnd, out codeText, out tokenClass, out nextToken, out nextClass);
                                }

                                InlineWatchItem expressionState;
                                expressionState = GetOrAddExpression(ident, line, lineNumber, ref numIdentifiersFound);
                                // SpanLineNumbers holds every line the expression appears on. These
                                // lines are marked dirty when its value is published.
                                expressionState.SpanLineNumbers.Add(lineNumber);
                                DebugLog.Log(String.Format(Licensing.Decode("P 2huZ 10ZdCl2G WhnGWViZ14Zd Cp2Aw.."), ident, lineNumber));

                                // Also add the expression the found one is based on
                                if (ident.EndsWith(Licensing.Decode("ISI.")))
                                {
                                    InlineWatchItem baseState = GetOrAddExpression(expressionState.MainIdentifier, line, lineNumber, ref numIdentifiersFound);
                                    baseState.SpanLineNumbers.Add(lineNumber);
                                    DebugLog.Log(String.Format(Licensing.Decode("P2 huZ 10ZdCl2GSF bWmxeQ l1eZ 21i X 2JeayI ZaG c ZZWJnXhl0KnYD"), expressionState.MainIdentifier, lineNumber));
                                }
                            }
                        }
                    }

                    DebugLog.Log(String.Format(Licensing.Decode("P 2huZ 10Zd Cl2G V5xaW tebG xiaGchbCIZW1 5t cF5eZxl lYmdeG XQqdhl aZ10ZZWJnXhl0K3YD"), numIdentifiersFound, firstLine, lastLine));

                    // Keep retrying for a while if nothing was found yet
                    keepRetrying &= numIdentifiersFound == 0 && startTime.AddSeconds(20) > DateTime.Now;
                    if (keepRetrying)
                    {
                        IxreLixPackage.Instance.ConnectToPipe(250);
                    }
                }
                else
                {
                    // Locals the debugger reports later get the first line recorded during the
                    // scan. A local with Modified set that is already an expression also has that
                    // line added, and its start line lowered to it.
                    foreach (LocalVariable localVar in localVariables)
                    {
                        int lineNumber;
                        if (!shadowedLocals.ContainsKey(localVar.Expression) &&
                            identifierFirstLines.TryGetValue(localVar.Expression, out lineNumber))
                        {
                            localVar.FirstLine = lineNumber;
                            shadowedLocals[localVar.Expression] = localVar;

                            InlineWatchItem expressionState;
                            if (localVar.Modified && expressions.TryGetValue(localVar.Expression, out expressionState))
                            {
                                expressionState.SpanLineNumbers.Add(lineNumber);
                                expressionState.FirstLineUsed = Math.Min(expressionState.FirstLineUsed, lineNumber);
                            }
                        }
                    }
                }

                if (Settings.PinnedPopups.TryGetValue(ObjectEvaluator.PinScope(this.fileName, functionName), out pinnedPopups))
                {
                    foreach (KeyValuePair<string, PinnedPopup> k in pinnedPopups)
                    {
                        string identifierName = k.Value.identifier;
                        InlineWatchItem expressionState;
                        // User-entered pinned expressions that do not occur in the code are
                        // anchored to firstLine, so they are still evaluated.
                        if (k.Value.isUserEntered && !this.expressions.TryGetValue(identifierName, out expressionState))
                        {
                            expressionState = new InlineWatchItem(identifierName);
                            expressionState.SpanLineNumbers = new HashSet<int>();
                            expressionState.SpanLineNumbers.Add(firstLine);
                            expressionState.FirstLineUsed = firstLine;
                            this.expressions[identifierName] = expressionState;
                            DebugLog.Log(String.Format(Licensing.Decode("Ol1 dXl0Zbmxea yZe Z21 ea1 5dGWJ d Xmdt Yl 9 iXms ZdCl2GV 9oaxllYmdeGXQqdgM."), identifierName, firstLine));
                        }
                    }
                }

                // Start evaluating the expressions
                StartComputation(expressionContext);

                DebugLog.Log(Licensing.Decode("SGc ,cWlrXm xs YmhnbD1ia21yG V9iZ2JsY V5dJw.."));
            }

            catch (Exception ex)
            {
                ErrorReportForm.ReportError(ex);
            }
        }

        /// <summary>
        /// Returns the existing entry if there is one; numIdentifiersFound counts only entries
        /// created here.
        /// </summary>
        private InlineWatchItem GetOrAddExpression(string expression, ITextSnapshotLine line, int lineNumber, ref int numIdentifiersFound)
        {
            InlineWatchItem expressionState;
            if (!expressions.TryGetValue(expression, out expressionState))
            {
                expressionState = new InlineWatchItem(expression);
                expressionState.SpanLineNumbers = new HashSet<int>();

                // A derived expression starts where its base does, or at firstLine when the base
                // is not known yet. A plain one starts on its own line and takes LocalFound from a
                // regex match on that line's text.
                if (expressionState.MainIdentifier != expression)
                {
                    InlineWatchItem baseState;
                    if (expressions.TryGetValue(expressionState.MainIdentifier, out baseState))
                        expressionState.FirstLineUsed = baseState.FirstLineUsed;
                    else
                        expressionState.FirstLineUsed = firstLine;
                }
                else
                {
                    expressionState.FirstLineUsed = lineNumber;
                    expressionState.LocalFound = lineFlagRegex.Match(line.Extent.GetText()).Success;
                }

                this.expressions[expression] = expressionState;

                numIdentifiersFound = numIdentifiersFound + 1;
            }

            return expressionState;
        }

        public bool AreValuesStale()
        {
            return this.isStale;
        }

        /// <summary>
        /// Stores the stale flag and pushes it to every ValueAdornment on the layer and to
        /// InlineWatchService.Instance. Each new break calls this with false.
        /// </summary>
        public void SetValuesStale(bool isStale)
        {
            this.isStale = isStale;

            // Find the adornment layer we put our tags under
            IWpfTextView wpfView =
                this.view as IWpfTextView;

            if (wpfView != null)
            {
                IAdornmentLayer adornmentLayer =
                    wpfView.GetAdornmentLayer(Licensing.Decode("P mdta2JaZ 0JnZWJ nXlBabVxh Ol1 oa2dmXmdtRVpyXms."));

                if (adornmentLayer != null)
                {
                    foreach (IAdornmentLayerElement element in
                        adornmentLayer.Elements)
                    {
                        ValueAdornment adornment =
                            element.Adornment as ValueAdornment;

                        if (adornment != null)
                            adornment.SetValuesStale(isStale);
                    }
                }
            }

            InlineWatchService.Instance.SetValuesStale(isStale);
        }

        void OnPipeTimerTick(object sender, EventArgs e)
        {
            if (ErrorReportForm.IsDisabled)
                return;

            try
            {
                this.pipeTimer.Enabled = false;
                this.WriteValuesToQAPipe();
            }
            catch (Exception ex)
            {
                ErrorReportForm.ReportError(ex);
            }
        }

        /// <summary>
        /// Builds a copy of the buffer text with each shown value inserted, between two markers, at
        /// the end position of its tag. It then writes that copy to the QA pipe, at most once per
        /// current line.
        /// </summary>
        public void WriteValuesToQAPipe()
        {
            List<TagPosition> tags =
                new List<TagPosition>();

            IWpfTextView wpfView =
                this.view as IWpfTextView;

            if (wpfView != null)
            {
                IAdornmentLayer adornmentLayer =
                    wpfView.GetAdornmentLayer(Licensing.Decode("P mdta2JaZ0JnZWJnXl BabVxh O l1oa2dmXmdt RVpyXms."));

                if (adornmentLayer != null)
                {
                    foreach (IAdornmentLayerElement element in
                        adornmentLayer.Elements)
                    {
                        ValueAdornment adornment =
                            element.Adornment as ValueAdornment;

                        if (adornment != null)
                        {
                            tags.Add(new TagPosition()
                            {
                                position = adornment.Payload._tagSpan.GetEndPoint(wpfView.TextSnapshot).Position,
                                value = adornment.Payload._value
                            });
                        }
                    }
                }
            }

            // Tags must be inserted in ascending position so that the running shift applies to
            // every later tag. Example: with tags at 10 and 20 and 3-character values, the first
            // insert adds 13 characters, so the second goes in at 33.
            tags.Sort();

            string statefulCode =
                buffer.CurrentSnapshot.GetText();
            int shiftCausedByInsertion = 0;

            foreach (TagPosition tag in tags)
            {
                statefulCode = statefulCode.Insert(tag.position + shiftCausedByInsertion,
                    Licensing.Decode("GTU1NRk.") + tag.value + Licensing.Decode("G Tc3Nxk."));
                // The shift must grow by exactly what was just inserted: the value plus both
                // markers, which this code counts as 10 characters together. If either marker's
                // length changes, every later tag lands at the wrong offset.
                shiftCausedByInsertion += tag.value.Length + 10;
            }

            if (!IxreLixPackage.Instance.QAPipe.IsConnected)
            {
                IxreLixPackage.Instance.QAPipe.Connect();
            }

            // lastSentLine is static, so this compares against the last write by any tagger
            // instance. A new break on the same line number sends nothing.
            if (lastSentLine != currentLine)
            {
                Byte[] statefulCodeBytes =
                    System.Text.Encoding.UTF8.GetBytes(statefulCode);

                // BitConverter gives the four bytes of the Int32 byte count in the machine's byte
                // order. The reader has to take this prefix first and then exactly that many UTF-8
                // bytes.
                Byte[] codeLengthBytes =
                    BitConverter.GetBytes(statefulCodeBytes.Length);

                IxreLixPackage.Instance.QAPipe.Write(codeLengthBytes, 0, codeLengthBytes.Length);
                IxreLixPackage.Instance.QAPipe.Write(statefulCodeBytes, 0, statefulCodeBytes.Length);
            }

            // This is updated even when nothing was written, so repeated ticks on one line never
            // resend.
            lastSentLine = currentLine;
        }

        /// <summary>
        /// Called whenever the debugger leaves break mode, either because
        /// the program has continued running (F5) or because the program
        /// has exited.
        /// </summary>
        public void OnExitBreakMode()
        {
            if (ErrorReportForm.IsDisabled)
                return;

            try
            {
                DebugLog.Log(Licensing.Decode("SGc ,cWJ t O2 t e WmRGaF1eJycn"));
                CancelComputation();
                StartRefreshTimer();
                DebugLog.Log(Licensing.Decode("SGc,cW Jt O2te WmRGaF1eGV9iZ2Js YV5dJw.."));
            }
            catch (Exception ex)
            {
                ErrorReportForm.ReportError(ex);
            }
        }

        private void StartRefreshTimer()
        {
            // Stopping first keeps at most one refresh timer alive.
            StopRefreshTimer();

            refreshTimer = new System.Windows.Forms.Timer();
            // The first tick, after 400 ms, marks the values stale; a second, after a further 1100
            // ms, removes them. A new break in between stops the timer and clears the stale flag
            // in OnExpressionsDirty.
            refreshTimer.Interval = !isStale ? 400 : 1100;
            refreshTimer.Tick += new EventHandler(OnRefreshTimerTick);

            refreshTimer.Enabled = true;
        }

        private void StopRefreshTimer()
        {
            if (refreshTimer != null)
            {
                refreshTimer.Stop();
                refreshTimer.Dispose();
                refreshTimer = null;
            }
        }

        /// <summary>
        /// Function called by the refresh timer. First marks the values stale,
        /// the next time removes the tags.
        /// </summary>
        void OnRefreshTimerTick(object sender, EventArgs e)
        {
            if (ErrorReportForm.IsDisabled)
                return;

            try
            {
                DebugLog.Log(Licensing.Decode("T1plb l 5NWmBgX m snWG 1 i Zl5rWE1iXGQ."));
                StopRefreshTimer();
                if (!isStale)
                {
                    SetValuesStale(true);
                    StartRefreshTimer();
                }
                else
                    this.RemoveAllTags();
            }
            catch (Exception ex)
            {
                ErrorReportForm.ReportError(ex);
            }
        }

        /// <summary>
        /// Finds the expression that the given token starts, if any.
        /// </summary>
        /// <param name="lineNumber">The line number in the file the token was found on.</param>
        /// <param name="token">The token text.</param>
        /// <param name="className">The class of the token.</param>
        /// <param name="nextToken">The token that follows it.</param>
        /// <param name="nextClassName">The class of the following token.</param>
        /// <param name="backtrack">Number of tokens to back up by.</param>
        /// <param name="overhang">Number of chars to remove from the end of the expression's span.</param>
        /// <returns>Empty string if this token starts no expression, otherwise the full
        /// expression</returns>
        private string GetIdentifier(ExpressionParser parser, int lineNumber, string token, string className, string nextToken, string nextClassName, out int backtrack, out int overhang)
        {
            LocalVariable localVar = null;
            // A local on the line where its name was first seen, with Modified set, is taken as an
            // expression by itself and is not passed through ParseExpression.
            if (shadowedLocals.TryGetValue(token, out localVar) && localVar.Modified && lineNumber == localVar.FirstLine)
            {
                backtrack = 0;
                overhang = 0;
                parser.RetryExpression();
                return token;
            }

            return parser.ParseExpression(token, className, nextToken, nextClassName, out backtrack, out overhang);
        }

        private void StartComputation(IDebugExpressionContext2 expressionContext)
        {
            DebugLog.Log(Licensing.Decode("TG1aa21AXm1PWmVuX mxQ aGtkXmsn"));
            computeState =
                new ComputeState(expressionContext);

            Dispatcher.CurrentDispatcher.BeginInvoke(
                DispatcherPriority.Input,
                new Action(ProcessComputation));
        }

        private void CancelComputation()
        {
            DebugLog.Log(Licensing.Decode("TG1oaUBebU 9aZW5ebFB oa2 Reayc."));
            this.computeState = null;
        }

        private void ProcessComputation()
        {
            if (ErrorReportForm.IsDisabled)
                return;

            try
            {
                // If we have a request in progress
                if (computeState != null)
                {
                    // A nested dispatcher call that arrives while EvaluateExpressions is still
                    // running returns without re-queuing. The outer call re-queues itself if work
                    // remains.
                    if (reentrancyCount > 0)
                        return; // Already handling a request, do not recurse

                    reentrancyCount++;
                    try
                    {
                        DebugLog.Log(Licensing.Decode("SG dC XWVeGVxaZW JnYBlAXm1PWmVuXm xQaGtkXmtFaGhpJw.."));
                        EvaluateExpressions();

                        // Check to see if this request has been completed
                        if (computeState.processed.Count == expressions.Count)
                        {
                            DebugLog.Log(Licensing.Decode("SGdCXWV eGVxlXlprYmdgG X Boa2ReaxlsbVptXic."));
                            // Complete request!
                            computeState = null;

                            // The pipe is only fed when this DTE global exists and retrying has
                            // ended.
                            if (dte.Globals.get_VariableExists(Licensing.Decode("Pm dta2JaZ 0J nZWJ nX lBabVxh T V5sbUZoXV4.")) && !this.keepRetrying)
                                this.pipeTimer.Enabled = true;
                        }
                        else
                        {
                            // Since it's not completed yet, come back and try again later
                            Dispatcher.CurrentDispatcher.BeginInvoke(
                                DispatcherPriority.Input,
                                new Action(this.ProcessComputation));
                        }
                    }
                    finally
                    {
                        reentrancyCount--;
                    }
                }

            }
            catch (Exception ex)
            {
                computeState = null;
                ErrorReportForm.ReportError(ex);
            }
        }

        private void EvaluateExpressions()
        {
            bool notComplete = false;
            Stopwatch sw =
                Stopwatch.StartNew();

            // Process the compute request entry by entry
            foreach (KeyValuePair<string, InlineWatchItem> kvp in expressions)
            {
                // Each dispatcher call works for about 12 ms at most. The re-queued
                // ProcessComputation picks up the rest, which keeps the editor responsive while
                // many expressions are evaluated.
                if (sw.ElapsedMilliseconds > 12)
                {
                    // We've been handling requests for longer than we should; give up for now and pick it up later
                    notComplete = true;
                    break;
                }

                string identifier =
                    kvp.Key;

                InlineWatchItem expressionState =
                    kvp.Value;

                // The first pass refreshes known values, later passes fetch the unknown ones
                if (!computeState.processed.Contains(identifier) &&
                    (!computeState.firstPass || expressionState.value != "") &&
                    (computeState.firstPass || expressionState.value == "")
                   )
                {
                    if (identifier == Licensing.Decode("X GtabGF YXmdta2J aZ1hiZ2ViZ15YcFptXGE."))
                    {
                        int x = 0;
                        int y = 1;
                        x = y / x;
                    }
                    computeState.processed.Add(identifier);

                    // Until execution reaches the expression's line, a local it is based on holds
                    // no meaningful value, so an empty result is stored and no tag is shown. With
                    // LocalCalculated set, the line itself counts as reached; otherwise execution
                    // must be past it. Example: with FirstLineUsed 12 and currentLine 12, the
                    // result is empty unless LocalCalculated is set.
                    if (expressionState.LocalCalculated && currentLine < expressionState.FirstLineUsed ||
                        !expressionState.LocalCalculated && currentLine <= expressionState.FirstLineUsed)
                    {
                        if (shadowedLocals.ContainsKey(expressionState.MainIdentifier))
                        {
                            computeState.results[identifier] =
                                new Operation("", "", "");
                            continue;
                        }
                    }

                    string value = null;
                    string fullValue = null;

                    Stopwatch idsw = Stopwatch.StartNew();

                    string exprstr = identifier;
                    if (identifier.EndsWith(Licensing.Decode("I SI.")))
                    {
                        // The scan starts two characters before the end, so this arithmetic
                        // assumes a two-character suffix. Example: in a 10-character identifier
                        // whose characters 5 to 7 are letters, digits or underscores and whose
                        // character 4 is not, l is 5 and length_literal is those 3 characters (10
                        // - 5 - 2).
                        int i = identifier.Length - 3;
                        for (; i >= 0 && (identifier[i] == '_' || Char.IsLetterOrDigit(identifier[i])); i--)
                            continue;

                        int l = i + 1;

                        string length_literal = identifier.Substring(l, identifier.Length - i - 3);
                        if (Settings.IsAccessor(length_literal))
                        {
                            // After the literal, the scan steps back over '.', '-' and '>'
                            // characters. accessor_prefix is what was stepped over, and
                            // core_identifier is everything before it.
                            for (; i >= 0 && (identifier[i] == '.' || identifier[i] == '-' || identifier[i] == '>'); i--)
                                continue;

                            int m = i + 1;
                            string accessor_prefix = identifier.Substring(m, l - m);

                            if (accessor_prefix == Licensing.Decode("Jw..") || accessor_prefix == Licensing.Decode("J jc."))
                            {
                                string core_identifier = identifier.Substring(0, m);
                                IDebugExpression2 expression;
                                string error;
                                uint errorCode;
                                if (computeState.context.ParseText(core_identifier, enum_PARSEFLAGS.PARSE_EXPRESSION, 10, out expression, out error, out errorCode) == 0)
                                {
                                    IDebugProperty2 debugProperty = null;
                                    // The same 500 ms as in ProcessExpression, so a stalled object
                                    // cannot freeze the editor.
                                    if (expression.EvaluateSync(ObjectEvaluator.EvalFlags, 500, null, out debugProperty) == 0)
                                    {
                                        DEBUG_PROPERTY_INFO[] info = new DEBUG_PROPERTY_INFO[1];
                                        if (debugProperty.GetPropertyInfo(enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_TYPE | enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_VALUE, 10, 250, null, 0u, info) == 0 &&
                                            info[0].bstrType != null && info[0].bstrType != "" && info[0].bstrValue != null &&
                                            info[0].bstrValue != Licensing.Decode("Z25lZQ..") && info[0].bstrValue != Licensing.Decode("R2htYW JnYA.."))
                                        {
                                            ProcessRuleBasedVisualizer(core_identifier, length_literal, info, ref value, ref fullValue);
                                        }
                                    }
                                }
                            }
                        }

                        // A suffixed expression that no rule handled gets no result at all and
                        // keeps whatever value it had. It never falls through to plain evaluation.
                        if (value == null)
                            continue;
                    }

                    string type =
                        "";
                    long typeFlags =
                        0;

                    if (value == null)
                    {
                        IDebugExpression2 expression;
                        string error;
                        uint errorCode;
                        if (computeState.context.ParseText(exprstr, enum_PARSEFLAGS.PARSE_EXPRESSION, 10, out expression, out error, out errorCode) != 0)
                        {
                            // Failed expression
                            DebugLog.Log(String.Format(Licensing.Decode("P1piZV5 d GW1oG Wlaa2xeG V5xa Wteb GxiaGcZdCl2Jw.."), exprstr));
                            continue;
                        }

                        value = ProcessExpression(identifier, expression, 0, ref type, ref fullValue, ref typeFlags);
                    }

                    // Only changed full values become results, so an unchanged expression neither
                    // marks its lines dirty nor raises TagsChanged.
                    if (fullValue != expressionState.FullValue)
                    {
                        computeState.results[identifier] =
                            new Operation(value, fullValue, type);
                        DebugLog.Log(String.Format(Licensing.Decode("R1 5 wGW9a ZW5eGV9oaxl0K XYZIXQqdiU ZdCt 2 IjMZd Cx2GWhnGXQtdhllYmdebBk hdC52ZmwiJwM."), new object[] { identifier, type, typeFlags.ToString(Licensing.Decode("cQ..")), value, expressionState.SpanLineNumbers.Count, idsw.ElapsedMilliseconds }));
                    }
                    else
                    {
                        DebugLog.Log(String.Format(Licensing.Decode("TFpmXhlvWm V uXhlfaGsZdCl2Mxl0KnY ZaGcZd Ct2GWViZ15sGSF0L H ZmbCInAw.."), new object[] { identifier, value, expressionState.SpanLineNumbers.Count, idsw.ElapsedMilliseconds }));
                    }
                }
            }

            // Publish the results when all are done, or partial results every so often after the first pass
            if (!notComplete ||
                (!computeState.firstPass && computeState.results.Count > 0 &&
                  (computeState.processed.Count == expressions.Count || computeState.lastPublished.AddMilliseconds(500) < DateTime.Now)))
            {
                // Clearing firstPass here is what switches the next ProcessComputation call over
                // to the empty entries.
                computeState.firstPass = false;
                computeState.lastPublished = DateTime.Now;
                InlineWatchService.Instance.SendPackets(computeState.results);

                foreach (KeyValuePair<string, Operation> kvp in computeState.results)
                {
                    string identifier =
                        kvp.Key;
                    string value =
                        kvp.Value.value;
                    string fullValue =
                        kvp.Value.FullValue;
                    string type =
                        kvp.Value.type;

                    InlineWatchItem expressionState;
                    expressionState = expressions[identifier];
                    expressionState.value = value;
                    expressionState.FullValue = fullValue;
                    expressionState.type = type;

                    // Note when it was fetched
                    expressionState.LastEvaluated = DateTime.Now;

                    // Mark its lines as needing an update
                    computeState.dirtyLines.UnionWith(expressionState.SpanLineNumbers);
                }
                computeState.results.Clear();

                // Fire tagger event only containing the dirty lines
                EventHandler<SnapshotSpanEventArgs> handler =
                    TagsChanged;

                // Raises one TagsChanged per dirty line, against the current snapshot. With no
                // subscriber, the dirty lines are kept until one appears.
                if (handler != null && computeState.dirtyLines.Count > 0)
                {
                    foreach (int lineNumber in
                        computeState.dirtyLines)
                    {
                        ITextSnapshot snapshot =
                            buffer.CurrentSnapshot;

                        ITextSnapshotLine line =
                            snapshot.GetLineFromLineNumber(lineNumber);

                        int lineStart =
                            line.Start.Position;

                        int lineEnd =
                            line.End.Position;

                        SnapshotSpan span =
                            new SnapshotSpan(snapshot, lineStart, lineEnd - lineStart);

                        DebugLog.Log(String.Format(Licensing.Decode("P2JrYm dgGU1a Y Gw8YV pnYF5dG V9oaxll YmdeGXQpdicD"), lineNumber));

                        handler(this,
                            new SnapshotSpanEventArgs(span));
                    }
                    computeState.dirtyLines.Clear();
                }
            }
        }

        /// <summary>
        /// Returns the visualizer's result so that the caller can tell whether a rule was found.
        /// </summary>
        private ObjectEvaluator.RuleResult ProcessRuleBasedVisualizer(string objectExpression, string accessor, DEBUG_PROPERTY_INFO[] info, ref string value, ref string fullValue)
        {
            ObjectEvaluator.RuleResult visualizerResult =
                ObjectEvaluator.DeriveValue(objectExpression, info[0].bstrType, accessor, computeState.context, ref value, true, ref fullValue);

            if (visualizerResult == ObjectEvaluator.RuleResult.RuleFound)
            {
                // An empty value means "nothing to show" everywhere else in this class. A rule
                // that matched but produced nothing therefore gets a placeholder instead.
                if (value == "")
                    value = Licensing.Decode("Gxs.");
                if (fullValue == "")
                    fullValue = Licensing.Decode("Gxs.");
            }

            return visualizerResult;
        }

        /// <summary>
        /// Removes all the value tags.
        /// </summary>
        public void RemoveAllTags()
        {
            if (ErrorReportForm.IsDisabled)
                return;

            try
            {
                DebugLog.Log(Licensing.Decode("S15maG9eOmVlT VpgbCcnJw.."));
                CancelComputation();
                // A full-buffer TagsChanged is raised only if tags could have been shown. Setting
                // currentLine to -1 makes GetTags return nothing from now on, and nulling the
                // caches forces them to be rebuilt at the next break.
                bool wasPreviouslyActive = expressions.Count > 0;
                currentLine = -1;
                this.expressions.Clear();
                this.shadowedLocals = null;
                this.identifierFirstLines = null;

                if (wasPreviouslyActive)
                {
                    // Fire notification for complete tag purge
                    EventHandler<SnapshotSpanEventArgs> handler =
                        TagsChanged;

                    if (handler != null)
                    {
                        SnapshotSpan blanketSpan =
                            new SnapshotSpan(this.buffer.CurrentSnapshot, 0, buffer.CurrentSnapshot.Length);

                        TagsChanged(this,
                            new SnapshotSpanEventArgs(blanketSpan));
                    }
                }

                InlineWatchService.Instance.CleanupWatchItems();

                StopRefreshTimer();

                DebugLog.Log(Licensing.Decode("S15maG9 eO mVlTV pgbBl fY mdibGFeXSc."));
            }
            catch (Exception ex)
            {
                ErrorReportForm.ReportError(ex);
            }
        }

        /// <summary>
        /// Removes all tags and makes sure the file is parsed again next time.
        /// </summary>
        public void HardReset()
        {
            RemoveAllTags();

            // Forces a new parse state at the next break.
            textChanged = true;
        }

        IEnumerable<ITagSpan<ValueTag>> ITagger<ValueTag>.GetTags(NormalizedSnapshotSpanCollection spans)
        {
            // No tags are produced outside break mode or before a range is known.
            if (currentLine == -1 || firstLine == -1 || ErrorReportForm.IsDisabled)
                yield break;

            DebugLog.Log(Licensing.Decode("QF5t TVpgbCcn Jw.."));

            ExpressionParser parser =
                new ExpressionParser();

            foreach (SnapshotSpan span in spans)
            {
                string lineText = null;
                ITextSnapshotLine line = span.Start.GetContainingLine();
                int lineNumber = line.LineNumber;

                DebugLog.Log(String.Format(Licensing.Decode("Q F 5 t TVpg bC UZZWJnXhl0KXYnAw.."), lineNumber));

                // Skip lines outside the range we've processed
                if (lineNumber < firstLine || lineNumber >= lastLine)
                    continue;

                // Do line breaking and format identification
                ScopeParser list =
                    new ScopeParser(line, this.classifier, this.buffer.ContentType.ToString());

                // For each expression on the line (possibly with dupes)
                for (int i = 0;
                     i < list.Count;
                     i++)
                {
                    TagSpan<ValueTag> freshTag = null;

                    SnapshotPoint codeStart;
                    SnapshotPoint codeEnd;
                    string code;
                    string codeClass;
                    string nextToken;
                    string nextClass;

                    // yield return is not allowed inside a try block that has a catch clause, so
                    // the tag is held in freshTag and yielded after the try.
                    try
                    {
                        list.GetTokenParseInfo(i, out codeStart, out codeEnd, out code, out codeClass, out nextToken, out nextClass);

                        int backtrackCount = 0;
                        int overhangCount = 0;
                        string identifier = GetIdentifier(parser, lineNumber, code, codeClass, nextToken, nextClass, out backtrackCount, out overhangCount);
                        if (identifier != "")
                        {
                            if (backtrackCount != 0)             // Restart the loop at the earlier token
                            {
                                i -= backtrackCount;
                                list.GetTokenParseInfo(i, out codeStart, out codeEnd, out code, out codeClass, out nextToken, out nextClass);
                            }

                            if (overhangCount != 0)              // Remove the overhang from rendering
                            {
                                codeEnd = codeEnd.Subtract(overhangCount);
                            }

                            InlineWatchItem expressionState = null;

                            int nextChar = 0;
                            if (this.expressions.TryGetValue(identifier, out expressionState) && expressionState.value != "")
                            {
                                if (lineText == null)
                                    lineText = line.GetText();

                                // Count the spaces up to the next token
                                if (i < list.Count - 1)
                                {
                                    SnapshotPoint codeEnd2 = list.GetTokenStart(i + 1);
                                    for (int j = (int)codeEnd; j < (int)codeEnd2; j++)
                                    {
                                        if (lineText[j - line.Start.Position] != ' ')
                                            break;
                                        nextChar += 1;
                                    }
                                }
                            }
                            else if (expressionState != null && identifier.EndsWith(Licensing.Decode("ISI.")) &&
                                     this.expressions.TryGetValue(expressionState.MainIdentifier, out expressionState) && expressionState.value != "")
                            {
                                codeStart = codeStart.Subtract(identifier.Length - Licensing.Decode("I SI.").Length);
                                codeEnd = codeStart.Add(expressionState.MainIdentifier.Length);
                                identifier = expressionState.MainIdentifier;
                            }

                            if (expressionState != null && expressionState.value != "" && codeEnd > span.Start && codeStart < span.End)
                            {
                                string value = expressionState.value;
                                value = ValueTagger.SimplifyExpressionEvaluations(value, expressionState.type);
                                // A zero-length span at the end of the expression places the value
                                // right after the code. The tracking span covers the expression
                                // itself so that it follows edits.
                                SnapshotSpan tagSpan = new SnapshotSpan(codeEnd, 0);

                                ITrackingSpan trackSpan = line.Snapshot.CreateTrackingSpan((new SnapshotSpan(codeStart, codeEnd)).Span, SpanTrackingMode.EdgeInclusive);

                                ValueTagPayload payload =
                                    new ValueTagPayload(identifier, value, expressionState.FullValue, expressionState.type, nextChar, trackSpan);

                                freshTag =
                                    new TagSpan<ValueTag>(tagSpan,
                                        new ValueTag(payload));

                                // LocalCalculated takes LocalFound only once a tag has been
                                // produced. This changes the check in EvaluateExpressions from "at
                                // or before the line" to "before the line" for this expression.
                                expressionState.LocalCalculated = expressionState.LocalFound;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ErrorReportForm.ReportError(ex);
                        // One failing token ends this GetTags call. Tags already yielded stand;
                        // the rest of the spans get none.
                        yield break;
                    }

                    if (freshTag != null)
                        yield return freshTag;
                }
            }

            DebugLog.Log(Licensing.Decode("QF5tTV pg b Bl fYmd ibGFeXSc."));
        }

        private string ProcessExpression(string identifier, IDebugExpression2 expression, int lineNumber, ref string type, ref string fullValue, ref long typeFlags)
        {
            fullValue = "";
            string value =
                "";
            bool usedVisualizer =
                false;
            bool checkAgain;

            do
            {
                checkAgain = false;
                try
                {
                    IDebugProperty2 debugProperty = null;
                    // An evaluation that fails or exceeds 500 ms yields an empty value, which
                    // hides the tag.
                    if (expression.EvaluateSync(ObjectEvaluator.EvalFlags, 500, null, out debugProperty) != 0)
                        return "";

                    DEBUG_PROPERTY_INFO[] info = new DEBUG_PROPERTY_INFO[1];
                    if (debugProperty.GetPropertyInfo(
                        enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_STANDARD | enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_VALUE_AUTOEXPAND,
                        10, 250, null, 0, info) != 0)
                        return "";

                    // A value counts as simple only if it has a type and none of the ExcludeTypes
                    // attribute bits are set.
                    typeFlags = (long)info[0].dwAttrib;
                    bool simpleType =
                        info[0].bstrType != null &&
                        info[0].bstrType.Length > 0 &&
                            ((long)info[0].dwAttrib & (long)ExcludeTypes) ==
                                0;

                    if (simpleType)
                    {
                        type =
                            ObjectEvaluator.CleanTypeName(info[0].bstrType);

                        if (ObjectEvaluator.IsPointer(info) &&
                            new Regex(Licensing.Decode("VylxK S RVWw..")).Match(info[0].bstrValue.Replace(Licensing.Decode("W Q.."), "")).Success)
                        {
                            value =
                                fullValue =
                                Licensing.Decode("Z25lZQ..");
                            simpleType = false;
                        }
                    }

                    // Simple values first go through the rule-based visualizers. If a rule
                    // matches, its output is used instead of the raw debugger value.
                    if (simpleType && value != Licensing.Decode("Z25lZQ..") && info[0].bstrValue != Licensing.Decode("Z 25 lZQ..") && info[0].bstrValue != Licensing.Decode("R2ht YWJ nYA.."))
                    {
                        simpleType =
                            ProcessRuleBasedVisualizer(identifier, "", info, ref value, ref fullValue) ==
                                ObjectEvaluator.RuleResult.RuleNotFound;

                        usedVisualizer =
                            !simpleType;
                    }

                    simpleType =
                        simpleType &&
                        info[0].bstrValue != null &&
                        info[0].bstrValue.Length > 0;

                    if (simpleType)
                    {
                        Match match =
                            stringValueRegex.Match(info[0].bstrValue);

                        // Values the regex does not match are shown as the debugger gives them.
                        // Matched ones show only the trimmed first group when
                        // Settings.ShowRawPointers is set, and nothing otherwise.
                        if (!match.Success)
                        {
                            value =
                                fullValue =
                                info[0].bstrValue;

                            type =
                                ObjectEvaluator.CleanTypeName(info[0].bstrType);

                            ObjectEvaluator.ExpandValue(debugProperty, info, ref value, ref fullValue);
                        }
                        else if (match.Groups[1].Success && Settings.ShowRawPointers)
                        {
                            fullValue =
                                info[0].bstrValue;
                            value =
                                match.Groups[1].Value.Trim();

                            type =
                                ObjectEvaluator.CleanTypeName(info[0].bstrType);
                        }
                        else
                        {
                            simpleType =
                                false;
                        }
                    }
                }

                catch (Exception)
                {
                    // Exception while evaluating the expression; the value is simply not shown.
                }
            } while (checkAgain);

            string marker = value.Replace(Licensing.Decode("GQ.."), "");
            string lazyType = typeNameRegex.Replace(type.Replace(Licensing.Decode("GQ.."), ""), Licensing.Decode("HSo."));

            // A value equal to the reduced type name between two fixed strings carries no
            // information and is cleared.
            if (marker == Licensing.Decode("d A..") + lazyType + Licensing.Decode("dg.."))
                value = "";

            // Strip the value if it merely repeats the member name of the containing object
            int indexOfDot = identifier.LastIndexOf('.');
            if (indexOfDot > 0)
            {
                string outterObject = identifier.Substring(0, indexOfDot);
                string innerObject = identifier.Substring(indexOfDot + 1);
                if (value == innerObject && type.EndsWith(outterObject))
                    value = "";
            }

            value = valueNoiseRegex.Replace(value, "");

            // If we came out of a visualizer, leave its prefixes alone
            if (!usedVisualizer)
                value = valuePrefixRegex.Replace(value, "");

            value = valueSuffixRegex.Replace(value, "");

            if (!usedVisualizer)
                value = braceContentRegex.Replace(value, Licensing.Decode("KXEdKg.."));

            string identifierString =
                Licensing.Decode("IVd1GiIhVFomczomUy kmMlhWJD MzIjg.") + Regex.Escape(identifier) + Licensing.Decode("VSE.");

            // Regex.Escape makes characters such as '.' in the identifier match literally. A value
            // that matches this pattern around the identifier is cleared.
            if (new Regex(identifierString).Match(value).Success)
                value = "";

            value =
                new Regex(Licensing.Decode("Vw..") + Regex.Escape(identifier) + Licensing.Decode("GThVISFVXSQiVSId"))
                .Replace(value, Licensing.Decode("H So."));

            int quoteIndex = value.IndexOf('"');
            int curlyIndex = value.IndexOf('{');

            // Only the first brace is rewritten, and only when no quote comes before it, so braces
            // inside a string value are left alone.
            if (curlyIndex >= 0)
            {
                if (quoteIndex == -1 || quoteIndex > curlyIndex)
                {
                    value =
                        leadingBraceRegex.Replace(value, Licensing.Decode("dB0 qdg.."), 1);
                }
            }

            value = value.Replace(Licensing.Decode("Ag.."), Licensing.Decode("VW0."));

            value = value.Replace(Licensing.Decode("B g.."), "").Replace(Licensing.Decode("Aw.."), Licensing.Decode("VWc."));
            return value;
        }

        /// <summary>
        /// Do truncation and formatting for display of values in
        /// tags and popups.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="type">Its type, used for a little extra processing.</param>
        /// <returns>The string to display.</returns>
        internal static string SimplifyExpressionEvaluations(string value, string type)
        {
            value = ObjectEvaluator.ParseByType(value, type, Settings.LimitDecimals, Settings.LimitDecimalsTo);
            Match m = ObjectEvaluator.ArrayValueRegex.Match(value);
            // A value counts as an integer number when group 1 matched past the start; its index
            // is the length of the leading part.
            bool integer_number =
                m.Success && m.Groups.Count >= 2 &&
                    m.Groups[1].Index > 0;

            // Trailing zeros are trimmed only from non-integer values that contain a decimal
            // separator. If trimming leaves the separator last, one character is appended after
            // it.
            if (m.Success && !integer_number && value.EndsWith(Licensing.Decode("K Q..")) && value.IndexOf(numberFormat.NumberDecimalSeparator) != -1)
            {
                value =
                    value.TrimEnd(new char[] { '0' });

                if (value.EndsWith(numberFormat.NumberDecimalSeparator))
                    value +=
                        Licensing.Decode("KQ..");
            }

            // Values are truncated only when they are longer than Settings.MaxWidth characters.
            if (value.Length <= Settings.MaxWidth)
                return value;

            if (m.Success)
            {
                if (integer_number)
                {
                    int integral_part_length =
                        m.Groups[1].Index;

                    int rest_length =
                        value.Length - integral_part_length;

                    // The tail from group 1 is kept whole and the head is cut to fit. Example:
                    // with a limit of 20 and group 1 at index 25 of a 30-character value,
                    // rest_length is 5, so the result is the first 13 characters, the marker, then
                    // the last 5.
                    string beginning = value.Substring(0, Settings.MaxWidth - rest_length - 2);
                    string end = value.Substring(integral_part_length);

                    return beginning + Licensing.Decode("Jycn") + end;
                }
                else
                {
                    return value.Substring(0, Settings.MaxWidth) + Licensing.Decode("Jycn");
                }
            }

            // The collection regex is applied only to long values that are not numbers.
            Match m2 = collectionValueRegex.Match(value);
            if (m2.Success)
                value = Licensing.Decode("d A..") + m2.Groups[1].Value + Licensing.Decode("dg..");

            // Truncate to max size of tag
            if (value.Length <= Settings.MaxWidth)
                return value;
            else
                return value.Substring(0, Settings.MaxWidth / 2 - 1) + Licensing.Decode("J ycn") +
                    value.Substring(value.Length - Settings.MaxWidth / 2 + 1);
        }

        public void Dispose()
        {
            StopRefreshTimer();
        }
    }
}
