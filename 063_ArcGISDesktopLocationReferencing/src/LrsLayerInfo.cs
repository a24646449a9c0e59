using ArcGIS.Desktop.Internal.LocationReferencing;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// One layer or table of the active map that takes part in an LRS, as the extension caches it:
  /// the map layer's id, the feature class behind it and, for a network layer, its network.
  /// </summary>
  internal class LrsLayerInfo
  {
    internal int LayerId { get; set; }
    internal string FeatureClassName { get; set; }
    internal Network Network { get; set; }
    /// <summary>The LRS the layer belongs to; null for a layer of no LRS.</summary>
    internal LrsModel Lrs { get; set; }
    internal LrsEntityType LrsEntityType { get; set; } = LrsEntityType.none;
    internal bool AllowEditing { get; set; }
    internal LrsConnectionType LrsConnectionType { get; set; }
  }
}
