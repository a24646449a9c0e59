using System.Collections.Generic;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Implemented by CatalogItemProvider. This is how it communicates in an MEF-safe way the available import methods.
  /// </summary>
  public interface IProjectMultiItem
  {
    /// <summary>
    /// Perform whatever this item does to create and return some IProjectItem instances
    /// </summary>
    /// <returns>list of items created</returns>
    IEnumerable<IProjectItem> Import();
  }
}
