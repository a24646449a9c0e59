using System;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>Navigation to one feature and to any geometry (a point or line is shown by its extent).</summary>
  public sealed partial class MapView
  {
    /// <summary>Makes the view show the geometry's extent.</summary>
    public Task<bool> ZoomToAsync(Geometry geometry, TimeSpan? duration = null) => Task.FromResult(GoTo(geometry?.Extent, true));

    /// <summary>Makes the view show the feature of the layer.</summary>
    public Task<bool> ZoomToAsync(BasicFeatureLayer layer, long oid, TimeSpan? duration = null) => Task.FromResult(GoToFeatures(layer, new[] { oid }, true));

    /// <summary>Centres the view on the feature of the layer, keeping its scale.</summary>
    public Task<bool> PanToAsync(BasicFeatureLayer layer, long oid, TimeSpan? duration = null) => Task.FromResult(GoToFeatures(layer, new[] { oid }, false));
  }
}
