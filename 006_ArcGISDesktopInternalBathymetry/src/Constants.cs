/*
 * Holds the shared identifiers and numeric values used across the bathymetry add-in: module, data
 * and condition IDs, an extension code, names of custom catalog items and fields, and keys plus a
 * default for draw-order weight.
 */
namespace ArcGIS.Desktop.Internal.Bathymetry
{
    /// <summary>
    /// Global constant values.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// Every member is a const, so C# copies its value into each calling assembly at compile
        /// time, and changing a value means rebuilding the code that uses it.
        /// </summary>
        public const string BathymetryModuleName = "esri_bathymetry_bathymetryModule";
        public const string BathymetryDataPresent =  "esri_bathymetry_data";
        public const string BathymetryComposeCondition = "esri_bathymetry_pushToComposeCondition";
        public const string BathymetryRemoveModelCondition = "esri_bathymetry_removeModelCondition";
        public const int BathymetryExtensionCode = 69;
        public const string BathymetryLicenseStateID = "esri_bathymetry_licenseCondition";

        // Custom BIS Items.
        public const string BisCatalog = "BisCatalog";
        public const string BisBDI = "BisBDI";
        public const string BisDetails = "BisDetails";
        public const string FieldsToDisplay = "FieldsToDisplay";
        public const string OBJECTID = "OBJECTID";
        public const string GlobalID = "GlobalID";
        public const string BisDatasetID = "BisDatasetId";
        public const string BIS_Dataset_Status = "BIS_Dataset_Status";

        public const string CDDrawOrderWeight = "cd_draworder";
        public const string CDItemName = "cd_itemname";
        public const string CDItemType = "cd_itemtype";
        /// <summary>
        /// Typed as long rather than int, so any field or setting that receives it has to accept a
        /// 64-bit value.
        /// </summary>
        public const long DefaultDrawOrderWeight = 4000;
    }
}
