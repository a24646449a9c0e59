/*
 * Runs queued actions one at a time on a single background STA worker thread. QueueAction adds
 * work up to a cap kept in _requestCount, Run takes and invokes each action, and the worker sets
 * an idle signal once the count falls to zero after an action finishes. Clear discards pending
 * actions and kills processes with a fixed name, and Dispose stops the loop through a flag and
 * cancellation.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;

namespace ArcGIS.Desktop.Search
{
  internal class IndexingTasksQueue : IDisposable
  {
    private BlockingCollection<Action> _queue = new BlockingCollection<Action>();
    private Thread _thread;
    private bool _shutdown;
    private CancellationTokenSource _token = new CancellationTokenSource();
    internal int _requestCount;
    private const int _maxRequestCount = 10000;
    /// <summary>
    /// As an auto-reset event, each Set releases one WaitForIdle caller, or stays signaled until
    /// the next caller waits.
    /// </summary>
    private AutoResetEvent _queueEmptySignal = new AutoResetEvent(false);
    public IndexingTasksQueue()
    {

      _thread = new Thread(Run);
      //ensure all search threads are in STA model (so that dialogs can work).
      _thread.SetApartmentState(ApartmentState.STA);
      _thread.IsBackground = true;
      _thread.Name = "Indexing Tasks Queue";
      _thread.Start();
    }

    public void Dispose()
    {
      _shutdown = true;
      _token.Cancel();
      // Waits at most five seconds; because the thread is background, a still-running action will
      // not keep the process alive.
      _thread.Join(5000);
      _queue.Dispose();
    }

    public bool WaitForIdle(TimeSpan timeout)
    {
      return _queueEmptySignal.WaitOne(timeout);
    }

    public bool QueueAction(Action action)
    {
      try
      {
        if (_requestCount < _maxRequestCount)
        {
          Interlocked.Increment(ref _requestCount);
          bool added = false;
          try
          {
            added = _queue.TryAdd(action);
          }
          finally
          {
            // If TryAdd returns false or throws, the reserved slot is released, so the count
            // covers only actions that are queued or running.
            if (!added)
              Interlocked.Decrement(ref _requestCount);
          }
          return added;
        }
        else
          return false;
      }
      catch (Exception e)
      {
        Trace.WriteLine("FAILED TO QUEUE Action. Exception: " + e.Message);
      }

      return false;
    }
    internal void Clear()
    {
      if (_queue.Count == 0)
        return;

      while (_queue.Count > 0)
      {
        try
        {
          Action action;
          // A zero timeout keeps TryTake from blocking; each taken action is dropped without
          // running and its slot released.
          if (_queue.TryTake(out action, 0, _token.Token))
          {
            Interlocked.Decrement(ref _requestCount);
          }
        }
        catch (Exception ex)
        {
          Trace.WriteLine("Exception caught in Clear when clear ---" + ex.Message);
        }

      }
      try
      {
        // Up to ten rounds, three seconds apart, stopping early once no process with that name is
        // found.
        for (int i = 0; i < 10; ++i)
        {
          Process[] pr = Process.GetProcessesByName("ArcGISIndexingServer");
          if (pr.Length == 0)
            break;
          foreach (Process p in pr)
          {
            using (p)
            {
              p.Kill();
            }
          }
          System.Threading.Thread.Sleep(3000);
        }
        
      }
      catch (Exception ex)
      {
        Trace.WriteLine("Exception caught in Clear when kill indexer ---" + ex.Message);
      }
    }
    private void Run()
    {
      while (!_shutdown)
      {
        try
        {
          Action action;
          // The Int32.MaxValue timeout waits until an item arrives or the token is cancelled,
          // which throws OperationCanceledException.
          if (_queue.TryTake(out action, Int32.MaxValue, _token.Token))
          {
            // The count is decremented and the idle signal is set only after the action
            // finishes, so WaitForIdle cannot return while the last job is still running.
            try
            {
              if (!_shutdown)
                ProcessMessage(action);
            }
            finally
            {
              if (Interlocked.Decrement(ref _requestCount) == 0)
                _queueEmptySignal.Set();
            }
          }
        }
        catch (OperationCanceledException)
        {
          Trace.WriteLine("ProcessMessage operation cancelled");
        }
        catch (Exception ex)
        {
          Trace.WriteLine("Exception to ProcessMessage --- " + ex.Message);
        }
      }
    }
    private void ProcessMessage(Action action)
    {
      action.Invoke();
    }
  }
}
