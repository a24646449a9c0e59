/*
 * Creates PostGIS tables from ArcGIS feature classes and writes feature edits (insert, update,
 * delete and a per-feature bulk update) to them through Npgsql. Most methods follow one pattern:
 * remember the connection state, open it with OpenConnectionInternal, get a command from
 * CreateCommand, then close the connection in finally only if it was closed before the call. Where
 * CreateCommand reports through commitTransaction that this call owns the shared _dbTransaction,
 * the method commits or rolls it back itself and clears the field. Reads of feature class
 * definitions and cursors run inside QueuedTask.Run. CreateSpatialTable calls CreateSpatialIndex,
 * which checks HasSpatialIndex before and after building a GiST index and hands failures back
 * through _createSpatialIndexErrorMessage.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;
using ArcGIS.Desktop.Mapping;
using Seldanix.GISquirrel.Pro.Db.Properties;
using PostgreSqlParser;
using NetTopologySuite.IO;
using GeometryType = ArcGIS.Core.Geometry.GeometryType;
using Npgsql;
using NpgsqlTypes;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Seldanix.GISquirrel.Pro.Db
{
    public partial class DbPgsql : DatabaseClass<NpgsqlConnection, NpgsqlConnectionStringBuilder, NpgsqlTransaction, NpgsqlCommand, NpgsqlParameter,
        NpgsqlDataReader, NpgsqlDataAdapter, Npgsql.Schema.NpgsqlDbColumn, NpgsqlDbType>
    {
        /// <summary>
        /// Returns true only when the table, primary key, default commands, constraints, optional
        /// index and, for PostGIS 1.x, the geometry_columns row were all written and committed. Any
        /// exception in these steps, including a failed spatial index, ends in the outer catch and
        /// gives false, so the caller gets no error text from this method.
        /// </summary>
        public override async Task<bool> CreateSpatialTable(GISquirrelTableInfo tableInfo, FeatureClass fClass, bool createSpatialIndex, bool  showMsg=true)
        {
            // A missing table description, source feature class or connection returns false before
            // the connection is touched.
            if (tableInfo == null || fClass == null || Connection == null) return false;

            // Captured before opening so that finally closes only a connection this method opened;
            // a connection the caller already had open stays open.
            var previousConnectionState = Connection.State;

            try
            {
                OpenConnectionInternal();

                // The target spatial reference is built from the SRID the new table will carry.
                var spatRef = SpatialReferenceBuilder.CreateSpatialReference(tableInfo.Srid);
                var hasM = false;
                var hasZ = false;
                IReadOnlyList<Field> fields = null;
                Envelope envelope = null;

                // Definition reads on the feature class have to run on the ArcGIS Pro worker
                // thread, so they go through QueuedTask.Run; the locals are assigned inside the
                // lambda and only read after the await has finished.
                await QueuedTask.Run(async () =>
               {
                   var definition = fClass.GetDefinition();

                   fields = definition.GetFields();
                   envelope = definition.GetExtent();

                   // The comparison is against false, so a null spatRef (which makes the
                   // null-conditional result null) skips this block, as do equal references.
                   if (spatRef?.IsEqual(envelope.SpatialReference) == false)
                   {
                       GeometryEngine.Instance.Project(envelope, spatRef);
                   }

                    // The Z and M flags steer both the column definitions built next and, under
                    // PostGIS 1.x, the dimension constraint.
                    hasM = definition.HasM();
                   hasZ = definition.HasZ();

                   // The instance field is set to true only when the source belongs to this add-in
                   // and its connection file names a database type other than this one; it is
                   // shared state and is set before the field list is built below.
                   _removeDefaultValueFunctions =
                        await Pro.Db.GISquirrelHelpers.IsGISquirrelFeatureClass(fClass) &&
                        (await Pro.Db.GISquirrelHelpers.GetConnectionFile(fClass))?.DatabaseType != DatabaseType;
               });

                // Filled by GetListOfDbCreateTableFields with statements that may only run once
                // the table and its primary key exist; they are executed in list order after ALTER
                // TABLE.
                var defCommands = new List<string>();

                // The returned column definitions are joined with commas into the CREATE TABLE
                // column list.
                var fieldList = await GetListOfDbCreateTableFields(tableInfo, fields, defCommands, hasZ, hasM);

                // commitTransaction tells whether this call began _dbTransaction and so must
                // commit or roll it back; when it is false an enclosing caller owns the
                // transaction and sees every statement below as part of it.
                using (var cmd = CreateCommand(out bool commitTransaction, true))
                {
                    try
                    {
                        // create the table

                        cmd.CommandText =
                            $"CREATE TABLE {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true)} ({string.Join(",", fieldList.ToArray<string>())})";
                        // The table name is schema-qualified and quoted through QualifyTableName,
                        // so case in the schema and table names is kept.
                        cmd.ExecuteNonQuery();

                        // set the primary key

                        cmd.CommandText =
                            $"ALTER TABLE {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true)} ADD PRIMARY KEY ({tableInfo.IdColumn})";
                        // Must follow CREATE TABLE. IdColumn is placed into the SQL exactly as
                        // given, so it has to be a valid identifier in that form.
                        cmd.ExecuteNonQuery();

                        // run the default value commands

                        foreach (var cmdText in defCommands)
                        {
                            // The one command object is reused; only its text changes for each
                            // default-value statement.
                            cmd.CommandText = cmdText;
                            cmd.ExecuteNonQuery();
                        }

                        // add spatial constraints

                        string geomConstraint = $"ALTER TABLE {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true)} " +
                                                $"ADD CONSTRAINT {QuotePrefix}enforce_";
                        // The type name written to geometry_columns under PostGIS 1.x; it stays
                        // null for any geometry type the switch does not handle.
                        string geometryType = null;
                        // XY is the default of 2; it is raised only inside the PostGIS 1.x branch
                        // and is also written to geometry_columns.
                        int coordDim = 2;

                        // An empty type constraint means no type check is added; geometry types
                        // outside the switch leave it empty.
                        var typeConstraint = string.Empty;
                        var dimConstraint = string.Empty;
                        var sridConstraint = string.Empty;

                        // Lines and polygons are stored as MULTI types. The patterns use the
                        // case-insensitive, unanchored ~* match: '(ST_)*LineString' accepts both
                        // ST_LineString and ST_MultiLineString, while '(ST_|^)Point' needs Point
                        // at the start or directly after ST_, so ST_Point matches but
                        // ST_MultiPoint does not.
                        switch (tableInfo.GeometryType)
                        {
                            case GeometryType.Point:
                                geometryType = "POINT";
                                typeConstraint = string.Format(CultureInfo.InvariantCulture,
                                    "geotype_{0}{1} CHECK (ST_GeometryType({2}) ~* '(ST_|^)Point'",
                                    tableInfo.GeometryColumn, QuoteSuffix, QuoteIdentifier(tableInfo.GeometryColumn));
                                break;
                            case GeometryType.Multipoint:
                                geometryType = "MULTIPOINT";
                                typeConstraint = string.Format(CultureInfo.InvariantCulture,
                                    "geotype_{0}{1} CHECK (ST_GeometryType({2}) ~* '(ST_|^)MultiPoint'",
                                    tableInfo.GeometryColumn, QuoteSuffix, QuoteIdentifier(tableInfo.GeometryColumn));
                                break;
                            case GeometryType.Polyline:
                                geometryType = "MULTILINESTRING";
                                typeConstraint = string.Format(CultureInfo.InvariantCulture,
                                    "geotype_{0}{1} CHECK (ST_GeometryType({2}) ~* '(ST_)*LineString'",
                                    tableInfo.GeometryColumn, QuoteSuffix, QuoteIdentifier(tableInfo.GeometryColumn));
                                break;
                            case GeometryType.Polygon:
                                geometryType = "MULTIPOLYGON";
                                typeConstraint = string.Format(CultureInfo.InvariantCulture,
                                    "geotype_{0}{1} CHECK (ST_GeometryType({2}) ~* '(ST_)*Polygon'",
                                    tableInfo.GeometryColumn, QuoteSuffix, QuoteIdentifier(tableInfo.GeometryColumn));
                                break;
                        }

                        // Constraints are written by hand only when the PostGIS major version is
                        // below 2; later versions skip this block and the geometry_columns insert.
                        if (_postGisVersionMajor < 2)
                        {
                            if (!string.IsNullOrEmpty(typeConstraint))
                            {
                                // The type format leaves the CHECK parenthesis open, so the
                                // closing one is added here.
                                cmd.CommandText = geomConstraint + typeConstraint + ")";
                                cmd.ExecuteNonQuery();
                            }

                            // This suffix closes its own CHECK; with SRID 4326 and column geom it
                            // ends CHECK (ST_Srid("geom")=4326). Its name part uses the unquoted
                            // column name, unlike the other two suffixes.
                            sridConstraint = string.Format(CultureInfo.InvariantCulture,
                                "srid_{0}{1} CHECK (ST_Srid({2})={3})",
                                UnquoteIdentifier(tableInfo.GeometryColumn), QuoteSuffix,
                                QuoteIdentifier(tableInfo.GeometryColumn), tableInfo.Srid);
                            cmd.CommandText = geomConstraint + sridConstraint;
                            cmd.ExecuteNonQuery();

                            // Left open like the type suffix; the dimension number and the closing
                            // parenthesis are appended below.
                            dimConstraint = string.Format(CultureInfo.InvariantCulture,
                                "dims_{0}{1} CHECK (ST_NDims({2}) = ", tableInfo.GeometryColumn, QuoteSuffix,
                                QuoteIdentifier(tableInfo.GeometryColumn));
                            // XY gives 2, XYZ or XYM gives 3 and XYZM gives 4; for example hasZ
                            // true with hasM false sets 3.
                            if (hasZ)
                            {
                                coordDim = hasM ? 4 : 3;
                            }
                            else if (hasM)
                            {
                                coordDim = 3;
                            }

                            dimConstraint += coordDim.ToString(CultureInfo.InvariantCulture);

                            cmd.CommandText = geomConstraint + dimConstraint + ")";
                            cmd.ExecuteNonQuery();
                        }

                        // create spatial index

                        if (createSpatialIndex)
                        {
                            // A null envelope makes CreateSpatialIndex compute the extent itself,
                            // and showMsg false suppresses its prompt. A null result means no
                            // index exists afterwards, which is turned into an exception so the
                            // catch below rolls the owned transaction back.
                            var postCreateSpatialIndex = await CreateSpatialIndex(tableInfo, null, false);
                            if (postCreateSpatialIndex == null)
                            {
                                // The message stored by CreateSpatialIndex is preferred; the
                                // resource text is used when it recorded none.
                                if (string.IsNullOrEmpty(this._createSpatialIndexErrorMessage))
                                {
                                    throw new Exception(Pro.Db.Properties.Resources.ErrorSpatialIndex);
                                }
                                else
                                {
                                    throw new Exception(this._createSpatialIndexErrorMessage);
                                }
                            }
                        }

                        if (_postGisVersionMajor < 2)
                        {
                            // Insert into geometry_columns (necessary for PostGIS 1.x)
                            cmd.Parameters.Clear();

                            // Positions 1 to 7 follow the column order of the INSERT below; each
                            // value is bound rather than written into the SQL.
                            NpgsqlParameter paramCatalogName = CreatePositionalParameter(NpgsqlDbType.Varchar, 1, "catalogName", string.Empty);
                            NpgsqlParameter paramSchemaName = CreatePositionalParameter(NpgsqlDbType.Varchar, 2, "schemaName", tableInfo.DataSourceSchema);
                            NpgsqlParameter paramTableName = CreatePositionalParameter(NpgsqlDbType.Varchar, 3, "tableName", tableInfo.DataSource);
                            NpgsqlParameter paramGeomColumn = CreatePositionalParameter(NpgsqlDbType.Varchar, 4, "geomColumn", tableInfo.GeometryColumn);
                            NpgsqlParameter paramCoordDim = CreatePositionalParameter(NpgsqlDbType.Integer, 5, "coordDim", coordDim);
                            // Unlike the others, this parameter's name comes from the
                            // _featureClassSpatialReferenceColumn field.
                            NpgsqlParameter paramSrid = CreatePositionalParameter(NpgsqlDbType.Integer, 6, _featureClassSpatialReferenceColumn, tableInfo.Srid);
                            NpgsqlParameter paramGeomType = CreatePositionalParameter(NpgsqlDbType.Varchar, 7, "geomType", geometryType);
                            cmd.Parameters.AddRange(new NpgsqlParameter[] { paramCatalogName, paramSchemaName, paramTableName, paramGeomColumn, paramCoordDim, paramSrid, paramGeomType });
                            // Placeholders are taken from each parameter's ParameterName, so their
                            // form is whatever CreatePositionalParameter produced.
                            cmd.CommandText = "INSERT INTO geometry_columns(f_table_catalog,f_table_schema,f_table_name,f_geometry_column,coord_dimension,srid,type) VALUES (" +
                                                paramCatalogName.ParameterName + "," + paramSchemaName.ParameterName + "," + paramTableName.ParameterName + "," + paramGeomColumn.ParameterName + "," +
                                                paramCoordDim.ParameterName + "," + paramSrid.ParameterName + "," + paramGeomType.ParameterName + ")";
                            cmd.ExecuteNonQuery();
                        }

                        // Committed only when this call owns the transaction; clearing the field
                        // lets the next call start a fresh one.
                        if (commitTransaction)
                        {
                            _dbTransaction.Commit();
                            _dbTransaction = null;
                        }

                        // Read after the commit so tableInfo holds the columns the database now
                        // reports for the new table.
                        tableInfo.FieldInfo = await this.GetFieldInfoAsync(tableInfo);

                        return true;
                    }
                    catch
                    {
                        // Rolls back only an owned transaction, then rethrows to the outer catch,
                        // which turns the failure into false.
                        if (commitTransaction)
                        {
                            _dbTransaction.Rollback();
                            _dbTransaction = null;
                        }

                        throw;
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Closes only if the connection was closed on entry and is open now; a failure
                // while closing is ignored.
                if (previousConnectionState == ConnectionState.Closed)
                {
                    if (Connection?.State == ConnectionState.Open)
                    {
                        try
                        {
                            this.CloseConnection();
                        }
                        catch { }
                    }
                }
            }

            // Reached after any exception from the steps above.
            return false;
        }

        /// <summary>
        /// Does work only when value is false: it moves the column's sequence past the highest
        /// existing key so later inserts do not collide. The method is async void, so callers
        /// cannot await it, and an exception rethrown here is not returned to them as a task
        /// result.
        /// </summary>
        public override async void AutoIncrementPk(GISquirrelTableInfo tableInfo, bool value)
        {
            // resynchronise the id sequence with the existing rows

            if (value == false && Connection != null)
            {
                // Captured before waiting so the state reflects entry, not whatever another holder
                // of the semaphore left behind.
                var previousConnectionState = Connection.State;

                // Serialises this method with InsertFeature through the same semaphore; it is
                // released in finally after the connection has been handled.
                await _semaphore.WaitAsync();

                try
                {
                    OpenConnectionInternal();

                    using (var cmd = CreateCommand(out var commitTransaction, true))
                    {
                        try
                        {
                            // get the existing sequence

                            var pQualTable = CreateParameter("qualTable", NpgsqlDbType.Varchar, QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true));
                            var pIdCol = CreateParameter("idColumn", NpgsqlDbType.Varchar, tableInfo.IdColumn);
                            cmd.Parameters.Add(pQualTable);
                            cmd.Parameters.Add(pIdCol);

                            // pg_get_serial_sequence returns the sequence owned by the column, or
                            // NULL when the column owns none, in which case seqName stays null and
                            // no sequence is touched.
                            cmd.CommandText =
                                $"SELECT pg_get_serial_sequence({pQualTable.ParameterName},{pIdCol.ParameterName})";

                            string seqName = null;

                            using (var rdr = cmd.ExecuteReader())
                            {
                                if (rdr.Read() && !rdr.IsDBNull(0))
                                {
                                    seqName = rdr.GetString(0);
                                }
                            }

                            // Without a sequence the method goes straight to the commit step.
                            if (!string.IsNullOrEmpty(seqName))
                            {
                                // figure out the max value

                                cmd.Parameters.Clear();

                                // The previous parameters are cleared because this query uses
                                // none. The higher of the maximum key and the row count is taken:
                                // ids 1, 2 and 10 give max 10 and count 3, so 10 is used; a single
                                // row with id -5 gives max -5 and count 1, so 1 is used.
                                cmd.CommandText = $"SELECT max({tableInfo.IdColumn}) AS maxKey,count(*) AS rowCount " +
                                                  $"FROM {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true)}";

                                // An empty table yields a NULL maximum, leaving maxKey at 0, and a
                                // count of 0, so no setval runs.
                                long maxKey = 0L;

                                using (var rdr = cmd.ExecuteReader())
                                {
                                    if (rdr.Read())
                                    {
                                        if (!rdr.IsDBNull(0))
                                        {
                                            maxKey = Convert.ToInt64(rdr[0]);
                                        }

                                        long rowCount = Convert.ToInt64(rdr[1]);

                                        if (rowCount > maxKey)
                                        {
                                            maxKey = rowCount;
                                        }
                                    }
                                }

                                // setval with is_called true makes the next nextval return maxKey
                                // + 1; with maxKey 10 the next id is 11. maxKey is a number, so it
                                // is written into the SQL directly.
                                if (maxKey > 0)
                                {
                                    // The name comes back from pg_get_serial_sequence already in a
                                    // form the server can read, and the cast to regclass resolves
                                    // it on the server.
                                    var pSeqName = CreateParameter("seqName", NpgsqlDbType.Text, seqName);
                                    cmd.Parameters.Add(pSeqName);

                                    cmd.CommandText =
                                        $"SELECT setval(CAST({pSeqName.ParameterName} AS regclass),{maxKey},true)";

                                    cmd.ExecuteNonQuery();
                                }
                            }

                            // An owned transaction is committed and the table vacuumed at once,
                            // ending the method.
                            if (commitTransaction)
                            {
                                _dbTransaction.Commit();
                                _dbTransaction = null;
                                this.VacuumTable(tableInfo);


                                return;
                            }

                            // When an enclosing transaction is open, the vacuum waits for its
                            // commit; the handler unsubscribes itself before running so it fires
                            // once only.
                            if (_dbTransaction != null)
                            {
                                TransactionCommittedEventHandler handler = null;
                                handler = () =>
                                  {
                                      TransactionCommitted -= handler;
                                      this.VacuumTable(tableInfo);
                                  };

                                TransactionCommitted += handler;
                            }
                        }
                        catch
                        {
                            if (commitTransaction)
                            {
                                _dbTransaction.Rollback();
                                _dbTransaction = null;
                            }

                            throw;
                        }
                    }
                }
                catch (Exception)
                {
                    // Exceptions pass through unchanged; the finally block still restores the
                    // connection state and releases the semaphore.
                    throw;
                }
                finally
                {
                    if (previousConnectionState == ConnectionState.Closed)
                    {
                        if (this.Connection?.State == ConnectionState.Open)
                        {
                            try
                            {
                                this.CloseConnection();
                            }
                            catch { }
                        }
                    }

                    _semaphore.Release();
                }
            }
        }

        /// <summary>
        /// Returns true when any index on the ordinary table (relkind 'r') includes the geometry
        /// column, whatever its access method, false when none does, and null when the connection
        /// or tableInfo is missing or the query fails. It also stores the found index name in
        /// tableInfo.SpatialIndexName or clears it.
        /// </summary>
        public override bool? HasSpatialIndex(GISquirrelTableInfo tableInfo)
        {
            if (Connection != null && tableInfo != null)
            {
                var previousConnectionState = Connection.State;

                try
                {
                    OpenConnectionInternal();

                    // Schema, table and column names are bound as values and compared exactly with
                    // the names stored in the catalogs, so they must match the stored case.
                    var pSchema = CreateParameter("p1", NpgsqlDbType.Varchar, tableInfo.DataSourceSchema);
                    var pTable = CreateParameter("p2", NpgsqlDbType.Varchar, tableInfo.DataSource);
                    var pGeom = CreateParameter("p3", NpgsqlDbType.Varchar, tableInfo.GeometryColumn);

                    var queryFromSysTables = "SELECT ci.relname as index_name " +
                                 "FROM pg_namespace n,pg_class ct,pg_class ci,pg_index ix,pg_attribute a " +
                                 "WHERE n.oid = ct.relnamespace AND " +
                                 "ct.oid = ix.indrelid AND " +
                                 "ci.oid = ix.indexrelid AND " +
                                 "a.attrelid = ct.oid AND " +
                                 "a.attnum = ANY(ix.indkey) AND " +
                                 "ct.relkind = 'r' AND " +
                                 "n.nspname = " + pSchema.ParameterName + " AND " +
                                 "ct.relname = " + pTable.ParameterName + " AND " +
                                 "a.attname = " + pGeom.ParameterName;

                    // This is a read-only query, so commitTransaction is not used.
                    using (var cmd = CreateCommand(out var commitTransaction, false, queryFromSysTables))
                    {
                        cmd.Parameters.AddRange(new NpgsqlParameter[] { pSchema, pTable, pGeom });

                        using (var rdr = cmd.ExecuteReader())
                        {
                            // Only the first row is read; when several indexes cover the column,
                            // the one returned first is recorded.
                            if (rdr.Read() && !rdr.IsDBNull(0))
                            {
                                tableInfo.SpatialIndexName = rdr.GetString(0);

                                return true;
                            }

                            // Cleared so a name from an earlier check is not kept when no index is
                            // found.
                            tableInfo.SpatialIndexName = null;

                            return false;
                        }
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    if (previousConnectionState == ConnectionState.Closed)
                    {
                        if (this.Connection?.State == ConnectionState.Open)
                        {
                            try
                            {
                                this.CloseConnection();
                            }
                            catch { }
                        }
                    }
                }
            }

            // Null is kept apart from false so callers can tell a failed check from a missing
            // index.
            return null;
        }

        /// <summary>
        /// Returns the table's extent when a spatial index already exists or has just been made,
        /// and null otherwise: no connection, not a table, a failed check, a No answer to the
        /// prompt, or a failed CREATE INDEX. The error field is cleared first so CreateSpatialTable
        /// sees only this call's message.
        /// </summary>
        public override async Task<Envelope> CreateSpatialIndex(GISquirrelTableInfo tableInfo, Envelope envelope, bool showMsg=true)
        {
            this._createSpatialIndexErrorMessage = null;
            if (Connection != null)
            {
                // only works for tables
                if (tableInfo?.DataSourceType == DataSourceType.Table)
                {
                    // The extent is computed on the worker thread only when the caller did not
                    // pass one.
                    if (envelope == null)
                    {
                        await QueuedTask.Run(() => envelope = Extent(tableInfo));
                    }

                    var previousConnectionState = Connection.State;

                    try
                    {
                        // HasSpatialIndex opens and restores the connection on its own.
                        var hasSpatialIndex = this.HasSpatialIndex(tableInfo);

                        // An existing index returns the envelope without building anything, a
                        // failed check (null) returns null, and only false goes on to build the
                        // index.
                        if (hasSpatialIndex.HasValue)
                        {
                            if (hasSpatialIndex.Value)
                            {
                                return envelope;
                            }
                        }
                        else
                        {
                            return null;
                        }

                            if (showMsg)
                            {
                                // The prompt defaults to Yes; answering No returns null without
                                // creating the index.
                                if (MapHelpers.ShowMessageBox(
                                    string.Format(Pro.Db.Properties.Resources.PromptSpatialIndex, tableInfo.Name),
                                    Pro.Db.Properties.Resources.ApplicationName, MessageBoxButton.YesNo,
                                    MessageBoxImage.Exclamation, MessageBoxResult.Yes) ==
                                MessageBoxResult.No)
                            {
                                return null;
                            }
                        }

                        // The connection is opened only after the user has agreed.
                        OpenConnectionInternal();

                        // The index name joins schema, table and column with underscores and is
                        // not quoted, so PostgreSQL folds it to lower case: schema public, table
                        // Roads and column geom give public_roads_geom_gist.
                        using (var cmd = CreateCommand(out var commitTransaction, false,
                                   $"CREATE INDEX {tableInfo.DataSourceSchema}_{tableInfo.DataSource}_{tableInfo.GeometryColumn}_gist " +
                                   $"ON {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true)} " +
                                   $"USING gist({QuoteIdentifier(tableInfo.GeometryColumn)})"))
                        {
                            cmd.ExecuteNonQuery();

                            // Checking again confirms that the index exists and refreshes
                            // tableInfo.SpatialIndexName.
                            var isSpatialLayerCreationSuccess = this.HasSpatialIndex(tableInfo);

                            if (isSpatialLayerCreationSuccess.HasValue)
                            {
                                if (isSpatialLayerCreationSuccess.Value)
                                {
                                    return envelope;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                            // The message is kept for CreateSpatialTable, which throws it when
                            // this method returns null.
                            this._createSpatialIndexErrorMessage = ex.Message;
                    }
                    finally
                    {
                        if (previousConnectionState == ConnectionState.Closed)
                        {
                            if (this.Connection?.State == ConnectionState.Open)
                            {
                                try
                                {
                                    this.CloseConnection();
                                }
                                catch { }
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Resets _updateFClass to an empty pair, then runs VACUUM ANALYZE on the geometry column
        /// and returns true when it completes. PostgreSQL cannot run VACUUM inside a transaction
        /// block, so the statement is skipped when _dbTransaction is open on this connection; a
        /// missing transaction or one on another connection lets it run.
        /// </summary>
        public override async Task<bool> RebuildSpatialIndexAfterEditing(GISquirrelTableInfo tableInfo, Envelope newFeaturesBbox, bool showMsg = true)
        {
            this._updateFClass = new KeyValuePair<string, string>();

            if (Connection != null &&
                _dbTransaction?.Connection != Connection)
            {
                var previousConnectionState = Connection.State;

                try
                {
                    OpenConnectionInternal();

                    // The column list limits the statistics gathered by ANALYZE to the geometry
                    // column.
                    using (var cmd = CreateCommand(out var commitTransaction, false,
                               "vacuum analyze " +
                               $"{QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true)}" +
                               $"({QuoteIdentifier(tableInfo.GeometryColumn)})"))
                    {
                        await cmd.ExecuteNonQueryAsync();
                        return true;
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    if (previousConnectionState == ConnectionState.Closed)
                    {
                        if (this.Connection?.State == ConnectionState.Open)
                        {
                            try
                            {
                                this.CloseConnection();
                            }
                            catch { }
                        }
                    }
                }
            }

            // False when the vacuum was skipped or failed.
            return false;
        }

        /// <summary>
        /// Writes attribute values of source features into existing rows: for each object id it
        /// reads the feature, builds a SET list and runs an UPDATE keyed on that id. It returns
        /// (true, empty) on success, (false, message) when any exception is raised, and (false,
        /// empty) when the feature class, field info or connection is missing.
        /// </summary>
        public override async Task<Tuple<bool, string>> BulkImport(GISquirrelTableInfo tableInfo, FeatureClass fClass, QueryFilter filter = null)
        {
            if (fClass != null)
            {
                if (tableInfo?.FieldInfo != null && Connection != null)
                {
                    var previousConnectionState = Connection.State;

                    try
                    {
                        OpenConnectionInternal();

                        await QueuedTask.Run(async () =>
                        {
                            var def = fClass.GetDefinition();

                            // Without a filter every feature with a positive object id is
                            // selected; a filter passed in is reused, and its ObjectIDs are
                            // overwritten for each feature below.
                            var qf = filter ?? new QueryFilter { WhereClause = def.GetObjectIDField() + ">0" };

                            // All ids are collected first, then each feature is fetched on its
                            // own.
                            var oIdVals = fClass.GetObjectIDs(qf);

                            var nCounter = 0;
                            var hadError = false;

                            var msg = $"Created {0} features";

                            if (!string.IsNullOrEmpty(qf.WhereClause))
                            {
                                msg += $" with where clause {qf.WhereClause}";
                            }

                            // The source fields decide which target columns have a counterpart in
                            // the feature class.
                            var fields = def.GetFields();

                            // One command serves every feature; an owned transaction is committed
                            // once at the end, so a failure on any feature rolls back all earlier
                            // updates.
                            using (var cmd = CreateCommand(out var commitTransaction, true))
                            {
                                try
                                {
                                    // Looks the SHAPE column up in the database schema by name in
                                    // any case; the result is checked for every feature after its
                                    // SET list is built.
                                    var shapeFieldFoundInTableSchema = GetDbSchemaFields(tableInfo).TryGetValue("SHAPE", out var shapeFieldInfo);

                                    Type valueType = null;

                                    DbParametersPgsql parameters = null;
                                    foreach (var oId in oIdVals)
                                    {
                                        // A single id per search makes the cursor return only that
                                        // feature.
                                        qf.ObjectIDs = new List<long> { oId };

                                        using (var cursor = fClass.Search(qf))
                                        {
                                            while (cursor.MoveNext())
                                            {
                                                using (var feat = cursor.Current as Feature)
                                                {
                                                    // create the parameters from each feature

                                                    {
                                                        // Parameters from the previous feature are cleared,
                                                        // then DbParametersPgsql builds this feature's set
                                                        // against the same command.
                                                        cmd.Parameters.Clear();
                                                        parameters = new DbParametersPgsql(this, cmd, false, tableInfo, feat);
                                                        // add where clause parameter
                                                        var objectidFieldVal = feat.GetOriginalValue(feat.FindField(fClass.GetDefinition().GetObjectIDField()));
                                                        // The object id is taken from the feature's original
                                                        // value and bound as an integer under IdColumnName,
                                                        // the name the WHERE clause uses below.
                                                        cmd.Parameters.Add(CreateParameter(IdColumnName, NpgsqlDbType.Integer, objectidFieldVal));
                                                    }


                                                    // Built afresh for each feature.
                                                    var insertFieldsSb = new System.Text.StringBuilder();

                                                    // first build fields string.  Must do this because shape field needs explicit conversion
                                                    int numSetFields = parameters.NumberSet;

                                                    // The branches are tried in order and the first
                                                    // match wins: the key column, columns
                                                    // DbParametersPgsql handles as geometry and columns
                                                    // with no source counterpart are skipped; set values
                                                    // come next, then non-nullable columns, then columns
                                                    // with defaults, and finally the rest get a sequence
                                                    // value or NULL.
                                                    foreach (CIMDBField prop in tableInfo.FieldInfo)
                                                    {
                                                        // A leading SHAPE_ (6 characters) is cut off:
                                                        // SHAPE_POLYLINE gives POLYLINE, which starts with
                                                        // POLYLINE and contains LINE, so it counts as
                                                        // matched by any geometry field of the source;
                                                        // SHAPE_MULTIPATCH_POLYGON matches a geometry field
                                                        // the same way.
                                                        var geomType = prop.Name.IndexOf("SHAPE_", StringComparison.OrdinalIgnoreCase) == 0 ? prop.Name.Substring(6) : prop.Name;
                                                        if (string.Compare(prop.Name, tableInfo.IdColumn, StringComparison.OrdinalIgnoreCase) == 0)
                                                        {
                                                            // ignore
                                                        }
                                                        else if (valueType != null)
                                                        {
                                                            // ignore
                                                        }
                                                        else if (parameters.IsGeometryParameter(prop.Name))
                                                        {
                                                            // ignore
                                                        }
                                                        else if (!fields.Any(f => string.Compare(f.Name, prop.Name, StringComparison.OrdinalIgnoreCase) == 0
                                                                || (string.Compare("SHAPE", prop.Name, StringComparison.OrdinalIgnoreCase) == 0
                                                                    && string.Compare("SHAPE", f.Name, StringComparison.OrdinalIgnoreCase) == 0)
                                                                || (geomType.IndexOf("POLYLINE", StringComparison.OrdinalIgnoreCase) == 0 &&
                                                                   f.FieldType == FieldType.Geometry && (geomType.IndexOf("LINE", StringComparison.OrdinalIgnoreCase) >= 0
                                                                   || geomType.IndexOf("ARC", StringComparison.OrdinalIgnoreCase) >= 0 || geomType.IndexOf("PATH", StringComparison.OrdinalIgnoreCase) >= 0))
                                                                || (geomType.IndexOf("MULTIPATCH", StringComparison.OrdinalIgnoreCase) == 0 &&
                                                                f.FieldType == FieldType.Geometry && geomType.IndexOf("POLYGON", StringComparison.OrdinalIgnoreCase) >= 0)
                                                             )
                                                           )
                                                        {
                                                            // ignore
                                                        }
                                                        else if (parameters.IsSet(prop.Name))
                                                        {
                                                            // Each entry after the first is preceded by a comma.
                                                            if (insertFieldsSb.Length > 0)
                                                            {
                                                                insertFieldsSb.Append(',');
                                                            }

                                                            // The placeholder name must match the one
                                                            // DbParametersPgsql gave the value.
                                                            var paramName = ParameterName(prop.Name);

                                                            // The shape value is read as WKT in SRID 4326 and
                                                            // forced to four dimensions (XYZM) before it is
                                                            // assigned; the column name is written without
                                                            // quoting.
                                                            if (string.Compare(prop.Name, "SHAPE", StringComparison.OrdinalIgnoreCase) == 0)
                                                            {
                                                                insertFieldsSb.Append(prop.Name);
                                                                insertFieldsSb.Append("=ST_Force_4D(ST_Force_3DM(ST_Force_3DZ(ST_GeomFromText(" + paramName + ",4326))))");
                                                            }
                                                            else
                                                            {
                                                                insertFieldsSb.Append(QuoteIdentifier(prop.Name));
                                                                insertFieldsSb.Append('=');
                                                                insertFieldsSb.Append(paramName);
                                                            }
                                                        }
                                                        else if (prop.IsNullable == false)
                                                        {
                                                            // A non-nullable column with no value is left out of
                                                            // the SET list; only the message is changed and the
                                                            // loop carries on.
                                                            msg = $"An insert statement cannot be built because the source table has a non-nullable field \"{prop.Name}\" that cannot be accounted for.";
                                                        }
                                                        else if (prop.IsNullable && prop.HasDefault)
                                                        {
                                                            // Use default value if database field is nullable and has a default value
                                                            var defaultValType = this.GetDbTypeFromName(prop.DataType);

                                                            if (!prop.HasDefault && defaultValType == NpgsqlDbType.Char)
                                                            {
                                                                if (valueType != typeof(DBNull))
                                                                {
                                                                    if (insertFieldsSb.Length > 0)
                                                                    {
                                                                        insertFieldsSb.Append(',');
                                                                    }

                                                                    insertFieldsSb.Append(string.IsNullOrEmpty(prop.BaseName) ? prop.Name : prop.BaseName);
                                                                    insertFieldsSb.Append('=');
                                                                    insertFieldsSb.Append(" E'\\' '");
                                                                    valueType = typeof(DBNull);
                                                                }
                                                            }
                                                            else if (prop.IsAutoincrement)
                                                            {
                                                                if (insertFieldsSb.Length > 0)
                                                                {
                                                                    insertFieldsSb.Append(',');
                                                                }

                                                                insertFieldsSb.Append(prop.Name);
                                                                insertFieldsSb.Append('=');

                                                                // Takes the next sequence value on the command's
                                                                // transaction and writes it into the SQL as a
                                                                // number.
                                                                long newVal = this.NextAutoincrementVal(cmd, tableInfo, prop.Name);

                                                                insertFieldsSb.Append(newVal);

                                                                if (valueType != typeof(long))
                                                                {
                                                                    valueType = typeof(long);
                                                                }
                                                            }
                                                            else if (prop.DefaultValue != null)
                                                            {
                                                                // The default is the column's SQL expression, so it
                                                                // is written as text and evaluated by the server,
                                                                // such as a nextval call or now().
                                                                if (insertFieldsSb.Length > 0)
                                                                {
                                                                    insertFieldsSb.Append(',');
                                                                }

                                                                insertFieldsSb.Append(QuoteIdentifier(prop.BaseName ?? prop.Name));
                                                                insertFieldsSb.Append('=');
                                                                insertFieldsSb.Append(prop.DefaultValue);
                                                            }
                                                        }
                                                        else if (prop.DataType == "SDE.ST_GEOMETRY")
                                                        {
                                                            // Any column of this type stops the whole run by
                                                            // throwing, which rolls back an owned transaction.
                                                            msg = "An insert statement cannot be built because the source table contains unsupported data types.";
                                                            throw new Exception(msg);
                                                        }
                                                        else
                                                        {
                                                            // Nullable columns without a default get a new
                                                            // sequence value when the database numbers them,
                                                            // otherwise NULL.
                                                            if (prop.IsAutoincrement)
                                                            {
                                                                if (insertFieldsSb.Length > 0)
                                                                {
                                                                    insertFieldsSb.Append(',');
                                                                }

                                                                insertFieldsSb.Append(prop.Name);
                                                                insertFieldsSb.Append('=');

                                                                long newVal = this.NextAutoincrementVal(cmd, tableInfo, prop.Name);

                                                                insertFieldsSb.Append(newVal);

                                                                if (valueType != typeof(long))
                                                                {
                                                                    valueType = typeof(long);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                if (valueType != typeof(DBNull))
                                                                {
                                                                    if (insertFieldsSb.Length > 0)
                                                                    {
                                                                        insertFieldsSb.Append(',');
                                                                    }

                                                                    insertFieldsSb.Append(string.IsNullOrEmpty(prop.BaseName) ? prop.Name : prop.BaseName);
                                                                    insertFieldsSb.Append('=');
                                                                    insertFieldsSb.Append("NULL");
                                                                    valueType = typeof(DBNull);
                                                                }
                                                            }
                                                        }
                                                    }

                                                    // Runs for every feature: a missing SHAPE column, or
                                                    // one that is neither geometry nor of unknown type,
                                                    // aborts the run.
                                                    if ((shapeFieldInfo == null) || (shapeFieldInfo.FieldType != FieldType.Geometry && shapeFieldInfo.FieldType != FieldType.Unknown))
                                                    {
                                                        msg = "Can only insert features from a shape field";

                                                        throw new Exception(msg);
                                                    }

                                                    // Rows are matched on IdColumnName against the bound
                                                    // object id, so features whose id has no row change
                                                    // nothing.
                                                    cmd.CommandText = "UPDATE " + QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true) + " SET " + insertFieldsSb
                                                        + $" WHERE {QuoteIdentifier(IdColumnName)}= " + ParameterName(IdColumnName);

                                                    // The UPDATE runs only while valueType is still null
                                                    // and at least one column was added.
                                                    if (valueType == null && insertFieldsSb.Length > 0)
                                                    {
                                                        try
                                                        {
                                                            cmd.ExecuteNonQuery();
                                                            ++nCounter;
                                                        }
                                                        catch (Exception e)
                                                        {
                                                            // The message carries the failing feature's object
                                                            // id; rethrowing ends the run and rolls back an
                                                            // owned transaction.
                                                            msg = e.Message;

                                                            if (hadError == false)
                                                            {
                                                                hadError = true;
                                                                msg += " Also $shapetype feature ";
                                                            }

                                                            msg += def.GetObjectIDField() + "=" + cursor.Current.GetObjectID() + "|n";

                                                            throw new Exception(msg);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // A single commit covers every feature processed in this run.
                                    if (commitTransaction)
                                    {
                                        _dbTransaction.Commit();
                                        _dbTransaction = null;
                                    }
                                }
                                catch
                                {
                                    if (commitTransaction)
                                    {
                                        _dbTransaction.Rollback();
                                        _dbTransaction = null;
                                    }

                                    throw;
                                }
                            }

                            return;
                        });

                        // Exceptions raised inside the QueuedTask lambda reach the catch below
                        // through the await, so this line runs only after all features were
                        // written.
                        return Tuple.Create(true, string.Empty);
                    }
                    catch (Exception ex)
                    {
                        // Any failure is reported by its message instead of being thrown to the
                        // caller.
                        return Tuple.Create(false, ex.Message);
                    }
                    finally
                    {
                        if (previousConnectionState == ConnectionState.Closed)
                        {
                            if (this.Connection?.State == ConnectionState.Open)
                            {
                                try
                                {
                                    this.CloseConnection();
                                }
                                catch { }
                            }
                        }
                    }
                }
            }


            // Reached when the feature class, the field info or the connection is missing.
            return Tuple.Create(false, string.Empty);
        }

        /// <summary>
        /// The table's columns as the database's schema gives them, by name in any case.
        /// </summary>
        private Dictionary<string, CIMDBField> GetDbSchemaFields(GISquirrelTableInfo tableInfo)
        {
            // DistinctBy keeps the first of any names that differ only in case, so ToDictionary
            // does not throw on a duplicate key.
            return GetFieldInfo(tableInfo).Columns.OfType<CIMDBField>().DistinctBy(f => f.Name, StringComparer.OrdinalIgnoreCase)
                .ToDictionary(f => f.Name, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The database type that a type name of the schema stands for ("character" is Char).
        /// </summary>
        public NpgsqlDbType GetDbTypeFromName(string typeName)
        {
            // Npgsql's own mapping from a type name to NpgsqlDbType decides the result.
            return new NpgsqlParameter { DataTypeName = typeName }.NpgsqlDbType;
        }

        /// <summary>
        /// Takes the next value of the sequence that numbers the column, on the command's
        /// connection and transaction.
        /// </summary>
        private long NextAutoincrementVal(NpgsqlCommand cmd, GISquirrelTableInfo tableInfo, string columnName)
        {
            NpgsqlParameter table = CreatePositionalParameter(NpgsqlDbType.Varchar, 1, "table", QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource));
            NpgsqlParameter column = CreatePositionalParameter(NpgsqlDbType.Varchar, 2, "attname", columnName);
            // A separate command leaves cmd's text and parameters untouched while a SET list is
            // being built, and it shares cmd's connection and transaction. PostgreSQL does not
            // give a nextval value back on rollback, so a failed run still uses up numbers.
            using (var sequenceCmd = new NpgsqlCommand($"SELECT nextval(pg_get_serial_sequence({table.ParameterName}, {column.ParameterName}))", cmd.Connection, cmd.Transaction))
            {
                sequenceCmd.Parameters.AddRange(new NpgsqlParameter[] { table, column });
                // When the column owns no sequence the query yields NULL and the conversion
                // throws, which ends the run.
                return Convert.ToInt64(sequenceCmd.ExecuteScalar());
            }
        }

        /// <summary>
        /// Exposes the shared WKB reader to code in the same assembly.
        /// </summary>
        internal NetTopologySuite.IO.WKBReader WkbReader => _wkbReader;

        /// <summary>
        /// Inserts one feature with values built by AddParametersToFeatureCommand and returns true;
        /// a missing connection or tableInfo gives false, and failures are rethrown. With
        /// ignoreErrors and an open transaction the insert is wrapped in a savepoint: PostgreSQL
        /// aborts the whole transaction on an error unless it is rolled back to a savepoint, so a
        /// failed insert leaves the enclosing transaction usable.
        /// </summary>
        public override async Task<bool> InsertFeature(GISquirrelTableInfo tableInfo, string tableName, Feature feature, bool insertPK,
            object pkVal, string esriLengthField, string esriAreaField, bool insertLastEdeditedBy, bool insertLastEditedDate, bool ignoreErrors = false)
        {
            if (Connection != null && tableInfo != null)
            {
                // Shares the semaphore with AutoIncrementPk so only one of them works on the
                // connection at a time.
                await _semaphore.WaitAsync();

                var previousConnectionState = Connection.State;
                string savePoint = "InsertFeature";

                try
                {
                    this.OpenConnectionInternal();

                    // A null or empty table name falls back to the quoted, schema-qualified table
                    // of tableInfo.
                    if (string.IsNullOrEmpty(tableName))
                    {
                        tableName = this.QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true);
                    }

                    // commitTransaction is not read here; this method never commits or rolls back
                    // the whole transaction itself.
                    using (var cmd = CreateCommand(out var commitTransaction))
                    {
                        var parameters = (DbParametersPgsql)await AddParametersToFeatureCommand(cmd, tableInfo, feature, insertPK, pkVal,
                            esriLengthField, esriAreaField, insertLastEdeditedBy, insertLastEditedDate);

                        // The savepoint is set only when a transaction exists.
                        if (ignoreErrors)
                            _dbTransaction?.Save(savePoint);

                        // Column and value lists come from the same parameter set, so they line up
                        // position by position.
                        cmd.CommandText =
                            $"INSERT INTO {tableName} ({parameters.Fields()}) VALUES ({parameters.InsertFields()})";

                        await cmd.ExecuteNonQueryAsync();

                        // The savepoint is released once the insert has succeeded.
                        if (ignoreErrors)
                            _dbTransaction?.Release(savePoint);
                    }

                    return true;
                }
                catch (Exception)
                {
                    // Rolling back to the savepoint undoes only this insert, and releasing it
                    // removes it; the exception is still rethrown to the caller.
                    if (ignoreErrors && _dbTransaction != null)
                    {
                        _dbTransaction.Rollback(savePoint);
                        _dbTransaction.Release(savePoint);
                    }
                    throw;
                }
                finally
                {
                    if (previousConnectionState == ConnectionState.Closed)
                    {
                        if (this.Connection?.State == ConnectionState.Open)
                        {
                            try
                            {
                                this.CloseConnection();
                            }
                            catch { }
                        }
                    }

                    // Released last, after the connection has been restored.
                    _semaphore.Release();
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true when exactly one row was updated or the fallback insert succeeded. When no
        /// table name is passed it first counts rows with the id and inserts the feature if none
        /// exists; with a table name given, existence is not checked and an UPDATE always runs.
        /// </summary>
        public override async Task<bool> UpdateFeature(GISquirrelTableInfo tableInfo, string tableName, long id, Feature feature,
            string esriLengthField, string esriAreaField, bool insertLastEdeditedBy, bool insertLastEditedDate)
        {
            // Stays -1 when nothing was written, which gives false.
            int numAffected = -1;

            try
            {
                if (Connection != null)
                {
                    var previousConnectionState = Connection.State;
                    var commitTransaction = false;

                    try
                    {
                        this.OpenConnectionInternal();

                        // Replaced in the update branch; the insert branch does not use it.
                        DbParametersPgsql parameters = new DbParametersPgsql(this, tableInfo, _wkbReader);


                        using (var cmd = CreateCommand(out commitTransaction, true))
                        {
                            // create where clause
                            var pId = CreateParameter(tableInfo.IdColumn, NpgsqlDbType.Bigint, id);
                            cmd.Parameters.Add(pId);

                            // The WHERE clause refers to the parameter by pId's name, so any id
                            // parameter added later must carry the same name.
                            var whereClause = "WHERE " + QuoteIdentifier(tableInfo.IdColumn) + " = " + pId.ParameterName;

                            // Starts at 1 so a caller-supplied table name skips the count and goes
                            // straight to UPDATE.
                            var n = 1;

                            if (string.IsNullOrEmpty(tableName))
                            {
                                tableName = this.QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true);
                                // Counts the rows that already have this id in the default table.
                                cmd.CommandText = "SELECT COUNT(*) AS N FROM " + tableName + " " + whereClause;
                                cmd.Parameters.AddWithValue(ParameterName(tableInfo.IdColumn), id);
                                n = Convert.ToInt32(await cmd.ExecuteScalarAsync());
                                // Clearing removes pId as well, which is why the update branch
                                // adds a new id parameter.
                                cmd.Parameters.Clear();
                            }

                            if (n == 0)
                            {
                                // Inserts into the default table without a given primary key;
                                // InsertFeature waits on the semaphore itself.
                                if (await InsertFeature(tableInfo, null, feature, false, null, esriLengthField, esriAreaField, insertLastEdeditedBy, insertLastEditedDate) == false)
                                {
                                    // invalid entry
                                }
                                else
                                {
                                    numAffected = 1;
                                }

                                // Commits only an owned transaction.
                                if (commitTransaction)
                                {
                                    _dbTransaction.Commit();
                                    _dbTransaction = null;
                                }
                            }
                            else
                            {
                                // Fills the command with the feature's values for the SET list.
                                parameters = (DbParametersPgsql)await AddParametersToFeatureCommand(cmd, tableInfo, feature, false, null, esriLengthField, esriAreaField, insertLastEdeditedBy, insertLastEditedDate);

                                cmd.CommandText = $"UPDATE {tableName} SET {parameters.UpdateFields()} {whereClause}";
                                // Restores the id parameter under the name the WHERE clause uses.
                                cmd.Parameters.Add(CreateParameter(tableInfo.IdColumn, NpgsqlDbType.Bigint, id));

                                // The row count decides the result: 0 when the row has gone and
                                // more than 1 when the id is not unique both give false.
                                numAffected = await cmd.ExecuteNonQueryAsync();

                                if (commitTransaction)
                                {
                                    _dbTransaction.Commit();
                                    _dbTransaction = null;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // With an owned transaction the failure is rolled back and swallowed, so
                        // the method returns false; otherwise only the message is rethrown, in a
                        // new plain Exception.
                        if (commitTransaction && _dbTransaction != null)
                        {
                            try
                            {
                                _dbTransaction.Rollback();
                            }
                            catch { }

                            _dbTransaction = null;
                        }
                        else
                        {
                            throw new Exception(ex.Message);
                        }
                    }
                    finally
                    {
                        if (previousConnectionState == ConnectionState.Closed)
                        {
                            if (this.Connection?.State == ConnectionState.Open)
                            {
                                try
                                {
                                    // Closes the connection directly rather than through
                                    // CloseConnection.
                                    this.Connection.Close();
                                }
                                catch { }
                            }
                        }
                    }
                }
            }
            catch
            {
                // Exceptions from the block above are passed on unchanged.
                throw;
            }

            return (numAffected == 1);
        }

        /// <summary>
        /// Deletes the row with the given id and returns true only when exactly one row was
        /// removed; failures are rethrown.
        /// </summary>
        public override bool DeleteFeature(GISquirrelTableInfo tableInfo, long id)
        {
            int numAffected = -1;

            if (Connection != null)
            {
                var previousConnectionState = Connection.State;

                try
                {
                    this.OpenConnectionInternal();

                    // The parameter is named after IdColumnName while the WHERE clause compares
                    // tableInfo.IdColumn; the two are tied only through pOID.ParameterName.
                    var pOID = CreateParameter(IdColumnName, NpgsqlDbType.Bigint, id);

                    // commitTransaction is not read, so this method does not commit or roll back
                    // the delete itself.
                    using (var cmd = CreateCommand(out var commitTransaction, false, $"DELETE FROM {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true)} " +
                                                                      $"WHERE {QuoteIdentifier(tableInfo.IdColumn)} = {pOID.ParameterName}"))
                    {
                        cmd.Parameters.Add(pOID);
                        numAffected = cmd.ExecuteNonQuery();
                    }
                }
                catch
                {
                    throw;
                }
                finally
                {
                    if (previousConnectionState == ConnectionState.Closed)
                    {
                        if (this.Connection?.State == ConnectionState.Open)
                        {
                            try
                            {
                                this.Connection.Close();
                            }
                            catch { }
                        }
                    }
                }
            }

            // Zero rows (no such id) or several rows both give false.
            return (numAffected == 1);
        }
    }

    /// <summary>
    /// A column of a PostgreSQL table as the database's schema describes it: beside the column
    /// info, whether it takes nulls, its default, whether the database numbers it, and the field
    /// type that it holds (Unknown where no field type fits).
    /// </summary>
    public class CIMDBField : GISquirrelColumnInfo
    {
        public CIMDBField(System.Data.Common.DbColumn column)
        {
            BaseName = column.BaseColumnName;
            // Only an explicit false makes the column non-nullable; an unknown (null) answer
            // counts as nullable.
            IsNullable = column.AllowDBNull != false;
            // Only Npgsql's column type carries a default, so other DbColumn types leave
            // DefaultValue null and HasDefault false.
            DefaultValue = (column as Npgsql.Schema.NpgsqlDbColumn)?.DefaultValue;
            // Only an explicit true marks the column as numbered by the database.
            IsAutoincrement = column.IsAutoIncrement == true;
            // Any CLR type derived from the NetTopologySuite geometry type maps to Geometry; other
            // types go through ClrTypeToEsriFieldType, and a null DataType gives Unknown.
            FieldType = typeof(NetTopologySuite.Geometries.Geometry).IsAssignableFrom(column.DataType) ? FieldType.Geometry : column.DataType?.ClrTypeToEsriFieldType() ?? FieldType.Unknown;
        }

        /// <summary>
        /// The name is the ColumnName of the base column info.
        /// </summary>
        public string Name => ColumnName;

        /// <summary>
        /// The database's name of the column's type.
        /// </summary>
        public string DataType => DataTypeName;

        /// <summary>
        /// The column name the provider reports for the underlying table; BulkImport writes it in
        /// SET lists in place of Name when it is set.
        /// </summary>
        public string BaseName { get; }

        public bool IsNullable { get; }

        /// <summary>
        /// The column's default expression, null where it has none.
        /// </summary>
        public string DefaultValue { get; }

        /// <summary>
        /// Derived from DefaultValue, so a column with no default expression has none.
        /// </summary>
        public bool HasDefault => DefaultValue != null;

        public bool IsAutoincrement { get; }

        /// <summary>
        /// BulkImport checks this on the SHAPE column and accepts only Geometry or Unknown.
        /// </summary>
        public FieldType FieldType { get; }
    }
}
