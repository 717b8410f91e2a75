using System.Collections.Generic;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Microsoft.VisualStudio.Debugger.Interop;

namespace IxreLix
{
    /// <summary>
    /// Fills the placeholders of a user display format with values the debugger evaluates for one
    /// object.
    /// </summary>
    class FormatEvaluator
    {
        private static Regex placeholderRegex = new Regex(zzcfz.zz1af4zz("I Tg1GlVVIlV0IVRXdHZW JCIhO DUaVVUiVXY."));
        private static Regex accessorRegex = new Regex(zzcfz.zz1af4zz("ITg1 GiV 1 VSd1Jjd1M zN 1G yJVWy F UWi ZzWF ZUWi ZzKSYy WFYjIlVbITgaMzMi"), RegexOptions.IgnoreCase);
        private static Regex formatSuffixRegex = new Regex(zzcfz.zz1af4zz("JVVsI1UnIVQpJjJW JCJfHQ.."), RegexOptions.IgnoreCase);
        private static Regex minSuffixRegex = new Regex(zzcfz.zz1af4zz("JVVsIyFUKSYyViQi cR0."), RegexOptions.IgnoreCase);
        private static Regex lengthSuffixRegex = new Regex(zzcfz.zz1af4zz("JVVsIyFUK SY yViQiHQ.."), RegexOptions.IgnoreCase);
        private static Regex boolFormatRegex = new Regex(zzcfz.zz1af4zz("V1VsIyF UVzhWJDg iV WwjVThVbCMbIVRXG1YjOCIbVWwjM1V sIxshVFcbVi M4 IhtVbCMd"));
        private static Regex stripRegex = new Regex(zzcfz.zz1af4zz("Vyl x VC kmMlom X1lWdD EldlVsJA.."));
        private static Regex cleanupRegex = new Regex(zzcfz.zz1af4zz("VV s p cSE 4M yl 0LXZZOCIkI V RaJl8pJjJWJCI."));
        private string currentFormat;
        private string currentObject;
        /// <summary>
        /// Keyed by the raw placeholder text, not the object, so the same instance should not be
        /// reused for a different object.
        /// </summary>
        private Dictionary<string, string> cache = new Dictionary<string, string>();
        public FormatEvaluator() { }

        public string Evaluate(string objectExpression, string format, IDebugExpressionContext2 expressionContext) {
            currentObject = objectExpression;
            currentFormat = format;
            // A marker sequence is turned into a control character before parsing, and line 356
            // turns it back at the end.
            string str = currentFormat.Replace(zzcfz.zz1af4zz("VWc."), zzcfz.zz1af4zz("Aw.."));
            string previous;
            // Repeats until a pass changes nothing, so placeholders that appear inside inserted
            // values get filled in too. A value that keeps producing new placeholders would keep
            // this loop going.
            do {
                previous = str;
                MatchCollection matches = placeholderRegex.Matches(str);
                foreach (Match match in matches) {
                    string expression = match.Groups[1].Value;
                    string valueString = EvaluateExpression(expressionContext, expression);
                    valueString = stripRegex.Replace(valueString, "");
                    if (!minSuffixRegex.Match(expression).Success)
                        valueString = cleanupRegex.Replace(valueString, zzcfz.zz1af4zz("K XEdKg.."));
                    if (valueString.Length >= 2 && valueString.StartsWith(zzcfz.zz1af4zz("G w..")) && valueString.EndsWith(zzcfz.zz1af4zz("Gw..")))
                        valueString = valueString.Substring(1, valueString.Length - 2).Replace(zzcfz.zz1af4zz("VRs."), zzcfz.zz1af4zz("Gw..")).Replace(zzcfz.zz1af4zz("VVU."), zzcfz.zz1af4zz("V Q.."));
                    valueString = valueString.Replace(zzcfz.zz1af4zz("dA.."), zzcfz.zz1af4zz("VXQ.")).Replace(zzcfz.zz1af4zz("dg.."), zzcfz.zz1af4zz("VXY."));
                    Regex regex = new Regex(zzcfz.zz1af4zz("IT g1GlVVIlV0") + Regex.Escape(expression) + zzcfz.zz1af4zz("IT g1GlVVIlV2"));
                    // The value is escaped for use as a regex replacement so that characters in it
                    // are not read as substitution groups.
                    str = regex.Replace(str, valueString.Replace(zzcfz.zz1af4zz("HQ.."), zzcfz.zz1af4zz("H R0.")));
                }
            } while (str != previous);

            return str.Replace(zzcfz.zz1af4zz("V XQ."), zzcfz.zz1af4zz("dA..")).Replace(zzcfz.zz1af4zz("VXY."), zzcfz.zz1af4zz("dg.."));
        }

        /// <summary>
        /// Removes the optional suffixes (format, minimum width, true/false text, length limit) one
        /// at a time, and their order matters. It then evaluates the rest in the debugger and
        /// caches the result.
        /// </summary>
        private string EvaluateExpression(IDebugExpressionContext2 expressionContext, string expression) {
            string cacheKey = expression;
            string valueString;
            if (!cache.TryGetValue(cacheKey, out valueString)) {
                bool hasThis = false;
                // Placeholder value kept when evaluation fails, and the true/false mapping is
                // skipped when it is still present.
                valueString = zzcfz.zz1af4zz("ODg4");
                expression = expression.Trim();
                bool formatAs = Settings.LimitDecimals;
                int formatLen = Settings.LimitDecimalsTo;
                Match match = formatSuffixRegex.Match(expression);
                if (match.Success) {
                    formatAs = true;
                    formatLen = int.Parse(match.Groups[1].Value);
                    expression = expression.Substring(0, expression.Length - match.Length);
                }
                int formatMin = -1;
                match = minSuffixRegex.Match(expression);
                if (match.Success) {
                    formatMin = int.Parse(match.Groups[1].Value);
                    expression = expression.Substring(0, expression.Length - match.Length) + zzcfz.zz1af4zz("JXE.");
                }
                string formatTrue = null, formatFalse = null;
                match = boolFormatRegex.Match(expression);
                if (match.Success) {
                    expression = zzcfz.zz1af4zz("ISE.") + match.Groups[1].Value + zzcfz.zz1af4zz("Ih k4GSoZM xkpIiVd");
                    formatTrue = match.Groups[2].Value;
                    formatFalse = match.Groups[3].Value;
                }
                bool limitLength = false;
                int limitTo = 0;
                match = lengthSuffixRegex.Match(expression);
                if (match.Success) {
                    limitLength = true;
                    limitTo = int.Parse(match.Groups[1].Value);
                    expression = expression.Substring(0, expression.Length - match.Length);
                }
                // Known accessor names stay unchanged; any other accessor becomes a member of the
                // current object, and the self accessor becomes the whole object.
                string expression2 = accessorRegex.Replace(expression, (theMatch) => {
                    string accessor = theMatch.Groups[1].Value;
                    if (accessor == zzcfz.zz1af4zz("WA.."))
                        hasThis = true;
                    if (accessor == zzcfz.zz1af4zz("WA..")) return zzcfz.zz1af4zz("IQ..") + currentObject + zzcfz.zz1af4zz("Ig..");
                    if (accessor == zzcfz.zz1af4zz("Z2 5lZWl taw..")) return zzcfz.zz1af4zz("Z 25l ZWltaw..");
                    if (accessor == zzcfz.zz1af4zz("Z25 lZQ..")) return zzcfz.zz1af4zz("Z2 5lZQ..");
                    if (accessor == zzcfz.zz1af4zz("R2h tYW JnYA..")) return zzcfz.zz1af4zz("R2htY WJnYA..");
                    if (accessor == zzcfz.zz1af4zz("b2h iXQ..")) return zzcfz.zz1af4zz("b2hiXQ..");
                    if (accessor == zzcfz.zz1af4zz("W 2hoZQ..")) return zzcfz.zz1af4zz("W2ho ZQ..");
                    if (accessor == zzcfz.zz1af4zz("Y mdt")) return zzcfz.zz1af4zz("Ymdt");
                    if (accessor == zzcfz.zz1af4zz("bGF oa20.")) return zzcfz.zz1af4zz("bGFoa20.");
                    if (accessor == zzcfz.zz1af4zz("XGF aaw..")) return zzcfz.zz1af4zz("XGFaaw..");
                    return currentObject + zzcfz.zz1af4zz("Jw..") + accessor;
                });
                IDebugProperty2 prop = null;
                DEBUG_PROPERTY_INFO[] propInfo = null;
                if (ObjectEvaluator.EvaluateExpression(expressionContext, expression2, ref prop, ref propInfo)) {
                    bool hasMoreToSL = false;
                    string hasMoreToStr = null;
                    ObjectEvaluator.RuleResult foundCode = ObjectEvaluator.RuleResult.RuleNotFound;
                    // Rules are looked up only when the self accessor was not used.
                    if (!hasThis)
                        foundCode = ObjectEvaluator.DeriveValue(expression2, propInfo[0].bstrType, "", expressionContext, ref valueString, false, ref hasMoreToStr);
                    if (foundCode == ObjectEvaluator.RuleResult.BlankRuleFound) {
                        valueString = "";
                    } else if (foundCode == ObjectEvaluator.RuleResult.RuleNotFound) {
                        valueString = propInfo[0].bstrValue;
                        hasMoreToSL = ObjectEvaluator.ExpandValue(prop, propInfo, ref valueString, ref hasMoreToStr);
                        valueString = ObjectEvaluator.ParseByType(valueString, propInfo[0].bstrType, formatAs, formatLen);
                        if (formatMin > 0) {
                            valueString = ObjectEvaluator.ApplyPrecision(valueString, formatMin);
                        }
                    }
                    if (limitLength) {
                        // When more text is present, one extra character is kept and a marker is
                        // appended. Example: with a limit of 4, "abcdefg" becomes "abcde" followed
                        // by the marker.
                        valueString = (hasMoreToSL ? (valueString.Length <= limitTo + 1 ? valueString : valueString.Substring(0, limitTo + 1) + zzcfz.zz1af4zz("Gw..")) : (valueString.Length <= limitTo ? valueString : valueString.Substring(0, limitTo)));
                    }
                }
                if (formatTrue != null && valueString != zzcfz.zz1af4zz("ODg4")) {
                    if (valueString == zzcfz.zz1af4zz("K g..") || valueString == zzcfz.zz1af4zz("KQ..")) valueString = (valueString == zzcfz.zz1af4zz("KQ..") ? formatFalse : formatTrue);
                }
                if (!cache.ContainsKey(cacheKey))
                    cache.Add(cacheKey, valueString);
            }
            return valueString;
        }
    }
}
