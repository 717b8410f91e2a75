/*
 * Bundles an expression's value, base value and type, all set at construction.
 */
namespace IxreLix
{
    class ExprAndValue
    {
	public string value = "";
	public string baseValue;
	public string type = "";
    	public ExprAndValue(string v, string fv, string t) {
	    value = v;
	    baseValue = fv;
	    type = t;
	}
    }
}
