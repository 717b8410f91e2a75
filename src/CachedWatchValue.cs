/*
 * Holds one watch expression's cached value, formatted value, type, update time, line set, version
 * and flags. The constructor sets pointerName to the non-space text after the first "*(" in the
 * expression, or to empty.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Microsoft.VisualStudio.Debugger.Interop;
using Microsoft.VisualStudio.Text.Classification;

namespace IxreLix
{
	class CachedWatchValue
	{		
		public string value ="";
		public string formattedValue="";
		public string type="";
		public string pointerName;
		public DateTime lastUpdated;
		public HashSet<int> lines;
		public int version;
		public bool isChanged;
		public bool isError;

		static Regex dereferenceRegex = new Regex(@"\*\((\S+)");

		public CachedWatchValue(string expression)
		{
			Match m = dereferenceRegex.Match(expression);
			pointerName = m.Success ? m.Groups[1].Value : "";			
		}
	}
}
