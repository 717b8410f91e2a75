// Stand-in for Visual Studio's debugger as the extension meets it: the shell debugger
// (IVsDebugger, with the internal IDebuggerInternal10/11 it also implements), the automation
// debugger (DTE.Debugger) and a small debuggee whose state the run or test gives: one thread and
// its stack of frames, each with file, function and statement line/column, and its locals. It
// raises break, run and reset events through IDebugEventCallback2.Event to every callback advised,
// under Visual Studio's own event GUIDs: most of them are internal to Visual Studio and in no
// package, so they are taken from the listener that names them. Only the members the extension calls do work;
// the others throw.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Debugger.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;

namespace IxreLix.Host
{
    public class Debugger : IVsDebugger, IDebuggerInternal11, IDebuggerInternal10
    {
        readonly List<IDebugEventCallback2> callbacks = new List<IDebugEventCallback2>();
        public readonly DebugThread Thread = new DebugThread();

        /// <summary>
        /// The thread's frames, innermost first; empty while the debuggee runs.
        /// </summary>
        public List<Frame> Stack = new List<Frame>();

        /// <summary>
        /// The index in Stack of the frame the user looks at.
        /// </summary>
        public int CurrentIndex;

        public Frame CurrentFrame => CurrentIndex < Stack.Count ? Stack[CurrentIndex] : null;

        public IDebugStackFrame2 CurrentStackFrame => CurrentFrame;

        public int AdviseDebugEventCallback(object punkDebuggerEvents)
        {
            callbacks.Add((IDebugEventCallback2)punkDebuggerEvents);
            return VSConstants.S_OK;
        }

        public int UnadviseDebugEventCallback(object punkDebuggerEvents)
        {
            callbacks.Remove((IDebugEventCallback2)punkDebuggerEvents);
            return VSConstants.S_OK;
        }

        static Guid EventGuid(string name)
        {
            return (Guid)typeof(DebuggerEventListener).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        /// <summary>
        /// The debuggee stops (at a breakpoint, or after a step) with the given stack, innermost
        /// frame first.
        /// </summary>
        public void Break(params Frame[] stack)
        {
            Stack = stack.ToList();
            CurrentIndex = 0;
            Raise(EventGuid("breakEventGuid"), enum_EVENTATTRIBUTES.EVENT_SYNC_STOP);
        }

        /// <summary>
        /// The user picks another frame of the stack (0 is the innermost).
        /// </summary>
        public void SelectFrame(int index)
        {
            CurrentIndex = index;
        }

        /// <summary>
        /// The debuggee runs on: the event comes while its frames are still there.
        /// </summary>
        public void Run()
        {
            Raise(EventGuid("runEventGuid"), enum_EVENTATTRIBUTES.EVENT_ASYNCHRONOUS);
            Stack = new List<Frame>();
        }

        /// <summary>
        /// The debugging session ends.
        /// </summary>
        public void Reset()
        {
            Stack = new List<Frame>();
            Raise(EventGuid("resetEventGuid"), enum_EVENTATTRIBUTES.EVENT_SYNCHRONOUS);
        }

        void Raise(Guid riid, enum_EVENTATTRIBUTES attributes)
        {
            foreach (var callback in callbacks.ToArray())
                callback.Event(null, null, null, Thread, new DebugEvent((uint)attributes), ref riid, (uint)attributes);
        }

        public int GetMode(DBGMODE[] pdbgmode) => throw new NotImplementedException();
        public int AdviseDebuggerEvents(IVsDebuggerEvents pSink, out uint pdwCookie) => throw new NotImplementedException();
        public int UnadviseDebuggerEvents(uint dwCookie) => throw new NotImplementedException();
        public int GetDataTipValue(Microsoft.VisualStudio.TextManager.Interop.IVsTextLines pTextBuf, Microsoft.VisualStudio.TextManager.Interop.TextSpan[] pTS, string pszExpression, out string pbstrValue) => throw new NotImplementedException();
        public int QueryStatusForTextPos(VsTextPos[] pTextPos, ref System.Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, System.IntPtr pCmdText) => throw new NotImplementedException();
        public int ExecCmdForTextPos(VsTextPos[] pTextPos, ref System.Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, System.IntPtr pvaIn, System.IntPtr pvaOut) => throw new NotImplementedException();
        public int LaunchDebugTargets(uint cTargets, System.IntPtr rgDebugTargetInfo) => throw new NotImplementedException();
        public int InsertBreakpointByName(ref System.Guid guidLanguage, string pszCodeLocationText) => throw new NotImplementedException();
        public int RemoveBreakpointsByName(ref System.Guid guidLanguage, string pszCodeLocationText) => throw new NotImplementedException();
        public int ToggleBreakpointByName(ref System.Guid guidLanguage, string pszCodeLocationText) => throw new NotImplementedException();
        public int IsBreakpointOnName(ref System.Guid guidLanguage, string pszCodeLocationText, out int pfIsBreakpoint) => throw new NotImplementedException();
        public int ParseFileRedirection(string pszArgs, out string pbstrArgsProcessed, out System.IntPtr phStdInput, out System.IntPtr phStdOutput, out System.IntPtr phStdError) => throw new NotImplementedException();
        public int GetENCUpdate(out object ppUpdate) => throw new NotImplementedException();
        public int AllowEditsWhileDebugging(ref System.Guid guidLanguageService) => throw new NotImplementedException();
    }

    /// <summary>
    /// The debuggee's one thread.
    /// </summary>
    public class DebugThread : IDebugThread2
    {
        public int EnumFrameInfo(enum_FRAMEINFO_FLAGS dwFieldSpec, uint nRadix, out IEnumDebugFrameInfo2 ppEnum) => throw new NotImplementedException();
        public int GetName(out string pbstrName) => throw new NotImplementedException();
        public int SetThreadName(string pszName) => throw new NotImplementedException();
        public int GetProgram(out IDebugProgram2 ppProgram) => throw new NotImplementedException();
        public int CanSetNextStatement(IDebugStackFrame2 pStackFrame, IDebugCodeContext2 pCodeContext) => throw new NotImplementedException();
        public int SetNextStatement(IDebugStackFrame2 pStackFrame, IDebugCodeContext2 pCodeContext) => throw new NotImplementedException();
        public int GetThreadId(out uint pdwThreadId) => throw new NotImplementedException();
        public int Suspend(out uint pdwSuspendCount) => throw new NotImplementedException();
        public int Resume(out uint pdwSuspendCount) => throw new NotImplementedException();
        public int GetThreadProperties(enum_THREADPROPERTY_FIELDS dwFields, THREADPROPERTIES[] ptp) => throw new NotImplementedException();
        public int GetLogicalThread(IDebugStackFrame2 pStackFrame, out IDebugLogicalThread2 ppLogicalThread) => throw new NotImplementedException();
    }

    public class DebugEvent : IDebugEvent2
    {
        readonly uint attributes;

        public DebugEvent(uint attributes)
        {
            this.attributes = attributes;
        }

        public int GetAttributes(out uint pdwAttrib)
        {
            pdwAttrib = attributes;
            return VSConstants.S_OK;
        }
    }

    /// <summary>
    /// One stack frame: where it stands (file, function, 0-based statement line and column) and
    /// its locals.
    /// </summary>
    public class Frame : IDebugStackFrame2
    {
        public readonly string File;
        public readonly string Function;
        public readonly int Line;
        public readonly int Column;
        public readonly List<Variable> Locals;

        public Frame(string file, string function, int line, int column, params Variable[] locals)
        {
            File = file;
            Function = function;
            Line = line;
            Column = column;
            Locals = locals.ToList();
        }

        public int GetExpressionContext(out IDebugExpressionContext2 ppExprCxt)
        {
            ppExprCxt = new ExpressionContext(Locals);
            return VSConstants.S_OK;
        }

        public int GetCodeContext(out IDebugCodeContext2 ppCodeCxt)
        {
            ppCodeCxt = new CodeContext(this);
            return VSConstants.S_OK;
        }

        /// <summary>
        /// The locals, with the fields asked for.
        /// </summary>
        public int EnumProperties(enum_DEBUGPROP_INFO_FLAGS dwFields, uint nRadix, ref Guid guidFilter, uint dwTimeout, out uint pcelt, out IEnumDebugPropertyInfo2 ppEnum)
        {
            // guidFilter is ignored, so every local comes back whichever group (locals, arguments,
            // registers) the filter names, unlike the real frame, which returns only that group;
            // the radix and timeout are ignored too.
            var infos = Locals.Select(v => new Property(v, v.Name, false).Info(dwFields)).ToArray();
            pcelt = (uint)infos.Length;
            ppEnum = new PropertyInfoEnum(infos);
            return VSConstants.S_OK;
        }

        public int GetDocumentContext(out IDebugDocumentContext2 ppCxt) => throw new NotImplementedException();
        public int GetName(out string pbstrName) => throw new NotImplementedException();
        public int GetInfo(enum_FRAMEINFO_FLAGS dwFieldSpec, uint nRadix, FRAMEINFO[] pFrameInfo) => throw new NotImplementedException();
        public int GetPhysicalStackRange(out ulong paddrMin, out ulong paddrMax) => throw new NotImplementedException();
        public int GetLanguageInfo(ref string pbstrLanguage, ref System.Guid pguidLanguage) => throw new NotImplementedException();
        public int GetDebugProperty(out IDebugProperty2 ppProperty) => throw new NotImplementedException();
        public int GetThread(out IDebugThread2 ppThread) => throw new NotImplementedException();
    }

    /// <summary>
    /// A frame's code position: its function, and the document position of its statement.
    /// </summary>
    public class CodeContext : IDebugCodeContext2, IDebugDocumentContext2
    {
        readonly Frame frame;

        public CodeContext(Frame frame)
        {
            this.frame = frame;
        }

        public int GetInfo(enum_CONTEXT_INFO_FIELDS dwFields, CONTEXT_INFO[] pinfo)
        {
            // Only the function name is filled, and dwFields is set to say so; any other field
            // asked for, such as the address or module, stays empty, where a real code context
            // fills them.
            pinfo[0].dwFields = dwFields & enum_CONTEXT_INFO_FIELDS.CIF_FUNCTION;
            if ((dwFields & enum_CONTEXT_INFO_FIELDS.CIF_FUNCTION) != 0)
                pinfo[0].bstrFunction = frame.Function;
            return VSConstants.S_OK;
        }

        public int GetDocumentContext(out IDebugDocumentContext2 ppSrcCxt)
        {
            ppSrcCxt = this;
            return VSConstants.S_OK;
        }

        public int GetStatementRange(TEXT_POSITION[] pBegPosition, TEXT_POSITION[] pEndPosition)
        {
            // Begin and end are the same point, so the statement has no length here, unlike the
            // real engine, whose end position lies at the end of the statement.
            pBegPosition[0].dwLine = (uint)frame.Line;
            pBegPosition[0].dwColumn = (uint)frame.Column;
            pEndPosition[0].dwLine = (uint)frame.Line;
            pEndPosition[0].dwColumn = (uint)frame.Column;
            return VSConstants.S_OK;
        }

        public int GetName(enum_GETNAME_TYPE gnType, out string pbstrFileName)
        {
            // The same stored path is given for every gnType, unlike the real document context,
            // which returns a full path, a base name or a URL according to the type asked for.
            pbstrFileName = frame.File;
            return VSConstants.S_OK;
        }

        public int GetName(out string pbstrName) => throw new NotImplementedException();
        public int Add(ulong dwCount, out IDebugMemoryContext2 ppMemCxt) => throw new NotImplementedException();
        public int Subtract(ulong dwCount, out IDebugMemoryContext2 ppMemCxt) => throw new NotImplementedException();
        public int Compare(enum_CONTEXT_COMPARE Compare, IDebugMemoryContext2[] rgpMemoryContextSet, uint dwMemoryContextSetLen, out uint pdwMemoryContext) => throw new NotImplementedException();
        public int GetLanguageInfo(ref string pbstrLanguage, ref System.Guid pguidLanguage) => throw new NotImplementedException();
        public int GetDocument(out IDebugDocument2 ppDocument) => throw new NotImplementedException();
        public int EnumCodeContexts(out IEnumDebugCodeContexts2 ppEnumCodeCxts) => throw new NotImplementedException();
        public int GetSourceRange(TEXT_POSITION[] pBegPosition, TEXT_POSITION[] pEndPosition) => throw new NotImplementedException();
        public int Compare(enum_DOCCONTEXT_COMPARE Compare, IDebugDocumentContext2[] rgpDocContextSet, uint dwDocContextSetLen, out uint pdwDocContext) => throw new NotImplementedException();
        public int Seek(int nCount, out IDebugDocumentContext2 ppDocContext) => throw new NotImplementedException();
    }

    /// <summary>
    /// The debugger as the automation model (DTE.Debugger) shows it: the current frame.
    /// </summary>
    public class DteDebugger : EnvDTE.Debugger
    {
        readonly Debugger debugger;

        public DteDebugger(Debugger debugger)
        {
            this.debugger = debugger;
        }

        public EnvDTE.StackFrame CurrentStackFrame
        {
            get { return debugger.CurrentFrame == null ? null : new DteStackFrame(debugger.CurrentFrame, (uint)debugger.CurrentIndex + 1); }
            set => throw new NotImplementedException();
        }

        public EnvDTE.Breakpoints Breakpoints => throw new NotImplementedException();
        public EnvDTE.Languages Languages => throw new NotImplementedException();
        public EnvDTE.dbgDebugMode CurrentMode => throw new NotImplementedException();
        public EnvDTE.Process CurrentProcess { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public EnvDTE.Program CurrentProgram { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public EnvDTE.Thread CurrentThread { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public bool HexDisplayMode { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public bool HexInputMode { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public EnvDTE.dbgEventReason LastBreakReason => throw new NotImplementedException();
        public EnvDTE.Breakpoint BreakpointLastHit => throw new NotImplementedException();
        public EnvDTE.Breakpoints AllBreakpointsLastHit => throw new NotImplementedException();
        public EnvDTE.Processes DebuggedProcesses => throw new NotImplementedException();
        public EnvDTE.Processes LocalProcesses => throw new NotImplementedException();
        public EnvDTE.DTE DTE => throw new NotImplementedException();
        public EnvDTE.DTE Parent => throw new NotImplementedException();
        public EnvDTE.Expression GetExpression(string ExpressionText, bool UseAutoExpandRules, int Timeout) => throw new NotImplementedException();
        public void DetachAll() => throw new NotImplementedException();
        public void StepInto(bool WaitForBreakOrEnd) => throw new NotImplementedException();
        public void StepOver(bool WaitForBreakOrEnd) => throw new NotImplementedException();
        public void StepOut(bool WaitForBreakOrEnd) => throw new NotImplementedException();
        public void Go(bool WaitForBreakOrEnd) => throw new NotImplementedException();
        public void Break(bool WaitForBreakMode) => throw new NotImplementedException();
        public void Stop(bool WaitForDesignMode) => throw new NotImplementedException();
        public void SetNextStatement() => throw new NotImplementedException();
        public void RunToCursor(bool WaitForBreakOrEnd) => throw new NotImplementedException();
        public void ExecuteStatement(string Statement, int Timeout, bool TreatAsExpression) => throw new NotImplementedException();
        public void TerminateAll() => throw new NotImplementedException();
    }

    /// <summary>
    /// A frame as the automation model shows it; Depth counts from 1 at the innermost frame.
    /// </summary>
    public class DteStackFrame : EnvDTE90a.StackFrame2
    {
        readonly Frame frame;

        public DteStackFrame(Frame frame, uint depth)
        {
            this.frame = frame;
            Depth = depth;
        }

        public uint Depth { get; }
        public string FunctionName => frame.Function;
        public string FileName => frame.File;
        public uint LineNumber => (uint)frame.Line + 1;

        public string Language => throw new NotImplementedException();
        public string ReturnType => throw new NotImplementedException();
        public EnvDTE.Expressions Locals => throw new NotImplementedException();
        public EnvDTE.Expressions Arguments => throw new NotImplementedException();
        public string Module => throw new NotImplementedException();
        public EnvDTE.DTE DTE => throw new NotImplementedException();
        public EnvDTE.Thread Parent => throw new NotImplementedException();
        public EnvDTE.StackFrames Collection => throw new NotImplementedException();
        public bool UserCode => throw new NotImplementedException();
        public EnvDTE.Expressions get_Locals2(bool AllowAutoFuncEval) => throw new NotImplementedException();
        public EnvDTE.Expressions get_Arguments2(bool AllowAutoFuncEval) => throw new NotImplementedException();
    }
}
