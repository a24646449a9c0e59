using System;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection
{
  /// <summary>
  /// Identifies a group of collections.
  /// </summary>
  public interface ICollectionsGroupID : IItemID, IEquatable<ICollectionsGroupID>
  {
  }
}
