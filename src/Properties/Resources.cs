using System.Drawing;

namespace IxreLix.Properties
{
    /// <summary>
    /// The build's own resources: the two button images are blank placeholders; two trace lines.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap script
        {
            get { return new Bitmap(16, 16); }
        }

        internal static Bitmap key
        {
            get { return new Bitmap(16, 16); }
        }

        internal static string AuxSvcsControllerTextViewCreated
        {
            get { return "Creating the value display of a new text view..."; }
        }

        internal static string AuxSvcsControllerTextViewCreatedEnd
        {
            get { return "The value display of the new text view is created."; }
        }
    }
}
