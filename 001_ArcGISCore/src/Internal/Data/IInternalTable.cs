/*
 * Search returns a row cursor, by default with a null filter and a recycling cursor; Select builds
 * a selection.
 */
using ArcGIS.Core.Data;

namespace ArcGIS.Core.Internal.Data
{
  public interface IInternalTable
  {
    RowCursor Search(InternalQueryFilter internalQueryFilter = null, bool useRecyclingCursor=true);

    Selection Select(InternalQueryFilter internalQueryFilter, 
      SelectionType selectionType, SelectionOption selectionOption);
  }
}
