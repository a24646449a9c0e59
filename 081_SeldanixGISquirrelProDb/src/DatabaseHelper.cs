/*
 * Provides shared plumbing for spatial database access. A factory reads a connection file and
 * picks the database implementation by its declared type. A generic parameter base keeps ordered
 * field names plus attribute and geometry parameters, which derived classes fill through abstract
 * add methods, and builds insert, update and bulk-update column lists and filtered parameter
 * arrays from them. Its geometry routine turns ArcGIS geometries into normalized multi-part
 * NetTopologySuite geometries whose dimensions match the source. Small helpers block on async work
 * without the caller's context and read nullable values from data readers.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Seldanix.GISquirrel.Pro.Db.Properties;
using NetTopologySuite.IO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Seldanix.GISquirrel.Pro.Db
{
    /// <summary>
    /// AllowMultiple lets one class carry several database types, and Inherited passes them on to
    /// derived classes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class DatabaseTypeAttribute : Attribute
    {
        public DatabaseType DbType { get; set; }

        public DatabaseTypeAttribute(DatabaseType dbType)
        {
            DbType = dbType;
        }
    }

    public static class DbFactory
    {
        #region Constructors

        /// <summary>
        /// Runs once, before DbFactory is first used, and puts the "gdal" folder beside this
        /// assembly at the front of this process's PATH, so native libraries looked up through PATH
        /// are found there first.
        /// </summary>
        static DbFactory()
        {
            // Ensure GDAL library is loaded
            Environment.SetEnvironmentVariable("PATH", Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "gdal") + ";" + Environment.GetEnvironmentVariable("PATH"));
        }
        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Any failure, whether reading the connection file or an unknown database type from the
        /// other overload, is swallowed and reported as null.
        /// </summary>
        public static IDatabase CreateDb(string path)
        {
            try
            {
                return CreateDb(new ConnectionFile(path, false));
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Only the two spatial types map to implementations; any other type, or a null connection
        /// file, raises ArgumentException.
        /// </summary>
        public static IDatabase CreateDb(ConnectionFile connFile)
        {
            if (connFile != null)
            {
                switch (connFile.DatabaseType)
                {
                    case DatabaseType.MssqlSpatial:
                        return new DbMssql(connFile);

                    case DatabaseType.PostGis:
                        return new DbPgsql(connFile);

                    default:
                        throw new ArgumentException(string.Format(Resources.ErrorUnknownDatabaseType, connFile.DatabaseType));
                }
            }
            else
                throw new ArgumentException("connFile");
        }
        #endregion Public Methods
    }

    /// <summary>
    /// Abstract database parameter collection
    /// </summary>
    public abstract class DbParameters<TConn, TConnStrBuilder, TTrans, TCmd, TParam, TReader, TAdapter, TDbCol, TDbType>
        where TConn : DbConnection
        where TConnStrBuilder : DbConnectionStringBuilder
        where TTrans : DbTransaction
        where TCmd : DbCommand
        where TParam : DbParameter
        where TReader : DbDataReader
        where TAdapter : DbDataAdapter
        where TDbCol : DbColumn
        where TDbType : Enum
    {
        #region Protected Fields

        /// <summary>
        /// These fields are only read in this base class; the field-list builders below compare
        /// against _geometryField and emit the two geometry expressions verbatim.
        /// </summary>
        protected DatabaseClass<TConn, TConnStrBuilder, TTrans, TCmd, TParam, TReader, TAdapter, TDbCol, TDbType> _db;
        protected GISquirrelTableInfo _tableInfo;
        protected NetTopologySuite.IO.WKBReader _wkbReader;
        protected string _oidField;
        protected string _geometryField;
        protected string _geomInsertExpression;
        protected string _geomUpdateExpression;

        /// <summary>
        /// There is one factory per ordinate layout, and each is static per constructed generic
        /// type. GetNtsGeometry rebuilds a geometry through one of them when its coordinate
        /// dimension differs from the source's.
        /// </summary>
        protected static readonly NetTopologySuite.Geometries.GeometryFactory _geomFactoryXY = new NetTopologySuite.Geometries.GeometryFactory(new NetTopologySuite.Geometries.Implementation.DotSpatialAffineCoordinateSequenceFactory(NetTopologySuite.Geometries.Ordinates.XY));
        protected static readonly NetTopologySuite.Geometries.GeometryFactory _geomFactoryXYZ = new NetTopologySuite.Geometries.GeometryFactory(new NetTopologySuite.Geometries.Implementation.DotSpatialAffineCoordinateSequenceFactory(NetTopologySuite.Geometries.Ordinates.XYZ));
        protected static readonly NetTopologySuite.Geometries.GeometryFactory _geomFactoryXYM = new NetTopologySuite.Geometries.GeometryFactory(new NetTopologySuite.Geometries.Implementation.DotSpatialAffineCoordinateSequenceFactory(NetTopologySuite.Geometries.Ordinates.XYM));
        protected static readonly NetTopologySuite.Geometries.GeometryFactory _geomFactoryXYZM = new NetTopologySuite.Geometries.GeometryFactory(new NetTopologySuite.Geometries.Implementation.DotSpatialAffineCoordinateSequenceFactory(NetTopologySuite.Geometries.Ordinates.XYZM));

        /// <summary>
        /// _fields holds unquoted column names, and its order sets the column order of every
        /// generated list. Geometry parameters are kept apart from the others so they can be put
        /// first or dropped as a group.
        /// </summary>
        protected List<string> _fields = new List<string> { };
        protected List<TParam> _parameters = new List<TParam> { };
        protected List<TParam> _geomParameters = new List<TParam> { };
        #endregion Protected Fields

        #region Constructors

        internal DbParameters(DatabaseClass<TConn, TConnStrBuilder, TTrans, TCmd, TParam, TReader, TAdapter, TDbCol, TDbType> db, GISquirrelTableInfo tableInfo, NetTopologySuite.IO.WKBReader wkbReader)
        {
            _db = db;
            _tableInfo = tableInfo;
            _wkbReader = wkbReader;
        }
        #endregion Constructors

        #region Internal Methods

        /// <summary>
        /// Derived classes supply the provider-specific parameter creation; these overloads are
        /// expected to add to _fields and the parameter lists that the builders below read.
        /// </summary>
        internal abstract void AddParameter(string column, object value, FieldType fldType, int fldLength, string udtTypeName = null);
        internal abstract void AddParameter(string column, DbType type, FieldType fldType, string udtTypeName = null);
        internal abstract void AddParameter(string column, TDbType type, FieldType fldType, string udtTypeName = null);

        internal abstract void AddGeometryParameter(string column, ArcGIS.Core.Geometry.Geometry geometry);
        internal abstract void SetGeometryParameterValue(ArcGIS.Core.Geometry.Geometry geometry);
        internal abstract void SetGeometryParameterValue(ArcGIS.Core.Geometry.Geometry geometry, TParam parameter);

        /// <summary>
        /// With no exclusions the live _fields list itself is returned, not a copy. Exclusions are
        /// unquoted first, so quoted and plain names both match, and Except also drops duplicate
        /// field names.
        /// </summary>
        internal virtual List<string> FieldList(string[] excludeFields = null)
        {
            return excludeFields == null ? _fields : _fields.Except(excludeFields.Select(ef => _db.UnquoteIdentifier(ef))).ToList();
        }

        internal string Fields(string[] excludeFields = null)
        {
            return string.Join(",", FieldList(excludeFields).Select(f => _db.QuoteIdentifier(f)).ToArray());
        }

        /// <summary>
        /// Left-joins each field to parameters by SourceColumn. The geometry field
        /// (case-insensitive match) always yields _geomInsertExpression, even without a parameter,
        /// and other unmatched fields yield empty strings that are filtered out. Example: fields
        /// [id, name, shape] with one parameter for name and shape as geometry field give "&lt;name
        /// param&gt;,&lt;geometry insert expression&gt;". Output follows _fields order, and OrderBy
        /// only sorts several parameters of one field.
        /// </summary>
        internal virtual string InsertFields(string[] excludeFields = null)
        {
            return string.Join(",", FieldList(excludeFields)
                .GroupJoin(_geomParameters.Concat(_parameters).OrderBy(p => p.ParameterName),
                        f => f,
                        p => p.SourceColumn,
                        (f, temp) => new { f, temp })
                .SelectMany(a => a.temp.DefaultIfEmpty(), (a, t) => a.f.Equals(_geometryField, StringComparison.CurrentCultureIgnoreCase) ? _geomInsertExpression : (t != null) ? t.ParameterName : string.Empty)
                .Where(s => !string.IsNullOrEmpty(s))
                .ToArray<string>());
        }

        /// <summary>
        /// Unlike InsertFields, this joins on the parameter name derived from the field name and
        /// looks only at non-geometry parameters. Each match becomes "&lt;quoted
        /// field&gt;=&lt;param&gt;" and the geometry field becomes _geomUpdateExpression.
        /// </summary>
        internal virtual string UpdateFields(string[] excludeFields = null)
        {
            return string.Join(",", FieldList(excludeFields)
                .GroupJoin(_parameters,
                        f => _db.ParameterName(f),
                        p => p.ParameterName,
                        (f, temp) => new { f, temp })
                .SelectMany(a => a.temp.DefaultIfEmpty(), (a, t) => a.f.Equals(_geometryField, StringComparison.CurrentCultureIgnoreCase) ? _geomUpdateExpression : (t != null) ? $"{_db.QuoteIdentifier(a.f)}={t.ParameterName}" : string.Empty)
                .Where(s => !string.IsNullOrEmpty(s))
                .ToArray<string>());
        }

        /// <summary>
        /// The OID field is always excluded, so it is never assigned. Every remaining field,
        /// geometry included unless excluded, is set from a source aliased "u", which the
        /// surrounding statement must define. Example: fields [oid, name] give "&lt;quoted
        /// name&gt;=u.&lt;quoted name&gt;".
        /// </summary>
        internal string BulkUpdateFields(string[] excludeFields = null)
        {
            excludeFields = (excludeFields == null)
                ? new string[] { _oidField }
                : new string[] { _oidField }.Union(excludeFields).ToArray();

            return string.Join(",", FieldList(excludeFields).Select(f => $"{_db.QuoteIdentifier(f)}=u.{_db.QuoteIdentifier(f)}").ToArray());
        }

        /// <summary>
        /// Without exclusions, geometry parameters come first, then the rest. The geometry group is
        /// dropped only when excludeFields contains the geometry field name exactly
        /// (case-sensitive). Other parameters are dropped when their name equals the parameter name
        /// derived from an excluded field.
        /// </summary>
        internal virtual TParam[] Parameters(string[] excludeFields = null)
        {
            if (excludeFields == null || !excludeFields.Any())
                return _geomParameters.Concat(_parameters).ToArray();
            else if (excludeFields.Contains(_geometryField))
                return _parameters
                    .GroupJoin(excludeFields,
                        p => p.ParameterName,
                        f => _db.ParameterName(f),
                        (p, temp) => new { p, temp })
                    .SelectMany(a => a.temp.DefaultIfEmpty(), (a, t) => new { a.p, t })
                    .Where(a => a.t == null)
                    .Select(a => a.p)
                    .ToArray();
            else
                return _geomParameters
                    .Concat(_parameters
                            .GroupJoin(excludeFields,
                                    p => p.ParameterName,
                                    f => _db.ParameterName(f),
                                    (p, temp) => new { p, temp })
                            .SelectMany(a => a.temp.DefaultIfEmpty(), (a, t) => new { a.p, t })
                            .Where(a => a.t == null)
                            .Select(a => a.p)
                    ).ToArray();
        }

        /// <summary>
        /// Treats a null list as zero, so the sum is always defined.
        /// </summary>
        internal int ParamCount()
        {
            return (_parameters?.Count ?? 0) + (_geomParameters?.Count ?? 0);
        }

        /// <summary>
        /// The shape is read inside QueuedTask.Run, ArcGIS Pro's worker context. The length and
        /// area field arguments serve only as non-null gates; the column names actually used come
        /// from settings. Each parameter is added only if the table info reports that column.
        /// Geometry types other than polyline and polygon add nothing.
        /// </summary>
        internal void AddShapeLengthAreaParameters(ArcGIS.Core.Data.Feature f, string esriLengthField, string esriAreaField)
        {
            QueuedTask.Run(() =>
            {
                var g = f?.GetShape();
                if (g == null)
                    return;

                switch (g.GeometryType)
                {
                    case ArcGIS.Core.Geometry.GeometryType.Polyline:
                        if (!(esriLengthField is null) && (_tableInfo?.HasShapeLengthColumn ?? false))
                            AddParameter(Settings.Default.ShapeLengthColumn, ((ArcGIS.Core.Geometry.Polyline)g).Length, FieldType.Double, 0, string.Empty);
                        break;

                    case ArcGIS.Core.Geometry.GeometryType.Polygon:
                        if (!(esriLengthField is null))
                            if (_tableInfo?.HasShapeLengthColumn ?? false)
                                AddParameter(Settings.Default.ShapeLengthColumn, ((ArcGIS.Core.Geometry.Polygon)g).Length, FieldType.Double, 0, string.Empty);

                        if (!(esriAreaField is null))
                            if (_tableInfo?.HasShapeAreaColumn ?? false)
                                AddParameter(Settings.Default.ShapeAreaColumn, ((ArcGIS.Core.Geometry.Polygon)g).Area, FieldType.Double, 0, string.Empty);
                        break;
                }
            });
        }
        /// <summary>
        /// Yields a geometry parameter only when exactly one exists; zero or several give null.
        /// </summary>
        internal virtual TParam GetGeometryParameter()
        {
            return _geomParameters?.Count == 1 ? _geomParameters[0] : null;
        }
        #endregion Internal Methods
        #region Protected Methods

        /// <summary>
        /// Override point for providers; by default it converts through GetNtsGeometry with this
        /// instance's WKB reader.
        /// </summary>
        protected virtual NetTopologySuite.Geometries.Geometry PrepareGeometry(ArcGIS.Core.Geometry.Geometry geometry)
        {
            return GetNtsGeometry(geometry, _wkbReader);
        }
        #endregion Protected Methods
        #region Public Methods

        /// <summary>
        /// Returns null when the reader or geometry is null or the WKB read yields nothing. Curves
        /// are densified first, then the reader is set to exactly the source's ordinates (XY plus Z
        /// and/or M). The geometry is exported to WKB, read back, validated, simplified,
        /// normalized, widened to multi-part types and rebuilt if its coordinate dimension does not
        /// match the source.
        /// </summary>
        public static NetTopologySuite.Geometries.Geometry GetNtsGeometry(ArcGIS.Core.Geometry.Geometry geometry, NetTopologySuite.IO.WKBReader reader)
        {
            if (reader != null)
            {
                geometry = geometry != null ? (ArcGIS.Core.Geometry.Geometry)MapHelpers.DensifyCurves(geometry) : null;
                if (geometry != null)
                {
                    // Keeps the caller's ordinate setting so it can be restored before returning
                    // the converted geometry.
                    var os = reader.HandleOrdinates;

                    // At least 2 dimensions
                    reader.HandleOrdinates = NetTopologySuite.Geometries.Ordinates.XY;

                    // Z coordinate
                    if (geometry.HasZ)
                        reader.HandleOrdinates |= NetTopologySuite.Geometries.Ordinates.Z;

                    // M coordinate
                    if (geometry.HasM)
#pragma warning disable 618
                        reader.HandleOrdinates |= NetTopologySuite.Geometries.Ordinates.M;

#pragma warning restore 618
                    // The default export stands for types not listed below. Polygons and polylines
                    // are re-exported as multi types so the read geometry is already multi-part.
                    var wkb = ArcGIS.Core.Geometry.GeometryEngine.Instance.ExportToWKB(ArcGIS.Core.Geometry.WkbExportFlags.WkbExportDefaults, geometry);
                    switch (geometry.GeometryType)
                    {
                        case ArcGIS.Core.Geometry.GeometryType.GeometryBag:
                        case ArcGIS.Core.Geometry.GeometryType.Multipoint:
                            wkb = ArcGIS.Core.Geometry.GeometryEngine.Instance.ExportToWKB(ArcGIS.Core.Geometry.WkbExportFlags.WkbExportDefaults, geometry);
                            break;

                        case ArcGIS.Core.Geometry.GeometryType.Polygon:
                            wkb = ArcGIS.Core.Geometry.GeometryEngine.Instance.ExportToWKB(ArcGIS.Core.Geometry.WkbExportFlags.WkbExportMultiPolygon, geometry);
                            break;

                        case ArcGIS.Core.Geometry.GeometryType.Polyline:
                            wkb = ArcGIS.Core.Geometry.GeometryEngine.Instance.ExportToWKB(ArcGIS.Core.Geometry.WkbExportFlags.WkbExportMultiLineString, geometry);
                            break;
                    }
                    var gm = reader.Read(wkb);
                    if (gm != null)
                    {
                        // The SRID comes from the source spatial reference's WKID, so the database
                        // side receives the same coordinate system code.
                        gm.SRID = geometry.SpatialReference.Wkid;

                        // GeometryFixer.Fix with true keeps a multi type even when only one
                        // element remains.
                        if (!gm.IsValid)
                        {
                            // Try to make geometry valid
                            gm = NetTopologySuite.Geometries.Utilities.GeometryFixer.Fix(gm, true);
                        }
                        if (!gm.IsSimple)
                        {
#pragma warning disable 612
                            // A distance tolerance of 0 means only vertices lying exactly on the
                            // simplified line can be removed, so the shape itself is kept.
                            gm = NetTopologySuite.Simplify.TopologyPreservingSimplifier.Simplify(gm, 0);

#pragma warning restore 612
                        }

                        // Normalize puts the geometry into canonical form (ring orientation and
                        // element order) in place.
                        gm.Normalize();

                        // Convert to Multi geometries
                        if (gm is NetTopologySuite.Geometries.LineString ls)
                            gm = new NetTopologySuite.Geometries.MultiLineString(new NetTopologySuite.Geometries.LineString[1] { ls });
                        else if (gm is NetTopologySuite.Geometries.Polygon plgn)
                            gm = new NetTopologySuite.Geometries.MultiPolygon(new NetTopologySuite.Geometries.Polygon[1] { plgn });

                        // Do NOT set it when Z/M is not enabled on dataset; Rtree indexes use 2-dimentional search overload
                        if (geometry.HasZ)
                        {
                            // Only the first coordinate is inspected to decide the dimension.
                            // Example: a source with Z and M whose read coordinate is plain XYZ is
                            // rebuilt through the XYZM factory.
                            if (geometry.HasM)
                            {
                                if (!(gm.Coordinate is NetTopologySuite.Geometries.CoordinateZM))
                                    gm = _geomFactoryXYZM.CreateGeometry(gm);
                            }
                            else
                            {
                                // For Z-only sources, a non-Z coordinate or one with more than
                                // three dimensions (for example XYZM) is rebuilt as XYZ, which
                                // drops M.
                                if (!(gm.Coordinate is NetTopologySuite.Geometries.CoordinateZ) || NetTopologySuite.Geometries.Coordinates.Dimension(gm.Coordinate) > 3)
                                    gm = _geomFactoryXYZ.CreateGeometry(gm);
                            }
                        }
                        else
                        {
                            if (geometry.HasM)
                            {
                                // For M-only sources, a coordinate that is not an M coordinate is
                                // rebuilt with XYM ordinates.
                                if (!(gm.Coordinate is NetTopologySuite.Geometries.CoordinateM))
                                    gm = _geomFactoryXYM.CreateGeometry(gm);
                            }
                            else
                            {
                                // For plain 2D sources, anything above two dimensions is flattened
                                // through the XY factory.
                                if (NetTopologySuite.Geometries.Coordinates.Dimension(gm.Coordinate) > 2)
                                    gm = _geomFactoryXY.CreateGeometry(gm);
                            }
                        }
                        // Restores the reader's ordinate setting so a shared reader keeps the
                        // caller's configuration for later reads.
                        reader.HandleOrdinates = os;
                        return gm;
                    }
                }
            }

            return null;
        }
        #endregion Public Methods
    }
    /// <summary>
    /// Blocks synchronously on async delegates. Starting them on the default (thread pool)
    /// scheduler means their awaits do not capture the caller's synchronization context, so a
    /// blocked UI thread is not needed to finish them.
    /// </summary>
    public static class AsyncHelpers
    {
        /// <summary>
        /// No cancellation token and default options, so the queued delegate always runs on the
        /// thread pool.
        /// </summary>
        static readonly TaskFactory _taskFactory = new TaskFactory(CancellationToken.None, TaskCreationOptions.None, TaskContinuationOptions.None, TaskScheduler.Default);

        /// <summary>
        /// Unwrap turns the Task&lt;Task&gt; from StartNew into the inner task, and
        /// GetAwaiter().GetResult() rethrows its original exception rather than an
        /// AggregateException.
        /// </summary>
        public static void RunSync(Func<Task> task)
            => _taskFactory
                .StartNew(task)
                .Unwrap()
                .GetAwaiter()
                .GetResult();

        /// <summary>
        /// Same as the void overload, but hands back the inner task's result.
        /// </summary>
        public static TResult RunSync<TResult>(Func<Task<TResult>> task)
            => _taskFactory
                .StartNew(task)
                .Unwrap()
                .GetAwaiter()
                .GetResult();
    }
    /// <summary>
    /// Every getter returns null instead of throwing for a null reader, a negative index or a
    /// DBNull value; name-based overloads resolve the ordinal first.
    /// </summary>
    public static class DatabaseExtensions
    {
        /// <summary>
        /// A negative index, such as the -1 passed by the name overload for a null reader,
        /// short-circuits to null before IsDBNull is called.
        /// </summary>
        public static string SafeGetString<T>(this T reader, int colIndex) where T : DbDataReader
        {
            return (colIndex > -1 && reader != null && !reader.IsDBNull(colIndex)) ? reader.GetString(colIndex) : null;
        }

        public static string SafeGetString<T>(this T reader, string colName) where T : DbDataReader
        {
            // The -1 fallback applies only when the reader is null; an unknown column name is
            // handled by the provider's GetOrdinal, not mapped to null here.
            return reader?.SafeGetString(reader?.GetOrdinal(colName) ?? -1);
        }

        public static bool? SafeGetBoolean<T>(this T reader, int colIndex) where T : DbDataReader
        {
            return (colIndex > -1 && reader != null && !reader.IsDBNull(colIndex)) ? reader.GetBoolean(colIndex) : null;
        }

        public static bool? SafeGetBoolean<T>(this T reader, string colName) where T : DbDataReader
        {
            return reader?.SafeGetBoolean(reader?.GetOrdinal(colName) ?? -1);
        }

        public static byte? SafeGetByte<T>(this T reader, string colName) where T : DbDataReader
        {
            return reader?.SafeGetByte(reader?.GetOrdinal(colName) ?? -1);
        }

        /// <summary>
        /// Same null rules as the other getters, applied to a single byte column.
        /// </summary>
        public static byte? SafeGetByte<T>(this T reader, int colIndex) where T : DbDataReader
        {
            return (colIndex > -1 && reader != null && !reader.IsDBNull(colIndex)) ? reader.GetByte(colIndex) : null;
        }

        public static short? SafeGetShort<T>(this T reader, int colIndex) where T : DbDataReader
        {
            return (colIndex > -1 && reader != null && !reader.IsDBNull(colIndex)) ? reader.GetInt16(colIndex) : null;
        }

        /// <summary>
        /// GetInt32 is called only after the null checks, so a DBNull column returns null instead
        /// of throwing.
        /// </summary>
        public static int? SafeGetInt<T>(this T reader, int colIndex) where T : DbDataReader
        {
            return (colIndex > -1 && reader != null && !reader.IsDBNull(colIndex)) ? reader.GetInt32(colIndex) : null;
        }

        public static int? SafeGetInt<T>(this T reader, string colName) where T : DbDataReader
        {
            return reader?.SafeGetInt(reader?.GetOrdinal(colName) ?? -1);
        }

        /// <summary>
        /// Returns null for DBNull; otherwise the provider's GetFloat performs the read.
        /// </summary>
        public static float? SafeGetFloat<T>(this T reader, int colIndex) where T : DbDataReader
        {
            return (colIndex > -1 && reader != null && !reader.IsDBNull(colIndex)) ? reader.GetFloat(colIndex) : null;
        }

        public static float? SafeGetFloat<T>(this T reader, string columnName) where T : DbDataReader
        {
            return reader?.SafeGetFloat(reader?.GetOrdinal(columnName) ?? -1);
        }
    }
}
