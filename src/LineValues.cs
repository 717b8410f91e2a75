using System.Collections.Generic;
namespace IxreLix
{
    /// <summary>
    /// The range and the evaluated values that belong to one line.
    /// </summary>
    class LineValues
    {
        public int start;
        public int end;
        public Dictionary<string, zzdcz> values = new Dictionary<string, zzdcz>();
    }
}
