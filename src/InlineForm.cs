using System;
using System.Windows.Forms;
namespace IxreLix {
    /// <summary>
    /// Wraps a raw window handle so it can be passed where WinForms expects IWin32Window.
    /// </summary>
    class InlineForm : IWin32Window {
	private IntPtr m_handle;
	public InlineForm(IntPtr handle) {
	    m_handle = handle;
	}
	public IntPtr Handle {
	    get {
		return m_handle;
	    }
	}
    }
}
