// Stand-in: the native engine's interactive contour service, which is not part of this build. In the program it
// draws the contour through the clicked point of the surface layer into the viewer's graphics; here the request
// completes and draws nothing.
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Analyst3D
{
  internal static class InteractiveContourCreateClient
  {
    public static Task CreateContourAsync(int projectID, int viewerID, string mapURI, string layerURI, double x, double y, double z)
      => Task.CompletedTask;
  }
}
