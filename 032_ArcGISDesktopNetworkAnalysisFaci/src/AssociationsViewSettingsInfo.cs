using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  /// <summary>
  /// The associations view of one map view: what it draws (Settings), the extent and layer it was
  /// drawn for, the overlay graphics that show it (-1 where none) and the graphics' definitions,
  /// kept so a kind can be shown again without asking the service.
  /// </summary>
  internal class AssociationsViewSettingsInfo
  {
    public AssociationsViewSettingsInfo()
    {
      Settings = new ServiceContracts.ViewAssociationsSettings()
      {
        includeConnectivity = true,
        includeAttachments = true,
        includeContainment = true,
        includeViewExtent = false,
        maxCount = 250
      };
      Reset();
    }

    public AssociationsViewSettingsInfo(MapViewInternal mapView) : this()
    {
      MapView = mapView;
    }

    public AssociationsViewSettingsInfo(MapViewInternal mapView, string utilityNetworkLayerPath, ArcGIS.Core.Internal.CIM.EnvelopeN viewExtent) : this(mapView)
    {
      UtilityNetworkLayerPath = utilityNetworkLayerPath;
      ViewExtent = viewExtent;
    }

    public MapViewInternal MapView { get; }
    public string UtilityNetworkLayerPath { get; set; }
    public ArcGIS.Core.Internal.CIM.EnvelopeN ViewExtent { get; set; }
    public ServiceContracts.ViewAssociationsSettings Settings { get; set; }

    public int ConnectivityOverlayGraphicID { get; set; }
    public int ContainmentOverlayGraphicID { get; set; }
    public int AttachmentsOverlayGraphicID { get; set; }
    public int ViewExtentOverlayGraphicID { get; set; }

    public string ConnectivityGraphic { get; set; }
    public string ContainmentGraphic { get; set; }
    public string AttachmentGraphic { get; set; }
    public string BoundingBoxGraphic { get; set; }

    /// <summary>The view is in associations mode while any of its association graphics is drawn.</summary>
    public bool InViewMode()
    {
      return ConnectivityOverlayGraphicID > -1 || ContainmentOverlayGraphicID > -1
        || AttachmentsOverlayGraphicID > -1 || ViewExtentOverlayGraphicID > -1;
    }

    /// <summary>Forgets the drawn graphics; the settings, layer and extent stay.</summary>
    public void Reset()
    {
      ConnectivityOverlayGraphicID = ContainmentOverlayGraphicID = AttachmentsOverlayGraphicID = ViewExtentOverlayGraphicID = -1;
      ConnectivityGraphic = ContainmentGraphic = AttachmentGraphic = BoundingBoxGraphic = null;
    }
  }
}
