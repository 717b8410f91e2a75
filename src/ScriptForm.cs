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
            Utils.LayOutMessage(this, "IxreLix", "IxreLix " + VersionInfo.GetVersion(), "Close");
        }
    }
}
