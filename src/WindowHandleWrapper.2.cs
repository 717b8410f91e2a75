/*
 * Wraps a raw window handle in IWin32Window for Windows Forms calls that expect an owner window.
 */
using System;
using System.Windows.Forms;

namespace IxreLix
{
    class WindowHandleWrapper : IWin32Window
    {
        IntPtr handle;

        public WindowHandleWrapper(IntPtr handle)
        {
            this.handle = handle;
        }

        public IntPtr Handle
        {
            get { return handle; }
        }
    }
}
