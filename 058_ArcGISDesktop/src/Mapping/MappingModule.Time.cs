using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>The module's time jobs (times moved between time references) and the clearing of a layer's feature cache.</summary>
  internal sealed partial class MappingModule
  {
    /// <summary>The time instant read on the clock of the time reference (a new instant in that reference).</summary>
    internal static Task<TimeInstant> ProjectTimeInstant(TimeInstant timeInstant, TimeReference timeReference)
    {
      return Task.FromResult(TimeZoneProjectionHelper.ProjectTimeValueToTimeReference(timeInstant, timeReference) as TimeInstant);
    }

    /// <summary>Clears the feature cache of the layer with the id, in the map of an open map view that holds it.</summary>
    internal void ClearFeatureCache(int layerID)
    {
      foreach (var mapView in FrameworkApplication.Panes?.OfType<IMapPane>().Select(pane => pane.MapView?.MapViewInternal).Where(view => view?.Map != null) ?? Enumerable.Empty<MapViewInternal>())
      {
        var layer = mapView.Map.GetLayersAsFlattenedListEx(true, true).FirstOrDefault(member => member != null && ((IInternalMapMember)member).ID == layerID);
        if (layer == null)
          continue;
        MapAuthoringService.ClearFeatureCache(mapView.ProjectID, new[] { layer.URI });
        return;
      }
    }
  }
}
