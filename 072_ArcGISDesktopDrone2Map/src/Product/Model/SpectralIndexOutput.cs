using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    /// <summary>
    /// A spectral index layer (NDVI, SAVI, ...) computed from an imagery product by the indices
    /// gallery; clipping it gives the clipped index layer of its kind.
    /// </summary>
    internal class SpectralIndexOutput : VirtualRasterLayerOutput, IClipSource
    {
        public SpectralIndexOutput(ProjectProductTypeEnum type, ProjectProductTypeEnum clippedType, string label)
        {
            Type = type;
            DerivedClippedProductType = clippedType;
            Label = label;
        }

        [JsonIgnore]
        public ProjectProductTypeEnum DerivedClippedProductType { get; }

        /// <summary>
        /// The type of the project product whose layer the index was computed from.
        /// </summary>
        [JsonProperty("lyrSrcType")]
        public ProjectProductTypeEnum? LayerSourceType { get; private set; }

        /// <summary>
        /// The path of the project product whose layer the index was computed from.
        /// </summary>
        [JsonProperty("lyrSrc")]
        public string LayerSourcePath { get; private set; }

        public void SetLayerSource(IProjectOutput source)
        {
            LayerSourceType = source?.Type;
            LayerSourcePath = source?.OutputPath;
        }
    }

    /// <summary>
    /// A spectral index layer over a clipped imagery product, or the clipped copy of an index layer.
    /// </summary>
    internal class ClippedSpectralIndexOutput : SpectralIndexOutput, IClippedVirtualRasterOutput
    {
        public ClippedSpectralIndexOutput(ProjectProductTypeEnum type, string label) : base(type, type, label)
        {
            Flags |= ProjectOutputFlags.ClippedOutput | ProjectOutputFlags.DoNotClip;
        }

        /// <summary>
        /// Set when the layer was computed from the gallery over a clipped product rather than
        /// clipped from an index layer.
        /// </summary>
        [JsonProperty("fromGallery")]
        public bool WasAddedFromGallery { get; set; }
    }
}
