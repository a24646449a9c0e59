using System;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>
  /// A command that calls its delegates: Execute calls the action and CanExecute the condition
  /// (none means always enabled). With useCommandManager the command asks again whenever WPF's
  /// CommandManager suggests it. A command made with execSync false runs its action on a worker
  /// thread; with canExecSync false its condition is worked out on a worker thread too, CanExecute
  /// answers with the last result, and CanExecuteChanged is raised (on the thread that asked) when
  /// the result changes. A command made with showAsync runs its action after the call returns, on the
  /// thread that invoked it (its synchronization context), when it has one.
  /// </summary>
  public partial class RelayCommand : ICommand
  {
    private readonly Action<object> _execute;
    private readonly Func<object, bool> _canExecute;
    private readonly bool _useCommandManager;
    private EventHandler _canExecuteChanged;
    private bool _disconnected;
    private readonly bool _execSync;
    private readonly bool _canExecSync;
    private readonly bool _showAsync;
    private bool _lastCanExecute;
    private int _evaluating;

    public RelayCommand(Action execute, Func<bool> canExecute = null, bool useCommandManager = false, bool acceptsMouseInvokeOnly = false, bool execSync = true, bool canExecSync = true, bool showAsync = false)
      : this(execute == null ? null : new Action<object>(_ => execute()),
             canExecute == null ? null : new Func<object, bool>(_ => canExecute()),
             useCommandManager, acceptsMouseInvokeOnly, execSync, canExecSync, showAsync)
    {
    }

    /// <summary>A command whose action returns the task it starts; the task is not waited for.</summary>
    public RelayCommand(Func<Task> execute, Func<bool> canExecute = null, bool useCommandManager = false, bool acceptsMouseInvokeOnly = false)
      : this(execute == null ? null : new Action<object>(_ => execute()),
             canExecute == null ? null : new Func<object, bool>(_ => canExecute()),
             useCommandManager, acceptsMouseInvokeOnly)
    {
    }

    public RelayCommand(Action execute, bool useCommandManager, bool acceptsMouseInvokeOnly = false)
      : this(execute, null, useCommandManager, acceptsMouseInvokeOnly)
    {
    }

    /// <summary>A command whose action returns the task it starts; the task is not waited for.</summary>
    public RelayCommand(Func<Task> execute, bool useCommandManager, bool acceptsMouseInvokeOnly = false)
      : this(execute, null, useCommandManager, acceptsMouseInvokeOnly)
    {
    }

    public RelayCommand(Action<object> execute, Func<bool> canExecute, bool useCommandManager = false, bool acceptsMouseInvokeOnly = false)
      : this(execute, canExecute == null ? null : new Func<object, bool>(_ => canExecute()), useCommandManager, acceptsMouseInvokeOnly)
    {
    }

    /// <summary>A command whose condition is asked again by itself (through the command manager) when it tracks its condition.</summary>
    public RelayCommand(Action<object> execute, Func<bool> canExecute, bool autoNotifyCanExecuteTracking, bool useBindingPropertyChangedTracking, bool acceptsMouseInvokeOnly = false)
      : this(execute, canExecute, autoNotifyCanExecuteTracking || useBindingPropertyChangedTracking, acceptsMouseInvokeOnly)
    {
    }

    public RelayCommand(Action<object> execute, bool useCommandManager)
      : this(execute, (Func<object, bool>)null, useCommandManager)
    {
    }

    public RelayCommand(Action<object> execute, Func<object, bool> canExecute = null, bool useCommandManager = false, bool acceptsMouseInvokeOnly = false, bool execSync = true, bool canExecSync = true, bool showAsync = false)
    {
      _showAsync = showAsync;
      _execSync = execSync;
      _canExecSync = canExecSync;
      _execute = execute ?? throw new ArgumentNullException(nameof(execute));
      _canExecute = canExecute;
      _useCommandManager = useCommandManager;
      AcceptsMouseInvokeOnly = acceptsMouseInvokeOnly;
    }

    /// <summary>True when the command is meant to be invoked by the mouse only, not by a key.</summary>
    public bool AcceptsMouseInvokeOnly { get; }

    public event EventHandler CanExecuteChanged
    {
      add
      {
        _canExecuteChanged += value;
        if (_useCommandManager && !_disconnected)
          AddRequery(value);
      }
      remove
      {
        _canExecuteChanged -= value;
        if (_useCommandManager)
          RemoveRequery(value);
      }
    }

    public bool CanExecute(object parameter)
    {
      if (_disconnected)
        return false;
      if (_canExecute == null)
        return true;
      if (_canExecSync)
        return _canExecute(parameter);
      bool last = _lastCanExecute;
      EvaluateInBackground(parameter);
      return last;
    }

    /// <summary>Works out the condition on a worker thread (one at a time); a changed result raises CanExecuteChanged on the asking thread.</summary>
    private void EvaluateInBackground(object parameter)
    {
      if (System.Threading.Interlocked.Exchange(ref _evaluating, 1) == 1)
        return;
      var context = System.Threading.SynchronizationContext.Current;
      System.Threading.Tasks.Task.Run(() => _canExecute(parameter)).ContinueWith(task =>
      {
        bool result = task.Status == System.Threading.Tasks.TaskStatus.RanToCompletion && task.Result;
        System.Threading.Volatile.Write(ref _evaluating, 0);
        if (result == _lastCanExecute || _disconnected)
          return;
        _lastCanExecute = result;
        if (context != null)
          context.Post(_ => _canExecuteChanged?.Invoke(this, EventArgs.Empty), null);
        else
          _canExecuteChanged?.Invoke(this, EventArgs.Empty);
      }, System.Threading.Tasks.TaskScheduler.Default);
    }

    public void Execute(object parameter)
    {
      if (_disconnected)
        return;
      if (_showAsync && System.Threading.SynchronizationContext.Current is { } context)
        context.Post(_ => _execute(parameter), null);
      else if (_execSync)
        _execute(parameter);
      else
        System.Threading.Tasks.Task.Run(() => _execute(parameter));
    }

    /// <summary>Tells the command's listeners that its condition is to be asked again (not once it is detached).</summary>
    public void RaiseCanExecuteChanged()
    {
      if (_disconnected || (_raiseCanExecuteOnUIThread && RaiseOnUIThread()))
        return;
      _canExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Detaches the command: it no longer runs nor listens to the command manager.</summary>
    public void Disconnect()
    {
      if (_disconnected)
        return;
      _disconnected = true;
      if (_useCommandManager && _canExecuteChanged != null)
      {
        foreach (EventHandler handler in _canExecuteChanged.GetInvocationList())
          RemoveRequery(handler);
      }
      _canExecuteChanged = null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void AddRequery(EventHandler handler) => CommandManager.RequerySuggested += handler;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void RemoveRequery(EventHandler handler) => CommandManager.RequerySuggested -= handler;
  }
}
