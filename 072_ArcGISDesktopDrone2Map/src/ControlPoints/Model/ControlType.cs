using ArcGIS.Desktop.Drone2Map.Util;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints.Model
{
    /// <summary>
    /// The kinds of control: ground control points that the adjustment uses, check points that
    /// only measure it, manual tie points and point sets.
    /// </summary>
    [JsonConverter(typeof(UnknownHandlingStringEnumConverter))]
    internal enum ControlType
    {
        Gcp,
        CheckPoint,
        Mtp,
        PointSet
    }

    /// <summary>
    /// Whether the last adjustment used a control point.
    /// </summary>
    [JsonConverter(typeof(UnknownHandlingStringEnumConverter))]
    internal enum ControlSolutionState
    {
        Unknown,
        Used,
        Unused
    }
}
