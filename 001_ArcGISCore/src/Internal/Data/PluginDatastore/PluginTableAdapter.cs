/*
 * Adapts a plugin table template to the native table adapter interface by translating its name,
 * fields, geometry type, extent, row count and modification time into native forms. Each interface
 * method forwards to the template, writes any exception to the trace output and rethrows it.
 * GetFields builds the native field array once and caches it along with the index of the geometry
 * field. Search hands that index to the cursor adapter it returns, but the index is set only after
 * GetFields has run, either directly or through sub-field construction. Search turns a native
 * extent handle, selected sub-field indexes, a where clause and object IDs into a query filter for
 * the template.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Diagnostics;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core.Data.PluginDatastore;
namespace ArcGIS.Core.Internal.Data.PluginDatastore
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public sealed class PluginTableAdapter :
                  IPluginTableAdapter
  {
    #region Private Fields

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly IPluginDatasourceAdapter _pluginDatasourceAdapter;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly PluginTableTemplate _pluginTable;

    // Caching values for _nativeFields and _shapeFieldIndex
    [EditorBrowsable(EditorBrowsableState.Never)]
    private FieldInfo[] _nativeFields = null;

    /// <summary>
    /// Stays -1 until GetFields finds a geometry field; if several fields are of geometry type, the
    /// last one's index is kept.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private int _shapeFieldIndex = -1;
    #endregion

    #region Constructors
    /// <summary>
    /// Both references are held for the adapter's lifetime and used by every interface call.
    /// </summary>
    public PluginTableAdapter(
      IPluginDatasourceAdapter pluginDatasourceAdapter,
      PluginTableTemplate pluginTable)
    {
      _pluginDatasourceAdapter = pluginDatasourceAdapter;
      _pluginTable = pluginTable;
    }
    #endregion

    #region Explicit implementation of the IPluginTableAdapter interface
    string IPluginTableAdapter.GetName()
    {
      try
      {
        return _pluginTable.GetName();
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex);
        throw;
      }
    }

    FieldInfo[] IPluginTableAdapter.GetFields()
    {
      try
      {
        // Once built, the cached array is returned on every call, so later changes to the
        // template's field list are not picked up.
        if (_nativeFields != null)
        {
          return _nativeFields;
        }
        var arcgisFields = _pluginTable.GetFields();
        // An empty result is not cached, so the template is asked again on the next call and the
        // shape index keeps its previous value.
        if (arcgisFields == null || arcgisFields.Count == 0)
        {
          return Array.Empty<FieldInfo>();
        }

        var fieldsList = new System.Collections.Generic.List<FieldInfo>(arcgisFields.Count);
        for (int i = 0; i < arcgisFields.Count; i++)
        {
          var nativefield = new FieldInfo
          {
            name = arcgisFields[i].Name,
            aliasName = arcgisFields[i].AliasName,
            fieldType = (int)arcgisFields[i].FieldType,
            length = arcgisFields[i].Length
          };

          // The index recorded here is the position in the template's list, which matches the
          // position in the native array built alongside it.
          if (arcgisFields[i].FieldType == ArcGIS.Core.Data.FieldType.Geometry)
          {
            _shapeFieldIndex = i;
          }

          fieldsList.Add(nativefield);
        }

        _nativeFields = fieldsList.ToArray();
        return _nativeFields;
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex);
        throw;
      }
    }

    int IPluginTableAdapter.GetGeometryType()
    {
      try
      {
        return ArcGIS.Core.Data.GeodatabaseUtil.TranslateGeometryType(_pluginTable.GetShapeType());
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex);
        throw;
      }
    }

    System.Runtime.InteropServices.HandleRef IPluginTableAdapter.GetExtent()
    {
      try
      {
        var env = _pluginTable.GetExtent();
        // A null extent falls through to the default HandleRef, which has a null wrapper and a
        // zero handle.
        if (env != null)
        {
          // The HandleRef keeps the builder referenced while its native handle is in use by the
          // caller.
          var envBuilder = new ArcGIS.Core.Geometry.EnvelopeBuilder(env, true);
          return new System.Runtime.InteropServices.HandleRef(envBuilder, envBuilder.Handle);
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex);
        throw;
      }
      return default;
    }

    IPluginCursorAdapter IPluginTableAdapter.Search(IntPtr extentHandle, int[] selectedSubFields, string whereClause, long[] objectIDs)
    {
      try
      {
        QueryFilter queryFilter = ConstructQueryFilter(extentHandle);
        string subFields = string.Empty;
        string queryClause = string.Empty;
        System.Collections.Generic.List<long> objectIDsList = null;

        // Without query language support, the sub-fields and where clause stay empty, so only the
        // extent and object IDs narrow the search.
        if (_pluginDatasourceAdapter.IsQueryLanguageSupported())
        {
          subFields = ConstructSubFieldsIfNecessary(selectedSubFields);
          // A null where clause becomes an empty string.
          queryClause = string.IsNullOrEmpty(whereClause) ? string.Empty : whereClause;
        }
        if (objectIDs != null)
        {
          // A null array leaves ObjectIDs null rather than an empty list.
          objectIDsList = objectIDs.ToList();
        }
        queryFilter.SubFields = subFields;
        queryFilter.WhereClause = queryClause;
        queryFilter.ObjectIDs = objectIDsList;

        // A filter with a non-empty extent is passed to the template as a SpatialQueryFilter;
        // otherwise it is passed as a plain QueryFilter.

        if (queryFilter is SpatialQueryFilter)
        {
          return new PluginCursorAdapter(_pluginTable.Search(queryFilter as SpatialQueryFilter), _shapeFieldIndex);
        }
        else
        {
          return new PluginCursorAdapter(_pluginTable.Search(queryFilter), _shapeFieldIndex);
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex);
        throw;
      }
    }

    /// <summary>
    /// A zero handle means no spatial constraint, so a plain QueryFilter is returned.
    /// </summary>
    private QueryFilter ConstructQueryFilter(IntPtr extentHandle)
    {
      QueryFilter queryFilter = null;
      if (extentHandle != IntPtr.Zero)
      {
        queryFilter = new SpatialQueryFilter
        {
          FilterGeometry = new ArcGIS.Core.Geometry.Envelope(extentHandle, null),
          SpatialRelationship = SpatialRelationship.Intersects
        };
      }
      else
      {
        queryFilter = new QueryFilter();
      }
      return queryFilter;
    }

    private string ConstructSubFieldsIfNecessary(int[] selectedSubFields)
    {
      if (selectedSubFields == null || selectedSubFields.Length == 0)
      {
        // No selected sub-fields
        return string.Empty;
      }

      // Selected indexes line up with the native fields, and -1 drops a field. For example, fields
      // [OBJECTID, NAME, SHAPE] with selection [0, -1, 2] yield "OBJECTID,SHAPE". Any other value
      // keeps its field.
      var availableFields = ((IPluginTableAdapter)this).GetFields();
      if (availableFields.Length != selectedSubFields.Length)
      {
        // All the fields are not projected, thus focus on the output first and avoid 
        // the potential wrong field names if any
        return string.Empty;
      }

      StringBuilder subFields = new StringBuilder();
      for (int index = 0; index < selectedSubFields.Length; index++)
      {
        if (selectedSubFields[index] == -1)
        {
          continue; //This field is not listed in the SubFields selected by the user.
        }
        if (subFields.Length > 0)
        {
          subFields.Append(",");
        }
        subFields.Append(availableFields[index].name);
      }

      return subFields.ToString();
    }

    bool IPluginTableAdapter.IsNativeRowCountSupported()
    {
      try
      {
        return _pluginTable.IsNativeRowCountSupported();
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex);
        throw;
      }
    }

    long IPluginTableAdapter.GetNativeRowCount()
    {
      try
      {
        return _pluginTable.GetNativeRowCount();
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex);
        throw;
      }
    }

    /// <summary>
    /// The template's DateTime is returned as raw Ticks, which count 100-nanosecond intervals since
    /// 1 January of year 1. No time zone conversion is applied here.
    /// </summary>
    long IPluginTableAdapter.GetLastModifiedTime()
    {
      try
      {
        var utcTime = _pluginTable.GetLastModifiedTime();
        return utcTime.Ticks;
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex);
        throw;
      }
    }
    #endregion
  }
}
