using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model
{
    internal partial class OMProcessingOptions
    {
        /// <summary>
        /// What the processing report holds.
        /// </summary>
        [JsonProperty("generateReport")]
        public GenerateReportParameters GenerateReportParameters { get; set; } = new GenerateReportParameters();

        /// <summary>
        /// The options of the reality engine's (dense matching) products; null until they are set.
        /// </summary>
        [JsonProperty("realityEngine", NullValueHandling = NullValueHandling.Ignore)]
        public RealityEngineParameters RealityEngineParameters { get; set; }
    }
}
