/*
 * Expands a format string by replacing each @expr@ placeholder with the debugger's value of expr,
 * read as a member of one object. Expand substitutes in passes until a pass changes nothing, so
 * values that contain placeholders are expanded too. Evaluate strips optional suffixes for
 * decimals, precision, a zero default and truncation, prefixes bare names with the object
 * expression, evaluates through the ObjectEvaluator helpers and caches the text. The cache
 * persists across Expand calls on one instance.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using EnvDTE;
using Microsoft.VisualStudio.Debugger.Interop;
using static IxreLix.ObjectEvaluator;

namespace IxreLix
{
    class FormatEvaluator
    {
        static Regex placeholderPattern = new Regex(@"@((?:\w|,|\.)*)@");
        static Regex identifierPattern = new Regex(@"\b(sizeof|new|this|nullptr|null|true|false|TRUE|FALSE|NULL)\b|\b([a-z_|A-Z]\w*)\b", RegexOptions.IgnoreCase);
        /// <summary>
        /// ",s N" sets decimals, ",sq N" precision and ",sb N" a truncation length, spaces allowed
        /// around each part.
        /// </summary>
        static Regex formatSuffixPattern = new Regex(@"\s*,\s*s\s*(\d+)", RegexOptions.IgnoreCase);
        static Regex precisionSuffixPattern = new Regex(@"\s*,\s*sq\s*(\d+)", RegexOptions.IgnoreCase);
        static Regex truncateSuffixPattern = new Regex(@"\s*,\s*sb\s*(\d+)", RegexOptions.IgnoreCase);
        static Regex defaultValuePattern = new Regex(@"(.*)[,0-9 \t]sq?""([^""]*)""", RegexOptions.IgnoreCase);
        static Regex scopePattern = new Regex(@"([a-z_][a-z0-9_]*)::", RegexOptions.IgnoreCase);
        static Regex pointerPattern = new Regex(@"([*&](?![*&]))");

        /// <summary>
        /// Set by Expand and read by Evaluate when rewriting identifiers.
        /// </summary>
        string currentFormat, currentObject;
        Dictionary<string, string> cache = new Dictionary<string, string>();

        public FormatEvaluator() { }

        public string Expand(string objectExpression, string format, Microsoft.VisualStudio.Debugger.Interop.IDebugExpressionContext2 expressionContext)
        {
            currentObject = objectExpression;
            currentFormat = format;

            string data = currentFormat.Replace(@"\z", @"i"), datacopy;
            do
            {
                datacopy = data;
                // One pass: each placeholder found in the current text is evaluated and
                // substituted.
                MatchCollection matches = placeholderPattern.Matches(data);
                foreach (Match match in matches)
                {
                    string expr = match.Groups[1].Value;
                    string result = Evaluate(expressionContext, expr);
                    // Scope qualifiers such as "ns::" are removed from the value.
                    result = scopePattern.Replace(result, "");
                    if (!precisionSuffixPattern.Match(expr).Success) result = pointerPattern.Replace(result, @"$1");
                    // A value wrapped in backticks is unwrapped, and its escaped backticks and
                    // backslashes are restored.
                    if (result.Length >= 2 && result.StartsWith(@"`") && result.EndsWith(@"`"))
                        result = result.Substring(1, result.Length - 2).Replace(@"\`", @"`").Replace(@"\\", @"\");

                    // Quotes stay encoded as \q and \Q through every pass and are restored only in
                    // the returned text.
                    result = result.Replace(@"""", @"\q").Replace(@"'", @"\Q");
                    // Replaces every occurrence of this placeholder at once; "$" is doubled so
                    // Regex.Replace does not read it as a group reference.
                    Regex regex = new Regex(@"@" + Regex.Escape(expr) + @"@");
                    data = regex.Replace(data, result.Replace(@"$", @"$$"));
                }
            } while (data != datacopy);
            return data.Replace(@"\q", @"""").Replace(@"\Q", @"'");
        }

        /// <summary>
        /// Turns one placeholder body into display text, or "#NV" when the debugger cannot evaluate
        /// it.
        /// </summary>
        string Evaluate(Microsoft.VisualStudio.Debugger.Interop.IDebugExpressionContext2 expressionContext, string expression)
        {
            string result;
            // The cache is keyed by the placeholder's text as written, suffixes included.
            string key = expression;
            if (cache.TryGetValue(key, out result)) return result;

            result = "#NV";
            expression = expression.Trim();
            bool limitDecimals = Settings.LimitDecimals;
            int decimals = Settings.LimitDecimalsTo;
            Match match = formatSuffixPattern.Match(expression);
            // The matched length is cut from the end of the expression, so the suffix is expected
            // last: "n,s2" gives decimals 2 and expression "n".
            if (match.Success) { limitDecimals = true; decimals = int.Parse(match.Groups[1].Value); expression = expression.Substring(0, expression.Length - match.Length); }

            int precision = -1;
            match = precisionSuffixPattern.Match(expression);
            if (match.Success)
            {
                precision = int.Parse(match.Groups[1].Value);
                // The number is kept for ApplyPrecision and the suffix is replaced by ",s" before
                // evaluation.
                expression = expression.Substring(0, expression.Length - match.Length) + @",s";
            }

            string defaultValue = null;
            string nullValue = null;
            match = defaultValuePattern.Match(expression);
            if (match.Success)
            {
                expression = @"s," + match.Groups[1].Value + @"__4NION__LISD__";
                defaultValue = match.Groups[2].Value;
                nullValue = match.Groups[3].Value;
            }

            bool truncate = false;
            int truncateLength = 0;
            match = truncateSuffixPattern.Match(expression);
            if (match.Success)
            {
                truncate = true;
                truncateLength = int.Parse(match.Groups[1].Value);
                expression = expression.Substring(0, expression.Length - match.Length);
            }

            bool hasThis = false;
            // Bare names become members of the current object: with object "v", "count + 1"
            // becomes "v.count + 1", and "this" becomes "&(v).".
            string evalString = identifierPattern.Replace(expression, delegate (Match m)
            {
                string n = m.Value;
                if (n == @"this") hasThis = true;
                return n == @"this" ? @$"&({currentObject})." :
                    n == @"sizeof" ? @"sizeof" :
                    n == @"new" ? @"new" :
                    n == @"nullptr" ? @"nullptr" :
                    n == @"null" ? @"null" :
                    n == @"true" ? @"true" :
                    n == @"TRUE" ? @"TRUE" :
                    n == @"false" ? @"false" :
                    n == @"FALSE" ? @"FALSE" :
                    n == @"NULL" ? @"NULL" :
                    currentObject + @"." + n;
            });

            IDebugProperty2 prop = null;
            DEBUG_PROPERTY_INFO[] propInfo = null;
            // On failure result keeps "#NV".
            if (EvaluateExpression(expressionContext, evalString, ref prop, ref propInfo))
            {
                bool isQuoted = false;
                string fullValue = null;
                RuleResult ruleResult = RuleResult.RuleNotFound;
                // Skipped when the expression used "this", which sends it down the raw value path
                // below.
                if (!hasThis) ruleResult = DeriveValue(evalString, propInfo[0].bstrType, @"", expressionContext, ref result, false, ref fullValue);

                // Any other RuleResult keeps the value DeriveValue wrote through result.
                if (ruleResult == RuleResult.BlankRuleFound) result = "";
                else if (ruleResult == RuleResult.RuleNotFound)
                {
                    result = propInfo[0].bstrValue;
                    isQuoted = ExpandValue(prop, propInfo, ref result, ref fullValue);
                    result = ParseByType(result, propInfo[0].bstrType, limitDecimals, decimals);
                    if (precision > 0) result = ApplyPrecision(result, precision);
                }

                // When the value is quoted text, one extra character is kept and an ellipsis added.
                // A length of 5 turns "abcdefgh" into "abcdef…", or "abcde" when it is not quoted.
                if (truncate) if (isQuoted) result = result.Length <= truncateLength + 1 ? result : result.Substring(0, truncateLength + 1) + @"…";
                        else result = result.Length <= truncateLength ? result : result.Substring(0, truncateLength);
            }

            // With a default given and a successful value, "0" becomes nullValue and "0x0" becomes
            // defaultValue.
            if (defaultValue != null && result != @"#NV") if (result == @"0x0" || result == @"0") result = result == @"0" ? nullValue : defaultValue;

            // Failures are cached too, so later calls return "#NV" for the same text without
            // evaluating again.
            if (!cache.ContainsKey(key)) cache.Add(key, result);
            return result;
        }
    }
}
