using System;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Shell;

namespace IxreLix
{
    /// <summary>
    /// Command handler
    /// </summary>
    internal sealed class ExtensionCommands
    {
        /// <summary>
        /// Command ID.
        /// </summary>
        public const int IxreLixConfigure = 0x0100;
        public const int IxreLixToggleDisplay = 0x0101;

        /// <summary>
        /// Command menu group (command set GUID).
        /// </summary>
        public static readonly Guid CommandSet = new Guid("{6f32b682-71d3-40fc-ad86-d8dcec3f04e6}");

        /// <summary>
        /// VS Package that provides this command, not null.
        /// </summary>
        private readonly Package _package;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtensionCommands"/> class.
        /// Adds our command handlers for menu (commands must exist in the command table file)
        /// </summary>
        /// <param name="package">Owner package, not null.</param>
        private ExtensionCommands(Package package)
        {
            if (package == null)
            {
                throw new ArgumentNullException(nameof(package));
            }

            _package = package;

            // When ErrorReportForm.IsDisabled is set, no commands are registered, so neither menu item exists or
            // gets a handler.
            if (ErrorReportForm.IsDisabled)
                return;

            // A failure here is passed to ErrorReportForm.ReportError and not thrown, so package load goes on; a
            // command added before the failure stays registered.
            try {
                OleMenuCommandService commandService = this.ServiceProvider.GetService(typeof(IMenuCommandService)) as OleMenuCommandService;
                if (commandService != null) {
                    DebugLog.Log("Adding ToggleDisplay command!");
                    var menuCommandID = new CommandID(CommandSet, IxreLixToggleDisplay);
                    var menuItem = new OleMenuCommand(ToggleDisplayCallback, menuCommandID);
                    commandService.AddCommand(menuItem);

                    // The check mark is not stored on the command. It is read from Settings.IsEnabled
                    // each time the menu asks for status.
                    menuItem.BeforeQueryStatus += (object sender, EventArgs evt) => {
                        if (ErrorReportForm.IsDisabled)
                            return;

                        try {
                            // The sender is always the toggle command, because this handler is
                            // attached only to it.
                            var command = (OleMenuCommand)sender;
                            command.Checked = Settings.IsEnabled;
                        } catch (System.Exception exception) {
                            ErrorReportForm.ReportError(exception);
                        }
                    };

                    // The locals are reused for the second command. It has no status handler, so
                    // its check mark never changes.
                    menuCommandID = new CommandID(CommandSet, IxreLixConfigure);
                    menuItem = new OleMenuCommand(ConfigureCallback, menuCommandID);
                    commandService.AddCommand(menuItem);
                    DebugLog.Log("Completed adding IxreLixConfigure command!");

                } else {
                    // Without the service, neither command is added and nothing is thrown; this
                    // log line is the only trace.
                    DebugLog.Log("WARNING!: OleMenuCommandService could not be located!");
                }
            } catch (System.Exception exception) {
				ErrorReportForm.ReportError(exception);
			}
        }

        /// <summary>
        /// Gets the instance of the command.
        /// </summary>
        public static ExtensionCommands Instance
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the service provider from the owner package.
        /// </summary>
        private IServiceProvider ServiceProvider => _package;

        /// <summary>
        /// Initializes the singleton instance of the command.
        /// </summary>
        /// <param name="package">Owner package, not null.</param>
        public static void Initialize(Package package)
        {
            // Each call builds a new instance that registers the commands again and replaces the
            // previous Instance.
            Instance = new ExtensionCommands(package);
        }

        /// <summary>
        /// This function is the callback used to execute the command when the menu item is clicked.
        /// See the constructor to see how the menu item is associated with this function using
        /// OleMenuCommandService service and MenuCommand class.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event args.</param>
        private void ConfigureCallback(object sender, EventArgs e)
        {
            DebugLog.Log("Configure() command invoked!");

            OptionsForm.ShowOptions();

            DebugLog.Log("Configure() command completed!");
        }

        /// <summary>
        /// This function is the callback used to execute the command when the menu item is clicked.
        /// See the constructor to see how the menu item is associated with this function using
        /// OleMenuCommandService service and MenuCommand class.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event args.</param>
        private void ToggleDisplayCallback(object sender, EventArgs e)
        {
            DebugLog.Log("Toggling display!");

            // The toggle does nothing while ErrorReportForm.CheckDisabled() returns true; only the two log lines
            // appear.
            if (!ErrorReportForm.CheckDisabled()) {
                Settings.Load();
                // IsEnabled is inverted only between Load and Save. The menu check mark shows the
                // new value the next time the menu opens.
                Settings.SetEnabled(!Settings.IsEnabled);
                Settings.Save();
            }

            DebugLog.Log("Display Toggled!");
        }
    }
}
