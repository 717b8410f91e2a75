/*
 * Wraps an IDebuggerInternal10 behind IDebuggerInternalAdapter, so callers get the current stack
 * frame the same way whatever the debugger version; each read is forwarded.
 */
using Microsoft.VisualStudio.Debugger.Interop;


namespace IxreLix
{
    public class DebuggerInternal10Adapter : IDebuggerInternalAdapter
    {
        private readonly IDebuggerInternal10 debugger;

        public DebuggerInternal10Adapter(IDebuggerInternal10 debugger)
        {
            this.debugger = debugger;
        }

        public IDebugStackFrame2 CurrentStackFrame
        {
            get { return this.debugger.CurrentStackFrame; }
        }
    }
}
