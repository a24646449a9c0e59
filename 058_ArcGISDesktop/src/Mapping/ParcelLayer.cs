using ArcGIS.Core.Data.Topology;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// A layer that references a parcel topology or a set of parcel layers within a parcel fabric.
  /// </summary>
  public sealed partial class ParcelLayer : CompositeLayer , ITopologyLayerContainer
  {
    /// <summary>
    /// Internal constructor: code outside this assembly cannot create instances.
    /// </summary>
    internal ParcelLayer() { }
  }
}
