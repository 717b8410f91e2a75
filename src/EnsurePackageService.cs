/*
 * Provides the ensure-package service; GetSomething always returns the constant 1.
 */
namespace IxreLix
{
    class EnsurePackageService : SID_InlineWatchEnsurePackageService, IInlineWatchEnsurePackage
    {
        public int GetSomething()
        {
            return 1;
        }
    }
}
