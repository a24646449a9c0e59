using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.Model
{
  /// <summary>
  /// A model whose work runs on the host's queued worker thread.
  /// </summary>
  internal abstract class RootModelBase : IRootModel
  {
    Task IRootModel.QueuedTaskRun(Action action)
    {
      return QueuedTask.Run(action);
    }

    Task<T> IRootModel.QueuedTaskRun<T>(Func<T> func)
    {
      return QueuedTask.Run(func);
    }
  }
}
