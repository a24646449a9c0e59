namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Panes
{
    /// <summary>
    /// enum defines the current mode of the inspection report page
    /// </summary>
    internal enum InspectionReportMode
    {
        /// <summary>
        /// default mode for report page
        /// </summary>
        CreateNewInspection,

        /// <summary>
        /// mode for adding an inspection feature.
        /// </summary>
        AddFeature,

        /// <summary>
        /// mode for adding a measurement.
        /// </summary>
        AddMeasurement,

        /// <summary>
        /// mode define that the Field define is being opened.
        /// </summary>
        DefineFields,

        /// <summary>
        /// mode for importing from a feature class.
        /// </summary>
        ImportFromFeatureClass,

        /// <summary>
        /// mode define that the import from schema is being opened
        /// </summary>
        ImportFromSchema,
    }
}
