/*
 * Holds one server entry that Newtonsoft.Json reads from a response, with each property bound to
 * the JSON key named in its attribute. A computed flag classifies the entry by its role string.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Base.AGS
{
    internal class FederatedServer
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "adminUrl")]
        public string AdminUrl { get; set; }

        [JsonProperty(PropertyName = "url")]
        public string Url { get; set; }

        [JsonProperty(PropertyName = "isHosted")]
        public bool IsHosted { get; set; }

        [JsonProperty(PropertyName = "serverType")]
        public string ServerType { get; set; }

        [JsonProperty(PropertyName = "serverRole")]
        public string ServerRole { get; set; }

        [JsonProperty(PropertyName = "serverFunction")]
        public string ServerFunction { get; set; }

        [JsonProperty(PropertyName = "serverRESTVersion")]
        public string ServerRESTVersion { get; set; }

        [JsonProperty(PropertyName = "types")]
        public IList<string> Types { get; set; }

        /// <summary>
        /// The comparison is exact and case-sensitive, so a null role or a role such as
        /// federated_server gives false.
        /// </summary>
        public bool IsFederatedServer => ServerRole == "FEDERATED_SERVER";
    }
}
