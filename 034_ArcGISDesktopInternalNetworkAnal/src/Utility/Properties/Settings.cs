using System.Configuration;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Properties
{
  /// <summary>The transportation analysis' user settings: the network data source that new analysis layers use by default (the backstage options page sets it).</summary>
  internal sealed class Settings : ApplicationSettingsBase
  {
    public static Settings Default { get; } = (Settings)Synchronized(new Settings());

    [UserScopedSetting, DefaultSettingValue("")]
    public string DefaultNewAnalysisNetworkDataSourcePath
    {
      get => (string)this[nameof(DefaultNewAnalysisNetworkDataSourcePath)];
      set => this[nameof(DefaultNewAnalysisNetworkDataSourcePath)] = value;
    }
  }
}
