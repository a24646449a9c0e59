using System.Collections.Generic;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters
{
    /// <summary>
    /// The images to take out of the image collection: the items of the object ids given, or all of
    /// them (when the project clears its images before processing).
    /// </summary>
    internal class RemoveRastersParameters : IOrthoMappingProcessingParameters
    {
        [JsonProperty("removeAll")]
        public bool RemoveAllImages { get; set; }

        [JsonProperty("oids")]
        public List<long> ObjectIds { get; set; } = new List<long>();
    }
}
