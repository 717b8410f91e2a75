using System.Drawing;
using System.Windows.Forms;

namespace IxreLix
{
    /// <summary>
    /// The dialog of the options' script button: the extension's name and version.
    /// </summary>
    class ScriptForm : Form
    {
        public ScriptForm()
        {
            var message = new Label();
            message.AutoSize = true;
            message.Location = new Point(16, 16);
            message.Text = "IxreLix " + zz0z.zzbz();
            var closeButton = new Button();
            closeButton.Text = "Close";
            closeButton.DialogResult = DialogResult.OK;
            closeButton.Location = new Point(16, 48);
            Text = "IxreLix";
            ClientSize = new Size(300, 84);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = closeButton;
            Controls.Add(message);
            Controls.Add(closeButton);
            Paint += Utils.PaintBackground;
        }
    }
}
