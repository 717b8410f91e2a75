using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Windows.Forms;
namespace IxreLix
{
    class Settings
    {
        /// <summary>
        /// The path is fixed when the type is first used, so a change to the application data
        /// folder after that is not picked up.
        /// </summary>
        static string settingsPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Path.DirectorySeparatorChar + Licensing.Decode("P mdta 2JaZx lCZ2ViZ14Z UFptXGE.") + Path.DirectorySeparatorChar + Licensing.Decode("Pmdta 2 J aZ0JnZ WJnXlB abVx hTF 5tbWJnYGwncWZl"); // the path to the global settings file in use
        public static string LicenseKey = ""; // the license key for the plugin (tracked in global settings)
        public static bool IsFirstRun = true; // whether this is the first time the plugin has been run from this user account
        public static bool IsEnabled = true; // whether the plugin is currently switched on
        public static bool ShowRawPointers = false;
        public static bool Done086Upgrade = false; // whether the 0.8.6 upgrade has been done
        public static bool Done095Upgrade = false; // whether the 0.9.5 upgrade has been done
        public static int MaxWidth = 20;
        public static bool LimitDecimals = false; // whether to limit the number of displayed decimals for floating-point numbers
        public static int LimitDecimalsTo = 4; // if above is true, the maximum number of displayed decimals
        public static bool HoverPopups = true;
        public static List<List<string>> Substitutions = new List<List<string>>(); // the watch substitutions currently configured (tracked in global settings)
        public static List<List<string>> Accessors = new List<List<string>>(); // the getter accessors currently configured (tracked in global settings)
        public static HashSet<string> AccessorNames = new HashSet<string>(); // the set of configured accessor names
        // the map of type and accessor name pairs to accessor expression, as a quick lookup
        public static Dictionary<string, string> AccessorLookup = new Dictionary<string, string>();
        public static List<List<string>> Formats = new List<List<string>>(); // the watch formats currently configured (tracked in global settings)
        // the map of type to format and optionally full value format, as a quick lookup
        public static Dictionary<string, string> FormatLookup = new Dictionary<string, string>();
        public static Dictionary<string, string> FullFormatLookup = new Dictionary<string, string>();
        // the currently configured pinned popups, divided by scope, and then by identifier (tracked in global settings)
        public static ConcurrentDictionary<string, Dictionary<string, PinnedPopup>> PinnedPopups = new ConcurrentDictionary<string, Dictionary<string, PinnedPopup>>();
        public static bool IsExpired = false; // whether the trial has run out
        public static bool IsLicensed = false; // whether a valid license key is present
        public static bool WasPurchased = false;
        public static string LicenseStatus = Licensing.Decode("TWtiWmUZZ WJcXmdsXhkhX GViXGQZbWgZXmdtXmsZZWJcXmdsXhlkXnIi");
        public static string LicensedTo = Licensing.Decode("IU1rYlp lGWViX F5nbF4i");
        private static string registryKey1 = Licensing.Decode("QUQ, Ulg8T kt LPkdNWE5MPks.");
        private static string registryKey2 = Licensing.Decode("V Q..");
        private static string registryKey3 = Licensing.Decode("TGhfbXB aa14.");
        private static string registryKey4 = Licensing.Decode("VQ..");
        private static string registryKey5 = Licensing.Decode("RmJca2hsaF9t");
        private static string registryKey6 = Licensing.Decode("VQ..");
        private static string registryKey7 = Licensing.Decode("UGJ n XWhwbA..");
        private static string registryKey8 = Licensing.Decode("VQ..");
        private static string registryKey9 = Licensing.Decode("PG5ra15nbQ..");
        private static string registryKey10 = Licensing.Decode("T15rbGJoZw..");
        private static string registryValue1 = Licensing.Decode("dCo.");
        private static string registryValue2 = Licensing.Decode("LC0 wXFwp");
        private static string registryValue3 = Licensing.Decode("LiYvMQ..");
        private static string registryValue4 = Licensing.Decode("LS4mLTA.");
        private static string registryValue5 = Licensing.Decode("MFwmW14.");
        private static string registryValue6 = Licensing.Decode("KSkmW is.");
        private static string registryValue7 = Licensing.Decode("XS0v X Ct eWzA.");
        private static string registryValue8 = Licensing.Decode("Mi92");
        private static string registryKey = null; // the registry key in use
        private static string registryValueName = null; // the registry value name in use
        /// <summary>
        /// This starts six hours before the type is first used.
        /// </summary>
        private static DateTime lastLicenseCheck = DateTime.Now.Subtract(new TimeSpan(6 /* hour(s) */, 0, 0));
        private static DateTime lastDecrement = new DateTime(2000, 1, 1); // the date last time the number of remaining days was decreased
        public static int TrialDaysRemaining = 999; // the number of trial days remaining
        public static int PendingPinnedPopups = 0;
        private static System.Threading.Mutex settingsMutex = new System.Threading.Mutex(false, Licensing.Decode("Pmdta 2JaZ0JnZWJnXlBa bVxhWExeb W1iZ2BsWEZubV5x")); // cross-process mutex for global settings
        private static Regex formatPattern = new Regex(Licensing.Decode("VXQhVFd0dlYkIlV2"));
        private static Regex formatPattern2 = new Regex(Licensing.Decode("ITg1GlVVInQ."));
        private static Regex formatPattern3 = new Regex(Licensing.Decode("ITg1GlVVInY."));

        public static Dictionary<string, PinnedPopup> CreatePinnedPopupMap(string unusedKey) { return new Dictionary<string, PinnedPopup>(); }

        /* Save saves the global settings to disk and then applies them */
        public static void Save()
        {
            LockSettings();
            try
            {
                StreamWriter writer = null;
                try
                {
                    string directory = Path.GetDirectoryName(settingsPath);
                    if (!Directory.Exists(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }
                    writer = new StreamWriter(settingsPath);
                    _Settings settings = new _Settings();
                    settings.key = LicenseKey;
                    // This is always saved as false, so any load after a save reports that this is
                    // not the first run.
                    settings.isFirstRun = false;
                    settings.isEnabled = IsEnabled;
                    settings.showRawPointers = ShowRawPointers;
                    settings.done086Upgrade = Done086Upgrade;
                    settings.done095Upgrade = Done095Upgrade;
                    settings.maxWidth = MaxWidth;
                    settings.limitDecimals = LimitDecimals;
                    settings.limitDecimalsTo = LimitDecimalsTo;
                    settings.hoverPopups = HoverPopups;
                    // Popups are flattened across scopes for serialization, and Load regroups them
                    // by scope and identifier.
                    foreach (KeyValuePair<string, Dictionary<string, PinnedPopup>> scope in PinnedPopups)
                    {
                        foreach (KeyValuePair<string, PinnedPopup> popup in scope.Value)
                        {
                            settings.pinnedPopups.Add(popup.Value);
                        }
                    }
                    settings.substitutions = Substitutions;
                    settings.accessors = Accessors;
                    settings.formats = Formats;
                    XmlSerializer serializer = new XmlSerializer(typeof(_Settings));
                    serializer.Serialize(writer, settings);
                    // The writer is closed and nulled here so the finally block does not close it
                    // a second time. The file is complete before CheckLicense runs.
                    writer.Close();
                    writer = null;

                    CheckLicense(); // now check the license

                }
                finally
                {
                    if (writer != null)
                    {
                        writer.Close();
                    }

                    UnlockSettings();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, Licensing.Decode("Pmdt a2JaZx lCZ2ViZ14ZUFp tXGE."));
            }
            // This runs after the mutex is released and even when saving failed, so the watch
            // state always follows the in-memory flags.
            if (IsEnabled && !IsExpired)
            {
                IxreLixPackage.Instance.Enable();
            }
            else
            {
                IxreLixPackage.Instance.Disable();
            }
        }
        /* Load loads the global settings from disk */
        public static void Load()
        {
            LockSettings();
            try
            {
                StreamReader reader = null;
                try
                {
                    try
                    {
                        reader = new StreamReader(settingsPath);
                    }
                    catch (IOException)
                    {
                        return; // just resume normal operation
                    }
                    XmlSerializer serializer = new XmlSerializer(typeof(_Settings));
                    _Settings settings = (_Settings) serializer.Deserialize(reader);
                    reader.Close();
                    reader = null;

                    // loaded values
                    LicenseKey = settings.key.Replace(Licensing.Decode("Bg.."), "").Replace(Licensing.Decode("Aw.."), Licensing.Decode("BgM."));
                    IsFirstRun = settings.isFirstRun;
                    IsEnabled = settings.isEnabled;
                    ShowRawPointers = settings.showRawPointers;
                    Done086Upgrade = settings.done086Upgrade;
                    Done095Upgrade = settings.done095Upgrade;
                    // Loaded widths below 8 are raised to 8.
                    MaxWidth = Math.Max(8, settings.maxWidth);
                    LimitDecimals = settings.limitDecimals;
                    LimitDecimalsTo = settings.limitDecimalsTo;
                    HoverPopups = settings.hoverPopups;
                    PinnedPopups.Clear();
                    foreach (PinnedPopup popup in settings.pinnedPopups)
                    {
                        if (!PinnedPopups.ContainsKey(popup.scope))
                        {
                            PinnedPopups[popup.scope] = new Dictionary<string, PinnedPopup>();
                        }
                        // If two popups share a scope and identifier, the later one in the file
                        // replaces the earlier one.
                        PinnedPopups[popup.scope][popup.identifier] = popup;
                    }
                    Substitutions = settings.substitutions;
                    Accessors = settings.accessors;
                    Formats = settings.formats;
                    // This must be read before RebuildAccessors and RebuildFormats run, because
                    // both set the done flags to true, which would hide that an upgrade just
                    // happened and skip the Save below.
                    bool upgradingSettings = !(Done086Upgrade && Done095Upgrade);
                    // A width of 15 is treated as an old default and raised to 20, but only while
                    // the 0.9.5 upgrade is pending.
                    if (!Done095Upgrade && MaxWidth == 15)
                    {
                        MaxWidth = 20;
                    }

                    // set up internal state
                    RebuildAccessors();
                    RebuildFormats();

                    CheckLicense();

                    if (upgradingSettings)
                    {
                        // store the upgraded settings
                        Save();
                    }

                }
                finally
                {
                    if (reader != null)
                    {
                        reader.Close();
                    }
                    UnlockSettings();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, Licensing.Decode("Pmdt a2JaZx lCZ2ViZ14ZUFp tXGE."));
            }
        }
        // ClearPendingPopups clears out the number of popups to show
        public static void ClearPendingPopups() { PendingPinnedPopups = 0; }
        /* SetEnabled switches the plugin on or off */
        public static void SetEnabled(bool isEnabled)
        {
            if (IsEnabled != isEnabled)
            {
                IsEnabled = isEnabled;

                // Only an expired trial forces the watches off here.
                if (IsExpired)
                {
                    IxreLixPackage.Instance.Disable();
                }
            }
        }
        // FilterByLength filters the given list to only the sublists of the given length
        // (up to `length + optional`)
        public static List<List<string>> FilterByLength(List<List<string>> setting, int length, int optional)
        {
            List<List<string>> result = new List<List<string>>();
            foreach (List<string> item in setting)
            {
                // The bounds are inclusive. For example, length 1 with optional 2 keeps lists of 1
                // to 3 entries. Accessors use (3, 0), so only lists of exactly 3 are kept.
                if (item.Count >= length && item.Count <= length + optional)
                {
                    result.Add(item);
                }
            }
            return result;
        }
        /* SetSubstitutions replaces the watch substitutions with the given
        list, and applies any resulting changes */
        public static void SetSubstitutions(List<List<string>> newSubstitutions)
        {
            Substitutions = newSubstitutions;
            IxreLixPackage.Instance.Refresh();
        }

        /* SetAccessors replaces the getter accessors with the given
        list, and applies any resulting changes */
        public static void SetAccessors(List<List<string>> newAccessors)
        {
            Accessors = newAccessors;
            RebuildAccessors();
            IxreLixPackage.Instance.Refresh();
        }
        // GetAccessor gets the accessor expression for the given type and accessor name (or null)
        public static string GetAccessor(string type, string accessor)
        {
            string expression;
            if (!AccessorLookup.TryGetValue(type + Licensing.Decode("Mw..") + accessor, out expression))
            {
                // for generic types, fall back to the name before the type arguments
                int genericStart = type.IndexOf('<');
                // The check is > 0 rather than >= 0, so a name beginning with '<' gets no
                // fallback. "List<int>" falls back to "List".
                if (genericStart > 0)
                {
                    string baseType = type.Substring(0, genericStart);
                    AccessorLookup.TryGetValue(baseType + Licensing.Decode("Mw..") + accessor, out expression);
                }
            }
            return expression;
        }
        // IsAccessor returns whether the given name is a configured accessor
        public static bool IsAccessor(string accessor) { return AccessorNames.Contains(accessor); }
        // RebuildAccessors rebuilds the local state for accessors
        private static void RebuildAccessors()
        {
            AccessorLookup.Clear();
            AccessorNames.Clear();
            foreach (List<string> item in FilterByLength(Accessors, 3, 0))
            {
                // This writes the upgraded expression back into the item of Accessors, so the next
                // Save persists it. It relies on Done095Upgrade still being false at this point;
                // the flag is set only after the loop.
                item[2] = UpgradeAccessor(item[2]);

                AccessorLookup[item[0] + Licensing.Decode("Mw..") + item[1]] = item[2];
                AccessorNames.Add(item[1]);
            }
            // This is set even when no accessor needed upgrading, so an upgrade runs at most once
            // per settings file.
            Done095Upgrade = true;
        }
        // SetFormats replaces the formats with the given list, and applies any resulting changes
        public static void SetFormats(List<List<string>> newFormats)
        {
            Formats = newFormats;
            RebuildFormats();
            IxreLixPackage.Instance.Refresh();
        }
        // GetFormat returns the short or full format string for the given type name
        public static string GetFormat(string type, bool isFullValue)
        {
            string format;
            Dictionary<string, string> lookup = isFullValue ? FullFormatLookup : FormatLookup;
            if (!lookup.TryGetValue(type, out format))
            {
                // for generic types, fall back to the name before the type arguments
                int genericStart = type.IndexOf('<');
                if (genericStart > 0)
                {
                    string baseType = type.Substring(0, genericStart);
                    lookup.TryGetValue(baseType, out format);
                }
            }
            return format;
        }
        // RebuildFormats rebuilds the local state for formats
        private static void RebuildFormats()
        {
            FormatLookup.Clear();
            FullFormatLookup.Clear();
            foreach (List<string> item in FilterByLength(Formats, 1, 2))
            {
                string type = item[0].Replace(Licensing.Decode("GQ.."), "");
                if (item.Count == 1)
                {
                    // A format with only a type gets an empty short format, added to the stored
                    // list itself.
                    item.Add("");
                }
                else
                {
                    item[1] = UpgradeFormat(item[1]);
                }
                FormatLookup[type] = item[1];
                // A full-value format exists only for items with a third entry. Otherwise
                // GetFormat(type, true) falls back to the generic base name or returns null.
                if (item.Count >= 3)
                {
                    FullFormatLookup[type] = item[2];
                }
            }
            // As with accessors, this flag is set only after every format has gone through
            // UpgradeFormat with it still false.
            Done086Upgrade = true;
        }
        // UpgradeFormat converts a format from before the 0.8.6 upgrade
        private static string UpgradeFormat(string format)
        {
            // The three patterns and the character replacements run in this order, each on the
            // previous result, and only before the 0.8.6 upgrade is done.
            if (!Done086Upgrade)
            {
                format = formatPattern.Replace(format, Licensing.Decode("Ax0 q Ag.."));
                format = formatPattern2.Replace(format, Licensing.Decode("VXQ."));
                format = formatPattern3.Replace(format, Licensing.Decode("V XY."));
                format = format.Replace(Licensing.Decode("Aw.."), Licensing.Decode("dA..")).Replace(Licensing.Decode("Ag.."), Licensing.Decode("dg.."));
            }
            return format;
        }
        // UpgradeAccessor converts an accessor from before the 0.9.5 upgrade
        private static string UpgradeAccessor(string accessor)
        {
            // An accessor that already contains the opening text is left as it is, so it is never
            // wrapped twice.
            if (!Done095Upgrade && accessor.IndexOf(Licensing.Decode("dA..")) == -1)
            {
                accessor = Licensing.Decode("dA..") + accessor + Licensing.Decode("dg..");
            }
            return accessor;
        }
        /* CheckTrial reads the number of trial days remaining, subtracting one day
        if it wasn't done already today and `update` is set. `message` indicates
        a reminder popup may be shown */
        public static void CheckTrial(bool update, bool message)
        {
            if (IsLicensed)
            {
                IsExpired = false;
                return;
            }

            var now = DateTime.Now;

            // get info for registry keys
            if (registryValueName == null)
            {
                registryKey = registryKey1 + registryKey2 + registryKey3 + registryKey4 + registryKey5 + registryKey6 + registryKey7 + registryKey8 + registryKey9 + registryKey10;
                registryValueName = registryValue1 + registryValue2 + registryValue3 + registryValue4 + registryValue5 + registryValue6 + registryValue7 + registryValue8;
            }

            // 999 means the count has not been read from the registry yet in this process. After
            // the first read, the in-memory value is used.
            if (TrialDaysRemaining == 999)
            {
                // get trial days remaining from the registry
                var initialValue = (63328).ToString() + Licensing.Decode("Xw..") + now.Ticks.ToString();
                // Registry.GetValue returns null when the key itself does not exist and the
                // default when only the value is missing. The ?? covers the first case.
                var storedValue = (string) Microsoft.Win32.Registry.GetValue(registryKey, registryValueName, initialValue) ?? initialValue;
                var parts = storedValue.Split('f');
                // Any stored text that does not split into exactly two parts is replaced by the
                // initial pair with the current time.
                if (parts.Length != 2) parts = new string[] { (63328).ToString(), now.Ticks.ToString() };
                // The registry holds the day count multiplied by 1979, so the division recovers
                // it. For example, a stored 9895 gives 5 days.
                TrialDaysRemaining = int.Parse(parts[0]) / 1979;
                lastDecrement = new DateTime(long.Parse(parts[1]));
            }
            // The != 0 check keeps the count from going below zero.
            if (update && TrialDaysRemaining != 0) // if we can decrease the number of remaining trial days, do it
            {
                // The count drops at most once per calendar day, compared by year and day of year,
                // except at the count of 32, where it drops on any update.
                if (TrialDaysRemaining == 32 || now.Year != lastDecrement.Year || now.DayOfYear != lastDecrement.DayOfYear)
                {
                    lastDecrement = now;
                    TrialDaysRemaining--;
                    // This is written with the same multiplier and separator that the read above
                    // expects.
                    var newValue = (TrialDaysRemaining * 1979) + Licensing.Decode("Xw..") + lastDecrement.Ticks.ToString();
                    Microsoft.Win32.Registry.SetValue(registryKey, registryValueName, newValue);
                }
            }
            int remaining;
            if (message || TrialDaysRemaining == 0)
            {
                // Reloading before marking the trial expired lets a key saved by another process
                // set IsLicensed, because Load runs CheckLicense.
                Load();
                if (IsLicensed)
                {
                    IsExpired = false;
                    return;
                }
            }
            // The reminder is based on one less than the stored count. For example, it shows when
            // TrialDaysRemaining is 11, 6, or 3 and below, but the popup receives the unadjusted
            // count.
            remaining = Math.Max(0, TrialDaysRemaining - 1);
            if (message && (remaining == 10 || remaining == 5 || remaining <= 2)) // time for the reminder?
            {
                Utils.ShowDialog(new TrialReminder(TrialDaysRemaining));
            }
            IsExpired = TrialDaysRemaining == 0;
        }
        // CheckLicense verifies the license key and updates the license status
        private static void CheckLicense()
        {
            string name, num, error;
            if (Licensing.Verify(LicenseKey, out name, out num, out error))
            {
                IsLicensed = true;
                LicenseStatus = Licensing.Decode("R WJcXmdsXl 0ZbWgZ") + name;
                LicensedTo = num;
            }
            else
            {
                IsLicensed = false;
                LicenseStatus = Licensing.Decode("TW tiWmU ZZWJcXmdsXhk hXGViXGQZbWgZXmdtXmsZZ WJcXmdsXhlkXnIi");
                LicensedTo = Licensing.Decode("IU1rYlp lGWViX F5nbF4i");
            }
        }
        // LockSettings locks settings
        private static void LockSettings()
        {
            try
            {
                // Other processes running the add-in share this named mutex, so only one of them
                // reads or writes the settings file at a time.
                settingsMutex.WaitOne();
            }
            catch (System.Threading.AbandonedMutexException)
            {
            }
        }
        // UnlockSettings releases settings
        private static void UnlockSettings() { settingsMutex.ReleaseMutex(); }
    }

    class Licensing
    {

        public static string Decode(string s)
        {
            // The character mapping runs before base64 decoding. Spaces anywhere in the input are
            // ignored.
            s = s.Replace(" ", "").Replace('-', '/').Replace(',', '+').Replace('.', '=');
            byte[] b = Convert.FromBase64String(s);
            for (int i = 0; i < b.Length; i++)
            {
                // The cast wraps around, so for example 250 becomes 1. ASCII decoding turns any
                // byte above 127 into '?'.
                b[i] = (byte) (b[i] + 7);
            }
            return System.Text.Encoding.ASCII.GetString(b);
        }

        public static bool Verify(string orig, out string name, out string num, out string error)
        {
            name = "";
            num = "";
            error = "";

            var keyStream = typeof(Licensing).Assembly.GetManifestResourceStream(Decode("Pmdt a2J aZ0JnZWJnXlBa bVxhJ0JnX2gnYGJf"));
            StreamReader keyReader = new StreamReader(keyStream);
            string publicKey = keyReader.ReadToEnd();
            keyReader.Close();
            System.Security.Cryptography.RSACryptoServiceProvider rsa = new System.Security.Cryptography.RSACryptoServiceProvider();
            rsa.FromXmlString(publicKey);

            string startMarker = Decode("JiY mGT 5nb Wti W mcZQmd lYmdeGVBabV x hGUViXF5nbF4ZO2VoXGQZJiYm");
            string endMarker = Decode("JiYm GT5nXRloXxk,Z21rYlpnGUJnZWJnXh l QWm 1cYRl FY lx e Z2 xeG TtlaFxkGSYmJg..");

            int start = orig.IndexOf(startMarker);
            int end = orig.IndexOf(endMarker);
            // A missing marker, or an end marker found before the start marker, rejects the key
            // before any decoding.
            if (start == -1 || end == -1 || start > end)
            {
                error = Decode("UmhuaxllY lxeZ2xeGWRe chl ib BlnaG0Z b1plYl0nGR lCbRl sY WhuZV0ZZWhoZBlsaGZebWFi Z2AZZWJkXhltYWJsMwYDBgM.") + startMarker + Decode("BgM6WjtbP Fw9 XT 5eP1 9AYEF h QmJDY0 RkRWVGZkdnSGhJaUpqS2tMbE1t Tm 5Pb1BwUXF SclNzBgM6WjtbPFw 9XT5e P19AY EFhQmJDY0 R kRW VGZ kdnSGhJaUpqS 2tMbE1tT m5Pb1BwUXFSclNzBgM6W jtbPFw 9 XT 5 eP19AYEFhQ mJD Y0RkRWVGZkdn S GhJ aUpqS2tMbE1tTm5Pb1BwUXFSclNzBgM.") + endMarker;
                return false;
            }

            string licenseXml;
            // With exception fallbacks, invalid UTF-8 throws instead of being replaced, and the
            // catch below reports it.
            Encoding utf8 = Encoding.GetEncoding(65001, EncoderFallback.ExceptionFallback, DecoderFallback.ExceptionFallback);
            Encoding windows1252 = Encoding.GetEncoding(1252, EncoderFallback.ExceptionFallback, DecoderFallback.ExceptionFallback);
            System.Xml.XmlDocument document;
            try
            {
                int payloadStart = start + startMarker.Length;
                orig = orig.Substring(payloadStart, end - payloadStart).Trim();
                byte[] payload = Convert.FromBase64String(orig);
                licenseXml = utf8.GetString(payload, 0, payload.Length);
            }
            catch (Exception e)
            {
                error = Decode("RW Jc Xmd sX hl fWmJlXl0 ZbWgZXV5caF1eMxk.") + e.Message;
                return false;
            }

            try
            {
                document = new System.Xml.XmlDocument();
                // With no resolver, external entities and DTD references in the license XML are
                // not fetched.
                document.XmlResolver = null;
                document.LoadXml(licenseXml);
            }
            catch (Exception e)
            {
                error = Decode("RWJcXmds XhldX lxoX V5 dGUhE JRl bbm0Z X1piZV5 dGW 1oG Wlaa2xeGVFGRTMZ") + e.Message;
                return false;
            }

            try
            {
                System.Security.Cryptography.Xml.SignedXml signedXml = new System.Security.Cryptography.Xml.SignedXml(document);
                // This takes the first signature element in the given namespace. If there is none,
                // the null cast makes LoadXml throw into the catch below.
                System.Xml.XmlNode signature = document.GetElementsByTagName(Decode("T GJ gZ1ptbmte"), Decode("YW1taT MoK HBw cCdwLCdoa2AoKy kpKSg pMihx ZmV dbGJgHA.."))[0];
                signedXml.LoadXml((System.Xml.XmlElement)signature);

                // A missing element makes [0] null and the InnerText access throw, and the outer
                // catch turns that into a false result.
                name = document.GetElementsByTagName(Decode("Z1p mXg.."))[0].InnerText;
                try
                {
                    // This re-reads the name's characters as Windows-1252 bytes decoded as UTF-8.
                    // If either step fails, it throws an ArgumentException subclass and the name
                    // is kept as it was.
                    name = utf8.GetString(windows1252.GetBytes(name.ToCharArray()));
                }
                catch (ArgumentException)
                {
                }
                num = document.GetElementsByTagName(Decode("bF 5rYlpl"))[0].InnerText;
                string note = document.GetElementsByTagName(Decode("XG huZ20."))[0].InnerText;
                if (note != Decode("Kg.."))
                    name = name + Decode("GSE.") + note + Decode("GW 5sXmtsIg..");

                // name and num are already filled when this check fails. CheckLicense uses them
                // only when Verify returns true.
                if (!signedXml.CheckSignature(rsa))
                {
                    error = Decode("RWJcXmdsXhlsYm BnWm1ua1 4 Zb 1plY l1a bW JoZxlfWmJlXl0n");
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                error = Decode("R WJ cXmdsXhldXlxoXV5dGVp n X R lRRkUZaVprbF 5d JRlbbm0 ZX1 p iZV5dGW1oGW9aZWJdWm1eMxk.") + e.Message;
                return false;
            }
        }

    }
}
