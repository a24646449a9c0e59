namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.ContentProviders
{
    /// <summary>
    /// How a grid selection change combines with the current selection.
    /// </summary>
    internal enum ProFlexGridSelectionOperation
    {
        NewSelection,
        AddSelection,
        RemoveSelection
    }

    /// <summary>
    /// Enum specifies which thumbnail should be selected after navigation
    /// </summary>
    internal enum ThumbnailSelectedMode
    {
        /// <summary>
        /// After moving, either keep the last viewed image selected or clear the selection.
        /// </summary>
        SELECTED_IMAGE, // Last viewed image
        NONE            // Nothing should be selected
    } 
}
