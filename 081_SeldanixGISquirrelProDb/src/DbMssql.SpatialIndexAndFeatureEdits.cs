/*
 * Manages SQL Server spatial indexes for geometry tables and writes feature edits to them.
 * CreateSpatialIndex builds an index whose bounding box comes from a given envelope or from the
 * table's data, and HasSpatialIndex checks the system catalog for one.
 * RebuildSpatialIndexAfterEditing recreates indexes whose bounds no longer fit the edited
 * features. BulkImport streams a feature class through the nested row buffer into SqlBulkCopy in
 * batches of 100, while insert, update and delete work one row at a time with parameterized
 * commands. Each public method notes the connection state on entry, opens the connection, and in
 * finally closes it only if it was closed before, so a caller that already holds it open keeps it
 * open.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Seldanix.GISquirrel.Pro.Db.Properties;
using Microsoft.Data.SqlClient;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using static Seldanix.GISquirrel.Pro.Db.MapHelpers;

namespace Seldanix.GISquirrel.Pro.Db
{
    /// <summary>
    /// Provides access to Microsoft SQL Server.
    /// </summary>
    public partial class DbMssql : DatabaseClass<SqlConnection, SqlConnectionStringBuilder, SqlTransaction, SqlCommand, SqlParameter, SqlDataReader, SqlDataAdapter, DbColumn, SqlDbType>
    {
        /// <summary>
        /// Returns the envelope used for the index when an index exists or was created, and null
        /// when there is no connection or table info, when an error is caught, when the user
        /// declines, or when no bounds can be found. A null envelope is computed with Extent. An
        /// empty envelope makes the method read the bounds from the table's own geometries.
        /// </summary>
        public override async Task<ArcGIS.Core.Geometry.Envelope> CreateSpatialIndex(GISquirrelTableInfo tableInfo, ArcGIS.Core.Geometry.Envelope envelope, bool showMsg = true)
        {
            if (Connection != null && tableInfo != null)
            {
                if (envelope == null)
                {
                    // Extent runs on the ArcGIS worker thread through QueuedTask.Run, and the
                    // result is written back into the captured envelope variable.
                    await QueuedTask.Run(() => {
                        envelope = Extent(tableInfo);
                        return envelope; 
                    });
                }
                // The entry state lets finally close only a connection that this method opened.
                ConnectionState previousConnectionState = Connection.State;
                try
                {
                    OpenConnectionInternal();
                    // An existing index ends the method early and hands back the envelope
                    // unchanged. A null result means the check itself failed, and creation still
                    // goes ahead.
                    bool? hasSpatialIndex = HasSpatialIndex(tableInfo);
                    if (hasSpatialIndex == true)
                        return envelope;

                    using SqlCommand cmd = CreateCommand(out _);
                    // An empty envelope means the bounding box has to come from the stored
                    // geometries, which needs the extra checks and queries below.
                    if (envelope.IsEmpty)
                    {
                        // SQL Server accepts a spatial index only on a table with a clustered
                        // primary key, so without one the method gives up before prompting.
                        if (!HasClusteredPrimaryKey(tableInfo.DataSourceSchema, tableInfo.DataSource))
                            return null;
                        cmd.CommandText = ($"SELECT COUNT(*) AS N " +
                            $"FROM {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource)} " +
                            $"WHERE {QuoteIdentifier(tableInfo.GeometryColumn)} IS NOT NULL");
                        // If no row has a geometry, the method stops without asking. Otherwise,
                        // when showMsg is true, a No from the user stops it; when showMsg is false
                        // it goes on silently.
                        if (Convert.ToInt64(cmd.ExecuteScalar()) == 0 || (showMsg && MapHelpers.ShowMessageBox(
                            string.Format(Resources.PromptSpatialIndex, tableInfo.Name), Resources.ApplicationName,
                            System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Warning,
                            System.Windows.MessageBoxResult.Yes) == System.Windows.MessageBoxResult.No))
                            return null;

                        // The prefix is completed below, for example
                        // MIN([geom].STEnvelope().STPointN(1).STX). The code takes point 1 of each
                        // row's envelope as its lower-left corner and point 3 as its upper-right
                        // corner.
                        string prefix = QuoteIdentifier(tableInfo.GeometryColumn) + ".STEnvelope().STPointN(";
                        cmd.CommandText = ($"SELECT MIN({prefix}1).STX),MIN({prefix}1).STY),MAX({prefix}3).STX),MAX({prefix}3).STY) " +
                            $"FROM {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource)}");
                        using SqlDataReader reader = cmd.ExecuteReader();
                        // MIN over rows whose geometries are all NULL yields NULL in the first
                        // column, and in that case no envelope can be built.
                        if (reader.Read() && !reader.IsDBNull(0))
                        {
                            // A positive Srid gives a real spatial reference; zero or a negative
                            // value gives an unknown coordinate system.
                            envelope = EnvelopeBuilderEx.CreateEnvelope(
                                reader.GetDouble(0),
                                reader.GetDouble(1),
                                reader.GetDouble(2),
                                reader.GetDouble(3),
                                tableInfo.Srid > 0 ?
                                    SpatialReferenceBuilder.CreateSpatialReference(tableInfo.Srid) :
                                    CIMGeomertyHelper.ToCoreSpatialReference(new ArcGIS.Core.Internal.CIM.UnknownCoordinateSystem()));
                            // The reader has to be closed before the same command and connection
                            // run the CREATE statement, because a command can't execute while its
                            // reader is still open.
                            reader.Close();
                        }
                        else
                        {
                            reader.Close();
                            return null;
                        }
                    }

                    // A box with area under 1, such as the zero-area box of a single point at
                    // (10,20), is expanded by 0.5 in x and y so that the index's bounding box has
                    // some size.
                    if (envelope.Area < 1)
                        envelope = envelope.Expand(0.5, 0.5, false);

                    // The index is always named geom_sidx. Coordinates are formatted with _ciUS so
                    // the SQL always gets a decimal point, for example 1234.5 rather than a
                    // locale's 1234,5.
                    cmd.CommandText = (
                        $"CREATE SPATIAL INDEX [geom_sidx] " +
                        $"ON {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource)} ({QuoteIdentifier(tableInfo.GeometryColumn)}) " +
                        $"WITH (BOUNDING_BOX=(xmin=" +
                        $"{envelope.XMin.ToString("G", _ciUS)}," +
                        $"ymin={envelope.YMin.ToString("G", _ciUS)}," +
                        $"xmax={envelope.XMax.ToString("G", _ciUS)}," +
                        $"ymax={envelope.YMax.ToString("G", _ciUS)}),GRIDS=(HIGH,HIGH,HIGH,HIGH),CELLS_PER_OBJECT=16)");
                    // Building an index on a large table can take long, so the timeout is 1800
                    // seconds or the configured value, whichever is larger.
                    cmd.CommandTimeout = Math.Max(1800, Settings.Default.CommandTimeout);
                    cmd.ExecuteNonQuery();

                    // Checking again confirms the index exists and refreshes
                    // tableInfo.SpatialIndexName; the envelope is returned only when the index is
                    // found.
                    hasSpatialIndex = HasSpatialIndex(tableInfo);
                    return hasSpatialIndex == true ? envelope : null;
                }
                catch (Exception ex)
                {
                    // The error text is kept in _errorMsg and the method falls through to return
                    // null.
                    _errorMsg = ex.Message;
                }
                finally
                {
                    // Errors while closing are swallowed so they can't replace the method's
                    // result.
                    if (previousConnectionState == ConnectionState.Closed)
                        if (Connection?.State == ConnectionState.Open)
                            try
                            {
                                Connection.Close();
                            }
                            catch
                            {
                                // ignored
                            }
                }
            }

            // Reached when the connection or table info is null, or after an exception was caught
            // above.
            return null;
        }

        /// <summary>
        /// Three-valued result. It is true when a spatial index covers the geometry column, and the
        /// index name is then stored in tableInfo.SpatialIndexName. It is false when none is found,
        /// and the name is then cleared. It is null when an argument is null or the query throws.
        /// Calls are serialized through _semaphore.
        /// </summary>
        public override bool? HasSpatialIndex(GISquirrelTableInfo tableInfo)
        {
            if (Connection != null && tableInfo != null)
            {
                // The semaphore is taken before the state is read and is released in finally, so
                // each path that waited releases exactly once.
                _semaphore.Wait();
                ConnectionState previousConnectionState = Connection.State;
                try
                {
                    OpenConnectionInternal();
                    // Schema, table and column names go in as NVarChar parameters rather than
                    // being spliced into the SQL text.
                    SqlParameter pSchema = CreateParameter("p1", SqlDbType.NVarChar, tableInfo.DataSourceSchema);
                    SqlParameter pTable = CreateParameter("p2", SqlDbType.NVarChar, tableInfo.DataSource);
                    SqlParameter pColumn = CreateParameter("p3", SqlDbType.NVarChar, tableInfo.GeometryColumn);
                    using SqlCommand cmd = CreateCommand(out _, false, ("SELECT ix.[name] AS [spatialindex] " +
                        "FROM [sys].[indexes] ix " +
                        "INNER JOIN [sys].[index_columns] ic ON ix.[object_id] = ic.[object_id] AND ix.[index_id] = ic.[index_id] " +
                        "INNER JOIN [sys].[all_columns] c ON ic.[object_id] = c.[object_id] AND ic.[column_id] = c.[column_id] " +
                        "WHERE ix.[type] = 4 " +
                        $"AND OBJECT_SCHEMA_NAME(ix.[object_id]) = {pSchema.ParameterName} " +
                        $"AND OBJECT_NAME(ix.[object_id]) = {pTable.ParameterName} " +
                        $"AND c.[name] = {pColumn.ParameterName}"));
                    // In the query above, type 4 in sys.indexes selects spatial indexes. They are
                    // matched by schema name, table name and the name of the indexed column.
                    cmd.Parameters.AddRange(new[] { pSchema, pTable, pColumn });
                    using SqlDataReader rdr = cmd.ExecuteReader();
                    if (rdr.Read() && !rdr.IsDBNull(0))
                    {
                        // Only the first row is read, so if several spatial indexes cover the
                        // column, the name reported is whichever one the server returns first.
                        tableInfo.SpatialIndexName = rdr.GetString(0);
                        return true;
                    }
                    // Clearing the name keeps a stale index name from being used by a later
                    // rebuild.
                    tableInfo.SpatialIndexName = null;
                    return false;
                }
                catch (Exception)
                {
                    // ignored
                }
                finally
                {
                    if (previousConnectionState == ConnectionState.Closed)
                        if (Connection?.State == ConnectionState.Open)
                            try
                            {
                                CloseConnection();
                            }
                            catch
                            {
                                // ignored
                            }
                    // Released after the connection is restored, whether the query succeeded,
                    // failed or returned early.
                    _semaphore.Release();
                }
            }
            // Null means the answer is unknown, not that there is no index.
            return null;
        }
        
        /// <summary>
        /// Recreates the spatial index of the table, or of each base table behind a view, when
        /// ExtentsChanged reports, with the fraction 0.15, that the features' extent differs from
        /// the index's bounding box. Returns true only when the rebuild stage ran. It returns false
        /// when nothing qualifies, when the user declines, or when an error is stored in _errorMsg.
        /// </summary>
        public override async Task<bool> RebuildSpatialIndexAfterEditing(GISquirrelTableInfo tableInfo, ArcGIS.Core.Geometry.Envelope newFeaturesBbox, bool showMsg = true)
        {
            if (tableInfo != null && Connection != null)
            {
                int commandTimeout = Settings.Default.CommandTimeout;
                ConnectionState previousConnectionState = Connection.State;
                try
                {
                    OpenConnectionInternal();
                    // An empty envelope in the table's spatial reference, which
                    // GetBoundingBoxOfIndex receives and replaces with the index's bounds, or with
                    // null.
                    ArcGIS.Core.Geometry.Envelope oldBounds = EnvelopeBuilderEx.CreateEnvelope(tableInfo.Srid > 0 ?
                        SpatialReferenceBuilder.CreateSpatialReference(tableInfo.Srid) :
                        CIMGeomertyHelper.ToCoreSpatialReference(new ArcGIS.Core.Internal.CIM.UnknownCoordinateSystem()));
                    // Passed to ExtentsChanged as the least relative change that calls for a
                    // rebuild.
                    const float minChangeFraction = 0.15f;
                    List<KeyValuePair<GISquirrelTableInfo, ArcGIS.Core.Geometry.Envelope>> spatialTables = null;
                    switch (tableInfo.DataSourceType)
                    {
                        case DataSourceType.Table:
                            // A table without a clustered primary key can't hold a spatial index,
                            // so spatialTables stays null and the method returns false.
                            if (HasClusteredPrimaryKey(tableInfo))
                            {
                                // A copy that carries only catalog, schema, table and geometry
                                // column. It is stored with its bounds and later supplies the
                                // index name and table names for the CREATE statement.
                                GISquirrelTableInfo spatTblInfo = new()
                                {
                                    DataSourceCatalog = tableInfo.DataSourceCatalog,
                                    DataSourceSchema = tableInfo.DataSourceSchema,
                                    DataSource = tableInfo.DataSource,
                                    GeometryColumn = tableInfo.GeometryColumn
                                };
                                using SqlCommand cmd = CreateCommand(out _);
                                // The assignment inside the condition replaces oldBounds with the
                                // index's bounding box; a null result means there is nothing to
                                // rebuild.
                                if ((oldBounds = await GetBoundingBoxOfIndex(oldBounds, spatTblInfo, cmd)) !=
                                    null)
                                {
                                    // With no edit box, or one that lies inside the index box,
                                    // EnvelopeFromAggregate replaces newFeaturesBbox through ref.
                                    // Otherwise the two boxes are unioned. For example, index
                                    // (0,0)-(100,100) and edits (90,90)-(120,110) give
                                    // (0,0)-(120,110).
                                    if (newFeaturesBbox == null || GeometryEngine.Instance.Contains(oldBounds, newFeaturesBbox))
                                        EnvelopeFromAggregate(ref newFeaturesBbox, tableInfo, cmd);
                                    else
                                        newFeaturesBbox = newFeaturesBbox.Union(oldBounds);

                                    // Only a table whose extent changed enough is queued for the
                                    // rebuild stage.
                                    if (ExtentsChanged(oldBounds, newFeaturesBbox, minChangeFraction))
                                        spatialTables = new()
                                        {
                                            new(spatTblInfo, oldBounds)
                                        };
                                }
                            }
                            break;
                        // A view has no index of its own, so the spatially indexed base tables
                        // behind it are checked one by one.
                        case DataSourceType.View:
                            using (SqlCommand cmd = CreateCommand(out _))
                            {
                                List<GISquirrelTableInfo> viewSpatTables = GetViewSpatialTables(tableInfo, cmd);
                                if (viewSpatTables != null)
                                {
                                    // A missing edit box is computed once from the view before the
                                    // loop.
                                    if (newFeaturesBbox == null)
                                        EnvelopeFromAggregate(ref newFeaturesBbox, tableInfo, cmd);
                                    // The async lambda is invoked at once so the loop can await.
                                    // It shares oldBounds and newFeaturesBbox with the enclosing
                                    // method, so the box unioned for one base table carries over
                                    // into the comparison for the next.
                                    spatialTables = await new Func<Task<List<KeyValuePair<GISquirrelTableInfo, ArcGIS.Core.Geometry.Envelope>>>>(async () =>
                                    {
                                        List<KeyValuePair<GISquirrelTableInfo, ArcGIS.Core.Geometry.Envelope>> ret = [];
                                        foreach (GISquirrelTableInfo vTbl in viewSpatTables)
                                        {
                                            // Each base table starts from an empty envelope in its
                                            // own spatial reference.
                                            oldBounds = EnvelopeBuilderEx.CreateEnvelope(vTbl.Srid > 0 ? SpatialReferenceBuilder.CreateSpatialReference(vTbl.Srid) :
                                                CIMGeomertyHelper.ToCoreSpatialReference(new ArcGIS.Core.Internal.CIM.UnknownCoordinateSystem()));
                                            ArcGIS.Core.Geometry.Envelope env = await GetBoundingBoxOfIndex(oldBounds, vTbl, cmd);
                                            // A base table with no index bounds is skipped.
                                            if (env == null)
                                                continue;
                                            oldBounds = env;
                                            // EnvelopeFromAggregate is given the view's table
                                            // info, not the base table's, so the box is taken from
                                            // the view.
                                            if (newFeaturesBbox == null || GeometryEngine.Instance.Contains(oldBounds, newFeaturesBbox))
                                                EnvelopeFromAggregate(ref newFeaturesBbox, tableInfo, cmd);
                                            else
                                                newFeaturesBbox = newFeaturesBbox.Union(oldBounds);

                                            if (ExtentsChanged(oldBounds, newFeaturesBbox, minChangeFraction))
                                                ret.Add(new (vTbl, oldBounds));
                                        }
                                        return ret;
                                    })();
                                }
                            }
                            break;
                    }

                    // The rebuild runs only when at least one table qualifies, and then either
                    // showMsg is false or the user answers Yes.
                    if (spatialTables != null && spatialTables.Any() && (!showMsg || MapHelpers.ShowMessageBox(
                        string.Format(Resources.PromptRebuildSpatialIndex, tableInfo.Name), Resources.ApplicationName,
                        System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.Yes) ==
                        System.Windows.MessageBoxResult.Yes))
                        try
                        {
                            using (SqlCommand cmd = CreateCommand(out _))
                            {
                                // Recreating an index can take long, so the timeout is raised to
                                // at least 1800 seconds.
                                if (cmd.CommandTimeout < 1800)
                                    cmd.CommandTimeout = 1800;
                                foreach (KeyValuePair<GISquirrelTableInfo, ArcGIS.Core.Geometry.Envelope> spatTbl in spatialTables)
                                {
                                    try
                                    {
                                        // The new box is the old index box joined with the final
                                        // newFeaturesBbox; a box with area under 1 gets the same
                                        // 0.5 expansion as in CreateSpatialIndex.
                                        ArcGIS.Core.Geometry.Envelope bounds = spatTbl.Value.Union(newFeaturesBbox);
                                        if (bounds.Area < 1)
                                            bounds = bounds.Expand(0.5, 0.5, false);

                                        // DROP_EXISTING=ON replaces the index of the same name in
                                        // a single statement, so the index keeps its name.
                                        cmd.CommandText = (
                                            $"CREATE SPATIAL INDEX {QuoteIdentifier(spatTbl.Key.SpatialIndexName)} " +
                                            $"ON {QualifyTableName(spatTbl.Key.DataSourceSchema, spatTbl.Key.DataSource)} ({QuoteIdentifier(spatTbl.Key.GeometryColumn)}) " +
                                            $"WITH (BOUNDING_BOX=(xmin=" +
                                            $"{bounds.XMin.ToString("G", _ciUS)}," +
                                            $"ymin={bounds.YMin.ToString("G", _ciUS)}," +
                                            $"xmax={bounds.XMax.ToString("G", _ciUS)}," +
                                            $"ymax={bounds.YMax.ToString("G", _ciUS)}),GRIDS=(HIGH,HIGH,HIGH,HIGH),CELLS_PER_OBJECT=16,DROP_EXISTING=ON)");
                                        // A SqlException for one table is swallowed so the other
                                        // tables are still rebuilt, and the method still returns
                                        // true.
                                        cmd.ExecuteNonQuery();
                                    }
                                    catch (SqlException)
                                    {
                                        // ignored
                                    }
                                }
                            }
                            return true;
                        }
                        catch
                        {
                            // Rethrown to the outer catch, which stores the message and returns
                            // false.
                            throw;
                        }
                }
                catch (Exception ex)
                {
                    _errorMsg = ex.Message;
                    return false;
                }
                finally
                {
                    if (previousConnectionState == ConnectionState.Closed)
                        if (Connection?.State == ConnectionState.Open)
                            try
                            {
                                Connection.Close();
                            }
                            catch
                            {
                                // ignored
                            }
                }
            }

            // Also reached when nothing qualified or the user declined the rebuild.
            return false;
        }

        /// <summary>
        /// Inserts a set of features into the database.
        /// </summary>
        public override async Task<Tuple<bool, string>> BulkImport(GISquirrelTableInfo tableInfo, FeatureClass fClass, QueryFilter filter = null)
        {
            // Requires a feature class, field info and a connection; otherwise it returns false
            // with an empty message. Any exception, including an unsupported shape type, returns
            // false with its message.
            if (fClass != null && tableInfo?.FieldInfo != null && Connection != null)
            {
                ConnectionState previousConnectionState = Connection.State;
                try
                {
                    // The Open flag is tested bitwise, and the connection is opened directly here
                    // rather than through OpenConnectionInternal.
                    if ((Connection.State & ConnectionState.Open) != ConnectionState.Open)
                        Connection.Open();
                    int _bulkCopyBatchSize = 100;
                    await QueuedTask.Run(async () => {
                        // start bulk import
                        using RowCursor rowCursor = fClass.Search(filter, false);
                        // The buffer bulk-copies with a table lock, inside the database's current
                        // transaction when there is one.
                        DbSqlCreateBpcd bulkParam = new(tableInfo, this, TableLock: true);
                        // The shape type is read once from the feature class definition, and each
                        // row's geometry is then handled by its runtime type.
                        ArcGIS.Core.Geometry.GeometryType geomType = fClass.GetDefinition().GetShapeType();
                        for (var counter = 1; rowCursor.MoveNext(); counter++)
                        {
                            using Row row = rowCursor.Current;
                            Feature f = row as Feature; // ALWAYS
                            ArcGIS.Core.Geometry.Geometry geom = f.GetShape();

                            // DbRow starts an empty row and clears WkbGeo and Wkb_Array; SqlGeo is
                            // cleared separately just below.
                            bulkParam.DbRow();
                            if (tableInfo.HasGeometry)
                            {
                                // With SqlGeo null, DbRowPost writes the row's geometry from
                                // WkbGeo.
                                bulkParam.SqlGeo = null;
                                // different conversions based on type
                                switch (geomType) {
                                    // Only these four shape types are accepted; any other type
                                    // throws and ends the whole import.
                                    case ArcGIS.Core.Geometry.GeometryType.Point:
                                    case ArcGIS.Core.Geometry.GeometryType.Multipoint:
                                    case ArcGIS.Core.Geometry.GeometryType.Polyline:
                                    case ArcGIS.Core.Geometry.GeometryType.Polygon:
                                        {
                                            switch (geom)
                                            {
                                                // Points and multipoints are exported straight to
                                                // well-known binary.
                                                case ArcGIS.Core.Geometry.Multipoint:
                                                case ArcGIS.Core.Geometry.MapPoint:
                                                    bulkParam.Cnt = 0; bulkParam.InteriorCnt = 0;
                                                    bulkParam.WkbGeo = GeometryEngine.Instance.ExportToWKB(WkbExportFlags.WkbExportDefaults, geom);
                                                    bulkParam.Wkb_Array = true;
                                                    break;
                                                case ArcGIS.Core.Geometry.Polygon geomAsPolygon:
                                                    // only place we get the clockwisity
                                                    bulkParam.Cnt = geomAsPolygon.PointCount;
                                                    bulkParam.InteriorCnt = 0;
                                                    if (CrvToWkbPolygon(ref bulkParam, geomAsPolygon))
                                                        break;
                                                    // When CrvToWkbPolygon refuses, the convex hull of
                                                    // the polygon is exported instead.
                                                    geom = GeometryEngine.Instance.ConvexHull(geomAsPolygon);
                                                    bulkParam.Cnt = 0; bulkParam.InteriorCnt = 0;
                                                    bulkParam.WkbGeo = GeometryEngine.Instance.ExportToWKB(WkbExportFlags.WkbExportDefaults, geom);
                                                    bulkParam.Wkb_Array = true;
                                                    break;
                                                default:
                                                    // Polylines and any other geometry are exported to
                                                    // well-known binary unchanged.
                                                    bulkParam.Cnt = 0; bulkParam.InteriorCnt = 0;
                                                    bulkParam.WkbGeo = GeometryEngine.Instance.ExportToWKB(WkbExportFlags.WkbExportDefaults, geom);
                                                    bulkParam.Wkb_Array = true;
                                                    break;
                                            }
                                        }
                                      break;
                                  default:
                                      throw new BadImageFormatException("Unsupported shape type: " + geomType.ToString());
                                }
                            }

                            // walk fields
                            for (var j = (tableInfo.HasGeometry) ? 1 : 0; j < f.GetFields().Count; j++)
                            {
                                // Values are written by position. The feature fields whose names
                                // appear in FieldInfo therefore have to come in the same order as
                                // the buffer's attribute columns, and adding more values than
                                // there are columns throws. The loop starts at 1 when the table
                                // has geometry.
                                if (tableInfo.FieldInfo.ContainsKey(f.GetFields()[j].Name))
                                {
                                    // execute
                                    bulkParam.DbRowAdd(f.GetOriginalValue(j));
                                }
                            }
                            
                            // end bulk import                          
                            await bulkParam.DbRowPost();
                        }

                        // Sends the final partial batch. For example, 250 features give two
                        // batches of 100 from DbRowPost and the last 50 here.
                        await bulkParam.WriteToServer();
                    });
                    return Tuple.Create(true, string.Empty);
                }
                catch (Exception ex)
                {
                    // The connection is still restored in finally before this result reaches the
                    // caller.
                    return Tuple.Create(false, ex.Message);
                }
                finally
                {
                    if (previousConnectionState == ConnectionState.Closed)
                        if (Connection?.State == ConnectionState.Open)
                            try
                            {
                                CloseConnection();
                            }
                            catch
                            {
                                // ignored
                            }
                }
            }
            // Reached only when the feature class, field info or connection is missing.
            return Tuple.Create(false, string.Empty);
        }

        /// <summary>
        /// Writes the polygon of the bulk row as well-known binary; false when it has no points, and
        /// the caller then writes its hull.
        /// </summary>
        private static bool CrvToWkbPolygon(ref DbSqlCreateBpcd bulkParam, ArcGIS.Core.Geometry.Polygon polygon)
        {
            // Cnt holds the polygon's PointCount, which the caller sets just before.
            if (bulkParam.Cnt == 0)
                return false;
            // Default export flags, the same as for the other shape types.
            bulkParam.WkbGeo = GeometryEngine.Instance.ExportToWKB(WkbExportFlags.WkbExportDefaults, polygon);
            bulkParam.Wkb_Array = true;
            return true;
        }

        /// <summary>
        /// The rows of a bulk copy into a feature table: a row takes its geometry first, then its
        /// attribute values in the order of the table's other columns; rows go to the server in
        /// batches.
        /// </summary>
        private class DbSqlCreateBpcd
        {
            /// <summary>
            /// When the buffer reaches this count, DbRowPost sends it to the server.
            /// </summary>
            private const int BatchSize = 100;
            /// <summary>
            /// Tied to the database's connection and current transaction for the buffer's whole
            /// life.
            /// </summary>
            private readonly SqlBulkCopy _bulkCopy;
            /// <summary>
            /// Holds at most one batch of rows; it is cleared after each write.
            /// </summary>
            private readonly DataTable _rows = new DataTable();
            private readonly bool _hasGeometry;
            private readonly int _srid;
            /// <summary>
            /// The row being filled, created by DbRow and added to the table by DbRowPost.
            /// </summary>
            private DataRow _row;
            /// <summary>
            /// Index of the next attribute column; it starts after the geometry slot when there is
            /// one.
            /// </summary>
            private int _column;

            /// <summary>The row's geometry in the server's serialization, where it is given so.</summary>
            public byte[] SqlGeo;
            /// <summary>The row's geometry as well-known binary, used when <see cref="Wkb_Array"/> is set.</summary>
            public byte[] WkbGeo;
            /// <summary>
            /// Set when WkbGeo holds the current row's geometry; DbRowPost reads WkbGeo only when
            /// this flag is set.
            /// </summary>
            public bool Wkb_Array;
            /// <summary>
            /// Point count of a polygon, checked by CrvToWkbPolygon; the other shapes set it to 0.
            /// </summary>
            public int Cnt;
            public int InteriorCnt;

            /// <summary>
            /// Column layout is the geometry column, typed byte[], first, followed by the FieldInfo
            /// columns other than the geometry and id columns, compared without case. Each column
            /// is mapped by name to the destination column of the same name, so only the names must
            /// match the server table, not the order.
            /// </summary>
            public DbSqlCreateBpcd(GISquirrelTableInfo tableInfo, DbMssql db, bool TableLock)
            {
                // TableLock selects SqlBulkCopyOptions.TableLock; otherwise the default options
                // are used.
                _bulkCopy = new SqlBulkCopy(db.Connection, TableLock ? SqlBulkCopyOptions.TableLock : SqlBulkCopyOptions.Default, db._dbTransaction)
                {
                    DestinationTableName = db.QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true)
                };
                _hasGeometry = tableInfo.HasGeometry;
                _srid = tableInfo.Srid;
                if (_hasGeometry)
                    _rows.Columns.Add(tableInfo.GeometryColumn, typeof(byte[]));
                foreach (var column in tableInfo.FieldInfo.Columns.Where(c => !string.Equals(c.ColumnName, tableInfo.GeometryColumn, StringComparison.OrdinalIgnoreCase)
                    && !string.Equals(c.ColumnName, tableInfo.IdColumn, StringComparison.OrdinalIgnoreCase)))
                    _rows.Columns.Add(column.ColumnName, typeof(object));
                foreach (DataColumn column in _rows.Columns)
                    _bulkCopy.ColumnMappings.Add(column.ColumnName, column.ColumnName);
            }

            /// <summary>Starts a new row.</summary>
            public void DbRow()
            {
                // NewRow only creates the row with the table's columns; the row joins the table in
                // DbRowPost.
                _row = _rows.NewRow();
                // With geometry, attributes start at column 1 because column 0 is kept for the
                // shape.
                _column = _hasGeometry ? 1 : 0;
                WkbGeo = null;
                Wkb_Array = false;
            }

            /// <summary>Sets the row's next attribute value.</summary>
            public void DbRowAdd(object value)
            {
                // A null value is stored as DBNull so the column is written as SQL NULL.
                _row[_column++] = value ?? DBNull.Value;
            }

            /// <summary>Completes the row with its geometry; a full batch goes to the server.</summary>
            public async Task DbRowPost()
            {
                if (_hasGeometry)
                {
                    // The well-known binary is read into a geometry, given the table's SRID, and
                    // serialized with _sqlBytesWriter. SqlGeo, when set, takes precedence, and if
                    // neither is available the column gets DBNull.
                    var geometry = (Wkb_Array && WkbGeo != null) ? _wkbReader.Read(WkbGeo) : null;
                    if (geometry != null)
                        geometry.SRID = _srid;
                    _row[0] = (object)SqlGeo ?? (geometry != null ? _sqlBytesWriter.Write(geometry) : DBNull.Value);
                }
                _rows.Rows.Add(_row);
                // The count is checked after every added row, so a flush happens exactly at 100
                // and the buffer never holds more.
                if (_rows.Rows.Count == BatchSize)
                    await WriteToServer();
            }

            /// <summary>Writes the rows still held to the server.</summary>
            public async Task WriteToServer()
            {
                // An empty buffer is skipped, so the final call after an exact multiple of 100
                // rows sends nothing.
                if (_rows.Rows.Count > 0)
                {
                    await _bulkCopy.WriteToServerAsync(_rows);
                    // Rows are cleared only after a successful write; if the write throws, they
                    // stay in the buffer.
                    _rows.Rows.Clear();
                }
            }
        }
        
        /// <inheritdoc/>
        public override async Task<bool> InsertFeature(GISquirrelTableInfo tableInfo, string tableName, Feature feature, bool insertPK, object pkVal, string esriLengthField, string esriAreaField, bool insertLastEdeditedBy, bool insertLastEditedDate, bool ignoreErrors = false)
        {
            // Inserts one feature and returns true, or false when there is no connection or table
            // info. An empty tableName defaults to the qualified table name. insertPK turns
            // IDENTITY_INSERT on so that pkVal can be written. With ignoreErrors and an open
            // transaction, a savepoint limits the rollback to this insert, but the exception is
            // still rethrown.
            if (Connection != null && tableInfo != null)
            {
                ConnectionState previousConnectionState = Connection.State;
                const string savePoint = "InsertFeature";
                bool resetIdentIns = false;
                try
                {
                    OpenConnectionInternal();

                    if (string.IsNullOrEmpty(tableName))
                        tableName = QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource);
                    try
                    {
                        // SQL Server allows IDENTITY_INSERT on for only one table per session at a
                        // time, so it is switched off explicitly when no key is to be written.
                        if (insertPK)
                        {
                            SetIdentityInsert(Connection, tableName, true);
                            // The flag is set only after switching it on succeeded, so finally
                            // switches it off only when this call switched it on.
                            resetIdentIns = true;
                        }
                        else
                            SetIdentityInsert(Connection, tableName, false);
                    }
                    catch (Exception)
                    {
                        // could not be identity
                    }
                    using (SqlCommand cmd = CreateCommand(out _))
                    {
                        // AddParametersToFeatureCommand fills cmd's parameters and returns the
                        // field lists used to build the statement.
                        DbParametersMssql dbParams = (DbParametersMssql)await AddParametersToFeatureCommand(cmd, tableInfo, feature, insertPK, pkVal, esriLengthField, esriAreaField, insertLastEdeditedBy, insertLastEditedDate);
                        // The savepoint is set after the parameters are built, immediately before
                        // the INSERT runs.
                        if (ignoreErrors)
                            _dbTransaction?.Save(savePoint);
                        // Fields() gives the column list and InsertFields() the matching value
                        // placeholders, in the same order.
                        cmd.CommandText = ($"INSERT INTO {tableName} ({dbParams.Fields()}) VALUES ({dbParams.InsertFields()})");
                        await cmd.ExecuteNonQueryAsync();
                        if (ignoreErrors)
                            _dbTransaction?.Release(savePoint);
                    }

                    return true;
                }
                catch (Exception)
                {
                    // Rolling back to the savepoint undoes only the failed INSERT and keeps
                    // earlier work in the transaction; the exception still reaches the caller.
                    if (ignoreErrors && _dbTransaction != null)
                    {
                        _dbTransaction.Rollback(savePoint);
                        _dbTransaction.Release(savePoint);
                    }
                    throw;
                }
                finally
                {
                    // Runs before the connection is closed, on success and on failure alike.
                    if (resetIdentIns)
                        SetIdentityInsert(Connection, tableName, false);
                    if (previousConnectionState == ConnectionState.Closed)
                        if (Connection?.State == ConnectionState.Open)
                            try
                            {
                                Connection.Close();
                            }
                            catch
                            {
                                // ignored
                            }
                }
            }

            // Reached only when the connection or table info is null.
            return false;
        }

        /// <inheritdoc/>
        public override async Task<bool> UpdateFeature(GISquirrelTableInfo tableInfo, string tableName, long id, Feature feature, string esriLengthField, string esriAreaField, bool insertLastEdeditedBy, bool insertLastEditedDate)
        {
            // Returns true only when exactly one row was updated or inserted. The connection is
            // opened before the try block, and CreateCommand reports through commitTransaction
            // whether this call has to commit.
            int numAffected = -1;
            if (Connection != null)
            {
                ConnectionState previousConnectionState = Connection.State;
                OpenConnectionInternal();
                bool commitTransaction = false;
                try
                {
                    DbParametersMssql dbParams = new(this, tableInfo, _wkbReader, _sqlBytesWriter);
                    using SqlCommand cmd = CreateCommand(out commitTransaction, true);
                    // The parameter name is derived from the id column, and the WHERE clause
                    // reuses the same parameter.
                    SqlParameter pId = new(ParameterName(tableInfo.IdColumn), id);
                    cmd.Parameters.Add(pId);
                    string whereClause = "WHERE " + QuoteIdentifier(tableInfo.IdColumn) + " = " + pId.ParameterName;

                    // The default of 1 means that when the caller supplies tableName, the
                    // existence check is skipped and the UPDATE runs directly.
                    int rows = 1;

                    if (string.IsNullOrEmpty(tableName))
                    {
                        tableName = QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource);
                        cmd.CommandText = "SELECT COUNT(*) AS N FROM " + tableName + " " + whereClause;
                        rows = Convert.ToInt32(await cmd.ExecuteScalarAsync());
                    }
                    // AddParametersToFeatureCommand builds a fresh parameter set, so the id
                    // parameter is added again after it.
                    cmd.Parameters.Clear();

                    // With no matching row, the feature is inserted without an explicit key.
                    // InsertFeature uses the same connection and transaction and computes the
                    // table name itself.
                    if (rows == 0)
                    {
                        // record doesn't exist, so insert it
                        if (await InsertFeature(tableInfo, null, feature, false, null, esriLengthField, esriAreaField, insertLastEdeditedBy, insertLastEditedDate))
                            numAffected = 1;
                    }
                    else
                    {
                        // The UPDATE reuses the WHERE clause from the existence check, with the id
                        // parameter added back.
                        dbParams = (DbParametersMssql)await AddParametersToFeatureCommand(cmd, tableInfo, feature, false, null, esriLengthField, esriAreaField, insertLastEdeditedBy, insertLastEditedDate);
                        cmd.Parameters.Add(pId);
                        cmd.CommandText = (
                            $"UPDATE {tableName} SET {dbParams.UpdateFields()} {whereClause}");
                        // If the id matches several rows, the count is above 1 and the method
                        // returns false.
                        numAffected = await cmd.ExecuteNonQueryAsync();
                    }
                    // Only a transaction that this call is responsible for is committed and
                    // cleared here.
                    if (commitTransaction)
                    {
                        _dbTransaction.Commit();
                        _dbTransaction = null;
                    }

                }
                catch (Exception ex)
                {
                    // A transaction owned by this call is rolled back and cleared, the error is
                    // not rethrown, and the method returns based on numAffected. Otherwise the
                    // error is rethrown with the same message.
                    if (commitTransaction && _dbTransaction != null)
                    {
                        try
                        {
                            _dbTransaction.Rollback();
                        }
                        catch
                        {
                            // ignored
                        }
                        _dbTransaction = null;
                    }
                    else
                        throw new Exception(ex.Message);
                }
                finally
                {
                    if (previousConnectionState == ConnectionState.Closed)
                        if (Connection?.State == ConnectionState.Open)
                            try
                            {
                                Connection.Close();
                            }
                            catch
                            {
                                // ignored
                            }
                }
            }
            // Still -1 when there is no connection, so the result is false.
            return numAffected == 1;
        }

        /// <inheritdoc/>
        public override bool DeleteFeature(GISquirrelTableInfo tableInfo, long id)
        {
            // Deletes the row with the given id and returns true only when exactly one row was
            // removed; exceptions reach the caller.
            int numAffected = -1;
            if (Connection != null)
            {
                ConnectionState previousConnectionState = Connection.State;
                try
                {

                    OpenConnectionInternal();

                    // The parameter's name comes from IdColumnName while the column compared is
                    // tableInfo.IdColumn; the SQL takes its placeholder from pId.ParameterName, so
                    // the two always agree.
                    SqlParameter pId = new(ParameterName(IdColumnName), id);
                    using SqlCommand cmd = CreateCommand(out _, false, (
                        $"DELETE FROM {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource)} " +
                        $"WHERE {QuoteIdentifier(tableInfo.IdColumn)} = {pId.ParameterName}"));
                    cmd.Parameters.Add(pId);
                    // A missing id gives 0, and duplicate ids give more than 1; both return false.
                    numAffected = cmd.ExecuteNonQuery();
                }
                catch
                {
                    throw;
                }
                finally
                {
                    if (previousConnectionState == ConnectionState.Closed)
                        if (Connection?.State == ConnectionState.Open)
                            try
                            {
                                Connection.Close();
                            }
                            catch
                            {
                                // ignored
                            }
                }
            }

            return numAffected == 1;
        }

        /// <inheritdoc/>
        public override bool CreateBulkUpdateTables(GISquirrelTableInfo tableInfo, out string insertTmpTable, out string updateTmpTable, out string deleteTmpTable)
        {
           // Copies a table's or view's column definitions from the system catalog into three
           // session temporary tables for inserts, updates and deletes, and returns their quoted
           // names. It returns false, with null names, when there is no connection or no columns
           // are found. Local temporary tables are dropped when the session ends, so a caller that
           // needs them afterwards should have the connection open before the call.
           if (Connection != null)
            {
                ConnectionState previousConnectionState = Connection.State;
                try
                {
                    OpenConnectionInternal();
                    // Parameter names come from the property names, and both values go through
                    // QUOTENAME in the query.
                    SqlParameter pSchema = new(ParameterName(nameof(tableInfo.DataSourceSchema)), tableInfo.DataSourceSchema);
                    SqlParameter pTable = new(ParameterName(nameof(tableInfo.DataSource)), tableInfo.DataSource);
                    using SqlCommand cmd = CreateCommand(out _, false, (
                        "WITH cte AS (" +
                        "SELECT c.[name] AS [COLUMN_NAME]," +
                        "COLUMNPROPERTY(c.[object_id],c.[name], 'ordinal') AS [ORDINAL_POSITION]," +
                        "CONVERT(nvarchar(4000),OBJECT_DEFINITION(c.[default_object_id])) AS [COLUMN_DEFAULT]," +
                        "c.[is_nullable] AS [IS_NULLABLE]," +
                        "ISNULL(TYPE_NAME(c.[system_type_id]), t.[name]) AS [DATA_TYPE]," +
                        "CASE WHEN c.[system_type_id] IN (165,167,173,175,231,239) THEN COLUMNPROPERTY(c.[object_id],c.[name],'charmaxlen') ELSE NULL END AS [CHARACTER_MAXIMUM_LENGTH]," +
                        "CONVERT(tinyint, CASE WHEN c.[system_type_id] IN (62,106,108) THEN c.[precision] END) AS [NUMERIC_PRECISION]," +
                        "CONVERT(int, CASE WHEN c.[system_type_id] IN (40,41,42,43,58,61) THEN NULL ELSE ODBCSCALE(c.[system_type_id],c.[scale]) END) AS [NUMERIC_SCALE]," +
                        "c.[is_identity] AS [IS_IDENTITY] " +
                        "FROM [sys].[objects] o " +
                        "INNER JOIN [sys].[columns] c ON c.[object_id] = o.[object_id] " +
                        "LEFT JOIN [sys].[types] t ON c.[user_type_id] = t.[user_type_id] " +
                        "WHERE o.[type] IN ('U','V') " +
                        $"AND o.[object_id] = OBJECT_ID(QUOTENAME({pSchema.ParameterName}) + '.' + QUOTENAME({pTable.ParameterName}))" +
                        ") " +
                        "SELECT QUOTENAME([COLUMN_NAME]) + ' ' + QUOTENAME([DATA_TYPE]) + " +
                        "CASE WHEN [CHARACTER_MAXIMUM_LENGTH] IS NULL THEN '' ELSE '(' + CASE WHEN [CHARACTER_MAXIMUM_LENGTH] = -1 THEN 'MAX' ELSE CAST([CHARACTER_MAXIMUM_LENGTH] AS [nvarchar]) END + ')' END + " +
                        "CASE WHEN [NUMERIC_PRECISION] IS NULL THEN '' ELSE '(' + CAST([NUMERIC_PRECISION] AS [nvarchar]) + " +
                        "CASE WHEN [NUMERIC_SCALE] IS NULL THEN '' ELSE ',' + CAST([NUMERIC_SCALE] AS [nvarchar]) END + ')' END " +
                        "FROM cte ORDER BY [ORDINAL_POSITION]"));
                    // Each row of the query is one column definition in ordinal order, for example
                    // [Name] [nvarchar](50), or [nvarchar](MAX) when the character length is -1,
                    // or [Amount] [decimal](10,2). The definition holds only name, type and length
                    // or precision and scale.
                    cmd.Parameters.Add(pSchema);
                    cmd.Parameters.Add(pTable);
                    // Each definition is appended with a leading comma, and the first comma is
                    // stripped below.
                    StringBuilder columns = new();
                    using (IDataReader rdr = cmd.ExecuteReader())
                        while (rdr.Read())
                            if (!rdr.IsDBNull(0))
                                columns.Append($",{rdr.GetString(0)}");
                    // A length over 1 means at least one column definition was read.
                    if (columns.Length > 1)
                    {
                        cmd.Parameters.Clear();
                        // Turns, for example, ",[a] [int],[b] [nvarchar](10)" into "CREATE TABLE
                        // {0} ([a] [int],[b] [nvarchar](10))", with {0} filled in for each table.
                        string createTableSql = columns.Remove(0, 1).Insert(0, "CREATE TABLE {0} (").Append(")")
                            .ToString();
                        // One GUID in "N" format, 32 hex digits without hyphens, is shared by the
                        // three names, which differ only in their suffix.
                        string rndSuffix = Guid.NewGuid().ToString("N");
                        // The leading # makes each a local temporary table, visible only to this
                        // session.
                        insertTmpTable = QuoteIdentifier("#temp_" + rndSuffix + "_ins");
                        updateTmpTable = QuoteIdentifier("#temp_" + rndSuffix + "_upd");
                        deleteTmpTable = QuoteIdentifier("#temp_" + rndSuffix + "_del");
                        cmd.CommandText = string.Format(createTableSql, insertTmpTable);
                        cmd.ExecuteNonQuery();
                        cmd.CommandText = string.Format(createTableSql, updateTmpTable);
                        cmd.ExecuteNonQuery();
                        cmd.CommandText = string.Format(createTableSql, deleteTmpTable);
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                }
                catch (Exception)
                {
                    // Errors reach the caller, and finally still restores the connection state.
                    throw;
                }
                finally
                {
                    if (previousConnectionState == ConnectionState.Closed)
                        if (Connection?.State == ConnectionState.Open)
                            try
                            {
                                Connection.Close();
                            }
                            catch
                            {
                                // ignored
                            }
                }
            }

            // The out names must be set on every path that returns normally, so they are nulled
            // here for the failure result.
            insertTmpTable = null;
            updateTmpTable = null;
            deleteTmpTable = null;
            return false;
        }
    }
}
