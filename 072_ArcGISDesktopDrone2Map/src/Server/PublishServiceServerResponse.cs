using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Drone2Map.Server.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Base;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Server
{
    /// <summary>
    /// The portal's reply to publishing an item: the services made, or the error that stopped it.
    /// </summary>
    internal class PublishServiceServerResponse
    {
        [JsonIgnore]
        public bool IsError { get; set; }

        [JsonIgnore]
        public string Message { get; set; }

        public ErrorResponse Error { get; set; }

        public List<ShareServiceBase.ServiceStub> Services { get; set; }

        /// <summary>The URL of the first service made.</summary>
        [JsonIgnore]
        public string ServiceItemUrl => Services?.FirstOrDefault()?.ServiceUrl;
    }
}
