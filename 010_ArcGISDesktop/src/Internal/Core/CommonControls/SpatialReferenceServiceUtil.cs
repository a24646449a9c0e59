using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// The one place the coordinate system controls find the engine's spatial reference service.
  /// In ArcGIS.Desktop.Internal.Core, where the geoprocessing coordinate system control names it.
  /// </summary>
  public sealed class SpatialReferenceServiceUtil
  {
    private static readonly SpatialReferenceServiceUtil _instance = new SpatialReferenceServiceUtil();
    private ISpatialReferenceService _spatialReferenceService;

    private SpatialReferenceServiceUtil() { }

    public static SpatialReferenceServiceUtil Instance => _instance;

    /// <summary>The service, once it is registered; the look-up is kept after it succeeds.</summary>
    public ISpatialReferenceService SpatialReferenceService =>
      _spatialReferenceService ??= ServiceManager.Find<ISpatialReferenceService>();
  }
}
