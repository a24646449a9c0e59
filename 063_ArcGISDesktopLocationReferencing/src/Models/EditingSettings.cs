using System.Configuration;

namespace ArcGIS.Desktop.LocationReferencing.Models
{
  /// <summary>
  /// The location referencing editing options as the user saved them: which help documents the tools open
  /// (APR or RH) and the largest map scale at which the measure tool shows measures at the cursor.
  /// </summary>
  internal class EditingSettings
  {
    public DocumentationPreferenceModeEnum DocumentationPreferenceMode { get; } = Settings.Default.DocumentationPreferenceMode;

    public int MeasureDisplayScale { get; } = Settings.Default.MeasureDisplayScale;

    /// <summary>No file gives other defaults than the types' own.</summary>
    private sealed class Settings : ApplicationSettingsBase
    {
      public static Settings Default { get; } = (Settings)Synchronized(new Settings());

      [UserScopedSetting, DefaultSettingValue("APR")]
      public DocumentationPreferenceModeEnum DocumentationPreferenceMode { get => (DocumentationPreferenceModeEnum)this[nameof(DocumentationPreferenceMode)]; set => this[nameof(DocumentationPreferenceMode)] = value; }

      [UserScopedSetting, DefaultSettingValue("0")]
      public int MeasureDisplayScale { get => (int)this[nameof(MeasureDisplayScale)]; set => this[nameof(MeasureDisplayScale)] = value; }
    }
  }
}
