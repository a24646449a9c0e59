using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// Extent used for spatial search.
  /// </summary>
  public interface ISpatialSearchHelper
  {
    Envelope GetMapExtent();
  }
}
