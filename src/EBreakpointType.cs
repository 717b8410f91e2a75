/*
 * Breakpoint kinds numbered 0 to 5, as IBreakpoint.Type returns them; EBreakpointType_LAST follows
 * them.
 */
namespace IxreLix
{
    public enum EBreakpointType
    {
        NoBreakpointType = 0,
        PendingBreakpoint = 1,
        BoundBreakpoint = 2,
        ErrorBreakpoint = 3,
        WarningBreakpoint = 4,
        BreakpointGroup = 5,
        EBreakpointType_LAST = 6
    }
}
