/*
 * Declares an imported COM breakpoint interface, found by its GUID, whose read-only getters give
 * the code context, kind, parent breakpoint, enabled flag and child breakpoints. Because it is
 * IUnknown-based, members are called by declaration order, so the getters must stay in this order
 * to match the native layout.
 */
using Microsoft.VisualStudio.Debugger.Interop;
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace IxreLix
{
    [Guid("17AE185F-980F-4262-A3F0-0D3DEB2CF79A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport]
    public interface IBreakpoint
    {
        [DispId(0x60010000)]
        IDebugCodeContext2 CodeContext { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(0x60010001)]
        [ComAliasName("Microsoft.VisualStudio.Debugger.Interop.Internal.EBreakpointType")]
        EBreakpointType Type { [MethodImpl(MethodImplOptions.InternalCall)] [return: ComAliasName("Microsoft.VisualStudio.Debugger.Interop.Internal.EBreakpointType")] get; }

        [DispId(0x60010002)]
        IBreakpoint Parent { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] get; }

        /// <summary>
        /// The enabled state arrives as an int rather than a bool.
        /// </summary>
        [DispId(0x60010003)]
        int IsEnabled { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(0x60010004)]
        Array Children { [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }
}
