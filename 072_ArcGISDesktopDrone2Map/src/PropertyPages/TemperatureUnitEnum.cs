/*
 * Temperature units whose numeric values, 200 and 201, are also their JSON text, so files store
 * "200" or "201" rather than the unit names.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Drone2Map.PropertyPages
{
  [JsonConverter(typeof(Drone2Map.Util.UnknownHandlingStringEnumConverter))]
  public enum TemperatureUnitEnum
  {
    [EnumMember(Value = "200")]
    Celsius = 200,
    [EnumMember(Value = "201")]
    Fahrenheit = 201
  }
}
