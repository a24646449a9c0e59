using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>The map view of a map page of a presentation: a view of its own in the presentation's view.</summary>
  public partial class PresentationSubView : MapViewInternal
  {
    public PresentationSubView(int projectID, Map map, CIMMapView cimMapView, int parentViewID)
      : base(projectID, map, cimMapView, false)
    {
      ParentViewID = parentViewID;
    }

    /// <summary>The id of the presentation's viewer.</summary>
    public int ParentViewID { get; }
  }
}
