/*
 * Header of a data collection: alias, ID and thumbnail bytes.
 */
namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection
{
  public interface IDataCollectionHeader
  {
    string Alias { get; }
    ICollectionID DataCollectionID { get; }
    byte[] ThumbnailData { get; }
  }
}
