using Microsoft.VisualStudio.Debugger.Interop;
using Microsoft.VisualStudio.Text.Editor;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace IxreLix
{
    /// <summary>
    /// Fills placeholders in a format with values the debugger evaluates. Each result is cached per
    /// expression for the lifetime of this instance.
    /// </summary>
    class zzd8z
    {
        string formatText;
        string objectText;
        /// <summary>
        /// Entries are never removed here, so a value stays cached for as long as the instance is
        /// reused.
        /// </summary>
        Dictionary<string, string> valueCache = new Dictionary<string, string>();

        static Regex placeholderRegex = new Regex(zzb7z.zz1af4zz("IT g1 GlVVIlV0IVRXdHZWJCIhODUaVVUiVXY."));
        static Regex identifierRegex = new Regex(zzb7z.zz1af4zz("I Tg 1GiV1VSd1Jj d 1 MzN1GyJVWyFUWiZ zWFZUWiZz KSY y WFYjIlVbITgaMzMi"), RegexOptions.IgnoreCase);
        static Regex digitsRegex = new Regex(zzb7z.zz1af4zz("JVVsI1 UnIVQpJ j JWJCJfHQ.."), RegexOptions.IgnoreCase);
        static Regex paddingRegex = new Regex(zzb7z.zz1af4zz("JV VsI yFUK SYyViQicR0."), RegexOptions.IgnoreCase);
        static Regex lengthRegex = new Regex(zzb7z.zz1af4zz("JV Vs IyF UKSYyViQiHQ.."), RegexOptions.IgnoreCase);
        static Regex ternaryRegex = new Regex(zzb7z.zz1af4zz("V1VsIyFUV zhWJ DgiVWwjVThVbC MbIVR XG1Y jO CIbVWwj M1V sIxshVF cbViM4IhtVbCMd"));
        static Regex whitespaceRegex = new Regex(zzb7z.zz1af4zz("Vyl xVCkmMlomX1l Wd DEldlVsJA.."));
        static Regex escapeCodeRegex = new Regex(zzb7z.zz1af4zz("V Vs pcSE4My l0LXZZOC I kIVRaJl 8 pJjJWJCI."));

        public string zze4z(string objectExpression, string format, IDebugExpressionContext2 expressionContext)
        {
            this.objectText = objectExpression;
            this.formatText = format;

            string text = formatText.Replace(zzb7z.zz1af4zz("VWc."), zzb7z.zz1af4zz("A w.."));
            string text2;
            // Passes repeat until one changes nothing, so a placeholder that appears inside a
            // substituted value is expanded on a later pass.
            do
            {
                text2 = text;

                MatchCollection matchCollection = placeholderRegex.Matches(text);
                foreach (Match match in matchCollection)
                {
                    string text5 = match.Groups[1].Value;
                    string value = EvaluateExpression(expressionContext, text5);
                    value = whitespaceRegex.Replace(value, "");

                    // Escape codes are rewritten only when the placeholder has no padding option,
                    // so padded output keeps its characters.
                    if (!paddingRegex.Match(text5).Success)
                        value = escapeCodeRegex.Replace(value, zzb7z.zz1af4zz("K X EdKg.."));

                    // The length check keeps Substring(1, Length - 2) valid; a one-character value
                    // would otherwise pass both the start and end tests.
                    if (value.Length >= 2 && value.StartsWith(zzb7z.zz1af4zz("G w..")) && value.EndsWith(zzb7z.zz1af4zz("Gw.."))) {
                        value = value.Substring(1, value.Length - 2).Replace(zzb7z.zz1af4zz("VRs."), zzb7z.zz1af4zz("Gw..")).Replace(zzb7z.zz1af4zz("VVU."), zzb7z.zz1af4zz("VQ.."));
                    }

                    value = value.Replace(zzb7z.zz1af4zz("dA.."), zzb7z.zz1af4zz("VXQ.")).Replace(zzb7z.zz1af4zz("dg.."), zzb7z.zz1af4zz("V XY."));
                    // Regex.Escape makes the expression text match literally, even if it contains
                    // regex metacharacters.
                    Regex regex = new Regex(zzb7z.zz1af4zz("ITg1Gl VVIlV0") + Regex.Escape(text5) + zzb7z.zz1af4zz("ITg1 Gl V VIlV2"));
                    text = regex.Replace(text, value.Replace(zzb7z.zz1af4zz("HQ.."), zzb7z.zz1af4zz("HR0.")));
                }
            } while (text != text2);

            return text.Replace(zzb7z.zz1af4zz("VXQ."), zzb7z.zz1af4zz("dA..")).Replace(zzb7z.zz1af4zz("VXY."), zzb7z.zz1af4zz("dg.."));
        }

        /// <summary>
        /// Strips option suffixes in a fixed order: digits, padding, ternary, then length. It then
        /// evaluates the rest and keeps the fallback text if evaluation fails.
        /// </summary>
        private string EvaluateExpression(IDebugExpressionContext2 expressionContext, string expression)
        {
            string text;
            // The cache is keyed by the placeholder's text as written, suffixes included.
            string cacheKey = expression;
            if (!valueCache.TryGetValue(cacheKey, out text)) {
                // This fallback is returned when evaluation fails. The ternary step tests for it
                // and skips it.
                text = zzb7z.zz1af4zz("ODg4");
                // Trimming first matters because each suffix is removed by cutting match.Length
                // characters off the end, which assumes the match is at the end.
                expression = expression.Trim();

                // The zz112z fields supply the defaults, and a digits suffix overrides them.
                bool present = zz112z.zz11bz;
                int digits = zz112z.zz11cz;
                Match match = digitsRegex.Match(expression);
                if (match.Success) {
                    present = true;
                    digits = int.Parse(match.Groups[1].Value);
                    expression = expression.Substring(0, expression.Length - match.Length);
                }

                // A value of -1 means no padding suffix, and padding is applied only when it is
                // greater than zero.
                int padding = -1;
                match = paddingRegex.Match(expression);
                if (match.Success) {
                    padding = int.Parse(match.Groups[1].Value);
                    expression = expression.Substring(0, expression.Length - match.Length) + zzb7z.zz1af4zz("JXE.");
                }

                string ternaryOptionalExpression = null;
                string ternaryOptionalValue = null;
                match = ternaryRegex.Match(expression);
                if (match.Success) {
                    // The expression is rewrapped around group 1, and groups 2 and 3 are kept as
                    // the two results to choose between.
                    expression = zzb7z.zz1af4zz("ISE.") + match.Groups[1].Value + zzb7z.zz1af4zz("Ihk4GSoZM xk pIiVd");
                    ternaryOptionalExpression = match.Groups[2].Value;
                    ternaryOptionalValue = match.Groups[3].Value;
                }

                bool hasVstring = false;
                int vStringLength = 0;
                match = lengthRegex.Match(expression);
                if (match.Success) {
                    hasVstring = true;
                    vStringLength = int.Parse(match.Groups[1].Value);
                    expression = expression.Substring(0, expression.Length - match.Length);
                }

                bool hasThis = false;
                // One identifier is replaced with objectText in wrapping text and sets hasThis. A
                // fixed list maps to fixed text, and any other identifier gets objectText plus a
                // separator as a prefix.
                string text3 = identifierRegex.Replace(expression, (Match found) => {
                    string value = found.Groups[1].Value;

                    if (value == zzb7z.zz1af4zz("WA..")) {
                        hasThis = true;
                        return zzb7z.zz1af4zz("IQ..") + objectText + zzb7z.zz1af4zz("Ig..");
                    }

                    if (value == zzb7z.zz1af4zz("Z25lZWltaw.."))
                        return zzb7z.zz1af4zz("Z25lZW lt aw..");
                    if (value == zzb7z.zz1af4zz("Z25l ZQ.."))
                        return zzb7z.zz1af4zz("Z25lZQ..");
                    if (value == zzb7z.zz1af4zz("R2 htYWJnYA.."))
                        return zzb7z.zz1af4zz("R2htYWJnYA..");
                    if (value == zzb7z.zz1af4zz("b2 hiXQ.."))
                        return zzb7z.zz1af4zz("b2hi XQ..");
                    if (value == zzb7z.zz1af4zz("W2hoZQ.."))
                        return zzb7z.zz1af4zz("W 2hoZQ..");
                    if (value == zzb7z.zz1af4zz("Ymdt"))
                        return zzb7z.zz1af4zz("Ymdt");
                    if (value == zzb7z.zz1af4zz("bGFoa 20."))
                        return zzb7z.zz1af4zz("bGFoa20.");
                    if (value == zzb7z.zz1af4zz("XGFaaw.."))
                        return zzb7z.zz1af4zz("XGFa aw..");

                    return objectText + zzb7z.zz1af4zz("Jw..") + value;
                });

                IDebugProperty2 parentProperty = null;
                DEBUG_PROPERTY_INFO[] propertyInfo = null;
                if (zz1afz.zz1c7z(expressionContext, text3, ref parentProperty, ref propertyInfo))
                {
                    bool isProperty = false;
                    string hexAddress = null;
                    // When hasThis is set, the zz1c6z call is skipped; otherwise formatting runs
                    // only when zz1c6z returns 0.
                    if (hasThis || zz1afz.zz1c6z(text3, propertyInfo[0].bstrType, "", expressionContext, ref text, false, ref hexAddress) == 0)
                    {
                        text = propertyInfo[0].bstrValue;
                        isProperty = zz1afz.zz1c8z(parentProperty, propertyInfo, ref text, ref hexAddress);
                        text = zz1afz.zz11bz(text, propertyInfo[0].bstrType, present, digits);
                        if (padding > 0)
                            text = zz1afz.zz1c2z(text, padding);
                    }

                    if (hasVstring)
                    {
                        // A property keeps vStringLength + 1 characters plus a closing character.
                        // For example, with a limit of 5, ten characters become six plus one.
                        if (isProperty)
                            text = (text.Length <= vStringLength + 1) ? text : (text.Substring(0, vStringLength + 1) + zzb7z.zz1af4zz("Gw.."));
                        else
                            text = (text.Length <= vStringLength) ? text : (text.Substring(0, vStringLength));
                    }
                }

                // A result is chosen only when evaluation produced one of two fixed texts.
                if (ternaryOptionalExpression != null && text != zzb7z.zz1af4zz("ODg4"))
                {
                    if (text == zzb7z.zz1af4zz("Kg..") || text == zzb7z.zz1af4zz("KQ.."))
                        text = (text == zzb7z.zz1af4zz("K Q..")) ? ternaryOptionalValue : ternaryOptionalExpression;
                }

                // The ContainsKey check stops Add from throwing on a duplicate key.
                if (!valueCache.ContainsKey(cacheKey))
                    valueCache.Add(cacheKey, text);
            }
            return text;
        }
    }
}
