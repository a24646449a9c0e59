/*
 * Chooses the culture for the help viewer. It reads a saved culture from HKCU Software\ESRI,
 * trying the offline help key first and then the application key. It then loads install and
 * language pack data from the product's registry key, under the current user first and the local
 * machine as a fallback, and matches the culture against the installed help languages. When
 * nothing matches but a candidate exists, a LanguageSelector dialog bound to this model lets the
 * user pick one; the choice is saved back to the registry and applied to the current thread.
 * EstablishLocale must run first, because the other members read the LanguageRegistrySettings it
 * stores.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Pro.Help.Properties;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;


namespace ArcGIS.Pro.Help
{
	internal class LanguageModel
	{
		private const string PROLANGID = "ELRAVO_UILANGID";
		private const string PROONLINEHELPLANGID = "ELRAVO_ONLINEHELPLANGID";
		private const string PROOFFLINEHELPLANGID = "ELRAVO_OFFLINEHELPLANGID";
		private const string INSTALLDIR = "InstallDir";
		private const string VERSION = "Version";
		private const string LPVERSION = "LPVersion";
		private const string CULTURE = "Culture";
		private const string HELPVERSION = "HelpVersion";
		private const string ESRIApplicationLangIdKey = "ESRIApplicationLangIdKey";
		private const string ESRIOfflineHelpLangIdKey = "ESRIOfflineHelpLangIdKey";
		private const string ESRIOnlineHelpLangIdKey = "ESRIOnlineHelpLangIdKey";
		internal string ErrorMessage { get; set; }
		internal string LanguagePackErrorMessage { get; set; }
		internal bool IsHelpOutOfDate { get; set; }
		internal LanguageRegistrySettings LanguageRegistrySettings { get; set; }
		/// <summary>
		/// Returns false when the user cancels the language dialog or culture setup throws. The
		/// settings must be stored before SetCurrentCulture runs, because it reads them. An empty
		/// saved name leaves the current UI culture as the request.
		/// </summary>
		internal bool EstablishLocale()
		{
			string cultureName = string.Empty;
			cultureName = CheckCustomLocale(App.Local.OfflineHelpLandID_Key);
			if (string.IsNullOrEmpty(cultureName))
				cultureName = CheckCustomLocale(App.Local.ApplicationLangID_Key);

			LanguageRegistrySettings settings = GetSettings();
			LanguageRegistrySettings = settings;

			return SetCurrentCulture(cultureName);
		}

		/// <summary>
		/// Returns an empty string when the key or the value is absent, which callers treat as no
		/// saved choice.
		/// </summary>
		private string CheckCustomLocale(string key)
		{
			string value = string.Empty;
			RegistryKey regKey = Registry.CurrentUser.OpenSubKey(@"Software\ESRI");
			if (regKey != null)
			{
				object val = regKey.GetValue(key);
				if (val != null)
					value = val.ToString();

				regKey.Close();
			}
			return value;
		}

		/// <summary>
		/// Writes under the offline help key, so the next EstablishLocale finds this value first.
		/// Empty values are skipped and any registry error is swallowed.
		/// </summary>
		internal void WriteCustomLocale(string value)
		{
			try
			{
				if (string.IsNullOrEmpty(value))
					return;
				RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\ESRI", true);
				if (regKey != null)
				{
					regKey.SetValue(App.Local.OfflineHelpLandID_Key, value, RegistryValueKind.String);
					regKey.Close();
				}
			}
			catch { }
		}

		public List<LanguagePackSetting> InstalledHelpLanguages { get { return LanguageRegistrySettings.HelpLanguages; } }

		public string RequestedLanguage { get; set; }
		/// <summary>
		/// RequestedLanguage is set in SetCurrentCulture before the dialog opens, so this text
		/// names the culture that was asked for.
		/// </summary>
		public string LanguageMessage { get { return string.Format(Resources.InstalledLanguage, RequestedLanguage); } }
		public LanguagePackSetting SelectedLanguage { get; set; }

		private bool SetCurrentCulture(string cultureName)
		{
			CultureInfo ci = CultureInfo.CurrentUICulture;
			try
			{
				if (!string.IsNullOrEmpty(cultureName))
				{
					try
					{
						// An unrecognised name is ignored and ci stays the current UI culture.
						ci = new CultureInfo(cultureName);
					}
					catch (ArgumentException) { }
				}

				RequestedLanguage = ci.NativeName;

				bool found = false;
				if (LanguageRegistrySettings != null)
				{
					foreach (LanguagePackSetting lpksetting in LanguageRegistrySettings.HelpLanguages)
					{
						// The first installed help language becomes the default selection unless
						// one was already chosen.
						if (SelectedLanguage == null)
							SelectedLanguage = lpksetting;
						// A pack matches by full or two-letter name, case-insensitively; "de-DE"
						// matches a pack named "de-DE" or "de". A null Name never compares equal.
						if (string.Compare(lpksetting.Name, ci.Name, true) == 0 || string.Compare(lpksetting.Name, ci.TwoLetterISOLanguageName, true) == 0)
						{
							found = true;
							break;
						}
					}
				}
				// The dialog appears only when nothing matched and at least one candidate exists.
				// With no help languages at all, the requested culture is applied as is.
				if (!found && SelectedLanguage != null)
				{
					LanguageSelector window = new LanguageSelector();
					window.DataContext = this;
					bool? dr = window.ShowDialog();
					if (dr.HasValue && dr.Value)
					{
						// An invalid selected name throws here, and the outer catch turns that
						// into false.
						ci = new CultureInfo(SelectedLanguage.Name);
						WriteCustomLocale(SelectedLanguage.Name);
					}
					else
						return false;
				}
				// Overwrite any problem that may have changed the current culture
				if (Thread.CurrentThread.CurrentUICulture.Name != ci.Name)
				{
					// Both cultures are set so that number formatting and resource lookup follow
					// the same language.
					Thread.CurrentThread.CurrentCulture = ci;
					Thread.CurrentThread.CurrentUICulture = ci;
				}
			}
			catch
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// English is always accepted. Any other culture needs a folder under the bin directory
		/// named by its full or two-letter name, such as bin\fr-FR or bin\fr for fr-FR, plus a
		/// matching language pack entry.
		/// </summary>
		private bool AreResourcesAvailable(LanguageRegistrySettings settings, CultureInfo ci)
		{
			if (ci == null)
				return false;

			if (ci.Name == "en-US" || ci.Name == "en")
				return true;

			try
			{
				if (settings == null)
					return false;

				string installDir = settings.InstallDir;
				if (Directory.Exists(Path.Combine(installDir, ci.Name)))
					return VerifyLanguagePack(settings, ci);
				if (Directory.Exists(Path.Combine(installDir, ci.TwoLetterISOLanguageName)))
					return VerifyLanguagePack(settings, ci);
				return false;

			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Per-user registration takes precedence; the machine-wide key is read only when the
		/// per-user one yields nothing.
		/// </summary>
		private LanguageRegistrySettings GetSettings()
		{
			LanguageRegistrySettings settings = InternalGetSettings(true);
			if (settings == null)
				settings = InternalGetSettings(false);
			return settings;
		}

		/// <summary>
		/// Returns null when the product key is missing or has no non-empty InstallDir. Subkeys are
		/// scanned before the key is closed.
		/// </summary>
		private LanguageRegistrySettings InternalGetSettings(bool isCurrentUser = true)
		{
			string installDir = string.Empty;
			string productVersion = string.Empty;
			string helpVersion = string.Empty;
			string langPackVersion = string.Empty;
			string productName = string.Empty;

			string esriProductID = @"Software\ESRI\" + App.Local.ProductID;
			LanguageRegistrySettings settings = null;

			RegistryKey regKey = null;
			if (isCurrentUser)
				regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(esriProductID);
			else
				regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(esriProductID);
			if (regKey != null)
			{
				object val = regKey.GetValue(INSTALLDIR);

				if (val != null)
				{
					installDir = val.ToString();

					val = regKey.GetValue(VERSION);
					if (val != null)
						productVersion = val.ToString();
					val = regKey.GetValue(HELPVERSION);
					if (val != null)
						helpVersion = val.ToString();
					val = regKey.GetValue(LPVERSION);
					if (val != null)
						langPackVersion = val.ToString();
					val = regKey.GetValue("ProductName");
					if (val != null)
						productName = val.ToString();
					settings = new LanguageRegistrySettings();
					FillLanguagePacks(regKey, settings);
				}
				regKey.Close();
				if (string.IsNullOrEmpty(installDir) || settings == null)
					return null;
			}
			else
				return null;

			// InstallDir is stored as the bin folder, which is what AreResourcesAvailable probes
			// for culture folders.
			settings.InstallDir = Path.Combine(installDir, "bin");
			try
			{
				// HelpVersion is preferred. If it is empty or unparsable, the product Version is
				// used instead, and an invalid product Version throws out of this method.
				settings.Version = new Version(helpVersion);
			}
			catch
			{
				settings.Version = new Version(productVersion);
			}
			if (!string.IsNullOrEmpty(langPackVersion))
				settings.LPVersion = new Version(langPackVersion);
			settings.ProductName = productName;

			return settings;
		}

		/// <summary>
		/// Each child with a HelpVersion becomes a help language named by the last segment of its
		/// key path; a child key ending in \fr yields "fr". An unparsable version becomes 0.0.
		/// </summary>
		private void FillNewHelp(RegistryKey regKey, List<LanguagePackSetting> helpLanguages)
		{
			string[] subKeyNames = regKey.GetSubKeyNames();
			foreach (string subKeyName in subKeyNames)
			{
				using RegistryKey subkey = regKey.OpenSubKey(subKeyName);

				if (subkey == null)
					continue;
				// Look for the key that has a help version
				object val = subkey.GetValue(HELPVERSION);
				if (val != null)
				{
					LanguagePackSetting lpksetting = new LanguagePackSetting();
					try
					{
						lpksetting.LPVersion = new Version(val.ToString());
					}
					catch
					{
						lpksetting.LPVersion = new Version();
					}
					try
					{
						string subKeyNoKey = subkey.Name;
						int i = subKeyNoKey.LastIndexOf(@"\", StringComparison.Ordinal);
						if (i > 0)
							subKeyNoKey = subKeyNoKey.Substring(i + 1);
						lpksetting.Name = subKeyNoKey;

					}
					catch
					{
						continue;
					}
					helpLanguages.Add(lpksetting);
				}

			}
		}

		/// <summary>
		/// Each subkey is sorted by its values. One with HelpVersion becomes a help language named
		/// by its Culture value. One with only Culture becomes a UI language pack with an optional
		/// LPVersion. Keys whose names end in "help" are also scanned one level deeper, so one key
		/// can add both itself and its children.
		/// </summary>
		private void FillLanguagePacks(RegistryKey regKey, LanguageRegistrySettings settings)
		{
			settings.Languages = new List<LanguagePackSetting>();
			settings.HelpLanguages = new List<LanguagePackSetting>();
			string[] subKeyNames = regKey.GetSubKeyNames();
			foreach (string subKeyName in subKeyNames)
			{
				using (RegistryKey subkey = regKey.OpenSubKey(subKeyName))
				{
					if (subkey == null)
						continue;
					// Look for the key that has a language, lp version and culture
					if (subkey.Name.ToLower().EndsWith("help"))
						FillNewHelp(subkey, settings.HelpLanguages);

					object val = subkey.GetValue(HELPVERSION);
					if (val != null)
					{
						LanguagePackSetting lpksetting = new LanguagePackSetting();
						try
						{
							lpksetting.LPVersion = new Version(val.ToString());
						}
						catch
						{
							lpksetting.LPVersion = new Version();
						}
						val = subkey.GetValue(CULTURE);
						if (val != null)
							lpksetting.Name = val.ToString();
                        else if(subkey.Name.EndsWith("ArcGIS Pro Help"))
                            lpksetting.Name = "en";

						settings.HelpLanguages.Add(lpksetting);
					}
					else
					{
						val = subkey.GetValue(CULTURE);
						if (val != null)
						{
							LanguagePackSetting lpksetting = new LanguagePackSetting();
							lpksetting.Name = val.ToString();
							val = subkey.GetValue(LPVERSION);
							if (val != null)
							{
								try
								{
									lpksetting.LPVersion = new Version(val.ToString());
								}
								catch
								{
									lpksetting.LPVersion = new Version();
								}
							}
							settings.Languages.Add(lpksetting);
						}
					}

					subkey.Close();
				}
			}
		}

		/// <summary>
		/// The first pack matching by full or two-letter name decides both the result and
		/// IsHelpOutOfDate.
		/// </summary>
		private bool VerifyLanguagePack(LanguageRegistrySettings settings, CultureInfo ci)
		{
			foreach (LanguagePackSetting lpksetting in settings.Languages)
			{
				if (string.Compare(lpksetting.Name, ci.Name, true) == 0 || string.Compare(lpksetting.Name, ci.TwoLetterISOLanguageName, true) == 0)
				{
					// IsHelpOutOfDate is set true when the pack version differs from the product's
					// LPVersion, and false otherwise.
					if (lpksetting.LPVersion != settings.LPVersion)
						IsHelpOutOfDate = true;
					else
						IsHelpOutOfDate = false;
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Only the first matching help language is checked, and its version must equal
		/// settings.Version exactly. Version 3.1 does not equal 3.1.0, because an unset build
		/// number differs from 0.
		/// </summary>
		internal bool VerifyHelpVersion(LanguageRegistrySettings settings, CultureInfo ci)
		{
			foreach (LanguagePackSetting lpksetting in settings.HelpLanguages)
			{
				if (string.Compare(lpksetting.Name, ci.Name, true) == 0 || string.Compare(lpksetting.Name, ci.TwoLetterISOLanguageName, true) == 0)
				{
					if (lpksetting.LPVersion == settings.Version)
						return true;
					return false;
				}
			}
			return false;
		}

	}

	/// <summary>
	/// Filled by InternalGetSettings. Version holds the help version, or the product version as a
	/// fallback. Languages holds UI packs, and HelpLanguages holds help content entries.
	/// </summary>
	internal class LanguageRegistrySettings
	{
		internal string ProductName { get; set; }
		internal string InstallDir { get; set; }
		internal Version Version { get; set; }
		internal Version LPVersion { get; set; }
		internal List<LanguagePackSetting> Languages { get; set; }
		internal List<LanguagePackSetting> HelpLanguages { get; set; }
	}

	internal class LanguagePackSetting
	{
		public string Name { get; set; }
		/// <summary>
		/// English cultures show their native name and zh-CN shows a resource string. Others
		/// combine native and English names. If Name is invalid, Name itself is returned.
		/// </summary>
		public string NativeName
		{
			get
			{
				try
				{
					CultureInfo ci = new CultureInfo(Name);
					if (ci.TwoLetterISOLanguageName == "en")
						return ci.NativeName;
					else if (ci.Name == "zh-CN")
						return ArcGIS.Pro.Help.Properties.Resources.SimplifiedChinese;
					else
						return string.Format(Resources.LanguageMenu, ci.NativeName, ci.EnglishName);
				}
				catch
				{
					return Name;
				}
			}
		}
		/// <summary>
		/// Set to 0.0 when the registry text is not a valid version. It stays null for a UI pack
		/// that has no LPVersion value.
		/// </summary>
		internal Version LPVersion { get; set; }
	}
}
