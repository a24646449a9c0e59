using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints.Model
{
    /// <summary>
    /// A set of image links of one point on the ground whose position is not known (a tie point
    /// that the user linked across images).
    /// </summary>
    internal class PointSet : ControlPoint
    {
        [JsonConstructor]
        internal PointSet()
        {
            ControlType = new ControlPointType(Model.ControlType.PointSet);
        }
    }
}
