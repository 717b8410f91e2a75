/*
 * Implements IInlineWatchEnsurePackage on its base class; GetSomething returns the constant 1.
 */
namespace IxreLix
{
    class EnsurePackageService : SID_InlineWatchEnsurePackageService, IInlineWatchEnsurePackage
    {
        public int GetSomething() { return 1; }
    }
}
