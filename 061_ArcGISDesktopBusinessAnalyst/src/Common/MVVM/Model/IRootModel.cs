/*
 * Runs an action or a value-returning function, each as a Task.
 */
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.Model
{
  internal interface IRootModel
  {
    Task QueuedTaskRun(Action action);
    Task<T> QueuedTaskRun<T>(Func<T> func);
  }
}
