using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters
{
    /// <summary>
    /// The options of the camera model computation (the initial adjustment of the images): the GPS
    /// accuracy that decides the matching neighborhood, whether the camera model is refined and at
    /// which image size, the tie point resolution, and whether the images' orientations and rolling
    /// shutter correction are used.
    /// </summary>
    internal class ComputeCameraModelParameters : SensorCalibrationBaseParameters
    {
        public static string DefaultGpsAccuracyType => GPSAccuracyEnum.HIGH.ToString();

        /// <summary>RTK positions: the adjustment holds the image positions fixed.</summary>
        public static string FixedGpsAccuracyType => GPSAccuracyEnum.VERY_HIGH.ToString();

        public string GpsAccuracyType { get; set; } = DefaultGpsAccuracyType;

        /// <summary>"REFINE" or "NO_REFINE".</summary>
        public string Refine { get; set; } = "REFINE";

        /// <summary>1 for the original image size, 2 for double (RefineAdjustmentScaleEnum).</summary>
        public int RefineSize { get; set; } = (int)RefineAdjustmentScaleEnum.OriginalImageSize;

        public ImageScaleEnum InitialTiepointResolution { get; set; } = ImageScaleEnum.SourceResolutionX8;

        public bool UseImageOrientations { get; set; }

        public bool? RollingShutterMode { get; set; }

        /// <summary>The largest residual, in pixels, that a tie point may keep (as the block adjustment's).</summary>
        public double MaximumResidual { get; set; } = 5;

        /// <summary>Drops the images that stand off the flight strips from the adjustment.</summary>
        public bool RemoveOffStripImages { get; set; }

        /// <summary>Matches tie points by brute force; a developer setting of the same name turns it on.</summary>
        [JsonIgnore]
        public bool BruteForceMatching { get; set; }
    }
}
