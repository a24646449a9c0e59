/*
 * GPS accuracy levels whose JSON form is the EnumMember text with spaces, such as "Very High" for
 * VERY_HIGH, rather than the member name; values run 0 to 4.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model
{
  [JsonConverter(typeof(Drone2Map.Util.UnknownHandlingStringEnumConverter))]
  internal enum GPSAccuracyEnum
  {
    [EnumMember(Value = "Very High")]
    VERY_HIGH,
    [EnumMember(Value = "High")]
    HIGH,
    [EnumMember(Value = "Medium")]
    MEDIUM,
    [EnumMember(Value = "Low")]
    LOW,
    [EnumMember(Value = "Very Low")]
    VERY_LOW
  }
}
