using System;

namespace ArcGIS.Desktop.Framework
{
  public partial class RelayCommand
  {
    /// <summary>
    /// A command whose condition is asked again when a property changes (through the command manager); with
    /// supportsAsync the action is posted to the calling thread's context, so the invoking input returns first.
    /// </summary>
    public RelayCommand(Action execute, Func<bool> canExecute, bool updateCanExecuteOnPropertyChanged, bool? supportsAsync)
      : this(execute, canExecute, updateCanExecuteOnPropertyChanged, showAsync: supportsAsync ?? false)
    {
    }
  }
}
