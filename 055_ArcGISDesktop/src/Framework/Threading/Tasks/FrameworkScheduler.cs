using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Framework.Threading.Tasks
{
  /// <summary>
  /// A task scheduler that runs its tasks one at a time, in the order they were queued, on a
  /// thread of its own. The framework's task queue (<see cref="QueuedTask"/>) runs on one; in
  /// test mode, when there is no application dispatcher, the UI work runs on another.
  /// </summary>
  public sealed class FrameworkScheduler : TaskScheduler, IDisposable
  {
    private readonly BlockingCollection<Task> _tasks = new BlockingCollection<Task>();
    private readonly Thread _thread;
    private int _running;

    private static bool _testMode;
    private static FrameworkScheduler _testUIScheduler;
    private static readonly object _lock = new object();

    internal FrameworkScheduler(string name)
    {
      _thread = new Thread(Loop) { IsBackground = true, Name = name };
      if (OperatingSystem.IsWindows())
        _thread.SetApartmentState(ApartmentState.STA);
      _thread.Start();
    }

    /// <summary>Switches the framework to test mode: UI work runs on a scheduler of its own.</summary>
    public static void SetTestMode(bool testMode)
    {
      _testMode = testMode;
    }

    internal static bool IsTestMode => _testMode;

    /// <summary>The scheduler that stands for the UI thread in test mode.</summary>
    internal static FrameworkScheduler TestUIScheduler
    {
      get
      {
        lock (_lock)
        {
          if (_testUIScheduler == null)
            _testUIScheduler = new FrameworkScheduler("Framework UI (test)");
          return _testUIScheduler;
        }
      }
    }

    /// <summary>The scheduler's own thread.</summary>
    internal Thread Thread => _thread;

    /// <summary>True while a task runs or waits to run.</summary>
    internal bool IsBusy => Volatile.Read(ref _running) > 0 || _tasks.Count > 0;

    public override int MaximumConcurrencyLevel => 1;

    private void Loop()
    {
      foreach (Task task in _tasks.GetConsumingEnumerable())
      {
        Interlocked.Increment(ref _running);
        try
        {
          TryExecuteTask(task);
        }
        finally
        {
          Interlocked.Decrement(ref _running);
        }
      }
    }

    protected override void QueueTask(Task task)
    {
      _tasks.Add(task);
    }

    protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
    {
      // Only the scheduler's own thread runs its tasks, so order is kept.
      if (Thread.CurrentThread != _thread)
        return false;
      return TryExecuteTask(task);
    }

    protected override IEnumerable<Task> GetScheduledTasks()
    {
      return _tasks.ToArray();
    }

    public void Dispose()
    {
      _tasks.CompleteAdding();
    }
  }
}
