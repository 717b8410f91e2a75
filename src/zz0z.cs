namespace IxreLix
{
    static class zz0z
    {
        /// <summary>
        /// The extension's version, as the crash report states it.
        /// </summary>
        public static string zzbz()
        {
            return typeof(zz0z).Assembly.GetName().Version.ToString();
        }
    }
}
