/*
 * Holds the state of one inline watch: the identifier drawn from its expression, evaluation time,
 * the lines it spans, local lookup flags and its value, full value and type strings.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace IxreLix
{
    class InlineWatchItem
    {
        public string MainIdentifier;
        public DateTime LastEvaluated;
        public HashSet<int> SpanLineNumbers;
        public int FirstLineUsed;
        public bool LocalFound;
        public bool LocalCalculated;

        public InlineWatchItem(string expression)
        {
            // MainIdentifier is group 1 of the match, or an empty string when nothing matches, so
            // it is never null.
            Match match = leadingNumberRegex.Match(expression);
            if (match.Success)
                MainIdentifier = match.Groups[1].Value;
            else
                MainIdentifier = "";
        }
        /// <summary>
        /// Static initializers run before the first instance is constructed, so the constructor can
        /// use this field even though it is declared below it.
        /// </summary>
        static Regex leadingNumberRegex = new Regex(Licensing.Decode("ISckOCJ VWw.."));

        public string value = "";
        public string FullValue = "";
        public string type = "";
    }
}
