/*
 * A sequential struct, packed to 8 bytes, pairing a BSTR-marshalled moniker with a position.
 */
using Microsoft.VisualStudio.Debugger.Interop;

using System.Runtime.InteropServices;

namespace IxreLix
{
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct DataTipIdentity
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string moniker;
        public uint position;
    }
}
