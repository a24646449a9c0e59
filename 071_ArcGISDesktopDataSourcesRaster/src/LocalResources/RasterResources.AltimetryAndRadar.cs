/*
 * Exposes a long list of display strings as static read-only properties on a partial class. Each
 * property forwards one fixed key to GetResourceString and returns whatever that call yields,
 * without changing it. Nothing is cached at this level, so every read performs a fresh lookup. The
 * returned text can change only through the resource data or through GetResourceString itself.
 * Each key literal is spelled exactly like the property that passes it, so call sites and resource
 * entries can be matched by a plain text search. Callers need no setup or call order beyond
 * whatever GetResourceString requires.
 */
using System.Resources;

namespace ArcGIS.Desktop.DataSourcesRaster.LocalResources {

  /// <summary>
  /// Immutable string resources used by this assembly.
  /// </summary>
  internal partial class RasterResources {

    /// <summary>
    /// The expression body runs on each access, so two reads of this property make two
    /// GetResourceString calls rather than reusing a stored string. Every property below follows
    /// the same pattern.
    /// </summary>
    public static string VerticalTransformations
      => GetResourceString("VerticalTransformations");

    /// <summary>
    /// The ACS-prefixed properties take no arguments and pass only their key, so they carry
    /// resource text alone. This includes the ones named after secrets or keys further down, such
    /// as ACSClientSecret and ACSSecretAccessKey; no user-entered value passes through this class.
    /// </summary>
    public static string ACSAuthentication
      => GetResourceString("ACSAuthentication");

    public static string ACSServicePrincipal
      => GetResourceString("ACSServicePrincipal");

    public static string ACSTenantID
      => GetResourceString("ACSTenantID");

    public static string ACSClientID
      => GetResourceString("ACSClientID");

    public static string ACSClientSecret
      => GetResourceString("ACSClientSecret");

    public static string ACSAccessKeyID
      => GetResourceString("ACSAccessKeyID");

    public static string ACSBucketName
      => GetResourceString("ACSBucketName");

    public static string ACSConnFileName
      => GetResourceString("ACSConnFileName");

    public static string ACSRegion
      => GetResourceString("ACSRegion");

    public static string ACSSecretAccessKey
      => GetResourceString("ACSSecretAccessKey");

    public static string ACSServiceEndpoint
      => GetResourceString("ACSServiceEndpoint");

    public static string ACSServiceProvider
      => GetResourceString("ACSServiceProvider");

    public static string CreateACSTitle
      => GetResourceString("CreateACSTitle");

    public static string RepairACSTitle
      => GetResourceString("RepairACSTitle");

    public static string ACSProviderOptions
      => GetResourceString("ACSProviderOptions");

    /// <summary>
    /// The X and Y pairs here and further down, such as PPXMicrons/PPYMicrons, StrideX/StrideY and
    /// TileSizeX/TileSizeY, are separate keys. Each axis label therefore resolves on its own and
    /// can differ in the resource data.
    /// </summary>
    public static string PPXMicrons
      => GetResourceString("PPXMicrons");

    public static string PPYMicrons
      => GetResourceString("PPYMicrons");

    public static string FieldOptional
      => GetResourceString("FieldOptional");

    public static string FieldRequired
      => GetResourceString("FieldRequired");

    public static string GTRedefinedWarningMsg
      => GetResourceString("GTRedefinedWarningMsg");

    public static string NeedsSRTransformsWarningMsgDrone
      => GetResourceString("NeedsSRTransformsWarningMsgDrone");

    /// <summary>
    /// The key is a plain string literal rather than nameof. Renaming this or any other property in
    /// a refactor leaves the looked-up key unchanged, and the resource entry must keep matching the
    /// literal, not the new name.
    /// </summary>
    public static string AllFilesFilter
      => GetResourceString("AllFilesFilter");

    public static string GRIBFilter => GetResourceString("GRIBFilter");

    public static string HDFFilter => GetResourceString("HDFFilter");

    public static string NetCDFFilter => GetResourceString("NetCDFFilter");

    public static string NeighborKernelBrowserTitle
      => GetResourceString("NeighborKernelBrowserTitle");

    public static string NeighborKernelSaveAsTitle
      => GetResourceString("NeighborKernelSaveAsTitle");

    public static string ImportFromMDimRaster
      => GetResourceString("ImportFromMDimRaster");

    public static string FailedToRepairMosaicDatasetPath
      => GetResourceString("FailedToRepairMosaicDatasetPath");

    public static string MdimMatchVars => GetResourceString("MdimMatchVars");

    public static string MdimRules => GetResourceString("MdimRules");

    public static string MdimUnionDims => GetResourceString("MdimUnionDims");

    public static string TableLoadingErrorMsg
      => GetResourceString("TableLoadingErrorMsg");

    public static string SelectProcessingTemplate =>
      GetResourceString("SelectProcessingTemplate");

    public static string MultidimensionalRasterMultipleVars =>
      GetResourceString("MultidimensionalRasterMultipleVars");

    public static string VectorFieldMagDir =>
      GetResourceString("VectorFieldMagDir");

    public static string VectorFieldUV => GetResourceString("VectorFieldUV");

    public static string FailedToValidate => GetResourceString("FailedToValidate");

    public static string ErrorUnspecified => GetResourceString("ErrorUnspecified");

    public static string ImageFormat => GetResourceString("ImageFormat");

    public static string OutputFolder => GetResourceString("OutputFolder");

    public static string RotationAngle => GetResourceString("RotationAngle");

    public static string StrideX => GetResourceString("StrideX");

    public static string StrideY => GetResourceString("StrideY");

    public static string TileSizeX => GetResourceString("TileSizeX");

    public static string TileSizeY => GetResourceString("TileSizeY");

    public static string ImageSpace => GetResourceString("ImageSpace");

    public static string MapSpace => GetResourceString("MapSpace");

    public static string PixelSpace => GetResourceString("PixelSpace");

    public static string ReferenceSystem => GetResourceString("ReferenceSystem");

    public static string IAExLicNotAvailable => GetResourceString("IAExLicNotAvailable");

    public static string IAOrSAExLicNotAvailable =>
      GetResourceString("IAOrSAExLicNotAvailable");

    public static string AdvancedOpts => GetResourceString("AdvancedOpts");

    /// <summary>
    /// The RasterAnalysisEnv keys, including the ParallelProcessingFactor one further down, are
    /// ordinary lookups. They hold no defaults, ranges or validation for the settings they label.
    /// </summary>
    public static string RasterAnalysisEnvNumberOfRetries =>
      GetResourceString("RasterAnalysisEnvNumberOfRetries");

    public static string RasterAnalysisEnvRecycleInterval =>
      GetResourceString("RasterAnalysisEnvRecycleInterval");

    public static string Required => GetResourceString("Required");

    public static string Colormap => GetResourceString("Colormap");

    public static string ColorRamp => GetResourceString("ColorRamp");

    public static string ColorSchemeType => GetResourceString("ColorSchemeType");

    public static string Absent => GetResourceString("Absent");

    public static string Present => GetResourceString("Present");

    /// <summary>
    /// These properties take no arguments and pass none to GetResourceString. If a credit-related
    /// resource value contains composite-format placeholders, the caller must fill them, for
    /// example with string.Format.
    /// </summary>
    public static string CreditEstimationFailed =>
      GetResourceString("CreditEstimationFailed");

    public static string CreditsRequired => GetResourceString("CreditsRequired");

    public static string CreditUsageInfo => GetResourceString("CreditUsageInfo");

    public static string Gigapixels => GetResourceString("Gigapixels");

    public static string OperationConsumesCreditsMsg =>
      GetResourceString("OperationConsumesCreditsMsg");

    public static string ShowCredits => GetResourceString("ShowCredits");

    public static string TotalPixels => GetResourceString("TotalPixels");

    public static string WebTiledImageryLayerDesc =>
      GetResourceString("WebTiledImageryLayerDesc");

    public static string WebTiledImageryLayerTitle =>
      GetResourceString("WebTiledImageryLayerTitle");

    public static string CostFactor => GetResourceString("CostFactor");

    public static string OriginalRD => GetResourceString("OriginalRD");

    public static string RTScientificDataIgnoreScalingCheckBox =>
      GetResourceString("RTScientificDataIgnoreScalingCheckBox");

    public static string MaskMaxValue => GetResourceString("MaskMaxValue");

    public static string MaskMinValue => GetResourceString("MaskMinValue");

    public static string MaskValidRange => GetResourceString("MaskValidRange");

    public static string SurfaceReflectance => GetResourceString("SurfaceReflectance");

    public static string RasterAnalysisEnvParallelProcessingFactor =>
      GetResourceString("RasterAnalysisEnvParallelProcessingFactor");

    public static string AggregationDefinition =>
      GetResourceString("AggregationDefinition");

    public static string PurViewImageDataPath => GetResourceString("PurViewImageDataPath");

    public static string PurViewPixelSize => GetResourceString("PurViewPixelSize");

    public static string PurViewPixelSizeError =>
      GetResourceString("PurViewPixelSizeError");

    public static string PurViewPixelSizeErrorHeader =>
      GetResourceString("PurViewPixelSizeErrorHeader");

    public static string PurViewImageDataPathBrowseTitle =>
      GetResourceString("PurViewImageDataPathBrowseTitle");

    public static string MODParamsCaption => GetResourceString("MODParamsCaption");

    public static string PARParamsCaption => GetResourceString("PARParamsCaption");

    public static string MODFormatExtension => GetResourceString("MODFormatExtension");

    public static string AerialDigital => GetResourceString("AerialDigital");

    public static string AerialScanned => GetResourceString("AerialScanned");

    public static string MODImageryType => GetResourceString("MODImageryType");

    public static string ResamplingTypeMajority => GetResourceString("ResamplingTypeMajority");

    public static string ResamplingType => GetResourceString("ResamplingType");

    public static string UnselectAll => GetResourceString("UnselectAll");

    /// <summary>
    /// The ChangeDetection keys pair an algorithm name with a setting in a single key string. Each
    /// one is looked up independently, so adding a sibling needs a property of this shape plus a
    /// resource entry under the identical key.
    /// </summary>
    public static string ChangeDetectionLandTrendrMinObservations =>
      GetResourceString("ChangeDetectionLandTrendrMinObservations");

    public static string ChangeDetectionCCDCMinSlices =>
      GetResourceString("ChangeDetectionCCDCMinSlices");

    public static string ChangeDetectionCCDCTimeRange =>
      GetResourceString("ChangeDetectionCCDCTimeRange");

    public static string ChangeDetectionCCDCNoTime =>
      GetResourceString("ChangeDetectionCCDCNoTime");

    public static string ChangeDetectionBuildTranspose =>
      GetResourceString("ChangeDetectionBuildTranspose");

    public static string WebDynamicImageLayerTitle =>
      GetResourceString("WebDynamicImageLayerTitle");

    public static string ConfirmationPromptOnBigAGOLRAJobs =>
      GetResourceString("ConfirmationPromptOnBigAGOLRAJobs");

    public static string AGOLJobCreditsExceedsLimitConfimationMsg =>
      GetResourceString("AGOLJobCreditsExceedsLimitConfimationMsg");

    public static string EnableCustomColorSchemes => GetResourceString("EnableCustomColorSchemes");

    public static string Classify => GetResourceString("Classify");

    public static string Discrete => GetResourceString("Discrete");

    public static string Stretched => GetResourceString("Stretched");

    public static string UniqueValue => GetResourceString("UniqueValue");

    public static string ACSACL => GetResourceString("ACSACL");

    public static string ACSHeaders => GetResourceString("ACSHeaders");

    public static string ACSMetadata => GetResourceString("ACSMetadata");

    public static string ACSProperties => GetResourceString("ACSProperties");

    public static string ACSStatus => GetResourceString("ACSStatus");

    public static string ACSTags => GetResourceString("ACSTags");

    public static string ACSFindConfigurationProperties => GetResourceString("ACSFindConfigurationProperties");

    public static string ZArrFilter => GetResourceString("ZArrFilter");

    /// <summary>
    /// The five BandName properties are independent lookups. They carry no band order or index, so
    /// any ordering a caller needs must come from the caller, not from this list.
    /// </summary>
    public static string BandNameBlue => GetResourceString("BandNameBlue");

    public static string BandNameGreen => GetResourceString("BandNameGreen");

    public static string BandNameNearInfrared => GetResourceString("BandNameNearInfrared");

    public static string BandNameRed => GetResourceString("BandNameRed");

    public static string BandNameRedEdge => GetResourceString("BandNameRedEdge");

    public static string TrajectoryProductFilter => GetResourceString("TrajectoryProductFilter");

    public static string RegACSAsDataStoreTitle => GetResourceString("RegACSAsDataStoreTitle");

    public static string Enhanced => GetResourceString("Enhanced");

    /// <summary>
    /// The FreqBand, Reduced, Standard and Enhanced properties form one block, and their keys keep
    /// the digits and letter suffixes exactly as written. For example, FreqBand20Ku looks up
    /// "FreqBand20Ku", so a resource entry spelled any other way would not be the one this property
    /// reads.
    /// </summary>
    public static string FreqBand1C => GetResourceString("FreqBand1C");

    public static string FreqBand1Hz => GetResourceString("FreqBand1Hz");

    public static string FreqBand40Hz => GetResourceString("FreqBand40Hz");

    public static string FreqBand1Ku => GetResourceString("FreqBand1Ku");

    public static string FreqBand20C => GetResourceString("FreqBand20C");

    public static string FreqBand20Ku => GetResourceString("FreqBand20Ku");

    public static string Reduced => GetResourceString("Reduced");

    public static string Standard => GetResourceString("Standard");

    public static string FreqAndBand => GetResourceString("FreqAndBand");

    /// <summary>
    /// The variable labels from here to OtherVariables are separate properties with no grouping
    /// data. Membership in a list such as the predefined variables is decided wherever these
    /// strings are consumed, not here.
    /// </summary>
    public static string RasterVariable => GetResourceString("RasterVariable");

    public static string PredefinedVariables => GetResourceString("PredefinedVariables");

    public static string SurfElev => GetResourceString("SurfElev");

    public static string SurfBackscatterCoeff => GetResourceString("SurfBackscatterCoeff");

    public static string SeaSurfHeight => GetResourceString("SeaSurfHeight");

    public static string SeaSurfHeightAnomaly => GetResourceString("SeaSurfHeightAnomaly");

    public static string SigWaveHeight => GetResourceString("SigWaveHeight");

    public static string OceanSurfBackscatterCoeff => GetResourceString("OceanSurfBackscatterCoeff");

    public static string SeaIceSurfElev => GetResourceString("SeaIceSurfElev");

    public static string SeaIceSurfHeightAnomaly => GetResourceString("SeaIceSurfHeightAnomaly");

    public static string SeaIceConcentration => GetResourceString("SeaIceConcentration");

    public static string SeaIceSurfaceBackscatter => GetResourceString("SeaIceSurfaceBackscatter");

    public static string IceSheetSurfaceElev => GetResourceString("IceSheetSurfaceElev");

    public static string IceSheetSurfaceBackscatter => GetResourceString("IceSheetSurfaceBackscatter");

    public static string IceSurfaceElev => GetResourceString("IceSurfaceElev");

    public static string IceSurfaceBackscatterCoeff => GetResourceString("IceSurfaceBackscatterCoeff");

    public static string WindSpeed => GetResourceString("WindSpeed");

    public static string IcebergElev => GetResourceString("IcebergElev");

    public static string OceanSurfaceElev => GetResourceString("OceanSurfaceElev");

    public static string OceanHighestElev => GetResourceString("OceanHighestElev");

    public static string OceanLowestElev => GetResourceString("OceanLowestElev");

    public static string MeanSeaSurfaceElev => GetResourceString("MeanSeaSurfaceElev");

    public static string InlandWaterSurfaceHeight => GetResourceString("InlandWaterSurfaceHeight");

    public static string OtherVariables => GetResourceString("OtherVariables");

    public static string Tiled => GetResourceString("Tiled");

    /// <summary>
    /// The four RTLASDClassType keys are independent lookups. Nothing here ties them to class
    /// codes, so a caller mapping a code to a label must choose the property itself.
    /// </summary>
    public static string RTLASDClassTypeIgnoredGround => GetResourceString("RTLASDClassTypeIgnoredGround");

    public static string RTLASDClassTypeOverheadStructure => GetResourceString("RTLASDClassTypeOverheadStructure");

    public static string RTLASDClassTypeSnow => GetResourceString("RTLASDClassTypeSnow");

    public static string RTLASDClassTypeTemporalExclusion => GetResourceString("RTLASDClassTypeTemporalExclusion");

    public static string CryosatLRM => GetResourceString("CryosatLRM");

    public static string CryosatSAR => GetResourceString("CryosatSAR");

    public static string CryosatSIN => GetResourceString("CryosatSIN");

    /// <summary>
    /// The underscore belongs to both the property name and the key string, as in ICESat1_GLAH12
    /// looking up "ICESat1_GLAH12". The resource entries must carry the same underscore, and the
    /// same holds for the ICESat2_ keys below.
    /// </summary>
    public static string ICESat1_GLAH12 => GetResourceString("ICESat1_GLAH12");

    public static string ICESat1_GLAH13 => GetResourceString("ICESat1_GLAH13");

    public static string ICESat1_GLAH14 => GetResourceString("ICESat1_GLAH14");

    public static string ICESat1_GLAH15 => GetResourceString("ICESat1_GLAH15");

    public static string ICESat2_ATL06 => GetResourceString("ICESat2_ATL06");

    public static string ICESat2_ATL07 => GetResourceString("ICESat2_ATL07");

    public static string ICESat2_ATL08 => GetResourceString("ICESat2_ATL08");

    public static string ICESat2_ATL09 => GetResourceString("ICESat2_ATL09");

    public static string ICESat2_ATL10 => GetResourceString("ICESat2_ATL10");

    public static string ICESat2_ATL11 => GetResourceString("ICESat2_ATL11");

    public static string ICESat2_ATL12 => GetResourceString("ICESat2_ATL12");

    public static string ICESat2_ATL13 => GetResourceString("ICESat2_ATL13");

    public static string ICESat2_ATL22 => GetResourceString("ICESat2_ATL22");

    public static string ICESat2_Tracks => GetResourceString("ICESat2_Tracks");

    /// <summary>
    /// The six ICESat2_GT properties run 1L, 1R, 2L, 2R, 3L, 3R. They are individual properties
    /// with no collection, so iterating over all of them means listing each one by name.
    /// </summary>
    public static string ICESat2_GT1L => GetResourceString("ICESat2_GT1L");

    public static string ICESat2_GT1R => GetResourceString("ICESat2_GT1R");

    public static string ICESat2_GT2L => GetResourceString("ICESat2_GT2L");

    public static string ICESat2_GT2R => GetResourceString("ICESat2_GT2R");

    public static string ICESat2_GT3L => GetResourceString("ICESat2_GT3L");

    public static string ICESat2_GT3R => GetResourceString("ICESat2_GT3R");

    public static string ImportTrajectoryVariables => GetResourceString("ImportTrajectoryVariables");

    public static string PlantAreaIndex => GetResourceString("PlantAreaIndex");

    public static string FoliageHeightDiversity => GetResourceString("FoliageHeightDiversity");
    public static string AbovegroundBiomassDensity => GetResourceString("AbovegroundBiomassDensity");
    public static string CanopyHeight => GetResourceString("CanopyHeight");
    public static string GroundElevation => GetResourceString("GroundElevation");
    public static string LandSurfaceElevation => GetResourceString("LandSurfaceElevation");
    public static string CanopyElevation => GetResourceString("CanopyElevation");
    /// <summary>
    /// Six polarization labels, HH, HV, CH, CV, VH and VV, are followed by a separate
    /// RTRadarPolarizationType key. Each is fetched by its own literal, so adding a combination
    /// needs a new property and a matching resource entry.
    /// </summary>
    public static string RTRadarPolarizationHH => GetResourceString("RTRadarPolarizationHH");
    public static string RTRadarPolarizationHV => GetResourceString("RTRadarPolarizationHV");
    public static string RTRadarPolarizationCH => GetResourceString("RTRadarPolarizationCH");
    public static string RTRadarPolarizationCV => GetResourceString("RTRadarPolarizationCV");
    public static string RTRadarPolarizationVH => GetResourceString("RTRadarPolarizationVH");
    public static string RTRadarPolarizationVV => GetResourceString("RTRadarPolarizationVV");
    public static string RTRadarPolarizationType => GetResourceString("RTRadarPolarizationType");
    /// <summary>
    /// Sixteen properties suffixed 0 through 9 and then A through F form this run. Each is a
    /// separate member, so code that picks one from a computed value has to name the property
    /// directly rather than index into them.
    /// </summary>
    public static string RTRadar0 => GetResourceString("RTRadar0");
    public static string RTRadar1 => GetResourceString("RTRadar1");
    public static string RTRadar2 => GetResourceString("RTRadar2");
    public static string RTRadar3 => GetResourceString("RTRadar3");
    public static string RTRadar4 => GetResourceString("RTRadar4");
    public static string RTRadar5 => GetResourceString("RTRadar5");
    public static string RTRadar6 => GetResourceString("RTRadar6");
    public static string RTRadar7 => GetResourceString("RTRadar7");
    public static string RTRadar8 => GetResourceString("RTRadar8");
    public static string RTRadar9 => GetResourceString("RTRadar9");
    public static string RTRadarA => GetResourceString("RTRadarA");
    public static string RTRadarB => GetResourceString("RTRadarB");
    public static string RTRadarC => GetResourceString("RTRadarC");
    public static string RTRadarD => GetResourceString("RTRadarD");
    public static string RTRadarE => GetResourceString("RTRadarE");
    public static string RTRadarF => GetResourceString("RTRadarF");
    /// <summary>
    /// The RTRadarRCM keys mix size-style suffixes such as 5m, 16m, 50m and 100m with HV and
    /// LowNoise. They are listed out of numeric order, which has no effect because each one is
    /// looked up only by its own key.
    /// </summary>
    public static string RTRadarRCM5m => GetResourceString("RTRadarRCM5m");
    public static string RTRadarRCMHV => GetResourceString("RTRadarRCMHV");
    public static string RTRadarRCMLowNoise => GetResourceString("RTRadarRCMLowNoise");
    public static string RTRadarRCM100m => GetResourceString("RTRadarRCM100m");
    public static string RTRadarRCM50m => GetResourceString("RTRadarRCM50m");
    /// <summary>
    /// This is the last property in the partial. Any new key added after it follows the same
    /// one-line form and needs a resource entry spelled identically to its literal.
    /// </summary>
    public static string RTRadarRCM16m => GetResourceString("RTRadarRCM16m");
  }
}
