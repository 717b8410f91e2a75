using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace IxreLix
{
    class zz15fz
    {
        public string zz160z;
        public DateTime zz161z;
        public HashSet<int> zz162z;
        public int zz163z;
        public bool zz164z;
        public bool zz165z;

        /// <summary>
        /// Stores group 1 of the first match in the expression, or an empty string when nothing
        /// matches.
        /// </summary>
        public zz15fz(string expression)
        {
            Match match = leadingNumberRegex.Match(expression);
            if (match.Success)
                zz160z = match.Groups[1].Value;
            else
                zz160z = "";
        }
        static Regex leadingNumberRegex = new Regex(zzb7z.zz1af4zz("ISckOCJ VWw.."));

        public string value = "";
        public string zz15cz = "";
        public string type = "";
    }
}
