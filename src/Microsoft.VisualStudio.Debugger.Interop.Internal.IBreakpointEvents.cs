/*
 * An imported COM callback interface with one Changed method; PreserveSig returns its HRESULT as
 * an int instead of throwing.
 */
using Microsoft.VisualStudio.Debugger.Interop;
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace IxreLix
{
    [Guid("405E9EA6-4CD0-404C-927F-477BF8E09696")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport]
    public interface IBreakpointEvents
    {
        [PreserveSig, MethodImpl(MethodImplOptions.InternalCall)]
        int Changed();
    }
}
