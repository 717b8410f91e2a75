/*
 * Holds one annotation's value, formatting, type, time and line data; the constructor sets only
 * Address, taken from the expression's first comma suffix.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace IxreLix
{
	class Annotation
	{
		public string value = "";
		public string FormattedValue = "";
		public string type = "";
		public string Address;
		public DateTime Time;
		public HashSet<int> Lines;
		public int ExpectedPlacementLine;
		public bool IsPtr = false;
		public bool IsBase = false;

		static Regex addressPattern = new Regex(@"\s*,\s*([`\w\.]+)\s*");

		public Annotation(string expression)
		{
			// For "x, ptr.a" Address becomes "ptr.a"; with no comma it stays empty.
			Match match = addressPattern.Match(expression);
			Address = match.Success ? match.Groups[1].Value : "";
		}
	}
}
