/*
 * Listens to Visual Studio debugger events and keeps per-file expression handlers in step with the
 * current break location. Event sorts each incoming event by GUID: a reset clears all tags, while
 * break and run events record the thread and the event kind, then UpdateTaggers reads the current
 * frame. From that frame it builds a function ID, clears the previous file's tags when the ID
 * changes, and either tells the current file's handler that break mode ended or hands it the
 * statement position, expression context and optionally the locals. A WinForms timer gives a
 * deferred, single-shot Refresh; dte and vsDebugger must be non-null before UpdateTaggers runs.
 */
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Debugger.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;

namespace IxreLix
{
    partial class DebuggerEventListener : IDebugEventCallback2
    {
        /// <summary>
        /// Event GUIDs compared against riidEvent in Event; being static and read-only, each one is
        /// decoded once per type load.
        /// </summary>
        static readonly Guid breakEventGuid =
            new Guid(Licensing.Decode("dFxeL18yK 10sJi 0r Kys mLVs q XiYxL C ldJixeXF9fKiorW18rK3Y."));
        static readonly Guid resetEventGuid =
            new Guid(Licensing.Decode("dF 8 qM jJ bK1wr J jExX14mLVwuXSZaKV9dJlpaKS0vWyldXCldXHY."));
        static readonly Guid runEventGuid =
            new Guid(Licensing.Decode("dC syXitdLVopJi4pLF4mL V4qMCYy Kl5aJl5 aKSsqL j ApWjEuMHY."));
        static readonly Guid runEventGuid2 =
            new Guid(Licensing.Decode("dF4qLT BeMl 4sJi8tL SkmLSk w LCZaMF swJlovLi4yK 1wwKi1bLnY."));
        static readonly Guid keepThreadEventGuid =
            new Guid(Licensing.Decode("dCsvKi5d MltcJ ioy L TEmLV 0rK i Y xKl5eJjBaMi8s XyspXF8uMnY."));
        /// <summary>
        /// GetLocals copies this into a local before passing it by ref to EnumProperties, because a
        /// static readonly field cannot be passed by ref outside the static constructor.
        /// </summary>
        static readonly Guid localsFilterGuid =
            new Guid(Licensing.Decode("WyspK V8 w Ky4 mXjArLi YtXC4 sJl ssL1omKl5cKzBaXl8qK15f"));

        IxreLixPackage owner;
        System.Windows.Forms.Timer refreshTimer;
        /// <summary>
        /// Keys are lower-cased paths, so lookups ignore case; registering the same path again
        /// replaces the earlier handler.
        /// </summary>
        Dictionary<string, IExpressionsHandler> taggers = new Dictionary<string, IExpressionsHandler>();
        DTE2 dte;
        IVsDebugger vsDebugger;
        SolutionEvents solutionEvents;
        DTEEvents dteEvents;

        /// <summary>
        /// State from the previous UpdateTaggers pass, used to notice when execution has left the
        /// function whose tags are shown.
        /// </summary>
        string lastFileName;
        string lastFunctionID;

        /// <summary>
        /// Thread of the latest break or run event; cleared when another thread's event arrives,
        /// unless it carries keepThreadEventGuid, and Refresh does nothing while it is null.
        /// </summary>
        IDebugThread2 activeThread;
        /// <summary>
        /// Chooses in UpdateTaggers between OnExitBreakMode, for either run GUID, and
        /// OnExpressionsDirty, for a break.
        /// </summary>
        Guid lastEventGuid;

        bool connected;

        public DebuggerEventListener(IxreLixPackage owner)
        {
            this.owner = owner;
            Settings.Load();
        }

        /// <summary>
        /// Reads the editor's text background from the fonts-and-colors properties. The uint is
        /// laid out as 0x00BBGGRR, low byte red, so 0x001E1E1E gives R=G=B=30, which counts as
        /// dark. Any exception is logged and the theme is treated as light.
        /// </summary>
        internal bool IsDarkTheme()
        {
            Connect();
            EnvDTE.FontsAndColorsItems fontsAndColorsItems;
            uint lSDKElementTypeTextBackground;
            Color bgColor;

            bool isDark;
            try
            {
                fontsAndColorsItems = (EnvDTE.FontsAndColorsItems)(
                    dte.get_Properties(Licensing.Decode("P2hnbWw6Z108aGVoa2w."), Licensing.Decode("TV5xbT5dYm1oaw..")).Item(
                        Licensing.Decode("P2hnbWw6Z108aGVoa2wCbV5mbA..")).Object);

                lSDKElementTypeTextBackground = fontsAndColorsItems.Item(
                    Licensing.Decode("S WVaYmcZTV5xbQ..")).Background;

                bgColor = Color.FromArgb(
                    (int)lSDKElementTypeTextBackground & 0x000000FF,
                    (int)(lSDKElementTypeTextBackground & 0x0000FF00) >> 8,
                    (int)(lSDKElementTypeTextBackground & 0x00FF0000) >> 16);

                // All three channels must be below 128; a strong red such as (200, 20, 20) is not
                // counted as dark.
                isDark = bgColor.R < 128 && bgColor.G < 128 && bgColor.B < 128;
            }
            catch (Exception ex)
            {
                DebugLog.Log(string.Format(
                    Licensing.Decode("P1 pi ZV 5dGW 1oGWBe bRl tYV4ZX l1ibWhr GVtaX GR ga 2 huZ10zGXQpdg.."),
                    ex.ToString()));

                return false;
            }

            return isDark;
        }

        /// <summary>
        /// Must run before StartRefreshTimer, since refreshTimer is null until then; the timer
        /// starts disabled and the 100 ms interval is overwritten by each StartRefreshTimer call.
        /// </summary>
        public void InitTimer()
        {
            refreshTimer = new System.Windows.Forms.Timer();
            refreshTimer.Interval = 100;
            refreshTimer.Enabled = false;
            refreshTimer.Tick += OnRefreshTimerTick;
        }


        /// <summary>
        /// Both handlers hand exceptions to ErrorReportForm instead of letting them reach the event
        /// source, and skip all work while reporting is disabled.
        /// </summary>
        void OnSolutionEventFired()
        {
            if (ErrorReportForm.IsDisabled) return;
            try { RestorePendingState(); } catch (Exception ex) { ErrorReportForm.ReportError(ex); }
        }

        void OnDteEventFired()
        {
            if (ErrorReportForm.IsDisabled) return;
            try { Settings.ClearPendingPopups(); } catch (Exception ex) { ErrorReportForm.ReportError(ex); }
        }


        /// <summary>
        /// A null pathname throws from ToLower.
        /// </summary>
        internal void RegisterTagger(string pathname, IExpressionsHandler tagger)
        { taggers[pathname.ToLower()] = tagger; }

        internal void UnregisterTagger(string pathname)
        { taggers.Remove(pathname.ToLower()); }

        internal void RemoveAllTags()
        {
            foreach (IExpressionsHandler tagger in taggers.Values)
                tagger.RemoveAllTags();
        }

        internal void HardResetAll()
        {
            foreach (IExpressionsHandler tagger in taggers.Values)
                tagger.HardReset();
        }

        /// <summary>
        /// Recursion depth is part of the ID, so the same function at depth 0 and at depth 1 yields
        /// two different IDs and counts as a change.
        /// </summary>
        string MakeFunctionID(string pathname, string functionName, int stackDepth)
        { return pathname.ToLower() + Licensing.Decode("Mw..") + functionName + Licensing.Decode("Mw..") + stackDepth; }


        /// <summary>
        /// Debugger callback entry point. Every path returns S_OK, including the refresh path,
        /// because UpdateTaggers returns 0. Thread tracking runs before the IsDisabled check, so it
        /// keeps up even while the rest is skipped.
        /// </summary>
        public int Event(IDebugEngine2 pEngine, IDebugProcess2 pProcess, IDebugProgram2 pProgram, IDebugThread2 pThread, IDebugEvent2 pEvent, ref System.Guid riidEvent, uint dwAttrib)
        {
            DebugLog.Log(string.Format(Licensing.Decode("Pm dta2JaZ0JnZWJnXlBab VxhSVpcZFpgX i c,b 15nbSEiGV9o axl0KXYn"), riidEvent));

            // Any event from a different thread drops the stored thread unless it is the
            // keep-thread event, so a later Refresh cannot query a stale thread.
            if (pThread != activeThread && riidEvent != keepThreadEventGuid)
                activeThread = null;

            if (ErrorReportForm.IsDisabled) return VSConstants.S_OK;

            try
            {
                // A reset drops the thread and all tags and then applies any pending purchase
                // state.
                if (riidEvent == resetEventGuid)
                {
                    activeThread = null;
                    RemoveAllTags();
                    RestorePendingState();
                }
                else if (riidEvent == breakEventGuid
                    || riidEvent == runEventGuid
                    || riidEvent == runEventGuid2)
                {
                    activeThread = pThread;
                    lastEventGuid = riidEvent;

                    // Handlers are refreshed only with a thread present, the feature enabled and
                    // not expired, and at least one handler registered.
                    if (activeThread != null && Settings.IsEnabled && !Settings.IsExpired
                        && taggers.Count > 0)
                    {
                        Stopwatch swRefresh = Stopwatch.StartNew();
                        int ret = UpdateTaggers(activeThread);
                        DebugLog.Log(string.Format(
                            Licensing.Decode("SGc 9Xlt uYGBeaz5v Xmd t ISI Z b WhoZBl0KXZmbCc."),
                            swRefresh.ElapsedMilliseconds));

                        // Returning from inside the try still runs the finally block, so the
                        // closing log line is written on this path too.
                        return ret;
                    }
                }
            }
            catch (Exception ex)
            {
                DebugLog.Log(string.Format(
                    Licensing.Decode("Pmdta2 JaZ0Jn ZWJnX lBabVxh SV p cZFpgXi c , b15nbSE i G V9oaxl 0KXYZXGtabGFeXSc."),
                    riidEvent));

                ErrorReportForm.ReportError(ex);
            }
            finally
            {
                DebugLog.Log(string.Format(
                    Licensing.Decode("Pmdta 2JaZ0JnZ WJnXlBa bVx hSVp cZF pgXic ,b15nbSEiGV9oaxl 0KXY ZX2JnYmxhXl0n"),
                    riidEvent));
            }

            return VSConstants.S_OK;
        }


        /// <summary>
        /// Calls CheckTrial at most once per purchase; the flag is cleared afterwards, so later
        /// resets and solution events skip it.
        /// </summary>
        static void RestorePendingState()
        {
            if (Settings.WasPurchased)
            {
                Settings.CheckTrial(true, false);

                Settings.WasPurchased = false;
            }
        }

        /// <summary>
        /// Calling again before the tick restarts the timer with the new interval, so several
        /// requests collapse into one refresh.
        /// </summary>
        internal void StartRefreshTimer(int ms)
        {
            refreshTimer.Interval = ms;
            refreshTimer.Enabled = true;
        }

        void OnRefreshTimerTick(object sender, EventArgs e)
        {
            if (ErrorReportForm.IsDisabled) return;
            try
            {
                // Disabled before Refresh so the timer fires once per start, and a throwing
                // Refresh does not repeat on every interval.
                refreshTimer.Enabled = false;
                Refresh();

            }
            catch (Exception ex) { ErrorReportForm.ReportError(ex); }
        }

        internal void Refresh()
        { if (activeThread != null && Settings.IsEnabled && !Settings.IsExpired) UpdateTaggers(activeThread); }


        /// <summary>
        /// Same as HardResetAll followed by Refresh.
        /// </summary>
        internal void HardResetAndRefresh()
        {
            foreach (IExpressionsHandler tagger in taggers.Values)
                tagger.HardReset();

            Refresh();
        }

        /// <summary>
        /// Returns 0 on every path. Any failed query is logged and aborts before the handlers,
        /// lastFunctionID or lastFileName are touched.
        /// </summary>
        int UpdateTaggers(IDebugThread2 pThread)
        {
            try
            {
                // Reading CurrentStackFrame can throw when the debugger is not in break mode; that
                // is treated as nothing to update.
                if (dte.Debugger.CurrentStackFrame == null) return 0;
            }
            catch (Exception)
            {
                return 0;
            }

            // StackFrame2 is needed for Depth, which goes into the function ID.
            EnvDTE90a.StackFrame2 stackFrame = dte.Debugger.CurrentStackFrame as EnvDTE90a.StackFrame2;

            if (stackFrame == null) return 0;

            uint stackDepth = stackFrame.Depth;

            // The adapter supplies the engine-level IDebugStackFrame2, which offers the expression
            // and code contexts that the DTE frame does not.
            IDebuggerInternalAdapter dbg
                = VersionSpecificAdapterFactory.AdaptDebuggerInternal(vsDebugger);

            if (dbg.CurrentStackFrame == null)
            {
                DebugLog.Log(Licensing.Decode("XV5bbmBgX mtM XmtvYlxeQmdtXm t nWmUZY VpsG Wd oGTxua2teZ21MbVpcZD9rWmZeJw.."));
                return 0;
            }

            IDebugStackFrame2 currentStackFrame = dbg.CurrentStackFrame;


            IDebugExpressionContext2 expressionContext = null;
            if (currentStackFrame.GetExpressionContext(out expressionContext) != VSConstants.S_OK)
            {
                DebugLog.Log(Licensing.Decode("P1piZV5dG W1oGWBebRlecWl rXmxs Ymhn GVx oZ21ecW0n"));
                return 0;
            }


            IDebugCodeContext2 codeContext = null;

            if (currentStackFrame.GetCodeContext(out codeContext) != VSConstants.S_OK)
            {
                DebugLog.Log(Licensing.Decode("R2gZXGhdXhlcaGdt X nF tJw.."));
                return 0;
            }


            // Single-element arrays serve as the COM output buffers.
            CONTEXT_INFO[] contextInfo = new CONTEXT_INFO[1];
            if (codeContext.GetInfo(enum_CONTEXT_INFO_FIELDS.CIF_FUNCTION, contextInfo) != VSConstants.S_OK)
            {
                DebugLog.Log(Licensing.Decode("R2gZXGhnb V5xbRliZ1 9oJw.."));
                return 0;
            }


            string caretFileName = null;

            TEXT_POSITION[] statementStart = new TEXT_POSITION[1];
            TEXT_POSITION[] statementEnd = new TEXT_POSITION[1];
            IDebugDocumentContext2 documentContext;

            // A missing document context is logged but not fatal: caretFileName stays null, so no
            // handler is notified, yet the previous file's tags are still cleared if it had an ID.
            if (codeContext.GetDocumentContext(out documentContext) != VSConstants.S_OK
                || documentContext == null)
                DebugLog.Log(Licensing.Decode("R2g ZX W hcbmZeZ20Z XGhnbV5xbSc."));
            else
            {
                if (documentContext.GetStatementRange(statementStart, statementEnd) != VSConstants.S_OK)
                {
                    DebugLog.Log(Licensing.Decode("R2gZbG1 abV5mXmdtGWtaZ2Be Jw.."));
                    return 0;
                }

                if (documentContext.GetName(enum_GETNAME_TYPE.GN_FILENAME, out caretFileName) != VSConstants.S_OK)
                {
                    DebugLog.Log(Licensing.Decode("R2gZbGhua1 xeGWla bWFnWmZeJw.."));
                    return 0;
                }
            }

            IExpressionsHandler tagger;

            string currentFunctionID = null;
            if (caretFileName != null)
                currentFunctionID = MakeFunctionID(caretFileName, contextInfo[0].bstrFunction, (int)stackDepth);


            // Example: breaking in Foo at depth 0 and then stepping into Bar at depth 1 changes
            // the ID, so the old file's tags are removed before the new ones arrive.
            if (lastFunctionID != currentFunctionID)
            {
                if (lastFileName != null && taggers.TryGetValue(lastFileName.ToLower(), out tagger))
                    tagger.RemoveAllTags();
            }

            // The else belongs to the inner if, so a run event never triggers OnExpressionsDirty;
            // locals are fetched only when the handler asks for them.
            if (caretFileName != null && taggers.TryGetValue(caretFileName.ToLower(), out tagger))
                if (lastEventGuid == runEventGuid || lastEventGuid == runEventGuid2)
                    tagger.OnExitBreakMode();
                else
                    tagger.OnExpressionsDirty(statementStart[0].dwLine, statementStart[0].dwColumn, expressionContext,
                        tagger.WantsLocals() ? GetLocals(currentStackFrame) : new LocalVariable[0]);

            // Recorded even when no handler matched, so the next pass compares against this
            // location.
            lastFunctionID = currentFunctionID;
            lastFileName = caretFileName;

            return 0;
        }

        /// <summary>
        /// Asks the frame for name and type of each property matching the filter, radix 10, timeout
        /// 1000 ms. The count is read from EnumProperties, then again from GetCount, then Next
        /// fills the buffer. Any failure yields an empty array. The result is sized by
        /// actualPropCount, which may be lower than the buffer size.
        /// </summary>
        LocalVariable[] GetLocals(IDebugStackFrame2 stackFrame)
        {
            uint actualPropCount = 0;

            IEnumDebugPropertyInfo2 propertyInfoEnum;
            Int32 result = 0;
            uint propCount = 0;
            Guid filter = localsFilterGuid;


            result = stackFrame.EnumProperties(enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_NAME | enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_TYPE, 10, ref filter, 1000, out propCount, out propertyInfoEnum);

            if (result != VSConstants.S_OK)
            {
                DebugLog.Log(string.Format(
                    Licensing.Decode("P 1piZV5dGW1oGWB ebRl CPm duZj 1e W25gSW toaV5 r bXJ C Z19o KzMZKXF0KTNRdic."),
                    result));
                return new LocalVariable[0];
            }

            if (propertyInfoEnum.GetCount(out propCount) != VSConstants.S_OK)
            {
                DebugLog.Log(Licensing.Decode("P1piZV5 dGW1 oGW BebR lCPmduZj1eW2 5gSWtoaV5rbX JCZ19oKx k8aG5nbSc."));
                return new LocalVariable[0];
            }

            DEBUG_PROPERTY_INFO[] propInfo = new DEBUG_PROPERTY_INFO[propCount];

            if (propertyInfoEnum.Next(propCount, propInfo, out actualPropCount) != VSConstants.S_OK)
            {
                DebugLog.Log(Licensing.Decode("P 1piZV5dG W1oGW JtXmtabV4ZQ j5nbmY9XltuY El raGlea2 1yQmdfaCsn"));
                return new LocalVariable[0];
            }

            LocalVariable[] ret = new LocalVariable[actualPropCount];

            for (int ii = 0; ii < actualPropCount; ii++)
            {
                DEBUG_PROPERTY_INFO di = propInfo[ii];

                ret[ii] = new LocalVariable();
                ret[ii].Expression = di.bstrName;
                // Modified is set only when the type string ends with the decoded suffix; a null
                // type leaves it false.
                ret[ii].Modified = di.bstrType != null && di.bstrType.EndsWith(Licensing.Decode("Vg.."));
            }

            return ret;
        }

    }
}
