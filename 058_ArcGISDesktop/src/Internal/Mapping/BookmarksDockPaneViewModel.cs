namespace ArcGIS.Desktop.Internal.Mapping;

/// <summary>
/// The bookmarks pane the items belong to. The items name it; its members come with the pane's
/// view that uses them.
/// </summary>
internal partial class BookmarksDockPaneViewModel
{
}
