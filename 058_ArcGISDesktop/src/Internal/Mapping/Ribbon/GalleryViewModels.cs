/*
 * Two bookmark galleries share a base class and differ in what a click does. The navigate gallery
 * zooms the active map view to the clicked bookmark and ignores any failure. The update gallery
 * overwrites the clicked bookmark from the active map view and reports a failure with a trace line
 * and an error message box. Each one first calls the base click handler, then acts only when the
 * item is a BookmarkGalleryItem that has a bookmark.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.Properties;
using ArcGIS.Desktop.Mapping;
using System;
using System.Diagnostics;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  internal class BookmarksNavigateGalleryViewModel : BookmarksGalleryViewModelBase
  {
    public BookmarksNavigateGalleryViewModel() : base(true, true)
    {
    }

    protected override async void OnClick(GalleryItem item)
    {
      base.OnClick(item);
      BookmarkGalleryItem myItem = item as BookmarkGalleryItem;
      try
      {
        //Zoom to the bookmark.
        if (myItem != null && myItem.Bookmark != null)
        {
          // Errors are caught here because an exception escaping an async void method would be
          // raised on the UI synchronization context.
          await BookmarksManager.ZoomToBookmarkAsync(myItem.Bookmark, MappingModule.ActiveMapViewInternal, true, Progressor.None);
        }
      }
      catch
      {

      }
    }
  }

  internal class BookmarksUpdateGalleryViewModel : BookmarksGalleryViewModelBase
  {
    public BookmarksUpdateGalleryViewModel() : base(false, false)
    {
    }

    protected override async void OnClick(GalleryItem item)
    {
      base.OnClick(item);
      BookmarkGalleryItem myItem = item as BookmarkGalleryItem;
      //Update it with the map view.
      if (myItem != null && myItem.Bookmark != null)
      {
        try
        {
          await BookmarksManager.UpdateBookmarkFromViewerAsync(myItem.Bookmark, MappingModule.ActiveMapViewInternal, Progressor.None);
        }
        catch (Exception ex)
        {
          // The full exception is written to the trace, while the user sees only the short error
          // text.
          Trace.WriteLine(string.Format("{0}: {1}", Resources.BookmarkUpdateError, ex.ToString()));
          DialogManager.ShowMessageBox(Resources.BookmarkUpdateError, Resources.BookmarkDefaultName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
        }
      }
    }
  }
}
