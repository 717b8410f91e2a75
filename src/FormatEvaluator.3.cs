/*
 * Expands the placeholders in a format string into debugger-evaluated values for one object
 * expression. Evaluate scans the text for placeholders, passes each captured expression to
 * EvaluateExpression, cleans the returned value and substitutes it back, repeating until a pass
 * changes nothing. EvaluateExpression strips optional suffixes for decimals, padding, a two-way
 * choice and length, rewrites identifiers relative to the object expression, evaluates the result
 * through ObjectEvaluator and formats it. Values are cached per placeholder text in valueCache,
 * which is never cleared, so later Evaluate calls on the same instance reuse earlier values even
 * when the object expression changes.
 */
using Microsoft.VisualStudio.Debugger.Interop;
using Microsoft.VisualStudio.Text.Editor;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace IxreLix
{
    class FormatEvaluator
    {
        string formatText;
        /// <summary>
        /// Set by Evaluate and read inside EvaluateExpression's identifier rewriting, so Evaluate
        /// must run before any evaluation.
        /// </summary>
        string objectText;
        /// <summary>
        /// Maps the placeholder text, untrimmed and with suffixes, to its final formatted value,
        /// including failed results.
        /// </summary>
        Dictionary<string, string> valueCache = new Dictionary<string, string>();

        /// <summary>
        /// Group 1 of each match holds the expression inside a placeholder; Evaluate reads only
        /// that group.
        /// </summary>
        static Regex placeholderRegex = new Regex(Licensing.Decode("IT g1 GlVVIlV0IVRXdHZWJCIhODUaVVUiVXY."));
        static Regex identifierRegex = new Regex(Licensing.Decode("I Tg 1GiV1VSd1Jj d 1 MzN1GyJVWyFUWiZ zWFZUWiZz KSY y WFYjIlVbITgaMzMi"), RegexOptions.IgnoreCase);
        /// <summary>
        /// Group 1 holds a decimal count; the whole matched length is then cut from the end of the
        /// expression.
        /// </summary>
        static Regex digitsRegex = new Regex(Licensing.Decode("JVVsI1 UnIVQpJ j JWJCJfHQ.."), RegexOptions.IgnoreCase);
        static Regex paddingRegex = new Regex(Licensing.Decode("JV VsI yFUK SYyViQicR0."), RegexOptions.IgnoreCase);
        static Regex lengthRegex = new Regex(Licensing.Decode("JV Vs IyF UKSYyViQiHQ.."), RegexOptions.IgnoreCase);
        /// <summary>
        /// Groups 1, 2 and 3 supply the condition, the text for the true case and the text for the
        /// false case.
        /// </summary>
        static Regex ternaryRegex = new Regex(Licensing.Decode("V1VsIyFUV zhWJ DgiVWwjVThVbC MbIVR XG1Y jO CIbVWwj M1V sIxshVF cbViM4IhtVbCMd"));
        static Regex whitespaceRegex = new Regex(Licensing.Decode("Vyl xVCkmMlomX1l Wd DEldlVsJA.."));
        static Regex escapeCodeRegex = new Regex(Licensing.Decode("V Vs pcSE4My l0LXZZOC I kIVRaJl 8 pJjJWJCI."));

        public string Evaluate(string objectExpression, string format, IDebugExpressionContext2 expressionContext)
        {
            this.objectText = objectExpression;
            this.formatText = format;

            string text = formatText.Replace(Licensing.Decode("VWc."), Licensing.Decode("A w.."));
            string previous;
            // Looping until the text stops changing also expands placeholders that appear inside
            // substituted values.
            do
            {
                previous = text;

                MatchCollection matches = placeholderRegex.Matches(text);
                foreach (Match match in matches)
                {
                    string expression = match.Groups[1].Value;
                    string value = EvaluateExpression(expressionContext, expression);
                    value = whitespaceRegex.Replace(value, "");

                    // Escape codes are rewritten only when the expression has no padding suffix.
                    if (!paddingRegex.Match(expression).Success)
                        value = escapeCodeRegex.Replace(value, Licensing.Decode("K X EdKg.."));

                    // The length check matters for a one-character value, which would pass both
                    // StartsWith and EndsWith and then fail in Substring(1, -1).
                    if (value.Length >= 2 && value.StartsWith(Licensing.Decode("G w..")) && value.EndsWith(Licensing.Decode("Gw.."))) {
                        value = value.Substring(1, value.Length - 2).Replace(Licensing.Decode("VRs."), Licensing.Decode("Gw..")).Replace(Licensing.Decode("VVU."), Licensing.Decode("VQ.."));
                    }

                    // These two replacements are reversed by the return statement once every pass
                    // is finished.
                    value = value.Replace(Licensing.Decode("dA.."), Licensing.Decode("VXQ.")).Replace(Licensing.Decode("dg.."), Licensing.Decode("V XY."));
                    // Regex.Escape makes the expression match literally, so every occurrence of
                    // this exact placeholder is replaced.
                    Regex regex = new Regex(Licensing.Decode("ITg1Gl VVIlV0") + Regex.Escape(expression) + Licensing.Decode("ITg1 Gl V VIlV2"));
                    text = regex.Replace(text, value.Replace(Licensing.Decode("HQ.."), Licensing.Decode("HR0.")));
                }
            } while (text != previous);

            return text.Replace(Licensing.Decode("VXQ."), Licensing.Decode("dA..")).Replace(Licensing.Decode("VXY."), Licensing.Decode("dg.."));
        }

        /// <summary>
        /// Returns the cached value when present; otherwise parses the suffixes, evaluates and
        /// formats, then caches the result.
        /// </summary>
        private string EvaluateExpression(IDebugExpressionContext2 expressionContext, string expression)
        {
            string text;
            // The cache is keyed by the placeholder's text as written, suffixes included.
            string cacheKey = expression;
            if (!valueCache.TryGetValue(cacheKey, out text)) {
                // This fixed value stays if evaluation fails, and the choice step below is skipped
                // while it remains.
                text = Licensing.Decode("ODg4");
                // Trimming happens after the cache key is taken, so spacing variants are cached
                // under separate keys.
                expression = expression.Trim();

                // The settings supply the defaults, and a digits suffix overrides them.
                bool limitDecimals = Settings.LimitDecimals;
                int decimals = Settings.LimitDecimalsTo;
                Match match = digitsRegex.Match(expression);
                // For example, a group 1 of "3" forces decimal limiting on with three decimals and
                // removes the suffix.
                if (match.Success) {
                    limitDecimals = true;
                    decimals = int.Parse(match.Groups[1].Value);
                    expression = expression.Substring(0, expression.Length - match.Length);
                }

                // Padding is applied only when it is above zero, so the default -1 and a parsed 0
                // both mean no padding.
                int padding = -1;
                match = paddingRegex.Match(expression);
                if (match.Success) {
                    padding = int.Parse(match.Groups[1].Value);
                    // The padding suffix is replaced by fixed text rather than simply removed.
                    expression = expression.Substring(0, expression.Length - match.Length) + Licensing.Decode("JXE.");
                }

                string formatTrue = null;
                string formatFalse = null;
                match = ternaryRegex.Match(expression);
                if (match.Success) {
                    // The expression is rebuilt around the condition, keeping the two texts for
                    // mapping the result.
                    expression = Licensing.Decode("ISE.") + match.Groups[1].Value + Licensing.Decode("Ihk4GSoZM xk pIiVd");
                    formatTrue = match.Groups[2].Value;
                    formatFalse = match.Groups[3].Value;
                }

                bool limitLength = false;
                int limitTo = 0;
                match = lengthRegex.Match(expression);
                if (match.Success) {
                    limitLength = true;
                    limitTo = int.Parse(match.Groups[1].Value);
                    expression = expression.Substring(0, expression.Length - match.Length);
                }

                bool hasThis = false;
                // One special name becomes the object text wrapped in fixed text and sets hasThis;
                // a fixed list of names passes through unchanged; any other identifier is prefixed
                // by the object text and a separator.
                string fullExpression = identifierRegex.Replace(expression, (Match found) => {
                    string value = found.Groups[1].Value;

                    if (value == Licensing.Decode("WA..")) {
                        hasThis = true;
                        return Licensing.Decode("IQ..") + objectText + Licensing.Decode("Ig..");
                    }

                    if (value == Licensing.Decode("Z25lZWltaw.."))
                        return Licensing.Decode("Z25lZW lt aw..");
                    if (value == Licensing.Decode("Z25l ZQ.."))
                        return Licensing.Decode("Z25lZQ..");
                    if (value == Licensing.Decode("R2 htYWJnYA.."))
                        return Licensing.Decode("R2htYWJnYA..");
                    if (value == Licensing.Decode("b2 hiXQ.."))
                        return Licensing.Decode("b2hi XQ..");
                    if (value == Licensing.Decode("W2hoZQ.."))
                        return Licensing.Decode("W 2hoZQ..");
                    if (value == Licensing.Decode("Ymdt"))
                        return Licensing.Decode("Ymdt");
                    if (value == Licensing.Decode("bGFoa 20."))
                        return Licensing.Decode("bGFoa20.");
                    if (value == Licensing.Decode("XGFaaw.."))
                        return Licensing.Decode("XGFa aw..");

                    return objectText + Licensing.Decode("Jw..") + value;
                });

                IDebugProperty2 parentProperty = null;
                DEBUG_PROPERTY_INFO[] propertyInfo = null;
                // Only the first entry of propertyInfo is read, for both the type and the raw
                // value.
                if (ObjectEvaluator.EvaluateExpression(expressionContext, fullExpression, ref parentProperty, ref propertyInfo))
                {
                    bool isQuoted = false;
                    string fullValue = null;
                    // When hasThis is set, the DeriveValue call is skipped; otherwise formatting
                    // runs only when it finds no rule.
                    if (hasThis || ObjectEvaluator.DeriveValue(fullExpression, propertyInfo[0].bstrType, "", expressionContext, ref text, false, ref fullValue) == ObjectEvaluator.RuleResult.RuleNotFound)
                    {
                        text = propertyInfo[0].bstrValue;
                        isQuoted = ObjectEvaluator.ExpandValue(parentProperty, propertyInfo, ref text, ref fullValue);
                        // The decimal limit applies here whether it came from the settings or from
                        // the suffix.
                        text = ObjectEvaluator.ParseByType(text, propertyInfo[0].bstrType, limitDecimals, decimals);
                        if (padding > 0)
                            text = ObjectEvaluator.ApplyPrecision(text, padding);
                    }

                    if (limitLength)
                    {
                        // Quoted text keeps limitTo + 1 characters plus a closing character.
                        // For example, with a limit of 5, ten characters become six plus one.
                        if (isQuoted)
                            text = (text.Length <= limitTo + 1) ? text : (text.Substring(0, limitTo + 1) + Licensing.Decode("Gw.."));
                        else
                            text = (text.Length <= limitTo) ? text : (text.Substring(0, limitTo));
                    }
                }

                // A result equal to the second fixed value becomes formatFalse, and one equal to
                // the first becomes formatTrue; other results pass through.
                if (formatTrue != null && text != Licensing.Decode("ODg4"))
                {
                    if (text == Licensing.Decode("Kg..") || text == Licensing.Decode("KQ.."))
                        text = (text == Licensing.Decode("K Q..")) ? formatFalse : formatTrue;
                }

                // Failed results are stored as well, so a placeholder that failed is not evaluated
                // again by this instance.
                if (!valueCache.ContainsKey(cacheKey))
                    valueCache.Add(cacheKey, text);
            }
            return text;
        }
    }
}
