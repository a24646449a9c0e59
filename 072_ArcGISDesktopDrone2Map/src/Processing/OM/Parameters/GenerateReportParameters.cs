using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters
{
    /// <summary>
    /// What the processing report holds beyond its tables.
    /// </summary>
    internal class GenerateReportParameters
    {
        /// <summary>
        /// A small preview of the orthomosaic under the image overlap map.
        /// </summary>
        [JsonProperty("orthoPreview")]
        public bool IncludeOrthoPreview { get; set; } = true;
    }
}
