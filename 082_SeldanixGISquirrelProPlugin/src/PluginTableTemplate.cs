/*
 * Presents one GISquirrel table or feature class to the plugin datastore: its fields, extent,
 * shape type, row count and searches. A search runs the query against the database, which fills a
 * DataTable this object keeps, and returns a cursor over the matching object IDs. The cursor calls
 * back through IPluginRowProvider: FindRow builds rows from that DataTable, and LoadRows fetches
 * missing IDs into it. The field list from GetFields fixes the order of values in every row
 * FindRow returns.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.PluginDatastore;
using ArcGIS.Core.Geometry;
using Seldanix.GISquirrel.Pro.Db;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Seldanix.GISquirrel.Pro.Plugin
{
    public class GISquirrelPluginTableTemplate : PluginTableTemplate, IDisposable, IPluginRowProvider
    {
        /// <summary>
        /// Row cache shared by every cursor this table creates; each search and each LoadRows call
        /// writes into it.
        /// </summary>
        private readonly DataTable _dataTable = new DataTable();
        private readonly IDatabase _db;
        private readonly string _tableName;
        /// <summary>
        /// Cached by GetExtent, null until first computed, and reset by Dispose.
        /// </summary>
        private Envelope? _extent = null;
        private readonly SpatialReference _spatialReference;
        private readonly GISquirrelTableInfo _tableInfo;
        public GISquirrelPluginTableTemplate(IDatabase db, GISquirrelTableInfo tableInfo)
        {
            _db = db;
            _tableInfo = tableInfo;
            _tableName = tableInfo.TableName;
            try
            {
                // A positive SRID becomes a spatial reference; zero or a negative value means no
                // known coordinate system.
                if (tableInfo.Srid > 0)
                {
                    _spatialReference = SpatialReferenceBuilder.CreateSpatialReference(tableInfo.Srid);
                }
                else
                {
                    _spatialReference = ArcGIS.Core.Internal.CIM.CIMGeomertyHelper.ToCoreSpatialReference(new ArcGIS.Core.Internal.CIM.UnknownCoordinateSystem());
                }
            }
            catch (Exception) 
            {
                // If building from the SRID throws, falls back to an unknown coordinate system so
                // the table still has a spatial reference.
                if (_spatialReference == null)
                {
                    _spatialReference = ArcGIS.Core.Internal.CIM.CIMGeomertyHelper.ToCoreSpatialReference(new ArcGIS.Core.Internal.CIM.UnknownCoordinateSystem());
                }
            }
        }
        /// <summary>
        /// Built on the first GetFields call and reused afterwards.
        /// </summary>
        List<PluginField> _pluginFields;
        public override IReadOnlyList<PluginField> GetFields()
        {
            if (_pluginFields == null)
            {
                _pluginFields = new List<PluginField>();

                foreach (var col in _tableInfo.FieldInfo.Columns)
                {
                    var type = FieldType.String;
                    var len = 0;
                    // Object ID and geometry columns are matched with the database's identifier
                    // comparer before any type mapping, so their declared .NET type is ignored.
                    if (_db.IdentifierComparer.Equals(col.ColumnName, _tableInfo.FieldInfo.ObjectIdField))
                    {
                        type = FieldType.OID;
                    }
                    else if (_db.IdentifierComparer.Equals(col.ColumnName, _tableInfo.GeometryColumn))
                    {
                        type = FieldType.Geometry;
                    }
                    else
                    {
                        // Maps by the .NET type name of the column; a null type falls to the
                        // default branch.
                        switch (col.ColumnDataType?.Name)
                        {
                            case "Guid":
                                type = FieldType.GUID;
                                break;
                            case "BitArray":
                            case "Boolean":
                                // Booleans and bit arrays become small integers.
                                type = FieldType.SmallInteger;
                                break;
                            case "Int16":
                                type = FieldType.SmallInteger;
                                break;
                            case "Int32":
                                type = FieldType.Integer;
                                break;
                            case "Single":
                                type = FieldType.Single;
                                break;
                            case "Double":
                            // Decimal maps to Double, so values beyond double precision are
                            // rounded.
                            case "Decimal":
                                type = FieldType.Double;
                                break;
                            case "DateTime":
                            case "DateTimeOffset":
                                type = FieldType.Date;
                                break;
                            case "String":
                                type = FieldType.String;
                                // Only string fields carry a length; every other type keeps 0.
                                len = col.Length;
                                break;
                            default:
                                // Byte arrays and NetTopologySuite geometries outside the geometry
                                // column become blobs; any other unmatched type stays String with
                                // length 0.
                                if (col.ColumnDataType == typeof(byte[]) || col.ColumnDataType == typeof(NetTopologySuite.Geometries.Geometry))
                                {
                                    type = FieldType.Blob;
                                }
                                break;
                        }
                    }
                    _pluginFields.Add(new PluginField
                    {
                        Name = col.ColumnName,
                        AliasName = col.Alias,
                        FieldType = type,
                        Length = len
                    });
                }
            }

            return _pluginFields;
        }

        public override string GetName()
        {
            return _tableName;
        }

        public override bool IsNativeRowCountSupported()
        {
            return true;
        }

        public override PluginCursorTemplate Search(QueryFilter queryFilter)
        {
            var qf = queryFilter as QueryFilter;

            return SearchInternal(qf);
        }
        public override PluginCursorTemplate Search(SpatialQueryFilter spatialQueryFilter)
        {
            var qf = spatialQueryFilter as SpatialQueryFilter;
            return SearchInternal(qf);
        }
        public override Envelope GetExtent()
        {
            if (_extent == null)
            {
                // double.NaN.Equals returns true for a NaN argument, so this detects any bound
                // that was not stored.
                if (double.NaN.Equals(_tableInfo.ExtentLeft) ||
                    double.NaN.Equals(_tableInfo.ExtentBottom) ||
                    double.NaN.Equals(_tableInfo.ExtentRight) ||
                    double.NaN.Equals(_tableInfo.ExtentTop))
                {
                    if (_tableInfo != null && _db != null)
                    {
                        // When the table has no spatial index, one is created first, and then the
                        // database computes the extent.
                        if (string.IsNullOrEmpty(_tableInfo.SpatialIndexName))
                        {
                            _db.CreateSpatialIndex(_tableInfo, _extent, true);
                        }

                        _extent = _db.Extent(_tableInfo);
                    }
                }
                else
                {
                    // Stored bounds are used directly in the table's spatial reference, with the Z
                    // range fixed at 0..0.
                    _extent = new EnvelopeBuilderEx(_tableInfo.ExtentLeft,
                        _tableInfo.ExtentBottom,
                        _tableInfo.ExtentRight, _tableInfo.ExtentTop,
                        _spatialReference)
                    {
                        HasZ = _tableInfo.HasZ,
                        HasM = _tableInfo.HasM,
                        ZMin = 0,
                        ZMax = 0,
                    }.ToGeometry();

                }
            }

            return _extent;
        }

        public override GeometryType GetShapeType()
        {
            if (_tableInfo != null)
            {
                return _tableInfo.GeometryType;
            }
            return GeometryType.Unknown;
        }

        public override long GetNativeRowCount()
        {
            if (_tableInfo == null || _db == null)
            {
                // -1 means no count is available because the table info or database is missing.
                return -1;
            }

            return _db.FeatureCount(_tableInfo);
        }
        private PluginCursorTemplate SearchInternal(QueryFilter qf)
        {
            // ExecuteQuery fills _dataTable with the matching rows and returns their object IDs,
            // which the cursor walks in that order.
            var r = _db.ExecuteQuery(qf, _tableInfo, null, _dataTable, out var columns);
            // Column names are upper-cased because FindRow compares them against upper-cased field
            // names.
            var cols = columns.Select(c => c.ToUpper());
            return new GISquirrelPluginCursorTemplate(this, r, cols, qf.OutputSpatialReference);
        }

        /// <summary>
        /// Reads well-known binary into a geometry in the given spatial reference; a null or empty
        /// buffer gives null.
        /// </summary>
        private Geometry GetGeometryFromBuffer(byte[] geomBuffer, SpatialReference sr)
        {
            if (geomBuffer != null && geomBuffer.Length != 0)
                return GeometryEngine.Instance.ImportFromWKB(WkbImportFlags.WkbImportNonTrusted,
                    geomBuffer, sr);
            return null;
        }
        public PluginRow FindRow(int oid, IEnumerable<string> columnFilter, SpatialReference sridOut)
        {
            Geometry geom = null;
            List<object> dataRow = new List<object>();
            // Rows.Find looks the ID up by the DataTable's primary key. An ID not yet loaded gives
            // null, which the cursor answers by calling LoadRows.
            var row = _dataTable.Rows.Find(oid);
            if (row != null)
            {
                // Walks every field in GetFields order so the values line up with the table's
                // field list. For example, fields OBJECTID, SHAPE, NAME with filter {OBJECTID,
                // NAME} give [id, DBNull, name].
                foreach (var col in GetFields().Select(col => col.Name.ToUpper()).ToList())
                {
                    if (columnFilter.Contains(col))
                    {
                        // The geometry column is read through the database and projected only when
                        // an output spatial reference is given and differs from the table's.
                        if (col.Equals(_tableInfo.GeometryColumn, StringComparison.CurrentCultureIgnoreCase))
                        {
                            geom = _db.GetGeometry(row, _tableInfo, _spatialReference);
                            if (sridOut != null && !sridOut.Equals(_spatialReference))
                            {
                                geom = GeometryEngine.Instance.Project(geom, sridOut);
                            }
                            dataRow.Add(geom);
                        }
                        else
                        {
                            // DataTable column lookup falls back to a case-insensitive match, so
                            // the upper-cased name still finds the column.
                            dataRow.Add(row[col]);
                        }
                    }
                    else
                    {
                        dataRow.Add(DBNull.Value);
                    }
                }

                return new PluginRow { Values = dataRow };
            }

            return null;
        }

        public int LoadRows(QueryFilter qf)
        {
            if (qf != null && qf.ObjectIDs?.Any() == true)
            {
                // Requests every column already in the cache so the new rows fit the DataTable's
                // schema.
                qf.SubFields = string.Join(",", _dataTable.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray());
                // Returns the number of IDs the query reported, or -1 when the query returned
                // null.
                return _db.ExecuteQuery(qf, _tableInfo, null, _dataTable, out _)?.Count ?? -1;
            }
            // -1 also covers a null filter or one without object IDs, in which case nothing is
            // loaded.
            return -1;
        }
        private bool _disposedValue;
        /// <summary>
        /// Acts only once: when called from Dispose it clears the cached rows and the extent.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (_dataTable == null)
                {
                    return;
                }

                if (disposing)
                {
                    _dataTable?.Clear();
                    _extent = null;

                }
                _disposedValue = true;
            }
        }
        public void Dispose()
        {

            Dispose(disposing: true);
        }
    }
    /// <summary>
    /// Row access the cursor needs from its table: FindRow reads a cached row, and LoadRows fetches
    /// a batch into the cache.
    /// </summary>
    internal interface IPluginRowProvider
    {
        PluginRow FindRow(int oid, IEnumerable<string> columnFilter, SpatialReference sr);
        int LoadRows(QueryFilter qf);
    }
}
