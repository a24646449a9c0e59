using System.Threading.Tasks;
using ArcGIS.Desktop.Analyst3D;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Analyst3D.ServiceContracts;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Analyst3D.LineOfSight
{
  /// <summary>
  /// The module's way to the line of sight service for the graph: calls run on QueuedTask in the current
  /// project and the active view.
  /// </summary>
  internal class LineOfSightService
  {
    private ILineOfSightService _service;

    private ILineOfSightService Service => _service ??= ServiceManager.Find<ILineOfSightService>();

    /// <summary>
    /// Places the chart point line overlay in the map at the given share of the horizontal distance, or
    /// removes it where it stands; returns the service's result.
    /// </summary>
    internal Task<int> AddAndRemoveChartPointLineOverlay(string activeMapPath, double horizDistRatio)
    {
      int viewerID = Analyst3DModule.MappingInternal.ActiveMapView.ViewerID;
      return QueuedTask.Run(() => Service.AddAndRemoveChartPointLineOverlay(Project.Current.GetID(), activeMapPath, viewerID, horizDistRatio));
    }
  }
}
