/*
 * Exposes a raw window handle through IWin32Window, the owner type Windows Forms accepts.
 */
using Microsoft.VisualStudio.Debugger.Interop;
using System;
using System.Windows.Forms;

namespace IxreLix
{
	class WindowHandleWrapper : IWin32Window
	{
		private IntPtr handle;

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
