/*
 * Builds a list of line ranges for a document from a native parser and reports which range holds a
 * given line. For one content type the code first goes through the configured substitutions plus
 * five fixed removals, each done by the native replace. The native string that replace returns is
 * copied into managed memory and then freed. The result is then parsed, while a second content
 * type is parsed as it is. The parser hands back a buffer of start lines, and each entry's End is
 * filled in when the next start arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace IxreLix
{
    class CodeScopeMap
    {
        [DllImport("InlineWatchParsers.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr parse_c([MarshalAs(UnmanagedType.LPWStr)] string code);

        [DllImport("InlineWatchParsers.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void parser_clear();

        [DllImport("InlineWatchParsers.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr replace([MarshalAs(UnmanagedType.LPWStr)] string str, [MarshalAs(UnmanagedType.LPWStr)] string from, [MarshalAs(UnmanagedType.LPWStr)] string to);

        [DllImport("InlineWatchParsers.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr free_string(IntPtr str);

        /// <summary>
        /// GetTopLevelClassDef scans these in stored order and stops at the first Start greater
        /// than the requested line. The last entry keeps End at -1.
        /// </summary>
        private List<LineRange> entries = new List<LineRange>();

        public CodeScopeMap(string contentType, string code, String pathname)
        {
            DebugLog.Log(string.Format(Licensing.Decode("RWJnXkt aZ2BebBlfaGsZdCl2 Jycn"), pathname));

            IntPtr new_lines = IntPtr.Zero;

            if(contentType == Licensing.Decode("P Cg8JCQ."))
            {
                List<List<string>> replacements = Settings.FilterByLength(Settings.Substitutions, 2, 0);

                // Each added pair maps a decoded text to the empty string, so that text is removed
                // from the code.
                replacements.Add(new List<string>(new string[]{Licensing.Decode("XGhn bG0."), ""}));
                replacements.Add(new List<string>(new string[]{Licensing.Decode("X2JnWmU."), ""}));
                replacements.Add(new List<string>(new string[]{Licensing.Decode("a G 9ea2tiXV4."), ""}));
                replacements.Add(new List<string>(new string[]{Licensing.Decode("bWFraH A hIg.."), ""}));
                replacements.Add(new List<string>(new string[]{Licensing.Decode("bW F raH AZISI."), ""}));

                // Pairs with an empty search text are skipped. l[1] is the replacement for l[0].
                foreach(List<string> l in replacements)
                    if(l[0] != "")
                    {
                        // The returned pointer is copied into code before free_string releases it,
                        // so it is never read after the free.
                        IntPtr s = replace(code, l[0], l[1]);
                        code = Marshal.PtrToStringUni(s);
                        free_string(s);
                    }

                new_lines = parse_c(code);
            }
            else if(contentType == Licensing.Decode("P ExhWmtp"))
                new_lines = parse_c(code);
            else if(contentType != Licensing.Decode("O1ps Ylw."))
                DebugLog.Log(string.Format(Licensing.Decode("Pmtr aGsz GU5 nZG do cGcZXGhnbV5nbRl tcmleGWJn GU ViZ15LWm dg XmwzGSB0KXYg"), contentType));

            // Stays Zero for any other content type. entries then stays empty, and
            // GetTopLevelClassDef falls back to a fixed window.
            if(new_lines != IntPtr.Zero)
            {
                int[] start_lines = new int[1];
                // Only the leading count is read first, so the full array can be sized from it.
                Marshal.Copy(new_lines, start_lines, 0, 1);
                int num_lines = start_lines[0];
                start_lines = new int[num_lines];
                // The buffer holds an int count followed by that many ints, so the copy starts
                // right after the count; a count of 3 reads 16 bytes in all.
                Marshal.Copy(new_lines + sizeof(int), start_lines, 0, num_lines);

                // Called only after both copies, once the data sits in the managed array.
                parser_clear();

                foreach(int l in start_lines)
                {
                    // Closes the previous range one line before this start. Example: starts 1, 10
                    // and 25 give the ranges 1–9, 10–24 and 25–(-1).
                    if(entries.Count > 0)
                        entries.Last().End = l - 1;

                    LineRange range = new LineRange();

                    range.Start = l;
                    range.End = -1;

                    entries.Add(range);
                }
            }
        }

        public LineRange GetTopLevelClassDef(int lineNumber, int numLines)
        {
            if(entries.Count == 0)
            {
                LineRange range = new LineRange();

                range.Start = Math.Max(1, lineNumber - 40);
                range.End = Math.Min(numLines, lineNumber + 40);
                range.Variables = new Dictionary<string, LocalVariable>();

                return range;
            }

            LineRange prev = entries[0];

            foreach(LineRange range in entries)
            {
                if(range.Start > lineNumber)
                    return prev;

                prev = range;
            }

            return prev;
        }
    }
}
