using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Server.Model
{
    /// <summary>
    /// The portal's reply to adding an item: its id, or the error that stopped it.
    /// </summary>
    internal class AddItemResponse
    {
        public bool Success { get; set; }

        [JsonProperty("id")]
        public string ItemId { get; set; }

        public ErrorResponse Error { get; set; }
    }
}
