using System;
using System.Windows.Forms;

namespace IxreLix
{
    /// <summary>
    /// Wraps a raw window handle so it can be passed where WinForms expects an IWin32Window.
    /// </summary>
    class zz1d1z : IWin32Window
    {
        IntPtr handle;

        public zz1d1z(IntPtr handle)
        {
            this.handle = handle;
        }

        public IntPtr Handle
        {
            get { return handle; }
        }
    }
}
