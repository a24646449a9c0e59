using System.Collections.Generic;
using ArcGIS.Desktop.Drone2Map.Product;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.Drone2Map.Project.Templates.Export.Model
{
    /// <summary>
    /// A project's settings as a template file keeps them: the template format version, the
    /// project's template, the products it makes, their settings and the processing options.
    /// </summary>
    internal class ImportTemplateResponse
    {
        [JsonProperty("version")]
        public int Version { get; set; }

        [JsonProperty(DroneProject.TemplateJsonName)]
        public string TemplateId { get; set; }

        [JsonProperty(Constants.c_OutputTypesJsonAttribute)]
        public List<OutputProductInfo> EnabledOutputProductTypes { get; set; } = new List<OutputProductInfo>();

        [JsonProperty(Constants.c_OutputSettingsJsonAttribute)]
        public Dictionary<string, Dictionary<string, object>> OutputSettings { get; set; } = new Dictionary<string, Dictionary<string, object>>();

        [JsonProperty("options")]
        public JObject ProcessingOptions { get; set; }
    }
}
