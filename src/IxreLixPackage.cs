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
    [Guid(PackageGuids.PackageGuidString)]
    public sealed class IxreLixPackage : Package
    {
        public static IxreLixPackage Instance { get; private set; }

        /// <summary>
        /// The one debugger event listener; it hands the debugger's events to the handler
        /// registered for each file.
        /// </summary>
        DebuggerEventListener listener;

        /// <summary>
        /// The pipe to a test harness: ValueTagger writes the displayed values to it while the
        /// harness's DTE global exists, and connects it on its first write.
        /// </summary>
        internal readonly NamedPipeClientStream QAPipe = new NamedPipeClientStream(".", "IxreLixQA", PipeDirection.Out);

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
            listener = new DebuggerEventListener(this);
            Settings.CheckTrial(false, false);
            ExtensionCommands.Initialize(this);
        }

        public object GetServiceObject(Type serviceType)
        {
            return GetService(serviceType);
        }

        /// <summary>
        /// Connects the listener to the DTE and the debugger, once, before the first handler.
        /// </summary>
        public void EnsureInitialized()
        {
            listener.Connect();
        }

        public void EnsureEventsRegistered()
        {
            listener.Connect();
        }

        /// <summary>
        /// Registers the handler of a file, replacing any earlier one.
        /// </summary>
        internal void ForceNewExpressionHandler(string fileName, IExpressionsHandler handler)
        {
            listener.RegisterTagger(fileName, handler);
        }

        public void UnForceExpressionHandler(string fileName)
        {
            listener.UnregisterTagger(fileName);
        }

        /// <summary>
        /// Refreshes the values once, after the given delay.
        /// </summary>
        public void StartRefreshTimer(int milliseconds)
        {
            listener.StartRefreshTimer(milliseconds);
        }

        public bool IsDarkTheme()
        {
            return listener.IsDarkTheme();
        }

        public void HardResetAll()
        {
            listener.HardResetAll();
        }

        /// <summary>
        /// The settings switched the values on: they are shown again.
        /// </summary>
        public void Enable()
        {
            listener.Refresh();
        }

        /// <summary>
        /// The settings switched the values off, or the trial expired: the values go.
        /// </summary>
        public void Disable()
        {
            listener.RemoveAllTags();
        }

        /// <summary>
        /// The rules changed: the values are computed again.
        /// </summary>
        public void Refresh()
        {
            listener.Refresh();
        }
    }
}
