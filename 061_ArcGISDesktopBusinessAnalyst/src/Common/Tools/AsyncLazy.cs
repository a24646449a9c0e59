using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.Tools
{
  /// <summary>
  /// A value loaded once, on the first await of ValueAsync; Value gives it once loaded (default before,
  /// or when loading failed).
  /// </summary>
  internal class AsyncLazy<T>
  {
    private readonly Lazy<Task<T>> _task;

    public AsyncLazy(Func<Task<T>> load)
    {
      _task = new Lazy<Task<T>>(load);
    }

    public Task<T> ValueAsync => _task.Value;

    public T Value => _task.IsValueCreated && _task.Value.IsCompletedSuccessfully ? _task.Value.Result : default;
  }
}
