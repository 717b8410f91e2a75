using EnvDTE80;
using Microsoft.VisualStudio.Shell.Interop;

namespace IxreLix
{
    partial class DebuggerEventListener
    {
        /// <summary>
        /// Connects the listener once: gets the DTE and the shell debugger from the owner, advises
        /// this callback, sets up the refresh timer and hooks the solution and DTE events, which
        /// are kept in fields so that they stay connected.
        /// </summary>
        internal void Connect()
        {
            if (connected)
                return;
            connected = true;
            dte = owner.GetServiceObject(typeof(SDTE)) as DTE2;
            vsDebugger = owner.GetServiceObject(typeof(SVsShellDebugger)) as IVsDebugger;
            vsDebugger.AdviseDebugEventCallback(this);
            InitTimer();
            solutionEvents = dte.Events.SolutionEvents;
            solutionEvents.Opened += OnSolutionEventFired;
            solutionEvents.AfterClosing += OnSolutionEventFired;
            dteEvents = dte.Events.DTEEvents;
            dteEvents.OnBeginShutdown += OnDteEventFired;
        }
    }
}
