using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>What the layers and tables that are display tables share: searching, selecting and naming their rows.</summary>
  public abstract partial class MapMember
  {
    /// <summary>The number of the member's rows selected in its map.</summary>
    internal int SelectedCount => ((IInternalMapMember)this).SelectedCount;

    /// <summary>
    /// A view's time, range and floor limit a search only in the engine's drawing; a search here
    /// cannot apply them, so asking for them is refused.
    /// </summary>
    internal static void RefuseViewLimits(TimeRange time, RangeExtent range, CIMFloorFilterSettings floor)
    {
      if (time != null || range != null || floor != null)
        throw new NotSupportedException("A search cannot be limited by a view's time, range or floor here.");
    }

    /// <summary>Searches the member's table for the rows that meet both the filter and the definition query.</summary>
    internal RowCursor SearchWithinDefinitionQuery(QueryFilter queryFilter, string definitionQuery, bool useRecyclingCursor)
    {
      Table table = GetTableFromEngine();
      if (table == null || string.IsNullOrEmpty(definitionQuery))
        return table?.Search(queryFilter, useRecyclingCursor);
      queryFilter ??= new QueryFilter();
      string whereClause = queryFilter.WhereClause;
      queryFilter.WhereClause = string.IsNullOrWhiteSpace(whereClause) ? definitionQuery : $"({definitionQuery}) AND ({whereClause})";
      try
      {
        return table.Search(queryFilter, useRecyclingCursor);
      }
      finally
      {
        queryFilter.WhereClause = whereClause;
      }
    }

    /// <summary>Combines the rows of the cursor with the member's selection in its map; returns the selection made.</summary>
    internal Selection SelectRows(RowCursor cursor, SelectionCombinationMethod method)
    {
      var found = new HashSet<long>();
      using (cursor)
        while (cursor != null && cursor.MoveNext())
          using (Row row = cursor.Current)
            found.Add(row.GetObjectID());
      var current = new HashSet<long>(GetSelectedIDsFromEngine() ?? Array.Empty<long>());
      switch (method)
      {
        case SelectionCombinationMethod.New: current = found; break;
        case SelectionCombinationMethod.Add: current.UnionWith(found); break;
        case SelectionCombinationMethod.Subtract: current.ExceptWith(found); break;
        case SelectionCombinationMethod.And: current.IntersectWith(found); break;
        case SelectionCombinationMethod.XOR: current.SymmetricExceptWith(found); break;
      }
      SetSelectedIDsInEngine(current.ToArray());
      return GetSelectionFromEngine();
    }

    /// <summary>The value of the display field (the object ID when there is none) of each row, in the order of the IDs; null for an ID not found.</summary>
    internal List<string> GetDisplayValues(IEnumerable<long> oids, string displayField)
    {
      long[] ids = oids?.ToArray() ?? Array.Empty<long>();
      var values = new Dictionary<long, string>();
      using (Table table = GetTableFromEngine())
      using (RowCursor cursor = table?.Search(new QueryFilter { ObjectIDs = ids }, false))
        while (cursor != null && cursor.MoveNext())
          using (Row row = cursor.Current)
            values[row.GetObjectID()] = string.IsNullOrEmpty(displayField) ? row.GetObjectID().ToString() : row[displayField]?.ToString();
      return ids.Select(id => values.TryGetValue(id, out string value) ? value : null).ToList();
    }
  }
}
