using System;
using System.Windows;
using System.Windows.Media;

namespace IxreLix
{
    /// <summary>
    /// The display's small helpers: the popup's colours and owner, binary digits in groups, and
    /// the distance from the mouse pointer to a box.
    /// </summary>
    static class DisplayHelpers
    {
        /// <summary>
        /// Binary digits in groups of four from the right: "101101" gives "10 1101".
        /// </summary>
        internal static string GroupBinaryDigits(string digits)
        {
            for (int i = digits.Length - 4; i > 0; i -= 4)
                digits = digits.Insert(i, " ");
            return digits;
        }

        /// <summary>
        /// A colour halfway to white for a light colour, halfway to black for a dark one, so that
        /// a popup stays readable in its theme.
        /// </summary>
        internal static Color HalfwayToExtreme(Color color)
        {
            int target = color.R * 299 + color.G * 587 + color.B * 114 >= 128000 ? 255 : 0;
            return Color.FromRgb((byte)((color.R + target) / 2), (byte)((color.G + target) / 2), (byte)((color.B + target) / 2));
        }

        /// <summary>
        /// The popups' owner: the main window of the host.
        /// </summary>
        internal static Window PopupOwner()
        {
            return Application.Current.MainWindow;
        }

        /// <summary>
        /// How far a point lies outside a rectangle; 0 inside it.
        /// </summary>
        internal static double DistanceOutside(Rect rect, Point point)
        {
            double dx = Math.Max(0, Math.Max(rect.Left - point.X, point.X - rect.Right));
            double dy = Math.Max(0, Math.Max(rect.Top - point.Y, point.Y - rect.Bottom));
            return Math.Sqrt(dx * dx + dy * dy);
        }
    }
}
