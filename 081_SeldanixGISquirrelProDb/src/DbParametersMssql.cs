/*
 * Builds SQL Server command parameters for writing one feature row. Each attribute column gets a
 * named parameter, appended alongside its column name. The geometry column gets a binary parameter
 * filled by passing the shape through PrepareGeometry and then the injected bytes writer. It also
 * records the insert and update expressions that refer to that parameter, and later shapes can be
 * written into the same stored parameter.
 */
using System;
using System.Data;
using ArcGIS.Core.Data;
using System.Data.Common;
using Microsoft.Data.SqlClient;
using NetTopologySuite.IO;

namespace Seldanix.GISquirrel.Pro.Db
{
    /// <summary>
    /// SQL Server parameter collection of a feature command: one named parameter a column, the
    /// geometry as the server's geometry serialization of the shape (binary, which the server
    /// converts to its geometry type on insert and update).
    /// </summary>
    public class DbParametersMssql : DbParameters<SqlConnection, SqlConnectionStringBuilder, SqlTransaction, SqlCommand, SqlParameter, SqlDataReader, SqlDataAdapter, DbColumn, SqlDbType>
    {
        /// <summary>
        /// Serializes a NetTopologySuite geometry into SQL Server's geometry byte format.
        /// </summary>
        private readonly SqlServerBytesWriter _bytesWriter;

        internal DbParametersMssql(DbMssql db, GISquirrelTableInfo tableInfo, WKBReader wkbReader, SqlServerBytesWriter bytesWriter)
            : base(db, tableInfo, wkbReader)
        {
            _bytesWriter = bytesWriter;
            // Null when no table info is given.
            _oidField = tableInfo?.IdColumn;
        }

        internal override void AddParameter(string column, object value, FieldType fldType, int fldLength, string udtTypeName = null)
        {
            // fldType and fldLength are ignored here; the parameter is built from the value and
            // the optional UDT type name alone.
            Add(column, _db.CreateParameter(column, value, udtTypeName));
        }

        internal override void AddParameter(string column, DbType type, FieldType fldType, string udtTypeName = null)
        {
            Add(column, _db.CreateParameter(column, type, null, udtTypeName));
        }

        internal override void AddParameter(string column, SqlDbType type, FieldType fldType, string udtTypeName = null)
        {
            Add(column, _db.CreateParameter(column, type, null, udtTypeName));
        }

        internal override void AddGeometryParameter(string column, ArcGIS.Core.Geometry.Geometry geometry)
        {
            // VarBinary because the value is serialized bytes; SourceColumn ties the parameter to
            // its column.
            var parameter = new SqlParameter(_db.ParameterName(column), SqlDbType.VarBinary) { SourceColumn = column };
            SetGeometryParameterValue(geometry, parameter);
            _geometryField = column;
            _fields.Add(column);
            _geomParameters.Add(parameter);
            _geomInsertExpression = parameter.ParameterName;
            _geomUpdateExpression = $"{_db.QuoteIdentifier(column)}={parameter.ParameterName}";
        }

        internal override void SetGeometryParameterValue(ArcGIS.Core.Geometry.Geometry geometry)
        {
            var parameter = GetGeometryParameter();
            // Does nothing until AddGeometryParameter has created the parameter.
            if (parameter != null)
                SetGeometryParameterValue(geometry, parameter);
        }

        internal override void SetGeometryParameterValue(ArcGIS.Core.Geometry.Geometry geometry, SqlParameter parameter)
        {
            // Null or empty shapes, and shapes PrepareGeometry does not yield as a
            // NetTopologySuite geometry, become database NULL.
            parameter.Value = (geometry == null || geometry.IsEmpty) ? DBNull.Value : (PrepareGeometry(geometry) is NetTopologySuite.Geometries.Geometry g ? _bytesWriter.Write(g) : DBNull.Value);
        }

        private void Add(string column, SqlParameter parameter)
        {
            // Both lists are appended together, so each column stays paired with its parameter by
            // position.
            _fields.Add(column);
            _parameters.Add(parameter);
        }
    }
}
