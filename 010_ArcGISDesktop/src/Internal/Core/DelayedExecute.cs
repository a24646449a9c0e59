using System;
using System.Windows.Threading;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// Runs an action once a stream of changes has paused: each Execute restarts the wait, and only
  /// the last action and parameter run, on the dispatcher of the thread that called Execute.
  /// </summary>
  public class DelayedExecute
  {
    private DispatcherTimer _timer;
    private Action<object> _action;
    private object _parameter;

    /// <summary>True while an action waits to run.</summary>
    public bool IsActive => _timer != null && _timer.IsEnabled;

    public void Execute(int milliseconds, Action<object> action, object parameter = null)
    {
      _action = action;
      _parameter = parameter;
      if (_timer == null)
      {
        _timer = new DispatcherTimer();
        _timer.Tick += (s, e) => ForceExecute();
      }
      _timer.Stop();
      _timer.Interval = TimeSpan.FromMilliseconds(milliseconds);
      _timer.Start();
    }

    /// <summary>Runs the waiting action now, if there is one.</summary>
    public void ForceExecute()
    {
      if (!IsActive)
        return;
      _timer.Stop();
      var action = _action;
      var parameter = _parameter;
      _action = null;
      _parameter = null;
      action?.Invoke(parameter);
    }
  }
}
