using Newtonsoft.Json;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Image
{
    /// <summary>
    /// The image an inspection entry was made on, as it was then: its id in the image source, name
    /// and path (stored with the entry).
    /// </summary>
    internal class ImageSnapshotSourceImage
    {
        [JsonProperty("iid")]
        internal long InspectionImageId { get; set; }

        [JsonProperty("n")]
        internal string Name { get; set; }

        [JsonProperty("p")]
        internal string Path { get; set; }
    }
}
