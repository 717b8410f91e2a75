using System.Windows.Forms;

namespace IxreLix
{
	/// <summary>
	/// Value, full value and type of one result. The constructor takes them as value,
	/// full value, type.
	/// </summary>
	class Operation
	{
		public string FullValue;
		public string value = "";
		public string type = "";

		public Operation(string v, string fv, string t)
		{
			value = v;
			FullValue = fv;
			type = t;
		}
	}
}
