using ArcGIS.Desktop.DataSourcesRaster.StereoMapping;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  public sealed partial class DataSourcesRasterModule
  {
    internal static StereoMapper StereoMapper => StereoMapper.Instance;

    /// <summary>Whether the Image Analyst extension's licence is checked out (the stereo controls need it).</summary>
    internal static bool HasImageAnalystLicense => LicensingUtilities.HasImageAnalystExtensionLicense(false);
  }
}
