/*
 * A data item ID with its collection ID, full ID and equality.
 */
using System;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection
{
  public interface IDataItemID : IItemID, IEquatable<IDataItemID>
  {
    ICollectionID CollectionID { get; }
    string FullId { get; }
  }
}
