/*
 * Expands a display format by evaluating each {expression,spec} placeholder in the debugger and
 * splicing in the result, for one object expression per Format call. Format repeats passes until
 * one changes nothing, so placeholders inside a value expand on the next pass. EvaluateArgument
 * reads spec suffixes, prefixes bare identifiers with the object expression and evaluates through
 * InlineWatch. Results stay in valueCache for the instance's life, keyed only by placeholder text,
 * so a later call with another object expression reuses the first value.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Microsoft.VisualStudio.Debugger.Interop;
using Microsoft.VisualStudio.Threading;

namespace IxreLix
{
	class WatchFormatter
	{
		/// <summary>
		/// Group 1 is the expression with its spec after the first comma, and at least one
		/// character must follow the comma: "{a,b,c}" gives "a,b,c".
		/// </summary>
		private static Regex placeholderRegex = new Regex(@"\{(.+?,.+?)\}");
		/// <summary>
		/// Takes identifiers followed by "-&gt;" or "." and a word character, a bracket, "&gt;", a
		/// parenthesis, whitespace or the end; one followed by a comma is left alone.
		/// </summary>
		private static Regex identifierRegex = new Regex(@"\b([a-z_]\w*)(?=(\-\>\w|\.\w|[\[\]\>\(\)]|($|\s)))", RegexOptions.IgnoreCase);
		private static Regex decimalPrecisionRegex = new Regex(@",(\d\d)\s*$", RegexOptions.IgnoreCase);
		/// <summary>
		/// A single digit here is parsed as the hex width.
		/// </summary>
		private static Regex hexPrecisionRegex = new Regex(@",(\d|x(x|0)?)\s*$", RegexOptions.IgnoreCase);
		private static Regex maxLengthRegex = new Regex(@",(\d\d?)\s*$", RegexOptions.IgnoreCase);
		private string currentFormat;
		private string currentObjectExpression;
		/// <summary>
		/// Matches "&lt;name, a, b&gt;": group 1 is the name, groups 2 and 3 the two texts after
		/// it.
		/// </summary>
		private static Regex substitutionRegex = new Regex(@"<\s*(\S+)\s*,((?:.(?!\>\<))+.)(?=\s*,)(?<!\<)\s*,((?:.(?!\>\<))+.)(?<!\>)\s*?>");
		private Dictionary<string, string> valueCache = new Dictionary<string, string>();
		/// <summary>
		/// Replace removes every whitespace, "&amp;", "*", comma and parenthesis anywhere in a
		/// value: "(1, 2)" becomes "12".
		/// </summary>
		static Regex stripRegex = new Regex(@"[\s\&\*\,\(\)]*");
		static Regex whitespaceRegex = new Regex(@"[^\S ]+");

		public WatchFormatter()
		{
		}

		public string Format(string objectExpression, string format, IDebugExpressionContext2 expressionContext)
		{
			currentObjectExpression = objectExpression;
			currentFormat = format;

			string text = currentFormat.Replace("vWg.", "Aw..");
			string previous;

			do
			{
				previous = text;
				MatchCollection matches = placeholderRegex.Matches(text);

				foreach (Match match in matches)
				{
					string expression = match.Groups[1].Value;
					string value = EvaluateArgument(expressionContext, expression);
					value = stripRegex.Replace(value, "");

					if (!hexPrecisionRegex.Match(expression).Success)
						value = whitespaceRegex.Replace(value, "Ǟ");

					// Length 2 is the least that holds both quotes; "'a\'b'" becomes "a'b".
					if (value.Length >= 2 && value.StartsWith("'") && value.EndsWith("'"))
						value = value.Substring(1, value.Length - 2).Replace(@"\'", "'").Replace(@"\\", @"\");

					value = value.Replace("‮", "vWd.").Replace("‬", "vWe.");

					// Escaping makes characters such as "." or "[" match literally. The pattern
					// replaces every placeholder for this expression and spec.
					Regex replacer = new Regex(@"\{" + Regex.Escape(expression) + "\\}");
					// Replace reads "$" as a group reference, so each one is doubled to insert it
					// literally.
					text = replacer.Replace(text, value.Replace("$", "$$"));
				}
			}
			while (text != previous);

			return text.Replace("vWd.", "‮").Replace("vWe.", "‬");
		}

		private string EvaluateArgument(IDebugExpressionContext2 expressionContext, string expression)
		{
			string value;
			// The cache is keyed by the placeholder's text as written, spec included.
			string cacheKey = expression;

			if (!valueCache.TryGetValue(cacheKey, out value))
			{
				bool hasThis = false;
				value = "Ǩ";
				// Trimming comes after the cache key is taken, so " x" and "x" are cached
				// separately.
				expression = expression.Trim();

				bool useDecimal = SettingsStore.LimitDecimals;
				int decimalPrecision = SettingsStore.DecimalPlaces;
				Match m = decimalPrecisionRegex.Match(expression);

				if (m.Success)
				{
					useDecimal = true;
					decimalPrecision = Int32.Parse(m.Groups[1].Value);
					expression = expression.Substring(0, expression.Length - m.Length);
				}

				int precision = -1;
				m = hexPrecisionRegex.Match(expression);

				if (m.Success)
				{
					precision = Int32.Parse(m.Groups[1].Value);
					// The width spec becomes ",d" for evaluation and the width goes to FormatHex
					// later: "p,4" becomes "p,d" with precision 4.
					expression = expression.Substring(0, expression.Length - m.Length) + ",d";
				}

				string substituteWithEmptyStringValue = null;
				string substituteWithNotFoundValue = null;

				m = substitutionRegex.Match(expression);

				if (m.Success)
				{
					// The whole expression is replaced, so only the bracketed name is evaluated
					// and surrounding text is dropped.
					expression = "$*" + m.Groups[1].Value + "$_value";
					substituteWithEmptyStringValue = m.Groups[2].Value;
					substituteWithNotFoundValue = m.Groups[3].Value;
				}

				bool maxLengthDidTruncate = false;
				int maxLength = 0;
				m = maxLengthRegex.Match(expression);

				if (m.Success)
				{
					maxLengthDidTruncate = true;
					maxLength = Int32.Parse(m.Groups[1].Value);
					expression = expression.Substring(0, expression.Length - m.Length);
				}

				// With object "obj", "count" becomes "obj->count", and "this" becomes "`obj'" and
				// sets hasThis; the listed underscore names pass through unchanged.
				string fullExpression = identifierRegex.Replace(expression,
					(match) =>
					{
						string word = match.Groups[1].Value;

						if (word == "this")
						{
							hasThis = true;
							return "`" + currentObjectExpression + "'";
						}
						else if (word == "_ZeroAddress" ||
							word == "_RawAddress" ||
							word == "_Full" ||
							word == "_Scope" ||
							word == "_Local" ||
							word == "_isEnabled" ||
							word == "_ToString" ||
							word == "_data")
						{
							return word;
						}

						return currentObjectExpression + "->" + word;
					}
				);

				IDebugProperty2 rootProperty = null;
				DEBUG_PROPERTY_INFO[] properties = null;

				// If evaluation fails, value keeps its initial string, which also skips
				// substitution below.
				if (InlineWatch.EvaluateExpression(expressionContext, fullExpression, ref rootProperty, ref properties))
				{
					bool shorted = false;
					string actualTypeValue = null;
					InlineWatch.RULE_TYPE ruleType = InlineWatch.RULE_TYPE.RuleNotFound;

					// Rules are skipped when the expression uses "this", so ruleType stays
					// RuleNotFound and the debugger's own value is taken.
					if (!hasThis)
						ruleType = InlineWatch.ApplyRule(fullExpression, properties[0].bstrType, "", expressionContext, ref value, false, ref actualTypeValue);

					// Any other rule result keeps what ApplyRule wrote through its ref argument.
					if (ruleType == InlineWatch.RULE_TYPE.BlankRuleFound)
						value = "";
					else if (ruleType == InlineWatch.RULE_TYPE.RuleNotFound)
					{
						value = properties[0].bstrValue;
						shorted = InlineWatch.ApplyAccessor(rootProperty, properties, ref value, ref actualTypeValue);
						value = InlineWatch.FormatNumber(value, properties[0].bstrType, useDecimal, decimalPrecision);

						if (precision > 0)
							value = InlineWatch.FormatHex(value, precision);
					}


					// With maxLength 5, "abcdefgh" becomes "abcde", or "abcdef'" when the accessor
					// shortened it.
					if (maxLengthDidTruncate)
						value = shorted ? (maxLength + 1 >= value.Length ? value : value.Substring(0, maxLength + 1) + "'") : (maxLength >= value.Length ? value : value.Substring(0, maxLength));
				}

				if (substituteWithEmptyStringValue != null && value != "Ǩ")
					if (value == "́" || value == "ͼ")
						value = value == "ͼ" ? substituteWithNotFoundValue : substituteWithEmptyStringValue;

				// Add throws on a duplicate key; the key is the argument looked up above.
				if (!valueCache.ContainsKey(cacheKey))
					valueCache.Add(cacheKey, value);
			}

			return value;
		}
	}
}
