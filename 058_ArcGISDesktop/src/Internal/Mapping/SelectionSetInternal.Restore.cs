using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public partial class SelectionSetInternal
  {
    /// <summary>
    /// Makes the set the selection of its map on the worker thread (the task assistant restores a
    /// selection so). The flags ask the view to zoom to and flash the selection; its one caller
    /// passes false for both, and nothing here does either.
    /// </summary>
    public Task Set(bool zoomTo, bool flash) => QueuedTask.Run(() => Set());
  }
}
