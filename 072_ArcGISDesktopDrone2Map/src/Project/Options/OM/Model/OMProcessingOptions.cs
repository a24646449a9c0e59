using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model
{
    /// <summary>
    /// The processing options of a project of the engine, kept in the project's processing options
    /// file: the resources processing may use and the options of each processing step.
    /// </summary>
    internal partial class OMProcessingOptions
    {
        /// <summary>
        /// The processors that processing may use; 0 for all.
        /// </summary>
        [JsonProperty("cpus")]
        public int ResourcesCPUs { get; set; }

        /// <summary>
        /// How dense the point clouds of the products are.
        /// </summary>
        [JsonProperty("density")]
        public DenseMatchingQualityEnum PointCloudDensity { get; set; } = DenseMatchingQualityEnum.MEDIUM;

        [JsonProperty("computeCameraModel")]
        public ComputeCameraModelParameters ComputeCameraModelParameters { get; set; } = new ComputeCameraModelParameters();

        [JsonProperty("computeBlockAdjustment")]
        public ComputeBlockAdjustmentParameters ComputeBlockAdjustmentParameters { get; set; } = new ComputeBlockAdjustmentParameters();

        [JsonProperty("detectControl")]
        public DetectControlParameters DetectControlParameters { get; set; } = new DetectControlParameters();

        [JsonProperty("rollingShutterImagesExport")]
        public RollingShutterImagesExportParameters RollingShutterImagesExportParameters { get; set; } = new RollingShutterImagesExportParameters();

        [JsonProperty("thermalImagesExport")]
        public ThermalImagesExportParameters ThermalImagesExportParameters { get; set; } = new ThermalImagesExportParameters();

        [JsonProperty("generateLasPointCloud")]
        public GenerateLasPointCloudParameters GenerateLasPointCloudParameters { get; set; } = new GenerateLasPointCloudParameters();

        /// <summary>
        /// The image collection's options; null until they are set.
        /// </summary>
        [JsonProperty("imageCollection")]
        public ImageCollectionParameters ImageCollectionParameters { get; set; }

        /// <summary>
        /// A copy made through the options' JSON, which the options pages change before they are
        /// applied.
        /// </summary>
        public OMProcessingOptions Clone()
        {
            return JsonConvert.DeserializeObject<OMProcessingOptions>(JsonConvert.SerializeObject(this));
        }
    }
}
