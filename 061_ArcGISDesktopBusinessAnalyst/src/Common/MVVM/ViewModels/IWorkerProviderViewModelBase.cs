/*
 * Adds to IViewModel the same two Task-running overloads that IRootModel declares.
 */
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels
{
  internal interface IWorkerProviderViewModelBase : IViewModel
  {
    Task QueuedTaskRun(Action action);
    Task<T> QueuedTaskRun<T>(Func<T> func);
  }
}
