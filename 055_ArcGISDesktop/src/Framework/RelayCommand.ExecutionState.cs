using System;

namespace ArcGIS.Desktop.Framework
{
  public partial class RelayCommand
  {
    /// <summary>Whether the command's action is running (a command that is disabled while it runs).</summary>
    private sealed class RunState
    {
      internal bool Running;
    }

    /// <summary>
    /// A command whose condition is asked again when the command manager suggests it (updateOnCanExecuteChanged);
    /// with autoDisableWhenExecuting it is disabled while its action runs (an async action: until its first await).
    /// </summary>
    public RelayCommand(Action execute, Func<bool> canExecute, bool? updateOnCanExecuteChanged, bool autoDisableWhenExecuting)
      : this(_ => execute(), canExecute == null ? null : new Func<object, bool>(_ => canExecute()), updateOnCanExecuteChanged ?? false, autoDisableWhenExecuting, new RunState())
    {
    }

    /// <summary>As above, for an action that takes the command's parameter.</summary>
    public RelayCommand(Action<object> execute, Func<bool> canExecute, bool? updateOnCanExecuteChanged, bool autoDisableWhenExecuting)
      : this(execute, canExecute == null ? null : new Func<object, bool>(_ => canExecute()), updateOnCanExecuteChanged ?? false, autoDisableWhenExecuting, new RunState())
    {
    }

    /// <summary>A command whose (always true) condition is asked again when the command manager suggests it (updateOnCanExecuteChanged).</summary>
    public RelayCommand(Action execute, bool? updateOnCanExecuteChanged)
      : this(execute, (Func<bool>)null, useCommandManager: updateOnCanExecuteChanged ?? false)
    {
    }

    private RelayCommand(Action<object> execute, Func<object, bool> canExecute, bool useCommandManager, bool autoDisable, RunState state,
                         bool execSync = true, bool canExecSync = true, bool showAsync = false)
      : this(p =>
             {
               if (!autoDisable)
               {
                 execute(p);
                 return;
               }
               state.Running = true;
               try
               {
                 execute(p);
               }
               finally
               {
                 state.Running = false;
               }
             },
             canExecute == null && !autoDisable ? null : new Func<object, bool>(p => !state.Running && (canExecute?.Invoke(p) ?? true)),
             useCommandManager, false, execSync, canExecSync, showAsync)
    {
    }
  }
}
