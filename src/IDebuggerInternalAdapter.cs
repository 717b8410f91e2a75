using Microsoft.VisualStudio.Debugger.Interop;

namespace IxreLix
{
    /// <summary>
    /// The current stack frame, whichever version of the debugger's internal interface serves it.
    /// </summary>
    public interface IDebuggerInternalAdapter
    {
        IDebugStackFrame2 CurrentStackFrame { get; }
    }
}
