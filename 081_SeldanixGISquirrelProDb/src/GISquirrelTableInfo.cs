/*
 * Describes one registered table: the feature class record fields (name, editing group, data
 * source catalog, schema and name, SQL, type, id and geometry columns, geometry type, SRID,
 * metadata), plus extent, column list, spatial index name, LutSchema, LutName and HasZ/HasM, which
 * FeatureClassTable has no fields for. Instances are built empty, from a FeatureClassTable whose
 * text is parsed into enums, or by copying another instance. ToFeatureClassTable turns the enums
 * back into text. CopyTo and the copy constructor move the same properties, so a property added to
 * one must be added to the other. TableInfoTableEqualityComparer treats two instances as one table
 * when catalog, schema and data source match.
 */
using ArcGIS.Core.Data.Raster;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace Seldanix.GISquirrel.Pro.Db
{
    /// <summary>
    /// Represents a GIS SQUIRRELMD FEATURECLASSES table data row.
    /// </summary>
    public class GISquirrelTableInfo : ObservableObject
    {
        #region ctor

        public GISquirrelTableInfo()
        { }

        /// <summary>
        /// Copies property by property, but FieldInfo is a reference, so both instances share one
        /// GISquirrelFieldInfo and its Columns list, and a column changed through one shows in the
        /// other. A null source leaves every property at its default, with the extents NaN.
        /// </summary>
        public GISquirrelTableInfo(GISquirrelTableInfo tableInfo)
        {
            if (tableInfo is not null)
            {
                TableName = tableInfo.TableName;
                ExtentLeft = tableInfo.ExtentLeft;
                ExtentBottom = tableInfo.ExtentBottom;
                ExtentRight = tableInfo.ExtentRight;
                ExtentTop = tableInfo.ExtentTop;
                FieldInfo = tableInfo.FieldInfo;
                DataSourceCatalog = tableInfo.DataSourceCatalog;
                SpatialIndexName = tableInfo.SpatialIndexName;
                LutSchema = tableInfo.LutSchema;
                LutName = tableInfo.LutName;

                Name = tableInfo.Name;
                EditingGroup = tableInfo.EditingGroup;
                DataSourceSchema = tableInfo.DataSourceSchema;
                DataSource = tableInfo.DataSource;
                DataSourceSql = tableInfo.DataSourceSql;
                DataSourceType = tableInfo.DataSourceType;
                IdColumn = tableInfo.IdColumn;
                GeometryColumn = tableInfo.GeometryColumn;
                GeometryType = tableInfo.GeometryType;
                Srid = tableInfo.Srid;
                HasZ = tableInfo.HasZ;
                HasM = tableInfo.HasM;
                Metadata = tableInfo.Metadata;
            }
        }

        /// <summary>
        /// Builds from a feature class record by parsing its text fields into enums. Properties the
        /// record has no field for, such as TableName, FieldInfo and the extents, keep their
        /// defaults; a null record leaves everything at the defaults.
        /// </summary>
        public GISquirrelTableInfo(FeatureClassTable fClassRow)
        {
            if (fClassRow is not null)
            {
                Name = fClassRow.Name;
                EditingGroup = fClassRow.EditingGroup;
                DataSourceCatalog = fClassRow.DataSourceCatalog;
                DataSourceSchema = fClassRow.DataSourceSchema;
                DataSource = fClassRow.DataSource;
                DataSourceSql = fClassRow.DataSourceSql;
                // Enum.TryParse is called without ignoreCase, so text that differs from a member
                // name only in case gives Unknown. Null text also fails and gives Unknown, while
                // numeric text such as "1" parses to that numeric value.
                DataSourceType = Enum.TryParse<DataSourceType>(fClassRow.DataSourceType, out DataSourceType dataSourceType) ? dataSourceType : DataSourceType.Unknown;
                IdColumn = fClassRow.IdColumn;
                GeometryColumn = fClassRow.GeometryColumn;
                // Adds the "mitaDor" prefix as GetGeometryType does; text that does not parse
                // maps to the core type of mitaDorNull.
                GeometryType = Enum.TryParse($"mitaDor{fClassRow.GeometryType}", out ArcGIS.Core.CIM.mitaDorType geomType) ?
                    geomType.ToCoreGeometryType() : ArcGIS.Core.CIM.mitaDorType.mitaDorNull.ToCoreGeometryType();
                Srid = fClassRow.Srid;
                Metadata = fClassRow.Metadata;
            }
        }
        #endregion

        #region private fields

        private string _tableName;
        private GISquirrelFieldInfo _fieldInfo;
        private string _dataSourceCatalog;
        private string _spatialIndexName;
        /// <summary>
        /// Extents start as NaN rather than 0, so an extent that was never filled in can be told
        /// apart from one at coordinate 0. Any comparison with NaN is false, so range checks
        /// against an unset extent fail.
        /// </summary>
        private double _extentLeft = double.NaN;
        private double _extentBottom = double.NaN;
        private double _extentRight = double.NaN;
        private double _extentTop = double.NaN;
        private string _lutSchema;
        private string _lutName;
        private string _name;
        private string _editingGroup;
        private string _dataSourceSchema;
        private string _dataSource;
        private string _dataSourceSql;
        private DataSourceType _dataSourceType;
        private string _idColumn;
        private string _geometryColumn;
        private ArcGIS.Core.Geometry.GeometryType _geometryType;
        private int _srid;
        private bool _hasZ;
        private bool _hasM;
        private string _metadata;

        #endregion

        #region public properties

        /// <summary>
        /// Static and shared by all instances: the four core types Point, Multipoint, Polyline and
        /// Polygon, held in a HashSet so that a test such as GeometryTypes.Contains(GeometryType)
        /// costs one hash lookup.
        /// </summary>
        public static HashSet<ArcGIS.Core.Geometry.GeometryType> GeometryTypes { get; } = new HashSet<ArcGIS.Core.Geometry.GeometryType>()
        {
            ArcGIS.Core.Geometry.GeometryType.Point,
            ArcGIS.Core.Geometry.GeometryType.Multipoint,
            ArcGIS.Core.Geometry.GeometryType.Polyline,
            ArcGIS.Core.Geometry.GeometryType.Polygon
        };

        /// <summary>
        /// Represents the name of the table in the database (e.g.: dbo.POINT_FEATURECLASS)
        /// </summary>
        public string TableName
        {
            get { return _tableName; }
            // The setter is internal. Code outside this assembly can read TableName but can set it
            // only by copying it from another instance, through the copy constructor or CopyTo.
            internal set { SetProperty(ref _tableName, value, nameof(TableName)); }
        }

        public double ExtentLeft
        {
            get { return _extentLeft; }
            set { SetProperty(ref _extentLeft, value, nameof(ExtentLeft)); }
        }

        public double ExtentBottom
        {
            get { return _extentBottom; }
            set { SetProperty(ref _extentBottom, value, nameof(ExtentBottom)); }
        }

        public double ExtentRight
        {
            get { return _extentRight; }
            set { SetProperty(ref _extentRight, value, nameof(ExtentRight)); }
        }

        public double ExtentTop
        {
            get { return _extentTop; }
            set { SetProperty(ref _extentTop, value, nameof(ExtentTop)); }
        }

        /// <summary>
        /// May be null; HasShapeLengthColumn and HasShapeAreaColumn then report false.
        /// </summary>
        public GISquirrelFieldInfo FieldInfo
        {
            get { return _fieldInfo; }
            set { SetProperty(ref _fieldInfo, value, nameof(FieldInfo)); }
        }

        public string DataSourceCatalog
        {
            get { return _dataSourceCatalog; }
            set { SetProperty(ref _dataSourceCatalog, value, nameof(DataSourceCatalog)); }
        }

        public string SpatialIndexName
        {
            get { return _spatialIndexName; }
            set { SetProperty(ref _spatialIndexName, value, nameof(SpatialIndexName)); }
        }

        public string LutSchema
        {
            get { return _lutSchema; }
            set { SetProperty(ref _lutSchema, value, nameof(LutSchema)); }
        }

        public string LutName
        {
            get { return _lutName; }
            set { SetProperty(ref _lutName, value, nameof(LutName)); }
        }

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
        public DataSourceType DataSourceType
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
        /// Whether the table has a geometry column.
        /// </summary>
        public bool HasGeometry => !string.IsNullOrEmpty(GeometryColumn);

        /// <summary>
        /// Represents the database table GEOMETRYTYPE
        /// </summary>
        public ArcGIS.Core.Geometry.GeometryType GeometryType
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
        /// Represents the database table HASZ
        /// </summary>
        public bool HasZ
        {
            get { return _hasZ; }
            set { SetProperty(ref _hasZ, value, nameof(HasZ)); }
        }

        /// <summary>
        /// Represents the database table HASM
        /// </summary>
        public bool HasM
        {
            get { return _hasM; }
            set { SetProperty(ref _hasM, value, nameof(HasM)); }
        }

        /// <summary>
        /// Represents the database table METADATA
        /// </summary>
        public string Metadata
        {
            get { return _metadata; }
            set { SetProperty(ref _metadata, value, nameof(Metadata)); }
        }

        /// <summary>
        /// Counts 2 for X and Y plus 1 for each of HasZ and HasM. HasZ true and HasM false gives 3,
        /// and both true gives 4.
        /// </summary>
        public int CoordDimension => 2 + Convert.ToInt32(HasZ) + Convert.ToInt32(HasM);


        /// <summary>
        /// True only when FieldInfo and its Columns are present and one column's name equals the
        /// ShapeLengthColumn setting, ignoring case, and its ColumnDataType is typeof(double). A
        /// matching name with another type, for example typeof(float), counts as absent.
        /// </summary>
        public bool HasShapeLengthColumn
        {
            get
            {
                return FieldInfo?.Columns?.Any(c => string.Equals(c.ColumnName, Properties.Settings.Default.ShapeLengthColumn, StringComparison.OrdinalIgnoreCase)
                    && c.ColumnDataType == typeof(double)) ?? false;
            }
        }

        /// <summary>
        /// Same test as HasShapeLengthColumn, but against the ShapeAreaColumn setting. The setting
        /// is read on every call, so a changed setting takes effect at the next read.
        /// </summary>
        public bool HasShapeAreaColumn
        {
            get
            {
                return FieldInfo?.Columns?.Any(c => string.Equals(c.ColumnName, Properties.Settings.Default.ShapeAreaColumn, StringComparison.OrdinalIgnoreCase)
                    && c.ColumnDataType == typeof(double)) ?? false; ;
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Converts the <see cref="GISquirrelTableInfo"/> instance to <see cref="FeatureClassTable"/> instance.
        /// </summary>
        /// <returns>The converted <see cref="FeatureClassTable"/> instance.</returns>
        public FeatureClassTable ToFeatureClassTable()
        {
            // Turns the enums back into text: DataSourceType by its member name, and GeometryType
            // by its mitaDor name without the prefix. For example, Polygon gives "Polygon", which
            // GISquirrelTableInfo(FeatureClassTable) parses back to Polygon. A DataSourceType
            // value with no member name gives null text. Extent, column and index values have no
            // field in the record and are left out.
            return new FeatureClassTable()
            {
                Name = Name,
                EditingGroup = EditingGroup,
                DataSourceSchema = DataSourceSchema,
                DataSource = DataSource,
                DataSourceSql = DataSourceSql,
                DataSourceType = FeatureClassTable.GetDataSourceTypeString(DataSourceType),
                IdColumn = IdColumn,
                GeometryColumn = GeometryColumn,
                GeometryType = FeatureClassTable.GetGeometryTypeString(GeometryType),
                Srid = Srid,
                Metadata = Metadata,
            };
        }


        /// <summary>
        /// Writes every settable property of this instance into target through target's setters,
        /// the reverse direction of the copy constructor. FieldInfo is shared by reference, not
        /// duplicated. A null target is ignored without error.
        /// </summary>
        public void CopyTo(GISquirrelTableInfo target)
        {
            if (target is not null)
            {
                target.TableName = TableName;
                target.ExtentLeft = ExtentLeft;
                target.ExtentBottom = ExtentBottom;
                target.ExtentRight = ExtentRight;
                target.ExtentTop = ExtentTop;
                target.FieldInfo = FieldInfo;
                target.DataSourceCatalog = DataSourceCatalog;
                target.SpatialIndexName = SpatialIndexName;
                target.LutSchema = LutSchema;
                target.LutName = LutName;

                target.Name = Name;
                target.EditingGroup = EditingGroup;
                target.DataSourceSchema = DataSourceSchema;
                target.DataSource = DataSource;
                target.DataSourceSql = DataSourceSql;
                target.DataSourceType = DataSourceType;
                target.IdColumn = IdColumn;
                target.GeometryColumn = GeometryColumn;
                target.GeometryType = GeometryType;
                target.Srid = Srid;
                target.HasZ = HasZ;
                target.HasM = HasM;
                target.Metadata = Metadata;
            }

        }
        #endregion

        /// <summary>
        /// No checks are made, so any combination of values is accepted.
        /// </summary>
        protected override void PerformValidation()
        {
        }
    }

    /// <summary>
    /// Treats two table infos as the same table when DataSourceCatalog, DataSourceSchema and
    /// DataSource match under the given comparison, which ignores case by default. Name, geometry
    /// and the other properties play no part. For example, GIS/dbo/ROADS equals gis/DBO/roads by
    /// default, but not with StringComparison.Ordinal.
    /// </summary>
    public class TableInfoTableEqualityComparer(StringComparison comparison = StringComparison.OrdinalIgnoreCase) : EqualityComparer<GISquirrelTableInfo>
    {
        /// <summary>
        /// Taken from the primary-constructor parameter and used for all three string comparisons
        /// in Equals.
        /// </summary>
        StringComparison _stringComparison = comparison;

        /// <summary>
        /// Two nulls are equal and a null against a non-null is not, so the properties are read
        /// only when both instances are present. Two null names in the same position also compare
        /// equal.
        /// </summary>
        public override bool Equals(GISquirrelTableInfo x, GISquirrelTableInfo y)
        {
            if (x is null)
            {
                return y is null;
            }
            else if (y is null)
            {
                return false;
            }
            return String.Equals(x.DataSourceCatalog, y.DataSourceCatalog, _stringComparison)
                && String.Equals(x.DataSourceSchema, y.DataSourceSchema, _stringComparison)
                && String.Equals(x.DataSource, y.DataSource, _stringComparison);
        }

        /// <summary>
        /// Hashes upper-invariant copies of the three names, passing null names on as null, so
        /// instances that are equal under ignore-case share a hash. Under Ordinal, names that
        /// differ only in case still hash alike, but Equals keeps them apart.
        /// </summary>
        public override int GetHashCode(GISquirrelTableInfo obj)
        {
            if (obj is not null)
            {
                return WinApi.ComputeHash(obj.DataSourceCatalog?.ToUpperInvariant(), obj.DataSourceSchema?.ToUpperInvariant(), obj.DataSource?.ToUpperInvariant());
            }

            // A null instance hashes to the constant -1.
            return -1;

        }
    }

}
