using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Framework
{
  public partial class RelayCommand
  {
    /// <summary>
    /// A command whose condition is asked again when a property changes (through the command manager), worked out on
    /// the UI thread when setShouldUpdateMethodInvokeOnStaThread, else on a worker thread; the action's task is not
    /// waited for.
    /// </summary>
    public RelayCommand(Func<Task> execute, Func<bool> canExecute, bool updateCanExecuteOnPropertyChanged, bool setShouldUpdateMethodInvokeOnStaThread, bool acceptsMouseInvokeOnly = false)
      : this(execute == null ? null : new Action<object>(_ => execute()),
             canExecute == null ? null : new Func<object, bool>(_ => canExecute()),
             updateCanExecuteOnPropertyChanged, acceptsMouseInvokeOnly, canExecSync: setShouldUpdateMethodInvokeOnStaThread)
    {
    }
  }
}
