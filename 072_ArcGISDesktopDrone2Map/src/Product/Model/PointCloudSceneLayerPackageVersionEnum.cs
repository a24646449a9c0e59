using Newtonsoft.Json;

using System.Runtime.Serialization;

using ArcGIS.Desktop.Drone2Map.Util;

namespace ArcGIS.Desktop.Drone2Map.Product.Model;

/// <summary>
///     8/2024
///     The naming reflects SLPK version with direct renaming for practical reasons. Version 1.x mirror the scene layer
///     package being 1.7 and
///     the new 2.0.
/// </summary>
[JsonConverter(typeof(UnknownHandlingStringEnumConverter))]
public enum PointCloudSceneLayerPackageVersionEnum
{
    /// <summary>
    /// "1.x" and "2.x" are the stored strings; the member names follow them directly.
    /// </summary>
    [EnumMember(Value = "1.x")]
    Version1DotX,
    [EnumMember(Value = "2.x")]
    Version2DotX,
}
