namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Controls
{
    /// <summary>
    /// The four corners a resize handle can drag from.
    /// </summary>
    public enum ResizeDirection
    {
        /// <summary>
        /// Top Right direction.
        /// </summary>
        NorthEast,
        /// <summary>
        /// Top Left direction.
        /// </summary>
        NorthWest,
        /// <summary>
        /// Bottom Right direction.
        /// </summary>
        SouthEast,
        /// <summary>
        /// Bottom Left direction.
        /// </summary>
        SouthWest,
    }
}
