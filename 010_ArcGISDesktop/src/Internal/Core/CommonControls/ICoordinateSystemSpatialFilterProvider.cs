using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  /// <summary>
  /// Supplies a coordinate system picker with a spatial filter: the extent that limits the coordinate systems it lists
  /// (the mapping part's provider lets the user pick it on the map the picker serves).
  /// </summary>
  public interface ICoordinateSystemSpatialFilterProvider
  {
    /// <summary>Whether a spatial filter can be set (a map is there to pick it on).</summary>
    bool CanSetSpatialFilter();

    /// <summary>The extent picked as the filter, or null when none was accepted.</summary>
    Task<ArcGIS.Core.Internal.CIM.EnvelopeN> GetSpatialFilter();
  }
}
