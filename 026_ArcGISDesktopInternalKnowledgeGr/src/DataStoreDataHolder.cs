/*
 * Plain settable properties for a data store's hosted flag, display name and item id.
 */
namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public class DataStoreDataHolder
  {
    public bool IsHostedGraphStore { get; set; }

    public string DisplayName { get; set; }

    public string ItemId { get; set; }
  }
}
