using System;

namespace ArcGIS.Desktop.Framework
{
  public partial class RelayCommand
  {
    /// <summary>
    /// A command whose condition is asked again when the selection changes: with refreshCanExecuteOnSelectionChange
    /// through WPF's command manager, which asks again on the user's input and focus changes.
    /// </summary>
    public RelayCommand(Action execute, Func<bool> canExecute, bool? refreshCanExecuteOnSelectionChange)
      : this(execute, canExecute, refreshCanExecuteOnSelectionChange ?? false)
    {
    }

    /// <summary>As the form above, for an action that takes the command's parameter.</summary>
    public RelayCommand(Action<object> execute, Func<bool> canExecute, bool? refreshCanExecuteOnSelectionChange)
      : this(execute, canExecute, refreshCanExecuteOnSelectionChange ?? false)
    {
    }
  }
}
