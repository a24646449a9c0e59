using System.Threading;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public partial class MapViewInternal
  {
    /// <summary>Waits until the viewer stops drawing (or the wait is cancelled).</summary>
    public async Task WaitForDrawingToStopAsync(CancellationToken cancellationToken)
    {
      while (IsDrawing && !cancellationToken.IsCancellationRequested)
        await Task.Delay(50);
    }
  }
}
