using System.Runtime.InteropServices;

namespace IxreLix
{
    /// <summary>
    /// The service type under which the package offers EnsurePackageService; asking for it loads
    /// the package first.
    /// </summary>
    [Guid("4d0b5b39-8c5e-4a7e-9d25-2f4b0f6f1e53")]
    interface SID_InlineWatchEnsurePackageService
    {
    }

    [Guid("b3e2a6c1-5f0d-4c8b-8a3e-7d9c1f2e4a60")]
    interface IInlineWatchEnsurePackage
    {
        int GetSomething();
    }
}
