namespace ArcGIS.Core.Data.Knowledge
{
  /// <summary>
  /// Tells datasets of a knowledge graph from those of other data stores.
  /// </summary>
  public static class KnowledgeGraphExtensions
  {
    /// <summary>Whether the dataset's data store is a knowledge graph.</summary>
    public static bool GetIsKnowledgeGraphDataset(Dataset dataset)
    {
      using (Datastore datastore = dataset.GetDatastore())
        return datastore is KnowledgeGraph;
    }
  }
}
