/*
 * Two enums that number breakpoint filter kinds (NONE, then enabled state, condition, hit count,
 * constraints and action) and breakpoint edit operations, each counting up from zero.
 */
using Microsoft.VisualStudio.Debugger.Interop;

using System.Windows.Threading;

namespace IxreLix
{
    public enum BREAKPOINT_FILTER_TYPE
    {
        NONE                   = 0,
        IS_ENABLED             = 1,
        IS_CONDITION           = 2,
        IS_HIT_COUNT           = 3,
        IS_CONSTRAINTS         = 4,
        IS_ACTION              = 5,
    }
    
    public enum BREAKPOINT_EDIT_OPERATION
    {
        Edit_Location  = 0,
        Edit_Condition = 1,
        Edit_HitCount  = 2,
        Edit_Constraint = 3,
        Edit_Action     = 4,
        Edit_Labels     = 5,
        Edit_Export     = 6,
    }
}
