using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages
{
  /// <summary>
  /// The domain, resolution and tolerance section of a catalog page (a parcel dataset's, a data
  /// sources file's geolocation): one row for each value of its property set (separation, rank and
  /// domain tolerances, the adjustment, label and representation resolutions ...).
  /// </summary>
  internal class DomainResolutionToleranceViewModel : PropertiesViewModel
  {
    public void Initialize(INativePropertySet properties)
    {
      LoadDisplayProperties(properties);
    }
  }
}
