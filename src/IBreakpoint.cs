/*
 * Declares a GUID-bound COM interface through which managed code reads a breakpoint's code
 * context, kind and enabled state, and its place in a parent/child tree. Because the interface is
 * IUnknown-only, calls go through the vtable, so member order, not DispId, decides which slot each
 * getter reaches.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Debugger.Interop;

namespace IxreLix
{
    [ComImport]
    [Guid("17AE185F-980F-4262-A3F0-0D3DEB2CF79A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IBreakpoint
    {
        [DispId(1610678272)]
        IDebugCodeContext2 CodeContext
        {
            // InternalCall on a ComImport member means there is no managed body; the runtime
            // routes the getter to the COM object.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(1610678273)]
        [ComAliasName("Microsoft.VisualStudio.Debugger.Interop.Internal.EBreakpointType")]
        EBreakpointType Type
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("Microsoft.VisualStudio.Debugger.Interop.Internal.EBreakpointType")]
            get;
        }

        [DispId(1610678274)]
        IBreakpoint Parent
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(1610678275)]
        int IsEnabled
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        /// <summary>
        /// This is an untyped Array, so callers must cast its elements themselves.
        /// </summary>
        [DispId(1610678276)]
        Array Children
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
    }

}
