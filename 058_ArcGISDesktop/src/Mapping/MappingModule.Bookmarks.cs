namespace ArcGIS.Desktop.Mapping
{
  internal sealed partial class MappingModule
  {
    /// <summary>The bookmark edits of the maps (a map's bookmarks are cleared before it is synchronized with its portal source).</summary>
    private readonly BookmarksManager _bookmarksManager = new BookmarksManager();
  }
}
