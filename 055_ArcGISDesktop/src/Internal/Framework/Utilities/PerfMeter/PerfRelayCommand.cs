/*
 * Adapts a parameterless action and an optional enabling predicate to ICommand, and ignores the
 * command parameter in both.
 */
using System;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Framework.Utilities.PerfMeter
{
  /// <summary>A command of the performance meter's panes; RaiseChanged has the buttons ask CanExecute again.</summary>
  internal class PerfRelayCommand : ICommand
  {
    private readonly Action _execute;
    private readonly Func<bool> _canExecute;

    public PerfRelayCommand(Action execute, Func<bool> canExecute)
    {
      _execute = execute;
      _canExecute = canExecute;
    }

    public event EventHandler CanExecuteChanged;

    /// <summary>
    /// A null predicate leaves the command enabled at all times.
    /// </summary>
    public bool CanExecute(object parameter) => _canExecute == null || _canExecute();

    /// <summary>
    /// A null action makes Execute do nothing.
    /// </summary>
    public void Execute(object parameter) => _execute?.Invoke();

    public void RaiseChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
  }
}
