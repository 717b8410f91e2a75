using System.Drawing;
using System.Windows.Forms;

namespace IxreLix
{
    /// <summary>
    /// Tells how many days of the trial remain.
    /// </summary>
    class TrialReminder : Form
    {
        public TrialReminder(int days)
        {
            var message = new Label();
            message.AutoSize = true;
            message.Location = new Point(16, 16);
            message.Text = days == 1 ? "1 day remains in your IxreLix trial." : days + " days remain in your IxreLix trial.";
            var okButton = new Button();
            okButton.Text = "OK";
            okButton.DialogResult = DialogResult.OK;
            okButton.Location = new Point(16, 48);
            Text = "IxreLix trial";
            ClientSize = new Size(300, 84);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = okButton;
            Controls.Add(message);
            Controls.Add(okButton);
            Paint += Utils.PaintBackground;
        }
    }
}
