/*
 * A collection ID that knows its group and supports equality with other collection IDs.
 */
using System;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection
{
  public interface ICollectionID : IItemID, IEquatable<ICollectionID>
  {
    ICollectionsGroupID GroupID { get; }
  }
}
