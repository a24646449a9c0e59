using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ServiceContracts;

namespace ArcGIS.Desktop.Mapping
{
  internal partial class BookmarksManager
  {
    /// <summary>Sends the map view to the bookmark's camera; false without a view or a camera.</summary>
    internal static async Task<bool> ZoomToBookmarkAsync(Bookmark bookmark, MapViewInternal mapView, bool animate, Progressor progressor)
    {
      if (mapView == null || bookmark == null)
        return false;
      return await mapView.ZoomToBookmark(bookmark, animate);
    }

    /// <summary>
    /// Overwrites the bookmark (found in its map by name) with the map view's current camera, as an operation of the
    /// view's map that can be undone.
    /// </summary>
    internal static async Task UpdateBookmarkFromViewerAsync(Bookmark bookmark, MapViewInternal mapView, Progressor progressor)
    {
      var map = mapView?.Map;
      if (map == null || bookmark == null)
        return;
      // The map's definition is read on the worker thread.
      int index = await QueuedTask.Run(() => Array.FindIndex(map.GetDefinition()?.Bookmarks ?? Array.Empty<CIMBookmark>(), b => b?.Name == bookmark.Name));
      var bookmarkInfo = new BookmarkInfo { name = bookmark.Name, mapPath = bookmark.MapURI, description = bookmark.Description, index = index };
      await map.OperationManager.DoAsync(new UpdateBookmarkOperation(mapView.ViewerID, false, bookmarkInfo, true, progressor));
    }
  }
}
