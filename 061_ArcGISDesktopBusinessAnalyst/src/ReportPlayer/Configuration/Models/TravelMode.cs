using ArcGIS.Desktop.BusinessAnalyst.Common.Tools;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.BusinessAnalyst.ReportPlayer.Configuration.Models
{
  /// <summary>
  /// A travel mode of the portal's routing service (its id, name and JSON), or straight line.
  /// </summary>
  internal class TravelMode
  {
    public static readonly TravelMode StraightLine = new TravelMode(@"StraightLine", @"Straight Line", null);

    public TravelMode(string id, string name, string travelMode)
    {
      Id = id;
      Name = name;
      TravelModeJson = travelMode;
    }

    public string Id { get; }

    public string Name { get; }

    public string TravelModeJson { get; }

    /// <summary>
    /// Time when the mode's impedance is its time attribute (as the territory part reads network
    /// travel modes); distance otherwise, and for straight line.
    /// </summary>
    public ImpedanceUnitType UnitType
    {
      get
      {
        if (string.IsNullOrEmpty(TravelModeJson))
          return ImpedanceUnitType.Distance;
        var json = JObject.Parse(TravelModeJson);
        var impedance = (string) json["impedanceAttributeName"];
        return impedance != null && impedance == (string) json["timeAttributeName"]
          ? ImpedanceUnitType.Time
          : ImpedanceUnitType.Distance;
      }
    }
  }

  /// <summary>
  /// The travel modes offered and the id of the default one.
  /// </summary>
  internal class TravelModesInfo
  {
    public TravelModesInfo(System.Collections.Generic.IReadOnlyList<TravelMode> travelModes, string defaultTravelModeId)
    {
      TravelModes = travelModes ?? new TravelMode[0];
      DefaultTravelModeId = defaultTravelModeId;
    }

    public System.Collections.Generic.IReadOnlyList<TravelMode> TravelModes { get; }

    public string DefaultTravelModeId { get; }
  }
}
