using System.Collections.ObjectModel;
using System.Windows.Input;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
  internal partial class ToggleCommandInfo
  {
    /// <summary>The toggle with a parameter and a named icon, its disabled text given before its sub-commands.</summary>
    public ToggleCommandInfo(ICommand command, object commandParameter, string caption, string tooltip, string icon,
      string disabledText, ObservableCollection<object> subCommands, string automationId = "", bool isChecked = false)
      : this(command, commandParameter, caption, tooltip, icon, subCommands, disabledText, automationId, isChecked)
    {
    }
  }
}
