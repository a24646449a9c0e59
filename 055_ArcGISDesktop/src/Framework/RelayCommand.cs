using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>
  /// A command that calls its delegates: Execute calls the action and CanExecute the condition
  /// (none means always enabled). With useCommandManager the command asks again whenever WPF's
  /// CommandManager suggests it.
  /// </summary>
  public class RelayCommand : ICommand
  {
    private readonly Action<object> _execute;
    private readonly Func<object, bool> _canExecute;
    private readonly bool _useCommandManager;
    private EventHandler _canExecuteChanged;
    private bool _disconnected;

    public RelayCommand(Action execute, Func<bool> canExecute = null, bool useCommandManager = false, bool acceptsMouseInvokeOnly = false)
      : this(execute == null ? null : new Action<object>(_ => execute()),
             canExecute == null ? null : new Func<object, bool>(_ => canExecute()),
             useCommandManager, acceptsMouseInvokeOnly)
    {
    }

    public RelayCommand(Action execute, bool useCommandManager)
      : this(execute, null, useCommandManager)
    {
    }

    public RelayCommand(Action<object> execute, Func<bool> canExecute, bool useCommandManager = false, bool acceptsMouseInvokeOnly = false)
      : this(execute, canExecute == null ? null : new Func<object, bool>(_ => canExecute()), useCommandManager, acceptsMouseInvokeOnly)
    {
    }

    public RelayCommand(Action<object> execute, bool useCommandManager)
      : this(execute, (Func<object, bool>)null, useCommandManager)
    {
    }

    public RelayCommand(Action<object> execute, Func<object, bool> canExecute = null, bool useCommandManager = false, bool acceptsMouseInvokeOnly = false)
    {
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
      return _canExecute == null || _canExecute(parameter);
    }

    public void Execute(object parameter)
    {
      if (_disconnected)
        return;
      _execute(parameter);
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
