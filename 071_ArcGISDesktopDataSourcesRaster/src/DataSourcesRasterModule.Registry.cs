using Microsoft.Win32;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  /// <summary>
  /// The module's raster settings in the current user's registry.
  /// </summary>
  public sealed partial class DataSourcesRasterModule
  {
    /// <summary>
    /// Writes <paramref name="value"/> as the raster registry value <paramref name="name"/>, under the
    /// product's Raster key of the current user (Software\ESRI\&lt;product&gt;\Raster). A bool is written
    /// as 1 or 0.
    /// </summary>
    internal static void SaveToRasterRegistry(string name, object value)
    {
      using (RegistryKey key = Registry.CurrentUser.CreateSubKey($@"Software\ESRI\{ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID}\Raster"))
      {
        if (value is bool flag)
          value = flag ? 1 : 0;
        key.SetValue(name, value);
      }
    }
  }
}
