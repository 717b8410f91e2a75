/*
 * Expands placeholders in a format string by evaluating each embedded expression through the
 * debugger and splicing in the resulting text. Evaluate scans for placeholders again until a pass
 * changes nothing, so text produced by one substitution can be expanded on the next pass.
 * EvaluateExpression strips optional suffixes that set decimals, a minimum precision, a pair of
 * replacement texts and a length limit. It then rewrites accessors relative to currentObject,
 * evaluates through ObjectEvaluator, and caches the final string per raw expression for as long as
 * the instance lives.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Microsoft.VisualStudio.Debugger.Interop;

namespace IxreLix
{
    class FormatEvaluator
    {
        /// <summary>
        /// Group 1 of each match is the expression text passed to EvaluateExpression.
        /// </summary>
        private static Regex placeholderRegex = new Regex(Licensing.Decode("I Tg1GlVVIlV0IVRXdHZW JCIhO DUaVVUiVXY."));
        private static Regex accessorRegex = new Regex(Licensing.Decode("ITg1 GiV 1 VSd1Jjd1M zN 1G yJVWy F UWi ZzWF ZUWi ZzKSYy WFYjIlVbITgaMzMi"), RegexOptions.IgnoreCase);
        /// <summary>
        /// Each suffix match is cut from the end of the expression by its length, so these patterns
        /// are expected to match at the end; group 1 holds the number read with int.Parse.
        /// </summary>
        private static Regex formatSuffixRegex = new Regex(Licensing.Decode("JVVsI1UnIVQpJjJW JCJfHQ.."), RegexOptions.IgnoreCase);
        private static Regex minSuffixRegex = new Regex(Licensing.Decode("JVVsIyFUKSYyViQi cR0."), RegexOptions.IgnoreCase);
        private static Regex lengthSuffixRegex = new Regex(Licensing.Decode("JVVsIyFUK SY yViQiHQ.."), RegexOptions.IgnoreCase);
        /// <summary>
        /// Groups 1 to 3 give the inner expression and the two replacement texts that are applied
        /// after evaluation.
        /// </summary>
        private static Regex boolFormatRegex = new Regex(Licensing.Decode("V1VsIyF UVzhWJDg iV WwjVThVbCMbIVRXG1YjOCIbVWwjM1V sIxshVFcbVi M4 IhtVbCMd"));
        private static Regex stripRegex = new Regex(Licensing.Decode("Vyl x VC kmMlom X1lWdD EldlVsJA.."));
        private static Regex cleanupRegex = new Regex(Licensing.Decode("VV s p cSE 4M yl 0LXZZOCIkI V RaJl8pJjJWJCI."));
        /// <summary>
        /// Set by each Evaluate call and read when accessors are rewritten, so EvaluateExpression
        /// depends on the most recent Evaluate call.
        /// </summary>
        private string currentFormat;
        private string currentObject;
        /// <summary>
        /// Keyed by the untrimmed placeholder text and never cleared here, so values stay for later
        /// Evaluate calls on the same instance.
        /// </summary>
        private Dictionary<string, string> cache = new Dictionary<string, string>();
        public FormatEvaluator() { }

        public string Evaluate(string objectExpression, string format, IDebugExpressionContext2 expressionContext) {
            currentObject = objectExpression;
            currentFormat = format;
            // A marker sequence is turned into a control character before parsing, and the return
            // turns it back at the end.
            string text = currentFormat.Replace(Licensing.Decode("VWc."), Licensing.Decode("Aw.."));
            string previous;
            // Repeats until a full pass leaves text unchanged.
            do {
                previous = text;
                MatchCollection matches = placeholderRegex.Matches(text);
                foreach (Match match in matches) {
                    string expression = match.Groups[1].Value;
                    string valueString = EvaluateExpression(expressionContext, expression);
                    valueString = stripRegex.Replace(valueString, "");
                    // Cleanup is skipped for expressions that carry the minimum-precision suffix.
                    if (!minSuffixRegex.Match(expression).Success)
                        valueString = cleanupRegex.Replace(valueString, Licensing.Decode("K XEdKg.."));
                    // A value of at least 2 characters wrapped in the same character at both ends
                    // loses those two characters and has two inner sequences rewritten.
                    if (valueString.Length >= 2 && valueString.StartsWith(Licensing.Decode("G w..")) && valueString.EndsWith(Licensing.Decode("Gw..")))
                        valueString = valueString.Substring(1, valueString.Length - 2).Replace(Licensing.Decode("VRs."), Licensing.Decode("Gw..")).Replace(Licensing.Decode("VVU."), Licensing.Decode("V Q.."));
                    // Single characters become two-character sequences here, and the final return
                    // reverses that mapping.
                    valueString = valueString.Replace(Licensing.Decode("dA.."), Licensing.Decode("VXQ.")).Replace(Licensing.Decode("dg.."), Licensing.Decode("VXY."));
                    // Builds a pattern for this exact placeholder, escaping the expression so its
                    // characters match literally; every occurrence is replaced in one call.
                    Regex regex = new Regex(Licensing.Decode("IT g1GlVVIlV0") + Regex.Escape(expression) + Licensing.Decode("IT g1GlVVIlV2"));
                    // One sequence in the value is doubled before the value is used as a Regex
                    // replacement string.
                    text = regex.Replace(text, valueString.Replace(Licensing.Decode("HQ.."), Licensing.Decode("H R0.")));
                }
            } while (text != previous);

            return text.Replace(Licensing.Decode("V XQ."), Licensing.Decode("dA..")).Replace(Licensing.Decode("VXY."), Licensing.Decode("dg.."));
        }

        /// <summary>
        /// When debugger evaluation fails, the result is the sentinel set below, and that sentinel
        /// is cached like any other value.
        /// </summary>
        private string EvaluateExpression(IDebugExpressionContext2 expressionContext, string expression) {
            string cacheKey = expression;
            string valueString;
            if (!cache.TryGetValue(cacheKey, out valueString)) {
                bool hasThis = false;
                valueString = Licensing.Decode("ODg4");
                expression = expression.Trim();
                // Defaults come from Settings and are overridden only when the format suffix is
                // present.
                bool limitDecimals = Settings.LimitDecimals;
                int decimals = Settings.LimitDecimalsTo;
                Match match = formatSuffixRegex.Match(expression);
                if (match.Success) {
                    limitDecimals = true;
                    decimals = int.Parse(match.Groups[1].Value);
                    // Example: if the suffix match is 3 characters long, expression keeps all but
                    // its last 3 characters.
                    expression = expression.Substring(0, expression.Length - match.Length);
                }
                int formatMin = -1;
                match = minSuffixRegex.Match(expression);
                if (match.Success) {
                    formatMin = int.Parse(match.Groups[1].Value);
                    // The suffix is replaced rather than just removed, so the evaluated expression
                    // ends in a fixed appended text.
                    expression = expression.Substring(0, expression.Length - match.Length) + Licensing.Decode("JXE.");
                }
                string formatTrue = null, formatFalse = null;
                match = boolFormatRegex.Match(expression);
                if (match.Success) {
                    // The expression is rebuilt around group 1, with fixed text on both sides.
                    expression = Licensing.Decode("ISE.") + match.Groups[1].Value + Licensing.Decode("Ih k4GSoZM xkpIiVd");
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
                // Each accessor match is replaced. One name sets hasThis and wraps currentObject,
                // several names map to fixed texts, and any other name is appended to
                // currentObject after a separator.
                string fullExpression = accessorRegex.Replace(expression, (theMatch) => {
                    string accessor = theMatch.Groups[1].Value;
                    if (accessor == Licensing.Decode("WA.."))
                        hasThis = true;
                    if (accessor == Licensing.Decode("WA..")) return Licensing.Decode("IQ..") + currentObject + Licensing.Decode("Ig..");
                    if (accessor == Licensing.Decode("Z2 5lZWl taw..")) return Licensing.Decode("Z 25l ZWltaw..");
                    if (accessor == Licensing.Decode("Z25 lZQ..")) return Licensing.Decode("Z2 5lZQ..");
                    if (accessor == Licensing.Decode("R2h tYW JnYA..")) return Licensing.Decode("R2htY WJnYA..");
                    if (accessor == Licensing.Decode("b2h iXQ..")) return Licensing.Decode("b2hiXQ..");
                    if (accessor == Licensing.Decode("W 2hoZQ..")) return Licensing.Decode("W2ho ZQ..");
                    if (accessor == Licensing.Decode("Y mdt")) return Licensing.Decode("Ymdt");
                    if (accessor == Licensing.Decode("bGF oa20.")) return Licensing.Decode("bGFoa20.");
                    if (accessor == Licensing.Decode("XGF aaw..")) return Licensing.Decode("XGFaaw..");
                    return currentObject + Licensing.Decode("Jw..") + accessor;
                });
                IDebugProperty2 prop = null;
                DEBUG_PROPERTY_INFO[] propInfo = null;
                // propInfo[0] is read only after evaluation succeeded.
                if (ObjectEvaluator.EvaluateExpression(expressionContext, fullExpression, ref prop, ref propInfo)) {
                    bool isQuoted = false;
                    string fullValue = null;
                    ObjectEvaluator.RuleResult foundCode = ObjectEvaluator.RuleResult.RuleNotFound;
                    // Rule lookup is skipped when the expression refers to the object itself;
                    // foundCode then stays RuleNotFound, and the raw debugger value is used.
                    if (!hasThis)
                        foundCode = ObjectEvaluator.DeriveValue(fullExpression, propInfo[0].bstrType, "", expressionContext, ref valueString, false, ref fullValue);
                    // Any other rule result leaves valueString exactly as DeriveValue set it.
                    if (foundCode == ObjectEvaluator.RuleResult.BlankRuleFound) {
                        valueString = "";
                    } else if (foundCode == ObjectEvaluator.RuleResult.RuleNotFound) {
                        valueString = propInfo[0].bstrValue;
                        isQuoted = ObjectEvaluator.ExpandValue(prop, propInfo, ref valueString, ref fullValue);
                        valueString = ObjectEvaluator.ParseByType(valueString, propInfo[0].bstrType, limitDecimals, decimals);
                        // Precision is applied only for a positive minimum; -1 means the suffix
                        // was absent.
                        if (formatMin > 0) {
                            valueString = ObjectEvaluator.ApplyPrecision(valueString, formatMin);
                        }
                    }
                    if (limitLength) {
                        // When the value is quoted text, one extra character is kept and a marker is
                        // appended. Example: with a limit of 4, "abcdefg" becomes "abcde" followed
                        // by the marker.
                        valueString = (isQuoted ? (valueString.Length <= limitTo + 1 ? valueString : valueString.Substring(0, limitTo + 1) + Licensing.Decode("Gw..")) : (valueString.Length <= limitTo ? valueString : valueString.Substring(0, limitTo)));
                    }
                }
                // The mapping is skipped when valueString is the failure sentinel; only two exact
                // values are replaced, one by formatFalse and the other by formatTrue.
                if (formatTrue != null && valueString != Licensing.Decode("ODg4")) {
                    if (valueString == Licensing.Decode("K g..") || valueString == Licensing.Decode("KQ..")) valueString = (valueString == Licensing.Decode("KQ..") ? formatFalse : formatTrue);
                }
                // Add throws on a duplicate key, hence the check.
                if (!cache.ContainsKey(cacheKey))
                    cache.Add(cacheKey, valueString);
            }
            return valueString;
        }
    }
}
