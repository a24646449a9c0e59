namespace ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster
{
    /// <summary>
    /// Keys and keywords read from multidimensional raster info structures; the strings must match
    /// those keys exactly.
    /// </summary>
    static class MdimConstants
    {
        internal const string c_Default = "DEFAULT";
        internal const string c_Variables = "Variables";
        internal const string c_DimensionExtents = "DimensionExtents";

        internal const string c_StarChar = "*";

        // [Dimension Definition] keywords
        // Time (HasOneTimeValue=true) and Range (HasRange=true)
        // mean the dimension is visualized (as a slider, etc.)
        internal const string c_HasOneTimeValue = "HasOneTimeValue";
        /// <summary>
        /// HasTime says a dimension carries time values; StdTime is the key that holds them.
        /// </summary>
        internal const string c_HasTime = "HasTime";
        internal const string c_StdTime = "StdTime";

        // NetCDF only: IsTimeValueInterval is used together with c_StdTime.
        // If it is true, then the single times in that dimension is interval
        // (defined in the attribute file ../info/*.adf).
        internal const string c_IsTimeValueInterval = "IsTimeValueInterval";

        /// <summary>
        /// HasRange marks a range dimension; RangeDimensionName says which dimension it is.
        /// </summary>
        internal const string c_HasRange = "HasRangeDimension";
        internal const string c_RangeDimensionName = "RangeDimensionName";

        /// <summary>
        /// The Z dimension keys follow the same pattern as the time ones.
        /// </summary>
        internal const string c_HasOneZValue = "HasOneZValue";
        internal const string c_StdZ = "StdZ";
        internal const string c_IsRangeValueInterval = "IsRangeValueInterval";

        // Define Trend Analysis Parameters from Multidimensional Info structure
        // API will read and define options according to the parameters
        internal const string c_TrendParameters = "TrendParameters";

        // Define CCDC Analysis Parameters from Multidimensional Info structure
        // API will read and define options according to the parameters
        internal const string c_CCDCParameters = "ChangeAnalysisParameters";

        // Is output raster a multidimensional raster without variable? (But has dimensions)
        // So ":*/:*" should be applied
        internal const string c_IsOutputWithoutVariable = "IsOutputWithoutVariable";
        /// <summary>
        /// Key for the name of the template used to make the output.
        /// </summary>
        internal const string c_TemplateName = "TemplateName";
    }
}
