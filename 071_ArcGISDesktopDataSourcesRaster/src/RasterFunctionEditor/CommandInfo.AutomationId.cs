using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
  internal partial class CommandInfo
  {
    /// <summary>A command with a parameter, no sub-commands and its automation id, as the ortho pages' browse commands are made.</summary>
    public CommandInfo(ICommand command, object commandParameter, string caption, string tooltip, ImageSource icon, string automationId)
      : this(command, commandParameter, caption, tooltip, icon, (ObservableCollection<object>)null, "", automationId)
    {
    }
  }
}
