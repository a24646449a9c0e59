using System.Configuration;

namespace ArcGIS.Desktop.Aviation
{
  /// <summary>The part's user settings: the text symbol of an obstacle's information label.</summary>
  internal sealed partial class Settings : ApplicationSettingsBase
  {
    public static Settings Default { get; } = (Settings)Synchronized(new Settings());

    /// <summary>The XML of the symbol reference that an obstacle's information label is drawn with; blank when none is saved.</summary>
    [UserScopedSetting, DefaultSettingValue("")]
    public string ObstacleInfoTextSymbol
    {
      get => (string)this[nameof(ObstacleInfoTextSymbol)];
      set => this[nameof(ObstacleInfoTextSymbol)] = value;
    }
  }
}
