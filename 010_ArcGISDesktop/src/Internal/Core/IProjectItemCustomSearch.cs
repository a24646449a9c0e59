/*
 * Lets a custom project item return, as an array, the items that match a search text.
 */
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Core
{
  public interface IProjectItemCustomSearch
  {
    Item[] Search(string searchText);
  }
}
