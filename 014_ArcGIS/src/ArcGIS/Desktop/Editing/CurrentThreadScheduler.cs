using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>
  /// Runs each task on the thread that queues it, at once (Task.Start with this scheduler runs the
  /// task before Start returns, up to its first await), so a task made inside a lock and started
  /// after it begins on the caller's thread.
  /// </summary>
  internal sealed class CurrentThreadScheduler : TaskScheduler
  {
    public override int MaximumConcurrencyLevel => 1;

    protected override void QueueTask(Task task)
    {
      TryExecuteTask(task);
    }

    protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
    {
      return TryExecuteTask(task);
    }

    protected override IEnumerable<Task> GetScheduledTasks()
    {
      return Enumerable.Empty<Task>();
    }
  }
}
