/*
 * Holds the add-in's options as static fields, saves them to an XML file in the roaming
 * application-data folder, and tracks trial and registration state. Load and Save go through the
 * _Settings type while holding a named system mutex, so processes sharing the file do not
 * interleave. Load rebuilds pinned popups, runs ProcessAccessors and ProcessFormats (which apply
 * one-time format upgrades), re-verifies the key, and saves again if an upgrade was pending. The
 * setters store a new list, rebuild the lookups and tell the tagger to reprocess. CheckTrial keeps
 * the trial countdown in a registry value and may call Load to pick up a key saved elsewhere.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.Win32;

namespace IxreLix
{
  // Settings
  class Settings
  {    
    private static string settingsPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Path.DirectorySeparatorChar + Licensing.Decode("Pmd ta2JaZxlCZ2ViZ14ZU F ptXGE.") + Path.DirectorySeparatorChar + Licensing.Decode("Pm dta2JaZ0Jn ZWJnXlBabVx hTF5tbWJnYGwncWZl");

    // General
    public static string Key = "";
    /// <summary>
    /// This stays true until a file is loaded, because Save always writes false.
    /// </summary>
    public static bool IsFirstRun = true;
    public static bool IsEnabled = true;
    public static bool ShowRawPointers = false;
    public static bool Done086Upgrade = false;
    public static bool Done095Upgrade = false;
    /// <summary>
    /// Load raises any stored value below 8 up to 8.
    /// </summary>
    public static int MaxWidth = 20;
    public static bool LimitDecimals = false;
    public static int LimitDecimalsTo = 4;
    public static bool HoverPopups = true;
    /// <summary>
    /// Each inner list is one row of strings. Only rows of the exact lengths wanted are used: 3 for
    /// accessors, 2 or 3 for formats.
    /// </summary>
    public static List<List<string>> Substitutions = new List<List<string>>();
    public static List<List<string>> Accessors = new List<List<string>>();
    public static HashSet<string> AccessorNames = new HashSet<string>();
    /// <summary>
    /// Keys are the type name, a fixed separator and the accessor name; the value is the
    /// replacement text.
    /// </summary>
    public static Dictionary<string, string> AccessorLookup = new Dictionary<string, string>();

    // Languages
    public static List<List<string>> Formats = new List<List<string>>();
    public static Dictionary<string, string> FormatLookup = new Dictionary<string, string>();
    /// <summary>
    /// This holds a format's optional third column, keyed by type like FormatLookup.
    /// </summary>
    public static Dictionary<string, string> FullValueFormatLookup = new Dictionary<string, string>();

    // Pinned popups, keyed by scope and identifier
    public static ConcurrentDictionary<string, Dictionary<string, PinnedPopup>> PinnedPopups = new ConcurrentDictionary<string, Dictionary<string, PinnedPopup>>();

    // Trial
    public static bool TrialExpired = false;
    public static bool IsRegistered = false;
    public static bool ReservedFlag = false;
    /// <summary>
    /// These defaults hold the same text that UpdateRegistration sets for an unregistered key.
    /// </summary>
    public static string RegisteredTo = Licensing.Decode("TWtiWm UZZWJcXmdsXhkhX G V i XGQZbWgZXmdtXmsZZWJcXmdsXhlkXnIi");
    public static string RegisteredEmail = Licensing.Decode("IU1rYlplGWViXF5nb F4i");
    /// <summary>
    /// CheckTrial joins the ten key pieces in order into the registry key path and the eight value
    /// pieces into the value name.
    /// </summary>
    private static string trialKey1 = Licensing.Decode("Q U Q,Ulg8TktLPk dNWE5MPks.");
    private static string trialKey2 = Licensing.Decode("VQ..");
    private static string trialKey3 = Licensing.Decode("TGh fbX Baa14.");
    private static string trialKey4 = Licensing.Decode("VQ..");
    private static string trialKey5 = Licensing.Decode("RmJ ca2hsaF9t");
    private static string trialKey6 = Licensing.Decode("VQ..");
    private static string trialKey7 = Licensing.Decode("UGJnXWhwbA..");
    private static string trialKey8 = Licensing.Decode("VQ..");
    private static string trialKey9 = Licensing.Decode("PG 5ra15 nbQ..");
    private static string trialKey10 = Licensing.Decode("T1 5r bGJoZw..");
    private static string trialValue1 = Licensing.Decode("dCo.");
    private static string trialValue2 = Licensing.Decode("LC0wXFwp");
    private static string trialValue3 = Licensing.Decode("L i YvMQ..");
    private static string trialValue4 = Licensing.Decode("LS 4mLTA.");
    private static string trialValue5 = Licensing.Decode("MFw m W14.");
    private static string trialValue6 = Licensing.Decode("KSkmW is.");
    private static string trialValue7 = Licensing.Decode("XS0vXCte WzA.");
    private static string trialValue8 = Licensing.Decode("Mi92");
    private static string trialKeyName = null;
    private static string trialValueName = null;
    private static DateTime lastCheck = DateTime.Now - new TimeSpan(6, 0, 0);
    private static DateTime trialLastDay = new DateTime(2000, 1, 1);
    /// <summary>
    /// The value 999 means the countdown has not yet been read from the registry.
    /// </summary>
    public static int TrialDaysLeft = 999;
    public static int UsageCount = 0;

    // File lock
    private static Mutex fileMutex = new Mutex(false, Licensing.Decode("Pmdta2JaZ0JnZ WJnX l BabVxh WEx ebW 1 iZ2 BsWEZubV5x"));

    // Format upgrade
    private static Regex upgradeRegex1 = new Regex(Licensing.Decode("VX QhVF d0dlYkIlV2"));
    private static Regex upgradeRegex2 = new Regex(Licensing.Decode("IT g1GlVVInQ."));
    private static Regex upgradeRegex3 = new Regex(Licensing.Decode("IT g1G lVVInY."));

    /// <summary>
    /// The argument is ignored. The signature matches the value factory that
    /// ConcurrentDictionary.GetOrAdd takes.
    /// </summary>
    public static Dictionary<string, PinnedPopup> CreatePopupDictionary(string unusedKey)
    {
      return new Dictionary<string, PinnedPopup>();
    }

    public static void Save()
    {
      // Lock file mutex
      LockFile();

      try
      {
        StreamWriter sw = null;

        try
        {
          // Ensure dir exists
          string dir = Path.GetDirectoryName(settingsPath);
          if(!Directory.Exists(dir))
            Directory.CreateDirectory(dir);

          // Opening the StreamWriter replaces any existing file.
          sw = new StreamWriter(settingsPath);

          // Create settings to be saved
          _Settings newSettings = new _Settings();

          // Copy settings
          newSettings.key = Key;
          newSettings.isFirstRun = false;
          newSettings.isEnabled = IsEnabled;
          newSettings.showRawPointers = ShowRawPointers;
          newSettings.done086Upgrade = Done086Upgrade;
          newSettings.done095Upgrade = Done095Upgrade;
          newSettings.maxWidth = MaxWidth;
          newSettings.limitDecimals = LimitDecimals;
          newSettings.limitDecimalsTo = LimitDecimalsTo;
          newSettings.hoverPopups = HoverPopups;

          // Copy pinned popups
          foreach(KeyValuePair<string, Dictionary<string, PinnedPopup>> scope in PinnedPopups)
            foreach(KeyValuePair<string, PinnedPopup> popup in scope.Value)
              newSettings.pinnedPopups.Add(popup.Value);

          // Copy substitutions
          newSettings.substitutions = Substitutions;

          // Copy accessors
          newSettings.accessors = Accessors;

          // Copy languages
          newSettings.formats = Formats;

          // Write settings file
          XmlSerializer serializer = new XmlSerializer(typeof(_Settings));
          serializer.Serialize(sw, newSettings);
          sw.Close();
          // Clearing sw stops the finally block from closing the writer a second time.
          sw = null;

          // Process new settings
          UpdateRegistration();
        }
        finally
        {
          if(sw != null)
            sw.Close();

          // Release file mutex
          UnlockFile();
        }
      }
      catch(Exception exception)
      {
        // Any failure, including one from locking or serializing, is shown in a message box, and
        // the tagger update below still runs.
        MessageBox.Show(exception.Message, Licensing.Decode("Pmdta2JaZxl CZ 2ViZ1 4ZU FptXGE."));
      }

      // Tell tagger to preprocess each open file
      if(IsEnabled && !TrialExpired)
        IxreLixPackage.Tagger.PreprocessOpenFiles();
      else
        IxreLixPackage.Tagger.ClearAll();
    }

    private static void LockFile()
    {
      try
      {
        // Wait for mutex
        fileMutex.WaitOne();
      }
      catch(AbandonedMutexException)
      {
      }
    }

    private static void UnlockFile()
    {
      // ReleaseMutex must run on the thread that acquired the mutex.
      fileMutex.ReleaseMutex();
    }

    public static void Load()
    {
			// Lock file mutex
			LockFile();

      try
      {
        StreamReader sr = null;

        try
        {
          try
          {
            // IOException also covers a missing file or folder. In that case the current values
            // stay, and the finally block still releases the mutex.
            sr = new StreamReader(settingsPath);
          }
          catch(IOException)
          {
            return;
          }

          // Read settings file
          XmlSerializer deserializer = new XmlSerializer(typeof(_Settings));
          _Settings newSettings = (_Settings)deserializer.Deserialize(sr);
          sr.Close();
          sr = null;

          // Copy settings
          Key = newSettings.key.Replace(Licensing.Decode("Bg.."), "").Replace(Licensing.Decode("Aw.."), Licensing.Decode("BgM."));
          IsFirstRun = newSettings.isFirstRun;
          IsEnabled = newSettings.isEnabled;
          ShowRawPointers = newSettings.showRawPointers;
          Done086Upgrade = newSettings.done086Upgrade;
          Done095Upgrade = newSettings.done095Upgrade;
          // For example, a stored 5 becomes 8.
          MaxWidth = Math.Max(8, newSettings.maxWidth);
          LimitDecimals = newSettings.limitDecimals;
          LimitDecimalsTo = newSettings.limitDecimalsTo;
          HoverPopups = newSettings.hoverPopups;

          // Copy pinned popups
          PinnedPopups.Clear();
          foreach(PinnedPopup popup in newSettings.pinnedPopups)
          {
            // Popups with the same scope and identifier overwrite earlier ones, so the last one in
            // the file wins.
            if(!PinnedPopups.ContainsKey(popup.scope))
              PinnedPopups[popup.scope] = new Dictionary<string, PinnedPopup>();
            PinnedPopups[popup.scope][popup.identifier] = popup;
          }

          // Copy substitutions
          Substitutions = newSettings.substitutions;

          // Copy accessors
          Accessors = newSettings.accessors;

          // Copy languages
          Formats = newSettings.formats;

          // Check whether an upgrade is still pending
          bool doReset = !Done086Upgrade || !Done095Upgrade;

          // Check for ancient default settings
          if(!Done095Upgrade && MaxWidth == 15)
            MaxWidth = 20;

          // Process new settings
          ProcessAccessors();
          ProcessFormats();
          UpdateRegistration();

          // Save locks the mutex again on the same thread. Mutex allows the owning thread to
          // reacquire it, and each UnlockFile releases one count.
          if(doReset)
            Save();
        }
        finally
        {
          if(sr != null)
            sr.Close();

          // Release file mutex
          UnlockFile();
        }
      }
      catch(Exception exception)
      {
        MessageBox.Show(exception.Message, Licensing.Decode("Pmd ta 2J aZxlCZ2V iZ14ZUFptXGE."));
      }
    }

    public static void ResetUsageCount()
    {
      UsageCount = 0;
    }

    public static void SetEnabled(bool isEnabled)
    {
      // Nothing happens unless the value changes, and the tagger is cleared here only when the
      // trial has expired.
      if(IsEnabled != isEnabled)
      {
        IsEnabled = isEnabled;
        if(TrialExpired)
          IxreLixPackage.Tagger.ClearAll();
      }
    }

    // Filtered list join
    public static List<List<string>> FilterByLength(List<List<string>> setting, int length, int optional)
    {
      // For example, length 2 with optional 1 keeps rows of 2 or 3 items. The returned list holds
      // the same row objects, so edits to them change the source setting.
      List<List<string>> result = new List<List<string>>();
      foreach(List<string> item in setting)
      {
        if(item.Count >= length && item.Count <= length + optional)
          result.Add(item);
      }
      return result;
    }

    public static void SetSubstitutions(List<List<string>> newSubstitutions)
    {
      // Save the setting
      Substitutions = newSubstitutions;

      // Process again
      IxreLixPackage.Tagger.ReprocessAll();
    }

    // Accessor parsing
    public static void SetAccessors(List<List<string>> newAccessors)
    {
      // Save the setting
      Accessors = newAccessors;

      // Process
      ProcessAccessors();

      // Process again
      IxreLixPackage.Tagger.ReprocessAll();
    }

    public static string GetAccessor(string type, string accessor)
    {
      // Look for accessor by type and accessor
      string replacement;
      // If the full type is not found, the part before the first '<' is tried, so "vector<int>"
      // falls back to "vector". The method returns null if neither key is found.
      if(!AccessorLookup.TryGetValue(type + Licensing.Decode("Mw..") + accessor, out replacement))
      {
        // Try without the template
        int lt = type.IndexOf('<');
        if(lt > 0)
        {
          string newType = type.Substring(0, lt);
          AccessorLookup.TryGetValue(newType + Licensing.Decode("Mw..") + accessor, out replacement);
        }
      }

      // Return the result
      return replacement;
    }

    public static bool IsAccessor(string accessor)
    {
      return AccessorNames.Contains(accessor);
    }

    private static void ProcessAccessors()
    {
      // Update internal dictionary of accessors
      AccessorLookup.Clear();
      AccessorNames.Clear();
      // Each row is upgraded in place, which changes Accessors itself.
      foreach(List<string> accessor in FilterByLength(Accessors, 3, 0))
      {
        // Update accessor format
        accessor[2] = UpgradeAccessor(accessor[2]);

        // Add to dictionary
        AccessorLookup[accessor[0] + Licensing.Decode("Mw..") + accessor[1]] = accessor[2];
        // AccessorNames records a name whatever type it belongs to.
        AccessorNames.Add(accessor[1]);
      }

      // Done
      Done095Upgrade = true;
    }

    // Language formatting

    public static void SetFormats(List<List<string>> newFormats)
    {
      // Save the setting
      Formats = newFormats;

      // Process
      ProcessFormats();
      
      // Process again
      IxreLixPackage.Tagger.ReprocessAll();
    }

    public static string GetFormat(string type, bool isFullValue)
    {
      // Look for format by type
      string format;
      // Lookups fall back from the full type to the part before '<' in the same way as
      // GetAccessor, and return null if nothing matches.
      Dictionary<string, string> lookup = isFullValue ? FullValueFormatLookup : FormatLookup;
      if(!lookup.TryGetValue(type, out format))
      {
        // Try without the template
        int lt = type.IndexOf('<');
        if(lt > 0)
        {
          string newType = type.Substring(0, lt);
          lookup.TryGetValue(newType, out format);
        }
      }

      // Return the result
      return format;
    }

    private static void ProcessFormats()
    {
      // Update internal dictionary of markers
      FormatLookup.Clear();
      FullValueFormatLookup.Clear();
      foreach(List<string> format in FilterByLength(Formats, 2, 1))
      {
        // Only the second column is upgraded, in place. The third column is stored unchanged.
        format[1] = UpgradeFormat(format[1]);
        FormatLookup[format[0]] = format[1];

        if(format.Count >= 3)
          FullValueFormatLookup[format[0]] = format[2];
      }

      // Done
      Done086Upgrade = true;
    }

    private static string UpgradeFormat(string format)
    {
      // Upgrade formats from older versions
      if(!Done086Upgrade)
      {
        format = upgradeRegex1.Replace(format, Licensing.Decode("Ax0qA g.."));
        format = upgradeRegex2.Replace(format, Licensing.Decode("VXQ."));
        format = upgradeRegex3.Replace(format, Licensing.Decode("VXY."));
        // These replacement strings are the same pair UpgradeAccessor wraps around accessors.
        format = format.Replace(Licensing.Decode("Aw.."), Licensing.Decode("dA..")).Replace(Licensing.Decode("Ag.."), Licensing.Decode("dg.."));
      }

      return format;
    }

    // Accessor parsing

    private static string UpgradeAccessor(string accessor)
    {
      // An accessor is wrapped only before the upgrade, and only if it does not already contain
      // the opening string.
      if(!Done095Upgrade && accessor.IndexOf(Licensing.Decode("dA..")) == -1)
        accessor = Licensing.Decode("dA..") + accessor + Licensing.Decode("dg..");

      return accessor;
    }

    // Visual Studio trial

    public static void CheckTrial(bool update, bool message)
    {
      // Registered users have no trial
      if(IsRegistered)
      {
        // A registered key clears the expiry flag without touching the registry.
        TrialExpired = false;
        return;
      }

      // Count down days
      DateTime today = DateTime.Now;
      if(trialValueName == null)
      {
        // The registry names are built once, on the first call.
        trialKeyName = trialKey1 + trialKey2 + trialKey3 + trialKey4 + trialKey5 + trialKey6 + trialKey7 + trialKey8 + trialKey9 + trialKey10;
        trialValueName = trialValue1 + trialValue2 + trialValue3 + trialValue4 + trialValue5 + trialValue6 + trialValue7 + trialValue8;
      }
      if(TrialDaysLeft == 999)
      {
        // The default means 32 days counted from today, because 63328 / 1979 = 32.
        string val = 63328.ToString() + Licensing.Decode("Xw..") + today.Ticks.ToString();
        string reg_val = (string)Registry.GetValue(trialKeyName, trialValueName, val) ?? val;
        string[] split_val = reg_val.Split(new char[]{'f'});          
        // A stored value that does not split into exactly two parts on 'f' falls back to a fresh
        // 32-day state.
        if(split_val.Length != 2)
          split_val = new string[]{63328.ToString(), today.Ticks.ToString()};

        // The stored number is divided by 1979 using integer division. For example, 19790 gives
        // 10.
        TrialDaysLeft = int.Parse(split_val[0]) / 1979;
        trialLastDay = new DateTime(long.Parse(split_val[1]));
      }
      // With update set, the count drops at most once per calendar day, and at once when it is 32.
      // A fresh trial therefore writes 31, stored as 61349 (31 × 1979).
      if(update && TrialDaysLeft != 0)
        if(TrialDaysLeft == 32 || today.Year != trialLastDay.Year || today.DayOfYear != trialLastDay.DayOfYear)
        {
          // Decrement and save
          trialLastDay = today;
          TrialDaysLeft--;
          string reg_val = (TrialDaysLeft * 1979).ToString() + Licensing.Decode("X w..") + trialLastDay.Ticks.ToString();
          Registry.SetValue(trialKeyName, trialValueName, reg_val);
        }

      // Load up registration
      if(message || TrialDaysLeft == 0)
      {
        // Reloading picks up a key saved by another process before a reminder is shown or the
        // trial is treated as expired.
        Load();

        // Registered users have no trial
        if(IsRegistered)
        {
          TrialExpired = false;
          return;
        }
      }

      // A reminder appears when TrialDaysLeft is 11, 6, 3, 2, 1 or 0, because it is shifted down
      // by one and floored at 0.
      int daysLeft = Math.Max(0, TrialDaysLeft - 1);

      // Show nag
      if(message)
      {
        switch(daysLeft)
        {
        case 10:
        case 5:
        case 2:
        case 1:
        case 0:
          DialogHelper.Show(new TrialReminder(TrialDaysLeft));
          break;
        }
      }

      // Flag for trial being over
      TrialExpired = TrialDaysLeft == 0;
    }

    // Product registration

    private static void UpdateRegistration()
    {
      // Get email
      string name, email, error;
      // The second out value is stored as the registered email.
      if(Licensing.VerifyKey(Key, out name, out email, out error))
      {
        IsRegistered = true;
        // The verified name gets a fixed prefix before it is displayed.
        RegisteredTo = Licensing.Decode("RWJcX mds X l0ZbWgZ") + name;
        RegisteredEmail = email;
      }
      else
      {
        // Not registered
        IsRegistered = false;
        RegisteredTo = Licensing.Decode("T WtiWmUZZWJcX mdsXhk hXGV iXGQZbWgZXmdtXms ZZW JcXmdsXhlkXnIi");
        RegisteredEmail = Licensing.Decode("IU1 r Yl plGWViXF 5nbF4i");
      }
    }
  }
}
