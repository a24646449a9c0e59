using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public partial interface IInternalMappingModule
  {
    /// <summary>
    /// The drawing metrics of the view's last draw (the sharing part's performance pane), or null when the engine
    /// has none. Runs on the queued task; a cancelable progressor's cancellation ends it.
    /// </summary>
    IDrawingMetricsInterop QueryDrawingMetrics(int viewerID, Progressor progressor);
  }
}
