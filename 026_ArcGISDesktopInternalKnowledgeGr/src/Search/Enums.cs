/*
 * Three search modes with fixed values 0, 1 and 2.
 */
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Search
{
  public enum SearchMode
  {
    Search = 0,
    AdvancedSearch = 1,
    Query = 2
  }
}
