/*
 * Fills a format string with debugger values: FormatObject finds placeholders, passes each inner
 * text to EvaluateExpression, cleans the result with removeRegex and maskRegex, and substitutes it
 * for every occurrence of that placeholder. The pass repeats until the text stops changing, so a
 * substituted value that itself matches placeholderRegex is expanded on a later pass.
 * EvaluateExpression strips optional suffixes for a decimal limit, a true/false mapping and a
 * string length limit, rewrites names against the object expression and evaluates through
 * ObjectEvaluator. Results are cached per instance by placeholder text, and no code here clears
 * that cache.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace IxreLix
{
	class WatchFormatter
	{
		private string formatText, objectExpr;
		private Dictionary<string, string> valueCache = new Dictionary<string, string>();

		public WatchFormatter()
		{
		}

		public string FormatObject(string objectExpression, string format, Microsoft.VisualStudio.Debugger.Interop.IDebugExpressionContext2 expressionContext)
		{
			objectExpr = objectExpression;
			formatText = format;
			string result = formatText.Replace(Licensing.Decode("VWc."), Licensing.Decode("Aw.."));

			string oldResult;
			do
			{
				oldResult = result;
				MatchCollection matches = placeholderRegex.Matches(result);
				foreach (Match m in matches)
				{
					string expr = m.Groups[1].Value;
					string value = EvaluateExpression(expressionContext, expr);
					value = removeRegex.Replace(value, "");
					value = maskRegex.Replace(value, Licensing.Decode("KXEd Kg.."));

					// A value that begins and ends with the same marker loses both ends and has
					// two sequences replaced; the length check keeps Substring valid, so a
					// two-character value becomes empty.
					if (value.Length >= 2 && value.StartsWith(Licensing.Decode("G w..")) && value.EndsWith(Licensing.Decode("G w..")))
						value = value.Substring(1, value.Length - 2).Replace(Licensing.Decode("VRs."), Licensing.Decode("Gw..")).Replace(Licensing.Decode("V VU."), Licensing.Decode("VQ.."));

					value = value.Replace(Licensing.Decode("dA.."), Licensing.Decode("VXQ.")).Replace(Licensing.Decode("dg.."), Licensing.Decode("V XY."));

					// Escaping the expression makes its characters literal in the pattern, so the
					// value replaces every occurrence of this exact placeholder in the text.
					Regex r = new Regex(Licensing.Decode("ITg1GlV VIlV0") + Regex.Escape(expr) + Licensing.Decode("ITg 1G lVVIlV2"));
					result = r.Replace(result, value.Replace(Licensing.Decode("HQ.."), Licensing.Decode("H R0.")));
				}
			} while (result != oldResult);

			return result.Replace(Licensing.Decode("V XQ."), Licensing.Decode("dA..")).Replace(Licensing.Decode("V XY."), Licensing.Decode("dg.."));
		}

		private static Regex placeholderRegex =
			new Regex(Licensing.Decode("I Tg 1GlVVIlV0IVRXdHZWJCIhODUaVVUiVXY."));

		private static Regex keywordRegex =
			new Regex(Licensing.Decode("I Tg1G i V1V Sd1Jjd1MzN1GyJV W yF U W iZzWFZ UWiZzKS YyW FYjIlVbITgaMzMi"), RegexOptions.IgnoreCase);
		private static Regex valueLimitRegex =
			new Regex(Licensing.Decode("JVVs I1 UnIVQpJjJW JCJfHQ.."), RegexOptions.IgnoreCase);
		private static Regex stringLimitRegex =
			new Regex(Licensing.Decode("JVVs I yFUKSY yViQiHQ.."), RegexOptions.IgnoreCase);
		private static Regex conditionalRegex =
			new Regex(Licensing.Decode("V1VsIyF UVz hWJD gi V W wjVTh V bCMbIVRXG1YjOCIbVWw jM1VsIxs hVFcbViM4IhtVbCMd"));
		private static Regex removeRegex =
			new Regex(Licensing.Decode("Vyl xVCkmMlomX1lWdDEldlVsJA.."));

		private static Regex maskRegex =
			new Regex(Licensing.Decode("VV sp c SE4Myl0LXZZO C IkIVRaJl 8pJjJWJCI."));

		private string EvaluateExpression(Microsoft.VisualStudio.Debugger.Interop.IDebugExpressionContext2 expressionContext, string expression)
		{
			string value;
			// The cache is keyed by the placeholder's text as written, suffixes included.
			string cacheKey = expression;
			if (!valueCache.TryGetValue(cacheKey, out value))
			{
				// This default is both the result of a failed evaluation and the value the
				// true/false step checks against, so a failed value is never mapped to a true or
				// false text.
				value = Licensing.Decode("ODg4");
				expression = expression.Trim();

				// check for format specifiers
				bool limitDecimals = Settings.LimitDecimals;
				int decimals = Settings.LimitDecimalsTo;
				// A decimal suffix overrides the global setting; the matched length is cut off the
				// end of the expression before the conditional and string-limit suffixes are
				// tried.
				Match match = valueLimitRegex.Match(expression);
				if (match.Success)
				{
					limitDecimals = true;
					decimals = int.Parse(match.Groups[1].Value);
					expression = expression.Substring(0, expression.Length - match.Length);
				}
				string trueValue = null;
				string falseValue = null;
				match = conditionalRegex.Match(expression);
				if (match.Success)
				{
					expression = Licensing.Decode("ISE.") + match.Groups[1].Value + Licensing.Decode("Ihk4G SoZ M xkpIiVd");
					trueValue = match.Groups[2].Value;
					falseValue = match.Groups[3].Value;
				}
				bool strFormat = false;
				int strLimit = 0;
				match = stringLimitRegex.Match(expression);
				if (match.Success)
				{
					strFormat = true;
					strLimit = int.Parse(match.Groups[1].Value);
					expression = expression.Substring(0, expression.Length - match.Length);
				}

				bool hasThis = false;
				// Each name matched by keywordRegex is either mapped to a fixed text or, if not in
				// the list, appended to objectExpr with a separator, so bare member names resolve
				// against the watched object; one name sets hasThis, which forces the raw-value
				// path below.
				string fullExpression = keywordRegex.Replace(expression, delegate(Match mtch)
				{
					string name = mtch.Groups[1].Value;
					if (name == Licensing.Decode("WA.."))
						hasThis = true;
					return
						name == Licensing.Decode("W A..") ? Licensing.Decode("IQ..") + objectExpr + Licensing.Decode("I g..") :
						name == Licensing.Decode("Z25lZWlt aw..") ? Licensing.Decode("Z25l ZWltaw..") :
						name == Licensing.Decode("Z25l ZQ..") ? Licensing.Decode("Z25lZQ..") :
						name == Licensing.Decode("R 2htYW J nYA..") ? Licensing.Decode("R2ht YWJnYA..") :
						name == Licensing.Decode("b 2hiXQ..") ? Licensing.Decode("b2hiXQ..") :
						name == Licensing.Decode("W2hoZQ..") ? Licensing.Decode("W2hoZQ..") :
						name == Licensing.Decode("Y mdt") ? Licensing.Decode("Ymdt") :
						name == Licensing.Decode("bGFoa 20.") ? Licensing.Decode("bGFoa20.") :
						name == Licensing.Decode("X GFaaw..") ? Licensing.Decode("XGFaaw..") :
						objectExpr + Licensing.Decode("Jw..") + name;
				});

				Microsoft.VisualStudio.Debugger.Interop.IDebugProperty2 property = null;
				Microsoft.VisualStudio.Debugger.Interop.DEBUG_PROPERTY_INFO[] pInfos = null;
				if (ObjectEvaluator.EvaluateExpression(expressionContext, fullExpression, ref property, ref pInfos))
				{
					bool isQuoted = false;
					string fullValue = null;
					// DeriveValue is skipped when hasThis is set; otherwise it writes value itself
					// unless it reports RuleNotFound, in which case the raw bstrValue is expanded
					// and parsed with the decimal limit.
					if (hasThis || ObjectEvaluator.DeriveValue(fullExpression, pInfos[0].bstrType, "", expressionContext, ref value, false, ref fullValue) == ObjectEvaluator.RuleResult.RuleNotFound)
					{
						value = pInfos[0].bstrValue;
						isQuoted = ObjectEvaluator.ExpandValue(property, pInfos, ref value, ref fullValue);
						value = ObjectEvaluator.ParseByType(value, pInfos[0].bstrType, limitDecimals, decimals);
					}

					// note: on non-strings, formatting is applied first, then strFormat
					if (strFormat)
						if (isQuoted)
							value = value.Length <= strLimit + 1 ? value : value.Substring(0, strLimit + 1) + Licensing.Decode("Gw..");
						else
							value = value.Length <= strLimit ? value : value.Substring(0, strLimit);
				}

				// handle boolean format, true / false
				if (trueValue != null && value != Licensing.Decode("ODg4"))
					if (value == Licensing.Decode("Kg..") || value == Licensing.Decode("KQ.."))
						value = value == Licensing.Decode("KQ..") ? falseValue : trueValue;

				// The key is the one looked up above; the check keeps Add from throwing on a
				// duplicate.
				if (!valueCache.ContainsKey(cacheKey))
					valueCache.Add(cacheKey, value);
			}

			return value;
		}
	}
}
