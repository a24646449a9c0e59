using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.Services
{
  /// <summary>
  /// Makes variable ids the way the engine's data collection service makes them (its item id
  /// manager, asked for once).
  /// </summary>
  internal sealed class DataCollectionItemIdManager
  {
    public static DataCollectionItemIdManager Instance { get; } = new DataCollectionItemIdManager();

    private IItemIdManager _itemIdManager;

    private DataCollectionItemIdManager()
    {
    }

    private IItemIdManager ItemIdManager => _itemIdManager ??= BAServicesManager.Instance.DataCollectionService.GetItemIdManager();

    /// <summary>
    /// Joins a collection id and a field id into one item id.
    /// </summary>
    public string CreateStandardId(string collectionId, string fieldId)
    {
      return ItemIdManager.CreateStandardId(collectionId, fieldId);
    }
  }
}
