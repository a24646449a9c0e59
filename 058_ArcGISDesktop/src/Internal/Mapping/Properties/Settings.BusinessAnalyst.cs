using System.Configuration;

namespace ArcGIS.Desktop.Internal.Mapping.Properties
{
  /// <summary>The analyst's infographic web app options, kept as the JSON text that the analyst writes.</summary>
  internal sealed partial class Settings
  {
    [UserScopedSetting, DefaultSettingValue("")]
    public string InfographicWebAppOptions
    {
      get => (string)this[nameof(InfographicWebAppOptions)];
      set => this[nameof(InfographicWebAppOptions)] = value;
    }
  }
}
