using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  /// <summary>The galleries name an item's text its caption.</summary>
  internal static class GalleryItemMembers
  {
    extension(GalleryItem item)
    {
      internal string Caption => item.Text;
    }
  }
}
