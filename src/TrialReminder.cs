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
            Utils.LayOutMessage(this, "IxreLix trial", days == 1 ? "1 day remains in your IxreLix trial." : days + " days remain in your IxreLix trial.", "OK");
        }
    }
}
