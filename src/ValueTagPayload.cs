/*
 * Holds one watched expression with its display value, full value, type and start/end offsets. It
 * also works out the bubble's pixel width once, in the constructor. The width is measured in
 * Consolas 12 and converted from device pixels using the main window's device transform. Trailing
 * spaces are sized separately at 6 per space.
 */
using System.Windows;
using System.Drawing;
using System.Windows.Media;
using System;
using Microsoft.VisualStudio.Text.Editor;

namespace IxreLix
{

    public class ValueTagPayload {
        public string _identifier;
        public string _value;
        public string _fullValue;
        public string _type;

        public int _start;
        public int _end;


        public int _width;
        public int _whitespace_width;

        private System.Windows.Size EstimateTextSize(string textBlock) {
            return new System.Windows.Size(textBlock.Length * 6, 0);
        }


        /// <summary>
        /// Static, so it is read once, when the type is first used. The main window must have a
        /// presentation source by then. M11 is its horizontal device scale.
        /// </summary>
        private static Matrix _transformToDevice = PresentationSource.FromVisual(
                System.Windows.Application.Current.MainWindow)
                .CompositionTarget
                .TransformToDevice;

        private static Font _measureFont = new Font("Consolas", 12, System.Drawing.FontStyle.Regular);

        public ValueTagPayload(string identifier, string value, string fullValue, string type, int num_trailing_spaces, int start, int end) {
            _identifier = identifier;
            _value = value;
            _fullValue = fullValue;
            _type = type;
            _start = start;
            _end = end;

            // Wrapping the text in # on both sides and then subtracting the width of "##" alone
            // removes the markers' width from the measurement.
            var value_with_quotes = "#" + value.Replace("%255Cx", "%255CxU") + "#";
            int WA_width = System.Windows.Forms.TextRenderer.MeasureText("##", _measureFont).Width;

            _width = System.Windows.Forms.TextRenderer.MeasureText(value_with_quotes, _measureFont).Width - WA_width;

            // !HAX! Don't ask?
            var m11 = _transformToDevice.M11;
            // For example, a measured width of 100 with M11 1.25 gives 80. Adding 15 gives 95, and
            // scaling by 0.9 then truncating gives 85.
            _width = (int)(_width / m11);
            _width += 15;
            _width = (int)(((float)_width) * 0.9);
            // For example, 3 trailing spaces give 18.
            _whitespace_width = num_trailing_spaces * 6;
        }
    }

}
