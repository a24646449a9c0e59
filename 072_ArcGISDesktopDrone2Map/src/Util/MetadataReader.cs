/*
 * Newtonsoft.Json fills these types from a JSON object whose "images" array lists entries, each
 * with an OBJECTID, a path and a numeric category.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Util
{

    class ImageCollection
    {
        [JsonProperty("images")]
        public List<Image> Images { get; set; }
    }

    public class Image
    {
        [JsonProperty("OBJECTID")]
        public long ObjectID { get; set; }

        [JsonProperty("path")]
        public string Path { get; set; }

        [JsonProperty("category")]
        public long Category { get; set; }
    }


}
