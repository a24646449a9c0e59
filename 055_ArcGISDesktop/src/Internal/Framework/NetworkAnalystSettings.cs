using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>
  /// Administration options for Network Analyst
  /// </summary>
  public static class NetworkAnalystSettings
  {
    /// <summary>
    /// Administration setting to represent the network data source path that new analysis layers use by default
    /// </summary>
    public static AdministratorSetting<string> DefaultNewAnalysisNetworkDataSourcePath
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"NetworkAnalyst/DefaultNewAnalysisNetworkDataSourcePath");
      }
    }
  }
}
