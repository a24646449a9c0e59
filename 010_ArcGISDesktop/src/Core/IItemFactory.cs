namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Creates items and resolves the datasets and definitions behind them
  /// </summary>
  public interface IItemFactory
  {
    /// <summary>
    /// Create an item for the given uri
    /// </summary>
    /// <param name="uri">The uri of the item</param>
    /// <param name="itemType">The kind of item to create</param>
    /// <returns>The created item</returns>
    Item Create(string uri, ItemFactory.ItemType itemType = ItemFactory.ItemType.PathItem);

    /// <summary>
    /// Determines whether the uri refers to a custom item
    /// </summary>
    bool IsCustomItem(string uri);

    /// <summary>
    /// Determines whether the item is a custom item
    /// </summary>
    bool IsCustomItem(Item item);

    /// <summary>
    /// Get the dataset type of the item
    /// </summary>
    ArcGIS.Core.Data.DatasetType GetDatasetType(Item item);

    /// <summary>
    /// Determines whether a dataset can be retrieved from the item
    /// </summary>
    bool CanGetDataset(Item item);

    /// <summary>
    /// Get the dataset of the item
    /// </summary>
    ArcGIS.Core.Data.Dataset GetDataset(Item item);

    /// <summary>
    /// Determines whether a definition can be retrieved from the item
    /// </summary>
    bool CanGetDefinition(Item item);

    /// <summary>
    /// Get the definition of the item
    /// </summary>
    ArcGIS.Core.Data.Definition GetDefinition(Item item);

    /// <summary>
    /// Determines whether a knowledge graph named object type can be retrieved from the item
    /// </summary>
    bool CanGetKnowledgeGraphNamedObjectType(Item item);

    /// <summary>
    /// Get the knowledge graph named object type of the item
    /// </summary>
    ArcGIS.Core.Data.Knowledge.KnowledgeGraphNamedObjectType GetKnowledgeGraphNamedObjectType(Item item);
  }
}
