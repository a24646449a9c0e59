using System.Collections.ObjectModel;
using ArcGIS.Desktop.Intelligence.Configuration.Models;

namespace ArcGIS.Desktop.Intelligence.Configuration
{
  /// <summary>
  /// One script tool of the conditions toolbox, as the toolbox info script lists it.
  /// </summary>
  public class ScriptToolInfo
  {
    public string ToolName { get; set; }

    public string Label { get; set; }

    public string category { get; set; }

    public ObservableCollection<ScriptToolParameter> parameters { get; set; } = new ObservableCollection<ScriptToolParameter>();
  }
}
