using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public partial class MapViewInternal
  {
    /// <summary>The engine updated an exploratory analysis of the view: published for the views that show the map.</summary>
    public override void OnExploratoryAnalysisUpdated(int id, ExploratoryAnalysisType type)
    {
      base.OnExploratoryAnalysisUpdated(id, type);
      ExploratoryAnalysisUpdatedEvent.Publish(new ExploratoryAnalysisUpdatedEventArgs(MappingModule.GetPublicMapView(this)));
    }
  }
}
