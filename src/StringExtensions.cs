namespace IxreLix
{
    static class StringExtensions
    {
        /// <summary>
        /// Returns the last iMaxLength characters: "abcdef" with 3 gives "def". Null or empty gives
        /// an empty string. iMaxLength must not be negative, or Substring throws.
        /// </summary>
        public static string Right(this string sValue, int iMaxLength)
        {
            //Check if the string is empty
            if (string.IsNullOrEmpty(sValue))
            {
                sValue = string.Empty;
            }
            //Check for the Length of the string
            else if (sValue.Length > iMaxLength)
            {
                sValue = sValue.Substring(sValue.Length - iMaxLength, iMaxLength);
            }
            //return the resultant string
            return sValue;
        }
    }
}
