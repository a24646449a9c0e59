/*
 * Wraps native geodatabase interop calls for rows, fields, tables, datastores and definitions,
 * turning COMExceptions into geodatabase exceptions through GeodatabaseExceptionUtil. It picks the
 * managed wrapper subclass from extension GUIDs and from the realtime and route-event flags. Row
 * reads and writes convert between .NET values (null, MemoryStream, DateOnly, TimeOnly,
 * DateTimeOffset) and their native forms. CreateRowInfo finds the shape and GlobalID columns, and
 * CreateRowWrapper then relies on that RowInfo. Guard methods validate spatial query filters and
 * refuse operations during edit sessions or in unsupported versioning setups. GetContingency
 * builds contingent values from parallel native arrays, and the two geometry-type lookup tables
 * are built lazily and shared.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.Knowledge;
using ArcGIS.Core.Data.LinearReferencing;
using ArcGIS.Core.Data.Mapping;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Data.Realtime;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.Data;
using static ArcGIS.Core.Internal.Interop;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Data
{
  internal static class GeodatabaseUtil
  {
    /// <summary>
    /// OpenDatastore compares the end of the trimmed path, ignoring case, against the .gdb, .sde
    /// and .geodatabase suffixes to choose the native open call.
    /// </summary>
    internal const string GDB_EXTENSION = ".gdb";
    internal const string SDE_EXTENSION = ".sde";
    internal const string SQLITE_EXTENSION = ".sqlite";
    internal const string KG_EXTENSION = ".knowledgegraph";
    internal const string GEOPACKAGE_EXTENSION = ".gpkg";
    internal const string GEODATABASE_EXTENSION = ".geodatabase";

    /// <summary>
    /// Extension class IDs as read from the native feature type. CreateTableWrapper,
    /// CreateFeatureClassDefinitionWrapper and CreateRowWrapper compare against the annotation,
    /// dimension and catalog dataset IDs to choose the wrapper subclass; any other ID gives the
    /// plain feature wrapper.
    /// </summary>
    internal static readonly Guid ANNOTATION_EXTENSION_11X = Guid.Parse("F245DFEB-851B-4981-9860-4BACC8C0A688");
    internal static readonly Guid DIMENSION_EXTENSION_11X = Guid.Parse("A6280912-4D2F-49C0-AD2E-A4E625798BC8");
    internal static readonly Guid CATALOG_DATASET_EXTENSION = Guid.Parse("28A7E0AB-0E90-43FC-BDFF-EFB40FB616ED");
    internal static readonly Guid ME3DOBJECT_EXTENSION = Guid.Parse("5CDA102A-3E8C-4E54-AA5D-023C247F28F3");

    internal const string GEOPROCESSING_MEMORY_WORKSPACE = "GPProMemoryWorkspace";

    internal const string MEMORY = "memory";

    /// <summary>
    /// Key under which SetCurrentThreadLocalStorageValue stores the value 1 in the native
    /// thread-local storage of the calling thread.
    /// </summary>
    internal const string CORE_HOST_THREAD = "esri_CoreHostThread";

    //DDL TAGS
    internal const string DDL_OPERATIONS_TAG = "operations";
    internal const string DDL_OPERATION_TAG = "operation";
    internal const string DDL_OPERATION_NAME_TAG = "operation_name";
    internal const string DDL_OBJECT_NAME_TAG = "object_name";
    internal const string DDL_NEW_NAME_TAG = "new_object_name";

    internal const string DDL_CREATE_TABLE_OPERATION = "CreateTable";
    internal const string DDL_CREATE_FEATURE_CLASS_OPERATION = "CreateFeatureClass";
    internal const string DDL_CREATE_ANNOTATION_FEATURE_CLASS_OPERATION = "CreateAnnotationFeatureClass";
    internal const string DDL_CREATE_DIMENSION_FEATURE_CLASS_OPERATION = "CreateDimensionFeatureClass";
    internal const string DDL_CREATE_CODED_VALUE_DOMAIN_OPERATION = "CreateCodedValueDomain";
    internal const string DDL_CREATE_RANGE_DOMAIN_OPERATION = "CreateRangeDomain";
    internal const string DDL_CREATE_FEATURE_DATASET_OPERATION = "CreateFeatureDataset";
    internal const string DDL_CREATE_RELATIONSHIP_CLASS_OPERATION = "CreateRelationshipClass";
    internal const string DDL_CREATE_ATTRIBUTED_RELATIONSHIP_CLASS_OPERATION = "CreateAttributedRelationshipClass";
    internal const string DDL_CREATE_ATTRIBUTE_INDEX_OPERATION = "CreateAttributeIndex";
    internal const string DDL_CREATE_SPATIAL_INDEX_OPERATION = "CreateSpatialIndex";

    internal const string DDL_DELETE_TABLE_OPERATION = "DeleteTable";
    internal const string DDL_DELETE_FEATURE_CLASS_OPERATION = "DeleteFeatureClass";
    internal const string DDL_DELETE_ANNOTATION_FEATURE_CLASS_OPERATION = "DeleteAnnotationFeatureClass";
    internal const string DDL_DELETE_DIMENSION_FEATURE_CLASS_OPERATION = "DeleteDimensionFeatureClass";
    internal const string DDL_DELETE_CODED_VALUE_DOMAIN_OPERATION = "DeleteCodedValueDomain";
    internal const string DDL_DELETE_RANGE_DOMAIN_OPERATION = "DeleteRangeDomain";
    internal const string DDL_DELETE_FEATURE_DATASET_OPERATION = "DeleteFeatureDataset";
    internal const string DDL_DELETE_RELATIONSHIP_CLASS_OPERATION = "DeleteRelationshipClass";
    internal const string DDL_DELETE_ATTRIBUTED_RELATIONSHIP_CLASS_OPERATION = "DeleteAttributedRelationshipClass";
    internal const string DDL_DELETE_ATTRIBUTE_INDEX_OPERATION = "DeleteAttributeIndex";
    internal const string DDL_DELETE_SPATIAL_INDEX_OPERATION = "DeleteSpatialIndex";
    internal const string DDL_DELETE_KG_ENTITY_TYPE_OPERATION = "DeleteEntityType";
    internal const string DDL_DELETE_KG_RELATE_TYPE_OPERATION = "DeleteRelationshipType";

    internal const string DDL_MODIFY_FIELD_OPERATION = "ModifyField";
    internal const string DDL_MODIFY_TABLE_OPERATION = "ModifyTable";
    internal const string DDL_MODIFY_FEATURE_CLASS_OPERATION = "ModifyFeatureClass";
    internal const string DDL_MODIFY_ANNOTATION_FEATURE_CLASS_OPERATION = "ModifyAnnotationFeatureClass";
    internal const string DDL_MODIFY_DIMENSION_FEATURE_CLASS_OPERATION = "ModifyDimensionFeatureClass";
    internal const string DDL_MODIFY_CODED_VALUE_DOMAIN_OPERATION = "ModifyCodedValueDomain";
    internal const string DDL_MODIFY_RANGE_DOMAIN_OPERATION = "ModifyRangeDomain";
    internal const string DDL_MODIFY_RELATIONSHIP_CLASS_OPERATION = "ModifyRelationshipClass";
    internal const string DDL_MODIFY_ATTRIBUTED_RELATIONSHIP_CLASS_OPERATION = "ModifyAttributedRelationshipClass";
    internal const string DDL_MODIFY_KG_ENTITY_TYPE_OPERATION = "ModifyEntityType";
    internal const string DDL_MODIFY_KG_RELATIONSHIP_TYPE_OPERATION = "ModifyRelationshipType";

    internal const string DDL_RENAME_TABLE_OPERATION = "RenameTable";
    internal const string DDL_RENAME_FEATURE_CLASS_OPERATION = "RenameFeatureClass";
    internal const string DDL_RENAME_ANNOTATION_FEATURE_CLASS_OPERATION = "RenameAnnotationFeatureClass";
    internal const string DDL_RENAME_DIMENSION_FEATURE_CLASS_OPERATION = "RenameDimensionFeatureClass";
    internal const string DDL_RENAME_FEATURE_DATASET_OPERATION = "RenameFeatureDataset";
    internal const string DDL_RENAME_CODED_VALUE_DOMAIN_OPERATION = "RenameCodedValueDomain";
    internal const string DDL_RENAME_RANGE_DOMAIN_OPERATION = "RenameRangeDomain";
    internal const string DDL_RENAME_RELATIONSHIP_CLASS_OPERATION = "RenameRelationshipClass";
    internal const string DDL_RENAME_ATTRIBUTED_RELATIONSHIP_CLASS_OPERATION = "RenameAttributedRelationshipClass";
    internal const string DDL_RENAME_KG_ENTITY_TYPE_OPERATION = "RenameEntityType";
    internal const string DDL_RENAME_KG_RELATE_TYPE_OPERATION = "RenameRelationshipType";

    internal const string DDL_ADD_FEATURE_CLASS_TO_FEATURE_DATASET = "AddFeatureClassToFeatureDataset";
    internal const string DDL_ADD_ANNOTATION_FEATURE_CLASS_TO_FEATURE_DATASET = "AddAnnotationFeatureClassToFeatureDataset";
    internal const string DDL_ADD_DIMENSION_FEATURE_CLASS_TO_FEATURE_DATASET = "AddDimensionFeatureClassToFeatureDataset";
    internal const string DDL_ADD_RELATIONSHIP_CLASS_TO_FEATURE_DATASET = "AddRelationshipClassToFeatureDataset";
    internal const string DDL_ADD_ATTRIBUTED_RELATIONSHIP_CLASS_TO_FEATURE_DATASET = "AddAttributedRelationshipClassToFeatureDataset";

    internal const string DDL_REMOVE_FEATURE_CLASS_FROM_FEATURE_DATASET = "RemoveFeatureClassFromFeatureDataset";
    internal const string DDL_REMOVE_ANNOTATION_FEATURE_CLASS_FROM_FEATURE_DATASET = "RemoveAnnotationFeatureClassFromFeatureDataset";
    internal const string DDL_REMOVE_DIMENSION_FEATURE_CLASS_FROM_FEATURE_DATASET = "RemoveDimensionFeatureClassFromFeatureDataset";
    internal const string DDL_REMOVE_RELATIONSHIP_CLASS_FROM_FEATURE_DATASET = "RemoveRelationshipClassFromFeatureDataset";
    internal const string DDL_REMOVE_ATTRIBUTED_RELATIONSHIP_CLASS_FROM_FEATURE_DATASET = "RemoveAttributedRelationshipClassFromFeatureDataset";

    internal const string DDL_CREATE_KG_ENTITY_TABLE_OPERATION = "CreateEntityTypeTable";
    internal const string DDL_CREATE_KG_ENTITY_FEATURE_CLASS_OPERATION = "CreateEntityTypeFeatureClass";
    internal const string DDL_CREATE_KG_RELATE_TABLE_OPERATION = "CreateRelationshipTypeTable";
    internal const string DDL_CREATE_KG_RELATE_FEATURE_CLASS_OPERATION = "CreateRelationshipTypeFeatureClass";

    /// <summary>
    /// Machine epsilon for double, 2 to the power -52: the gap between 1.0 and the next larger
    /// double.
    /// </summary>
    internal const double DBL_EPSILON = 2.220446049250313E-16;

    /// <summary>
    /// ThrowIfEditingIsInProgress uses the first message and ThrowIfEditOperationIsInProgress the
    /// second. Knowledge graphs in ThrowIfEditingIsInProgressOnDatastore get the third, which does
    /// not mention ApplyEdits.
    /// </summary>
    private const string EDITING_IN_PROGRESS_ERROR_MESSAGE =
      "This operation cannot be invoked inside Geodatabase.ApplyEdits() or when editing is in progress.";
    private const string EDIT_OPERATION_IN_PROGRESS_ERROR_MESSAGE =
      "This operation cannot be invoked inside Geodatabase.ApplyEdits() or when an edit operation is in progress.";
    private const string EDITING_IN_PROGRESS_ERROR_MESSAGE_NO_APPLYEDITS =
      "This operation cannot be invoked when editing is in progress.";

    // enum mitaDorType
    private const int Unknown = 0;
    private const int Point = 1;
    private const int MultiPoint = 2;
    private const int Polyline = 3;
    private const int Polygon = 4;
    private const int Envelope = 5;

    /// <summary>
    /// No constants exist for native codes 6 to 8, so TranslateGeometryType maps them, like any
    /// other unlisted code, to GeometryType.Unknown.
    /// </summary>
    private const int MultiPatch = 9;
    /// <summary>
    /// Built on the first read of FromMitaDorTypeLookupTable and returned from then on; the reverse
    /// table below is built the same way.
    /// </summary>
    private static IReadOnlyDictionary<int, GeometryType> _fromMitaDorTypeLookupTable;
    internal static IReadOnlyDictionary<int, GeometryType> FromMitaDorTypeLookupTable
    {
      get
      {
        if (_fromMitaDorTypeLookupTable == null)
        {
          _fromMitaDorTypeLookupTable = new Dictionary<int, GeometryType>{
            { Unknown, GeometryType.Unknown },
            { Point, GeometryType.Point },
            { MultiPoint, GeometryType.Multipoint },
            { Polyline, GeometryType.Polyline },
            { Polygon, GeometryType.Polygon },
            { Envelope, GeometryType.Envelope },
            { MultiPatch, GeometryType.Multipatch },    
          };
        }

        return _fromMitaDorTypeLookupTable;
      }
    }

    private static IReadOnlyDictionary<GeometryType, int> _toMitaDorTypeLookupTable;
    internal static IReadOnlyDictionary<GeometryType, int> ToMitaDorTypeLookupTable
    {
      get
      {
        if (_toMitaDorTypeLookupTable == null)
        {
          _toMitaDorTypeLookupTable = new Dictionary<GeometryType, int>{
            { GeometryType.Unknown, Unknown },
            { GeometryType.Point, Point },
            { GeometryType.Multipoint, MultiPoint },
            { GeometryType.Polyline, Polyline },
            { GeometryType.Polygon, Polygon },
            { GeometryType.Envelope, Envelope },
            { GeometryType.Multipatch, MultiPatch },    
          };
        }

        return _toMitaDorTypeLookupTable;
      }
    }

    internal static GeometryType TranslateGeometryType(int mitaDorType)
    {
      try
      {
        // The indexer throws KeyNotFoundException for a code that is not in the table, and the
        // catch turns that into Unknown. For example, 4 gives Polygon and 7 gives Unknown.
        return FromMitaDorTypeLookupTable[mitaDorType];
      }
      catch (Exception)
      {
        return FromMitaDorTypeLookupTable[Unknown];
      }
    }

    /// <summary>
    /// Reverse of the overload above: a GeometryType with no entry in the table becomes the native
    /// code 0 (Unknown) instead of throwing.
    /// </summary>
    internal static int TranslateGeometryType(GeometryType geometryType)
    {
      try
      {
        return ToMitaDorTypeLookupTable[geometryType];
      }
      catch (Exception)
      {
        return ToMitaDorTypeLookupTable[GeometryType.Unknown];
      }
    }

    /// <summary>
    /// Only COMException is caught here and rethrown as the translated geodatabase exception; any
    /// other exception from the native call passes through unchanged.
    /// </summary>
    internal static long GetObjectID(IntPtr rowHandle)
    {
      try
      {
        return Internal.Interop.Row.Row_GetObjectID(rowHandle);
      }
      catch (COMException e)
      {
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
    }

    internal static object GetRowValue(IntPtr rowHandle, int fieldIndex)
    {
      try
      {
        object javaScriptType = Internal.Interop.Row.Row_GetValue(rowHandle, fieldIndex);
        // Native nulls arrive as DBNull.Value and are returned as null. This matches SetRowValue,
        // which writes null as DBNull.Value.
        return (javaScriptType == DBNull.Value) ? null : javaScriptType;
      }
      catch (COMException e)
      {
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
    }

    internal static object GetRowValue(IntPtr rowHandle, int fieldIndex, FieldType convertedToType)
    {
      try
      {
        // The native side converts the field value to convertedToType before marshalling it back;
        // both DBNull and a null reference mean a missing value.
        object marshalledObject = Internal.Interop.Row.Row_GetConvertedValue(rowHandle, fieldIndex, convertedToType);
        if (marshalledObject == DBNull.Value || marshalledObject == null)
        {
          return null;
        }

        // Timestamp-offset values come back as text and are parsed with the current culture. Text
        // that does not parse gives null rather than an exception, whereas GetObjectByFieldType
        // returns such text unchanged.
        if (convertedToType == FieldType.TimestampOffset)
        {
          if (DateTimeOffset.TryParse(marshalledObject.ToString(), out var value))
          {
            return value;
          }
          return null;
        }

        return marshalledObject;
      }
      catch (COMException e)
      {
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
    }

    /// <summary>
    /// Picks the native write from the runtime type of value, testing the types in order; anything
    /// unmatched goes to the generic Row_PutValue. A NotImplementedException from the native row
    /// means this row type cannot be written, and it is rethrown as NotSupportedException.
    /// </summary>
    internal static void SetRowValue(IntPtr rowHandle, int fieldIndex, object value)
    {
      try
      {
        var data = value;

        // Null is stored as DBNull.Value, which is the form GetRowValue turns back into null.
        if (data == null)
        {
          Internal.Interop.Row.Row_PutValue(rowHandle, fieldIndex, DBNull.Value);
        }
        else if (data is System.IO.MemoryStream memoryStream)
        {
          // ToArray copies the whole stream buffer regardless of Position, so a partly read stream
          // is still written in full.
          Internal.Interop.Row.Row_PutValue(rowHandle, fieldIndex, memoryStream.ToArray());
        }
        else if (data is RasterValue rasterValue)
        {
          Internal.Interop.Row.Row_PutRasterValue(rowHandle, fieldIndex, rasterValue.Handle);
        }
        else if (data is DateOnly dateOnly)
        {
          // A DateOnly is written, through GetDateTime, as midnight of that day.
          Internal.Interop.Row.Row_PutValue(rowHandle, fieldIndex, GetDateTime(dateOnly));
        }
        else if (data is TimeOnly timeOnly)
        {
          // A TimeOnly is written on the fixed epoch day from GetDateTime, to millisecond
          // precision; for example, 14:05:30.2507 is stored as 14:05:30.250 on that day.
          Internal.Interop.Row.Row_PutValue(rowHandle, fieldIndex, GetDateTime(timeOnly));
        } 
        else if (data is DateTimeOffset dateTimeOffset)
        {
          // The invariant round-trip text keeps the fractional seconds and the offset and does not
          // depend on the user's locale, so the native side can read the full value back.
          Internal.Interop.Row.Row_PutTimestampOffset(rowHandle, fieldIndex, dateTimeOffset.ToString("o", CultureInfo.InvariantCulture));
        } 
        else
        {
          Internal.Interop.Row.Row_PutValue(rowHandle, fieldIndex, data);
        }
      }
      catch (NotImplementedException)
      {
        throw new NotSupportedException("This row/feature does not support this operation.");
      }
      catch (COMException e)
      {
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
    }

    internal static IReadOnlyList<Field> GetFields(IntPtr rowHandle)
    {
      try
      {
        // The field handles from the row become Field objects in the order the native call returns
        // them.
        return WrapHandleInFieldObject(Internal.Interop.Row.Row_GetFields(rowHandle));
      }
      catch (COMException e)
      {
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
    }

    internal static RowInfo CreateRowInfo(IntPtr rowCursorHandle)
    {
      // The list starts empty so that a failure while reading the cursor's fields, which is
      // swallowed below, still gives a RowInfo. That RowInfo is non-spatial, with shape and
      // GlobalID indexes of -1.
      IReadOnlyList<Field> listOfFields = new List<Field>(0);

      try
      {
        listOfFields = WrapHandleInFieldObject(Internal.Interop.RowCursor.RowCursor_GetFields(rowCursorHandle));
      }
      catch (Exception) { /** Do nothing **/ }

      return CreateRowInfo(listOfFields);
    }

    /// <summary>
    /// Makes one pass over the fields to record whether a Geometry field exists, its index and the
    /// GlobalID field's index, leaving -1 for any that is not found. Example: fields OBJECTID,
    /// SHAPE, GLOBALID, NAME give isSpatial true, shape index 1 and GlobalID index 2, and the loop
    /// stops at index 2 without reading NAME.
    /// </summary>
    internal static RowInfo CreateRowInfo(IReadOnlyList<Field> listOfFields)
    {
      bool isSpatial = false;
      int shapeFieldIndex = -1;
      int globalIDFieldIndex = -1;

      // An exception while reading a field type is swallowed; the flags and indexes found before
      // it are kept.
      try
      {
        for (int i = 0; i < listOfFields.Count; i++)
        {
          FieldType fieldType = listOfFields[i].FieldType;

          if (fieldType == FieldType.Geometry)
          {
            isSpatial = true;
            shapeFieldIndex = i;
          }
          else if (fieldType == FieldType.GlobalID)
          {
            globalIDFieldIndex = i;
          }

          // The loop ends once both indexes are set. Until then, a later Geometry field replaces
          // an earlier shape index.
          if (shapeFieldIndex != -1 && globalIDFieldIndex != -1)
          {
            break;
          }
        }
      }
      catch (Exception) { /** Do nothing **/ };

      return new RowInfo(isSpatial, shapeFieldIndex, globalIDFieldIndex, listOfFields);
    }

    /// <summary>
    /// Null input gives an empty read-only list. For each handle, the native call fills a FieldInfo
    /// struct through ref, and the struct is paired with that handle in a Field, keeping the input
    /// order.
    /// </summary>
    internal static IReadOnlyList<Field> WrapHandleInFieldObject(IntPtr[] fieldHandles)
    {
      try
      {
        if (fieldHandles == null)
        {
          return new List<Field>(0).AsReadOnly();
        }

        List<Field> fields = new List<Field>(fieldHandles.Length);
        for (int i = 0; i < fieldHandles.Length; i++)
        {
          ArcGIS.Core.Internal.FieldInfo fieldInfo = new ArcGIS.Core.Internal.FieldInfo();
          ArcGIS.Core.Internal.Interop.Row.Row_GetFieldInfo(fieldHandles[i], ref fieldInfo);

          fields.Add(new Field(fieldHandles[i], fieldInfo));
        }

        return fields.AsReadOnly();
      }
      catch (COMException e)
      {
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
    }

    internal static int FindField(IntPtr rowHandle, string fieldName)
    {
      try
      {
        // Leading and trailing spaces are removed before the native lookup, and a null name is
        // searched as the empty string instead of throwing.
        string trimmedFieldName = (fieldName != null) ? fieldName.Trim() : string.Empty;
        return Internal.Interop.Row.Row_FindField(rowHandle, trimmedFieldName);
      }
      catch (COMException e)
      {
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
    }

    /// <summary>
    /// A zero handle means there is no domain and gives null. Otherwise isRangeDomain alone chooses
    /// RangeDomain or CodedValueDomain, without asking the native side.
    /// </summary>
    internal static Domain CreateSpecificDomainWrapper(IntPtr domainHandle, bool isRangeDomain)
    {
      if (domainHandle == IntPtr.Zero)
      {
        return null;
      }

      if (isRangeDomain)
      {
        return new RangeDomain(domainHandle);
      }
      else
      {
        return new CodedValueDomain(domainHandle);
      }
    }

    /// <summary>
    /// If a Feature Class is CatalogDataset, the QueryLayerInfo object is required to create the CatalogDataset object
    /// </summary>
    internal static Table CreateTableWrapper(IntPtr handle, bool isFeatureClass, Datastore datastore, QueryLayerInfo queryLayerInfo = null)
    {
      // These defaults stay in place for plain tables and when the native feature-type call throws
      // COMException; in either case the overload below has no extension to match.
      Guid extension = Guid.Empty;
      bool isRouteEventSource = false;

      try
      {
        if (isFeatureClass)
        {
          extension = Internal.Interop.FeatureClass.FeatureClass_GetFeatureType(handle, out isRouteEventSource);
        }
      }
      catch (COMException)
      {
        // Ignore the exception.
      }

      return CreateTableWrapper(handle, isFeatureClass, extension, isRouteEventSource, datastore, queryLayerInfo);
    }

    /// <summary>
    /// If a Feature Class is CatalogDataset, the QueryLayerInfo object is required to create the CatalogDataset object
    /// </summary>
    internal static Table CreateTableWrapper(IntPtr handle, bool isFeatureClass,
      Guid extensionCLSID, bool isRouteEventSource, Datastore datastore, QueryLayerInfo queryLayerInfo = null)
    {
      // The realtime check runs before any other, so a realtime dataset becomes
      // RealtimeFeatureClass or RealtimeTable whatever its extension or route event flag.
      Internal.Interop.RealtimeDataset.RealtimeDataset_IsRealtimeDataset(handle, out bool isRealtime, out RealtimeDatastoreType datastoreType);
      if (isRealtime)
      {
        if (isFeatureClass)
        {
          return new RealtimeFeatureClass(handle, datastore, queryLayerInfo);
        }
        else
        {
          return new RealtimeTable(handle, datastore, queryLayerInfo);
        }
      }
      else if (isFeatureClass)
      {
        // Feature classes are tested in this order: the annotation, dimension and catalog dataset
        // extensions, then the route event source flag, then plain FeatureClass. A route event
        // source that also has one of those extensions gets the extension's wrapper.
        if (extensionCLSID == ANNOTATION_EXTENSION_11X)
        {
          return new AnnotationFeatureClass(handle, datastore, queryLayerInfo);
        }
        else if (extensionCLSID == DIMENSION_EXTENSION_11X)
        {
          return new DimensionFeatureClass(handle, datastore, queryLayerInfo);
        }
        else if (extensionCLSID == CATALOG_DATASET_EXTENSION)
        {
          return new CatalogDataset(handle, datastore, queryLayerInfo);
        }
        else if (isRouteEventSource)
        {
          return new RouteEventSource(handle, datastore, queryLayerInfo);
        }
        else
        {
          return new FeatureClass(handle, datastore, queryLayerInfo);
        }
      }
      else
      {
        return new Table(handle, datastore, queryLayerInfo);
      }
    }

    internal static FeatureClassDefinition CreateFeatureClassDefinitionWrapper(IntPtr definitionHandle, Datastore datastore,
                                                                    bool isFullDefinition)
    {
      // Any exception while reading the feature type leaves Guid.Empty, so the definition falls
      // back to the plain FeatureClassDefinition. Unlike CreateTableWrapper, this method has no
      // realtime or route event branch.
      Guid extensionGUID = Guid.Empty;
      try
      {
        extensionGUID = Internal.Interop.FeatureClassDefinition.FeatureClassDefinition_GetFeatureType(definitionHandle);
      }
      catch (Exception) { /** ignore exceptions **/ }

      if (extensionGUID == ANNOTATION_EXTENSION_11X)
      {
        return new AnnotationFeatureClassDefinition(definitionHandle, datastore, isFullDefinition);
      }
      else if (extensionGUID == DIMENSION_EXTENSION_11X)
      {
        return new DimensionFeatureClassDefinition(definitionHandle, datastore, isFullDefinition);
      }
      else if (extensionGUID == CATALOG_DATASET_EXTENSION)
      {
        return new CatalogDatasetDefinition(definitionHandle, datastore, isFullDefinition);
      }
      else
      {
        return new FeatureClassDefinition(definitionHandle, datastore, isFullDefinition);
      }
    }

    /// <summary>
    /// A null filter stays null. A SpatialQueryFilter is tested for first and validated, so an
    /// invalid one throws here, before any native query. Every other filter is wrapped as
    /// InternalQueryFilter, and shapeFieldName is passed to whichever wrapper is built.
    /// </summary>
    internal static InternalQueryFilter ConvertToMainCIMThreadBoundFilter(QueryFilter queryFilter, string shapeFieldName = null)
    {
      if (queryFilter == null)
      {
        return null;
      }

      SpatialQueryFilter spatialQueryFilter = queryFilter as SpatialQueryFilter;
      if (spatialQueryFilter != null)
      {
        ValidateSpatialQueryFilter(spatialQueryFilter);
        return new InternalSpatialQueryFilter(spatialQueryFilter, shapeFieldName);
      }

      return new InternalQueryFilter(queryFilter, shapeFieldName);
    }

    internal static void Store(IntPtr rowHandle)
    {
      try
      {
        Internal.Interop.Row.Row_Store(rowHandle);
      }
      catch (NotImplementedException)
      {
        throw new NotSupportedException("This row/feature does not support this operation.");
      }
      catch (COMException e)
      {
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
    }

    /// <summary>
    /// Adds the seconds to the Unix epoch in UTC and then converts the result to the machine's
    /// local time zone. Example: 86400 gives midnight UTC one day after the epoch, returned as the
    /// matching local time. A value outside the DateTime range makes AddSeconds throw, and
    /// DateTime.MaxValue is returned instead.
    /// </summary>
    internal static DateTime ConvertUnixTimeStampToOleAutDateLocalTime(double unixTime)
    {
      DateTime unixStartTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
      DateTime gISTimeStampInOleAutDateLocalTime;

      try
      {
        gISTimeStampInOleAutDateLocalTime = unixStartTime.AddSeconds(unixTime);
        gISTimeStampInOleAutDateLocalTime = gISTimeStampInOleAutDateLocalTime.ToLocalTime();
      }
      catch (Exception)
      {
        gISTimeStampInOleAutDateLocalTime = DateTime.MaxValue;
      }

      return gISTimeStampInOleAutDateLocalTime;
    }

    /// <summary>
    /// Same conversion for milliseconds since the Unix epoch, the form JavaScript time values use.
    /// For example, 1000 gives one second past the epoch in UTC before the local conversion.
    /// Out-of-range input again gives DateTime.MaxValue.
    /// </summary>
    internal static DateTime ConvertUnixTimeInJavaScriptFormatToLocalTime(double unixTimeInJavaScriptFormat)
    {
      DateTime unixStartTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
      DateTime gISTimeStampInOleAutDateLocalTime;

      try
      {
        gISTimeStampInOleAutDateLocalTime = unixStartTime.AddMilliseconds(unixTimeInJavaScriptFormat);
        gISTimeStampInOleAutDateLocalTime = gISTimeStampInOleAutDateLocalTime.ToLocalTime();
      }
      catch (Exception)
      {
        gISTimeStampInOleAutDateLocalTime = DateTime.MaxValue;
      }

      return gISTimeStampInOleAutDateLocalTime;
    }

    /// <summary>
    /// A zero workspace handle is rejected before the native call is made. A null result from the
    /// native qualifier becomes the empty string.
    /// </summary>
    internal static string QualifyTableName(IntPtr workspaceHandle, string tableName)
    {
      if (workspaceHandle == IntPtr.Zero)
      {
        throw new ArgumentNullException("workspaceHandle");
      }

      try
      {
        var qualifiedTableName = Internal.Interop.Geodatabase.Geodatabase_QualifyTableNameUsingConnectionCredentialsIfNecessary(workspaceHandle, tableName);
        return qualifiedTableName ?? string.Empty;
      }
      catch (COMException e)
      {
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
    }

    /// <summary>
    /// A null or blank path throws GeodatabaseNotFoundOrOpenedException at once. Otherwise the path
    /// suffix, ignoring case, selects the file, enterprise or mobile open call; for example, "
    /// data\City.GDB " is trimmed and opened as a file geodatabase. Any other suffix throws
    /// NotSupportedException, which is not caught here.
    /// </summary>
    internal static IntPtr OpenDatastore(string path)
    {
      string trimmedPath = path != null ? path.Trim() : string.Empty;
      if (trimmedPath == string.Empty)
      {
        throw new GeodatabaseNotFoundOrOpenedException();
      }

      try
      {
        if (trimmedPath.EndsWith(GDB_EXTENSION, StringComparison.OrdinalIgnoreCase))
        {
          return Internal.Interop.Geodatabase.Geodatabase_OpenFromFileGeodatabase(trimmedPath);
        }
        else if (trimmedPath.EndsWith(SDE_EXTENSION, StringComparison.OrdinalIgnoreCase))
        {
          return Internal.Interop.Geodatabase.Geodatabase_OpenFromEnterpriseGeodatabase(trimmedPath);
        }
        else if (trimmedPath.EndsWith(GEODATABASE_EXTENSION, StringComparison.OrdinalIgnoreCase))
        {
          return Internal.Interop.Geodatabase.Geodatabase_OpenFromMobileGeodatabase(trimmedPath);
        }
        else
        {
          throw new NotSupportedException();
        }
      }
      catch (COMException e)
      {
        if (e.HResult == -2147467259) //E_FAIL
        {
          // The generic failure HRESULT is reported as not found or not opened; every other COM
          // error goes through the usual translation.
          throw new GeodatabaseNotFoundOrOpenedException();
        }

        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
    }

    /// <summary>
    /// The checks run in order, and the first failure throws. The relationship must lie between 0
    /// and Relation, and FilterGeometry and SpatialRelationship must be both set or both unset.
    /// Relation also needs a 9-character description made only of T, F, *, 0, 1 and 2, plus a
    /// geometry that is not a multipatch. Any other relationship must leave the description null or
    /// empty. Example: Relation with "T*F**F***" passes, while "T*F**F**" fails on its length.
    /// </summary>
    internal static void ValidateSpatialQueryFilter(SpatialQueryFilter spatialQueryFilter)
    {
      if (spatialQueryFilter == null)
      {
        return;
      }

      if (spatialQueryFilter.SpatialRelationship < 0 || spatialQueryFilter.SpatialRelationship > SpatialRelationship.Relation)
      {
        throw new ArgumentOutOfRangeException(nameof(spatialQueryFilter), @"The SpatialRelationship is invalid.");
      }

      var hasFilterGeometry = spatialQueryFilter.FilterGeometry != null;
      var hasSpatialRelationship = spatialQueryFilter.SpatialRelationship != SpatialRelationship.Undefined;

      if ((hasFilterGeometry && !hasSpatialRelationship) || (!hasFilterGeometry && hasSpatialRelationship))
      {
        throw new ArgumentException(SPATIAL_QUERY_FILTER_ERROR_MSG);
      }

      if (spatialQueryFilter.SpatialRelationship == SpatialRelationship.Relation)
      {
        if (spatialQueryFilter.SpatialRelationshipDescription == null ||
            spatialQueryFilter.SpatialRelationshipDescription.Length != 9)
        {
          throw new ArgumentException(@"The SpatialRelationshipDescription must be 9 characters long.");
        }
        if (!spatialQueryFilter.SpatialRelationshipDescription.All(c =>
        {
          return VALID_SPATIAL_RELATIONSHIP_DESCRIPTION_CHARACTERS.Contains(c);
        }))
        {
          throw new ArgumentException(@"The SpatialRelationshipDescription can only contain 0, 1, 2, T, F, and *");
        }

        // FilterGeometry cannot be null here: Relation is not Undefined, so the both-or-neither
        // check above already required a geometry.
        if (spatialQueryFilter.FilterGeometry.GeometryType == GeometryType.Multipatch)
        {
          throw new NotImplementedException(@"The method is not implemented for Multipatch.");
        }
      }
      else if (!String.IsNullOrEmpty(spatialQueryFilter.SpatialRelationshipDescription))
      {
        throw new ArgumentException(@"The SpatialRelationshipDescription may only be set if Relation is used for the SpatialRelationship.");
      }
    }

    internal static string ParseTableName(string tableName)
    {
      // Drops everything up to and including the last dot of a qualified name. " owner.Parcels "
      // gives "Parcels", a name without dots comes back only trimmed, null gives the empty string,
      // and a trailing dot, as in "owner.", also gives the empty string.
      var trimmedTableName = tableName != null ? tableName.Trim() : string.Empty;

      try
      {
        int index = trimmedTableName.LastIndexOf('.');

        if (index == -1)
        {
          // no qualified base table name
          return trimmedTableName;
        }

        // barebones table name
        return trimmedTableName.Substring(index + 1).Trim();
      }
      catch (Exception) { /* If we happen to hit a snag just return the given param back to the caller */ }

      return trimmedTableName;
    }

    /// <summary>
    /// Splits a flag value into the defined members of T whose bits it contains; zero or negative
    /// input gives an empty list. Example with A=1, B=2, C=4 and input 5: A matches (5&amp;1=1) and
    /// leaves 4, B does not (4&amp;2=0), and C matches, so the result is A, C. T must be an enum
    /// whose underlying type is int, because each member value is unboxed as int.
    /// </summary>
    internal static IReadOnlyList<T> ExtractEnumFromBitCollection<T>(int enumInBitCollection)
    {
      if (enumInBitCollection <= 0)
      {
        return new List<T>(0).AsReadOnly();
      }

      Type type = typeof(T);
      Array extractingValues = Enum.GetValues(type);
      List<T> extractedEnumList = new List<T>(extractingValues.Length);

      for (int i = 0; i < extractingValues.Length; i++)
      {
        int valueToExtract = (int)extractingValues.GetValue(i);
        int extractedEnumValueFromBits = enumInBitCollection & valueToExtract;

        if (IsValid<T>(extractedEnumValueFromBits))
        {
          if (enumInBitCollection > 0)
          {
            enumInBitCollection -= valueToExtract;
          }

          // Parses the decimal text of the matched value back into T, and Contains keeps each
          // member in the result only once.
          object enumValue = Enum.Parse(type, extractedEnumValueFromBits.ToString());
          if (!extractedEnumList.Contains((T)enumValue))
          {
            extractedEnumList.Add((T)enumValue);
          }
        }
      }

      return extractedEnumList.AsReadOnly();
    }

    /// <summary>
    /// Zero is excluded even when T defines a zero member, so a None-style member is never
    /// returned. A masked value that is not exactly a defined member is skipped.
    /// </summary>
    private static bool IsValid<T>(int extractedEnumValueFromBitCollection)
    {
      return extractedEnumValueFromBitCollection != 0 &&
                          Enum.IsDefined(typeof(T), extractedEnumValueFromBitCollection);
    }

    internal static void ThrowIfArgumentIsNull(object argument, string argumentName)
    {
      if (argument == null)
      {
        throw new ArgumentNullException(argumentName);
      }
    }

    /// <summary>
    /// value must be of enumType or of its underlying type, otherwise Enum.IsDefined throws
    /// ArgumentException. Combined flag values that are not members themselves are rejected as out
    /// of range.
    /// </summary>
    internal static void ThrowIfEnumIsInvalid(Type enumType, object value)
    {
      if (!Enum.IsDefined(enumType, value))
      {
        throw new ArgumentOutOfRangeException(nameof(value));
      }
    }

    internal static void EnsureBranchVersioningWorkspaceNotRunningInClientServerMode(Geodatabase geodatabase)
    {
      EnsureBranchVersioningWorkspaceNotRunningInClientServerMode(geodatabase.Handle);
    }

    /// <summary>
    /// Returns without error for feature service workspaces, for workspaces without branch
    /// versioning support and for HANA databases. It throws only for a branch-versioning workspace
    /// that is none of these.
    /// </summary>
    internal static void EnsureBranchVersioningWorkspaceNotRunningInClientServerMode(IntPtr workspaceHandle)
    {
      if (SharedInternalGeodatabaseUtil.IsFeatureServiceDBWorkspace(workspaceHandle))
      {
        return;
      }

      if (!SharedInternalGeodatabaseUtil.IsBranchVersioningModelSupported(workspaceHandle))
      {
        return;
      }

      if (Internal.Interop.Geodatabase.Geodatabase_GetDatabaseType(workspaceHandle) == EnterpriseDatabaseType.Hana)
      {
        return;
      }

      throw new NotSupportedException("This operation is not supported in client-server mode.");
    }

    /// <summary>
    /// Same test as above but without the HANA exemption, so a HANA branch-versioning workspace is
    /// rejected here.
    /// </summary>
    internal static void ThrowIfReconcileIsNotSupportedInClientServerMode(IntPtr workspaceHandle)
    {
      if (SharedInternalGeodatabaseUtil.IsFeatureServiceDBWorkspace(workspaceHandle))
      {
        return;
      }

      if (!SharedInternalGeodatabaseUtil.IsBranchVersioningModelSupported(workspaceHandle))
      {
        return;
      }

      throw new NotSupportedException("This operation is not supported in client-server mode.");
    }

    /// <summary>
    /// Throws only when both conditions hold: the workspace is a feature service workspace and
    /// conflicts would be resolved in favor of the target version.
    /// </summary>
    internal static void ThrowIfReconcileInFavorOfTargetInMultiBranchVersioning(IntPtr workspaceHandle,
      ConflictResolutionType conflictResolutionType)
    {
      if (SharedInternalGeodatabaseUtil.IsFeatureServiceDBWorkspace(workspaceHandle) && conflictResolutionType ==
          ConflictResolutionType.FavorTargetVersion)
      {
        throw new NotSupportedException(
          "Multi-branch versioning does not support resolving conflicts in favor of the target version.");
      }
    }

    /// <summary>
    /// Uses the edit-operation query, while ThrowIfEditingIsInProgress below uses the edit-session
    /// query; each throws InvalidOperationException with its own message.
    /// </summary>
    internal static void ThrowIfEditOperationIsInProgress(Geodatabase geodatabase)
    {
      if (IsEditOperationInProgress(geodatabase))
      {
        throw new InvalidOperationException(EDIT_OPERATION_IN_PROGRESS_ERROR_MESSAGE);
      }
    }

    /// <summary>
    /// Memory geodatabases are exempt, and other geodatabases fail during an edit session.
    /// Knowledge graphs fail with the message that does not mention ApplyEdits, and any other
    /// datastore type passes.
    /// </summary>
    internal static void ThrowIfEditingIsInProgressOnDatastore(Datastore datastore)
    {
      if (datastore is Geodatabase geodatabase)
      {
        if (geodatabase.GetGeodatabaseType() == GeodatabaseType.Memory)
        {
          return;
        }

        ThrowIfEditingIsInProgress(geodatabase);
      }
      else if (datastore is KnowledgeGraph knowledgeGraph && Internal.Interop.Geodatabase.Geodatabase_IsEditSessionInProgress(knowledgeGraph.Handle))
      {
        throw new InvalidOperationException(EDITING_IN_PROGRESS_ERROR_MESSAGE_NO_APPLYEDITS);
      }
    }

    internal static void ThrowIfEditingIsInProgress(Geodatabase geodatabase)
    {
      if (IsEditSessionInProgress(geodatabase))
      {
        throw new InvalidOperationException(EDITING_IN_PROGRESS_ERROR_MESSAGE);
      }
    }

    internal static bool IsEditOperationInProgress(Geodatabase geodatabase)
    {
      return Internal.Interop.Geodatabase.Geodatabase_IsEditOperationInProgress(geodatabase.Handle);
    }

    internal static bool IsEditSessionInProgress(Geodatabase geodatabase)
    {
      return Internal.Interop.Geodatabase.Geodatabase_IsEditSessionInProgress(geodatabase.Handle);
    }

    /// <summary>
    /// The same native session query serves geodatabases and knowledge graphs, since both are
    /// passed by handle.
    /// </summary>
    internal static bool IsEditSessionInProgress(KnowledgeGraph kg)
    {   
      return Internal.Interop.Geodatabase.Geodatabase_IsEditSessionInProgress(kg.Handle);
    }

    /// <summary>
    /// The joined table is wrapped with the native feature flag and extension, no route event flag
    /// and a null datastore.
    /// </summary>
    internal static Table GetJoinedTable(IntPtr relQueryTableHandle)
    {
      try
      {
        bool isFeatureClass;
        Guid extension;
        IntPtr tableHandle = Internal.Interop.Join.Join_GetJoinedTable(relQueryTableHandle, out isFeatureClass, out extension);
        return CreateTableWrapper(tableHandle, isFeatureClass, extension, false, null);
      }
      catch (COMException e)
      {
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
    }

    /// <summary>
    /// Field names are joined with a bare comma and no spaces; null input and an empty list both
    /// give the empty string.
    /// </summary>
    internal static string ConvertFieldNamesToString(IReadOnlyList<Field> targetFields)
    {
      if (targetFields == null)
      {
        return string.Empty;
      }

      return string.Join(",", targetFields.Select(field => field.Name));
    }

    /// <summary>
    /// Marks the calling thread in native thread-local storage under CORE_HOST_THREAD with the
    /// value 1; the mark applies only to whichever thread calls this.
    /// </summary>
    internal static void SetCurrentThreadLocalStorageValue()
    {
      Internal.Interop.Geodatabase.Geodatabase_SetCurrentThreadLocalStorageValue(CORE_HOST_THREAD, 1);
    }

    internal static bool IsArchiveEnabled(IntPtr tableHandle)
    {
      try
      {
        return Internal.Interop.Table.Table_IsArchiveEnabled(tableHandle);
      }
      catch (COMException e)
      {
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
    }

    /// <summary>
    /// The archive table is wrapped with no extension and no datastore, so an archive feature class
    /// becomes a plain FeatureClass unless the native side reports it as realtime.
    /// </summary>
    internal static Table GetArchiveTable(IntPtr tableHandle)
    {
      try
      {
        bool isFeatureClass;
        IntPtr archiveTableHandle = Internal.Interop.Table.Table_GetArchiveTable(tableHandle, out isFeatureClass);

        return CreateTableWrapper(archiveTableHandle, isFeatureClass,
          Guid.Empty, false, null);
      }
      catch (COMException e)
      {
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
    }

    /// <summary>
    /// Service geodatabases run the callback directly, and all other types run it inside
    /// ApplyEditsInternal. The result is captured through the closure and stays default(T) if the
    /// callback never runs.
    /// </summary>
    internal static T Execute<T>(Geodatabase geodatabase, Func<T> callBack)
    {
      T result = default(T);

      if (geodatabase.GetGeodatabaseType() == GeodatabaseType.Service)
      {
        result = callBack.Invoke();
      }
      else
      {
        geodatabase.ApplyEditsInternal(() =>
        {
          result = callBack.Invoke();
        });
      }

      return result;
    }

    /// <summary>
    /// Same dispatch as the generic overload, for callbacks that return no result.
    /// </summary>
    internal static void Execute(Geodatabase geodatabase, Action callBack)
    {
      if (geodatabase.GetGeodatabaseType() == GeodatabaseType.Service)
      {
        callBack.Invoke();
      }
      else
      {
        geodatabase.ApplyEditsInternal(() =>
        {
          callBack.Invoke();
        });
      }
    }

    /// <summary>
    /// Null or empty input gives null, not an empty array; otherwise the handles keep the order of
    /// the selections.
    /// </summary>
    internal static IntPtr[] UnwrapSelectionHandles(IReadOnlyList<Selection> selections)
    {
      if (selections == null || selections.Count == 0)
      {
        return null;
      }

      List<IntPtr> handles = new List<IntPtr>();
      foreach (Selection selection in selections)
      {
        handles.Add(selection.Handle);
      }
      return handles.ToArray();
    }

    /// <summary>
    /// A null or DBNull value gives null. For TimestampOffset, a parsable string becomes a
    /// DateTimeOffset; unlike GetRowValue, an unparsable value is returned as it is rather than as
    /// null. A DateTime is cut to its date for DateOnly fields or to its time of day for TimeOnly
    /// fields, and anything else passes through unchanged.
    /// </summary>
    internal static object GetObjectByFieldType(object marshalledObject, FieldType fieldType)
    {
      if (marshalledObject == DBNull.Value || marshalledObject == null)
      {
        return null;
      }

      if (fieldType == FieldType.TimestampOffset && DateTimeOffset.TryParse(marshalledObject.ToString(), out var value))
      {
        return value;
      }

      if (marshalledObject is DateTime dateTime)
      {
        if (fieldType == FieldType.DateOnly)
        {
          return DateOnly.FromDateTime(dateTime);
        } 
        
        if (fieldType == FieldType.TimeOnly)
        {
          return TimeOnly.FromDateTime(dateTime);
        }
      }

      return marshalledObject;
    }

    /// <summary>
    /// Joins the current culture's short date with a 12-hour clock time that keeps milliseconds and
    /// the AM/PM designator. For example, 14:05:09.007 gives "02:05:09.007 PM" after the date in an
    /// English culture.
    /// </summary>
    internal static string GetHighPrecisionDateString(DateTime dateTime)
    {
      return dateTime.ToShortDateString() + @" " + dateTime.ToString(@"hh:mm:ss.fff tt");
    }

    /// <summary>
    /// TimeSpan's hh\:mm format drops the sign, so the sign is added from the ticks: an offset of
    /// -5:30 gives "-05:30" and zero gives "+00:00". The date part is the clock time at that
    /// offset, not UTC.
    /// </summary>
    internal static string GetTimestampOffsetString(DateTimeOffset dateTimeOffset)
    {
      var offset = dateTimeOffset.Offset;
      var sign = offset.Ticks < 0L ? "-" : "+";
      return GetHighPrecisionDateString(dateTimeOffset.DateTime) + @" " + sign + offset.ToString(@"hh\:mm");
    }

    /// <summary>
    /// Only DateOnly and TimeOnly are accepted; null and any other type throw a plain Exception. A
    /// DateOnly becomes midnight of that day with DateTimeKind.Unspecified.
    /// </summary>
    internal static DateTime GetDateTime(object value)
    {
      if (value == null)
      {
        throw new Exception("Input is null");
      }
      
      if (value is DateOnly dateOnly)
      {
        return dateOnly.ToDateTime(TimeOnly.MinValue);
      }
      
      /**All TimeOnly value are stored on epoch start day.
       * It is impossible for them to cross DST boundary.**/
      if (value is TimeOnly timeOnly)
      {
        // Sub-millisecond ticks of the TimeOnly are dropped, because only the hour through the
        // millisecond are copied.
        return new DateTime(OLDER_EPOCH_START_YEAR, OLDER_EPOCH_START_MONTH, OLDER_EPOCH_START_DAY, 
          timeOnly.Hour, timeOnly.Minute, timeOnly.Second, timeOnly.Millisecond);
      }
      
      throw new Exception($"Invalid object type: {value.GetType()}");
    }
    
    /// <summary>
    /// featureClassExt is a cache that the caller keeps between calls. When it has no value, the
    /// extension is read once from the native feature and written back through ref, so later rows
    /// from the same source skip the native call. A failed read caches Guid.Empty, which makes each
    /// later spatial row a plain Feature. Non-spatial rows become Row and leave the cache
    /// untouched.
    /// </summary>
    internal static Row CreateRowWrapper(IntPtr rowHandle, RowInfo rowInfo, ref Guid? featureClassExt, SpatialReference spatialReference)
    {
      if (rowInfo.IsSpatial)
      {
        if (!featureClassExt.HasValue)
        {
          try
          {
            featureClassExt = Internal.Interop.Feature.Feature_GetExtensionCLSID(rowHandle);
          }
          catch (Exception)
          {
            featureClassExt = Guid.Empty;
          }
        }

        if (featureClassExt.Value == ANNOTATION_EXTENSION_11X)
        {
          return new AnnotationFeature(rowHandle, rowInfo, spatialReference);
        }
        else if (featureClassExt.Value == DIMENSION_EXTENSION_11X)
        {
          return new DimensionFeature(rowHandle, rowInfo, spatialReference);
        }
        else if (featureClassExt.Value == CATALOG_DATASET_EXTENSION)
        {
          return new CatalogDatasetFeature(rowHandle, rowInfo, spatialReference);
        }
        else
        {
          return new Feature(rowHandle, rowInfo, spatialReference);
        }
      }
      else
      {
        return new Row(rowHandle, rowInfo);
      }
    }

    /// <summary>
    /// The three arrays are parallel: entry i of each describes the same field group. The second
    /// and third arrays must be at least as long as the names array, and a repeated group name
    /// makes Dictionary.Add throw. Field names are split on commas without trimming, so "A, B"
    /// gives "A" and " B".
    /// </summary>
    internal static Dictionary<string, FieldGroup> GetFieldGroupNameMappings(string[] fieldGroupNames,
                                                                             bool[] fieldGroupIsEditingRestrictiveValues,
                                                                             string[] fieldGroupCommaSeparatedFieldNames)
    {
      var fieldGroupNameMappings = new Dictionary<string, FieldGroup>();
      for (int i = 0; i < fieldGroupNames.Length; i++)
      {
        fieldGroupNameMappings.Add(fieldGroupNames[i],
          new FieldGroup(fieldGroupNames[i], fieldGroupIsEditingRestrictiveValues[i],
                         fieldGroupCommaSeparatedFieldNames[i].Split(',').ToList()));
      }

      return fieldGroupNameMappings;
    }

    /// <summary>
    /// The integer is cast to ContingentValueType without any check. codedValue and codeName are
    /// used only for coded values, and the minimum and maximum only for ranges; an unlisted type
    /// gives null.
    /// </summary>
    internal static ContingentValue CreateContingentValue(int contingentValueType, object codedValue, string codeName,
                                                          double minValue, double maxValue)
    {
      switch ((ContingentValueType)contingentValueType)
      {
        case ContingentValueType.Any:
          return new ContingentAnyValue();
        case ContingentValueType.Null:
          return new ContingentNullValue();
        case ContingentValueType.CodedValue:
          return new ContingentCodedValue(codedValue, codeName);
        case ContingentValueType.Range:
          return new ContingentRangeValue(minValue, maxValue);
        default:
          return null;
      }
    }

    //Assumes that the code value for every coded value field contingent value was found and the indexes into codeNameValues match that returned to us from
    //TableDefinition_GetContingentValues.
    internal static Contingency GetContingency(IntPtr contingencyHandle, TableDefinition tableDefinition,
                                               Dictionary<string, FieldGroup> fieldGroupNameMappings,
                                               IReadOnlyList<Subtype> subtypes)
    {
      int parallelness;
      int subtypeCode;
      string fieldGroupName;
      bool isEditingRestrictive;
      int[] contingentValueTypes;
      object[] codeValues;
      double[] minValues;
      double[] maxValues;
   
      // The loop further down pairs index i of the type, code, minimum and maximum arrays with the
      // i-th field name of the field group returned here.
      Internal.Interop.TableDefinition.TableDefinition_GetContingentValues(contingencyHandle, out parallelness, out fieldGroupName,
                                                          out subtypeCode, out isEditingRestrictive,
                                                          out contingentValueTypes, out codeValues, out minValues,
                                                          out maxValues);

      Subtype subtype = null;
      // A subtype is looked up only when the table has subtypes, and then the code must match one
      // of them or a plain Exception is thrown. With no subtypes, the contingency has a null
      // subtype and fields use their own domains.
      if (subtypes.Count > 0)
      {
        subtype = subtypes.FirstOrDefault(subtype => subtype.GetCode() == subtypeCode);
        if (subtype == null)
        {
          throw new Exception($"A contingent value's subtype with code {subtypeCode} does not exist in the table.");
        }
      }

      // Arrays of unequal length make the whole contingency null rather than throwing.
      var contingentValuesCount = contingentValueTypes.Length;
      if (contingentValuesCount != codeValues.Length ||
          contingentValuesCount != minValues.Length ||
          contingentValuesCount != maxValues.Length)
      {
        return null;
      }

      // An unknown field group name throws KeyNotFoundException, and a group whose field count
      // differs from the number of values gives null.
      FieldGroup fieldGroup = fieldGroupNameMappings[fieldGroupName];
      if (fieldGroup.FieldNames.Count != contingentValuesCount)
      {
        return null;
      }

      IReadOnlyList<Field> fields = tableDefinition.GetFieldsInternal();
      // Maps each field name to the coded value pairs of its domain, taken from the subtype when
      // one was found, so code names can be looked up below. Fields without a coded value domain
      // get an empty collection, and a repeated field name makes the result null.
      var fieldNameToCollectionOfPairsMap = new Dictionary<string, SortedList<object, string>>();
      foreach (var field in fields)
      {
        if (fieldNameToCollectionOfPairsMap.ContainsKey(field.Name))
        {
          //We are assuming that you cannot have two fields with the same name in a single table! 
          return null;
        }

        CodedValueDomain codedValueDomain = null; 
        try
        {
          if (subtype == null)
          {
            codedValueDomain = field.GetDomain(null) as CodedValueDomain;
          }
          else
          {
            codedValueDomain = subtype.GetDomainAssociatedWith(field.Name) as CodedValueDomain;
          }

          if (codedValueDomain == null)
          {
            fieldNameToCollectionOfPairsMap.Add(field.Name, new SortedList<object, string>(0));
            continue;
          }

          fieldNameToCollectionOfPairsMap.Add(field.Name, codedValueDomain.GetCodedValuePairs());
        }
        finally
        {
          // The domain is disposed after each field, including on the continue path, because
          // finally runs on continue as well.
          codedValueDomain?.Dispose();
        }
      }

      Dictionary<string, ContingentValue> builtContingentValues = new Dictionary<string, ContingentValue>();
      // Example: a group with fields A and B and codes 1 and null gives A the code name paired
      // with 1 in A's domain and gives B an empty code name. A group field missing from the table
      // makes the result null, and a code with no matching pair also gets an empty name.
      for (int i = 0; i < contingentValuesCount; i++)
      {
        SortedList<object, string> collectionOfCodeAndValuePairs;
        if (!fieldNameToCollectionOfPairsMap.TryGetValue(fieldGroup.FieldNames[i], out collectionOfCodeAndValuePairs))
        {
          return null;
        }

        string codeName;
        if (codeValues[i] == null || !collectionOfCodeAndValuePairs.TryGetValue(codeValues[i], out codeName))
        {
          codeName = string.Empty;
        }

        // A field name that appears twice in the group makes Add throw ArgumentException.
        builtContingentValues.Add(fieldGroup.FieldNames[i], CreateContingentValue(contingentValueTypes[i], codeValues[i], codeName, minValues[i], maxValues[i]));
      }

      return new Contingency(parallelness, fieldGroupNameMappings[fieldGroupName], isEditingRestrictive, subtype,
                             builtContingentValues);
    }

    /// <summary>
    /// Every ASCII punctuation character except the underscore, plus tab, line feed, carriage
    /// return and space.
    /// </summary>
    internal static readonly char[] DDL_INVALID_DESCRIPTION_CHARACTERS = new char[]
    {
      '!', '"', '#', '$', '%', '&', '\'',
      '(', ')', '*', '+', ',', '-', '.', '/',
      ':', ';', '<', '=', '>', '?', '@',
      '[', '\\', ']', '^', '`',
      '{', '|', '}', '~',
      '\t', '\n', '\r', ' '
    };
    /// <summary>
    /// The only characters ValidateSpatialQueryFilter accepts in a 9-character relation
    /// description.
    /// </summary>
    private static readonly string VALID_SPATIAL_RELATIONSHIP_DESCRIPTION_CHARACTERS = "TF*012";
    private const string SPATIAL_QUERY_FILTER_ERROR_MSG =
      "Either both the 'FilterGeometry' and 'SpatialRelationship' properties in the " +
      "SpatialQueryFilter object are set or both are not set.";
    internal const int FullTextSearchOperatorAnd = 1;
    internal const int FullTextSearchOperatorOr = 2;
    /// <summary>
    /// These give the day that OLE Automation dates count from, which GetDateTime uses as the date
    /// part of every TimeOnly value.
    /// </summary>
    private const int OLDER_EPOCH_START_YEAR = 1899;
    private const int OLDER_EPOCH_START_MONTH = 12;
    private const int OLDER_EPOCH_START_DAY = 30;
  }
}
