using System;
using System.ComponentModel.Design;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell;

namespace IxreLix
{
    /// <summary>
    /// The package Visual Studio loads. It owns the log, the settings at start, the two menu
    /// commands and the ensure-package service; every part of the extension reaches it through
    /// Instance.
    /// </summary>
    [PackageRegistration(UseManagedResourcesOnly = true)]
    [InstalledProductRegistration("#110", "#112", "1.0", IconResourceID = 400)]
    [ProvideMenuResource("Menus.ctmenu", 1)]
    [ProvideService(typeof(SID_InlineWatchEnsurePackageService))]
    [Guid(zz1f9z.PackageGuidString)]
    public sealed class IxreLixPackage : Package
    {
        public static IxreLixPackage Instance { get; private set; }

        /// <summary>
        /// Initialization, run by the shell once the package is sited.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            Instance = this;
            new DebugLog();
            DebugLog.Log("Initializing the package.");
            ((IServiceContainer)this).AddService(typeof(SID_InlineWatchEnsurePackageService), new EnsurePackageService(), true);
            Settings.Load();
            Settings.CheckTrial(false, false);
            ExtensionCommands.Initialize(this);
        }

        public object GetServiceObject(Type serviceType)
        {
            return GetService(serviceType);
        }

        /// <summary>
        /// The settings switched the values on.
        /// </summary>
        public void Enable()
        {
            DebugLog.Log("Values enabled.");
        }

        /// <summary>
        /// The settings switched the values off, or the trial expired.
        /// </summary>
        public void Disable()
        {
            DebugLog.Log("Values disabled.");
        }

        /// <summary>
        /// The rules changed: the values are computed again.
        /// </summary>
        public void Refresh()
        {
            DebugLog.Log("Values refreshed.");
        }
    }
}
