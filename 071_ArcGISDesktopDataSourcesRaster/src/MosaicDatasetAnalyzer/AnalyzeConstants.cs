/*
 * String constants for a mosaic dataset analyzer. They include the Analyze Mosaic Dataset tool
 * name and the checker keywords passed to it, and the geoprocessing tool names used to run fixes
 * or select items. The rest are the property sheet and page IDs, command IDs and icon resource
 * names.
 */
namespace ArcGIS.Desktop.DataSourcesRaster.MosaicDatasetAnalyzer
{
    /// <summary>
    /// Having no access modifier, the class is internal. Each const value is compiled into every
    /// place that uses it.
    /// </summary>
    static class AnalyzeConstants
    {
        /// <summary>
        /// Tool names follow the geoprocessing form ToolName_toolboxalias; every one here uses the
        /// management toolbox alias.
        /// </summary>
        public const string c_AnalyzeMosaicDatasetTool = "AnalyzeMosaicDataset_management";
        /// <summary>
        /// These are plain uppercase keywords. Each must match exactly the token the analyze tool
        /// expects, because nothing here checks it.
        /// </summary>
        public const string c_AnalyzeChecker_FootprintGeometry = "FOOTPRINT";
        public const string c_AnalyzeChecker_FunctionChains = "FUNCTION";
        public const string c_AnalyzeChecker_Raster = "RASTER";
        public const string c_AnalyzeChecker_Paths = "PATHS";
        public const string c_AnalyzeChecker_SourceValidity = "SOURCE_VALIDITY";
        public const string c_AnalyzeChecker_Stale = "STALE";
        public const string c_AnalyzeChecker_Pyramids = "PYRAMIDS";
        public const string c_AnalyzeChecker_Statistics = "STATISTICS";
        public const string c_AnalyzeChecker_Performance = "PERFORMANCE";
        public const string c_AnalyzeChecker_Information = "INFORMATION";

        // For execute or select items GP Tools
        public const string c_GPToolName_AddRasters = "AddRastersToMosaicDataset_management";
        /// <summary>
        /// Most constant names mirror their tool names. The exception is
        /// c_GPToolName_BuildPyramidsAndStats, which maps to BuildPyramidsAndStatistics_management.
        /// </summary>
        public const string c_GPToolName_CalculateCellSizeRanges = "CalculateCellSizeRanges_management";
        public const string c_GPToolName_BuildFootprints = "BuildFootprints_management";
        public const string c_GPToolName_SynchronizeMosaicDataset = "SynchronizeMosaicDataset_management";
        public const string c_GPToolName_BuildOverviews = "BuildOverviews_management";
        public const string c_GPToolName_BuildBoundary = "BuildBoundary_management";
        public const string c_GPToolName_CalculateStatistics = "CalculateStatistics_management";
        public const string c_GPToolName_RemoveRasters = "RemoveRastersFromMosaicDataset_management";
        public const string c_GPToolName_BuildPyramidsAndStats = "BuildPyramidsAndStatistics_management";
        public const string c_GPToolName_RepairGeometry = "RepairGeometry_management";
        public const string c_GPToolName_BuildItemCache = "BuildItemCache_management";
        public const string c_GPToolName_BuildSeamlines = "BuildSeamlines_management";

        // Mosaic Dataset Properties
        public const string c_MD_Properties_Sheet = "esri_datasourcesraster_mosaicproperties_PropertySheet";
        /// <summary>
        /// The page IDs share the esri_datasourcesraster_ prefix with the sheet ID above.
        /// </summary>
        public const string c_PropertiesPage_General = "esri_datasourcesraster_mosaicPropertyPage";
        public const string c_PropertiesPage_Default = "esri_datasourcesraster_mosaicDefaultsPropertyPage";

        // For both Add-In and Inline Toggle controls
        public const string c_Repair_Paths_ID = "esri_MosaicDataset_RepairMDPathsButton";
        /// <summary>
        /// Unlike the sheet and page IDs, these command IDs do not carry the datasourcesraster
        /// prefix.
        /// </summary>
        public const string c_SelectAssociated_ID = "esri_SelectAssociatedItems";

        // Some Images
        public const string c_GenericGPTool_Icon = "GeoprocessingTool16";
        /// <summary>
        /// Every icon name in this group ends in 16.
        /// </summary>
        public const string c_AddRasters_Icon = "AddRaster16";
        public const string c_BuildFootprints_Icon = "BuildFootprint16";
        public const string c_BuildOverViews_Icon = "BuildOverview16";
        public const string c_RemoveRasters_Icon = "RemoveRaster16";
        public const string c_MosaicProperties_Icon = "GenericProperties16";
        public const string c_Help_Icon = "HelpSystemBlue16";
    }
}
