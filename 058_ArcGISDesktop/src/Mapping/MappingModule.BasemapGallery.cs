using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  internal sealed partial class MappingModule
  {
    /// <summary>Has the engine download a basemap gallery item's thumbnail to the file; it calls the callback when done.</summary>
    internal static void DownloadBasemapGalleryItemImageAsync(string url, string filePath, string itemID, IImageDownloadCallback callback)
    {
      Current.MapAuthoringService.DownloadBasemapGalleryItemImageAsync(url, filePath, itemID, callback);
    }
  }
}
