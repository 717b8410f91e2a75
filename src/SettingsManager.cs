/*
 * Holds the extension's settings in static fields and persists them as XML under the user's
 * application data folder. Load and Save hold a named mutex, so other processes using the same
 * name cannot read or write the file at the same time. Load also upgrades older stored formats and
 * writes the result back. The accessor and format rows are turned into lookup dictionaries that
 * GetAccessor and GetFormat query, with a fallback to the non-generic type name. CheckTrial counts
 * trial days in a registry value, and CheckLicense records whether the stored key validates.
 */
namespace IxreLix
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.IO;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using Microsoft.Win32;

    internal class SettingsManager
    {
        /// <summary>
        /// The folder and file names come from Decode. Save creates the folder when it is missing.
        /// </summary>
        private static string settingsPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                                       Path.DirectorySeparatorChar + LicenseChecker.Decode("Pmdta 2 J aZxlC Z2Vi Z14ZUFptXGE.") + Path.DirectorySeparatorChar +
                                       LicenseChecker.Decode("Pmdta2JaZ0 JnZWJnXlBab VxhTF5tb WJn Y GwncWZl");

        public static string LicenseKey = "";
        public static bool IsFirstRun = true;
        public static bool IsEnabled = true;
        public static bool ShowRawPointers = false;
        public static bool Done086Upgrade = false;
        public static bool Done095Upgrade = false;
        public static int MaxWidth = 20;
        public static bool LimitDecimals = false;
        public static int LimitDecimalsTo = 4;
        public static bool HoverPopups = true;
        /// <summary>
        /// Substitution, accessor and format rows are lists of strings. Only rows of the lengths
        /// that RebuildAccessors and RebuildFormats filter for are turned into lookups.
        /// </summary>
        public static List<List<string>> Substitutions = new List<List<string>>();
        public static List<List<string>> Accessors = new List<List<string>>();
        public static HashSet<string> AccessorNames = new HashSet<string>();
        /// <summary>
        /// Keys are the type name, a separator from Decode, and the accessor name. Values are the
        /// accessor expressions.
        /// </summary>
        public static Dictionary<string, string> AccessorLookup = new Dictionary<string, string>();
        public static List<List<string>> Formats = new List<List<string>>();
        public static Dictionary<string, string> FormatLookup = new Dictionary<string, string>();
        public static Dictionary<string, string> FullValueFormatLookup = new Dictionary<string, string>();
        /// <summary>
        /// The outer key is a popup's scope and the inner key is its identifier. Only the outer
        /// dictionary is concurrent; the inner dictionaries are plain.
        /// </summary>
        public static ConcurrentDictionary<string, Dictionary<string, PinnedPopup>> PinnedPopups =
            new ConcurrentDictionary<string, Dictionary<string, PinnedPopup>>();
        public static bool IsExpired = false;
        public static bool IsLicensed = false;
        public static bool LicenseNoticeShown = false;
        public static string LicenseMessage =
            LicenseChecker.Decode("T WtiWmUZZ WJcXmdsXhkhXGViXGQ ZbWgZXmdtXmsZZWJcXmdsXh lkXnIi");
        public static string LicenseInfo = LicenseChecker.Decode("I U1rYlplGWViXF5 nbF4i");
        /// <summary>
        /// These parts are joined only once, on the first CheckTrial call, to form the registry key
        /// path and value name.
        /// </summary>
        private static string registryPathPart1 = LicenseChecker.Decode("QU Q,U lg8TktLPkd NWE5MPks.");
        private static string registryPathPart2 = LicenseChecker.Decode("V Q..");
        private static string registryPathPart3 = LicenseChecker.Decode("TGhf bXBaa14.");
        private static string registryPathPart4 = LicenseChecker.Decode("VQ..");
        private static string registryPathPart5 = LicenseChecker.Decode("RmJca2hsaF9t");
        private static string registryPathPart6 = LicenseChecker.Decode("VQ..");
        private static string registryPathPart7 = LicenseChecker.Decode("UG J nXW hwbA..");
        private static string registryPathPart8 = LicenseChecker.Decode("VQ..");
        private static string registryPathPart9 = LicenseChecker.Decode("PG5r a15nbQ..");
        private static string registryPathPart10 = LicenseChecker.Decode("T15rbGJoZ w..");
        private static string registryValuePart1 = LicenseChecker.Decode("dCo.");
        private static string registryValuePart2 = LicenseChecker.Decode("LC0wXFwp");
        private static string registryValuePart3 = LicenseChecker.Decode("LiYvMQ..");
        private static string registryValuePart4 = LicenseChecker.Decode("LS4 mLTA.");
        private static string registryValuePart5 = LicenseChecker.Decode("MF wm W14.");
        private static string registryValuePart6 = LicenseChecker.Decode("KSkmWis.");
        private static string registryValuePart7 = LicenseChecker.Decode("XS 0 vXCteWzA.");
        private static string registryValuePart8 = LicenseChecker.Decode("Mi92");
        private static string registryPath = null;
        private static string registryValueName = null;
        private static DateTime lastTrialDay = new DateTime(2000, 1, 1);
        /// <summary>
        /// 999 means the registry value has not been read yet. CheckTrial replaces it on its first
        /// call.
        /// </summary>
        public static int TrialDaysLeft = 999;
        public static int Counter = 0;
        /// <summary>
        /// Named with initiallyOwned false, so every process that opens this name shares one lock.
        /// LockConfig and UnlockConfig wrap it.
        /// </summary>
        private static Mutex configMutex = new Mutex(false, LicenseChecker.Decode("Pmdta2J aZ0Jn ZWJnXlBabVxhWExebW1 iZ2B s WEZubV5x"));
        private static Regex formatUpgradeRegex1 = new Regex(LicenseChecker.Decode("VXQhV Fd0 dlYkIlV2"));
        private static Regex formatUpgradeRegex2 = new Regex(LicenseChecker.Decode("I Tg1GlVVInQ."));
        private static Regex formatUpgradeRegex3 = new Regex(LicenseChecker.Decode("ITg1GlVVInY."));
        /// <summary>
        /// The key argument is not read; the signature matches the factory delegate that
        /// ConcurrentDictionary.GetOrAdd accepts.
        /// </summary>
        public static Dictionary<string, PinnedPopup> NewPopupDictionary(string unusedKey)
        {
            return new Dictionary<string, PinnedPopup>();
        }

        /// <summary>
        /// Writes every setting under the config lock, then re-checks the license against the key
        /// just written. It then enables or disables watches, even if writing failed.
        /// </summary>
        public static void Save()
        {
            LockConfig();
            try
            {
                StreamWriter streamWriter = null;
                try
                {
                    string directoryName = Path.GetDirectoryName(settingsPath);
                    if (!Directory.Exists(directoryName))
                    {
                        Directory.CreateDirectory(directoryName);
                    }
                    streamWriter = new StreamWriter(settingsPath);
                    var settings = new _Settings();
                    settings.key = LicenseKey;
                    // Always written as false, so Load sees IsFirstRun false after any save.
                    settings.isFirstRun = false;
                    settings.isEnabled = IsEnabled;
                    settings.showRawPointers = ShowRawPointers;
                    settings.done086Upgrade = Done086Upgrade;
                    settings.done095Upgrade = Done095Upgrade;
                    settings.maxWidth = MaxWidth;
                    settings.limitDecimals = LimitDecimals;
                    settings.limitDecimalsTo = LimitDecimalsTo;
                    settings.hoverPopups = HoverPopups;
                    // Pinned popups are stored as one flat list; Load groups them again by scope
                    // and identifier.
                    foreach (var scope in PinnedPopups)
                    {
                        foreach (var popup in scope.Value)
                        {
                            settings.pinnedPopups.Add(popup.Value);
                        }
                    }
                    settings.substitutions = Substitutions;
                    settings.accessors = Accessors;
                    settings.formats = Formats;
                    var serializer = new XmlSerializer(typeof(_Settings));
                    serializer.Serialize(streamWriter, settings);
                    // The writer is closed and set to null here so that the finally block closes
                    // it only when an exception stopped the code earlier.
                    streamWriter.Close();
                    streamWriter = null;
                    // Runs while the lock is still held. If ValidateKey throws, the catch below
                    // shows the message.
                    CheckLicense();
                }
                finally
                {
                    // UnlockConfig runs whether or not writing failed, so a failed save never
                    // leaves the mutex held.
                    if (streamWriter != null)
                    {
                        streamWriter.Close();
                    }
                    UnlockConfig();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, LicenseChecker.Decode("Pmdt a2JaZxlCZ2ViZ14Z UFptXGE."));
            }
            if (IsEnabled && !IsExpired)
            {
                IxreLixPackage.Instance.EnableWatches();
                return;
            }
            IxreLixPackage.Instance.DisableWatches();
        }

        /// <summary>
        /// Reads the settings file under the config lock. If the file cannot be opened with an
        /// IOException, such as when it is missing, the method returns and keeps the current
        /// values; the finally still releases the lock. Any other failure is shown in a message
        /// box.
        /// </summary>
        public static void Load()
        {
            LockConfig();
            try
            {
                StreamReader streamReader = null;
                try
                {
                    try
                    {
                        streamReader = new StreamReader(settingsPath);
                    }
                    catch (IOException)
                    {
                        return;
                    }
                    var serializer = new XmlSerializer(typeof(_Settings));
                    var settings = (_Settings)serializer.Deserialize(streamReader);
                    streamReader.Close();
                    streamReader = null;
                    // The stored key is normalised with two replacements before CheckLicense
                    // validates it.
                    LicenseKey = settings.key.Replace(LicenseChecker.Decode("Bg.."), "")
                        .Replace(LicenseChecker.Decode("Aw.."), LicenseChecker.Decode("BgM."));
                    IsFirstRun = settings.isFirstRun;
                    IsEnabled = settings.isEnabled;
                    ShowRawPointers = settings.showRawPointers;
                    Done086Upgrade = settings.done086Upgrade;
                    Done095Upgrade = settings.done095Upgrade;
                    // Enforces a minimum width of 8, so a saved 5 loads as 8.
                    MaxWidth = Math.Max(8, settings.maxWidth);
                    LimitDecimals = settings.limitDecimals;
                    LimitDecimalsTo = settings.limitDecimalsTo;
                    HoverPopups = settings.hoverPopups;
                    // The popup map is rebuilt from scratch. A later popup with the same scope and
                    // identifier replaces an earlier one.
                    PinnedPopups.Clear();
                    foreach (PinnedPopup popup in settings.pinnedPopups)
                    {
                        if (!PinnedPopups.ContainsKey(popup.scope))
                        {
                            PinnedPopups[popup.scope] = new Dictionary<string, PinnedPopup>();
                        }
                        PinnedPopups[popup.scope][popup.identifier] = popup;
                    }
                    Substitutions = settings.substitutions;
                    Accessors = settings.accessors;
                    Formats = settings.formats;
                    // This is captured before RebuildAccessors and RebuildFormats set both upgrade
                    // flags to true; afterwards the flags can no longer show that an upgrade
                    // happened.
                    bool upgradingSettings = !Done086Upgrade || !Done095Upgrade;
                    // Before the 095 upgrade, a stored width of exactly 15 is raised to 20; any
                    // other value is kept.
                    if (!Done095Upgrade && MaxWidth == 15)
                    {
                        MaxWidth = 20;
                    }
                    RebuildAccessors();
                    RebuildFormats();
                    CheckLicense();
                    if (upgradingSettings)
                    {
                        // Save takes the same mutex again. A Mutex can be acquired again by the
                        // thread that owns it, and Save releases only its own acquisition, so Load
                        // still holds the lock until its finally block.
                        Save();
                    }
                }
                finally
                {
                    if (streamReader != null)
                    {
                        streamReader.Close();
                    }
                    UnlockConfig();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, LicenseChecker.Decode("Pmdta2J aZxlCZ 2V iZ 14 ZUFptXGE."));
            }
        }

        public static void ResetCounter()
        {
            Counter = 0;
        }

        public static void SetEnabled(bool isEnabled)
        {
            if (IsEnabled != isEnabled)
            {
                IsEnabled = isEnabled;
                if (IsExpired)
                {
                    IxreLixPackage.Instance.DisableWatches();
                }
            }
        }

        /// <summary>
        /// Keeps rows whose entry count is between length and length + optional inclusive. For
        /// example, length 2 with optional 1 keeps rows of 2 or 3 entries and drops rows of 1 or 4.
        /// </summary>
        public static List<List<string>> FilterByLength(List<List<string>> setting, int length, int optional)
        {
            var result = new List<List<string>>();
            foreach (List<string> item in setting)
            {
                if (item.Count >= length && item.Count <= length + optional)
                {
                    result.Add(item);
                }
            }
            return result;
        }

        public static void SetSubstitutions(List<List<string>> newSubstitutions)
        {
            Substitutions = newSubstitutions;
            IxreLixPackage.Instance.RefreshWatches();
        }

        public static void SetAccessors(List<List<string>> newAccessors)
        {
            Accessors = newAccessors;
            RebuildAccessors();
            IxreLixPackage.Instance.RefreshWatches();
        }

        /// <summary>
        /// Tries an exact type-and-accessor key first. For a generic type such as
        /// "List&lt;int&gt;", it then tries "List". If neither exists, it returns null. A type that
        /// starts with '&lt;' gets no fallback, because the index must be greater than 0.
        /// </summary>
        public static string GetAccessor(string type, string accessor)
        {
            string expression;
            if (!AccessorLookup.TryGetValue(type + LicenseChecker.Decode("Mw..") + accessor, out expression))
            {
                int genericStart = type.IndexOf('<');
                if (genericStart > 0)
                {
                    string baseType = type.Substring(0, genericStart);
                    AccessorLookup.TryGetValue(baseType + LicenseChecker.Decode("Mw..") + accessor, out expression);
                }
            }
            return expression;
        }

        public static bool IsAccessor(string accessor)
        {
            return AccessorNames.Contains(accessor);
        }

        /// <summary>
        /// Only rows of exactly 3 entries (type, accessor name, expression) are used. If two rows
        /// share a type and name, the later row wins.
        /// </summary>
        private static void RebuildAccessors()
        {
            AccessorLookup.Clear();
            AccessorNames.Clear();
            foreach (List<string> item in FilterByLength(Accessors, 3, 0))
            {
                // The upgraded expression is written back into the row itself, so Accessors holds
                // the new text and the next Save stores it.
                item[2] = UpgradeAccessor(item[2]);
                AccessorLookup[item[0] + LicenseChecker.Decode("Mw..") + item[1]] = item[2];
                AccessorNames.Add(item[1]);
            }
            // Setting the flag after the first rebuild stops UpgradeAccessor from wrapping the
            // same expression again on later rebuilds.
            Done095Upgrade = true;
        }

        public static void SetFormats(List<List<string>> newFormats)
        {
            Formats = newFormats;
            RebuildFormats();
            IxreLixPackage.Instance.RefreshWatches();
        }

        /// <summary>
        /// Uses the same generic fallback as GetAccessor. isFullValue chooses the third-column
        /// lookup instead of the second. It returns null when nothing matches.
        /// </summary>
        public static string GetFormat(string type, bool isFullValue)
        {
            string format = null;
            Dictionary<string, string> lookup = isFullValue ? FullValueFormatLookup : FormatLookup;
            if (!lookup.TryGetValue(type, out format))
            {
                int genericStart = type.IndexOf('<');
                if (genericStart > 0)
                {
                    string baseType = type.Substring(0, genericStart);
                    lookup.TryGetValue(baseType, out format);
                }
            }
            return format;
        }

        private static void RebuildFormats()
        {
            FormatLookup.Clear();
            FullValueFormatLookup.Clear();
            // Rows of 2 or 3 entries are used. The optional third entry fills
            // FullValueFormatLookup and is not upgraded.
            foreach (List<string> item in FilterByLength(Formats, 2, 1))
            {
                item[1] = UpgradeFormat(item[1]);
                FormatLookup[item[0]] = item[1];
                if (item.Count >= 3)
                {
                    FullValueFormatLookup[item[0]] = item[2];
                }
            }
            Done086Upgrade = true;
        }

        /// <summary>
        /// Runs its replacements only until Done086Upgrade is set. The three regex replacements
        /// come first, then two character replacements, and this order is applied to each row.
        /// </summary>
        private static string UpgradeFormat(string format)
        {
            if (!Done086Upgrade)
            {
                format = formatUpgradeRegex1.Replace(format, LicenseChecker.Decode("Ax0 qAg.."));
                format = formatUpgradeRegex2.Replace(format, LicenseChecker.Decode("VXQ."));
                format = formatUpgradeRegex3.Replace(format, LicenseChecker.Decode("VXY."));
                format = format.Replace(LicenseChecker.Decode("Aw.."), LicenseChecker.Decode("dA..")).Replace(LicenseChecker.Decode("Ag.."), LicenseChecker.Decode("dg.."));
            }
            return format;
        }

        private static string UpgradeAccessor(string accessor)
        {
            // Wraps the expression in delimiters from Decode, but only before the 095 upgrade and
            // only when the opening delimiter is not already present.
            if (!Done095Upgrade && accessor.IndexOf(LicenseChecker.Decode("dA..")) == -1)
            {
                accessor = LicenseChecker.Decode("d A..") + accessor + LicenseChecker.Decode("dg..");
            }
            return accessor;
        }

        /// <summary>
        /// Updates IsExpired. A valid license clears it at once. Otherwise the remaining days are
        /// read from the registry once, decremented on a new calendar day when update is true, and
        /// written back.
        /// </summary>
        public static void CheckTrial(bool update, bool message)
        {
            if (IsLicensed)
            {
                IsExpired = false;
                return;
            }
            DateTime now = DateTime.Now;
            if (registryValueName == null)
            {
                registryPath = registryPathPart1 + registryPathPart2 + registryPathPart3 + registryPathPart4 + registryPathPart5 + registryPathPart6 + registryPathPart7 + registryPathPart8 + registryPathPart9 + registryPathPart10;
                registryValueName = registryValuePart1 + registryValuePart2 + registryValuePart3 + registryValuePart4 + registryValuePart5 + registryValuePart6 + registryValuePart7 + registryValuePart8;
            }
            if (TrialDaysLeft == 999)
            {
                // The fallback value is used when the registry value is absent. It encodes 63328,
                // and 63328 / 1979 = 32, so a new trial starts at 32.
                string str = (63328).ToString() + LicenseChecker.Decode("Xw..") + now.Ticks.ToString();
                string[] array = ((string)Registry.GetValue(registryPath, registryValueName, str)).Split(new char[]
                {
                    'f'
                });
                // A stored value that does not split into exactly two parts on 'f' is treated like
                // a new trial.
                if (array.Length != 2)
                {
                    array = new string[]
                    {
                        (63328).ToString(),
                        now.Ticks.ToString()
                    };
                }
                // Integer division, so a stored 61349 reads as 31 days.
                TrialDaysLeft = int.Parse(array[0]) / 1979;
                lastTrialDay = new DateTime(long.Parse(array[1]));
            }
            // At 32 the counter drops even on the same day, so the first update turns 32 into 31.
            // After that it drops at most once per calendar day, and it never goes below 0.
            if (update && TrialDaysLeft != 0 && (TrialDaysLeft == 32 || now.Year != lastTrialDay.Year || now.DayOfYear != lastTrialDay.DayOfYear))
            {
                lastTrialDay = now;
                TrialDaysLeft--;
                // The count is stored multiplied by 1979, so 31 is written as 61349, followed by
                // the separator and the date's ticks.
                string setting = TrialDaysLeft * 1979 + LicenseChecker.Decode("X w..") + lastTrialDay.Ticks.ToString();
                Microsoft.Win32.Registry.SetValue(registryPath, registryValueName, setting);
            }
            if (message || TrialDaysLeft == 0)
            {
                // Reloading re-runs CheckLicense, so a key saved by another process can end an
                // expired trial here.
                Load();
                if (IsLicensed)
                {
                    IsExpired = false;
                    return;
                }
            }
            // For example, TrialDaysLeft 11 gives days 10 and shows a reminder. Reminders also
            // appear at 6 and at 3 or fewer, but only when message is true.
            int days = Math.Max(0, TrialDaysLeft - 1);
            if (message && (days == 10 || days == 5 || days <= 2))
            {
                UiHelper.ShowModal(new TrialReminder(TrialDaysLeft));
            }
            IsExpired = (TrialDaysLeft == 0);
        }

        /// <summary>
        /// On success the name goes into LicenseMessage and the number into LicenseInfo. On failure
        /// both fields are reset to the same encoded text as their field initialisers.
        /// </summary>
        private static void CheckLicense()
        {
            string name;
            string output;
            string error;
            if (LicenseChecker.ValidateKey(LicenseKey, out name, out output, out error))
            {
                IsLicensed = true;
                LicenseMessage = LicenseChecker.Decode("RWJcXmd sX l0 ZbWgZ") + name;
                LicenseInfo = output;
                return;
            }
            IsLicensed = false;
            LicenseMessage = LicenseChecker.Decode("TWtiWmUZZWJcXmdsXhkhX G ViXGQ ZbWgZXmdt XmsZZWJcX md sXhlkXnIi");
            LicenseInfo = LicenseChecker.Decode("IU1rYlplG WViX F5nbF4i");
        }

        private static void LockConfig()
        {
            try
            {
                // When the previous owner exited without releasing, WaitOne throws
                // AbandonedMutexException but this thread still gains ownership. Ignoring the
                // exception lets the caller proceed and later release the mutex.
                configMutex.WaitOne();
            }
            catch (AbandonedMutexException)
            {
            }
        }

        private static void UnlockConfig()
        {
            // Must run on the thread that called LockConfig, once for each acquisition.
            configMutex.ReleaseMutex();
        }
    }
}
