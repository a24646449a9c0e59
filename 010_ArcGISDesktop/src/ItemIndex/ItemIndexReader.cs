// Stand-in for the item index engine's reader: the native item index (the search part's index of
// items, with the thumbnails its indexing records) is not rebuilt here, so the reader finds no
// thumbnail in it and the item keeps the thumbnail it reads from the item itself.
namespace ESRI.ArcGIS.Internal.ItemIndex
{
  /// <summary>Reads what the item index holds for an item.</summary>
  internal sealed class ItemIndexReader
  {
    /// <summary>The path of the thumbnail the index at indexPath records for the item; null when it records none.</summary>
    public string GetThumbnail(string catalogPath, string typeID, string indexPath) => null;
  }
}
