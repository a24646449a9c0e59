namespace ArcGIS.Desktop.Internal.Mapping;

/// <summary>
/// Keeps a bookmark folder's children in step with its map's bookmarks. The folder interfaces name
/// it; its members come with the folder view models that use them.
/// </summary>
internal partial class BookmarkFolderManager
{
}
