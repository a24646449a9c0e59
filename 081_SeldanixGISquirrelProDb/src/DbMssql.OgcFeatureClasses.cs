/*
 * Keeps the OGC geometry-columns metadata table for SQL Server in step with the feature class
 * table. Each method records the connection state on entry and opens the connection through
 * OpenConnectionInternal. Its finally block closes the connection again only when it was closed on
 * entry, so a caller holding an open connection keeps it open. SynchronizeFeatureClassesOgc walks
 * every feature class row and inserts or updates the matching metadata row. InsertFeatureClassOgc
 * and DeleteFeatureClassOgc add or remove one row, run only when
 * Settings.Default.MaintainOgcMetadata is set, and drop the catalog from the key when the metadata
 * table has no f_table_catalog column. GetFeatureClassOgcKey maps a feature class name to the
 * schema, table and geometry column that key a metadata row.
 */
#nullable enable

#region Using Directives

using Seldanix.GISquirrel.Pro.Db.Properties;

using Microsoft.Data.SqlClient;
using System;

using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;

#endregion

namespace Seldanix.GISquirrel.Pro.Db;

public partial class DbMssql : DatabaseClass<SqlConnection, SqlConnectionStringBuilder, SqlTransaction, SqlCommand, SqlParameter, SqlDataReader, SqlDataAdapter, DbColumn, SqlDbType>
{
    #region Private / Internal Methods

    /// <summary>
    /// Reads every row of the feature class table that has a schema, table and geometry column. It
    /// inserts a metadata row when none has that key, or rewrites the dimension, SRID and geometry
    /// type when exactly one does. It does nothing when Connection is null or the feature class
    /// table is missing. Unlike the other methods here, it lets exceptions reach the caller once
    /// the connection has been restored.
    /// </summary>
    private void SynchronizeFeatureClassesOgc()
    {
        if (Connection is not null)
        {
            // Holds the state on entry, not a flag; the finally block compares it with Closed to
            // decide whether this method owns the close.
            var closeConnection = Connection.State;

            try
            {
                OpenConnectionInternal();

                // With no feature class table there is nothing to copy, so the metadata table is
                // left untouched.
                if (ObjectExists(ObjectTypes.Table, FeatureClassTableSchema, _featureClassTableName))
                {
                    // The column order in this SELECT fixes the reader ordinals used below: 0
                    // schema, 1 table, 2 geometry column, 3 SRID, 4 geometry type.
                    using var getFeatureClasses = CreateCommand(out _, false, "SELECT " + QuoteIdentifier(_featureClassDataSourceSchemaColumn) + "," +
                                                                  QuoteIdentifier(_featureClassDataSourceColumn) + "," +
                                                                  QuoteIdentifier(_featureClassGeometryColumnColumn) + "," +
                                                                  QuoteIdentifier(_featureClassSpatialReferenceColumn) + "," +
                                                                  QuoteIdentifier(_featureClassGeometryTypeColumn) + " " +
                                                                  "FROM " + QualifyTableName(FeatureClassTableSchema, _featureClassTableName));

                    using var reader = getFeatureClasses.ExecuteReader();

                    // The three commands are built once and reused for every reader row; only
                    // their parameter values change per row.
                    using var insertOgcKey = CreateCommand(out _, false, null);

                    using var updateOgcKey = CreateCommand(out _, false, null);

                    using var hasOgcKey = CreateCommand(out _, false, null);

                    // The catalog is taken from _dbConnection's current database and set once, so
                    // every synchronized row is keyed to that single catalog.
                    var param0 = new SqlParameter(ParameterName("f_table_catalog"), _dbConnection.Database);

                    // This overload takes a SqlDbType rather than a value: it copies param0's
                    // type, inferred from the string database name, and leaves the value to be
                    // filled per row.
                    var param1 = new SqlParameter(ParameterName("f_table_schema"), param0.SqlDbType);

                    var param2 = new SqlParameter(ParameterName("f_table_name"), param0.SqlDbType);

                    var param3 = new SqlParameter(ParameterName("f_geometry_column"), param0.SqlDbType);

                    // coord_dimension is fixed at 2 for every inserted row; param5 below borrows
                    // this parameter's integer type for the SRID.
                    var param4 = new SqlParameter(ParameterName("coord_dimension"), 2);

                    var param5 = new SqlParameter(ParameterName(_featureClassSpatialReferenceColumn), param4.SqlDbType);

                    var param6 = new SqlParameter(ParameterName("geometry_type"), param0.SqlDbType);

                    insertOgcKey.Parameters.AddRange([param0, param1, param2, param3, param4, param5, param6]);

                    insertOgcKey.CommandText = "INSERT INTO " + QualifyTableName(OgcMetadataTableSchema, _ogcMetadataTable) + " (" +
                                               QuoteIdentifier("f_table_catalog") + "," +
                                               QuoteIdentifier("f_table_schema") + "," +
                                               QuoteIdentifier("f_table_name") + "," +
                                               QuoteIdentifier("f_geometry_column") + "," +
                                               QuoteIdentifier("coord_dimension") + "," +
                                               QuoteIdentifier(_featureClassSpatialReferenceColumn) + "," +
                                               QuoteIdentifier("geometry_type") + ") VALUES (" +
                                               param0.ParameterName + "," +
                                               param1.ParameterName + "," +
                                               param2.ParameterName + "," +
                                               param3.ParameterName + "," +
                                               param4.ParameterName + "," +
                                               param5.ParameterName + "," +
                                               param6.ParameterName + ")";

                    // The update binds its own parameter objects because a SqlParameter can belong
                    // to only one command's collection; param7 again fixes coord_dimension at 2.
                    var param7 = new SqlParameter(ParameterName("coord_dimension"), 2);

                    var param8 = new SqlParameter(ParameterName(_featureClassSpatialReferenceColumn), param4.SqlDbType);

                    var param9 = new SqlParameter(ParameterName("geometry_type"), param0.SqlDbType);

                    var param10 = new SqlParameter(ParameterName("f_table_catalog"), _dbConnection.Database);

                    var param11 = new SqlParameter(ParameterName("f_table_schema"), param0.SqlDbType);

                    var param12 = new SqlParameter(ParameterName("f_table_name"), param0.SqlDbType);

                    var param13 = new SqlParameter(ParameterName("f_geometry_column"), param0.SqlDbType);

                    updateOgcKey.Parameters.AddRange([param7, param8, param9, param10, param11, param12, param13]);

                    // Only dimension, SRID and geometry type are rewritten; the four key columns
                    // identify the row and stay as they are.
                    updateOgcKey.CommandText = "UPDATE " + QualifyTableName(OgcMetadataTableSchema, _ogcMetadataTable) + " " +
                                               "SET " + QuoteIdentifier("coord_dimension") + " = " + param7.ParameterName + "," +
                                               QuoteIdentifier(_featureClassSpatialReferenceColumn) + " = " + param8.ParameterName + "," +
                                               QuoteIdentifier("geometry_type") + " = " + param9.ParameterName + " " +
                                               "WHERE " + QuoteIdentifier("f_table_catalog") + " = " + param10.ParameterName + " " +
                                               "AND " + QuoteIdentifier("f_table_schema") + " = " + param11.ParameterName + " " +
                                               "AND " + QuoteIdentifier("f_table_name") + " = " + param12.ParameterName + " " +
                                               "AND " + QuoteIdentifier("f_geometry_column") + " = " + param13.ParameterName;

                    var param14 = new SqlParameter(ParameterName("f_table_catalog"), _dbConnection.Database);

                    var param15 = new SqlParameter(ParameterName("f_table_schema"), param0.SqlDbType);

                    var param16 = new SqlParameter(ParameterName("f_table_name"), param0.SqlDbType);

                    var param17 = new SqlParameter(ParameterName("f_geometry_column"), param0.SqlDbType);

                    hasOgcKey.Parameters.AddRange([param14, param15, param16, param17]);

                    // Counts the metadata rows with the current row's key; the count chooses
                    // between insert and update below.
                    hasOgcKey.CommandText = "SELECT COUNT(*) FROM " + QualifyTableName(OgcMetadataTableSchema, _ogcMetadataTable) + " " +
                                          "WHERE " + QuoteIdentifier("f_table_catalog") + " = " + param14.ParameterName + " " +
                                          "AND " + QuoteIdentifier("f_table_schema") + " = " + param15.ParameterName + " " +
                                          "AND " + QuoteIdentifier("f_table_name") + " = " + param16.ParameterName + " " +
                                          "AND " + QuoteIdentifier("f_geometry_column") + " = " + param17.ParameterName;

                    while (reader.Read())
                    {
                        // Rows missing a schema, table or geometry column cannot form a key and
                        // are skipped. SRID and geometry type are not checked here, so a NULL in
                        // ordinal 3 or 4 makes GetInt32 or GetString throw out of the loop.
                        if (!reader.IsDBNull(0) && !reader.IsDBNull(1) && !reader.IsDBNull(2))
                        {
                            // param15 to param17 hold the key for the count, and both the insert
                            // and the update copy their key values from them, so they must be set
                            // first.
                            param15.Value = reader.GetString(0);

                            param16.Value = reader.GetString(1);

                            param17.Value = reader.GetString(2);

                            // COUNT(*) comes back as a boxed int, so the cast unboxes it directly.
                            // A count above one matches neither case and leaves those rows
                            // unchanged.
                            switch ((int)hasOgcKey.ExecuteScalar()!)
                            {
                                case 0:
                                    param1.Value = param15.Value;

                                    param2.Value = param16.Value;

                                    param3.Value = param17.Value;

                                    param5.Value = reader.GetInt32(3);

                                    // The stored geometry type text is parsed by
                                    // FeatureClassTable.GetGeometryType and converted back with
                                    // GeometryTypeToOgcString, so the metadata column receives the
                                    // OGC string rather than the raw feature class value.
                                    param6.Value = FeatureClassTable.GetGeometryType(reader.GetString(4)).GeometryTypeToOgcString();

                                    insertOgcKey.ExecuteNonQuery();

                                    break;

                                case 1:
                                    // The update writes the same SRID and OGC geometry type the
                                    // insert branch would, keyed by the values just counted.
                                    param8.Value = reader.GetInt32(3);

                                    param9.Value = FeatureClassTable.GetGeometryType(reader.GetString(4)).GeometryTypeToOgcString();

                                    param11.Value = param15.Value;

                                    param12.Value = param16.Value;

                                    param13.Value = param17.Value;

                                    updateOgcKey.ExecuteNonQuery();

                                    break;
                            }
                        }
                    }
                }
            }

            finally
            {
                // Closes only if the connection was closed on entry and is open now; a connection
                // the caller left open stays open.
                if (closeConnection == ConnectionState.Closed && Connection?.State == ConnectionState.Open)
                {
                    try
                    {
                        // Can fail during cleanup / shutdown

                        Connection.Close();
                    }

                    catch
                    {
                        ;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Looks up a feature class by name. It returns true only when a row exists and its schema,
    /// table and geometry column are all non-null, and it fills the three out values from that row.
    /// The out values start as null, so a false return from a missing row, a NULL column or an
    /// early failure leaves them null.
    /// </summary>
    private bool GetFeatureClassOgcKey(string featureClassName, out string? schemaName, out string? tableName, out string? geometryColumn)
    {
        schemaName = null;

        tableName = null;

        geometryColumn = null;

        if (Connection is not null)
        {
            var closeConnection = Connection.State;

            try
            {
                OpenConnectionInternal();

                using var createCommand = CreateCommand(out var openConnection);

                // The name is bound as a parameter, so the WHERE clause compares it as a value.
                var param0 = new SqlParameter(ParameterName("featureClassName"), featureClassName);

                createCommand.Parameters.Add(param0);

                createCommand.CommandText = "SELECT " + QuoteIdentifier(_featureClassDataSourceSchemaColumn) + "," +
                                            QuoteIdentifier(_featureClassDataSourceColumn) + "," +
                                            QuoteIdentifier(_featureClassGeometryColumnColumn) + " " +
                                            "FROM " + QualifyTableName(FeatureClassTableSchema, _featureClassTableName) + " " +
                                            "WHERE " + QuoteIdentifier(_featureClassNameColumn) + " = " + param0.ParameterName;

                using var reader = createCommand.ExecuteReader();

                // Only the first matching row is read; if several feature classes share the name,
                // the rest are ignored.
                if (reader.Read() && !reader.IsDBNull(0) && !reader.IsDBNull(1) && !reader.IsDBNull(2))
                {
                    schemaName = reader.GetString(0);

                    tableName = reader.GetString(1);

                    geometryColumn = reader.GetString(2);

                    return true;
                }
            }

            catch (Exception)
            {
                // Any exception is swallowed, so a missing table or a failed query shows up only
                // as a false return.
                ;
            }

            finally
            {
                // This closes whenever the connection is not Closed, which also covers states
                // other than Open, provided it was closed on entry.
                if (closeConnection == ConnectionState.Closed && Connection?.State != ConnectionState.Closed)
                {
                    try
                    {
                        // Can fail during cleanup / shutdown

                        Connection!.Close();
                    }

                    catch
                    {
                        ;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Adds one metadata row for a table when the setting is on and no row with the same key
    /// exists; an existing row is left unchanged. The columns of the metadata table decide the name
    /// of the geometry type column and whether the catalog is part of the key. Any check constraint
    /// on the type column narrows the value that is written.
    /// </summary>
    private void InsertFeatureClassOgc(GISquirrelTableInfo tableInfo)
    {
#pragma warning disable IDE0059
        if (Settings.Default.MaintainOgcMetadata && Connection is not null)
        {
            var closeConnection = Connection.State;

            try
            {
                OpenConnectionInternal();

                // The columns are read from the live metadata table so the insert matches its
                // layout. A null or empty column list skips all work.
                var columns = GetColumns(OgcMetadataTableSchema, _ogcMetadataTable);

                if (columns is not null &&
                    columns.Any())
                {
                    // Prefers geometry_type, falls back to type, and is empty when neither exists;
                    // this name feeds both the constraint lookup and the insert's column list.
                    var geometryTypeColumnName = columns.Any(ci => "geometry_type".Equals(ci.ColumnName, StringComparison.OrdinalIgnoreCase)) ? "geometry_type" :
                                                    columns.Any(ci => "type".Equals(ci.ColumnName, StringComparison.OrdinalIgnoreCase)) ? "type" : string.Empty;

                    // Starting value for the type column; a value allowed by the column's check
                    // constraint may replace it below.
                    var geomTypeValue = tableInfo.GeometryType.GeometryTypeToOgcString();

                    using (var getGeomTypeConstraint = CreateCommand(out _))
                    { 
                        // Schema, table and column are lowercased here and compared against
                        // LOWER() in the query, so the match ignores case whatever the server
                        // collation is.
                        var schemaParameter = new SqlParameter(ParameterName("schema"), OgcMetadataTableSchema.ToLower());

                        var tableParameter = new SqlParameter(ParameterName("table"), _ogcMetadataTable.ToLower());

                        var columnParameter = new SqlParameter(ParameterName("column"), geometryTypeColumnName.ToLower());

                        getGeomTypeConstraint.Parameters.AddRange([schemaParameter, tableParameter, columnParameter]);

                        // Joins column usage to check constraints to fetch the CHECK clause on the
                        // type column; ExecuteScalar keeps only the first clause if several apply.
                        getGeomTypeConstraint.CommandText = "SELECT cc.[CHECK_CLAUSE]" +
                                                            " FROM [INFORMATION_SCHEMA].[CONSTRAINT_COLUMN_USAGE] ccu" +
                                                            " INNER JOIN [INFORMATION_SCHEMA].[CHECK_CONSTRAINTS] cc" +
                                                            " ON ccu.[CONSTRAINT_CATALOG] = cc.[CONSTRAINT_CATALOG]" +
                                                            " AND ccu.[CONSTRAINT_SCHEMA] = cc.[CONSTRAINT_SCHEMA]" +
                                                            " AND ccu.[CONSTRAINT_NAME] = cc.[CONSTRAINT_NAME]" +
                                                            " WHERE LOWER(ccu.[TABLE_SCHEMA]) = " + schemaParameter.ParameterName +
                                                            " AND LOWER(ccu.[TABLE_NAME]) = " + tableParameter.ParameterName +
                                                            " AND LOWER(ccu.[COLUMN_NAME]) = " + columnParameter.ParameterName;

                        var constraint = getGeomTypeConstraint.ExecuteScalar();

                        // With no constraint, geomTypeValue keeps the computed OGC string.
                        if (constraint is not DBNull &&
                            constraint is not null)
                        {   
                            // Trims the outer parentheses, spaces and quotes, splits on each
                            // column=' prefix, then drops leftover quote, separator and empty
                            // pieces. Take the clause ([geometry_type]='POINT' OR
                            // [geometry_type]='LINESTRING') with QuotePrefix [ and QuoteSuffix ].
                            // Trimming gives [geometry_type]='POINT' OR
                            // [geometry_type]='LINESTRING, and the split leaves POINT and
                            // LINESTRING.
                            var matches = Regex.Split(constraint.ToString()!.Trim(['(', ')', ' ', '\'']), $@"(' OR )*(\{QuotePrefix})*{geometryTypeColumnName}(\{QuoteSuffix})*='", RegexOptions.IgnoreCase).Except([QuotePrefix, QuoteSuffix, "' OR ", string.Empty]).ToArray();

                            // Picks the first allowed value that the computed string starts with,
                            // so for that clause POINT passes through unchanged. When no allowed
                            // value is a prefix, the result is null and the insert writes DBNull.
                            geomTypeValue = matches.FirstOrDefault(gt => geomTypeValue!.StartsWith(gt!, StringComparison.OrdinalIgnoreCase));
                        }
                    }

                    // A metadata table with f_table_catalog gets a four-part key and a
                    // seven-column insert; otherwise the catalog is dropped from both.
                    if (columns.Any(ci => "f_table_catalog".Equals(ci.ColumnName, StringComparison.OrdinalIgnoreCase)))
                    {
                        using var checkOgcExists = CreateCommand(out _);

                        // A null DataSourceCatalog falls back to DatabaseName, so the key always
                        // carries a catalog in this branch.
                        var param0 = new SqlParameter(ParameterName("f_table_catalog"), tableInfo.DataSourceCatalog ?? DatabaseName);

                        var param1 = new SqlParameter(ParameterName("f_table_schema"), tableInfo.DataSourceSchema);

                        var param2 = new SqlParameter(ParameterName("f_table_name"), tableInfo.DataSource);

                        var param3 = new SqlParameter(ParameterName("f_geometry_column"), tableInfo.GeometryColumn);

                        checkOgcExists.Parameters.AddRange([param0, param1, param2, param3]);

                        checkOgcExists.CommandText = "SELECT COUNT(*) FROM " + QualifyTableName(OgcMetadataTableSchema, _ogcMetadataTable) + " " +
                                                     "WHERE " + QuoteIdentifier("f_table_catalog") + " = " + param0.ParameterName + " " +
                                                     "AND " + QuoteIdentifier("f_table_schema") + " = " + param1.ParameterName + " " +
                                                     "AND " + QuoteIdentifier("f_table_name") + " = " + param2.ParameterName + " " +
                                                     "AND " + QuoteIdentifier("f_geometry_column") + " = " + param3.ParameterName;

                        // Convert.ToInt64 accepts whichever integer type the count arrives as; the
                        // row is written only when the count is zero.
                        if (Convert.ToInt64(checkOgcExists.ExecuteScalar()) == 0)
                        {
                            var param4 = new SqlParameter(ParameterName("coord_dimension"), tableInfo.CoordDimension);

                            var param5 = new SqlParameter(ParameterName(_featureClassSpatialReferenceColumn), tableInfo.Srid);

                            // Casting to object lets a null geomTypeValue become DBNull.Value,
                            // since a null Value would leave the parameter unsupplied.
                            var param6 = new SqlParameter(ParameterName(geometryTypeColumnName), (object?)geomTypeValue ?? DBNull.Value);

                            // The same command is reused for the insert: the four key parameters
                            // stay bound, and the three new ones are added before CommandText is
                            // replaced.
                            checkOgcExists.Parameters.AddRange([param4, param5, param6]);

                            checkOgcExists.CommandText = "INSERT INTO " + QualifyTableName(OgcMetadataTableSchema, _ogcMetadataTable) + " (" +
                                                     QuoteIdentifier("f_table_catalog") + "," +
                                                     QuoteIdentifier("f_table_schema") + "," +
                                                     QuoteIdentifier("f_table_name") + "," +
                                                     QuoteIdentifier("f_geometry_column") + "," +
                                                     QuoteIdentifier("coord_dimension") + "," +
                                                     QuoteIdentifier(_featureClassSpatialReferenceColumn) + "," +
                                                     QuoteIdentifier(geometryTypeColumnName) + ") VALUES (" +
                                                     param0.ParameterName + "," +
                                                     param1.ParameterName + "," +
                                                     param2.ParameterName + "," +
                                                     param3.ParameterName + "," +
                                                     param4.ParameterName + "," +
                                                     param5.ParameterName + "," +
                                                     param6.ParameterName + ")";

                            checkOgcExists.ExecuteNonQuery();
                        }
                    }

                    else
                    {
                        // Same check and insert as above but without the catalog column; the
                        // parameters are renumbered, so param3 here is the dimension.
                        using var checkOgcExists = CreateCommand(out _);

                        var param0 = new SqlParameter(ParameterName("f_table_schema"), tableInfo.DataSourceSchema);

                        var param1 = new SqlParameter(ParameterName("f_table_name"), tableInfo.DataSource);

                        var param2 = new SqlParameter(ParameterName("f_geometry_column"), tableInfo.GeometryColumn);

                        checkOgcExists.Parameters.AddRange([param0, param1, param2]);

                        checkOgcExists.CommandText = "SELECT COUNT(*) FROM " + QualifyTableName(OgcMetadataTableSchema, _ogcMetadataTable) + " " +
                                                     "WHERE " + QuoteIdentifier("f_table_schema") + " = " + param0.ParameterName + " " +
                                                     "AND " + QuoteIdentifier("f_table_name") + " = " + param1.ParameterName + " " +
                                                     "AND " + QuoteIdentifier("f_geometry_column") + " = " + param2.ParameterName;

                        if (Convert.ToInt64(checkOgcExists.ExecuteScalar()) == 0)
                        {
                            var param3 = new SqlParameter(ParameterName("coord_dimension"), tableInfo.CoordDimension);

                            var param4 = new SqlParameter(ParameterName(_featureClassSpatialReferenceColumn), tableInfo.Srid);

                            var param5 = new SqlParameter(ParameterName(geometryTypeColumnName), (object?)geomTypeValue ?? DBNull.Value);

                            checkOgcExists.Parameters.AddRange([param3, param4, param5]);

                            checkOgcExists.CommandText = "INSERT INTO " + QualifyTableName(OgcMetadataTableSchema, _ogcMetadataTable) + " (" +
                                                     QuoteIdentifier("f_table_schema") + "," +
                                                     QuoteIdentifier("f_table_name") + "," +
                                                     QuoteIdentifier("f_geometry_column") + "," +
                                                     QuoteIdentifier("coord_dimension") + "," +
                                                     QuoteIdentifier(_featureClassSpatialReferenceColumn) + "," +
                                                     QuoteIdentifier(geometryTypeColumnName) + ") VALUES (" +
                                                     param0.ParameterName + "," +
                                                     param1.ParameterName + "," +
                                                     param2.ParameterName + "," +
                                                     param3.ParameterName + "," +
                                                     param4.ParameterName + "," +
                                                     param5.ParameterName + ")";

                            checkOgcExists.ExecuteNonQuery();
                        }
                    }
                }
            }

            catch (Exception)
            {
                // Failures are swallowed, so a missing metadata table or a rejected insert is not
                // reported to the caller.
                ;
            }

            finally
            {
                if (closeConnection == ConnectionState.Closed && Connection?.State != ConnectionState.Closed)
                {
                    try
                    {
                        // Can fail during cleanup / shutdown

                        Connection!.Close();
                    }

                    catch
                    {
                        ;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Removes the metadata row for a schema, table and geometry column. It runs only when the
    /// setting is on, all three are non-empty, and no feature class row still points at that data
    /// source. catalogName is not checked and is used only when the metadata table has
    /// f_table_catalog.
    /// </summary>
    private void DeleteFeatureClassOgc(string catalogName, string schemaName, string tableName, string geometryColumn)
    {
        if (Settings.Default.MaintainOgcMetadata &&
            !string.IsNullOrEmpty(schemaName) &&
            !string.IsNullOrEmpty(tableName) &&
            !string.IsNullOrEmpty(geometryColumn) &&
            Connection is not null)
        {
            var closeConnection = Connection.State;

            try
            {
                OpenConnectionInternal();

                // A null or empty column list for the metadata table skips the delete entirely.
                var columns = GetColumns(OgcMetadataTableSchema, _ogcMetadataTable);

                if (columns is not null &&
                    columns.Any())
                {
                    using var deleteOgcKey = CreateCommand(out _);

                    var param0 = new SqlParameter(ParameterName("f_table_schema"), schemaName);

                    var param1 = new SqlParameter(ParameterName("f_table_name"), tableName);

                    var param2 = new SqlParameter(ParameterName("f_geometry_column"), geometryColumn);

                    // param0 to param2 serve both the metadata key and the NOT EXISTS subquery; a
                    // named parameter may appear several times in one statement.
                    deleteOgcKey.Parameters.AddRange([param0, param1, param2]);

                    if (columns.Any(ci => "f_table_catalog".Equals(ci.ColumnName, StringComparison.OrdinalIgnoreCase)))
                    {
                        var param3 = new SqlParameter(ParameterName("f_table_catalog"), catalogName);

                        deleteOgcKey.Parameters.Add(param3);

                        // The NOT EXISTS guard compares schema, table and geometry column but not
                        // catalog. Deleting one of two feature classes over the same table and
                        // column therefore leaves the row in place. If the feature class row being
                        // removed is still present when this runs, the guard finds it and nothing
                        // is deleted.
                        deleteOgcKey.CommandText = "DELETE FROM " + QualifyTableName(OgcMetadataTableSchema, _ogcMetadataTable) + " " +
                                                    "WHERE " + QuoteIdentifier("f_table_catalog") + " = " + param3.ParameterName + " " +
                                                    "AND " + QuoteIdentifier("f_table_schema") + " = " + param0.ParameterName + " " +
                                                    "AND " + QuoteIdentifier("f_table_name") + " = " + param1.ParameterName + " " +
                                                    "AND " + QuoteIdentifier("f_geometry_column") + " = " + param2.ParameterName + " " +
                                                    "AND NOT EXISTS (SELECT " + QuoteIdentifier(_featureClassNameColumn) + " FROM " + QualifyTableName(FeatureClassTableSchema, _featureClassTableName) + " " +
                                                    "WHERE " + QuoteIdentifier(_featureClassDataSourceSchemaColumn) + " = " + param0.ParameterName + " " +
                                                    "AND " + QuoteIdentifier(_featureClassDataSourceColumn) + " = " + param1.ParameterName + " " +
                                                    "AND " + QuoteIdentifier(_featureClassGeometryColumnColumn) + " = " + param2.ParameterName + ")";
                    }

                    else
                    {
                        // Same statement without the catalog term, for metadata tables that have
                        // no f_table_catalog column.
                        deleteOgcKey.CommandText = "DELETE FROM " + QualifyTableName(OgcMetadataTableSchema, _ogcMetadataTable) + " " +
                                                    "WHERE " + QuoteIdentifier("f_table_schema") + " = " + param0.ParameterName + " " +
                                                    "AND " + QuoteIdentifier("f_table_name") + " = " + param1.ParameterName + " " +
                                                    "AND " + QuoteIdentifier("f_geometry_column") + " = " + param2.ParameterName + " " +
                                                    "AND NOT EXISTS (SELECT " + QuoteIdentifier(_featureClassNameColumn) + " FROM " + QualifyTableName(FeatureClassTableSchema, _featureClassTableName) + " " +
                                                    "WHERE " + QuoteIdentifier(_featureClassDataSourceSchemaColumn) + " = " + param0.ParameterName + " " +
                                                    "AND " + QuoteIdentifier(_featureClassDataSourceColumn) + " = " + param1.ParameterName + " " +
                                                    "AND " + QuoteIdentifier(_featureClassGeometryColumnColumn) + " = " + param2.ParameterName + ")";
                    }

                    // The affected row count is discarded, so deleting zero rows looks the same as
                    // deleting one.
                    deleteOgcKey.ExecuteNonQuery();
                }
            }

            catch (Exception)
            {
                // Errors are swallowed, so a failed delete is silent to the caller.
                ;
            }

            finally
            {
                // As in the other methods, the connection is closed only when this call opened it.
                if (closeConnection == ConnectionState.Closed && Connection?.State != ConnectionState.Closed)
                {
                    try
                    {
                        // Can fail during cleanup / shutdown

                        Connection!.Close();
                    }

                    catch
                    {
                        ;
                    }
                }
            }
        }
    }
#pragma warning restore IDE0059

    #endregion
}
