using System.Collections.Generic;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.Common;
using ArcGIS.Desktop.BusinessAnalyst.Services;
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection
{
  /// <summary>
  /// The items of a data collection as the data browser lists them.
  /// </summary>
  internal static class DataCollectionInfo
  {
    /// <summary>
    /// A field of a data collection: its description, its filter values and its id in the collection
    /// (the engine's standard id of the collection and the field).
    /// </summary>
    internal class FieldItem
    {
      public FieldItem(IDCField field, IEnumerable<IFilteredValue> filterValues, ICollectionID collectionID)
      {
        Field = new DCField(field);
        FilterValues = filterValues;
        ID = new DataItemID(collectionID, Field.FieldInfo.name,
          DataCollectionItemIdManager.Instance.CreateStandardId(collectionID.Value, Field.FieldInfo.name));
      }

      public DCField Field { get; }

      public IEnumerable<IFilteredValue> FilterValues { get; }

      public IDataItemID ID { get; }
    }
  }
}
