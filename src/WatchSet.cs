/*
 * Plain data holders: a line range with its named variables, and a variable's expression, modified
 * flag and first line.
 */
using System.Collections.Generic;

namespace IxreLix
{
    class EntryPoint
    {
        public int start_of_range;
        public int end_of_range;
        public Dictionary<string, LocalVariable> variables = new Dictionary<string, LocalVariable>();
    }

    class LocalVariable
    {
        public string Expression;
        public bool Modified;
        public int FirstLine;
    }
}
