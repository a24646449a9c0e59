using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Analyst3D
{
  /// <summary>
  /// The contour request of the interactive contour tool: the engine's 3D analyst service draws the contour through the
  /// clicked point of the surface layer into the viewer's graphics.
  /// </summary>
  internal static class InteractiveContourCreateClient
  {
    public static Task CreateContourAsync(int projectID, int viewerID, string mapURI, string layerURI, double x, double y, double z)
      => QueuedTask.Run(() => ServiceManager.Find<global::ServiceContracts.IAnalyst3DService>().CreateContour(projectID, viewerID, mapURI, layerURI, x, y, z, out int _));
  }
}
