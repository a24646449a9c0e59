using System.Collections.Generic;
using ArcGIS.Desktop.Drone2Map.Properties;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints.Model
{
    /// <summary>
    /// The type of a control point with the name the views show for it.
    /// </summary>
    internal class ControlPointType
    {
        /// <summary>
        /// The types a user may give a ground control point.
        /// </summary>
        public static IReadOnlyList<ControlPointType> ControlPointTypes { get; } = new List<ControlPointType>()
        {
            new ControlPointType(ControlType.Gcp),
            new ControlPointType(ControlType.CheckPoint)
        };

        [JsonConstructor]
        public ControlPointType(ControlType type)
        {
            Type = type;
        }

        [JsonProperty("type")]
        public ControlType Type { get; }

        [JsonIgnore]
        public string Name => Type == ControlType.CheckPoint ? Strings.CheckPoint : Type == ControlType.Gcp ? Strings.GroundControlPoint : Type.ToString();

        public override bool Equals(object obj) => obj is ControlPointType other && other.Type == Type;

        public override int GetHashCode() => Type.GetHashCode();

        public override string ToString() => Name;
    }
}
