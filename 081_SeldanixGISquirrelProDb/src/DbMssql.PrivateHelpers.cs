/*
 * Private SQL Server helpers for this database class. They read a table's column metadata from
 * INFORMATION_SCHEMA, build a parameterized spatial WHERE fragment from a SpatialQueryFilter,
 * format coordinates, find the geometry column from a reader's schema, rewrite select lists so
 * geometry comes back as WKB, switch IDENTITY_INSERT, check for a clustered primary key and create
 * a spatial index. They share Connection, _dbConnection, _dbTransaction, _semaphore and _errorMsg.
 * The methods that open the connection first record its state and close it afterwards only if it
 * was closed on entry, so a caller's open connection stays open.
 */
using System.Data;
using Seldanix.GISquirrel.Pro.Db.Properties;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Windows;
using Microsoft.Data.SqlClient;

namespace Seldanix.GISquirrel.Pro.Db
{
    public partial class DbMssql
      : DatabaseClass<SqlConnection, SqlConnectionStringBuilder, SqlTransaction, SqlCommand, SqlParameter, SqlDataReader, SqlDataAdapter, DbColumn, SqlDbType>
    {
        #region Private

        // assume Connection is already set
        // any exceptions bubble up!
        private DataView TableColumns(string tableSchema, string tableName, SqlCommand cmd = null)
        {
            // This table is returned even when Connection is null, and then it has no columns at
            // all, because the schema is only defined inside the try block.
            DataTable dtTable = new DataTable();

            if (Connection != null)
            {
                // The variable _ records whether the command is created here, so that the finally
                // block disposes only a command this method owns and never one passed in by the
                // caller.
                bool _ = (cmd == null);
                // The state on entry decides whether the connection is closed again in finally.
                ConnectionState cs = Connection.State;

                try
                {
                    OpenConnectionInternal();

                    if (cmd == null)
                    {
                        bool CmdOwnsConn;
                        cmd = CreateCommand(out CmdOwnsConn);
                    }
                    else
                    {
                        // A reused command may still carry earlier parameters, and adding the same
                        // names again would clash, so they are cleared first.
                        cmd.Parameters.Clear();
                    }
                    // SqlClient refuses to run a command on a connection with a pending local
                    // transaction unless the command is enlisted in it.
                    if (_dbTransaction != null)
                    {
                        cmd.Transaction = _dbTransaction;
                    }
                    cmd.CommandTimeout = Settings.Default.CommandTimeout;

                    SqlParameter prmSchemaName = new SqlParameter(ParameterName("tableSchema"), tableSchema);
                    SqlParameter prmTableName = new SqlParameter(ParameterName("tableName"), tableName);
                    cmd.Parameters.Add(prmSchemaName);
                    cmd.Parameters.Add(prmTableName);

                    // Both filter values are sent as parameters, and ORDER BY ORDINAL_POSITION
                    // makes the rows follow the table's column order.
                    cmd.CommandText =
                        "SELECT [TABLE_SCHEMA],[TABLE_NAME],[COLUMN_NAME],[ORDINAL_POSITION],[COLUMN_DEFAULT],[IS_NULLABLE],[DATA_TYPE],[CHARACTER_MAXIMUM_LENGTH],[CHARACTER_OCTET_LENGTH],[NUMERIC_PRECISION] " +
                        "FROM [INFORMATION_SCHEMA].[COLUMNS] " +
                        $"WHERE [TABLE_SCHEMA] = {prmSchemaName.ParameterName} AND [TABLE_NAME] = {prmTableName.ParameterName} " +
                        "ORDER BY [ORDINAL_POSITION]";

                    // The column order here must match the reader's ordinals 0 to 9, because
                    // Rows.Add fills values by position.
                    dtTable.Columns.Add(new DataColumn("TABLE_SCHEMA", typeof(string)));
                    dtTable.Columns.Add(new DataColumn("TABLE_NAME", typeof(string)));
                    dtTable.Columns.Add(new DataColumn("COLUMN_NAME", typeof(string)));
                    dtTable.Columns.Add(new DataColumn("ORDINAL_POSITION", typeof(int)));
                    dtTable.Columns.Add(new DataColumn("COLUMN_DEFAULT", typeof(string)));
                    dtTable.Columns.Add(new DataColumn("IS_NULLABLE", typeof(string)));
                    dtTable.Columns.Add(new DataColumn("DATA_TYPE", typeof(string)));
                    dtTable.Columns.Add(new DataColumn("CHARACTER_MAXIMUM_LENGTH", typeof(int)));
                    dtTable.Columns.Add(new DataColumn("CHARACTER_OCTET_LENGTH", typeof(int)));
                    dtTable.Columns.Add(new DataColumn("NUMERIC_PRECISION", typeof(int)));

                    using (SqlDataReader rdr = cmd.ExecuteReader())
                    {
                        while (rdr.Read())
                        {
                            // NUMERIC_PRECISION is read as a byte and stored in the int column,
                            // while the other numeric columns are read as ints.
                            dtTable.Rows.Add(
                                rdr.SafeGetString(0),
                                rdr.SafeGetString(1),
                                rdr.SafeGetString(2),
                                rdr.SafeGetInt(3),
                                rdr.SafeGetString(4),
                                rdr.SafeGetString(5),
                                rdr.SafeGetString(6),
                                rdr.SafeGetInt(7),
                                rdr.SafeGetInt(8),
                                rdr.SafeGetByte(9));
                        }
                    }
                }
                catch
                {
                    // Exceptions reach the caller unchanged, and the finally block still runs.
                    throw;
                }
                finally
                {
                    if (_ && cmd != null)
                        cmd.Dispose();
                    // The connection is closed only when it was closed on entry, and a failure
                    // while closing is ignored so that it cannot hide the original exception.
                    if (cs == ConnectionState.Closed)
                    {
                        if (Connection?.State == ConnectionState.Open) // safety first
                        {
                            try
                            {
                                Connection.Close();
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }

            // The caller receives the default view of the filled table, with no sort or row filter
            // set.
            return dtTable.DefaultView;
        }

        /// <summary>
        /// Generate WHERE clauses for spatial queries, if defined.
        /// </summary>
        private string GetBoundingQuery(SpatialQueryFilter sqf, GISquirrelTableInfo tableInfo, ref List<SqlParameter> parameters)
        {
            // The caller always gets a list back, even when no fragment is produced, so it can
            // append further parameters without a null check.
            if (parameters == null)
            {
                parameters = new List<SqlParameter>();
            }
            // The result is an empty string when the table info or the filter is null, when the
            // filter has no geometry, or when the geometry is empty.
            if (tableInfo != null && sqf != null)
            {
                if (sqf.FilterGeometry?.IsEmpty == false)
                {
                    // The geometry is projected only when both SRIDs are known and differ, for
                    // example a filter in WKID 4326 against a table with Srid 3857. When either
                    // value is 0 or missing, the geometry is used as it is.
                    Geometry geom = sqf.FilterGeometry;
                    // check for SRID mismatch
                    if (geom.SpatialReference?.Wkid > 0 && tableInfo.Srid > 0 && geom.SpatialReference.Wkid != tableInfo.Srid)
                    {
                        // convert to SRID of data
                        geom = GeometryEngine.Instance.Project(sqf.FilterGeometry, SpatialReferenceBuilder.CreateSpatialReference(tableInfo.Srid));
                    }
                    // apparently, we must use .STGeomFromWKB
                    SqlParameter prmSrid = new SqlParameter(ParameterName(_featureClassSpatialReferenceColumn), tableInfo.Srid);

                    // Only the envelope branch sets prmWkb inside the switch, and every other case
                    // gets the full geometry exported after the switch.
                    SqlParameter prmWkb = null;
                    string spatialFunc = string.Empty;
                    switch (sqf.SpatialRelationship)
                    {
                        case SpatialRelationship.Intersects:
                        case SpatialRelationship.IndexIntersects:
                            // An Envelope given with an intersects relationship jumps to the
                            // envelope branch, so its extent is exported.
                            if (geom is Envelope)
                            {
                                goto case SpatialRelationship.EnvelopeIntersects;
                            }
                            spatialFunc = "STIntersects";
                            break;
                        case SpatialRelationship.EnvelopeIntersects:
                            spatialFunc = "STIntersects";
                            // The extent of the geometry, projected if needed, is exported, so the
                            // test uses its bounding rectangle rather than its exact shape. Z and
                            // M values are stripped.
                            prmWkb = new SqlParameter(ParameterName("geom"), GeometryEngine.Instance.ExportToWKB(WkbExportFlags.WkbExportStripZs | WkbExportFlags.WkbExportStripMs, geom.Extent));
                            break;
                        case SpatialRelationship.Contains:
                            spatialFunc = "STContains";
                            break;
                        case SpatialRelationship.Crosses:
                            spatialFunc = "STCrosses";
                            break;
                        case SpatialRelationship.Overlaps:
                            spatialFunc = "STOverlaps";
                            break;
                        case SpatialRelationship.Touches:
                            spatialFunc = "STTouches";
                            break;
                        case SpatialRelationship.Within:
                            spatialFunc = "STWithin";
                            break;
                    }
                    // A relationship missing from the switch leaves spatialFunc empty, so the
                    // method returns an empty string and adds no parameters.
                    if (prmWkb == null)
                    {
                        prmWkb = new SqlParameter(ParameterName("geom"), GeometryEngine.Instance.ExportToWKB(WkbExportFlags.WkbExportStripZs | WkbExportFlags.WkbExportStripMs, geom));
                    }
                    if (!string.IsNullOrEmpty(spatialFunc))
                    {
                        parameters.Add(prmWkb);
                        parameters.Add(prmSrid);

                        // The filter geometry is the receiver and the row's geometry column is the
                        // argument, so Contains tests whether the filter contains the row and
                        // Within tests whether the filter lies within it. With parameter names
                        // from ParameterName, the result has the shape
                        // geometry::STGeomFromWKB(wkbParam,sridParam).STIntersects(quotedColumn)=1.
                        return string.Format(@"geometry::STGeomFromWKB({0},{1}).{2}({3})=1", prmWkb.ParameterName, prmSrid.ParameterName, spatialFunc, QuoteIdentifier(tableInfo.GeometryColumn));
                    }

                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Non-finite values are mapped to finite ones, so SQL text always gets a numeric literal.
        /// Positive infinity becomes the largest double, negative infinity the smallest, and NaN
        /// becomes 0, all formatted with the _ciUS culture.
        /// </summary>
        private string GetCoordinateString(double value)
        {
            if (double.IsPositiveInfinity(value))
            {
                return double.MaxValue.ToString("G", _ciUS);
            }
            if (double.IsNegativeInfinity(value))
            {
                return double.MinValue.ToString("G", _ciUS);
            }
            if (double.IsNaN(value))
            {
                return 0.ToString("G", _ciUS);
            }
            return value.ToString("G", _ciUS); // max precision, US format
        }

        /// <summary>
        /// The whole command is executed only to read the result schema, and the reader is disposed
        /// before the name is returned. A null command gives null.
        /// </summary>
        private string GeometryColumn(SqlCommand cmd)
        {
            if (cmd != null)
            {
                using (SqlDataReader rdr = cmd.ExecuteReader())
                {
                    return GeometryColumn(rdr);
                }
            }

            return null;
        }

        private string GeometryColumn(SqlDataReader reader)
        {
            if (reader != null)
            {
                // The first column whose database type name ends with GeometryFieldType, compared
                // case-insensitively, wins, so a type name with a prefix still matches. Null means
                // the result has no such column.
                return reader.GetColumnSchema().FirstOrDefault((c) => c.DataTypeName?.EndsWith(GeometryFieldType, StringComparison.OrdinalIgnoreCase) ?? false)?.ColumnName;
            }
            return null;
        }

        /// <summary>
        /// The output is never null. Null or empty input gives an empty list, and null or empty
        /// entries are dropped.
        /// </summary>
        private List<string> ReplaceGeometryColumnName(List<string> columns, string geometryColumn)
        {
            if (columns != null && columns.Any())
            {
                List<string> _columns = new List<string>();
                // Wherever the geometry column appears, apply STAsBinary() to it
                for (int i = 0; i < columns.Count; i++)
                {
                    if (!string.IsNullOrEmpty(columns[i]))
                    {
                        if (string.Equals(columns[i], geometryColumn, IdentifierComparison))
                        {
                            // The geometry column is returned as WKB bytes but aliased to its own
                            // quoted name, so readers still find it under the same column name.
                            // For example, the columns OBJECTID and Shape, with Shape as the
                            // geometry, become the quoted OBJECTID and the quoted Shape with
                            // .STAsBinary() AS the quoted Shape.
                            _columns.Add(QuoteIdentifier(geometryColumn) + ".STAsBinary() AS " + QuoteIdentifier(geometryColumn));
                        }
                        else
                        {
                            _columns.Add(QuoteIdentifier(columns[i]));
                        }
                    }
                }
                return _columns;
            }
            return new List<string>();
        }

        /// <summary>
        /// Nothing happens for a null connection. The command joins _dbTransaction only when that
        /// transaction belongs to the same connection.
        /// </summary>
        private void SetIdentityInsert(SqlConnection conn, string qualifiedTableName, bool turnOn)
        {
            if (conn != null)
            {
                using (SqlCommand cmd = conn.CreateCommand())
                {
                    if (_dbTransaction?.Connection.Equals(conn) ?? false)
                    {
                        cmd.Transaction = _dbTransaction;
                    }
                    cmd.CommandTimeout = Settings.Default.CommandTimeout;
                    // IDENT_CURRENT returns NULL for a table without an identity column, and NULL
                    // > 0 is not true, so the SET is skipped for such tables. Quotes are doubled
                    // only in the string literal. qualifiedTableName goes into the SET statement
                    // unchanged, so it must already be in quoted form.
                    cmd.CommandText = $"IF (SELECT IDENT_CURRENT('{qualifiedTableName?.Replace("'", "''")}')) > 0 SET IDENTITY_INSERT {qualifiedTableName} {(turnOn ? "ON" : "OFF")}";
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// A null table info gives false without touching the database.
        /// </summary>
        private bool HasClusteredPrimaryKey(GISquirrelTableInfo tableInfo)
        {
            return (tableInfo != null && HasClusteredPrimaryKey(tableInfo.DataSourceSchema, tableInfo.DataSource));
        }

        private bool HasClusteredPrimaryKey(string schemaName, string tableName)
        {
            if (!string.IsNullOrEmpty(tableName) && _dbConnection != null && Connection != null)
            {
                // The semaphore serializes this check, and it is released in finally, which also
                // runs when the try block returns.
                _semaphore.Wait();
                ConnectionState cs = Connection.State;

                try
                {
                    OpenConnectionInternal();
                    // A command created here is disposed at the end of the using block.
                    using (SqlCommand cmd = CreateCommand(out _, false))
                    {
                        if (string.IsNullOrEmpty(schemaName))
                        {
                            SqlParameter prmTableName = new SqlParameter(ParameterName("tableName"), tableName);
                            cmd.Parameters.Add(prmTableName);
                            // In sys.indexes, index_id 1 is the clustered index, so a row means
                            // the primary key is clustered. Without a schema, a table of that name
                            // in any schema matches.
                            cmd.CommandText = "SELECT [name] FROM [sys].[indexes] WHERE [is_primary_key] = 1 AND [index_id] = 1 AND OBJECT_NAME([object_id]) = " + prmTableName.ParameterName;
                        }
                        else
                        {
                            SqlParameter prmSchemaName = new SqlParameter(ParameterName("schemaName"), schemaName);
                            SqlParameter prmTableName = new SqlParameter(ParameterName("tableName"), tableName);
                            cmd.Parameters.Add(prmSchemaName);
                            cmd.Parameters.Add(prmTableName);

                            cmd.CommandText = @"SELECT [name] FROM [sys].[indexes] WHERE [is_primary_key] = 1 AND [index_id] = 1 AND OBJECT_SCHEMA_NAME([object_id]) = " +
                                prmSchemaName.ParameterName + @" AND OBJECT_NAME([object_id]) = " + prmTableName.ParameterName;
                        }
                        object result = cmd.ExecuteScalar();
                        // Any name returned means true, while no row gives null and so false.
                        return (result is not DBNull && result != null);
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Exceptions are swallowed and lead to false. The connection is closed only
                    // when this method opened it.
                    if (cs == ConnectionState.Closed)
                    {
                        if (Connection?.State == ConnectionState.Open) // safety first
                        {
                            try
                            {
                                Connection.Close();
                            }
                            catch
                            {
                            }
                        }
                    }
                    _semaphore.Release();
                }
            }
            return false;
        }

        /// <summary>
        /// tableInfo is dereferenced without a check, so it must not be null.
        /// </summary>
        private bool CreateSpatialIndex(SqlCommand cmd, GISquirrelTableInfo tableInfo, ref Envelope envelope, bool showMsg = true)
        {
            return CreateSpatialIndex(cmd, tableInfo.DataSourceCatalog, tableInfo.DataSourceSchema, tableInfo.DataSource, tableInfo.GeometryColumn, ref envelope, showMsg);
        }

        /// <summary>
        /// The method returns true only when CREATE SPATIAL INDEX runs. On every other path it
        /// returns false, and exceptions go to _errorMsg. When the method computes the box, the
        /// caller receives it through envelope.
        /// </summary>
        private bool CreateSpatialIndex(SqlCommand cmd, string dbName, string schemaName, string tableName, string geometryColumn, ref Envelope envelope, bool showMsg = true)
        {
            // The command must already be on an open connection. The check tests the Open flag bit
            // because ConnectionState is a flags enum.
            if (cmd?.Connection != null && ((cmd.Connection.State & ConnectionState.Open) == ConnectionState.Open))
            {
                if (!string.IsNullOrEmpty(tableName) && !string.IsNullOrEmpty(geometryColumn))
                {

                    try
                    {
                        // With no schema, the catalog prefix is dropped as well, so all names
                        // resolve in the current database.
                        if (string.IsNullOrEmpty(schemaName))
                        {
                            dbName = null;
                        }
                        cmd.Parameters.Clear();
                        // SQL Server needs a clustered primary key before a spatial index can be
                        // built. Names are unquoted and have their quotes doubled, because they
                        // are compared as string literals.
                        cmd.CommandText = (string.IsNullOrEmpty(schemaName) ?
                            $"SELECT COUNT(*) AS N FROM [sys].[indexes] i INNER JOIN [sys].[objects] o ON i.[object_id] = o.[object_id] WHERE i.[is_primary_key] = 1 AND i.[type_desc] = 'CLUSTERED' AND o.[name] = '{UnquoteIdentifier(tableName)?.Replace("'", "''")}'" :
                            $"SELECT COUNT(*) AS N FROM {(string.IsNullOrEmpty(dbName) ? string.Empty : QuoteIdentifier(dbName) + ".")}[sys].[indexes] i INNER JOIN {(string.IsNullOrEmpty(dbName) ? string.Empty : QuoteIdentifier(dbName) + ".")}[sys].[objects] o ON i.[object_id] = o.[object_id] INNER JOIN {(string.IsNullOrEmpty(dbName) ? string.Empty : QuoteIdentifier(dbName) + ".")}[sys].[schemas] s ON o.[schema_id] = s.[schema_id] WHERE i.[is_primary_key] = 1 AND i.[type_desc] = 'CLUSTERED' AND s.[name] = '{UnquoteIdentifier(schemaName)?.Replace("'", "''")}' AND o.[name] = '{UnquoteIdentifier(tableName)?.Replace("'", "''")}'");

                        object oCount = cmd.ExecuteScalar();
                        if (oCount != DBNull.Value && oCount != null)
                        {
                            // COUNT(*) comes back as an int, which makes the direct cast valid.
                            if ((int)oCount > 0)
                            {
                                cmd.CommandText = "SELECT COUNT(*) AS N " +
                                $"FROM {QualifyTableName(schemaName, tableName)} " +
                                $"WHERE {QuoteIdentifier(geometryColumn)} IS NOT NULL";

                                // The index is built only if at least one geometry is not null.
                                // The user is asked only when showMsg is true, and otherwise the
                                // index is built without a prompt.
                                if (Convert.ToInt64(cmd.ExecuteScalar()) > 0 &&
                                    (!showMsg || MapHelpers.ShowMessageBox(string.Format(Resources.PromptCreateSpatialIndex, (string.IsNullOrEmpty(dbName) ? string.Empty : QuoteIdentifier(dbName) + "."), QualifyTableName(schemaName, tableName)),
                                    Resources.ApplicationName, System.Windows.MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes) == MessageBoxResult.Yes))
                                {
                                    // A box supplied by the caller is used as it is. Only a null
                                    // or empty envelope makes the method compute the data extent.
                                    if (envelope == null || envelope.IsEmpty)
                                    {
                                        // The SRID comes from an arbitrary first row, because TOP
                                        // 1 has no ORDER BY. If the table has no rows, oSrid is
                                        // null, no box is computed and the method falls through to
                                        // false.
                                        cmd.CommandText = string.Format("SELECT TOP 1 {0}.STSrid FROM {1}{2}{3}",
                                            QuoteIdentifier(geometryColumn),
                                            (string.IsNullOrEmpty(dbName) ? string.Empty : QuoteIdentifier(dbName) + "."),
                                            (string.IsNullOrEmpty(schemaName) ? string.Empty : QuoteIdentifier(schemaName) + "."),
                                            QuoteIdentifier(tableName));
                                        object oSrid = cmd.ExecuteScalar();
                                        if (oSrid != null)
                                        {
                                            // The timeout is at least 1800 seconds here, because
                                            // scanning every geometry can take long on large
                                            // tables.
                                            cmd.CommandTimeout = Settings.Default.CommandTimeout > 1800 ? Settings.Default.CommandTimeout : 1800;
                                            // For each row, points 1 and 3 of its envelope are
                                            // taken as the lower-left and upper-right corners, and
                                            // MIN and MAX over all rows give the layer extent.
                                            cmd.CommandText = string.Format("SELECT MIN({0}.STEnvelope().STPointN(1).STX),MIN({0}.STEnvelope().STPointN(1).STY),MAX({0}.STEnvelope().STPointN(3).STX),MAX({0}.STEnvelope().STPointN(3).STY) FROM {1}{2}",
                                                QuoteIdentifier(geometryColumn),
                                                string.IsNullOrEmpty(dbName) ? string.Empty : QuoteIdentifier(dbName) + ".",
                                                QualifyTableName(schemaName, tableName));

                                            using (SqlDataReader rdr = cmd.ExecuteReader())
                                            {
                                                // If any aggregate is NULL, no extent can be built
                                                // and the method returns false before building an
                                                // index.
                                                if (rdr.Read() && !rdr.IsDBNull(0) && !rdr.IsDBNull(1) && !rdr.IsDBNull(2) && !rdr.IsDBNull(3))
                                                {
                                                    // A NULL SRID gives an unknown coordinate system
                                                    // instead of a numbered spatial reference.
                                                    envelope = EnvelopeBuilderEx.CreateEnvelope(
                                                        rdr.GetDouble(0),
                                                        rdr.GetDouble(1),
                                                        rdr.GetDouble(2),
                                                        rdr.GetDouble(3),
                                                        (oSrid != DBNull.Value && oSrid != null) ? SpatialReferenceBuilder.CreateSpatialReference((int)oSrid) : ArcGIS.Core.Internal.CIM.CIMGeomertyHelper.ToCoreSpatialReference(new ArcGIS.Core.Internal.CIM.UnknownCoordinateSystem()));
                                                    rdr.Close();
                                                }
                                                else
                                                {
                                                    rdr.Close();
                                                    return false;
                                                }
                                            }

                                        }
                                    }
                                    if (envelope?.IsEmpty == false)
                                    {
                                        // A box with an area below 1, such as a single point or a
                                        // straight line, is widened by 0.5 in x and y, as absolute
                                        // values rather than a ratio, so the bounding box gets a
                                        // real width and height.
                                        if (envelope.Area < 1)
                                        {
                                            envelope = envelope.Expand(0.5, 0.5, false);
                                        }

                                        cmd.CommandTimeout = Settings.Default.CommandTimeout > 1800 ? Settings.Default.CommandTimeout : 1800;
                                        // see https://learn.microsoft.com/en-us/sql/t-sql/statements/create-spatial-index-transact-sql?view=sql-server-ver16

                                        cmd.CommandText =
                            "CREATE SPATIAL INDEX [geom_sidx] " +
                           $"ON {QualifyTableName(schemaName, tableName)} ({QuoteIdentifier(geometryColumn)}) " +
                            "WITH (BOUNDING_BOX=(xmin=" + envelope.XMin.ToString("G", _ciUS) + ",ymin=" + envelope.YMin.ToString("G", _ciUS) + ",xmax=" + envelope.XMax.ToString("G", _ciUS) + ",ymax=" + envelope.YMax.ToString("G", _ciUS) + "),GRIDS=(HIGH,HIGH,HIGH,HIGH),CELLS_PER_OBJECT=16,DROP_EXISTING=ON)";

                                        // The command is switched to _dbConnection before the
                                        // CREATE statement runs.
                                        cmd.Connection = _dbConnection;
                                        cmd.ExecuteNonQuery();
                                        return true;
                                    }
                                }
                            }
                            else if (showMsg)
                            {
                                // This warning appears only when the table has no clustered
                                // primary key and showMsg is true. Nothing is built, and the
                                // method returns false.
                                MapHelpers.ShowMessageBox(string.Format(Resources.ErrorMessageCreateSpatialIndex,
                                    (string.IsNullOrEmpty(dbName) ? string.Empty : QuoteIdentifier(dbName) + "."),
                                    (string.IsNullOrEmpty(schemaName) ? string.Empty : QuoteIdentifier(schemaName) + "."),
                                    QuoteIdentifier(tableName)),
                                    Resources.ApplicationName, System.Windows.MessageBoxButton.OK, MessageBoxImage.Warning);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The message is kept in _errorMsg for later use, and the method then
                        // returns false.
                        _errorMsg = ex.Message;
                    }
                }
            }
            return false;
        }

        #endregion

    }
}
