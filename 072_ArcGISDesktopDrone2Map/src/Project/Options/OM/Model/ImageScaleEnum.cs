/*
 * Each member's value equals the factor in its name, 1, 2, 4 or 8. JSON uses the EnumMember names,
 * and 0 matches no member.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model
{
  [JsonConverter(typeof(Drone2Map.Util.UnknownHandlingStringEnumConverter))]
  internal enum ImageScaleEnum
  {
    [EnumMember(Value = "SourceResolutionX1")]
    SourceResolutionX1 = 1,
    [EnumMember(Value = "SourceResolutionX2")]
    SourceResolutionX2 = 2,
    [EnumMember(Value = "SourceResolutionX4")]
    SourceResolutionX4 = 4,
    [EnumMember(Value = "SourceResolutionX8")]
    SourceResolutionX8 = 8
  }
}
