using ArcGIS.Desktop.Drone2Map.Util;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Image.Model
{
    /// <summary>
    /// The state of an image in a project: used in processing, turned off by the user, dropped by
    /// processing, or filtered out as oblique. Stored by name in the image list.
    /// </summary>
    [JsonConverter(typeof(UnknownHandlingStringEnumConverter))]
    internal enum ImageStatusEnum
    {
        Enabled,
        Disabled,
        Dropped,
        Oblique
    }
}
