using System;
using System.Diagnostics;
using System.Windows.Input;

namespace ArcGIS.Pro.Help
{
  #region simple command. Used for buttons
  /// <summary>
  /// A command whose sole purpose is to 
  /// relay its functionality to other
  /// objects by invoking delegates. The
  /// default return value for the CanExecute
  /// method is 'true'.
  /// </summary>
  internal class RelayCommand : ICommand
  {
    #region Fields

    readonly Action<object> _execute;
    readonly Predicate<object> _canExecute;

    #endregion // Fields

    #region Constructors

    /// <summary>
    /// Creates a new command that can always execute.
    /// </summary>
    /// <param name="execute">The execution logic.</param>
    public RelayCommand(Action<object> execute)
        : this(execute, null)
    {
    }

    /// <summary>
    /// Creates a new command.
    /// </summary>
    /// <param name="execute">The execution logic.</param>
    /// <param name="canExecute">The execution status logic.</param>
    public RelayCommand(Action<object> execute, Predicate<object> canExecute)
    {
      // A command must always have an execute action.
      if (execute == null)
        throw new ArgumentNullException("execute");

      _execute = execute;
      _canExecute = canExecute;
    }
    #endregion // Constructors
    #region Public Methods

    [DebuggerStepThrough]
    public bool CanExecute(object parameter)
    {
      // Without a predicate the command can always execute.
      return _canExecute == null ? true : _canExecute(parameter);
    }
    /// <summary>
    /// Forwarded to CommandManager.RequerySuggested, so WPF re-queries CanExecute on its own input
    /// events. This class never raises it. RequerySuggested holds handlers weakly, so subscribers
    /// must keep their own reference.
    /// </summary>
    public event EventHandler CanExecuteChanged
    {
      add { CommandManager.RequerySuggested += value; }
      remove { CommandManager.RequerySuggested -= value; }
    }
    public void Execute(object parameter)
    {
      _execute(parameter);
    }

    #endregion // Public Methods
  }
  #endregion
}
