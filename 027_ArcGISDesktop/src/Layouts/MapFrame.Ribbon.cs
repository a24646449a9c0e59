using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Layouts
{
  public partial class MapFrame
  {
    /// <summary>What the frame's view keeps from changing, and how it follows the map views (position, selection).</summary>
    internal ViewLocking ViewLocking => MapViewInternals?.FirstOrDefault()?.Locking ?? ViewLocking.LockNone;

    /// <summary>Zooms the frame's view to the extent the map view shows.</summary>
    internal void ZoomToMapView(MapViewInternal mapView)
    {
      var extent = mapView?.Extent;
      if (extent != null)
        MapViewInternals?.FirstOrDefault()?.ZoomTo(extent);
    }

    /// <summary>The extent indicators of the map frames selected in the active layout view.</summary>
    private static (Layout layout, MapFrame[] frames) SelectedIndicatorFrames()
    {
      Layout layout = LayoutsModule.ActiveLayoutView?.Layout;
      var frames = layout?.SelectedElements?.OfType<MapFrame>().Where(f => f.CIMMapFrame?.ExtentIndicators?.Length > 0).ToArray();
      return (layout, frames ?? new MapFrame[0]);
    }

    /// <summary>
    /// Whether the extent indicators of the selected map frames show a leader: null where none is
    /// selected or they differ.
    /// </summary>
    internal static bool? GetShowLeader()
    {
      var indicators = SelectedIndicatorFrames().frames.SelectMany(f => f.CIMMapFrame.ExtentIndicators).Where(i => i != null).ToArray();
      if (indicators.Length == 0)
        return null;
      bool first = indicators[0].LeaderType != LeaderType.None;
      return indicators.All(i => (i.LeaderType != LeaderType.None) == first) ? first : (bool?)null;
    }

    /// <summary>
    /// Gives the extent indicators of the selected map frames a leader (to the nearest point where
    /// they have none) or takes theirs away, as one update of the layout.
    /// </summary>
    internal static Task ApplyShowLeaderAsync(bool showLeader)
    {
      var (layout, frames) = SelectedIndicatorFrames();
      if (layout == null || frames.Length == 0)
        return Task.CompletedTask;
      return QueuedTask.Run(() =>
      {
        var definitions = frames.Select(f => f.CIMMapFrame.Clone()).ToArray();
        foreach (var indicator in definitions.SelectMany(d => d.ExtentIndicators).Where(i => i != null))
        {
          if (!showLeader)
            indicator.LeaderType = LeaderType.None;
          else if (indicator.LeaderType == LeaderType.None)
            indicator.LeaderType = LeaderType.LineToNearestPoint;
        }
        var operation = new UpdateElementsOperation(layout, frames.Select(f => f.Name).ToArray(), definitions);
        (layout as IElementContainerInternal).OperationManager.Do(operation);
      });
    }
  }
}
