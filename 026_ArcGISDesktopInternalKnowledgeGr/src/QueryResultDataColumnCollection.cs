/*
 * Holds a list of result columns and returns a copy in which each column is cloned through its own
 * Clone, so edits to the copies leave the originals unchanged. Columns must be set first; a null
 * list throws when enumerated.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public class QueryResultDataColumnCollection
  {
    #region Public Properties

    public IList<QueryResultDataColumn> Columns
    {
      get;
      set;
    }

    #endregion Public Properties

    #region Public Methods

    public List<QueryResultDataColumn> CloneDataColumns()
    {
      List<QueryResultDataColumn> clonedDataColumns = new List<QueryResultDataColumn>();

      foreach (QueryResultDataColumn dataColumn in Columns)
      {
        clonedDataColumns.Add(dataColumn.Clone());
      }

      return clonedDataColumns;
    }

    #endregion Public Methods
  }
}
