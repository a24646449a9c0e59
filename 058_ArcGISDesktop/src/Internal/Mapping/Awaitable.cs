using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// A named set of queued tasks that a caller can wait on together (the editing's sketch events and the task
  /// designer's view models queue their background work in one). With ignoreExceptions set, a queued task's
  /// failure does not fail the wait.
  /// </summary>
  public sealed class Awaitable
  {
    private readonly object _lock = new object();
    private readonly List<Task> _tasks = new List<Task>();
    private readonly bool _ignoreExceptions;

    public Awaitable(string name, bool ignoreExceptions)
    {
      Name = name;
      _ignoreExceptions = ignoreExceptions;
    }

    public string Name { get; }

    /// <summary>Adds the task to the set; tasks that have finished well leave it.</summary>
    public void Queue(Task t)
    {
      lock (_lock)
      {
        _tasks.RemoveAll(task => task.Status == TaskStatus.RanToCompletion || (_ignoreExceptions && task.IsCompleted));
        _tasks.Add(t);
      }
    }

    /// <summary>Completes when every task queued so far has finished.</summary>
    public async Task Await()
    {
      Task[] pending;
      lock (_lock)
        pending = _tasks.ToArray();
      try
      {
        await Task.WhenAll(pending);
      }
      catch when (_ignoreExceptions)
      {
      }
    }
  }
}
