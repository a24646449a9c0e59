using ArcGIS.Core.Data;
using Npgsql.Schema;
using System.Data.Common;

namespace Seldanix.GISquirrel.Pro.Db
{
    /// <summary>
    /// A column of a PostgreSQL table as the database's schema describes it: beside the column
    /// info, whether it takes nulls, its default, whether the database numbers it, and the field
    /// type that it holds (Unknown where no field type fits).
    /// </summary>
    public class CIMDBField : GISquirrelColumnInfo
    {
        public CIMDBField(DbColumn column)
        {
            BaseName = column.BaseColumnName;
            IsNullable = column.AllowDBNull != false;
            DefaultValue = (column as NpgsqlDbColumn)?.DefaultValue;
            IsAutoincrement = column.IsAutoIncrement == true;
            FieldType = typeof(NetTopologySuite.Geometries.Geometry).IsAssignableFrom(column.DataType) ? FieldType.Geometry : column.DataType?.ClrTypeToEsriFieldType() ?? FieldType.Unknown;
        }

        public string Name => ColumnName;

        /// <summary>
        /// The database's name of the column's type.
        /// </summary>
        public string DataType => DataTypeName;

        public string BaseName { get; }

        public bool IsNullable { get; }

        /// <summary>
        /// The column's default expression, null where it has none.
        /// </summary>
        public string DefaultValue { get; }

        public bool HasDefault => DefaultValue != null;

        public bool IsAutoincrement { get; }

        public FieldType FieldType { get; }
    }
}
