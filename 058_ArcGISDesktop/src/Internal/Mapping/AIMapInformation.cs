using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>A map as the assistant's functions hand it over: its name and its URI.</summary>
  public class AIMapInformation
  {
    [Description("The name of the map.")]
    public string Name { get; set; }

    [Description("The URI of the map.")]
    public string URI { get; set; }
  }
}
