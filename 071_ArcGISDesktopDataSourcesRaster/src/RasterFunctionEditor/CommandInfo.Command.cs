using System.Windows.Input;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
  internal partial class CommandInfo
  {
    /// <summary>A command with no caption of its own (the view gives its text).</summary>
    public CommandInfo(ICommand command) : this(command, string.Empty)
    {
    }
  }
}
