using System.Threading.Tasks;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class MapView
  {
    /// <summary>Draws the view again (clearCache: its display cache dropped first).</summary>
    public Task RedrawAsync(bool clearCache) => MapViewInternal?.RedrawAsync(clearCache) ?? Task.CompletedTask;
  }
}
