/*
 * Line range of one function and its expressions mapped to local variables.
 */
using System.Collections.Generic;

namespace IxreLix
{
	class SourceFunction
	{
		public int StartLine;
		public int EndLine;
		public Dictionary<string, LocalVariable> Expressions = new Dictionary<string, LocalVariable>();
	}
}
