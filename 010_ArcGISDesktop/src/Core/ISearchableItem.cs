using System.Collections.Generic;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// An item whose content can be searched
  /// </summary>
  public interface ISearchableItem
  {
    /// <summary>
    /// Search the item for the given text
    /// </summary>
    /// <param name="searchString">The text to search for</param>
    /// <returns>The items found</returns>
    IEnumerable<Item> Search(string searchString);

    /// <summary>
    /// Whether the search has to run on the main thread
    /// </summary>
    bool RequiresMainThread { get; }
  }
}
