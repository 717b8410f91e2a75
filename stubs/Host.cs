// Stand-in for Visual Studio, the program that loads the package: it creates IxreLixPackage, hands
// it what the shell would (the DTE stand-in) through the package's own service container, runs
// the package's initialization as the shell does after siting it, then runs the menu commands
// named on its command line through the package's IMenuCommandService.
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace IxreLix.Host
{
    public static class Host
    {
        public static Form MainWindow;
        public static Dte Dte;
        public static Debugger Debugger;
        public static IxreLixPackage Package;

        /// <summary>
        /// Usage: IxreLix.Host.exe [configure | toggle | break FILE LINE [FUNCTION] | server | report | send] ...
        /// Every window the extension opens is listed; the host answers it (closes it) after
        /// IXRELIX_HOST_ANSWER_AFTER seconds, 5 by default.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            double seconds;
            if (!double.TryParse(Environment.GetEnvironmentVariable("IXRELIX_HOST_ANSWER_AFTER"), out seconds))
                seconds = 5;
            var answerer = new DialogAnswerer(TimeSpan.FromSeconds(seconds));
            // Visual Studio catches what its UI thread raises and goes on; so does the host.
            Application.ThreadException += (sender, e) => Console.WriteLine(e.Exception);
            Start();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "break" && i + 2 < args.Length)
                {
                    int count = args.Length > i + 3 && !IsCommand(args[i + 3]) ? 3 : 2;
                    Break(args[i + 1], int.Parse(args[i + 2]), count == 3 ? args[i + 3] : "main");
                    i += count;
                }
                else
                    Run(args[i]);
            }
            while (Application.OpenForms.Cast<Form>().Any(form => form != MainWindow))
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            answerer.Dispose();
            return 0;
        }

        /// <summary>
        /// Creates and initializes the package, as the shell does when the extension loads.
        /// </summary>
        public static IxreLixPackage Start()
        {
            MainWindow = new Form();
            MainWindow.Text = "Visual Studio (stand-in host)";
            // Shown on the whole screen, as Visual Studio's main window is: the dialogs are centred on it.
            MainWindow.Bounds = Screen.PrimaryScreen.WorkingArea;
            MainWindow.Show();
            Dte = new Dte("17.0", MainWindow);
            Debugger = new Debugger();
            Dte.Debugger = new DteDebugger(Debugger);
            Dte.CommandTable.Add(new NamedCommand("Tools.ConfigureIxreLix", ExtensionCommands.CommandSet, ExtensionCommands.IxreLixConfigure));
            Dte.CommandTable.Add(new NamedCommand("Tools.ShowIxreLixValues", ExtensionCommands.CommandSet, ExtensionCommands.IxreLixToggleDisplay));
            Package = new IxreLixPackage();
            ((IServiceContainer)Package).AddService(typeof(SDTE), Dte);
            ((IServiceContainer)Package).AddService(typeof(SVsShellDebugger), Debugger);
            typeof(IxreLixPackage).GetMethod("Initialize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Package, null);
            return Package;
        }

        static bool IsCommand(string arg)
        {
            return arg == "configure" || arg == "toggle" || arg == "break" || arg == "server" || arg == "report" || arg == "send";
        }

        /// <summary>
        /// The debuggee stops at a breakpoint at the 1-based line of a file, and the log lines the
        /// extension wrote while handling it are printed.
        /// </summary>
        public static void Break(string file, int line, string function)
        {
            Console.WriteLine("> break " + file + " " + line + " " + function);
            // What the editor's tagger provider does when a code file opens.
            Package.EnsureInitialized();
            Package.EnsureEventsRegistered();
            var before = DebugLog.GetAll().Split('\n').Length;
            Debugger.Break(new Frame(file, function, line - 1, 0));
            foreach (var logged in DebugLog.GetAll().Split('\n').Skip(before))
                Console.WriteLine("log: " + logged);
        }

        /// <summary>
        /// The package's menu command with the given ID, from its own command service.
        /// </summary>
        public static OleMenuCommand Command(int id)
        {
            var service = (IMenuCommandService)((IServiceProvider)Package).GetService(typeof(IMenuCommandService));
            return (OleMenuCommand)service.FindCommand(new CommandID(ExtensionCommands.CommandSet, id));
        }

        /// <summary>
        /// Runs one command as the menu does: the status query, then the command itself.
        /// </summary>
        public static void Run(string name)
        {
            Console.WriteLine("> " + name);
            if (name == "configure")
                Command(ExtensionCommands.IxreLixConfigure).Invoke();
            else if (name == "toggle")
            {
                var toggle = Command(ExtensionCommands.IxreLixToggleDisplay);
                toggle.Invoke();
                var status = toggle.OleStatus;
                Console.WriteLine("toggle: " + (toggle.Checked ? "[x] checked" : "[ ] not checked"));
            }
            else if (name == "server")
            {
                // The report dialog's Send posts to IXRELIX_REPORT_URL when it is set.
                var folder = Environment.GetEnvironmentVariable("IXRELIX_REPORTS") ?? System.IO.Path.GetTempPath() + "ixrelix-reports";
                var server = new ReportServer(folder);
                Environment.SetEnvironmentVariable("IXRELIX_REPORT_URL", server.Url);
                Console.WriteLine("report server: " + server.Url + ", keeping reports in " + folder);
            }
            else if (name == "report" || name == "send")
            {
                // The report goes to the stand-in server, never to the address the code names.
                if (Environment.GetEnvironmentVariable("IXRELIX_REPORT_URL") == null)
                    Run("server");
                // A handler's exception goes to the crash-report facade; for "send" the user
                // presses Send on the dialog as soon as it opens.
                var press = new System.Windows.Forms.Timer { Interval = 200 };
                press.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms)
                        if (form is ErrorReportForm && form.Visible)
                        {
                            press.Dispose();
                            ((Button)form.Controls["sendButton"]).PerformClick();
                            break;
                        }
                };
                if (name == "send")
                    press.Start();
                try { throw new InvalidOperationException("Raised by the host's " + name + " command."); }
                catch (Exception e) { ErrorReportForm.ReportError(e); }
            }
            else
                Console.WriteLine("unknown command: " + name);
        }
    }

    /// <summary>
    /// Plays the user at the screen: prints each window the extension opens, with its texts, and
    /// closes it after a while.
    /// </summary>
    class DialogAnswerer : IDisposable
    {
        readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        readonly Dictionary<Form, DateTime> seen = new Dictionary<Form, DateTime>();

        public DialogAnswerer(TimeSpan after)
        {
            timer.Interval = 100;
            timer.Tick += delegate
            {
                // The newest window only: a window that opened another one closes after it.
                for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
                {
                    var form = Application.OpenForms[i];
                    if (form == Host.MainWindow || !form.Visible)
                        continue;
                    if (!seen.ContainsKey(form))
                    {
                        seen[form] = DateTime.Now;
                        Console.WriteLine("[window] " + form.GetType().Name);
                        // A message box draws its text itself.
                        var text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        if (text != null)
                            Console.WriteLine("    " + text.GetValue(form));
                    }
                    else if (DateTime.Now - seen[form] > after)
                    {
                        Console.WriteLine("[closed] " + form.GetType().Name);
                        form.Close();
                    }
                    break;
                }
            };
            timer.Start();
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
