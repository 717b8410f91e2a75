/*
 * Finds function start lines in source text through the native CodeScopeMap parser and turns them
 * into consecutive line ranges. For CSharp, configured substitutions and fixed patterns are
 * applied to the text first, each by a native replace call, before the same C parser runs.
 * FindFunction then maps a line to the range containing it, or to a window of 40 lines on each
 * side when no functions were found.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace IxreLix
{
	class SourceParser
	{
		public SourceParser(string contentType, string code, string pathname)
		{
			DebugLog.Log(@$"Parsing {pathname} as relic");

			IntPtr pParser = IntPtr.Zero;
			if (contentType == "CSharp")
			{
				var replacements = Settings.FilterByLength(Settings.Substitutions, 2, 0);
				replacements.Add(new List<string> { @"h.", "" });
				replacements.Add(new List<string> { @"b.", "" });
				replacements.Add(new List<string> { @"ok .up.", "" });
				replacements.Add(new List<string> { @"an.om", "" });
				replacements.Add(new List<string> { @"an.I.", "" });

				// Entries with an empty pattern are skipped; each native result is copied into a
				// managed string before it is freed.
				foreach (List<string> r in replacements)
					if (r[0] != "")
					{
						IntPtr p = CodeScopeMap.replace(code, r[0], r[1]);
						code = System.Runtime.InteropServices.Marshal.PtrToStringUni(p);
						CodeScopeMap.free_string(p);
					}

				pParser = CodeScopeMap.parse_c(code);
			}
			else if (contentType == "C/C++") pParser = CodeScopeMap.parse_c(code);
			else if (contentType != "HTML")
				DebugLog.Log(@$"Tried to parse {contentType} with relic; aborting.\n\n");

			if (pParser != IntPtr.Zero)
			{
				// The native result starts with a function count, followed by that many start
				// lines, read in two copies.
				int[] start_lines_data = new int[1];
				System.Runtime.InteropServices.Marshal.Copy(pParser, start_lines_data, 0, 1);
				int num_functions = start_lines_data[0];

				start_lines_data = new int[num_functions];
				System.Runtime.InteropServices.Marshal.Copy(pParser + sizeof(int), start_lines_data, 0, num_functions);

				// Called only after the start lines are copied out of the native buffer.
				CodeScopeMap.parser_clear();

				foreach (int l in start_lines_data)
				{
					// Each function ends one line before the next starts and the last keeps
					// EndLine -1, so starts 10 and 25 give 10 to 24 and 25 to -1.
					if (functions.Count > 0) functions.Last().EndLine = l - 1;
					functions.Add(new SourceFunction { StartLine = l, EndLine = -1 });
				}
			}
		}

		public SourceFunction FindFunction(int lineNumber, int numLines)
		{
			if (functions.Count == 0) return new SourceFunction
			{
				StartLine = Math.Max(1, lineNumber - 40),
				EndLine = Math.Min(numLines, lineNumber + 40),
				Expressions = new Dictionary<string, LocalVariable>()
			};

			var prev = functions[0];
			// Returns the last function starting at or before the line, relying on ascending
			// starts; a line before the first start gets the first function.
			foreach (SourceFunction f in functions)
			{
				if (f.StartLine > lineNumber) return prev;
				prev = f;
			}
			return prev;
		}

		List<SourceFunction> functions = new List<SourceFunction>();
	}
}
