using System.Collections.Generic;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Model
{
    /// <summary>
    /// The tags that sharing puts on new portal items by default, kept in the settings as JSON.
    /// </summary>
    internal class SharingTags
    {
        [JsonProperty("tags")]
        public List<string> Tags { get; set; } = new List<string>();

        public SharingTags()
        {
        }

        public SharingTags(List<string> tags)
        {
            Tags = tags ?? new List<string>();
        }

        public string ToJson() => JsonConvert.SerializeObject(this);

        public static SharingTags Parse(string json) => JsonConvert.DeserializeObject<SharingTags>(json);
    }
}
