using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The view of a presentation: a map view over the presentation's page graphics map whose native
  /// viewer is the presentation viewer (media, transitions, the page zoom); the map pages' views are
  /// its sub views.
  /// </summary>
  public partial class PresentationViewInternal : MapViewInternal
  {
    public PresentationViewInternal(int projectID, Map map, CIMMapView cimMapView)
      : base(projectID, map, cimMapView, false)
    {
    }

    /// <summary>The native viewer's presentation side; null until the viewer is made.</summary>
    public IPresentationViewer PresentationViewer => _viewer as IPresentationViewer;
  }
}
