using System.Windows.Forms;

namespace IxreLix
{
	/// <summary>
	/// Raw value, formatted value and type of one result. The constructor takes them as value,
	/// formatted value, type.
	/// </summary>
	class DisplayValue
	{
		public string FormattedValue;
		public string value = "";
		public string type = "";

		public DisplayValue(string v, string fv, string t)
		{
			value = v;
			FormattedValue = fv;
			type = t;
		}
	}
}
