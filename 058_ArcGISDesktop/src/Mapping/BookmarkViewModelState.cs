namespace ArcGIS.Desktop.Mapping
{
    /// <summary>
    /// State of a bookmark view model.
    /// </summary>
    internal enum BookmarkViewModelState
    {
        /// <summary>
        /// Explicit values keep Normal as the last state, at 3.
        /// </summary>
        Creating = 0,
        Deleting = 1,
        Updating = 2,
        Normal = 3
    }
}
