using System;
using System.IO;
using System.Windows.Media.Imaging;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  /// <summary>
  /// An item of the basemap gallery: an online basemap of the active portal (by its item id) or a
  /// basemap map of the project (by its map path). The engine calls it back when its thumbnail
  /// has been downloaded.
  /// </summary>
  internal class BasemapGalleryItemViewModel : GalleryItem, IImageDownloadCallback
  {
    public BasemapGalleryItemViewModel(MapProjectItem mapItem, string group)
      : base(mapItem?.Name, null, mapItem?.Name, group)
    {
      LocalBasemapProjectItem = mapItem;
      IsCIMBasemap = true;
      ItemIdOrURL = mapItem?.Path;
    }

    public BasemapGalleryItemViewModel(IOnlineItemInterop onlineItem, string group)
      : base(onlineItem.GetTitle(), null, onlineItem.GetSnippet(), group)
    {
      ItemIdOrURL = onlineItem.GetItemId();
      ThumbnailQuery = onlineItem.GetThumbnailQuery();
      ThumbnailPath = onlineItem.GetThumbnailFilePath();
      Is3DBasemap = !onlineItem.GetIs2DBasemap();
    }

    /// <summary>True for a basemap map of the project, false for an online basemap.</summary>
    public bool IsCIMBasemap { get; }

    public bool Is3DBasemap { get; }

    /// <summary>The online item's id, or the project basemap's map path.</summary>
    public string ItemIdOrURL { get; }

    /// <summary>The query the online item's thumbnail is downloaded with.</summary>
    public string ThumbnailQuery { get; }

    /// <summary>Where the online item's thumbnail is (or will be) on disk.</summary>
    public string ThumbnailPath { get; private set; }

    public MapProjectItem LocalBasemapProjectItem { get; }

    /// <summary>Shows the thumbnail at ThumbnailPath.</summary>
    public void RefreshPreviewImage() => RefreshPreviewImage(ThumbnailPath);

    /// <summary>Shows the image file as the item's picture; a missing file leaves the picture as it is.</summary>
    public void RefreshPreviewImage(string fileName)
    {
      if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
        return;
      ThumbnailPath = fileName;
      var image = new BitmapImage();
      image.BeginInit();
      image.CacheOption = BitmapCacheOption.OnLoad;
      image.UriSource = new Uri(fileName);
      image.EndInit();
      image.Freeze();
      Icon = image;
      Thumbnail = image;
      NotifyPropertyChanged(nameof(Icon));
    }

    public void OnImageDownloaded(string itemID)
    {
      if (itemID == ItemIdOrURL)
        System.Windows.Application.Current?.Dispatcher.BeginInvoke(new Action(() => RefreshPreviewImage()));
    }
  }
}
