namespace ArcGIS.Desktop.Mapping.Events
{
    /// <summary>
    /// Indicate which Type of formatting was changed.
    /// </summary>
    public enum MapUnitFormatChanged
    {
        /// <summary>
        /// Location Format changed
        /// </summary>
        Location,

        /// <summary>
        /// Elevation Format changed
        /// </summary>
        Elevation
    }
}
