/*
 * Serialized through the EnumMember strings. Numbering starts at 1, so the default value 0 matches
 * no member.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model
{

  [JsonConverter(typeof(Drone2Map.Util.UnknownHandlingStringEnumConverter))]
  internal enum AutoLinkControlMethodEnum
  {
    [EnumMember(Value = "AutoLinkOnly")]
    AutoLinkOnly = 1,
    [EnumMember(Value = "AutoLinkAndAdjust")]
    AutoLinkAndAdjust = 2
  }
}
