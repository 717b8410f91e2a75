// Stand-in for Visual Studio's automation model (EnvDTE's DTE2), as the stand-in host hands it
// to the package: its version, main window, named commands, debugger and events. Only the
// members the extension calls do work; the others throw.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace IxreLix.Host
{
    public class Dte : EnvDTE80.DTE2
    {
        public readonly CommandTable CommandTable = new CommandTable();

        public Dte(string version, Form mainWindow)
        {
            Version = version;
            MainWindow = new MainWindow(mainWindow);
        }

        public string Name => throw new NotImplementedException();
        public string FileName => throw new NotImplementedException();
        public string Version { get; set; }
        public object CommandBars => throw new NotImplementedException();
        public EnvDTE.Windows Windows => throw new NotImplementedException();
        public EnvDTE.Events Events { get; } = new Events();
        public EnvDTE.AddIns AddIns => throw new NotImplementedException();
        public EnvDTE.Window MainWindow { get; }
        public EnvDTE.Window ActiveWindow => throw new NotImplementedException();
        public EnvDTE.vsDisplay DisplayMode { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public EnvDTE.Solution Solution => throw new NotImplementedException();
        public EnvDTE.Commands Commands => CommandTable;
        public EnvDTE.Properties get_Properties(string Category, string Page) => throw new NotImplementedException();
        public EnvDTE.SelectedItems SelectedItems => throw new NotImplementedException();
        public string CommandLineArguments => throw new NotImplementedException();
        public bool get_IsOpenFile(string ViewKind, string FileName) => throw new NotImplementedException();
        public EnvDTE.DTE DTE => throw new NotImplementedException();
        public int LocaleID => throw new NotImplementedException();
        public EnvDTE.WindowConfigurations WindowConfigurations => throw new NotImplementedException();
        public EnvDTE.Documents Documents => throw new NotImplementedException();
        public EnvDTE.Document ActiveDocument => throw new NotImplementedException();
        public EnvDTE.Globals Globals => throw new NotImplementedException();
        public EnvDTE.StatusBar StatusBar => throw new NotImplementedException();
        public string FullName => throw new NotImplementedException();
        public bool UserControl { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public EnvDTE.ObjectExtenders ObjectExtenders => throw new NotImplementedException();
        public EnvDTE.Find Find => throw new NotImplementedException();
        public EnvDTE.vsIDEMode Mode => throw new NotImplementedException();
        public EnvDTE.ItemOperations ItemOperations => throw new NotImplementedException();
        public EnvDTE.UndoContext UndoContext => throw new NotImplementedException();
        public EnvDTE.Macros Macros => throw new NotImplementedException();
        public object ActiveSolutionProjects => throw new NotImplementedException();
        public EnvDTE.DTE MacrosIDE => throw new NotImplementedException();
        public string RegistryRoot => throw new NotImplementedException();
        public EnvDTE.DTE Application => throw new NotImplementedException();
        public EnvDTE.ContextAttributes ContextAttributes => throw new NotImplementedException();
        public EnvDTE.SourceControl SourceControl => throw new NotImplementedException();
        public bool SuppressUI { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        /// <summary>
        /// Stays null until the host sets it, whereas Visual Studio's DTE always supplies a
        /// Debugger and offers no setter for it.
        /// </summary>
        public EnvDTE.Debugger Debugger { get; set; }
        public string Edition => throw new NotImplementedException();
        public EnvDTE80.ToolWindows ToolWindows => throw new NotImplementedException();
        public void Quit() => throw new NotImplementedException();
        public object GetObject(string Name) => throw new NotImplementedException();
        public EnvDTE.Window OpenFile(string ViewKind, string FileName) => throw new NotImplementedException();
        public void ExecuteCommand(string CommandName, string CommandArgs) => throw new NotImplementedException();
        public EnvDTE.wizardResult LaunchWizard(string VSZFile, ref object[] ContextParams) => throw new NotImplementedException();
        public string SatelliteDllPath(string Path, string Name) => throw new NotImplementedException();
        public uint GetThemeColor(EnvDTE80.vsThemeColors Element) => throw new NotImplementedException();
    }

    /// <summary>
    /// The events the extension hooks: the solution's and the environment's.
    /// </summary>
    public class Events : EnvDTE.Events
    {
        public EnvDTE.CommandBarEvents get_CommandBarEvents(object CommandBarControl) => throw new NotImplementedException();
        public EnvDTE.CommandEvents get_CommandEvents(string Guid, int ID) => throw new NotImplementedException();
        public EnvDTE.SelectionEvents SelectionEvents => throw new NotImplementedException();
        public EnvDTE.SolutionEvents SolutionEvents { get; } = new SolutionEvents();
        public EnvDTE.BuildEvents BuildEvents => throw new NotImplementedException();
        public EnvDTE.WindowEvents get_WindowEvents(EnvDTE.Window WindowFilter) => throw new NotImplementedException();
        public EnvDTE.OutputWindowEvents get_OutputWindowEvents(string Pane) => throw new NotImplementedException();
        public EnvDTE.FindEvents FindEvents => throw new NotImplementedException();
        public EnvDTE.TaskListEvents get_TaskListEvents(string Filter) => throw new NotImplementedException();
        public EnvDTE.DTEEvents DTEEvents { get; } = new DTEEvents();
        public EnvDTE.DocumentEvents get_DocumentEvents(EnvDTE.Document Document) => throw new NotImplementedException();
        public EnvDTE.ProjectItemsEvents SolutionItemsEvents => throw new NotImplementedException();
        public EnvDTE.ProjectItemsEvents MiscFilesEvents => throw new NotImplementedException();
        public EnvDTE.DebuggerEvents DebuggerEvents => throw new NotImplementedException();
        public EnvDTE.TextEditorEvents get_TextEditorEvents(EnvDTE.TextDocument TextDocumentFilter) => throw new NotImplementedException();
        public object GetObject(string Name) => throw new NotImplementedException();
    }

    /// <summary>
    /// Only Opened and AfterClosing ever fire here, and only when the host calls RaiseOpened or
    /// RaiseAfterClosing; Visual Studio also raises BeforeClosing, QueryCloseSolution, Renamed and
    /// the project events, which this stub never does.
    /// </summary>
    public class SolutionEvents : EnvDTE.SolutionEvents
    {
        public event EnvDTE._dispSolutionEvents_OpenedEventHandler Opened;
        public event EnvDTE._dispSolutionEvents_AfterClosingEventHandler AfterClosing;
        public event EnvDTE._dispSolutionEvents_BeforeClosingEventHandler BeforeClosing;
        public event EnvDTE._dispSolutionEvents_QueryCloseSolutionEventHandler QueryCloseSolution;
        public event EnvDTE._dispSolutionEvents_RenamedEventHandler Renamed;
        public event EnvDTE._dispSolutionEvents_ProjectAddedEventHandler ProjectAdded;
        public event EnvDTE._dispSolutionEvents_ProjectRemovedEventHandler ProjectRemoved;
        public event EnvDTE._dispSolutionEvents_ProjectRenamedEventHandler ProjectRenamed;

        public void RaiseOpened()
        {
            Opened?.Invoke();
        }

        public void RaiseAfterClosing()
        {
            AfterClosing?.Invoke();
        }
    }

    /// <summary>
    /// Only OnBeginShutdown fires here, when the host calls RaiseOnBeginShutdown;
    /// OnStartupComplete, ModeChanged and OnMacrosRuntimeReset are never raised, unlike in Visual
    /// Studio.
    /// </summary>
    public class DTEEvents : EnvDTE.DTEEvents
    {
        public event EnvDTE._dispDTEEvents_OnBeginShutdownEventHandler OnBeginShutdown;
        public event EnvDTE._dispDTEEvents_OnStartupCompleteEventHandler OnStartupComplete;
        public event EnvDTE._dispDTEEvents_ModeChangedEventHandler ModeChanged;
        public event EnvDTE._dispDTEEvents_OnMacrosRuntimeResetEventHandler OnMacrosRuntimeReset;

        public void RaiseOnBeginShutdown()
        {
            OnBeginShutdown?.Invoke();
        }
    }

    /// <summary>
    /// The host's main window, the owner of the extension's dialogs.
    /// </summary>
    public class MainWindow : EnvDTE.Window
    {
        readonly Form form;

        public MainWindow(Form form)
        {
            this.form = form;
        }

        public EnvDTE.Windows Collection => throw new NotImplementedException();
        public bool Visible { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public int Left { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public int Top { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public int Width { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public int Height { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public EnvDTE.vsWindowState WindowState { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public EnvDTE.vsWindowType Type => throw new NotImplementedException();
        public EnvDTE.LinkedWindows LinkedWindows => throw new NotImplementedException();
        public EnvDTE.Window LinkedWindowFrame => throw new NotImplementedException();
        public System.IntPtr HWnd => form.Handle;
        public string Kind => throw new NotImplementedException();
        public string ObjectKind => throw new NotImplementedException();
        public object Object => throw new NotImplementedException();
        public object get_DocumentData(string bstrWhichData) => throw new NotImplementedException();
        public EnvDTE.ProjectItem ProjectItem => throw new NotImplementedException();
        public EnvDTE.Project Project => throw new NotImplementedException();
        public EnvDTE.DTE DTE => throw new NotImplementedException();
        public EnvDTE.Document Document => throw new NotImplementedException();
        public object Selection => throw new NotImplementedException();
        public bool Linkable { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public string Caption { get => form.Text; set => form.Text = value; }
        public bool IsFloating { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public bool AutoHides { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public EnvDTE.ContextAttributes ContextAttributes => throw new NotImplementedException();
        public void SetFocus() => throw new NotImplementedException();
        public void SetKind(EnvDTE.vsWindowType eKind) => throw new NotImplementedException();
        public void Detach() => throw new NotImplementedException();
        public void Attach(System.IntPtr lWindowHandle) => throw new NotImplementedException();
        public void Activate() => throw new NotImplementedException();
        public void Close(EnvDTE.vsSaveChanges SaveChanges) => throw new NotImplementedException();
        public void SetSelectionContainer(ref object[] Objects) => throw new NotImplementedException();
        public void SetTabPicture(object Picture) => throw new NotImplementedException();
    }

    /// <summary>
    /// The host's named commands, found by name as Visual Studio's Commands.Item finds them.
    /// </summary>
    public class CommandTable : EnvDTE80.Commands2
    {
        readonly List<NamedCommand> commands = new List<NamedCommand>();

        public void Add(NamedCommand command)
        {
            commands.Add(command);
        }

        public int Count => commands.Count;

        /// <summary>
        /// Matches only by name, ignoring case and the ID argument, so an index that is not a
        /// string always ends in the ArgumentException; Visual Studio's Commands.Item also accepts
        /// a numeric index or a GUID string together with an ID.
        /// </summary>
        public EnvDTE.Command Item(object index, int ID)
        {
            foreach (var command in commands)
                if (command.Name.Equals(index as string, StringComparison.OrdinalIgnoreCase))
                    return command;
            throw new ArgumentException("No command named " + index);
        }

        public IEnumerator GetEnumerator() => commands.GetEnumerator();
        public EnvDTE.DTE DTE => throw new NotImplementedException();
        public EnvDTE.DTE Parent => throw new NotImplementedException();
        public void Add(string Guid, int ID, ref object Control) => throw new NotImplementedException();
        public void Raise(string Guid, int ID, ref object CustomIn, ref object CustomOut) => throw new NotImplementedException();
        public void CommandInfo(object CommandBarControl, out string Guid, out int ID) => throw new NotImplementedException();
        public EnvDTE.Command AddNamedCommand(EnvDTE.AddIn AddInInstance, string Name, string ButtonText, string Tooltip, bool MSOButton, int Bitmap, ref object[] ContextUIGUIDs, int vsCommandDisabledFlagsValue) => throw new NotImplementedException();
        public object AddCommandBar(string Name, EnvDTE.vsCommandBarType Type, object CommandBarParent, int Position) => throw new NotImplementedException();
        public void RemoveCommandBar(object CommandBar) => throw new NotImplementedException();
        public EnvDTE.Command AddNamedCommand2(EnvDTE.AddIn AddInInstance, string Name, string ButtonText, string Tooltip, bool MSOButton, object Bitmap, ref object[] ContextUIGUIDs, int vsCommandStatusValue, int CommandStyleFlags, EnvDTE80.vsCommandControlType ControlType) => throw new NotImplementedException();
        public void UpdateCommandUI(bool PerformImmediately) => throw new NotImplementedException();
    }

    /// <summary>
    /// One named command with its key bindings ("Scope::Keys").
    /// </summary>
    public class NamedCommand : EnvDTE.Command
    {
        public NamedCommand(string name, Guid guid, int id, params string[] bindings)
        {
            Name = name;
            Guid = guid.ToString("B");
            ID = id;
            Bindings = bindings;
        }

        public string Name { get; }
        public string Guid { get; }
        public int ID { get; }
        public object Bindings { get; set; }
        public string LocalizedName => throw new NotImplementedException();
        public bool IsAvailable => throw new NotImplementedException();
        public EnvDTE.Commands Collection => throw new NotImplementedException();
        public EnvDTE.DTE DTE => throw new NotImplementedException();
        public object AddControl(object Owner, int Position) => throw new NotImplementedException();
        public void Delete() => throw new NotImplementedException();
    }
}
