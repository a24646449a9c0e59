using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Framework.Threading.Tasks
{
  /// <summary>
  /// Runs work after a delay, once the calls stop: each call replaces the waiting work and starts
  /// the delay again, so a burst of calls runs only the latest work, once, the delay after the last
  /// call. Calls made while the work runs give one more run of the latest work after it.
  /// </summary>
  public class DelayedInvoker
  {
    private readonly int _delay;
    private bool _waiting;
    private long _lastValue;
    private Action _lastAction;
    private Func<Task> _lastFunction;

    /// <summary>The delay in milliseconds (0 runs the work at once).</summary>
    public DelayedInvoker(int deferMS = 200)
    {
      _delay = deferMS;
    }

    /// <summary>Runs the action once no other call came in for the delay.</summary>
    public async Task Invoke(Action action)
    {
      _lastAction = action;
      long value;
      do
      {
        value = ++_lastValue;
        if (_waiting)
          return;
        _waiting = true;
        await Task.Delay(_delay);
        _waiting = false;
      } while (value != _lastValue);

      _lastAction?.Invoke();
    }

    /// <summary>Runs the asynchronous work once no other call came in for the delay.</summary>
    public async Task InvokeTask(Func<Task> function)
    {
      _lastFunction = function;
      while (true)
      {
        long value = ++_lastValue;
        if (_waiting)
          return;
        if (_delay > 0)
        {
          _waiting = true;
          await Task.Delay(_delay);
          _waiting = false;
          if (value != _lastValue)
            continue;
        }

        _waiting = true;
        try
        {
          if (_lastFunction != null)
            await _lastFunction();
        }
        finally
        {
          _waiting = false;
        }
        if (value == _lastValue)
          break;
      }
    }
  }
}
