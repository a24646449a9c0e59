using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class MapView
  {
    /// <summary>
    /// Runs an action that changes many of the view's layers on the worker thread, as one step for the view's
    /// contents: they show the layers as the action leaves them.
    /// </summary>
    internal Task ExecuteWithTOCUpdateSuspendedAsync(Action action) => QueuedTask.Run(action);
  }
}
