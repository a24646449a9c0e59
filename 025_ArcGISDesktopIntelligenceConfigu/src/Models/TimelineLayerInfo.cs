using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Intelligence.Configuration.Models
{
    /// <summary>
    /// One layer of a stored (legacy) timeline: the layer's URI, the fields that name and group its
    /// items, and the layer itself once it has been found in the map.
    /// </summary>
    internal class TimelineLayerInfo
    {
        public string URI { get; set; }

        /// <summary>The name the layer's lane and timeline layer are given; blank gives the default name.</summary>
        public string SelectedLayerValue { get; set; }

        public string DisplayField { get; set; }

        public string CategoryField { get; set; }

        public string SelectedCategoryFieldValue { get; set; }

        public bool IsSelectable { get; set; } = true;

        /// <summary>The layer of <see cref="URI"/> in the map; not stored.</summary>
        [JsonIgnore]
        public FeatureLayer SelectedLayerItem { get; set; }
    }
}
