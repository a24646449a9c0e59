using ESRI.ArcGIS.ItemIndex;


namespace ArcGIS.Desktop.Internal.Core.Events
{
  /// <summary>
  /// Event arguments raised when an item's metadata has been modified
  /// </summary>
  public class ProjectItemMetadataModifiedEventArgs
  {
    /// <summary>
    /// ItemInfoValue of the metadata that was modified
    /// </summary>
    public ItemInfoValue ItemInfoValue {get; set;}
    /// <summary>
    /// The metadata's new value
    /// </summary>
    public string Metadata {get; set;}
   
    /// <summary>
    /// Construct an event argument ready to signal a modification to the item's meadata
    /// </summary>
    /// <param name="iiv"></param>
    /// <param name="metadata"></param>
    public ProjectItemMetadataModifiedEventArgs(ItemInfoValue iiv, string metadata)
    {
      // Both values are stored as passed and may be null. The properties remain settable
      // afterwards.
      ItemInfoValue = iiv;
      Metadata = metadata;
    }
  }
}
