/*
 * Dense matching qualities written to JSON as their EnumMember strings; ULTRA is 0 and so the
 * default.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model
{
  [JsonConverter(typeof(Drone2Map.Util.UnknownHandlingStringEnumConverter))]
  internal enum DenseMatchingQualityEnum
  {
    [EnumMember(Value = "ULTRA")]
    ULTRA,
    [EnumMember(Value = "HIGH")]
    HIGH,
    [EnumMember(Value = "MEDIUM")]
    MEDIUM
  }
}
