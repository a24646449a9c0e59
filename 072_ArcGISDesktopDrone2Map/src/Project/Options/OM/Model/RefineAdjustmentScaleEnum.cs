/*
 * Values equal the size factor in each name, 1 for original and 2 for double. JSON uses the
 * EnumMember names, and 0 matches no member.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model
{
  [JsonConverter(typeof(Drone2Map.Util.UnknownHandlingStringEnumConverter))]
  internal enum RefineAdjustmentScaleEnum
  {
    [EnumMember(Value = "OriginalImageSize")]
    OriginalImageSize = 1,
    [EnumMember(Value = "DoubleImageSize")]
    DoubleImageSize = 2
  }
}
