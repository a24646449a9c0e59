using System;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class Map
  {
    /// <summary>The map's bookmarks, in the order its definition keeps them.</summary>
    public ReadOnlyObservableCollection<Bookmark> GetBookmarks()
    {
      var definitions = GetDefinition()?.Bookmarks ?? Array.Empty<CIMBookmark>();
      var bookmarks = definitions.Where(b => b != null).Select(b => new Bookmark(URI, b.Name, b));
      return new ReadOnlyObservableCollection<Bookmark>(new ObservableCollection<Bookmark>(bookmarks));
    }

    /// <summary>Adds a bookmark of the definition to the map (on the worker thread).</summary>
    public void AddBookmark(CIMBookmark bookmark)
    {
      if (bookmark == null)
        throw new ArgumentNullException(nameof(bookmark));
      BookmarksManager.AddBookmarkNative(URI, XmlUtil.SerializeCartoXObject(bookmark));
    }

    /// <summary>Removes the bookmark of the name from the map (on the worker thread); a bookmark the map lacks is left.</summary>
    public void RemoveBookmark(Bookmark bookmark)
    {
      var definitions = GetDefinition()?.Bookmarks;
      int index = definitions == null || bookmark == null ? -1 : Array.FindIndex(definitions, b => b?.Name == bookmark.Name);
      if (index >= 0)
        BookmarksManager.RemoveBookmarkNative(URI, index);
    }
  }
}
