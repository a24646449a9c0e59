/*
 * Works out bounding envelopes for SQL Server spatial tables, strips comments from SQL text with
 * the SQL parser's scanner, and lists the base tables behind a view. Envelopes come either from
 * spatial index tessellation metadata or from a geometry aggregate over the table. When such a
 * method opens the command's connection itself, it closes it again in finally, and it attaches the
 * class's current transaction to a command that has none. Envelopes read with an SRID are
 * projected into the caller's spatial reference before they replace or join the running box. The
 * index and view lookups swallow exceptions and return null, false or an empty list instead.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Microsoft.Data.SqlClient;
using Microsoft.SqlServer.Management.SqlParser.Parser;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading.Tasks;

namespace Seldanix.GISquirrel.Pro.Db
{
    public partial class DbMssql : DatabaseClass<
        SqlConnection,
        SqlConnectionStringBuilder,
        SqlTransaction,
        SqlCommand,
        SqlParameter,
        SqlDataReader,
        SqlDataAdapter,
        DbColumn,
        SqlDbType>
    {
        /// <summary>
        /// These token codes come from the parser's Tokens enum.
        /// RemoveComments strips only tokens with these two codes.
        /// </summary>
        private const Tokens CommentToken = Tokens.LEX_MULTILINE_COMMENT;
        private const Tokens SimpleCommentToken = Tokens.LEX_END_OF_LINE_COMMENT;

        #region Override Parent

        /// <summary>
        /// Replaces bbox with the extent recorded by the table's spatial index, projected into
        /// bbox's spatial reference. It also stores the index name on sti. bbox is returned
        /// unchanged when the query finds no index row. Null comes back for missing input, for a
        /// connection that cannot be opened, or for any exception.
        /// </summary>
        async private Task<Envelope> GetBoundingBoxOfIndex(Envelope bbox, GISquirrelTableInfo sti, SqlCommand cmd)
        {
            // A spatial reference on bbox is needed for projection, and a database link is needed
            // either through the given command or through the class Connection.
            if ((bbox == null) || (sti == null) || ((cmd == null) && (Connection == null)))
                return null;
            // A command made here belongs to this method and is disposed in finally; a caller's
            // command is reused after its old parameters are cleared.
            bool disposeCmd = false;
            if (cmd == null)
            {
                cmd = CreateCommand(out _, false);
                disposeCmd = true;
            }
            else
                cmd.Parameters.Clear();

            // Recorded before any Open so that finally only closes a connection this call opened.
            ConnectionState? previousConnectionState = cmd.Connection.State;
            try
            {
                // A bitwise test, so any state that carries the Open flag counts as already open.
                if ((previousConnectionState.Value & ConnectionState.Open) != ConnectionState.Open)
                    cmd.Connection.Open();

                if (cmd.Connection.State == ConnectionState.Open)
                {
                    // The shared transaction is attached only when it belongs to the command's own
                    // connection, since ADO.NET rejects a command whose transaction is on another
                    // connection.
                    if ((_dbTransaction != null) && (cmd.Transaction == null) && (_dbTransaction.Connection == cmd.Connection))
                        cmd.Transaction = _dbTransaction;

                    // Both parameters are built up front; the schema one is added only in the
                    // branch that filters by schema.
                    var paramSchema = new SqlParameter(ParameterName("tableSchema"), sti.DataSourceSchema);
                    var paramTr = new SqlParameter(ParameterName("tableName"), sti.DataSource);

                    // With no schema, the filter is by table name alone, so same-named tables in
                    // every schema of the catalog feed the same MIN/MAX.
                    if (string.IsNullOrEmpty(sti.DataSourceSchema))
                    {
                        cmd.Parameters.Add(paramTr);
                        // {0} is the catalog plus one dot for the sys views; {2} is the catalog
                        // plus ".." so the table resolves in the default schema. The IF guard
                        // returns the index row only when a tessellation exists, and otherwise a
                        // row of NULLs. The CTE merges all spatial indexes of the table: boxes
                        // (0,0,10,10) and (-5,2,8,20) give (-5,0,10,20), and the lowest index_id
                        // supplies the name. The SRID is read from a TOP 1 row with no ORDER BY.
                        cmd.CommandText = string.Format(
                            "IF (SELECT count(*) AS N " +
                            "FROM {0}[sys].[tables] t " +
                            "INNER JOIN {0}[sys].[spatial_index_tessellations] sit " +
                            "ON t.[object_id] = sit.[object_id] " +
                            "INNER JOIN {0}[sys].[objects] o " +
                            "ON t.[object_id] = o.[object_id] " +
                            "WHERE o.[name] = @tableName) > 0 " + //parameter @tableName must be provided
                            "WITH cte AS (SELECT MIN(sit.index_id) AS index_id,MIN([bounding_box_xmin]) AS bounding_box_xmin,MIN([bounding_box_ymin]) AS bounding_box_ymin," +
                            "MAX([bounding_box_xmax]) AS bounding_box_xmax,MAX([bounding_box_ymax]) AS bounding_box_ymax " +
                            "FROM {0}[sys].[tables] t " +
                            "INNER JOIN {0}[sys].[spatial_index_tessellations] sit " +
                            "ON t.[object_id] = sit.[object_id] " +
                            "WHERE t.name = @tableName) " +
                            "SELECT ix.[name] AS index_name,cte.bounding_box_xmin,cte.bounding_box_ymin,cte.bounding_box_xmax,cte.bounding_box_ymax,(SELECT TOP 1 {1}.STSrid FROM {2}{3}) AS srid " +
                            "FROM cte INNER JOIN {0}[sys].[indexes] ix ON cte.[index_id] = ix.[index_id] " +
                            "INNER JOIN {0}[sys].[objects] o on ix.[object_id] = o.[object_id] AND o.[name] = {4} " +
                            "ELSE SELECT NULL AS bounding_box_xmin, NULL AS bounding_box_ymin, NULL AS bounding_box_xmax, NULL AS bounding_box_ymax, NULL AS srid",
                            string.IsNullOrEmpty(sti.DataSourceCatalog) ? string.Empty : QuoteIdentifier(sti.DataSourceCatalog) + ".",
                            QuoteIdentifier(sti.GeometryColumn),
                            string.IsNullOrEmpty(sti.DataSourceCatalog) ? string.Empty : QuoteIdentifier(sti.DataSourceCatalog) + "..",
                            QualifyTableName(sti.DataSourceSchema, sti.DataSource, true),
                            paramTr.ParameterName);
                    }
                    else
                    {
                        cmd.Parameters.Add(paramSchema);
                        cmd.Parameters.Add(paramTr);
                        // Same query as above, but sys.schemas is joined in both the CTE and the
                        // final join, so only the named schema's table counts. The table reference
                        // is the catalog prefix followed by the schema-qualified name.
                        cmd.CommandText = string.Format(
                              "IF (SELECT count(*) AS N " +
                              "FROM {0}[sys].[tables] t " +
                              "INNER JOIN {0}[sys].[spatial_index_tessellations] sit " +
                              "ON t.[object_id] = sit.[object_id] " +
                              "INNER JOIN {0}[sys].[objects] o " +
                              "ON t.[object_id] = o.[object_id] " +
                              "WHERE o.[name] = @tableName) > 0 " + //parameter @tableName must be provided
                              "WITH cte AS (SELECT MIN(sit.index_id) AS index_id,MIN([bounding_box_xmin]) AS bounding_box_xmin,MIN([bounding_box_ymin]) AS bounding_box_ymin," +
                              "MAX([bounding_box_xmax]) AS bounding_box_xmax,MAX([bounding_box_ymax]) AS bounding_box_ymax " +
                              "FROM {0}[sys].[tables] t " +
                              "INNER JOIN {0}[sys].[schemas] s " +
                              "ON t.[schema_id] = s.[schema_id] " +
                              "INNER JOIN {0}[sys].[spatial_index_tessellations] sit " +
                              "ON t.[object_id] = sit.[object_id] " +
                              "WHERE s.[name] = @tableSchema " + //parameter @tableSchema must be provided, it covers NULL schemas as well
                              "AND t.name = @tableName) " +
                              "SELECT ix.[name] AS index_name,cte.bounding_box_xmin,cte.bounding_box_ymin,cte.bounding_box_xmax,cte.bounding_box_ymax,(SELECT TOP 1 {1}.STSrid FROM {0}{2}) AS srid " +
                              "FROM cte " +
                              "INNER JOIN {0}[sys].[indexes] ix " +
                              "ON cte.[index_id] = ix.[index_id] " +
                              "INNER JOIN {0}[sys].[objects] o on ix.[object_id] = o.[object_id] " +
                              "AND o.[name] = {3} " +
                              "INNER JOIN {0}[sys].[schemas] s " +
                              "ON o.[schema_id] = s.[schema_id] " +
                              "AND s.[name] = {4} " +
                              "ELSE SELECT NULL AS bounding_box_xmin,NULL AS bounding_box_ymin,NULL AS bounding_box_xmax,NULL AS bounding_box_ymax,NULL AS srid",
                              string.IsNullOrEmpty(sti.DataSourceCatalog) ? string.Empty : QuoteIdentifier(sti.DataSourceCatalog) + ".",
                              QuoteIdentifier(sti.GeometryColumn),
                              QualifyTableName(sti.DataSourceSchema, sti.DataSource, true),
                              paramTr.ParameterName,
                              paramSchema.ParameterName);
                    }

                    {
                        Envelope resultEnvelope;
                        using (IDataReader reader = cmd.ExecuteReader())
                        {
                            // Column 0 is the index name in the found case; a NULL there means the
                            // guard's fallback row, and bbox is kept as passed.
                            if (reader.Read() && !reader.IsDBNull(0))
                            {
                                // Side effect on the caller's table info, made before any geometry
                                // is built.
                                sti.SpatialIndexName = reader.GetString(0);
                                resultEnvelope = null;

                                // The spatial reference and envelope are built inside
                                // QueuedTask.Run while the reader is still open. The lambda
                                // assigns resultEnvelope, which is why it is pre-set to null and
                                // read afterwards.
                                await QueuedTask.Run(() =>
                                {
                                    // Columns 1 to 4 are xmin, ymin, xmax, ymax and column 5 is
                                    // the SRID. A NULL SRID becomes an unknown coordinate system.
                                    var sr = reader.IsDBNull(5) ? 
                                        CIMGeomertyHelper.ToCoreSpatialReference(new UnknownCoordinateSystem()) :
                                        SpatialReferenceBuilder.CreateSpatialReference(reader.GetInt32(5));
                                    resultEnvelope = EnvelopeBuilderEx.CreateEnvelope(
                                        reader.GetDouble(1),
                                        reader.GetDouble(2),
                                        reader.GetDouble(3),
                                        reader.GetDouble(4),
                                        sr);
                                });

                                // Projecting, for example, a 4326 index extent into a 3857 bbox
                                // gives a geometry whose Extent is taken to get back an envelope.
                                if (!resultEnvelope!.SpatialReference.IsEqual(bbox.SpatialReference, false))
                                    resultEnvelope = GeometryEngine.Instance.Project(resultEnvelope, bbox.SpatialReference).Extent;

                                // The index extent replaces bbox outright; it is not unioned with
                                // it.
                                bbox = resultEnvelope;
                            }
                            if (!reader.IsClosed)
                                reader.Close();
                        }
                    }

                    return bbox;
                }
            }
            catch { }
            finally
            {
                // Disposes only a command this method created; a caller's command stays alive.
                if (disposeCmd && (cmd != null))
                    cmd.Dispose();
                // Closes the class Connection, not cmd.Connection, and only when the state
                // recorded before Open was not exactly Open. Close errors are ignored.
                if (previousConnectionState != ConnectionState.Open)
                {
                    if (Connection?.State == ConnectionState.Open)
                    {
                        try
                        {
                            Connection.Close();
                        }
                        catch { }
                    }
                }
            }

            // Reached after a swallowed exception or when the connection still was not open after
            // Open.
            return null;
        }

        /// <summary>
        /// Folds the spatial index extent of each listed table into bbox, creating a spatial index
        /// where none exists. Returns true when bbox is non-empty at the end, which also holds for
        /// a non-empty bbox passed in that nothing was added to. The row count runs on a separate
        /// command, while cmd carries the extent queries and index creation.
        /// </summary>
        private bool EnvelopeFromSpatialIndexes(ref Envelope bbox, List<GISquirrelTableInfo> spatialTables, SqlCommand cmd)
        {
            // Needs a non-empty table list, a command and the class _dbConnection.
            if ((spatialTables == null) || (!spatialTables.Any()) || (cmd == null) || (_dbConnection == null))
                return false;
            bool disposeCmd = false;
            if (cmd == null)
            {
                cmd = CreateCommand(out _, false);
                disposeCmd = true;
            }

            // Captured so finally closes _dbConnection only if this call opened the connection.
            ConnectionState? previousConnectionState = cmd.Connection.State;
            try
            {
                if ((previousConnectionState.Value & ConnectionState.Open) != ConnectionState.Open)
                    cmd.Connection.Open();

                if (cmd.Connection.State == ConnectionState.Open)
                {
                    // Unlike GetBoundingBoxOfIndex, there is no check that the transaction's
                    // connection matches the command's.
                    if ((_dbTransaction != null) && (cmd.Transaction == null))
                        cmd.Transaction = _dbTransaction;

                    // Both parameters are created once, typed as strings, and reused for every
                    // table by changing only Value.
                    var sqlTc1 = new SqlParameter(ParameterName("tableSchema"), System.Data.DbType.String);
                    var sqlTc2 = new SqlParameter(ParameterName("tableName"), System.Data.DbType.String);
                    // Counts tessellation rows for one schema and table. {0} is the quoted
                    // catalog, filled in per table, followed by a dot.
                    string indexQuery = "SELECT count(*) AS N " +
                                        "FROM {0}.[sys].[tables] t " +
                                        "INNER JOIN {0}.[sys].[spatial_index_tessellations] sit " +
                                        "ON t.[object_id] = sit.[object_id] " +
                                        "INNER JOIN {0}.[sys].[objects] o " +
                                        "ON t.[object_id] = o.[object_id] " +
                                        "INNER JOIN {0}.[sys].[schemas] s " +
                                        "ON t.[schema_id] = s.[schema_id] " +
                                        $"WHERE s.[name] = {sqlTc1.ParameterName} " +
                                        $"AND o.[name] = {sqlTc2.ParameterName}";
                    // {1} and {2} are the schema and table parameter names, {3} the geometry
                    // column and {4} the qualified table. There is no IF guard, because this runs
                    // only after the count is non-zero. Columns 0 to 3 are the bounds and column 4
                    // the SRID.
                    string attributesQuery = "WITH cte AS (SELECT MIN([bounding_box_xmin]) AS bounding_box_xmin,MIN([bounding_box_ymin]) AS bounding_box_ymin," +
                                             "MAX([bounding_box_xmax]) AS bounding_box_xmax,MAX([bounding_box_ymax]) AS bounding_box_ymax " +
                                             "FROM {0}.[sys].[tables] t " +
                                             "INNER JOIN {0}.[sys].[spatial_index_tessellations] sit " +
                                             "ON t.[object_id] = sit.[object_id] " +
                                             "INNER JOIN {0}.[sys].[schemas] s " +
                                             "ON t.[schema_id] = s.[schema_id] " +
                                             "WHERE s.[name] = {1} " +
                                             "AND t.name = {2}) " +
                                             "SELECT cte.*, (SELECT TOP 1 {3}.STSrid FROM {0}.{4}) AS srid " +
                                             "FROM cte";

                    using SqlCommand indexCmd = CreateCommand(out bool _, false);
                    // These parameters stay bound to indexCmd for the whole loop; a SqlParameter
                    // may belong to only one collection, which is why cmd gets fresh ones.
                    indexCmd.Parameters.Add(sqlTc1);
                    indexCmd.Parameters.Add(sqlTc2);

                    foreach (GISquirrelTableInfo sti in spatialTables)
                    {
                        // Rebuilt per table because each table may sit in a different catalog.
                        indexCmd.CommandText = string.Format(indexQuery, QuoteIdentifier(sti.DataSourceCatalog));
                        sqlTc1.Value = sti.DataSourceSchema;
                        sqlTc2.Value = sti.DataSource;
                        // Stays null unless index creation or the extent query fills it.
                        var indexEnv = default(Envelope);

                        // A zero count means no spatial index. CreateSpatialIndex then builds one
                        // through cmd, with the final true argument, and returns the new extent
                        // through the ref argument.
                        if (Convert.ToInt64(indexCmd.ExecuteScalar()) == 0)
                        {
                            if (CreateSpatialIndex(cmd, sti.DataSourceCatalog, sti.DataSourceSchema, sti.DataSource, sti.GeometryColumn, ref indexEnv, true))
                            {
                                // The extent is projected only when bbox already has a spatial
                                // reference; otherwise the first extent's reference becomes
                                // bbox's.
                                if ((bbox?.SpatialReference != null) && !indexEnv.SpatialReference.IsEqual(bbox.SpatialReference, false))
                                    indexEnv = GeometryEngine.Instance.Project(indexEnv, bbox.SpatialReference).Extent;

                                // A null or empty bbox takes the extent as is; otherwise the union
                                // grows it, so (0,0,10,10) and (5,5,20,8) give (0,0,20,10).
                                if ((bbox?.IsEmpty ?? true))
                                    bbox = indexEnv;
                                else
                                    bbox = bbox.Union(indexEnv);
                            }
                        }
                        else
                        {
                            // Parameters are cleared each pass so the previous table's values are
                            // not left on cmd; a null schema or table is sent as an empty string.
                            cmd.Parameters.Clear();
                            var sqlTc3 = new SqlParameter(ParameterName("indexSchema"), (object)sti.DataSourceSchema ?? string.Empty);
                            var sqlTc4 = new SqlParameter(ParameterName("indexTable"), (object)sti.DataSource ?? string.Empty);
                            cmd.Parameters.Add(sqlTc3);
                            cmd.Parameters.Add(sqlTc4);
                            cmd.CommandText = string.Format(
                                attributesQuery,
                                QuoteIdentifier(sti.DataSourceCatalog),
                                sqlTc3.ParameterName,
                                sqlTc4.ParameterName,
                                QuoteIdentifier(sti.GeometryColumn),
                                QualifyTableName(sti.DataSourceSchema, sti.DataSource, true));

                            using SqlDataReader reader = cmd.ExecuteReader();
                            // The extent is used only when all four bounds are non-NULL; the SRID
                            // in column 4 may be NULL and then becomes an unknown coordinate
                            // system.
                            if (reader.Read() && !reader.IsDBNull(0) && !reader.IsDBNull(1) && !reader.IsDBNull(2) && !reader.IsDBNull(3))
                            {
                                indexEnv = EnvelopeBuilderEx.CreateEnvelope(
                                        reader.GetDouble(0),
                                        reader.GetDouble(1),
                                        reader.GetDouble(2),
                                        reader.GetDouble(3),
                                        reader.IsDBNull(4) ?
                                            CIMGeomertyHelper.ToCoreSpatialReference(new UnknownCoordinateSystem()) :
                                            SpatialReferenceBuilder.CreateSpatialReference(reader.GetInt32(4)));

                                // Same projection and merge rules as for a newly created index.
                                if ((bbox?.SpatialReference != null) && !indexEnv.SpatialReference.IsEqual(bbox.SpatialReference, false))
                                    indexEnv = GeometryEngine.Instance.Project(indexEnv, bbox.SpatialReference).Extent;

                                if ((bbox?.IsEmpty ?? true))
                                    bbox = indexEnv;
                                else
                                    bbox = bbox.Union(indexEnv);
                            }
                            // Closed before the next table's ExecuteScalar on the same connection;
                            // the using declaration disposes it at the end of this block as well.
                            if (!reader.IsClosed)
                                reader.Close();
                        }
                    }

                    // True when anything is in bbox after the loop, whether added here or passed
                    // in.
                    return ((bbox?.IsEmpty ?? true) == false);
                }
            }
            catch { }
            finally
            {
                if (disposeCmd && (cmd != null))
                    cmd.Dispose();
                // Closes _dbConnection only if it was not open on entry and is open now; Close
                // errors are ignored.
                if ((previousConnectionState != ConnectionState.Open) && (_dbConnection != null) && (_dbConnection.State == ConnectionState.Open))
                {
                    try
                    {
                        _dbConnection.Close();
                    }
                    catch { }
                }
            }

            // Reached after a swallowed exception or an unopened connection.
            return false;
        }

        /// <summary>
        /// Reads a single aggregate row over the non-NULL geometries of one table and builds a 2D
        /// or 3D envelope, with the SRID taken from tableInfo.Srid rather than from the data. The
        /// connection must already be open; this method never opens or closes it. Exceptions from
        /// the query are not caught here.
        /// </summary>
        private bool EnvelopeFromAggregate(ref Envelope boundingBoxEnvelope, GISquirrelTableInfo tableInfo, SqlCommand cmd)
        {
            if (tableInfo != null && (cmd != null) && cmd.Connection != null && cmd.Connection.State == ConnectionState.Open)
            {
                if ((_dbTransaction != null) && (cmd.Transaction == null))
                    cmd.Transaction = _dbTransaction;

                // Leftover parameters from earlier use of the shared command are removed, since
                // this query takes none.
                cmd.Parameters.Clear();
                // In the querry, "Z" values are selected for spatial data in 3-dimensional space.
                // If there is no spatial data with Z values in the table, these corresponding null values need to be returned separately.
                cmd.CommandText = string.Format(
                    "WITH cte AS (SELECT geometry::EnvelopeAggregate({0}) AS envelope," +
                    "MIN({0}.STPointN(1).Z) AS z_min," +
                    "MAX({0}.STPointN(1).Z) AS z_max ," +
                    "MAX(CAST({0}.HasZ AS smallint)) AS hasZ," +
                    "MAX(CAST({0}.HasM AS smallint)) AS hasM " +
                    "FROM {1} WHERE {0} IS NOT NULL) " +
                    "SELECT envelope.STPointN(1).STX AS x_min," +
                    "envelope.STPointN(1).STY AS y_min," +
                    "envelope.STPointN(3).STX AS x_max," +
                    "envelope.STPointN(3).STY AS x_max," +
                    "z_min," +
                    "z_max," +
                    "hasZ," +
                    "hasM " +
                    "FROM cte",
                    QuoteIdentifier(tableInfo.GeometryColumn),
                    QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true));
                // Columns 0 to 3 are read by ordinal from envelope points 1 and 3 as opposite
                // corners. The Z range comes from each shape's first point only, and columns 6 and
                // 7 hold the HasZ and HasM flags as 0 or 1.
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.Read() && !reader.IsDBNull(0) && !reader.IsDBNull(1) && !reader.IsDBNull(2) && !reader.IsDBNull(3))
                    {
                        // A NULL in either Z column means no geometry supplied a Z, so a 2D
                        // envelope is built with HasZ false.
                        if (reader.IsDBNull(4) || reader.IsDBNull(5))
                        {
                            // Points (0,0) and (10,5) give an envelope in the table's SRID, with
                            // HasM set when column 7 equals 1.
                            boundingBoxEnvelope = new EnvelopeBuilderEx(
                                    new Coordinate2D(reader.GetDouble(0), reader.GetDouble(1)),
                                    new Coordinate2D(reader.GetDouble(2), reader.GetDouble(3)),
                                    SpatialReferenceBuilder.CreateSpatialReference(tableInfo.Srid))
                            {
                                HasZ = false,
                                HasM = reader.SafeGetShort(7) == 1
                            }.ToGeometry();
                        }
                        else
                        {
                            // 3D case: z_min and z_max from columns 4 and 5 become the Z of the
                            // lower and upper corners.
                            boundingBoxEnvelope = new EnvelopeBuilderEx(
                                    new Coordinate3D(reader.GetDouble(0), reader.GetDouble(1), reader.GetDouble(4)),
                                    new Coordinate3D(reader.GetDouble(2), reader.GetDouble(3), reader.GetDouble(5)),
                                    SpatialReferenceBuilder.CreateSpatialReference(tableInfo.Srid))
                            {
                                HasZ = true,
                                HasM = reader.SafeGetShort(7) == 1
                            }.ToGeometry();
                        }

                        reader.Close();
                    }
                }

                // True whenever the query ran, even if it returned NULL bounds and
                // boundingBoxEnvelope was left as passed.
                return true;
            }
            else
            {
                // On invalid input, a null envelope becomes an empty one so callers always get an
                // object back with false.
                if (boundingBoxEnvelope == null)
                    boundingBoxEnvelope = EnvelopeBuilderEx.CreateEnvelope();
                return false;
            }
        }

        /// <summary>
        /// Tokenises sql and cuts out every multi-line and end-of-line comment token; null or empty
        /// input is returned unchanged.
        /// </summary>
        private string RemoveComments(string sql)
        {
            if (!string.IsNullOrEmpty(sql))
            {
                var comments = ParseSql(sql)
                    .Where((tk) => tk.Token == CommentToken || tk.Token == SimpleCommentToken)
                    .Select((tk) => new { Start = tk.Start, Length = tk.End - tk.Start + 1 })
                    .ToList();

                // Removes from the last comment backwards so that the Start offsets of earlier
                // comments still point at the right characters.
                for (int ix = comments.Count() - 1; ix > -1; ix--)
                    sql = sql.Remove(comments[ix].Start, comments[ix].Length);
            }

            return sql;
        }

        /// <summary>
        /// Runs the SQL parser's Scanner over sql and collects every token up to EOF with its
        /// inclusive start and end offsets, its text and its token code.
        /// </summary>
        private List<TokenInfo> ParseSql(string sql)
        {
            var scanner = new Scanner(new ParseOptions());
            // Passed by ref to every GetNext call, so the scanner's lexer state carries from one
            // token to the next.
            int state = 0;
            int start;
            int end;
            int token;
            bool isPairMatch;
            bool isExecAutoParamHelp;
            var parsedTokens = new List<TokenInfo>();

            // Scanning starts at offset 0 of the whole string.
            scanner.SetSource(sql, 0);

            while ((token = scanner.GetNext(ref state, out start, out end, out isPairMatch, out isExecAutoParamHelp)) != (int)Tokens.EOF)
            {
                // Sql is the token's own text, cut with the same inclusive-end length that
                // RemoveComments uses.
                var tks = new TokenInfo
                {
                    Start = start,
                    End = end,
                    IsPairMatch = isPairMatch,
                    IsExecAutoParamHelp = isExecAutoParamHelp,
                    Sql = sql.Substring(start, (end - start) + 1),
                    Token = (Tokens)token
                };

                parsedTokens.Add(tks);
            }

            return parsedTokens;
        }
        /// <summary>
        /// Runs sp_refreshview on schema.view only when the view is not schema-bound and the
        /// current login has ALTER on it. It does nothing if _dbConnection is not open, since it
        /// never opens a connection.
        /// </summary>
        protected void RefreshView(string viewSchema, string viewName)
        {
            if (_dbConnection == null || ((_dbConnection.State & ConnectionState.Open) != ConnectionState.Open))
                return;

            try
            {
                var sqlTc1 = new SqlParameter(ParameterName("viewSchema"), viewSchema);
                // OBJECT_ID, HAS_PERMS_BY_NAME and sp_refreshview all receive the unquoted schema
                // and view names joined by a dot.
                var sqlTc2 = new SqlParameter(ParameterName("entityName"), $"{UnquoteIdentifier(viewSchema)}.{UnquoteIdentifier(viewName)}");
                using SqlCommand cmd = CreateCommand(out _, false,
                    sql:
                    $"IF(((SELECT OBJECTPROPERTY(OBJECT_ID({sqlTc2.ParameterName}),'IsSchemaBound')) = 0) AND "+
                    $"((SELECT COUNT(*) WHERE HAS_PERMS_BY_NAME({sqlTc2.ParameterName},'OBJECT','ALTER') = 1) = 1)) "+
                    $"EXEC sp_refreshview {sqlTc2.ParameterName}"
                    );
                cmd.Parameters.Add(sqlTc1);
                cmd.Parameters.Add(sqlTc2);
                // Runs on a command from CreateCommand, which the using declaration disposes when
                // the try block ends.
                cmd.ExecuteNonQuery();
            }
            catch (SqlException ex)
            {
                // Error number -2 is the SqlClient timeout. Outside a transaction timeouts are
                // swallowed, while every other SQL error is rethrown. Inside a transaction all SQL
                // errors are rethrown.
                if (_dbTransaction != null || ex.Number != -2) // Ignore timeout exceptions when in "read-only" mode.
                    throw;
            }
            catch
            {
                // Non-SQL exceptions are swallowed outside a transaction and rethrown inside one.
                if (_dbTransaction != null)
                    throw;
            }
        }

        /// <summary>
        /// Returns (schema, name) pairs for the tables a view uses and drops the catalog. A command
        /// created by the ref overload comes back through cmd and is disposed here.
        /// </summary>
        public override List<KeyValuePair<string, string>> GetViewTables(string viewSchema, string viewName)
        {
            SqlCommand cmd = null;
            try
            {
                return GetViewTables(new GISquirrelTableInfo { DataSourceSchema = viewSchema, DataSource = viewName }, ref cmd)
                    .Select(t => new KeyValuePair<string, string>(t.DataSourceSchema, t.DataSource))
                    .ToList();
            }
            finally
            {
                cmd?.Dispose();
            }
        }

        /// <summary>
        /// Forwards to the ref overload; a command created there is not handed back to this caller.
        /// </summary>
        protected override List<GISquirrelTableInfo> GetViewTables(GISquirrelTableInfo tableInfo, SqlCommand cmd)
        {
            return GetViewTables(tableInfo, ref cmd);
        }

        /// <summary>
        /// Lists the catalog, schema and name of every object a view depends on, in this database
        /// and in other databases on the server. If cmd is null, the new command is written back
        /// through ref, so the caller must dispose it.
        /// </summary>
        protected override List<GISquirrelTableInfo> GetViewTables(GISquirrelTableInfo tableInfo, ref SqlCommand cmd)
        {
            var views = new List<GISquirrelTableInfo>();

            // Needs a connection from the command or from the class before anything runs;
            // otherwise the empty list is returned.
            if ((cmd?.Connection ?? Connection) != null)
            {
                if (cmd == null)
                    cmd = CreateCommand(out _, false);

                ConnectionState? previousConnectionState = cmd.Connection.State;
                try
                {
                    if ((previousConnectionState.Value & ConnectionState.Open) != ConnectionState.Open)
                        cmd.Connection.Open();

                    if (cmd.Connection.State == ConnectionState.Open)
                    {
                        // The refresh runs on the class connection and only acts if that
                        // connection is open.
                        RefreshView(tableInfo.DataSourceSchema, tableInfo.DataSource); //Forcing refreshing making sure complete view information is available
                        cmd.Parameters.Clear();
                        var sqlTc1 = new SqlParameter(ParameterName("schema"), tableInfo.DataSourceSchema);
                        var sqlTc2 = new SqlParameter(ParameterName("table"), tableInfo.DataSource);
                        cmd.Parameters.Add(sqlTc1);
                        cmd.Parameters.Add(sqlTc2);
                        // The first query returns all views built against the local server found in the current database.
                        // The second query returns all out-of-database views built against views found in a different database and same server.
                        cmd.CommandText = "SELECT 1 AS is_local,vtu.[TABLE_CATALOG],vtu.[TABLE_SCHEMA],vtu.[TABLE_NAME] " +
                            "FROM INFORMATION_SCHEMA.VIEW_TABLE_USAGE vtu " +
                            "WHERE VIEW_SCHEMA = " + sqlTc1.ParameterName + " AND VIEW_NAME = " + sqlTc2.ParameterName + " " +
                            "UNION " +
                            //Issue #16: private views with owners become views with schema, requiring a different approach to retrieve these specific entities
                            "SELECT CAST(0 AS bit) AS is_local,[referenced_database_name] AS [TABLE_CATALOG],[referenced_schema_name] AS [TABLE_SCHEMA],[referenced_entity_name] AS [TABLE_NAME] " +
                            "FROM [sys].[sql_expression_dependencies] exd INNER JOIN [sys].[databases] dbs ON exd.[referenced_database_name] COLLATE database_default = dbs.[name] COLLATE database_default AND exd.[referenced_database_name] <> DB_NAME() " +
                            "WHERE [referenced_database_name] IS NOT NULL " +
                            "AND OBJECT_SCHEMA_NAME([referencing_id]) = " + sqlTc1.ParameterName + " AND OBJECT_NAME([referencing_id]) = " + sqlTc2.ParameterName + " " +
                            "ORDER BY 1 DESC,2,3";

                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Column 0 (is_local) is read only for ordering. The schema may be
                                // NULL and is kept as null, while catalog and name are read as
                                // strings.
                                views.Add(new GISquirrelTableInfo
                                {
                                    DataSourceCatalog = reader.GetString(1),
                                    DataSourceSchema = reader.IsDBNull(2) ? null : reader.GetString(2),
                                    DataSource = reader.GetString(3)
                                });
                            }
                        }
                    }
                }
                catch
                {
                    // Any failure, including a bad row partway through, returns an empty list
                    // rather than a partial one.
                    if (views != null)
                        views.Clear();
                }
                finally
                {
                    // Closes the connection only when it was exactly Closed on entry, unlike the
                    // envelope methods, which test for "not Open".
                    if (previousConnectionState == ConnectionState.Closed && cmd?.Connection?.State == ConnectionState.Open)
                    {
                        try
                        {
                            cmd.Connection.Close();
                        }
                        catch { }
                    }
                }
            }

            return views;
        }
        /// <summary>
        /// Forwards to the ref overload of GetViewSpatialTables, with the same ownership rule for a
        /// command it creates.
        /// </summary>
        protected override List<GISquirrelTableInfo> GetViewSpatialTables(GISquirrelTableInfo tableInfo, SqlCommand cmd)
        {
            return GetViewSpatialTables(tableInfo, ref cmd);
        }

        #endregion
    }
}
