using System.Globalization;
using UserSettings = ArcGIS.Desktop.Framework.Properties.Settings;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>
  /// The application's properties that the parts read (FrameworkApplication.ApplicationProperties):
  /// the user's choices for announcements, spell checking and flashing. The administrator may set
  /// and lock a choice (a setting of the framework's assembly in the administrator's settings);
  /// a locked choice keeps the administrator's value and the user's changes are not taken.
  /// </summary>
  public sealed class ApplicationProperties
  {
    private const string AssemblyName = "ArcGIS.Desktop.Framework";

    /// <summary>Announcements are looked for when the application starts.</summary>
    public bool IsAnnoucementsEnabled
    {
      get => Read(nameof(UserSettings.IsAnnoucementsEnabled), UserSettings.Default.IsAnnoucementsEnabled);
      set { if (!IsAnnouncementsLocked) UserSettings.Default.IsAnnoucementsEnabled = value; }
    }

    /// <summary>New announcements show as toasts.</summary>
    public bool IsAnnoucementToastsEnabled
    {
      get => Read(nameof(UserSettings.IsAnnoucementToastsEnabled), UserSettings.Default.IsAnnoucementToastsEnabled);
      set { if (!IsAnnouncementToastsLocked) UserSettings.Default.IsAnnoucementToastsEnabled = value; }
    }

    /// <summary>True when the administrator locked the announcements choice.</summary>
    public bool IsAnnouncementsLocked => IsLocked(nameof(UserSettings.IsAnnoucementsEnabled));

    /// <summary>True when the administrator locked the announcement toasts choice.</summary>
    public bool IsAnnouncementToastsLocked => IsLocked(nameof(UserSettings.IsAnnoucementToastsEnabled));

    /// <summary>Text is checked for spelling.</summary>
    public bool IsSpellCheckingEnabled => Read(nameof(UserSettings.IsSpellCheckingEnabled), UserSettings.Default.IsSpellCheckingEnabled);

    /// <summary>The language of the spelling dictionary the user chose; null for the application's language.</summary>
    public CultureInfo DictionaryCulture
    {
      get
      {
        string name = UserSettings.Default.SpellingDictionaryCulture;
        return string.IsNullOrEmpty(name) ? null : CultureInfo.GetCultureInfo(name);
      }
      set => UserSettings.Default.SpellingDictionaryCulture = value?.Name ?? string.Empty;
    }

    /// <summary>The dictionary language chosen on the options page before it is committed; null when none is pending.</summary>
    public CultureInfo DictionaryCultureTemp { get; set; }

    /// <summary>Features are not flashed when pointed at.</summary>
    public bool FlashEffectsDisabled => FrameworkApplication.DisableFlashEffect;

    private static bool IsLocked(string settingName) =>
      !FrameworkApplication.AdministratorSettings.CanUpdateSetting(AssemblyName, settingName);

    private static bool Read(string settingName, bool userValue)
    {
      var adminSetting = FrameworkApplication.AdministratorSettings.GetAdminSetting(AssemblyName, settingName, typeof(bool));
      return adminSetting != null && adminSetting.IsLocked ? (bool)adminSetting.Value : userValue;
    }
  }
}
