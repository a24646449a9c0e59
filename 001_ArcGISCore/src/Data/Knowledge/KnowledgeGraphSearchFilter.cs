/*
 * Holds search settings as plain mutable values, defaulting to at most 100 rows and entity
 * targets.
 */
using System.ComponentModel;

namespace ArcGIS.Core.Data.Knowledge
{
  public class KnowledgeGraphSearchFilter
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    private string _searchText = string.Empty;
    public int MaxRowCount { get; set; } = 100;

    public KnowledgeGraphNamedTypeCategory SearchTarget { get; set; } = KnowledgeGraphNamedTypeCategory.Entity;

    /// <summary>
    /// Constructor
    /// </summary>
    public KnowledgeGraphSearchFilter()
    {
    }

    public string SearchText
    {
      get { return _searchText; }
      set
      {
        // Null becomes an empty string and surrounding whitespace is dropped, so SearchText never
        // returns null; for example, "  river " is stored as "river".
        _searchText = value?.Trim() ?? string.Empty;
      }
    }

    public bool ReturnSearchContext { get; set; }

    public int Offset { get; set; }
  }
}
