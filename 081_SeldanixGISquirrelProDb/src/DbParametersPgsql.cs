/*
 * Builds the named PostgreSQL parameters for one feature's command. The feature constructor adds
 * the geometry parameter first, then the key if requested, then the remaining editable fields, and
 * finally copies the collected parameters onto the command. Column names are recorded in _fields,
 * which IsSet and NumberSet read. Geometry parameters go to their own list and also set the insert
 * and update expressions for the shape.
 */
using System;
using System.Data;
using System.Linq;
using ArcGIS.Core.Data;
using Npgsql;
using Npgsql.Schema;
using NpgsqlTypes;

namespace Seldanix.GISquirrel.Pro.Db
{
    /// <summary>
    /// PostgreSQL parameter collection of a feature command: one named parameter a column, the
    /// geometry as a PostGIS geometry parameter (the NetTopologySuite form of the shape).
    /// </summary>
    public class DbParametersPgsql : DbParameters<NpgsqlConnection, NpgsqlConnectionStringBuilder, NpgsqlTransaction, NpgsqlCommand, NpgsqlParameter, NpgsqlDataReader, NpgsqlDataAdapter, NpgsqlDbColumn, NpgsqlDbType>
    {
        internal DbParametersPgsql(DbPgsql db, GISquirrelTableInfo tableInfo, NetTopologySuite.IO.WKBReader wkbReader)
            : base(db, tableInfo, wkbReader)
        {
            // A null tableInfo leaves _oidField null.
            _oidField = tableInfo?.IdColumn;
        }

        /// <summary>
        /// The parameters of one feature, put on <paramref name="cmd"/>: its shape under the table's
        /// geometry column, its key when <paramref name="insertPK"/> is set, and each editable field
        /// under its name.
        /// </summary>
        internal DbParametersPgsql(DbPgsql db, NpgsqlCommand cmd, bool insertPK, GISquirrelTableInfo tableInfo, Feature feature)
            : this(db, tableInfo, db.WkbReader)
        {
            // Adding the geometry first records its column, so the field loop's IsSet check skips
            // any field with that name. Without table info, the feature table's own shape field
            // name is used.
            AddGeometryParameter(tableInfo?.GeometryColumn ?? feature.GetTable().GetDefinition().GetShapeField(), feature.GetShape());
            if (insertPK)
                AddParameter(_oidField, feature.GetObjectID(), FieldType.OID, 0, string.Empty);
            var fields = feature.GetFields();
            for (int i = 0; i < fields.Count; i++)
            {
                // Skips fields already set (names compared ignoring case), geometry and OID
                // fields, and non-editable fields. Each remaining field is added with
                // GetOriginalValue.
                if (!IsSet(fields[i].Name) && fields[i].FieldType != FieldType.Geometry && fields[i].FieldType != FieldType.OID && fields[i].IsEditable)
                    AddParameter(fields[i].Name, feature.GetOriginalValue(i), fields[i].FieldType, fields[i].Length, string.Empty);
            }
            // The command receives the parameters collected up to this point.
            cmd.Parameters.AddRange(Parameters());
        }

        /// <summary>
        /// How many columns have a parameter.
        /// </summary>
        internal int NumberSet => _fields.Count;

        /// <summary>
        /// Ignoring case, "Name" and "NAME" count as the same column.
        /// </summary>
        internal bool IsSet(string column) => _fields.Contains(column, StringComparer.OrdinalIgnoreCase);

        internal bool IsGeometryParameter(string column) => string.Equals(column, _geometryField, StringComparison.OrdinalIgnoreCase);

        internal override void AddParameter(string column, object value, FieldType fldType, int fldLength, string udtTypeName = null)
        {
            // Add records the column and its parameter together, so IsSet and NumberSet see the
            // column.
            Add(column, _db.CreateParameter(column, value, udtTypeName));
        }

        internal override void AddParameter(string column, DbType type, FieldType fldType, string udtTypeName = null)
        {
            Add(column, _db.CreateParameter(column, type, null, udtTypeName));
        }

        internal override void AddParameter(string column, NpgsqlDbType type, FieldType fldType, string udtTypeName = null)
        {
            Add(column, _db.CreateParameter(column, type, null, udtTypeName));
        }

        internal override void AddGeometryParameter(string column, ArcGIS.Core.Geometry.Geometry geometry)
        {
            // SourceColumn keeps the plain column name, while the parameter name comes from the
            // database's naming.
            var parameter = new NpgsqlParameter(_db.ParameterName(column), NpgsqlDbType.Geometry) { SourceColumn = column };
            SetGeometryParameterValue(geometry, parameter);
            _geometryField = column;
            _fields.Add(column);
            _geomParameters.Add(parameter);
            _geomInsertExpression = parameter.ParameterName;
            // The update expression is the quoted column set to the parameter name.
            _geomUpdateExpression = $"{_db.QuoteIdentifier(column)}={parameter.ParameterName}";
        }

        internal override void SetGeometryParameterValue(ArcGIS.Core.Geometry.Geometry geometry)
        {
            var parameter = GetGeometryParameter();
            // With no geometry parameter, the call does nothing.
            if (parameter != null)
                SetGeometryParameterValue(geometry, parameter);
        }

        internal override void SetGeometryParameterValue(ArcGIS.Core.Geometry.Geometry geometry, NpgsqlParameter parameter)
        {
            // A null or empty geometry becomes DBNull, as does a null result from PrepareGeometry.
            parameter.Value = (geometry == null || geometry.IsEmpty) ? DBNull.Value : (object)PrepareGeometry(geometry) ?? DBNull.Value;
        }

        private void Add(string column, NpgsqlParameter parameter)
        {
            // Keeps _fields and _parameters in step, one entry each.
            _fields.Add(column);
            _parameters.Add(parameter);
        }
    }
}
