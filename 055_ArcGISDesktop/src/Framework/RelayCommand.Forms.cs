using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Framework
{
  public partial class RelayCommand
  {
    // The forms the layout panels call by name (addDefaultHotKey:, addDefaultDisplay:). The two flags are
    // nullable so that no positional call of four arguments binds here instead of the bool forms above.
    // No list of default hot keys or display names stands in the framework; the command runs as the plain form.
    public RelayCommand(Action execute, Func<bool> canExecute, bool? addDefaultHotKey, bool? addDefaultDisplay)
      : this(execute, canExecute, false)
    {
    }

    public RelayCommand(Action<object> execute, Func<bool> canExecute, bool? addDefaultHotKey, bool? addDefaultDisplay)
      : this(execute, canExecute, false)
    {
    }

    // The form the sharing part's draw metrics pane calls by name: with autoRegisterWithCommandManager the
    // command manager asks again; with raiseCanExecuteOnUIThread a raise from another thread is handed to the UI thread.
    // The last flag is nullable so that no positional call of four arguments binds here instead of the bool form.
    public RelayCommand(Action<object> execute, Func<bool> canExecute, bool autoRegisterWithCommandManager, bool? raiseCanExecuteOnUIThread)
      : this(execute, canExecute, autoRegisterWithCommandManager)
    {
      _raiseCanExecuteOnUIThread = raiseCanExecuteOnUIThread ?? false;
    }

    // The form the maritime relationship manager calls by name. An exclusive command can't run again until the
    // task of its last run has ended; canExecuteOnBusy asks for no more than the plain form does (a command runs while
    // the worker thread is busy). The flags are nullable, and the two bool forms of a task's action below bind the
    // positional calls, so that those keep the plain form's flags.
    public RelayCommand(Func<object, Task> execute, Func<object, bool> canExecute, bool useCommandManager, bool acceptsMouseInvokeOnly)
      : this(new Action<object>(p => execute(p)), canExecute, useCommandManager, acceptsMouseInvokeOnly)
    {
    }

    public RelayCommand(Func<object, Task> execute, Func<bool> canExecute, bool useCommandManager = false, bool acceptsMouseInvokeOnly = false)
      : this(new Action<object>(p => execute(p)), canExecute, useCommandManager, acceptsMouseInvokeOnly)
    {
    }

    public RelayCommand(Func<object, Task> execute, Func<object, bool> canExecute, bool? canExecuteOnBusy, bool? isExclusive)
      : this(new Action<object>(p => execute(p)), canExecute)
    {
      if (isExclusive != true)
        return;
      _execute = async p =>
      {
        _running = true;
        try { await execute(p); }
        finally { _running = false; RaiseCanExecuteChanged(); }
      };
      _canExecute = p => !_running && (canExecute == null || canExecute(p));
    }

    public RelayCommand(Func<object, Task> execute, Func<bool> canExecute, bool? canExecuteOnBusy, bool? isExclusive)
      : this(execute, canExecute == null ? null : new Func<object, bool>(_ => canExecute()), canExecuteOnBusy, isExclusive)
    {
    }

    private volatile bool _running;

    private readonly bool _raiseCanExecuteOnUIThread;

    /// <summary>Hands the raise to the UI thread when it comes from another one; false when it is to be raised here.</summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private bool RaiseOnUIThread()
    {
      var dispatcher = System.Windows.Application.Current?.Dispatcher;
      if (dispatcher == null || dispatcher.CheckAccess())
        return false;
      dispatcher.BeginInvoke(new Action(() => _canExecuteChanged?.Invoke(this, EventArgs.Empty)));
      return true;
    }
  }
}
