using ArcGIS.Core.Geometry;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Project.Options.Model
{
    /// <summary>
    /// A coordinate system that a project or its images use (the horizontal system with any
    /// vertical system it holds), as the engine takes it and the options keep it as JSON.
    /// </summary>
    internal class CoordinateSystemParameters
    {
        [JsonConverter(typeof(Json.Converters.SpatialReferenceJsonConverter))]
        [JsonProperty("hcs")]
        public SpatialReference HorizontalCoordinateSystem { get; set; }

        public void Initialize(SpatialReference spatialReference)
        {
            HorizontalCoordinateSystem = spatialReference;
        }

        public string ToJson() => JsonConvert.SerializeObject(this);

        public static CoordinateSystemParameters FromJson(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
                return new CoordinateSystemParameters();
            return JsonConvert.DeserializeObject<CoordinateSystemParameters>(json) ?? new CoordinateSystemParameters();
        }
    }
}
