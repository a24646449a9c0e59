using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project.Templates;
using ArcGIS.Desktop.Drone2Map.RadiometricCalibration;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Drone2Map.Project
{
    /// <summary>
    /// One project template parsed from a row; the sub-configs read fixed column positions from the
    /// same array.
    /// </summary>
    public class RigProjectTemplate
    {
        /// <summary>
        /// The default template
        /// </summary>
        internal Drone2MapTemplateEnum ProjectTemplate { get; set; }

        /// <summary>
        /// The sensor type we are dealing with
        /// </summary>
        internal SensorTypeEnum SensorType { get; set; }

        /// <summary>
        /// The file filter to use when browsing for input files
        /// </summary>
        internal List<string> FileFilter {  get; set; }

        /// <summary>
        /// The MS product that maps to this template
        /// </summary>
        internal string MSProduct { get; set; }

        /// <summary>
        /// Supports reflectance calibration
        /// </summary>
        public bool SupportsCalibration { get; set; }

        /// <summary>
        /// Supports dense reconstruction
        /// </summary>
        public bool AllowDense { get; set; }

        /// <summary>
        /// Supports 3D Textured mesh
        /// </summary>
        public bool Allow3D { get; set; }

        /// <summary>
        /// The ortho configuration
        /// </summary>
        public RigOrthoConfig OrthoConfig { get; set; }

        /// <summary>
        /// The DEM configuration
        /// </summary>
        public RigDEMConfig DEMConfig { get; set; }

        public static RigProjectTemplate CreateProjectTemplate(string[] items)
        {
            RigProjectTemplate pTemplate = null;
            try
            {
                // Enum.Parse is case-sensitive here, so a column must match a member name exactly
                // or accept its numeric value.
                Drone2MapTemplateEnum template = (Drone2MapTemplateEnum)Enum.Parse(typeof(Drone2MapTemplateEnum), items[3]);
                var sensorType = (SensorTypeEnum)Enum.Parse(typeof(SensorTypeEnum), items[4]);
                // Filters are ';'-separated, for example "*.jpg;*.tif" gives two entries.
                var fileFilter = items[5].Split(';').ToList();
                var msProduct = items[6];
                var supportsCalibration = bool.Parse(items[7]);
                var allowDense = bool.Parse(items[8]);
                var allow3D = bool.Parse(items[9]);
                // The ortho and DEM parsers catch their own errors and return null, so the
                // template can be built with a null OrthoConfig or DEMConfig.
                var orthoConfig = RigOrthoConfig.CreateOrthoConfig(items);
                var demConfig = RigDEMConfig.CreateDEMConfig(items);
                pTemplate = new RigProjectTemplate
                {
                    ProjectTemplate = template,
                    SensorType = sensorType,
                    FileFilter = fileFilter,
                    MSProduct = msProduct,
                    SupportsCalibration = supportsCalibration,
                    AllowDense = allowDense,
                    Allow3D = allow3D,
                    OrthoConfig = orthoConfig,
                    DEMConfig = demConfig
                };
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(RigProjectTemplate), nameof(CreateProjectTemplate), ServiceContracts.ApplicationLoggerType.Main);
            }
            return pTemplate;
        }

        public RigProjectTemplate Clone()
        {
            // Clone dereferences FileFilter, so it throws if that is null; a null OrthoConfig or
            // DEMConfig is kept as null.
            return new RigProjectTemplate
            {
                ProjectTemplate = ProjectTemplate,
                SensorType = SensorType,
                FileFilter = FileFilter.ToList(),
                MSProduct = MSProduct,
                SupportsCalibration = SupportsCalibration,
                AllowDense = AllowDense,
                Allow3D = Allow3D,
                OrthoConfig = OrthoConfig?.Clone(),
                DEMConfig = DEMConfig?.Clone()
            };

        }
    }

    /// <summary>
    /// Band layout and mosaic options for the orthomosaic, read from columns 10 to 16.
    /// </summary>
    public class RigOrthoConfig
    {
        /// <summary>
        /// A collection of band names - in order of band index
        /// </summary>
        public List<string> BandNames { get; set; }

        /// <summary>
        /// The number of bands
        /// </summary>
        public int BandCount { get { return BandNames.Count; } }

        /// <summary>
        /// Band wavelengths
        /// </summary>
        public List<Tuple<double, double>> Wavelengths { get; set; }

        /// <summary>
        /// Requires statistics before processing the ortho mosaic
        /// </summary>
        public bool RequiresStats { get; set; }

        /// <summary>
        /// Requires color balance before processing the ortho mosaic
        /// </summary>
        public bool RequiresColorBalance { get; set; }

        /// <summary>
        /// The ortho mosaic raster stretch type
        /// </summary>
        internal RasterStretchType RasterStretchType { get; set; }

        /// <summary>
        /// The default red band index.
        /// </summary>
        public int? RedBandIndex { get; set; }
        public int? GreenBandIndex { get; set; }
        public int? BlueBandIndex { get; set; }

        /// <summary>
        /// For sensors supporting reflectance calibration, this is the default quantity type 
        /// </summary>
        public RadiometricQuantityTypeEnum DefaultRadiometricQuantityType { get; set; }

        public static RigOrthoConfig CreateOrthoConfig(string[] items)
        {
            RigOrthoConfig rigOrtho = null;
            try
            {
                // Band names are ';'-separated in band index order.
                var bandNames = items[10].Split(';').ToList();
                var wavelengthStrings = items[11].Split(';').ToList();
                var wavelengths = new List<Tuple<double, double>>();
                foreach (var w in wavelengthStrings)
                {
                    // Each wavelength is "low-high", for example "450-500" gives (450, 500);
                    // entries that do not parse are skipped, so Wavelengths can be shorter than
                    // BandNames.
                    var temp = w.Split('-');
                    // A piece with no '-' is skipped like any other entry that does not parse.
                    if(temp.Length >= 2 && double.TryParse(temp[0], out double low) && double.TryParse(temp[1], out double high))
                    {
                        wavelengths.Add(new Tuple<double, double>(low, high));
                    }
                }
                var reqStats = bool.Parse(items[12]);
                var reqCB = bool.Parse(items[13]);
                var rstType = (RasterStretchType)Enum.Parse(typeof(RasterStretchType), items[14]);
                var rqt = (RadiometricQuantityTypeEnum)Enum.Parse(typeof(RadiometricQuantityTypeEnum), items[15]);
                int? redIndex = null;
                int? greenIndex = null;
                int? blueIndex = null;

                // The RGB column needs exactly three ';'-separated values, such as "2;1;0"; any
                // other count leaves all three indexes null.
                var rgbString = items[16].Split(';').ToList();
                if (rgbString.Count == 3)
                {
                    // Each index is parsed on its own, so one bad value nulls only that band.
                    if(int.TryParse(rgbString[0], out int red))
                    {
                        redIndex = red;
                    }
                    if (int.TryParse(rgbString[1], out int green))
                    {
                        greenIndex = green;
                    }
                    if (int.TryParse(rgbString[2], out int blue))
                    {
                        blueIndex = blue;
                    }
                }

                rigOrtho = new RigOrthoConfig
                {
                    BandNames = bandNames,
                    Wavelengths = wavelengths,
                    RequiresStats = reqStats,
                    RequiresColorBalance = reqCB,
                    RasterStretchType = rstType,
                    DefaultRadiometricQuantityType = rqt,
                    RedBandIndex = redIndex,
                    GreenBandIndex = greenIndex,
                    BlueBandIndex = blueIndex
                };
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(RigOrthoConfig), nameof(CreateOrthoConfig), ServiceContracts.ApplicationLoggerType.Main);
            }

            return rigOrtho;
        }
        public RigOrthoConfig Clone()
        {
            return new RigOrthoConfig
            {
                BandNames = BandNames.ToList(),
                Wavelengths = Wavelengths.ToList(),
                RequiresStats = RequiresStats,
                RequiresColorBalance = RequiresColorBalance,
                RasterStretchType = RasterStretchType,
                DefaultRadiometricQuantityType = DefaultRadiometricQuantityType,
                RedBandIndex = RedBandIndex,
                GreenBandIndex = GreenBandIndex,
                BlueBandIndex = BlueBandIndex
            };
        }
    }

    public class RigDEMConfig
    {
        /// <summary>
        /// True when the rig supports deriving the DEM from the point cloud
        /// </summary>
        public bool SupportsGenerateFromPointCloud { get; set; }


        /// <summary>
        /// Reads column 17 as a bool; a missing or bad value logs and returns null.
        /// </summary>
        public static RigDEMConfig CreateDEMConfig(string[] items)
        {
            RigDEMConfig rigDEM = null;

            try
            {
                var supportsGenerate = bool.Parse(items[17]);

                rigDEM = new RigDEMConfig
                {
                    SupportsGenerateFromPointCloud = supportsGenerate,
                };
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(RigDEMConfig), nameof(CreateDEMConfig), ServiceContracts.ApplicationLoggerType.Main);
            }
            return rigDEM;
        }
        public RigDEMConfig Clone()
        {
            return new RigDEMConfig
            {
                SupportsGenerateFromPointCloud = SupportsGenerateFromPointCloud,
            };
        }
    }

}
