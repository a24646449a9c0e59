using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.Map;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Internal.Core;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.Project
{
    /// <summary>
    /// Represents the group layer URI infos pertaining to a specific drone project.
    /// </summary>
    internal class DroneProjectMapLayersInfo : IMapLayersInfo
    {
        /// <summary>
        /// The IDs of the viewers that we cache group layer URIs for.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<int> ViewerIDs { get; set; }

        /// <summary>
        /// The group layer URI for projects.
        /// </summary>
        /// <remarks>This does not include subgroup layers.</remarks>
        [JsonProperty("map")]
        public string MapUri { get; set; }  = string.Empty;

        /// <summary>
        /// The group layer that all drone project sub group layer will be added to.
        /// </summary>
        [JsonProperty("projectData")]
        public string ProjectDataGroupLayerUri { get; set; } = string.Empty;

        /// <summary>
        /// The group layer to add pre-processing data to.
        /// </summary>
        [JsonProperty("preprocData")]
        public string PreprocessingDataGroupLayerUri { get; set; } = string.Empty;

        /// <summary>
        /// The group layer to add inspection data to.
        /// </summary>
        [JsonProperty("inspection")]
        public string InspectionGroupLayerUri { get; set; } = string.Empty;

        /// <summary>
        /// The group layer to add map notes to.
        /// </summary>
        [JsonProperty("mapNotes")]
        public string MapNotesGroupLayerUri { get; set; } = string.Empty;

        /// <summary>
        /// The group layer to add 3D products to.
        /// </summary>
        [JsonProperty("prod3D")]
        public string Product3DGroupLayerUri { get; set; } = string.Empty;

        /// <summary>
        /// The group layer to add products 3D clipping layers to.
        /// </summary>
        [JsonProperty("prodClip3D")]
        public string ProductClipped3DGroupLayerUri { get; set; } = string.Empty;

        /// <summary>
        /// The group layer to add imagery products to.
        /// </summary>
        [JsonProperty("prodRaster")]
        public string ImageryProductsGroupLayerUri { get; set; } = string.Empty;

        /// <summary>
        /// The group layer to add dem products to.
        /// </summary>
        [JsonProperty("prodDem")]
        public string DEMProductsGroupLayerUri { get; set; } = string.Empty;

        /// <summary>
        /// The group layer to add clipped imagery products to.
        /// </summary>
        [JsonProperty("prodClipRaster")]
        public string ClippedImageryProductsGroupLayerUri { get; set; } = string.Empty;

        /// <summary>
        /// The group layer to add clipped vector products to.
        /// </summary>
        [JsonProperty("prodClipVector")]
        public string ClippedVectorProductsGroupLayerUri { get; set; } = string.Empty;

        /// <summary>
        /// The group layer to add clipped dem products to.
        /// </summary>
        [JsonProperty("prodClipDEM")]
        public string ClippedDEMProductsGroupLayerUri { get; set; } = string.Empty;

        /// <summary>
        /// The group layer to add vector products to.
        /// </summary>
        [JsonProperty("prodVector")]
        public string VectorProductsGroupLayerUri { get; set; } = string.Empty;
    }
}
