using System;
using System.Globalization;
using System.IO;
using System.Linq;
using ArcGIS.Desktop.Internal.Core.Properties;
using Microsoft.Win32;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Internal.Core.Language
{
  /// <summary>
  /// The user's choice of language for the program and for the online help, kept in the user's
  /// registry key that the start (002's Host) and the help program (054) read, and the language
  /// packs installed beside the program (one folder a culture, named by the culture).
  /// </summary>
  internal static class LanguageModel
  {
    private const string LanguageKey = @"Software\ESRI";
    private const string UICultureValue = "ELRAVO_UILANGID";
    private const string OnlineHelpCultureValue = "ELRAVO_ONLINEHELPLANGID";

    /// <summary>The language of the system, used when the user chose none.</summary>
    internal static CultureInfo DefaultCulture => CultureInfo.InstalledUICulture;

    internal static bool HasUIKey => ReadValue(UICultureValue) != null;

    internal static bool HasOnlineKey => ReadValue(OnlineHelpCultureValue) != null;

    /// <summary>The program's folder, where the language packs' folders are.</summary>
    internal static string GetInstallDir() => AppContext.BaseDirectory;

    internal static bool DoesCultureExist(string name) =>
      !string.IsNullOrEmpty(name) &&
      CultureInfo.GetCultures(CultureTypes.AllCultures).Any(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));

    /// <summary>The user's language, else the system's.</summary>
    internal static CultureInfo GetUICulture() => ToCulture(ReadValue(UICultureValue)) ?? DefaultCulture;

    /// <summary>The language of the online help: the user's choice, else the program's language.</summary>
    internal static CultureInfo GetOnlineHelpCulture() => ToCulture(ReadValue(OnlineHelpCultureValue)) ?? GetUICulture();

    internal static void WriteUICulture(string name) => WriteValue(UICultureValue, name);

    internal static void WriteOnlineHelpCulture(string name) => WriteValue(OnlineHelpCultureValue, name);

    /// <summary>Forgets the user's language, so the system's applies.</summary>
    internal static void RemoveCurrentLocale(string name) => RemoveValue(UICultureValue);

    internal static void RemoveOnlineLocale() => RemoveValue(OnlineHelpCultureValue);

    /// <summary>
    /// English is built in; another language needs its pack: a folder beside the program named
    /// by the culture or by its language.
    /// </summary>
    internal static bool AreResourcesAvailable(CultureInfo culture)
    {
      if (culture == null || culture.TwoLetterISOLanguageName == "en" || culture.Equals(CultureInfo.InvariantCulture))
        return true;
      string dir = GetInstallDir();
      return Directory.Exists(Path.Combine(dir, culture.Name)) ||
             Directory.Exists(Path.Combine(dir, culture.TwoLetterISOLanguageName));
    }

    /// <summary>
    /// Tells the user when the chosen language has no pack installed (the program then runs in
    /// English).
    /// </summary>
    internal static void CheckForLanguagePackError()
    {
      if (HasUIKey && !AreResourcesAvailable(ToCulture(ReadValue(UICultureValue))))
        MessageBox.Show(Resources.LangPackError);
    }

    private static CultureInfo ToCulture(string name)
    {
      if (string.IsNullOrEmpty(name) || !DoesCultureExist(name))
        return null;
      return new CultureInfo(name);
    }

    private static string ReadValue(string name)
    {
      using (RegistryKey key = Registry.CurrentUser.OpenSubKey(LanguageKey))
        return key?.GetValue(name) as string;
    }

    private static void WriteValue(string name, string value)
    {
      using (RegistryKey key = Registry.CurrentUser.CreateSubKey(LanguageKey))
        key.SetValue(name, value);
    }

    private static void RemoveValue(string name)
    {
      using (RegistryKey key = Registry.CurrentUser.OpenSubKey(LanguageKey, true))
        key?.DeleteValue(name, false);
    }
  }
}
