using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Drone2Map.Project
{
  //This should not be confused with AdvancedProjectParametersEnum, which are more like options.
  [JsonConverter(typeof(Drone2Map.Util.UnknownHandlingStringEnumConverter))]
  public enum ProjectParametersEnum
  {
    //Real-Time-Kinematic settings for this project.
    [EnumMember(Value = "RtkEnabled")]
    RtkEnabled,

    /// <summary>
    /// Serialized by the EnumMember value, so renaming a member does not change stored projects,
    /// but changing the value string does.
    /// </summary>
    [EnumMember(Value = "TagConfig")]
    TagConfig,

    [EnumMember(Value = "Product")]
    Product,

    //For persisting the camera tag config used at project creation.
    [EnumMember(Value = "C_TagConfig")]
    CreationTagConfig
  }
}
