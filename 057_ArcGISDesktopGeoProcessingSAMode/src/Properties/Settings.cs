using System.Configuration;

namespace ArcGIS.Desktop.GeoProcessing.SAModels.Properties
{
  /// <summary>The suitability modeler's user settings: whether the suitability map is calculated again as soon as a parameter changes (the ribbon's check box flips it).</summary>
  internal sealed class Settings : ApplicationSettingsBase
  {
    public static Settings Default { get; } = (Settings)Synchronized(new Settings());

    [UserScopedSetting, DefaultSettingValue("True")]
    public bool AutoCalculate
    {
      get => (bool)this[nameof(AutoCalculate)];
      set => this[nameof(AutoCalculate)] = value;
    }
  }
}
