/*
 * Exposes the texts of the ortho mapping and reality mapping workspaces as read-only static
 * properties, one per resource key. A property read calls GetResourceString with the key literal,
 * which reads the calling thread's CurrentUICulture and asks the shared ResourceManager. That
 * ResourceManager is created on the first read and kept in _resourceManager. No state other than
 * that manager is held, so there is no required call order and no text is cached here. A culture
 * change applies to the next read, while strings already handed out keep their text.
 */
namespace ArcGIS.Desktop.DataSourcesRaster.LocalResources
{
    /// <summary>
    /// The strings of the ortho mapping and reality mapping workspaces, their wizards, products and tools, looked up by name in the culture of the calling thread.
    /// </summary>
    internal static class OrthoMappingResources
    {
        /// <summary>
        /// Null until the first property read; after that it refers to the one manager every
        /// property in this class uses.
        /// </summary>
        private static global::System.Resources.ResourceManager _resourceManager;

        /// <summary>
        /// The null-coalescing assignment builds the manager once and stores it. The base name
        /// literal has to match the embedded resource's name in this class's assembly; otherwise
        /// lookups throw MissingManifestResourceException instead of returning text.
        /// </summary>
        private static global::System.Resources.ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new global::System.Resources.ResourceManager("ArcGIS.Desktop.DataSourcesRaster.LocalResources.OrthoMappingResources", typeof(OrthoMappingResources).Assembly));

        /// <summary>
        /// Lookups are case-sensitive because IgnoreCase is left at its default of false, so a key
        /// that differs only in letter case from the resource entry gives null. For example, a
        /// thread whose UI culture is de-DE gets the de-DE text, else the de text, else the neutral
        /// text.
        /// </summary>
        private static string GetResourceString(string key) =>
            ResourceManager.GetString(key, global::System.Threading.Thread.CurrentThread.CurrentUICulture);

        public static string AboveSL => GetResourceString("AboveSL");

        public static string ActivePortalIsNotTheHostingPortal => GetResourceString("ActivePortalIsNotTheHostingPortal");

        public static string AddImageCollectionBrowserTitle => GetResourceString("AddImageCollectionBrowserTitle");

        /// <summary>
        /// AddOMWks, AddOMWksDesc and AddRMWksDesc are separate keys, so the OM and RM variants are
        /// translated and fall back independently. No key is derived from another.
        /// </summary>
        public static string AddOMWks => GetResourceString("AddOMWks");

        public static string AddOMWksDesc => GetResourceString("AddOMWksDesc");

        public static string AddOrthoWorkspace => GetResourceString("AddOrthoWorkspace");

        public static string AddRMWksDesc => GetResourceString("AddRMWksDesc");

        /// <summary>
        /// AddRealityWorkspace and AddOrthoWorkspace are resolved on their own, apart from
        /// AddWorkspace; nothing in this class composes one text from the others.
        /// </summary>
        public static string AddRealityWorkspace => GetResourceString("AddRealityWorkspace");

        public static string AddWorkspace => GetResourceString("AddWorkspace");

        public static string AdjQuick => GetResourceString("AdjQuick");

        public static string AuxInputs => GetResourceString("AuxInputs");

        public static string BelowSL => GetResourceString("BelowSL");

        public static string CCD => GetResourceString("CCD");

        public static string CalibrateUsingPanels => GetResourceString("CalibrateUsingPanels");

        /// <summary>
        /// A label and its tooltip are two keys. When a culture supplies only one of them, only
        /// that one comes from it, and the other falls back to a parent culture by itself.
        /// </summary>
        public static string CalibrateUsingPanelsInfoTooltip => GetResourceString("CalibrateUsingPanelsInfoTooltip");

        public static string CameraDiffMsg => GetResourceString("CameraDiffMsg");

        public static string CameraFile => GetResourceString("CameraFile");

        /// <summary>
        /// Cancel and OK here come only from this class's resource file, so their texts are
        /// whatever that file holds for the current culture.
        /// </summary>
        public static string Cancel => GetResourceString("Cancel");

        public static string CellsizeAsFactor => GetResourceString("CellsizeAsFactor");

        public static string Coarse => GetResourceString("Coarse");

        public static string ColorBalancing => GetResourceString("ColorBalancing");

        public static string ComputingBlockAdj => GetResourceString("ComputingBlockAdj");

        public static string ComputingGCPs => GetResourceString("ComputingGCPs");

        public static string CopyingOMWks => GetResourceString("CopyingOMWks");

        public static string CopyingRMWks => GetResourceString("CopyingRMWks");

        public static string CorrectionFeatures => GetResourceString("CorrectionFeatures");

        public static string CreatingHostedISForProduct => GetResourceString("CreatingHostedISForProduct");

        public static string CreatingOrthoWorkspace => GetResourceString("CreatingOrthoWorkspace");

        public static string CreatingRealityWorkspace => GetResourceString("CreatingRealityWorkspace");

        public static string DEMProduct => GetResourceString("DEMProduct");

        public static string DEMWarning => GetResourceString("DEMWarning");

        public static string DSM => GetResourceString("DSM");

        public static string DTM => GetResourceString("DTM");

        public static string DeleteImageCollection => GetResourceString("DeleteImageCollection");

        public static string DigitalNumber => GetResourceString("DigitalNumber");

        public static string EGM96 => GetResourceString("EGM96");

        /// <summary>
        /// East, North, South and West are four separate keys scattered through the alphabetical
        /// run, and each direction is looked up on its own.
        /// </summary>
        public static string East => GetResourceString("East");

        public static string EditCameraModel => GetResourceString("EditCameraModel");

        public static string EditGPSRef => GetResourceString("EditGPSRef");

        public static string ElevationSource => GetResourceString("ElevationSource");

        public static string ExportGCPs => GetResourceString("ExportGCPs");

        public static string ExportVexcelCameraInfo => GetResourceString("ExportVexcelCameraInfo");

        public static string FailedToCreateHostedISForProduct => GetResourceString("FailedToCreateHostedISForProduct");

        public static string FailedToDelete => GetResourceString("FailedToDelete");

        public static string FailedToDeleteItem => GetResourceString("FailedToDeleteItem");

        public static string FailedToGetCPsAsJSON => GetResourceString("FailedToGetCPsAsJSON");

        public static string FailedToPaste => GetResourceString("FailedToPaste");

        public static string FailedToRename => GetResourceString("FailedToRename");

        public static string FiducialResiduals => GetResourceString("FiducialResiduals");

        public static string FieldOfView => GetResourceString("FieldOfView");

        public static string FilmCoordinateSystem => GetResourceString("FilmCoordinateSystem");

        /// <summary>
        /// The digits are part of the key, so the resource entry must be named exactly
        /// FocalLength35 for this property to return text.
        /// </summary>
        public static string FocalLength35 => GetResourceString("FocalLength35");

        public static string GPSVCSConsistentWithDEMMsg => GetResourceString("GPSVCSConsistentWithDEMMsg");

        public static string GeneratingAdjReport => GetResourceString("GeneratingAdjReport");

        public static string GeneratingDEM => GetResourceString("GeneratingDEM");

        public static string GeneratingOM => GetResourceString("GeneratingOM");

        public static string GeneratingSeamlines => GetResourceString("GeneratingSeamlines");

        public static string HasProcessInProgress => GetResourceString("HasProcessInProgress");

        /// <summary>
        /// High, Precise, Coarse and Ultra are independent keys, and their order in this class
        /// carries no meaning, since lookup is by name only.
        /// </summary>
        public static string High => GetResourceString("High");

        public static string ImageDataPath => GetResourceString("ImageDataPath");

        public static string ImageExclusionHeight => GetResourceString("ImageExclusionHeight");

        public static string ImageExclusionHeightTooltip => GetResourceString("ImageExclusionHeightTooltip");

        public static string ImageServiceRequestSizeRestrictionWarningMsg => GetResourceString("ImageServiceRequestSizeRestrictionWarningMsg");

        public static string ImportGeolocation => GetResourceString("ImportGeolocation");

        public static string ImportOMWks => GetResourceString("ImportOMWks");

        public static string ImportOMWksDesc => GetResourceString("ImportOMWksDesc");

        public static string ImportOrthoWorkspace => GetResourceString("ImportOrthoWorkspace");

        public static string ImportRMWksDesc => GetResourceString("ImportRMWksDesc");

        public static string ImportRealityWorkspace => GetResourceString("ImportRealityWorkspace");

        public static string ImportVexcelCameraInfo => GetResourceString("ImportVexcelCameraInfo");

        public static string ImportWorkspace => GetResourceString("ImportWorkspace");

        /// <summary>
        /// Even the longest keys are plain literals. A key that is one letter off still compiles
        /// and simply returns null at run time.
        /// </summary>
        public static string IncompatibleOMWksSelectedForImportAsRM => GetResourceString("IncompatibleOMWksSelectedForImportAsRM");

        public static string IncompatibleVCSErrorMsg => GetResourceString("IncompatibleVCSErrorMsg");

        public static string InvalidGPSInfoTopLevelWarning => GetResourceString("InvalidGPSInfoTopLevelWarning");

        public static string ItemIsAProtectedItem => GetResourceString("ItemIsAProtectedItem");

        public static string MATPrjFile => GetResourceString("MATPrjFile");

        public static string MaskPolygons => GetResourceString("MaskPolygons");

        public static string MatchATCameraFileInfoTooltip => GetResourceString("MatchATCameraFileInfoTooltip");

        public static string MatchControlPoints => GetResourceString("MatchControlPoints");

        public static string NewOMWks => GetResourceString("NewOMWks");

        public static string NewOMWksDesc => GetResourceString("NewOMWksDesc");

        public static string NewRMWksDesc => GetResourceString("NewRMWksDesc");

        /// <summary>
        /// None also exists in StereoResources, but that one is read from StereoResources' own
        /// resource file, so the two texts may differ.
        /// </summary>
        public static string None => GetResourceString("None");

        public static string North => GetResourceString("North");

        public static string OK => GetResourceString("OK");

        public static string OpeningOrthoWorkspace => GetResourceString("OpeningOrthoWorkspace");

        public static string OpeningRealityWorkspace => GetResourceString("OpeningRealityWorkspace");

        public static string PhotoFile => GetResourceString("PhotoFile");

        public static string PossibleFixForHostedISCreationFailure => GetResourceString("PossibleFixForHostedISCreationFailure");

        public static string Precise => GetResourceString("Precise");

        public static string ProceedWithAvailableValidVCSWarningMsg => GetResourceString("ProceedWithAvailableValidVCSWarningMsg");

        public static string ProcessingFolder => GetResourceString("ProcessingFolder");

        public static string ProcessingFolderInfoTooltip => GetResourceString("ProcessingFolderInfoTooltip");

        public static string ProductAdvancedSettingsInfoMsg => GetResourceString("ProductAdvancedSettingsInfoMsg");

        public static string ProductBoundary => GetResourceString("ProductBoundary");

        public static string ProjectFile => GetResourceString("ProjectFile");

        public static string ProjectFileOrFolder => GetResourceString("ProjectFileOrFolder");

        public static string QueryCameraInfos => GetResourceString("QueryCameraInfos");

        public static string QueryControlPoints => GetResourceString("QueryControlPoints");

        public static string RQTemperature => GetResourceString("RQTemperature");

        public static string Radiance => GetResourceString("Radiance");

        public static string RadiometricQuantityType => GetResourceString("RadiometricQuantityType");

        public static string RadiometricQuantityTypeInfoTooltip => GetResourceString("RadiometricQuantityTypeInfoTooltip");

        /// <summary>
        /// Reflectance is likewise repeated in SpectralAnalysisResources, which has its own
        /// resource file, so changing one translation leaves the other as it is.
        /// </summary>
        public static string Reflectance => GetResourceString("Reflectance");

        public static string SatWksElevationSrcInfoTooltip => GetResourceString("SatWksElevationSrcInfoTooltip");

        public static string South => GetResourceString("South");

        public static string SyncControlPoints => GetResourceString("SyncControlPoints");

        public static string Ultra => GetResourceString("Ultra");

        public static string Unused => GetResourceString("Unused");

        public static string UseDEMProducts => GetResourceString("UseDEMProducts");

        public static string UseLiDAR => GetResourceString("UseLiDAR");

        public static string UseLiDARInfoTooltip => GetResourceString("UseLiDARInfoTooltip");

        public static string UseProductDEMFromPreviousStep => GetResourceString("UseProductDEMFromPreviousStep");

        /// <summary>
        /// Used and Unused are distinct keys, and neither text is produced by adding or removing a
        /// prefix from the other.
        /// </summary>
        public static string Used => GetResourceString("Used");

        public static string VexcelAuxInputTooltip => GetResourceString("VexcelAuxInputTooltip");

        public static string VexcelImportFailed => GetResourceString("VexcelImportFailed");

        public static string WaterbodyAccuracyTooltip => GetResourceString("WaterbodyAccuracyTooltip");

        public static string WaterbodyFeatures => GetResourceString("WaterbodyFeatures");

        public static string West => GetResourceString("West");

        public static string WksBandComboInfoTooltip => GetResourceString("WksBandComboInfoTooltip");

        public static string WksBuildPyramidsInfoTooltip => GetResourceString("WksBuildPyramidsInfoTooltip");

        public static string WksCalculateStatsInfoTooltip => GetResourceString("WksCalculateStatsInfoTooltip");

        public static string WksElevationSrcInfoTooltip => GetResourceString("WksElevationSrcInfoTooltip");

        public static string WksEstimateStatsInfoTooltip => GetResourceString("WksEstimateStatsInfoTooltip");

        public static string WksProcessingTemplatesInfoTooltip => GetResourceString("WksProcessingTemplatesInfoTooltip");

        /// <summary>
        /// From here on the properties leave alphabetical order. That has no effect, because each
        /// property resolves its key by name and declaration order is irrelevant to lookup.
        /// </summary>
        public static string WorkspaceExists => GetResourceString("WorkspaceExists");

        public static string WorkspaceConfigurationPageTitle => GetResourceString("WorkspaceConfigurationPageTitle");

        public static string WorkspaceImportDataPageTitle => GetResourceString("WorkspaceImportDataPageTitle");

        public static string WorkspaceImageCollectionPageTitle => GetResourceString("WorkspaceImageCollectionPageTitle");

        public static string WorkspaceImageCollectionSubPage2Title => GetResourceString("WorkspaceImageCollectionSubPage2Title");

        /// <summary>
        /// SketchCalibArea, ResetCalibArea and their two Desc keys resolve independently, so a
        /// missing entry yields null only for that one property.
        /// </summary>
        public static string SketchCalibArea => GetResourceString("SketchCalibArea");

        public static string SketchCalibAreaDesc => GetResourceString("SketchCalibAreaDesc");

        public static string CalibAreaDisabledTooltip => GetResourceString("CalibAreaDisabledTooltip");

        public static string ResetCalibArea => GetResourceString("ResetCalibArea");

        public static string ResetCalibAreaDesc => GetResourceString("ResetCalibAreaDesc");

        public static string ZoomFull => GetResourceString("ZoomFull");

        /// <summary>
        /// Like every property here, ZoomFull and ZoomFullTooltip do a fresh lookup on each read.
        /// ResourceManager keeps the resource sets it has loaded for each culture, so repeated
        /// reads do not reload the resources.
        /// </summary>
        public static string ZoomFullTooltip => GetResourceString("ZoomFullTooltip");
    }
}
