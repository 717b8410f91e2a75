/*
 * Holds a line range and local variables keyed by string.
 */
using System.Collections.Generic;
namespace IxreLix
{
    class LineValues
    {
        public int start;
        public int end;
        public Dictionary<string, LocalVariable> values = new Dictionary<string, LocalVariable>();
    }
}
