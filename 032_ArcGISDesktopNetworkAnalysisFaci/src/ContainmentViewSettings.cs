using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Mapping;
using ServiceContracts;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  /// <summary>
  /// A map view opened on a container: the container, the utility network layer, and what the
  /// view showed before (extent, scale, display filters) so that it can be put back.
  /// </summary>
  internal class ContainmentViewSettings
  {
    public ContainmentViewSettings(MapViewInternal mapView, string utilityNetworkLayerPath, AssociatedMapFeature container)
    {
      MapURI = mapView.Map.URI;
      UtilityNetworkLayerPath = utilityNetworkLayerPath;
      Container = container;
      OriginalExtent = mapView.Extent;
      OriginalMapScale = mapView.MapScale;
      OverlayGraphicID = -1;
      _containerSet = true;
    }

    private readonly bool _containerSet;

    public string MapURI { get; }
    public string UtilityNetworkLayerPath { get; }
    public AssociatedMapFeature Container { get; }
    public Envelope OriginalExtent { get; }
    public Scale OriginalMapScale { get; }
    public int OverlayGraphicID { get; set; }
    public bool OriginalDisplayFilterEnabled { get; set; }

    /// <summary>True for settings made for a container (the map's URI and the container known).</summary>
    public bool ActiveContainerSet()
    {
      return _containerSet && !string.IsNullOrEmpty(MapURI);
    }
  }
}
