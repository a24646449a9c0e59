using System;

namespace ArcGIS.Desktop.Framework
{
  public partial class RelayCommand
  {
    // The flags that the view models of several parts give by name, each taken as what the command has:
    //  - asked again through the command manager: checkIcon, updateCommandStatus, refreshOnPropChange, canExecuteRequeryOnUI,
    //    requeryOnActivate, enableCanExecuteEvent, resetCanExecuteOnExecuted, raiseCanExecuteChangedDependencies;
    //  - a raise from another thread handed to the UI thread: refreshOnUIThread, canExecuteRequeryOnUI;
    //  - the action run on the calling (UI) thread, else on a worker thread: invokeTargetOnUIThread, isExecuteOnUIThread,
    //    commandExecuteOffUi (the other way round); the condition likewise: canExecuteOnUIThread, commandCanExecuteOffUi;
    //  - the action posted to the calling thread's context, so that the invoking input returns first: queue, async,
    //    dispatcherExecute, useAsynchronousExecution;
    //  - disabled while its action runs (the run state): isSingleUse, raiseCanExecuteChangedOnExecutionBegin, useSemaphore,
    //    canUseDuringExecution false.
    // A flag left out keeps the plain form's value. The flags are nullable so that no positional call binds here instead of
    // the bool forms; the plain forms of one and two arguments below bind the calls that give no flag.
    public RelayCommand(Action execute, Func<bool> canExecute,
                        bool? refreshOnUIThread = null, bool? canExecuteOnUIThread = null, bool? invokeTargetOnUIThread = null,
                        bool? checkIcon = null, bool? queue = null, bool? updateCommandStatus = null, bool? refreshOnPropChange = null,
                        bool? @async = null, bool? canExecuteRequeryOnUI = null, bool? requeryOnActivate = null,
                        bool? isSingleUse = null, bool? isExecuteOnUIThread = null, bool? resetCanExecuteOnExecuted = null,
                        bool? raiseCanExecuteChangedDependencies = null, bool? raiseCanExecuteChangedOnExecutionBegin = null)
      : this(_ => execute(), canExecute == null ? null : new Func<object, bool>(_ => canExecute()),
             checkIcon == true || updateCommandStatus == true || refreshOnPropChange == true || canExecuteRequeryOnUI == true
               || requeryOnActivate == true || resetCanExecuteOnExecuted == true || raiseCanExecuteChangedDependencies == true,
             isSingleUse == true || raiseCanExecuteChangedOnExecutionBegin == true, new RunState(),
             execSync: (invokeTargetOnUIThread ?? isExecuteOnUIThread) != false, canExecSync: canExecuteOnUIThread != false,
             showAsync: queue == true || @async == true)
    {
      _raiseCanExecuteOnUIThread = refreshOnUIThread == true || canExecuteRequeryOnUI == true;
    }

    /// <summary>As above, for an action that takes the command's parameter.</summary>
    public RelayCommand(Action<object> execute, Func<bool> canExecute,
                        bool? refreshOnUIThread = null, bool? updateCommandStatus = null, bool? checkIcon = null, bool? queue = null,
                        bool? commandExecuteOffUi = null, bool? commandCanExecuteOffUi = null, bool? canExecuteRequeryOnUI = null,
                        bool? requeryOnActivate = null, bool? enableCanExecuteEvent = null, bool? dispatcherExecute = null)
      : this(execute, canExecute == null ? null : new Func<object, bool>(_ => canExecute()),
             updateCommandStatus == true || checkIcon == true || canExecuteRequeryOnUI == true || requeryOnActivate == true
               || enableCanExecuteEvent == true,
             false, new RunState(), execSync: commandExecuteOffUi != true, canExecSync: commandCanExecuteOffUi != true,
             showAsync: queue == true || dispatcherExecute == true)
    {
      _raiseCanExecuteOnUIThread = refreshOnUIThread == true || canExecuteRequeryOnUI == true;
    }

    /// <summary>As above, for a condition that takes the command's parameter.</summary>
    public RelayCommand(Action<object> execute, Func<object, bool> canExecute, bool? canUseDuringExecution)
      : this(execute, canExecute, false, canUseDuringExecution == false, new RunState())
    {
    }

    /// <summary>As above.</summary>
    public RelayCommand(Action<object> execute, Func<object, bool> canExecute, bool? useAsynchronousExecution, bool? useSemaphore)
      : this(execute, canExecute, false, useSemaphore == true, new RunState(), showAsync: useAsynchronousExecution == true)
    {
    }

    /// <summary>The form without a condition function: with canExecute false it never runs; checkIcon as above.</summary>
    public RelayCommand(Action execute, bool? canExecute = null, bool? checkIcon = null)
      : this(execute, canExecute == false ? () => false : (Func<bool>)null, checkIcon == true)
    {
    }

    public RelayCommand(Action execute)
      : this(execute, (Func<bool>)null, false)
    {
    }

    public RelayCommand(Action execute, Func<bool> canExecute)
      : this(execute, canExecute, false)
    {
    }

    public RelayCommand(Action<object> execute, Func<bool> canExecute)
      : this(execute, canExecute, false)
    {
    }
  }
}
