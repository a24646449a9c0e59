using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
    /// <summary>
    /// interface to help BookmarksWindowView communicate to BookmarksWindow
    /// </summary>
    internal interface IBookmarksDockPane
    {
        /// <summary>
        /// Both names are passed so the pane can find entries stored under the old name.
        /// </summary>
        void OnMapRenamed(string oldName, string newName);
    }
}
