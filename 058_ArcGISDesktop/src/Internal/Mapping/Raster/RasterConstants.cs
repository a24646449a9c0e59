/*
 * String keys for raster dataset and raster properties, grouped as dataset location and storage,
 * dimensions and format, sensor and band metadata, tiling and extent, spatial reference,
 * statistics, and processing settings. Each one is a const string, so its value is compiled into
 * every referencing call site, and a changed value takes effect only after those callers are
 * rebuilt. Every value is distinct, so no two keys collide.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Raster;

public static class RasterConstants
{
   
    /// <summary>
    /// Keys about the dataset itself: its type, its folder or database, its mosaic reference and
    /// version, and its boundary, seamline and stereo support.
    /// </summary>
    public const string c_Raster = "Raster";
    public const string c_DatasetType = "DatasetType";
    public const string c_Folder = "Folder";
    public const string c_Database = "Database";
    public const string c_IsReferencedMosaic = "IsReferencedMosaic";
    public const string c_ReferencedMDPath= "ReferencedMDPath";
    public const string c_IsCurrentVersion = "IsCurrentVersion";
    public const string c_HasBoundary = "HasBoundary";
    public const string c_HasSeamline = "HasSeamline";
    public const string c_SupportsStereo = "SupportsStereo";
    /// <summary>
    /// Remote connection keys come as one group of server, user, instance and database.
    /// </summary>
    public const string c_RemoteServer = "RemoteServer";
    public const string c_RemoteUser = "RemoteUser";
    public const string c_RemoteInstance = "RemoteInstance";
    public const string c_RemoteDatabase = "RemoteDatabase";
    public const string c_VersionName = "VersionName";
    
    /// <summary>
    /// Here the identifier and the value differ: c_Cols maps to Columns, while c_Rows matches its
    /// value, Rows. Search by value when tracing a key.
    /// </summary>
    public const string c_Cols = "Columns";
    public const string c_Rows = "Rows";
    public const string c_BandCount = "BandCount";
    public const string c_CellSizeX = "CellSizeX";
    public const string c_CellSizeY = "CellSizeY";
    public const string c_UncompressedSize = "UncompressedSize";
    public const string c_Format = "Format";
    public const string c_SourceType = "SourceType";
    public const string c_PixelType = "PixelType";
    public const string c_PixelDepth = "PixelDepth";
    /// <summary>
    /// Keys for no-data values, the geodata transform, color map, pyramids and compression.
    /// </summary>
    public const string c_NoDataValues = "NoDataValues";
    public const string c_GeoDataXform = "GeoDataXform";
    public const string c_ColorMap = "ColorMap";
    public const string c_PyramidsInfo = "PyramidsInfo";
    public const string c_Compression = "Compression";

    /// <summary>
    /// The capability key and the band-definition key each stand in a group of their own.
    /// </summary>
    public const string c_AllowedMensurationCapabilities = "AllowedMensurationCapabilities";

    public const string c_BandDefinitionKeyword = "BandDefinitionKeyword";

    /// <summary>
    /// Sensor and acquisition metadata keys; from c_BandName on, the keys are per band.
    /// </summary>
    public const string c_SensorName = "SensorName";
    public const string c_ProductName = "ProductName";
    public const string c_AcquisitionDate = "AcquisitionDate";
    public const string c_CloudCover = "CloudCover";
    public const string c_SunAzimuth = "SunAzimuth";
    public const string c_SunElevation = "SunElevation";
    public const string c_SensorAzimuth = "SensorAzimuth";
    public const string c_SensorElevation = "SensorElevation";
    public const string c_OffNadir = "OffNadir";
    public const string c_IPFVersion = "IPFVersion";
    public const string c_ProductID = "ProductID";
    public const string c_LookDirection = "LookDirection";
    public const string c_ProductVersion = "ProductVersion";
    public const string c_Swath = "Swath";
    /// <summary>
    /// Per-band keys: name, wavelength range, radiance and reflectance gain and bias, solar
    /// irradiance, data type and source band index.
    /// </summary>
    public const string c_BandName = "BandName";
    public const string c_Wavelength = "Wavelength";
    public const string c_WavelengthMin = "WavelengthMin";
    public const string c_WavelengthMax = "WavelengthMax";
    public const string c_RadianceGain = "RadianceGain";
    public const string c_ReflectanceGain = "ReflectanceGain";
    public const string c_RadianceBias = "RadianceBias";
    public const string c_ReflectanceBias = "ReflectanceBias";
    public const string c_SolarIrradiance = "SolarIrradiance";
    public const string c_DataType = "DataType";
    public const string c_SourceBandIndex = "SourceBandIndex";
    public const string c_WavelengthInCm = "WavelengthInCm";
    public const string c_Frequency = "Frequency";
    /// <summary>
    /// Tiling and cache keys, including level, scale and resolution.
    /// </summary>
    public const string c_NumberOfTiles = "NumberOfTiles";
    public const string c_DotsPerInch = "DotsPerInch";
    public const string c_Dimensions = "Dimensions";
    public const string c_TileFormat = "TileFormat";
    public const string c_StorageFormat = "StorageFormat";
    public const string c_TileOriginX = "TileOriginX";
    public const string c_TileOriginY = "TileOriginY";
    public const string c_LevelID = "LevelID";
    public const string c_Scale = "Scale";
    public const string c_Resolution = "Resolution";
    public const string c_CacheSize = "CacheSize";
    /// <summary>
    /// Extent edge keys; their values are the bare words Top, Bottom, Left and Right.
    /// </summary>
    public const string c_Top = "Top";
    public const string c_Bottom = "Bottom";
    public const string c_Left = "Left";
    public const string c_Right = "Right";
    /// <summary>
    /// From here the keys describe a spatial reference: coordinate systems, projection, units, and
    /// datum and spheroid parameters.
    /// </summary>
    public const string c_Name = "Name";
    public const string c_ProjectedCoordinateSystem = "ProjectedCoordinateSystem";
    public const string c_GeographicCoordinateSystem = "GeographicCoordinateSystem";
    public const string c_VerticalCoordinateSystem = "VerticalCoordinateSystem";
    public const string c_Projection = "Projection";
    public const string c_PreviousWKID = "PreviousWKID";
    public const string c_Authority = "Authority";
    public const string c_LinearUnit = "LinearUnit";
    public const string c_AngularUnit = "AngularUnit";
    public const string c_ScaleFactor = "ScaleFactor";
    public const string c_PrimeMeridian = "PrimeMeridian";
    public const string c_VerticalShift = "VerticalShift";
    public const string c_Datum = "Datum";
    public const string c_Spheroid = "Spheroid";
    public const string c_SemimajorAxis = "SemimajorAxis";
    public const string c_SemiminorAxis = "SemiminorAxis";
    public const string c_InverseFlattening = "InverseFlattening";
    /// <summary>
    /// Statistics keys, with the skip factors and ignored values placed ahead of the computed
    /// values.
    /// </summary>
    public const string c_Statistics = "Statistics";
    public const string c_SkipFactorX = "SkipFactorX";
    public const string c_SkipFactorY = "SkipFactorY";
    public const string c_IgnoredValues = "IgnoredValues";
    /// <summary>
    /// The value is the shorter IsMdimVariable, not the identifier's spelled-out form.
    /// </summary>
    public const string c_IsMultidimensionalVariable = "IsMdimVariable";
    /// <summary>
    /// c_Min, c_Max and c_StdDeviation map to the full words Minimum, Maximum and
    /// StandardDeviation.
    /// </summary>
    public const string c_Min = "Minimum";
    public const string c_Max = "Maximum";
    public const string c_Mean = "Mean";
    public const string c_StdDeviation = "StandardDeviation";
    public const string c_Description = "Description";
    public const string c_Unit = "Unit";
    /// <summary>
    /// Keys for the standard time and the default variable.
    /// </summary>
    public const string c_StdTime = "StdTime";
    public const string c_DefaultVariable = "DefaultVariable";
    /// <summary>
    /// Processing keys: a process name with its property set, then the individual settings.
    /// </summary>
    public const string c_ProcessName = "ProcessName";
    public const string c_ProcessProps = "ProcessProps";
    /// <summary>
    /// The settings run from orbit correction through noise removal, calibration, filter and noise
    /// models, terrain handling and unit conversion to multitemporal coherence.
    /// </summary>
    public const string c_ApplyOrbitCorrection = "ApplyOrbitCorrection";
    public const string c_OrbitFile = "OrbitFile";
    public const string c_ThermalNoiseRemoval = "ThermalNoiseRemoval";
    public const string c_RadiometricCalibration = "RadiometricCalibration";
    public const string c_CalibrationType = "CalibrationType";
    public const string c_FilterType = "FilterType";
    public const string c_FilterSize = "FilterSize";
    public const string c_NLooks = "NLooks";
    public const string c_DampFactor = "DampFactor";
    public const string c_NoiseVar = "NoiseVar";
    public const string c_NoiseModel = "NoiseModel";
    public const string c_AdditiveNoiseMean = "AdditiveNoiseMean";
    public const string c_MultiplicativeNoiseMean = "MultiplicativeNoiseMean";
    public const string c_TerrainFlatten = "TerrainFlatten";
    public const string c_GeometricTerrainCorrection = "GeometricTerrainCorrection";
    public const string c_UnitConversion = "UnitConversion";
    public const string c_ConversionType = "ConversionType";
    public const string c_MultitemporalCoherence = "MultitemporalCoherence";

}
