using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;

namespace ArcGIS.Core.Internal.Data
{
  /// <summary>
  /// The native query filter made from a QueryFilter for one query; its handle is what the native
  /// search calls take.
  /// </summary>
  public class InternalQueryFilter : CoreObjectsBase
  {
    private readonly string _shapeFieldName;

    /// <summary>
    /// Placeholder class id (name-based): the native engine's id of its query filter is not
    /// given in the code.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID() => PlaceholderGuid.For("ArcGIS.Core.Internal.Data.InternalQueryFilter");

    [EditorBrowsable(EditorBrowsableState.Never)]
    /// <summary>The query filter this native filter was made from; null when made empty.</summary>
    internal QueryFilter QueryFilter { get; }

    internal InternalQueryFilter(string shapeFieldName = null)
    {
      _shapeFieldName = shapeFieldName;
      Construct();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public InternalQueryFilter(QueryFilter queryFilter, string shapeFieldName) : this(shapeFieldName)
    {
      QueryFilter = queryFilter;
      if (queryFilter == null)
        return;
      try
      {
        var qf = Interop.QueryFilter;
        if (!string.IsNullOrEmpty(queryFilter.WhereClause))
          qf.QueryFilter_SetWhereClause(Handle, queryFilter.WhereClause);
        if (!string.IsNullOrEmpty(queryFilter.SubFields))
          qf.QueryFilter_SetSubFields(Handle, queryFilter.SubFields);
        if (!string.IsNullOrEmpty(queryFilter.PrefixClause))
          qf.QueryFilter_SetPrefixClause(Handle, queryFilter.PrefixClause);
        if (!string.IsNullOrEmpty(queryFilter.PostfixClause))
          qf.QueryFilter_SetPostfixClause(Handle, queryFilter.PostfixClause);
        if (queryFilter.ObjectIDs != null && queryFilter.ObjectIDs.Count > 0)
          qf.QueryFilter_SetObjectIDs(Handle, queryFilter.ObjectIDs.ToArray());
        if (queryFilter.Offset != 0 || queryFilter.RowCount != 0)
          qf.QueryFilter_SetOffsetAndRowCount(Handle, queryFilter.Offset, queryFilter.RowCount);
        if (queryFilter.OutputSpatialReference != null && !string.IsNullOrEmpty(shapeFieldName))
        {
          using (var srHandle = Interop.SpatialReferenceHandle.Create(queryFilter.OutputSpatialReference))
            qf.QueryFilter_SetOutputSpatialReference(Handle, shapeFieldName, srHandle.GetIntPtr());
        }
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    internal void SetWhereClause(string whereClause)
    {
      ValidateCall();
      Interop.QueryFilter.QueryFilter_SetWhereClause(Handle, whereClause);
    }

    internal void SetSubFields(string subFields)
    {
      ValidateCall();
      Interop.QueryFilter.QueryFilter_SetSubFields(Handle, subFields);
    }
  }
}
