using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  /// <summary>
  /// A ribbon gallery of the active map view's bookmarks (the navigate and update galleries): its items are filled
  /// from the view's map each time it opens.
  /// </summary>
  internal abstract class BookmarksGalleryViewModelBase : Gallery
  {
    private readonly bool _showThumbnails;

    /// <param name="alwaysFireOnClick">Choosing the bookmark already chosen acts again.</param>
    /// <param name="showThumbnails">The items show the bookmarks' pictures.</param>
    protected BookmarksGalleryViewModelBase(bool alwaysFireOnClick, bool showThumbnails)
    {
      AlwaysFireOnClick = alwaysFireOnClick;
      _showThumbnails = showThumbnails;
    }

    protected override async void OnDropDownOpened()
    {
      base.OnDropDownOpened();
      Map map = MappingModule.ActiveMapViewInternal?.Map;
      // The map's bookmarks are read from its definition, on the worker thread.
      IEnumerable<Bookmark> bookmarks = map == null ? null : await QueuedTask.Run(() => map.GetBookmarks());
      FillItems(bookmarks);
    }

    /// <summary>The gallery's items: one for each bookmark (none without bookmarks).</summary>
    internal void FillItems(IEnumerable<Bookmark> bookmarks)
    {
      Clear();
      foreach (Bookmark bookmark in bookmarks ?? Enumerable.Empty<Bookmark>())
        Add(new BookmarkGalleryItem(bookmark, _showThumbnails));
      IsInitialized = true;
    }
  }

  /// <summary>A bookmark of a bookmarks gallery, shown by its name.</summary>
  internal sealed class BookmarkGalleryItem : GalleryItem
  {
    internal BookmarkGalleryItem(Bookmark bookmark, bool showThumbnail) : base(bookmark.Name, null, bookmark.Description)
    {
      Bookmark = bookmark;
      if (showThumbnail)
        Thumbnail = bookmark.Thumbnail;
    }

    public Bookmark Bookmark { get; }
  }
}
