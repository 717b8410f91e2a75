using System.Drawing;

namespace IxreLix.Properties
{
    /// <summary>
    /// The build's own resources: the two button images are blank placeholders.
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
    }
}
