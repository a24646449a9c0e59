/*
 * Runs its work after a delay, 100 milliseconds by default, or as an awaitable task.
 */
using System.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.Tools.ResetWorkers
{
  public interface IResetWorker
  {
    void RunWithDelay(int millisecondsDelay = 100);
    Task RunAsync();
  }
}
