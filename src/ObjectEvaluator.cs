using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Debugger.Interop;

namespace IxreLix
{
    /// <summary>
    /// The value rules: evaluates expressions in the debugger, applies the user's formats and
    /// accessors from Settings to an object, and shapes a value by its type.
    /// </summary>
    static class ObjectEvaluator
    {
        /// <summary>
        /// Values shown inline must not change the program being debugged.
        /// </summary>
        public const enum_EVALFLAGS EvalFlags = enum_EVALFLAGS.EVAL_NOSIDEEFFECTS;

        /// <summary>
        /// What DeriveValue found for a type: no rule, a rule that gave the value, or an empty
        /// rule that shows nothing.
        /// </summary>
        public enum RuleResult { RuleNotFound, RuleFound, BlankRuleFound }

        /// <summary>
        /// A number as the debugger shows it; group 1 is its exponent.
        /// </summary>
        public static Regex ArrayValueRegex = new Regex(@"^[-+]?\d+(?:\.\d+)?([eE][-+]?\d+)?$");

        private static Regex typeKeywordRegex = new Regex(@"\b(?:class|struct|union|enum|const|volatile)\b\s*");
        private static Regex spacesRegex = new Regex(@"\s+");
        private static Regex floatTypeRegex = new Regex(@"^(?:float|double|long double|decimal|System\.(?:Single|Double|Decimal))$");
        /// <summary>
        /// The address at the start of a pointer's value, as group 1, with the spaces after it.
        /// </summary>
        internal static readonly Regex AddressRegex = new Regex(@"^(0x[0-9a-fA-F]+)\s*");
        private static Regex wholeNumberRegex = new Regex(@"^(-?0x|-?)((?<=x)[0-9a-fA-F]+|\d+)$");

        /// <summary>
        /// Applies the user's rule for the type to the object. Without an accessor it is the
        /// format stored for the type, rendered by FormatEvaluator; at the top level the full
        /// value is rendered with the full-value format, or is the value again. With an accessor
        /// it is the expression stored for the type and accessor name, evaluated on the object the
        /// same way. An empty rule shows nothing.
        /// </summary>
        public static RuleResult DeriveValue(string objectExpression, string type, string accessor, IDebugExpressionContext2 context, ref string value, bool topLevel, ref string fullValue)
        {
            type = CleanTypeName(type);
            // Formats are stored under the type name without spaces (Settings.RebuildFormats).
            string formatType = type.Replace(Licensing.Decode("GQ.."), "");
            string rule = accessor == "" ? Settings.GetFormat(formatType, false) : Settings.GetAccessor(type, accessor);
            if (rule == null)
                return RuleResult.RuleNotFound;
            if (rule == "")
                return RuleResult.BlankRuleFound;
            value = new FormatEvaluator().Evaluate(objectExpression, rule, context);
            if (topLevel)
            {
                string fullRule = accessor == "" ? Settings.GetFormat(formatType, true) : null;
                fullValue = fullRule == null ? value : new FormatEvaluator().Evaluate(objectExpression, fullRule, context);
            }
            return RuleResult.RuleFound;
        }

        /// <summary>
        /// Parses and evaluates one expression; gives its property with the name, type, value and
        /// attributes. False when it cannot be parsed or evaluated or its value is an error.
        /// </summary>
        public static bool EvaluateExpression(IDebugExpressionContext2 context, string expression, ref IDebugProperty2 property, ref DEBUG_PROPERTY_INFO[] info)
        {
            IDebugExpression2 parsed;
            string error;
            uint errorIndex;
            if (context.ParseText(expression, enum_PARSEFLAGS.PARSE_EXPRESSION, 10, out parsed, out error, out errorIndex) != VSConstants.S_OK
                || parsed.EvaluateSync(EvalFlags, 500, null, out property) != VSConstants.S_OK)
                return false;
            info = new DEBUG_PROPERTY_INFO[1];
            return property.GetPropertyInfo(enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_NAME |
                enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_TYPE |
                enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_VALUE |
                enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_ATTRIB,
                10, 250, null, 0, info) == VSConstants.S_OK
                && (info[0].dwAttrib & enum_DBG_ATTRIB_FLAGS.DBG_ATTRIB_VALUE_ERROR) == 0;
        }

        /// <summary>
        /// The type name without what rules and the display do not need: the C++ keywords before
        /// a class, struct, union or enum name, the const and volatile qualifiers, and the spaces
        /// they leave. "const struct Point *" gives "Point *".
        /// </summary>
        public static string CleanTypeName(string type)
        {
            return spacesRegex.Replace(typeKeywordRegex.Replace(type, ""), " ").Trim();
        }

        /// <summary>
        /// Whether the value is a pointer, by its type.
        /// </summary>
        public static bool IsPointer(DEBUG_PROPERTY_INFO[] info)
        {
            return info[0].bstrType != null && CleanTypeName(info[0].bstrType).EndsWith("*");
        }

        /// <summary>
        /// Puts the value at the other end of a pointer in place of its address: the text the
        /// debugger shows after the address or, when it shows the address alone, the value of the
        /// one member the pointer expands to. The full value keeps the address in front. Returns
        /// whether the value is now quoted text, as a string is.
        /// </summary>
        public static bool ExpandValue(IDebugProperty2 property, DEBUG_PROPERTY_INFO[] info, ref string value, ref string fullValue)
        {
            Match address = AddressRegex.Match(value);
            if (IsPointer(info) && address.Success)
            {
                string target = value.Substring(address.Length);
                IEnumDebugPropertyInfo2 members;
                Guid filter = Guid.Empty;
                uint count, fetched;
                DEBUG_PROPERTY_INFO[] member = new DEBUG_PROPERTY_INFO[1];
                if (target == "" && property.EnumChildren(enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_VALUE, 10, ref filter, 0, "", 250, out members) == VSConstants.S_OK
                    && members.GetCount(out count) == VSConstants.S_OK && count == 1
                    && members.Next(1, member, out fetched) == VSConstants.S_OK && member[0].bstrValue != null)
                    target = member[0].bstrValue;
                if (target != "")
                {
                    fullValue = address.Groups[1].Value + " " + target;
                    value = target;
                }
            }
            string quote = Licensing.Decode("Gw..");
            return value.Length >= 2 && value.StartsWith(quote) && value.EndsWith(quote);
        }

        /// <summary>
        /// Rounds the value of a floating-point type to the given number of decimals when
        /// decimals are limited.
        /// </summary>
        public static string ParseByType(string value, string type, bool limitDecimals, int decimals)
        {
            double number;
            if (limitDecimals && floatTypeRegex.IsMatch(CleanTypeName(type))
                && double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                value = Math.Round(number, Math.Min(decimals, 15)).ToString(CultureInfo.InvariantCulture);
            return value;
        }

        /// <summary>
        /// Gives a whole number, decimal or hexadecimal, exactly the given number of digits, or
        /// more where its value needs them: "0x0000001f" with 4 gives "0x001f", "7" gives "0007".
        /// </summary>
        public static string ApplyPrecision(string value, int digits)
        {
            Match match = wholeNumberRegex.Match(value);
            if (!match.Success)
                return value;
            return match.Groups[1].Value + match.Groups[2].Value.TrimStart('0').PadLeft(digits, '0');
        }
    }
}
