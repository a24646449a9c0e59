using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  internal static partial class DataSourcesRasterUtils
  {
    /// <summary>
    /// The data context of a configured plug-in (a custom control is its own view model), as T; null
    /// when the plug-in is not loaded or is no T.
    /// </summary>
    internal static T GetPluginDataContext<T>(string plugInID) where T : class =>
      FrameworkApplication.GetPlugInWrapper(plugInID, true) as T;
  }
}
