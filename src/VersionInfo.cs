namespace IxreLix
{
    static class VersionInfo
    {
        /// <summary>
        /// The extension's version, as the crash report states it.
        /// </summary>
        public static string GetVersion()
        {
            return typeof(VersionInfo).Assembly.GetName().Version.ToString();
        }
    }
}
