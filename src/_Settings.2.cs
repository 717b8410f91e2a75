/*
 * Plain data classes holding a value entry, a pinned popup's position and size, and settings
 * fields with their defaults.
 */
using System.Collections.Generic;
namespace IxreLix
{
    class ValueEntry
    {
        public string formattedValue;
        public string value = "";
        public string type = "";

        /// <summary>
        /// Argument order is value, formatted value, type, which differs from the field order.
        /// </summary>
        public ValueEntry(string v, string fv, string t)
        {
            value = v;
            formattedValue = fv;
            type = t;
        }
    }

    public class PinnedPopup
    {
        public string scope;
        public string identifier;
        public int x;
        public int y;
        public int width;
        public int height;
    }

    public class _Settings
    {
        public bool isEnabled;
        public string key = "";
        public bool isFirstRun = true;
        /// <summary>
        /// Defaults apply when an instance is created, and every list starts empty rather than
        /// null.
        /// </summary>
        public int maxWidth = 20;
        public List<List<string>> substitutions = new List<List<string>>();
        public List<List<string>> accessors = new List<List<string>>();
        public List<List<string>> formats = new List<List<string>>();
        public bool showRawPointers;
        public bool done086Upgrade;
        public bool limitDecimals;
        public int limitDecimalsTo = 4;
        public bool hoverPopups = true;
        public List<PinnedPopup> pinnedPopups = new List<PinnedPopup>();
        public bool done095Upgrade;
    }
}
