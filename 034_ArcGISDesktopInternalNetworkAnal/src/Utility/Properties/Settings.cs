using System.Configuration;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Properties
{
  /// <summary>The transportation analysis' user settings: the network data source that new analysis layers use by default and the location explore tool's symbols (the backstage options page sets them).</summary>
  internal sealed class Settings : ApplicationSettingsBase
  {
    public static Settings Default { get; } = (Settings)Synchronized(new Settings());

    [UserScopedSetting, DefaultSettingValue("")]
    public string DefaultNewAnalysisNetworkDataSourcePath
    {
      get => (string)this[nameof(DefaultNewAnalysisNetworkDataSourcePath)];
      set => this[nameof(DefaultNewAnalysisNetworkDataSourcePath)] = value;
    }

    /// <summary>The location explore symbols that the backstage options changed, one "GraphicType=symbol reference XML" a line; the types not named keep their default symbols.</summary>
    [UserScopedSetting, DefaultSettingValue("")]
    public System.Collections.Specialized.StringCollection LocationSymbols
    {
      get => (System.Collections.Specialized.StringCollection)this[nameof(LocationSymbols)];
      set => this[nameof(LocationSymbols)] = value;
    }
  }
}
