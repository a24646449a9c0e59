/*
 * Holds three small internal helpers: a record of query-layer strings, a cached description of a
 * row's layout, and a builder that splits IDs into comma-separated groups for IN clauses. The
 * helpers share no state. Call the builder's Add once per item, then GetList to collect the
 * groups; Clear resets it for reuse.
 */
using ArcGIS.Core.Internal.Data;
using System.Collections.Generic;

namespace ArcGIS.Core.Data
{
  internal sealed class QueryLayerInfo
  {
    internal QueryLayerInfo() {}

    internal string QueryStatement { get; set; }

    internal string UniqueQueryLayerName { get; set; }

    internal string QueryLayerName { get; set; }
  }

  internal sealed class RowInfo
  {
    private readonly bool _isSpatial;

    private readonly int _shapeFieldIndex;

    private readonly int _globalIDFieldIndex;

    private readonly IReadOnlyList<Field> _listOfFields;

    /// <summary>
    /// Created empty on the first read of FieldNameToIndexLookupTable; this class never fills it.
    /// </summary>
    private IDictionary<string, int> _fieldNameToIndexLookupTable;

    internal RowInfo(bool isSpatial,
                     int shapeFieldIndex,
                     int globalIDFieldIndex,
                     IReadOnlyList<Field> listOfFields)
    {
      _isSpatial = isSpatial;
      _shapeFieldIndex = shapeFieldIndex;
      _globalIDFieldIndex = globalIDFieldIndex;
      _listOfFields = listOfFields;
    }

    // If the row is from a geodatabase feature class, the row is spatial.
    internal bool IsSpatial
    {
      get
      {
        return _isSpatial;
      }
    }

    internal int ShapeFieldIndex
    {
      get
      {
        return _shapeFieldIndex;
      }
    }

    internal int GlobalIDFieldIndex
    {
      get
      {
        return _globalIDFieldIndex;
      }
    }

    internal IReadOnlyList<Field> Fields
    {
      get
      {
        return _listOfFields;
      }
    }

    /// <summary>
    /// Returns the same dictionary on every read, so entries one caller adds are seen by later
    /// callers.
    /// </summary>
    internal IDictionary<string, int> FieldNameToIndexLookupTable
    {
      get
      {
        if (_fieldNameToIndexLookupTable == null)
        {
          _fieldNameToIndexLookupTable = new Dictionary<string, int>();
        }

        return _fieldNameToIndexLookupTable;
      }
    }
  }

  // Some geoprocessing commands have a limit on the max size of an IN clause.
  // Use this class to split up a list of IDs into multiple IN clauses.
  internal sealed class MultipleInClauseHelper
  {
    /// <summary>
    /// Number of items a group holds before a new group starts.
    /// </summary>
    private const int IN_CLAUSE_SIZE_LIMIT = 1000;

    private System.Collections.Generic.List<string> _listOfStrings;

    private System.Text.StringBuilder _currentStringList;

    private int _currentStringListSize;

    internal MultipleInClauseHelper()
    {
      _listOfStrings = new System.Collections.Generic.List<string>();
      _currentStringList = new System.Text.StringBuilder();
      _currentStringListSize = 0;
    }

    /// <summary>
    /// Appends the item to the current group with a comma before it unless the group is empty. For
    /// example, 2500 calls leave two stored groups of 1000, and GetList adds the last 500.
    /// </summary>
    internal void Add(string item)
    {
      // Separate each string with a comma (for the GP string).
      if (_currentStringList.Length > 0)
      {
        _currentStringList.Append(",");
      }

      _currentStringList.Append(item);

      // The pre-increment counts this item before the check, so a group closes exactly when it
      // reaches the limit.
      if (++_currentStringListSize >= IN_CLAUSE_SIZE_LIMIT)
      {
        _listOfStrings.Add(_currentStringList.ToString());
        _currentStringList.Clear();
        _currentStringListSize = 0;
      }
    }

    internal System.Collections.Generic.IReadOnlyList<string> GetList()
    {
      // Stores the partial group. With no items added, nothing is stored and the list is empty.
      // Clearing the buffer here means a second GetList call adds nothing new.
      if (_currentStringList.Length > 0)
      {
        _listOfStrings.Add(_currentStringList.ToString());
        _currentStringList.Clear();
        _currentStringListSize = 0;
      }

      // The read-only wrapper shows the live list, so later Add, GetList or Clear calls change
      // what it shows.
      return _listOfStrings.AsReadOnly();
    }

    internal void Clear()
    {
      _listOfStrings.Clear();
      _currentStringList.Clear();
      _currentStringListSize = 0;
    }
  }
}
