namespace ArcGIS.Desktop.Internal.Core
{
    /// <summary>
    /// BrowsingObjects is 0, so it is the default mode.
    /// </summary>
    public enum BrowseViewMode // #ArcGIS #ProjectItems
    {
        BrowsingObjects = 0,
        BrowsingFiles = 1,
        /// <summary>Objects browsed with only the thumbnails fetched fast (a gallery of templates).</summary>
        FastThumbnails = 2,
    }
}
