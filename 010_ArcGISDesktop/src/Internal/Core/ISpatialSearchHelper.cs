/*
 * Supplies the current map extent as an Envelope for spatial search.
 */
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.Core
{
  public interface ISpatialSearchHelper
  {
    Envelope GetMapExtent();
  }
}
