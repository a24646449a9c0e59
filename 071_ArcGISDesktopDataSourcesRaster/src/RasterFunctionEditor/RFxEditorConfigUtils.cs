namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
  /// <summary>Where the application is installed (its Resources folder holds the chart pages).</summary>
  internal static class RFxEditorConfigUtils
  {
    internal static string InstallPath => ArcGIS.Desktop.Internal.Framework.FrameworkApplication.InstallPath;
  }
}
