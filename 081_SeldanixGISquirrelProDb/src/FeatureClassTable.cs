using System;

namespace Seldanix.GISquirrel.Pro.Db
{
    /// <summary>
    /// Represents a record in a GIS SQURRIELMD_FEATURECLASSES database table.
    /// </summary>
    public class FeatureClassTable : ObservableObject
    {
        #region private fields

        private string _name;
        private string _editingGroup;
        private string _datasourceCatalog;
        private string _dataSourceSchema;
        private string _dataSource;
        private string _dataSourceSql;
        private string _dataSourceType;
        private string _idColumn;
        private string _geometryColumn;
        private string _geometryType;
        private int _srid;
        private string _metadata;

        #endregion

        #region public properties

        /// <summary>
        /// Represents the database table NAME
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value, nameof(Name)); }
        }

        /// <summary>
        /// Represents the database table EDITINGGROUP
        /// </summary>
        public string EditingGroup
        {
            get { return _editingGroup; }
            set { SetProperty(ref _editingGroup, value, nameof(EditingGroup)); }
        }

        /// <summary>
        /// Represents the database table DATASOURCECATALOG
        /// </summary>
        public string DataSourceCatalog
        {
            get { return _datasourceCatalog; }
            set { SetProperty(ref _datasourceCatalog, value, nameof(DataSourceCatalog)); }
        }

        /// <summary>
        /// Represents the database table DATASOURCESCHEMA
        /// </summary>
        public string DataSourceSchema
        {
            get { return _dataSourceSchema; }
            set { SetProperty(ref _dataSourceSchema, value, nameof(DataSourceSchema)); }
        }

        /// <summary>
        /// Represents the database table DATASOURCE
        /// </summary>
        public string DataSource
        {
            get { return _dataSource; }
            set { SetProperty(ref _dataSource, value, nameof(DataSource)); }
        }

        /// <summary>
        /// Represents the database table DATASOURCESQL
        /// </summary>
        public string DataSourceSql
        {
            get { return _dataSourceSql; }
            set { SetProperty(ref _dataSourceSql, value, nameof(DataSourceSql)); }
        }

        /// <summary>
        /// Represents the database table DATASOURCETYPE
        /// </summary>
        public string DataSourceType
        {
            get { return _dataSourceType; }
            set { SetProperty(ref _dataSourceType, value, nameof(DataSourceType)); }
        }

        /// <summary>
        /// Represents the database table IDCOLUMN
        /// </summary>
        public string IdColumn
        {
            get { return _idColumn; }
            set { SetProperty(ref _idColumn, value, nameof(IdColumn)); }
        }

        /// <summary>
        /// Represents the database table GEOMETRYCOLUMN
        /// </summary>
        public string GeometryColumn
        {
            get { return _geometryColumn; }
            set { SetProperty(ref _geometryColumn, value, nameof(GeometryColumn)); }
        }

        /// <summary>
        /// Represents the database table GEOMETRYTYPE
        /// </summary>
        public string GeometryType
        {
            get { return _geometryType; }
            set { SetProperty(ref _geometryType, value, nameof(GeometryType)); }
        }

        /// <summary>
        /// Represents the database table SRID
        /// </summary>
        public int Srid
        {
            get { return _srid; }
            set { SetProperty(ref _srid, value, nameof(Srid)); }
        }

        /// <summary>
        /// Represents the database table METADATA
        /// </summary>
        public string Metadata
        {
            get { return _metadata; }
            set { SetProperty(ref _metadata, value, nameof(Metadata)); }
        }

        #endregion
        #region public methods

        /// <summary>
        /// Builds the typed table description from this stored record; the type strings are parsed
        /// into enums, and extent, column, Z and M values are left at their defaults.
        /// </summary>
        public GISquirrelTableInfo ToGISquirrelTableInfo()
        {
            return new GISquirrelTableInfo()
            {
                Name = Name,
                EditingGroup = EditingGroup,
                DataSourceCatalog = DataSourceCatalog,
                DataSourceSchema = DataSourceSchema,
                DataSource = DataSource,
                DataSourceSql = DataSourceSql,
                DataSourceType = GetDataSourceType(DataSourceType),
                IdColumn = IdColumn,
                GeometryColumn = GeometryColumn,
                GeometryType = GetGeometryType(GeometryType),
                Srid = Srid,
                Metadata = Metadata
            };
        }


        /// <summary>
        /// Converts a <paramref name="typeString"/> to <see cref="DataSourceType"/> enum.
        /// </summary>
        /// <param name="typeString">The string that represents the <see cref="DataSourceType"/> value.</param>
        /// <returns>The enum value.</returns>
        public static DataSourceType GetDataSourceType(string typeString)
        {
            // Null, empty or unrecognised text falls back to Unknown rather than throwing, so a
            // bad stored value never stops the mapping.
            if (!String.IsNullOrEmpty(typeString) && Enum.TryParse(typeString, out DataSourceType result))
            {
                return result;
            }

            return Seldanix.GISquirrel.Pro.Db.DataSourceType.Unknown;
        }

        /// <summary>
        /// Returns the string representation of the <see cref="DataSourceType"/> value.
        /// </summary>
        /// <param name="type"></param>
        /// <returns>The string representation of the <see cref="DataSourceType"/> value.</returns>
        public static string GetDataSourceTypeString(DataSourceType type)
        {
            // Gives the enum member name, which GetDataSourceType parses back, so the two methods
            // round-trip for named values.
            return Enum.GetName(typeof(DataSourceType), type);
        }

        /// <summary>
        /// Converts a <paramref name="typeString"/> to <see cref="GeometryType"/> enum.
        /// </summary>
        /// <param name="typeString">The string that represents the <see cref="GeometryType"/> value.</param>
        /// <returns>The enum value.</returns>
        public static ArcGIS.Core.Geometry.GeometryType GetGeometryType(string typeString)
        {
            // The stored text omits the "mitaDor" prefix, so "Polygon" is parsed as
            // mitaDorPolygon before conversion to the core geometry type.
            if (!String.IsNullOrEmpty(typeString) && Enum.TryParse($"mitaDor{typeString}", out ArcGIS.Core.CIM.mitaDorType result))
            {
                return result.ToCoreGeometryType();
            }
            // Null, empty or unknown text maps to the core type of mitaDorNull.
            return ArcGIS.Core.CIM.mitaDorType.mitaDorNull.ToCoreGeometryType();
        }

        /// <summary>
        /// Returns the string representation of the <see cref="GeometryType"/> value.
        /// </summary>
        /// <param name="type"></param>
        /// <returns>The string representation of the <see cref="GeometryType"/> value.</returns>
        public static string GetGeometryTypeString(ArcGIS.Core.Geometry.GeometryType type)
        {
            // Returns the esri name without its "mitaDor" prefix, for example
            // "Polygon", which is the text GetGeometryType expects.
            string name = Enum.GetName(typeof(ArcGIS.Core.CIM.mitaDorType), type.ToMitaDorType());
            return name != null && name.StartsWith("mitaDor", StringComparison.Ordinal) ? name.Substring("mitaDor".Length) : name;
        }

        #endregion

        protected override void PerformValidation()
        {
        }
    }
}
