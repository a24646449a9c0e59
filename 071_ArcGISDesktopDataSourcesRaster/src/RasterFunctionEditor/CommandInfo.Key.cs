using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
  internal partial class CommandInfo
  {
    /// <summary>A command with a parameter and no sub-commands, as the raster item explorer's item commands are made.</summary>
    public CommandInfo(ICommand command, object commandParameter, string caption, string tooltip, ImageSource icon)
      : this(command, commandParameter, caption, tooltip, icon, (ObservableCollection<object>)null)
    {
    }

    /// <summary>The name the command is known by among its item's commands.</summary>
    public string Key { get; set; }
  }

  internal partial class ToggleCommandInfo
  {
    /// <summary>A toggle with a parameter and no sub-commands, as the raster item explorer's lock command is made.</summary>
    public ToggleCommandInfo(ICommand command, object commandParameter, string caption, string tooltip, ImageSource icon)
      : this(command, commandParameter, caption, tooltip, icon, (ObservableCollection<object>)null)
    {
    }
  }
}
