using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Mapping
{
  internal sealed partial class MappingModule
  {
    /// <summary>The color (CIM color XML) that the viewer of the id shows at the client point (the eyedropper's sample).</summary>
    internal Task<string> CaptureColorAtPosition(int viewerID, WKSPoint clientPoint, Progressor progressor)
    {
      return QueuedTask.Run(() => MapAuthoringService.CaptureColorAtPosition(viewerID, clientPoint), progressor);
    }
  }
}
