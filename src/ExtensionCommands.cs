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


		/// <summary>
		/// Command ID of the toggle command; like the configure ID, it must exist in the command
		/// table file.
		/// </summary>
		public const int IxreLixToggleDisplay = 0x101;

		/// <summary>
		/// Command menu group (command set GUID).
		/// </summary>
		public static readonly Guid CommandSet = new Guid("66b07fc7-a235-4719-aaa6-9820ed5668f1");

		/// <summary>
		/// VS Package that provides this command, not null.
		/// </summary>
		private readonly Package package;

		/// <summary>
		/// Initializes a new instance of the ExtensionCommands class.
		/// Adds our command handlers for menu (commands must exist in the command table file)
		/// </summary>
		/// <param name="package">Owner package, not null.</param>
		private ExtensionCommands(Package package)
		{
			if (package == null)
				throw new ArgumentNullException("package");

			this.package = package;

			// When disabled, the package is kept but no commands are registered.
			if (ErrorReportForm.IsDisabled)
				return;
	
			try
			{
				// The "as" cast yields null for a service that is not an OleMenuCommandService;
				// then nothing is registered and only a log line is written.
				var commandService = ServiceProvider.GetService(typeof(IMenuCommandService)) as OleMenuCommandService;
				if (commandService != null)
				{
					DebugLog.Log("Menu command service is non-null.");

					CommandID menuCommandIDToggleDisplay =
						new CommandID(CommandSet, IxreLixToggleDisplay);

					var toggleDisplayCmd = new OleMenuCommand(this.OnToggleDisplay, menuCommandIDToggleDisplay);
					commandService.AddCommand(toggleDisplayCmd);

					// Reads the setting each time the menu queries status, so the check mark
					// follows the current value; when disabled, Checked is left unchanged.
					toggleDisplayCmd.BeforeQueryStatus += delegate(object sender, EventArgs evt)
					{
						if (ErrorReportForm.IsDisabled) {
							return;
						}
						try {
							var cmd = (OleMenuCommand)sender;
							cmd.Checked = Settings.IsEnabled;
						}
						catch (Exception e)
						{
							ErrorReportForm.ReportError(e);
						}
					};

					CommandID menuCommandID = new CommandID(CommandSet, IxreLixConfigure);

					var configureCmd = new OleMenuCommand(this.OnConfigure, menuCommandID);
					commandService.AddCommand(configureCmd);

					DebugLog.Log("Initialized ExtensionCommands.");
				}
				else
					DebugLog.Log("Menu command service is null.");
			}
			catch (Exception e)
			{
				// Registration failures go to ErrorReportForm.ReportError instead of escaping; commands added
				// before the failure stay registered.
				ErrorReportForm.ReportError(e);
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
		private IServiceProvider ServiceProvider
		{
			get
			{
				return package;
			}
		}

		/// <summary>
		/// Initializes the singleton instance of the command.
		/// </summary>
		/// <param name="package">Owner package, not null.</param>
		public static void Initialize(Package package)
		{
			// Each call replaces Instance with a new object.
			Instance = new ExtensionCommands(package);
		}

		/// <summary>
		/// Handles the configure command.
		/// </summary>
		private void OnConfigure(object sender, EventArgs e)
		{
			DebugLog.Log("Running spillexed state machine to reset connection...");
			OptionsForm.ShowOptions();
			DebugLog.Log("Spill reset done.");
		}

		private void OnToggleDisplay(object sender, EventArgs e)
		{
			DebugLog.Log("Toggling display of IxreLix window...");
			if (!ErrorReportForm.CheckDisabled())
			{
				// Loads before flipping so the toggle starts from the stored value; Save then
				// persists it.
				Settings.Load();
				Settings.SetEnabled(!Settings.IsEnabled);
				Settings.Save();
			}
			DebugLog.Log("Toggling done.");
		}
	}
}
