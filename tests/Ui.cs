using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using IxreLix.Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IxreLix.Tests
{
    /// <summary>
    /// Runs every test body on one UI thread, where the stand-in host started the package once, and
    /// answers the dialogs that a job opens.
    /// </summary>
    static class Ui
    {
        static readonly Thread thread;
        static readonly Queue<Action> work = new Queue<Action>();

        static Ui()
        {
            var started = new ManualResetEvent(false);
            thread = new Thread(() =>
            {
                Host.Host.Start();
                started.Set();
                while (true)
                {
                    Action next;
                    lock (work)
                    {
                        while (work.Count == 0)
                            Monitor.Wait(work);
                        next = work.Dequeue();
                    }
                    next();
                }
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            started.WaitOne();
        }

        /// <summary>
        /// Runs the body on the UI thread; its exception is the test's.
        /// </summary>
        public static void Run(Action body)
        {
            Exception error = null;
            var done = new ManualResetEvent(false);
            lock (work)
            {
                work.Enqueue(() =>
                {
                    try { body(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                Monitor.Pulse(work);
            }
            done.WaitOne();
            if (error != null)
                throw new Exception("On the UI thread: " + error.Message, error);
        }

        /// <summary>
        /// Runs the action while answering each window it opens: the answer gets the window (a
        /// message box is closed when the answer leaves it open). Returns the windows in the
        /// order they opened.
        /// </summary>
        public static List<Form> Answering(Action action, Action<Form> answer = null)
        {
            var opened = new List<Form>();
            using (var timer = new System.Windows.Forms.Timer())
            {
                timer.Interval = 50;
                timer.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms)
                    {
                        if (form == Host.Host.MainWindow || !form.Visible || opened.Contains(form))
                            continue;
                        opened.Add(form);
                        if (answer != null)
                            answer(form);
                        if (!form.IsDisposed && form.Visible && form.Modal)
                            form.Close();
                        break;
                    }
                };
                timer.Start();
                action();
            }
            return opened;
        }

        /// <summary>
        /// The text a message box shows.
        /// </summary>
        public static string MessageText(Form box)
        {
            return (string)box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(box);
        }
    }
}
