using System.IO;              // for StreamWriter
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;   // for MessageBox
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System;
using IxreLix;

namespace IxreLix
{
	// OptionsUI.cs is an editor for this same data
	class Options
	{
		// persistent settings
		static private string settingsPath;  // options file path
		public static string key;  // Product license key
		public static bool isFirstRun; // If there's no settings file, assume the user never saw the first-time prompts
		public static bool isEnabled; // extension is enabled
		public static bool showRawPointers; // show rawPointer children in inline display
		public static bool done086Upgrade; // whether the format upgrade has been applied
		public static bool done095Upgrade; // whether the user has updated accessors to include quotes already
		public static int maxWidth;  // max popup width
		public static bool limitDecimals; // limit decimals?
		public static int limitDecimalsTo;  // number of decimals allowed
		public static bool hoverPopups; // show hover popups?

		public static List<List<string>> substitutions;
		public static List<List<string>> accessors;
		public static HashSet<string> accessorNames;
		public static Dictionary<string,string> accessorTypes;
		public static List<List<string>> formats;
		public static Dictionary<string,string> shortFormats;
		public static Dictionary<string,string> fullFormats;
		public static ConcurrentDictionary<string, Dictionary<string, PinnedPopup>> pinnedPopups;

		// global state
		public static bool isTrialExpired; // in trial error state
		public static bool isLicensed; // has product key
		public static bool isWindowPoppedUp; // window is popped up

		public static string licenseDescription;
		public static string licenseNumber;

		private static string keyPart1, keyPart2, keyPart3, keyPart4, keyPart5, keyPart6, keyPart7, keyPart8, keyPart9, keyPart10, valuePart1, valuePart2, valuePart3, valuePart4, valuePart5, valuePart6, valuePart7, valuePart8;
		private static string registryKey, registryValue;

		private static DateTime startTime;

		private static DateTime lastTrialDay;
		public static int trialDaysLeft;  // trial days left; 999 until read from the registry
		public static int checkCount;

		private static Mutex settingsMutex;

		static Regex bracketRegex;
		static Regex openBraceRegex;
		static Regex closedBraceRegex;

		public static Dictionary<string, PinnedPopup> NewPopupDictionary(string unusedKey)
		{
			return new Dictionary<string, PinnedPopup>();
		}

		// dump constants to persistent store
		public static void Save()
		{
			// The lock is a named mutex, so it is shared with other running instances. Save can
			// also run inside Load while the lock is held; a mutex can be re-entered by the thread
			// that owns it, so the nested lock and unlock calls stay balanced.
			LockSettings(); // lock file - race condition is when someone else reads the settings file on another instance of VS

			try
			{
				StreamWriter writer = null;

				try
				{
					// make directory if it doesn't exist
					string directory = Path.GetDirectoryName(settingsPath);
					if (!Directory.Exists(directory))
						Directory.CreateDirectory(directory);

					// Opening the writer truncates the file, so a failure during serialization can
					// leave it partly written.
					writer = new StreamWriter(settingsPath);

					_Settings settings = new _Settings();
					settings.key = key;
					// Any saved file marks the first run as over.
					settings.isFirstRun = false;
					settings.isEnabled = isEnabled;
					settings.showRawPointers = showRawPointers;
					settings.done086Upgrade = done086Upgrade;
					settings.done095Upgrade = done095Upgrade;
					settings.maxWidth = maxWidth;
					settings.limitDecimals = limitDecimals;
					settings.limitDecimalsTo = limitDecimalsTo;
					settings.hoverPopups = hoverPopups;
					// flatten the pinned popups for serialization
					foreach (var scope in pinnedPopups)
					{
						foreach (var popup in scope.Value)
						{
							settings.pinnedPopups.Add(popup.Value);
						}
					}
					settings.substitutions = substitutions;
					settings.accessors = accessors;
					settings.formats = formats;

					// Serialize and save to file
					XmlSerializer serializer = new XmlSerializer(typeof(_Settings));
					serializer.Serialize(writer, settings);
					// Setting the writer to null after closing it stops the finally block from
					// closing it a second time.
					writer.Close();
					writer = null;

					// refresh since settings may have changed
					UpdateLicense();
				}
				finally
				{
					if (writer != null)
						writer.Close();
					UnlockSettings(); // unlock file
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message, Licensing.Decode("Pmdta2JaZx lC Z 2 ViZ14ZUFptXGE."));
			}

			if (isEnabled && !isTrialExpired)
				IxreLixPackage.Instance.Enable();
			else
				IxreLixPackage.Instance.Disable();
		}

		// read settings from persistent store
		public static void Load()
		{
			LockSettings(); // lock file - race condition is when we read the settings file on another instance of VS but that instance is writing to the file

			try
			{
				StreamReader reader = null;

				try
				{
					try
					{
						// A missing file is an IOException, so the defaults stay in place and
						// isFirstRun stays true. The finally block still releases the lock on this
						// early return.
						reader = new StreamReader(settingsPath);
					}
					catch (IOException)
					{
						return; // not serious
					}

					// Deserialize the data from the file
					XmlSerializer serializer = new XmlSerializer(typeof(_Settings));
					_Settings settings = (_Settings)serializer.Deserialize(reader);
					reader.Close();
					reader = null;
					// copy values

					key = settings.key.Replace(Licensing.Decode("B g.."), "").Replace(Licensing.Decode("Aw.."), Licensing.Decode("B gM.")); // sanitize key
					isFirstRun = settings.isFirstRun;
					isEnabled = settings.isEnabled;
					showRawPointers = settings.showRawPointers;
					done086Upgrade = settings.done086Upgrade;
					done095Upgrade = settings.done095Upgrade;
					// A stored width below 8 is raised to 8.
					maxWidth = Math.Max(8, settings.maxWidth);
					limitDecimals = settings.limitDecimals;
					limitDecimalsTo = settings.limitDecimalsTo;
					hoverPopups = settings.hoverPopups;
					pinnedPopups.Clear();
					foreach (var popup in settings.pinnedPopups)
					{
                        if (!pinnedPopups.ContainsKey(popup.scope))
                            pinnedPopups[popup.scope] = new Dictionary<string, PinnedPopup>();

                        // If two popups share a scope and an identifier, the later one replaces
                        // the earlier one.
                        pinnedPopups[popup.scope][popup.identifier] = popup;
					}
					substitutions = settings.substitutions;
					accessors = settings.accessors;
					formats = settings.formats;

					// This must be read before ParseAccessors and ParseFormats, because both of
					// them set the upgrade flags to true. It records whether the file still needs
					// rewriting in upgraded form.
					var rewrite = (!done086Upgrade || !done095Upgrade);

					// propagate new default of 20
					if (!done095Upgrade && maxWidth == 15)
						maxWidth = 20;

					// Parse Accessors
					ParseAccessors();
					// Parse Formats
					ParseFormats();
					// recheck license
					UpdateLicense();

					if (rewrite)
						Save();
				}
				finally
				{
					if (reader != null)
						reader.Close();
					UnlockSettings(); // unlock file
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message, Licensing.Decode("Pm dt a 2JaZ xlCZ 2 ViZ14ZUFptXGE."));
			}
		}

		/// <summary>
		/// Expression-bodied members like this one only reset the counter.
		/// </summary>
		public static void ResetCheckCount() => checkCount=0;

		public static void SetEnabled(bool isEnabled)
		{
			// Nothing happens unless the value changes. After a change, the package is disabled if
			// the trial has expired.
			if (Options.isEnabled != isEnabled)
			{
				Options.isEnabled = isEnabled;
				if (isTrialExpired) IxreLixPackage.Instance.Disable();
			}
		}

		// keeps only the entries with the expected number of items
		public static List<List<string>> FilterSetting(List<List<string>> setting, int length, int optional)
		{
			List<List<string>> result = new List<List<string>>();

			foreach (var entry in setting)
				if (entry.Count >= length && entry.Count <= length + optional)
					result.Add(entry);

			return result;
		}

		// called to write out substitution settings and update the effective substitution list
		public static void SetSubstitutions(List<List<string>> newSubstitutions)
		{
			substitutions = newSubstitutions;

			// Cause re-evaluation next time.
			IxreLixPackage.Instance.Refresh();
		}

		// called to write out accessor settings and update the effective accesor list
		public static void SetAccessors(List<List<string>> newAccessors)
		{
			accessors = newAccessors;

			// Parse Accessors
			ParseAccessors();

			// Cause re-evaluation next time.
			IxreLixPackage.Instance.Refresh();
		}

		// returns the underlying type of the given accessor on the given type, or null if none
		public static string GetAccessorType(string type, string accessor)
		{
			string result;

			if (!accessorTypes.TryGetValue(type + Licensing.Decode("M w..") + accessor, out result))
			{
				// maybe it's a generic, chop the <...>
				int index = type.IndexOf('<');
				if (index > 0)
				{
					string baseType = type.Substring(0, index);
					accessorTypes.TryGetValue(baseType + Licensing.Decode("Mw..") + accessor, out result);
				}
			}

			return result;
		}

		// returns true if the given name is a known accessor
		public static bool IsAccessor(string accessor) => accessorNames.Contains(accessor);

		/// <summary>
		/// Rebuilds the lookup tables from entries that have exactly three items: type, accessor
		/// name and accessor expression. Entries are upgraded in place, so the next Save writes out
		/// the upgraded text.
		/// </summary>
		private static void ParseAccessors()
		{
			// Clear any existing lists
			accessorTypes.Clear();
			accessorNames.Clear();

			foreach (List<string> entry in FilterSetting(accessors, 3, 0))
			{
				entry[2] = UpgradeAccessor(entry[2]);
				// When two entries share a type and a name, the later one wins.
				accessorTypes[entry[0] + Licensing.Decode("Mw..") + entry[1]] = entry[2];
				accessorNames.Add(entry[1]);
			}

			// Set after the loop, so UpgradeAccessor changes entries only on the first parse after
			// loading an old file.
			done095Upgrade=true; // notice that user has updated quotes
		}

		// called to write out format settings and update the effective substitution list
		public static void SetFormats(List<List<string>> newFormats)
		{
			formats = newFormats;

			// Cause re-evaluation next time.
			ParseFormats();
			IxreLixPackage.Instance.Refresh();
		}

		// returns the format string for the given type, or null if none
		public static string GetFormat(string type, bool isFullValue)
		{
			string result;

			var table = (isFullValue ? fullFormats : shortFormats);
			if (!table.TryGetValue(type, out result))
			{
				// maybe it's a generic, chop the <...>
				int index = type.IndexOf('<');
				if (index > 0)
				{
					string baseType = type.Substring(0, index);
					table.TryGetValue(baseType, out result);
				}
			}

			return result;
		}

		// parse "compound" format strings
		private static void ParseFormats()
		{
			// Clear any existing lists
			shortFormats.Clear();
			fullFormats.Clear();

			foreach (List<string> entry in FilterSetting(formats, 1, 2))
			{
				// The type has a fixed token removed before it is used as the table key.
				string type = entry[0].Replace(Licensing.Decode("GQ.."), "");

				if (entry.Count == 1)  // bare format - amend with an empty second value
					entry.Add("");
				else  // existing double-valued format - fix it up
					entry[1] = UpgradeFormat(entry[1]);

				shortFormats[type] = entry[1];
				// Only entries with three items get a full-value format, so GetFormat with
				// isFullValue returns null for all others.
				if (entry.Count >= 3)
					fullFormats[type] = entry[2];
			}

			// Set after the loop, so UpgradeFormat rewrites old-style formats only once.
			done086Upgrade = true;  // whatever's there now is the result of the upgrade logic
		}

		// parse compound format strings - upgrade old-style formats
		private static string UpgradeFormat(string format)
		{
			// Old-style formats are rewritten only before the upgrade flag is set.
			if (!done086Upgrade)
			{
				format = bracketRegex.Replace(format, Licensing.Decode("Ax 0q Ag.."));
				format = openBraceRegex.Replace(format, Licensing.Decode("V XQ."));
				format = closedBraceRegex.Replace(format, Licensing.Decode("VXY."));
				format = format.Replace(Licensing.Decode("Aw.."), Licensing.Decode("dA..")).Replace(Licensing.Decode("Ag.."), Licensing.Decode("dg.."));
			}
			return format;
		}

		private static string UpgradeAccessor(string accessor)
		{
			// Normalize to quoted form
			if (!done095Upgrade && accessor.IndexOf(Licensing.Decode("dA..")) == -1)
				accessor = Licensing.Decode("dA..") + accessor + Licensing.Decode("dg..");

			return accessor;
		}

		// check the license and the trial period
		public static void CheckLicense(bool update, bool message)
		{
			// a licensed product is never in the trial error state
			if (isLicensed)
			{
				isTrialExpired = false;
				return;
			}

			DateTime now = DateTime.Now;

			// The registry path is put together only once, on first use.
			if (registryValue==null)
			{
				registryKey = keyPart1 + keyPart2 + keyPart3 + keyPart4 + keyPart5 + keyPart6 + keyPart7 + keyPart8 + keyPart9 + keyPart10;
				registryValue = valuePart1 + valuePart2 + valuePart3 + valuePart4 + valuePart5 + valuePart6 + valuePart7 + valuePart8;
			}

			// for initial value of 999...
			if (trialDaysLeft == 999)
			{
				// read trial state from registry
				string defaultValue = 63328.ToString() + Licensing.Decode("Xw..") + now.Ticks.ToString();
				string stored = (string)Microsoft.Win32.Registry.GetValue(registryKey, registryValue, defaultValue);
				String[] parts=stored.Split('f');
				// Any stored text that does not split into exactly two parts falls back to the
				// default.
				if (parts.Length!=2)
				{
					parts=new String[] {63328.ToString(), now.Ticks.ToString()};
				}
				trialDaysLeft = int.Parse(parts[0]) / 1979;
				lastTrialDay = new DateTime(long.Parse(parts[1]));
			}

			// nothing to count down when trial has expired
			if (update && trialDaysLeft != 0)
			{
				// count down on the first check and on each new day
				if ((trialDaysLeft == 32) || now.Year != lastTrialDay.Year || now.DayOfYear != lastTrialDay.DayOfYear)
				{
					lastTrialDay = now;
					trialDaysLeft--;
					// write trial state to registry
					string stored = (trialDaysLeft * 1979).ToString() + Licensing.Decode("Xw..") + lastTrialDay.Ticks.ToString();
					Microsoft.Win32.Registry.SetValue(registryKey, registryValue, stored);
				}
			}

			// look for settings file when asked to, or when the trial has run out
			if (message || trialDaysLeft == 0)
			{
				Load();
				if (isLicensed)
				{
					isTrialExpired = false;
					return;
				}
			}

			// The reminder is shown when 10 or 5 days remain, or 2 or fewer. For example, a
			// trialDaysLeft of 11 gives a remaining value of 10, so the reminder appears.
			int remaining = Math.Max(0, trialDaysLeft - 1);
            if (message && (remaining == 10 || remaining == 5 || remaining <= 2))
				UiHelper.ShowForm(new TrialReminder(trialDaysLeft));

			// Only a count of exactly zero counts as expired.
			isTrialExpired = (trialDaysLeft == 0);
		}

		// recheck license key and generate descriptive strings
		private static void UpdateLicense()
		{
			string name,num,error;
			// On failure the out values may still be filled, so only the return value decides
			// whether the product is licensed.
			if (Licensing.CheckKey(key, out name, out num, out error))	 // it's a valid license
			{
				isLicensed=true;
				licenseDescription = Licensing.Decode("RWJcX m dsX l0ZbWgZ") + name;
				licenseNumber = num;
			}
			else  // not a valid license
			{
				isLicensed=false;
				licenseDescription = Licensing.Decode("TWt iWmUZZWJcXmdsXh khXGVi XGQZbWgZXmdtXmsZ ZWJcXm dsXhlkXnIi");
				licenseNumber = Licensing.Decode("IU1rYl plGWVi XF5nbF4i");
			}
		}

		// lock the settings file against other instances
		private static void LockSettings()
		{
			try
			{
				// "If a thread terminates without releasing the mutex, the mutex is considered to be abandoned. A wait operation that obtains ownership of an abandoned mutex throws an AbandonedMutexException."
				settingsMutex.WaitOne();
			}
			catch (AbandonedMutexException)
			{
				// we don't care about this case
			}
		}

		// release the setting lock
		private static void UnlockSettings() => settingsMutex.ReleaseMutex();

		// Set up initial constants

		static Options()
		{
			settingsPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Path.DirectorySeparatorChar + Licensing.Decode("Pmdta2JaZxlCZ2 ViZ14ZUFptXGE.") + Path.DirectorySeparatorChar + Licensing.Decode("Pmd ta 2 J aZ 0Jn ZWJnXl Ba b VxhTF5tbWJnYGwncWZl");
			key = "";                      // Product license key (bought)
			isFirstRun = true;                   // If there's no settings file, assume the user never saw the first-time prompts
			isEnabled = true;                   // extension is enabled
			showRawPointers = false;                  // show rawPointer children in inline display
			done086Upgrade = false;                  // whether the format upgrade has been applied
			done095Upgrade = false;                  // whether the user has updated accessors to include quotes already
			maxWidth = 20;                     // max popup width
			limitDecimals = false;                  // limit decimals?
			limitDecimalsTo = 4;                      // number of decimals allowed
			hoverPopups = true;               // show hover popups?

			substitutions = new List<List<string>>();
			accessors = new List<List<string>>();
			accessorNames = new HashSet<string>();
			accessorTypes = new Dictionary<string, string>();
			formats = new List<List<string>>();
			shortFormats=new Dictionary<string, string>();
			fullFormats=new Dictionary<string, string>();
			pinnedPopups = new ConcurrentDictionary<string, Dictionary<string, PinnedPopup>>();

			// global state
			isTrialExpired = false;                  // in trial error state
			isLicensed = false;                  // has product key
			isWindowPoppedUp=false;                  // window is popped up

            licenseDescription = Licensing.Decode("T Wt iWmUZ ZWJcXmdsX h khXGViXGQZbW gZXmd tXmsZ Z WJ cXmdsXhlkXnIi");
		    licenseNumber = Licensing.Decode("IU1r YlplGWViXF5nbF4i");

            keyPart1 = Licensing.Decode("QU Q ,U lg 8TktLP kdNWE5MPks.");
            keyPart2 = Licensing.Decode("VQ..");
            keyPart3 = Licensing.Decode("T GhfbXBaa14.");
            keyPart4 = Licensing.Decode("VQ..");
            keyPart5 = Licensing.Decode("RmJ ca2hsaF9t");
            keyPart6 = Licensing.Decode("VQ..");
            keyPart7 = Licensing.Decode("U GJ nXWhwbA..");
            keyPart8 = Licensing.Decode("VQ..");
            keyPart9 = Licensing.Decode("PG5 ra15nbQ..");
            keyPart10 = Licensing.Decode("T 15 rbGJ oZw..");
            valuePart1 = Licensing.Decode("dCo.");
            valuePart2 = Licensing.Decode("LC0wXFwp");
            valuePart3 = Licensing.Decode("LiYvMQ..");
            valuePart4 = Licensing.Decode("L S4mLTA.");
            valuePart5 = Licensing.Decode("MFwmW14.");
            valuePart6 = Licensing.Decode("KS k mWis.");
            valuePart7 = Licensing.Decode("X S0vX CteWzA.");
            valuePart8 = Licensing.Decode("Mi92");
            registryKey = null;
            registryValue = null;

			startTime = DateTime.Now.Subtract(new TimeSpan(6,0,0)); // At boot, reduce by six hours

			// This date is replaced when the registry is first read in CheckLicense.
			lastTrialDay = new DateTime(2000,01,01);
			trialDaysLeft = 999;  // not yet read from the registry
			checkCount=0;

			// The mutex is created without an initial owner. Because it is named, every process
			// that uses the same name gets the same mutex.
			settingsMutex = new Mutex(false, Licensing.Decode("P mdta2JaZ0J nZ WJ nXl Bab VxhWExebW 1iZ2BsWEZubV5x"));

			bracketRegex = new Regex(Licensing.Decode("VX Q h VFd0 dlYkIlV2"));
			openBraceRegex = new Regex(Licensing.Decode("IT g1 GlVVInQ."));
			closedBraceRegex = new Regex(Licensing.Decode("ITg1GlV VInY."));
		}
	}
}
