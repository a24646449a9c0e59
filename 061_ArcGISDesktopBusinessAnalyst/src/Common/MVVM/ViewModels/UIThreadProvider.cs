/*
 * Runs an action on the UI thread, with a void and an awaitable variant.
 */
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels
{
  public interface UIThreadProvider
  {
    void RunInUiThread(Action action);
    Task RunInUiThreadAsync(Action action);
  }
}
