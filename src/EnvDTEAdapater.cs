/*
 * Two adapters expose one IDebuggerInternalAdapter over two different debugger interfaces. Each
 * keeps the object it was given and forwards CurrentStackFrame to it on every read, with nothing
 * cached.
 */
using System.Diagnostics;

namespace IxreLix
{
    public class DebuggerInternal11Adapter : IDebuggerInternalAdapter
    {
        private readonly IDebuggerInternal11 m_Debugger;

        public DebuggerInternal11Adapter(IDebuggerInternal11 debugger) => m_Debugger = debugger;

        /// <summary>
        /// The constructor has no null check, so a null debugger shows up only when this getter
        /// runs.
        /// </summary>
        public Microsoft.VisualStudio.Debugger.Interop.IDebugStackFrame2 CurrentStackFrame { get => m_Debugger.CurrentStackFrame; }
    }

    public class DebuggerInternal10Adapter : IDebuggerInternalAdapter
    {
        private readonly IDebuggerInternal10 m_Debugger;

        public DebuggerInternal10Adapter(IDebuggerInternal10 debugger) => m_Debugger = debugger;

        public Microsoft.VisualStudio.Debugger.Interop.IDebugStackFrame2 CurrentStackFrame { get => m_Debugger.CurrentStackFrame; }
    }
}
