// Visual Studio's internal debugger interfaces (versions 10 and 11), which no package serves: the
// shell debugger implements them, and the extension reads only the current stack frame. Compiled
// into the extension (src/IxreLix.csproj) and implemented by the debugger stand-in.
using Microsoft.VisualStudio.Debugger.Interop;

namespace IxreLix
{
    public interface IDebuggerInternal10
    {
        IDebugStackFrame2 CurrentStackFrame { get; }
    }

    public interface IDebuggerInternal11
    {
        IDebugStackFrame2 CurrentStackFrame { get; }
    }
}
