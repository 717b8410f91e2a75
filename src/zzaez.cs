using System;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Shell;

namespace IxreLix
{
    /// <summary>
    /// Command handler
    /// </summary>
    internal sealed class zzaez
    {
        /// <summary>
        /// Command ID.
        /// </summary>
        public const int IxreLixConfigure = 0x0100;
        public const int IxreLixToggleDisplay = 0x0101;

        /// <summary>
        /// Command menu group (command set GUID).
        /// </summary>
        public static readonly Guid zzb1z = new Guid("{6f32b682-71d3-40fc-ad86-d8dcec3f04e6}");

        /// <summary>
        /// VS Package that provides this command, not null.
        /// </summary>
        private readonly Package _package;

        /// <summary>
        /// Initializes a new instance of the <see cref="zzaez"/> class.
        /// Adds our command handlers for menu (commands must exist in the command table file)
        /// </summary>
        /// <param name="package">Owner package, not null.</param>
        private zzaez(Package package)
        {
            if (package == null)
            {
                throw new ArgumentNullException(nameof(package));
            }

            _package = package;

            // When zz51z.zz54z is set, no commands are registered, so neither menu item exists or
            // gets a handler.
            if (zz51z.zz54z)
                return;

            // A failure here is passed to zz51z.zz67z and not thrown, so package load goes on; a
            // command added before the failure stays registered.
            try {
                OleMenuCommandService commandService = this.ServiceProvider.GetService(typeof(IMenuCommandService)) as OleMenuCommandService;
                if (commandService != null) {
                    zze5z.zze9z("Adding ToggleDisplay command!");
                    var menuCommandID = new CommandID(zzb1z, IxreLixToggleDisplay);
                    var menuItem = new OleMenuCommand(ToggleDisplayCallback, menuCommandID);
                    commandService.AddCommand(menuItem);

                    // The check mark is not stored on the command. It is read from zz149z.zz14dz
                    // each time the menu asks for status.
                    menuItem.BeforeQueryStatus += (object sender, EventArgs evt) => {
                        if (zz51z.zz54z)
                            return;

                        try {
                            // The sender is always the toggle command, because this handler is
                            // attached only to it.
                            var command = (OleMenuCommand)sender;
                            command.Checked = zz149z.zz14dz;
                        } catch (System.Exception exception) {
                            zz51z.zz67z(exception);
                        }
                    };

                    // The locals are reused for the second command. It has no status handler, so
                    // its check mark never changes.
                    menuCommandID = new CommandID(zzb1z, IxreLixConfigure);
                    menuItem = new OleMenuCommand(ConfigureCallback, menuCommandID);
                    commandService.AddCommand(menuItem);
                    zze5z.zze9z("Completed adding IxreLixConfigure command!");

                } else {
                    // Without the service, neither command is added and nothing is thrown; this
                    // log line is the only trace.
                    zze5z.zze9z("WARNING!: OleMenuCommandService could not be located!");
                }
            } catch (System.Exception exception) {
				zz51z.zz67z(exception);
			}
        }

        /// <summary>
        /// Gets the instance of the command.
        /// </summary>
        public static zzaez Instance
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
        public static void zzb3z(Package package)
        {
            // Each call builds a new instance that registers the commands again and replaces the
            // previous Instance.
            Instance = new zzaez(package);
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
            zze5z.zze9z("Configure() command invoked!");

            zzfz.zz41z();

            zze5z.zze9z("Configure() command completed!");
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
            zze5z.zze9z("Toggling display!");

            // The toggle does nothing while zz51z.zz65z() returns true; only the two log lines
            // appear.
            if (!zz51z.zz65z()) {
                zz149z.zz180z();
                // zz14dz is inverted only between zz180z and zz17fz. The menu check mark shows the
                // new value the next time the menu opens.
                zz149z.zz182z(!zz149z.zz14dz);
                zz149z.zz17fz();
            }

            zze5z.zze9z("Display Toggled!");
        }
    }
}
