/*
 * Adds a Right extension that keeps at most the last iMaxLength characters of a string.
 */
namespace IxreLix
{
    static class StringExtensions
    {
        public static string Right(this string sValue, int iMaxLength)
        {
            // Null or empty input gives an empty string; "abcdef".Right(3) gives "def", and
            // shorter strings are returned unchanged.
            if (string.IsNullOrEmpty(sValue))
                sValue = string.Empty;
            else if (sValue.Length > iMaxLength)
                sValue = sValue.Substring(sValue.Length - iMaxLength, iMaxLength);
            return sValue;
        }
    }
}
