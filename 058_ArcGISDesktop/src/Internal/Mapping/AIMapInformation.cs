using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Mapping
{
  [Description("Class containing information about a map or scene of the project.")]
  public class AIMapInformation
  {
    [Description("Name of the map. Map names are not unique.")]
    public string Name { get; set; }

    [Description("Unique identifier string of the map.")]
    public string URI { get; set; }
  }
}
