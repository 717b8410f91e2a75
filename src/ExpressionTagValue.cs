/*
 * Holds one watch expression's text with its evaluation results and bookkeeping fields; the
 * constructor stores the text with surrounding whitespace trimmed.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace IxreLix
{
    class ExpressionTagValue
    {
	/// <summary>
	/// The lazy group keeps the text between outer whitespace, so "  a + b " becomes "a + b".
	/// </summary>
	private static Regex EXPR_TRIM_REGEX = new Regex("^\\s*(.*?)\\s*$");
	public string expr;
	public DateTime time;
	public HashSet<int> tabIndexes;
	public int allTabsLastVersion;
	public bool validForAllTabs;
	public bool expressionBreak;
	public string value = "";
	public string baseValue = "";
	public string type = "";
    	public ExpressionTagValue(string expression) {
	    // Leading and trailing whitespace is stripped; a null expression throws ArgumentNullException.
	    Match m = EXPR_TRIM_REGEX.Match(expression);
	    if (m.Success) {
		expr = m.Groups[1].Value;
	    }
	    else {
		// Reached when a line break sits between non-whitespace characters, since "." does not
		// match newlines.
		expr = "";
	    }
	}
    }
}
