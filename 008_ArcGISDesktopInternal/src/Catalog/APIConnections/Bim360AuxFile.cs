using Newtonsoft.Json;

namespace ArcGIS.Desktop.Internal.Catalog.APIConnections
{
    /// <summary>
    /// A support file of a cloud model (its projection, world file or surface parts), kept in the
    /// model's manifest with the ids that find it again in the cloud and the version last read.
    /// </summary>
    public class Bim360AuxFile
    {
        /// <summary>The file name without its extension, which matches the model's own name.</summary>
        [JsonProperty("FileNameRoot")]
        public string fileNameRoot { get; set; }

        [JsonProperty("FileName")]
        public string fileName { get; set; }

        [JsonProperty("ProjectId")]
        public string projectId { get; set; }

        [JsonProperty("ItemId")]
        public string itemId { get; set; }

        [JsonProperty("StorageUrl")]
        public string StorageUrl { get; set; }

        [JsonProperty("Version")]
        public string version { get; set; }

        /// <summary>A copy of its own, that a model's manifest can change without changing the folder's list.</summary>
        public Bim360AuxFile Copy() => (Bim360AuxFile)MemberwiseClone();
    }
}
