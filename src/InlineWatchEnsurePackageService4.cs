/*
 * Implements the package service interface; GetSomething always returns the constant 1.
 */
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;

namespace IxreLix
{
    class InlineWatchEnsurePackageService4 : SID_InlineWatchEnsurePackageService, IInlineWatchEnsurePackage {
	public int GetSomething() {
	    return 1;
	}
    }
}
