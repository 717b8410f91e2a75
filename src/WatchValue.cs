/*
 * Holds a watch's raw value, formatted value and type, set together by the constructor.
 */
using System.Windows;
using Microsoft.VisualStudio.Debugger.Interop;

namespace IxreLix
{
	class WatchValue
	{
		public string formattedValue;
		public string value = "";
		public string type = "";

		public WatchValue(string v, string fv, string t)
		{
			value = v;
			formattedValue = fv;
			type = t;
		}
	}
}
