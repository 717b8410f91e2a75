using System.Collections.Generic;

namespace IxreLix
{
    /// <summary>
    /// Line range of one parsed entry. end_of_range is -1 for the last one.
    /// </summary>
    class EntryPoint
    {
        public int start_of_range;
        public int end_of_range;
        public Dictionary<string, VarInfo> variables = new Dictionary<string, VarInfo>();
    }

    class VarInfo
    {
        public string text;
        public bool is_correct;
        public int err_pos;
    }
}
