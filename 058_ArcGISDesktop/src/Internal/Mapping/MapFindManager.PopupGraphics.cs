using System;
using System.Diagnostics;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The find manager's popup graphics: the temporary markers and lines the engine's find service
  /// draws in a view for a find popup. A graphic the engine fails to draw gets the id -1 (not on the
  /// map) and its failure goes to the trace.
  /// </summary>
  internal static partial class MapFindManager
  {
    private static IMapFindService Service => ServiceManager.Find<IMapFindService>();

    internal static Task<int> CreatePopupGraphicAsync(int projectID, int viewerID, string mapPath, double x, double y, bool isResult) =>
      QueuedTask.Run(() => Try(() => Service.CreatePopupGraphic(projectID, viewerID, mapPath, x, y, isResult), MapFindRes.CreatePopupGraphicError));

    internal static Task<int> CreatePopupLineGraphicAsync(int projectID, int viewerID, string mapPath, double searchX, double searchY, double resultX, double resultY) =>
      QueuedTask.Run(() => Try(() => Service.CreatePopupLineGraphic(projectID, viewerID, mapPath, searchX, searchY, resultX, resultY), MapFindRes.CreatePopupLineGraphicError));

    internal static Task RemovePopupGraphicAsync(int projectID, int viewerID, string mapPath, int graphicID) =>
      QueuedTask.Run(() => Try(() => { Service.RemovePopupGraphic(projectID, viewerID, mapPath, graphicID); return graphicID; }, MapFindRes.RemovePopupGraphicError));

    private static int Try(Func<int> call, string error)
    {
      try
      {
        return call();
      }
      catch (Exception ex)
      {
        Trace.WriteLine(error + ": " + ex.Message);
        return -1;
      }
    }
  }
}
