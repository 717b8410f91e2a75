/*
 * Gives the dialogs the host's DTE, taken through IxreLixPackage.Instance, and the host's main
 * window as their owner, so these calls only work once the package's Initialize has set Instance.
 * ShowModeless, ShowDialog and ShowError all parent their window to that main window, which also
 * lets a CenterParent dialog centre on it. LayOutMessage builds a fixed one-line dialog and hooks
 * PaintBackground to paint its background.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using EnvDTE80;
using Microsoft.VisualStudio.Shell.Interop;

namespace IxreLix
{
    /// <summary>
    /// What the dialogs share: the host's DTE, its main window as their owner, and their
    /// background.
    /// </summary>
    static class Utils
    {
        [DllImport("user32.dll", EntryPoint = "SendMessageW")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int[] lParam);

        public static DTE2 GetDte()
        {
            return IxreLixPackage.Instance.GetServiceObject(typeof(SDTE)) as DTE2;
        }

        static IWin32Window Owner()
        {
            // A new wrapper is made on each call, around the window handle the DTE reports at that
            // time.
            return new WindowHandleWrapper((IntPtr)GetDte().MainWindow.HWnd);
        }

        public static void ShowModeless(Form form)
        {
            form.Show(Owner());
        }

        public static DialogResult ShowDialog(Form form)
        {
            return form.ShowDialog(Owner());
        }

        public static void ShowError(string message)
        {
            MessageBox.Show(Owner(), message, Licensing.Decode("Pmdta2JaZxlCZ2ViZ14ZUFptXGE."), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Lays out a small dialog: its title, one line of text and the button that closes it.
        /// </summary>
        public static void LayOutMessage(Form form, string title, string message, string button)
        {
            var text = new Label();
            text.AutoSize = true;
            text.Location = new Point(16, 16);
            text.Text = message;
            var closeButton = new Button();
            closeButton.Text = button;
            // With DialogResult OK the button closes a modal dialog by itself, and as the
            // AcceptButton it also answers the Enter key.
            closeButton.DialogResult = DialogResult.OK;
            closeButton.Location = new Point(16, 48);
            form.Text = title;
            form.ClientSize = new Size(300, 84);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.MaximizeBox = form.MinimizeBox = false;
            form.StartPosition = FormStartPosition.CenterParent;
            form.AcceptButton = closeButton;
            form.Controls.Add(text);
            form.Controls.Add(closeButton);
            form.Paint += PaintBackground;
        }

        /// <summary>
        /// Fills the form with a light vertical gradient behind its controls.
        /// </summary>
        public static void PaintBackground(object sender, PaintEventArgs e)
        {
            var form = (Control)sender;
            // A form with no client area is skipped, because LinearGradientBrush throws on a
            // rectangle of zero width or height.
            if (form.ClientSize.Width == 0 || form.ClientSize.Height == 0)
                return;
            // The brush is made and disposed on each paint, with white at the top fading down to
            // the pale blue.
            using (var brush = new LinearGradientBrush(form.ClientRectangle, Color.White, Color.FromArgb(220, 228, 240), LinearGradientMode.Vertical))
                e.Graphics.FillRectangle(brush, form.ClientRectangle);
        }
    }
}
