/*
 * Wraps an IDebuggerInternal11 behind IDebuggerInternalAdapter, so callers get the current stack
 * frame the same way whatever the debugger version; each read is forwarded.
 */
using Microsoft.VisualStudio.Debugger.Interop;


namespace IxreLix
{
    public class DebuggerInternal11Adapter : IDebuggerInternalAdapter
    {
        private readonly IDebuggerInternal11 debugger;

        public DebuggerInternal11Adapter(IDebuggerInternal11 debugger)
        {
            this.debugger = debugger;
        }

        public IDebugStackFrame2 CurrentStackFrame
        {
            get { return this.debugger.CurrentStackFrame; }
        }
    }
}
