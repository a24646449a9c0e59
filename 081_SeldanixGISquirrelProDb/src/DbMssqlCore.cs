/*
 * Implements the SQL Server side of the feature-class registry for DbMssql. It reads a layer
 * extent from spatial-index metadata, adds, renames and removes registry rows along with their
 * domain and OGC metadata, builds a constrained spatial table from an ArcGIS feature class, and
 * switches IDENTITY_INSERT. Most methods follow one pattern: record Connection.State, open through
 * OpenConnectionInternal, and get commands from CreateCommand. When that call or the method itself
 * starts _dbTransaction, the method commits or rolls it back and resets it to null. In finally,
 * the connection is closed only if it was closed on entry. Connection, _dbTransaction and
 * _errorMsg are shared with the rest of the class.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Xml;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Seldanix.GISquirrel.Pro.Db.Properties;
using Microsoft.Data.SqlClient;

namespace Seldanix.GISquirrel.Pro.Db;

public partial class DbMssql : DatabaseClass<SqlConnection, SqlConnectionStringBuilder, SqlTransaction, SqlCommand,
    SqlParameter, SqlDataReader, SqlDataAdapter, DbColumn, SqlDbType>
{
    /// <summary>
    /// Looks up the tessellation bounding box of the spatial index on the table's geometry column.
    /// If no box is found, it hands the same command to CreateSpatialIndex, passing envelope by
    /// reference so that call can set it. Any exception is replaced by
    /// GetBoundingBoxOfSpatialReference, so the caller always receives a geometry and never an
    /// error.
    /// </summary>
    private Envelope EnvelopeFromSpatialIndex(GISquirrelTableInfo tableInfo)
    {
        // Stays null when tableInfo or Connection is null, or when nothing assigns it, and then
        // the final return gives an empty envelope.
        Envelope envelope = default;
        if (tableInfo is not null && Connection is not null)
        {
            // Remembered so the finally block restores a connection that was closed on entry,
            // while leaving an already open one open for the caller.
            ConnectionState previousState = Connection.State;
            try
            {
                OpenConnectionInternal();
                using (var cmd = CreateCommand(out _))
                {
                    // The sys catalog views store bare names, so quoted identifiers such as [dbo]
                    // are unquoted before comparison; a quoted value would never match.
                    var prmTableSchema = new SqlParameter(ParameterName("tableSchema"),
                        UnquoteIdentifier(tableInfo.DataSourceSchema));
                    var prmTableName = new SqlParameter(ParameterName("tableName"),
                        UnquoteIdentifier(tableInfo.DataSource));
                    var prmGeometryColumn = new SqlParameter(ParameterName("geometryColumn"),
                        UnquoteIdentifier(tableInfo.GeometryColumn));
                    cmd.Parameters.AddRange(new[] { prmTableSchema, prmTableName, prmGeometryColumn });
                    // Joins tessellation rows to their table, the indexed column and that column's
                    // name, filtered by schema, table and column. There is no ORDER BY, and only
                    // the first row is read, so with several spatial indexes on one column the
                    // chosen box is whichever row comes first.
                    cmd.CommandText =
                        "SELECT sit.[bounding_box_xmin],sit.[bounding_box_ymin],sit.[bounding_box_xmax],sit.[bounding_box_ymax] " +
                        "FROM [sys].[spatial_index_tessellations] sit " +
                        "INNER JOIN [sys].[tables] t ON t.[object_id] = sit.[object_id] " +
                        "INNER JOIN [sys].[index_columns] ic ON ic.[index_id] = sit.[index_id] AND ic.[object_id] = sit.[object_id] " +
                        "INNER JOIN [sys].[all_columns] c ON c.[column_id] = ic.[column_id] AND c.[object_id] = ic.[object_id] " +
                        $"WHERE OBJECT_SCHEMA_NAME(t.[object_id]) = {prmTableSchema.ParameterName} AND t.[name] = {prmTableName.ParameterName} AND c.[name] = {prmGeometryColumn.ParameterName}";
                    using (var rs = cmd.ExecuteReader())
                    {
                        // All four bounds must be non-null; GetDouble throws on a NULL column, and
                        // that would drop into the fallback catch.
                        if (rs.Read() && !rs.IsDBNull(0) && !rs.IsDBNull(1) && !rs.IsDBNull(2) && !rs.IsDBNull(3))
                        {
                            // A positive Srid builds a real spatial reference. Srid 0 or negative
                            // gets an unknown coordinate system, so the envelope still carries
                            // coordinates without a projection.
                            var eb = new EnvelopeBuilderEx(rs.GetDouble(0), rs.GetDouble(1), rs.GetDouble(2),
                                rs.GetDouble(3), tableInfo.Srid > 0 ? SpatialReferenceBuilder.CreateSpatialReference(tableInfo.Srid) :
                                    ArcGIS.Core.Internal.CIM.CIMGeomertyHelper.ToCoreSpatialReference(new ArcGIS.Core.Internal.CIM.UnknownCoordinateSystem()));
                            eb.HasZ = tableInfo.HasZ;
                            eb.HasM = tableInfo.HasM;
                            envelope = eb.ToGeometry();
                            rs.Close();
                        }
                        else
                        {
                            // The reader is closed before the same command is reused, because a
                            // SqlConnection without multiple active result sets cannot run a
                            // second command while a reader is open.
                            rs.Close();
                            CreateSpatialIndex(cmd, tableInfo, ref envelope, true);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any failure here, including one from CreateSpatialIndex, yields the spatial
                // reference's bounding box instead of propagating.
                if (tableInfo is not null) return GetBoundingBoxOfSpatialReference(tableInfo);
                throw;
            }
            finally
            {
                if (previousState == ConnectionState.Closed)
                {
                    if (Connection?.State == ConnectionState.Open)
                    {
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
            }
        }

        // Guarantees a non-null result even when the guard skipped all work.
        return envelope ?? EnvelopeBuilderEx.CreateEnvelope();
    }

    /// <summary>
    /// Writes the OGC metadata first, then inserts one row into the feature-class registry table
    /// from tableInfo. Returns true on success. On any error, a transaction this call started is
    /// rolled back, and the exception is rethrown to the outer catch, which swallows it so the
    /// method returns false.
    /// </summary>
    public override bool InsertFeatureClass(GISquirrelTableInfo tableInfo,
        KeyValuePair<string, string>? layerGroup = null)
    {
        if (tableInfo is not null && Connection is not null)
        {
            ConnectionState previousConnectionState = Connection.State;
            try
            {
                OpenConnectionInternal();
                // Declared outside the inner try so the catch can tell whether this call owns the
                // transaction it must roll back.
                bool newTransaction = false;
                try
                {
                    InsertFeatureClassOgc(tableInfo);
                    // When newTransaction comes back true, this method owns _dbTransaction and
                    // must end it on every path.
                    using (var cmd = CreateCommand(out newTransaction, true))
                    {
                        var prmFeatureClassName = new SqlParameter(ParameterName("p0"), tableInfo.Name);
                        // Null or empty editing group and schema values are stored as NULL; for
                        // example, an EditingGroup of "" is written as NULL, not as an empty
                        // string.
                        var prmFeatureClassEditingGroup = string.IsNullOrEmpty(tableInfo.EditingGroup)
                            ? new SqlParameter(ParameterName("p1"), DBNull.Value)
                            : new SqlParameter(ParameterName("p1"), tableInfo.EditingGroup);
                        var prmFeatureClassDataSourceSchema = string.IsNullOrEmpty(tableInfo.DataSourceSchema)
                            ? new SqlParameter(ParameterName("p2"), DBNull.Value)
                            : new SqlParameter(ParameterName("p2"), tableInfo.DataSourceSchema);
                        var prmFeatureClassDataSource =
                            new SqlParameter(ParameterName("p3"), tableInfo.DataSource);
                        // Enums are stored by name, so GeometryType.Polygon is written as the text
                        // "Polygon"; renaming an enum member changes what is stored.
                        var prmFeatureClassDataSourceType = new SqlParameter(ParameterName("p4"),
                            Enum.GetName(tableInfo.DataSourceType));
                        var prmFeatureClassIdColumn = new SqlParameter(ParameterName("p5"), tableInfo.IdColumn);
                        var prmFeatureClassGeometryColumn =
                            new SqlParameter(ParameterName("p6"), tableInfo.GeometryColumn);
                        var prmFeatureClassGeometryType = new SqlParameter(ParameterName("p7"),
                            Enum.GetName(tableInfo.GeometryType));
                        // The metadata parameter is typed as Xml and named after its column rather
                        // than pN, so the text must be well-formed XML or the insert fails.
                        var prmFeatureClassMetadata = CreateParameter(_featureClassMetadataColumn, SqlDbType.Xml,
                            tableInfo.Metadata);
                        var prmFeatureClassSrid = new SqlParameter(ParameterName("p8"), tableInfo.Srid);

                        cmd.Parameters.AddRange(new[]
                        {
                            prmFeatureClassName,
                            prmFeatureClassEditingGroup,
                            prmFeatureClassDataSourceSchema,
                            prmFeatureClassDataSource,
                            prmFeatureClassDataSourceType,
                            prmFeatureClassIdColumn,
                            prmFeatureClassGeometryColumn,
                            prmFeatureClassGeometryType,
                            prmFeatureClassMetadata,
                            prmFeatureClassSrid
                        });
                        // Parameters are matched by name, but the VALUES list must stay in the
                        // same order as the column list above it, or values land in the wrong
                        // columns.
                        cmd.CommandText =
                            $"INSERT INTO {QualifyTableName(FeatureClassTableSchema, _featureClassTableName)} " +
                            $"({QuoteIdentifier(_featureClassNameColumn)}," +
                            $"{QuoteIdentifier(_featureClassEditingGroupColumn)}," +
                            $"{QuoteIdentifier(_featureClassDataSourceSchemaColumn)}," +
                            $"{QuoteIdentifier(_featureClassDataSourceColumn)}," +
                            $"{QuoteIdentifier(_featureClassDataSourceTypeColumn)}," +
                            $"{QuoteIdentifier(_featureClassIdColumnColumn)}," +
                            $"{QuoteIdentifier(_featureClassGeometryColumnColumn)}," +
                            $"{QuoteIdentifier(_featureClassGeometryTypeColumn)}," +
                            $"{QuoteIdentifier(_featureClassMetadataColumn)}," +
                            $"{QuoteIdentifier(_featureClassSpatialReferenceColumn)}) " +
                            $"VALUES ({prmFeatureClassName.ParameterName}," +
                            $"{prmFeatureClassEditingGroup.ParameterName}," +
                            $"{prmFeatureClassDataSourceSchema.ParameterName}," +
                            $"{prmFeatureClassDataSource.ParameterName}," +
                            $"{prmFeatureClassDataSourceType.ParameterName}," +
                            $"{prmFeatureClassIdColumn.ParameterName}," +
                            $"{prmFeatureClassGeometryColumn.ParameterName}," +
                            $"{prmFeatureClassGeometryType.ParameterName}," +
                            $"{prmFeatureClassMetadata.ParameterName}," +
                            $"{prmFeatureClassSrid.ParameterName})";
                        cmd.ExecuteNonQuery();
                    }

                    // Clearing the field after commit lets the next operation start its own
                    // transaction instead of reusing a finished one.
                    if (newTransaction) { _dbTransaction.Commit(); _dbTransaction = null; }
                    return true;
                }
                catch (Exception)
                {
                    if (newTransaction)
                    {
                        _dbTransaction.Rollback();
                        _dbTransaction = null;
                    }

                    // Rethrown only so the outer catch can swallow it; callers see a false return,
                    // not the exception.
                    throw;
                }
            }
            catch (Exception)
            {
                // ignored
            }
            finally
            {
                if (previousConnectionState == ConnectionState.Closed)
                {
                    if (Connection?.State == ConnectionState.Open)
                    {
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
            }
        }

        return false;
    }

    /// <summary>
    /// Updates the registry row identified by originalFeatureClassName, repoints domain rows to the
    /// new name, and then updates OGC metadata when that setting is on, all in one transaction. The
    /// registry must hold exactly one row under the old name; otherwise everything is rolled back
    /// and false is returned. Exceptions are rethrown after rollback.
    /// </summary>
    public override bool UpdateFeatureClass(GISquirrelTableInfo tableInfo, string originalFeatureClassName)
    {
        if (tableInfo is not null && Connection is not null)
        {
            ConnectionState previousConnectionState = Connection.State;
            bool newTransaction = true;
            try
            {
                OpenConnectionInternal();
                using (var cmd = CreateCommand(out newTransaction, true))
                {
                    string newFClassName = null;
                    // A rename is detected only when the original name is non-empty and differs by
                    // ordinal, case-sensitive comparison; "Roads" and "roads" count as a rename.
                    if (!string.IsNullOrEmpty(originalFeatureClassName) &&
                        !string.Equals(originalFeatureClassName, tableInfo.Name))
                    {
                        newFClassName = tableInfo.Name;
                        // tableInfo.Name is set to the old name so CountFeatureClass checks the
                        // existing row. If the count is not 1, tableInfo.Name keeps the old name
                        // on return.
                        tableInfo.Name = originalFeatureClassName;
                    }

                    if (CountFeatureClass(tableInfo) == 1)
                    {
                        if (!string.IsNullOrEmpty(newFClassName))
                        {
                            // The new name is restored before the parameters are built, so SET
                            // writes the new name while WHERE still matches the old one.
                            tableInfo.Name = newFClassName;
                        }

                        string originalSchema = null;
                        string originalTable = null;
                        string originalColumn = null;
                        // The OGC key is read before the update, since it is looked up by the
                        // original name that the registry row is about to lose.
                        if (Settings.Default.MaintainOgcMetadata)
                        {
                            GetFeatureClassOgcKey(originalFeatureClassName, out originalSchema, out originalTable,
                                out originalColumn);
                        }

                        var prmName = new SqlParameter(ParameterName(_featureClassNameColumn), tableInfo.Name);
                        var prmEditingGroup = new SqlParameter(ParameterName(_featureClassEditingGroupColumn),
                            tableInfo.EditingGroup);
                        // A parameter whose Value is null is treated by SqlClient as not supplied,
                        // so null becomes DBNull. Unlike the insert path, an empty string is
                        // stored as an empty string here.
                        if (prmEditingGroup.Value is null) prmEditingGroup.Value = DBNull.Value;
                        var prmDataSourceSchema = new SqlParameter(ParameterName(_featureClassDataSourceSchemaColumn), tableInfo.DataSourceSchema);
                        if (prmDataSourceSchema.Value is null) prmDataSourceSchema.Value = DBNull.Value;
                        var prmDataSource = new SqlParameter(ParameterName(_featureClassDataSourceColumn),
                            tableInfo.DataSource);
                        var prmDataSourceType = new SqlParameter(ParameterName(_featureClassDataSourceTypeColumn),
                            Enum.GetName(tableInfo.DataSourceType));
                        var prmIdColumn = new SqlParameter(ParameterName(_featureClassIdColumnColumn),
                            tableInfo.IdColumn);
                        var prmGeometryColumn = new SqlParameter(ParameterName(_featureClassGeometryColumnColumn),
                            tableInfo.GeometryColumn);
                        var prmGeometryTypeName =
                            new SqlParameter(ParameterName(_featureClassGeometryTypeColumn),
                                Enum.GetName(tableInfo.GeometryType));
                        var prmSpatialReference =
                            new SqlParameter(ParameterName(_featureClassSpatialReferenceColumn), tableInfo.Srid);
                        var prmMetadata = CreateParameter(_featureClassMetadataColumn, SqlDbType.Xml,
                            tableInfo.Metadata);
                        var prmOriginalFeatureClassName =
                            new SqlParameter(ParameterName("originalName"), originalFeatureClassName);
                        cmd.Parameters.AddRange(new[]
                        {
                            prmName, prmEditingGroup, prmDataSourceSchema, prmDataSource, prmDataSourceType,
                            prmIdColumn, prmGeometryColumn, prmGeometryTypeName, prmSpatialReference, prmMetadata,
                            prmOriginalFeatureClassName
                        });
                        cmd.CommandText = $"UPDATE {QualifyTableName(FeatureClassTableSchema, _featureClassTableName)} " +
                                          $"SET {QuoteIdentifier(_featureClassNameColumn)} = {prmName.ParameterName}," +
                                          $"{QuoteIdentifier(_featureClassEditingGroupColumn)} = {prmEditingGroup.ParameterName}," +
                                          $"{QuoteIdentifier(_featureClassDataSourceSchemaColumn)} = {prmDataSourceSchema.ParameterName}," +
                                          $"{QuoteIdentifier(_featureClassDataSourceColumn)} = {prmDataSource.ParameterName}," +
                                          $"{QuoteIdentifier(_featureClassDataSourceTypeColumn)} = {prmDataSourceType.ParameterName}," +
                                          $"{QuoteIdentifier(_featureClassIdColumnColumn)} = {prmIdColumn.ParameterName}," +
                                          $"{QuoteIdentifier(_featureClassGeometryColumnColumn)} = {prmGeometryColumn.ParameterName}," +
                                          $"{QuoteIdentifier(_featureClassGeometryTypeColumn)} = {prmGeometryTypeName.ParameterName}," +
                                          $"{QuoteIdentifier(_featureClassSpatialReferenceColumn)} = {prmSpatialReference.ParameterName}," +
                                          $"{QuoteIdentifier(_featureClassMetadataColumn)} = {prmMetadata.ParameterName} " +
                                          $" WHERE {QuoteIdentifier(_featureClassNameColumn)} = {prmOriginalFeatureClassName.ParameterName}";
                        cmd.ExecuteNonQuery();

                        // Reuses the already attached name parameters, so every domain row bound
                        // to the old name follows the rename within the same transaction.
                        cmd.CommandText = $"UPDATE {QualifyTableName(DomainsTableSchema, _domainsTableName)} " +
                                          $"SET {QuoteIdentifier(_domainFeatureClassNameColumn)} = {prmName.ParameterName} " +
                                          $"WHERE {QuoteIdentifier(_domainFeatureClassNameColumn)} = {prmOriginalFeatureClassName.ParameterName} ";
                        cmd.ExecuteNonQuery();

                        if (Settings.Default.MaintainOgcMetadata)
                        {
                            UpdateFeatureClassOgc(tableInfo, tableInfo.DataSourceCatalog, originalSchema,
                                originalTable, originalColumn);
                        }

                        if (newTransaction && _dbTransaction is not null)
                        {
                            _dbTransaction.Commit();
                            _dbTransaction = null;
                        }

                        return true;
                    }

                    // Reached when the row count is 0 or more than 1; nothing is kept, and the
                    // method falls through to return false.
                    if (newTransaction && _dbTransaction is not null)
                    {
                        _dbTransaction.Rollback();
                        _dbTransaction = null;
                    }
                }
            }
            catch (Exception)
            {
                // A failure during rollback is ignored so that the original exception is the one
                // rethrown.
                if (newTransaction && _dbTransaction is not null)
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

                throw;
            }
            finally
            {
                if (previousConnectionState == ConnectionState.Closed)
                {
                    if (Connection?.State == ConnectionState.Open)
                    {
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
            }
        }

        return false;
    }

    /// <summary>
    /// Finds coded-value lookup tables that only this feature class references, and reads its OGC
    /// key. It then deletes the registry row, asks the user for each lookup table whether to drop
    /// it, and removes the OGC metadata. All of this runs in one transaction, and an error rolls it
    /// back and rethrows.
    /// </summary>
    public override bool DeleteFeatureClass(GISquirrelTableInfo tableInfo)
    {
        if (tableInfo is not null && Connection is not null)
        {
            ConnectionState previousConnectionState = Connection.State;
            bool newTransaction = true;
            try
            {
                OpenConnectionInternal();
                using (var tbl = new DataTable())
                {
                    using (var cmd = CreateCommand(out newTransaction, true))
                    {
                        var prmName = new SqlParameter(ParameterName("dbFClassName"), tableInfo.Name);
                        cmd.Parameters.Add(prmName);
                        // Selects lookup tables from coded domains of this feature class. The
                        // domain type is matched case-insensitively through LOWER and '%coded%'.
                        // NOT EXISTS drops any lookup table also referenced by a different feature
                        // class. QUOTENAME returns "[schema].[name]" strings ready to use in DROP
                        // TABLE.
                        cmd.CommandText = $"SELECT DISTINCT QUOTENAME(d.{_lutSchemaColumn}) + '.' + QUOTENAME(d.{_lutNameColumn}) AS del_lut " +
                                          $"FROM {QualifyTableName(DomainsTableSchema, _domainsTableName)} d " +
                                          $"WHERE LOWER(d.{_domainTypeColumn}) LIKE '%coded%' " +
                                          "AND NOT EXISTS (SELECT d2." + QuoteIdentifier(_domainFeatureClassNameColumn) + " FROM " + QualifyTableName(DomainsTableSchema, _domainsTableName) + " d2 " +
                                          $"WHERE d2.{QuoteIdentifier(_lutSchemaColumn)} = d.{QuoteIdentifier(_lutSchemaColumn)} " +
                                          $"AND d2.{QuoteIdentifier(_lutNameColumn)} = d.{QuoteIdentifier(_lutNameColumn)} " +
                                          "AND d2." + QuoteIdentifier(_domainFeatureClassNameColumn) + " <> d." + QuoteIdentifier(_domainFeatureClassNameColumn) + ") AND d." + QuoteIdentifier(_domainFeatureClassNameColumn) + " = " + prmName.ParameterName;
                        // The names are collected in full first, because the reader must be closed
                        // before the same command runs the DELETE and DROP statements.
                        var lutTablesToDelete = new List<string>();
                        using (var rs = cmd.ExecuteReader())
                        {
                            while (rs.Read())
                            {
                                if (!rs.IsDBNull(0)) lutTablesToDelete.Add(rs.GetString(0));
                            }
                        }

                        // Read before the registry row is deleted, because the key is found
                        // through the feature-class name.
                        GetFeatureClassOgcKey(tableInfo.Name, out var originalSchema, out var originalTable,
                            out var originalColumn);
                        cmd.CommandText =
                            $"DELETE FROM {QualifyTableName(FeatureClassTableSchema, _featureClassTableName)} " +
                            $"WHERE {QuoteIdentifier(_featureClassNameColumn)} = {prmName.ParameterName}";
                        cmd.ExecuteNonQuery();
                        foreach (string ldel in lutTablesToDelete)
                        {
                            // The prompt defaults to No. The drop runs inside the open
                            // transaction, so a later failure rolls the drop back as well, since
                            // SQL Server DDL is transactional.
                            if (MapHelpers.ShowMessageBox(string.Format(Resources.PromptDropLookupTable, ldel),
                                    Resources.ApplicationName, MessageBoxButton.YesNo, MessageBoxImage.Question,
                                    MessageBoxResult.No) == MessageBoxResult.Yes)
                            {
                                cmd.CommandText = "DROP TABLE " + ldel;
                                cmd.ExecuteNonQuery();
                            }
                        }

                        // The connection's current database is passed as the catalog that
                        // identifies the OGC metadata entry.
                        DeleteFeatureClassOgc(Connection.Database, originalSchema, originalTable, originalColumn);

                         if (newTransaction && _dbTransaction is not null)
                        {
                            _dbTransaction.Commit();
                            _dbTransaction = null;
                        }

                        return true;
                    }
                }
            }
            catch (Exception)
            {
                if (newTransaction)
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

                throw;
            }
            finally
            {
                if (previousConnectionState == ConnectionState.Closed)
                {
                    if (Connection?.State == ConnectionState.Open)
                    {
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
            }
        }

        return false;
    }

    /// <summary>
    /// Creates a new SQL Server table for fClass and adds its primary key and extra definition
    /// commands. It then adds CHECK constraints on geometry type, SRID and dimensions, and
    /// optionally a spatial index, inside a serializable transaction it starts when none is active.
    /// Afterwards it refreshes tableInfo.FieldInfo. Errors are stored in _errorMsg and reported as
    /// false.
    /// </summary>
    public override async Task<bool> CreateSpatialTable(GISquirrelTableInfo tableInfo, FeatureClass fClass, bool createSpatialIndex, bool showMsg = true)
    {
        if (tableInfo is not null && fClass is not null && Connection is not null)
        {
            ConnectionState previousConnectionState = Connection.State;
            bool newTransaction = false;
            try
            {
                OpenConnectionInternal();
                // With Srid 0 or negative, spatRef is null: the extent is not projected, and any
                // fallback envelope has no spatial reference.
                SpatialReference spatRef = tableInfo.Srid > 0 ? SpatialReferenceBuilder.CreateSpatialReference(tableInfo.Srid) : null;
                bool hasM = false;
                bool hasZ = false;
                IReadOnlyList<Field> fields = null;
                Envelope envelope = null;
                // ArcGIS Pro requires definition and geometry calls to run on its main CIM thread,
                // so they go through QueuedTask, and the results are copied out through captured
                // locals.
                await QueuedTask.Run(() =>
                {
                    FeatureClassDefinition fDef = fClass.GetDefinition();
                    fields = fDef.GetFields();
                    envelope = fDef.GetExtent();
                    // Projects only when spatRef exists and differs; a null spatRef makes the
                    // expression null rather than false, so no projection happens.
                    if (spatRef?.IsEqual(envelope.SpatialReference, false) == false)
                    {
                        envelope = (Envelope)GeometryEngine.Instance.Project(envelope, spatRef);
                    }

                    hasM = fDef.HasM();
                    hasZ = fDef.HasZ();
                });
                var defCommands = new List<string>();
                // Besides returning column definitions, this call may add follow-up SQL to
                // defCommands, which runs after the primary key is created.
                var columnSpecs = await GetListOfDbCreateTableFields(tableInfo, fields, defCommands);

                // If a transaction is already open, this method joins it and leaves its commit or
                // rollback to whoever began it.
                newTransaction = _dbTransaction == null;
                if (newTransaction)
                {
                    _dbTransaction = Connection.BeginTransaction(IsolationLevel.Serializable);
                }

                using var cmd = CreateCommand(out _,
                    sql: $"CREATE TABLE {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource)} ({string.Join(",", columnSpecs.ToArray())})");
                try
                {
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = $"ALTER TABLE {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource)} " +
                                      $"ADD PRIMARY KEY ({QuoteIdentifier(tableInfo.IdColumn)})";
                    cmd.ExecuteNonQuery();
                    defCommands.ForEach(dc =>
                    {
                        cmd.CommandText = dc;
                        cmd.ExecuteNonQuery();
                    });
                    // Each suffix completes the constraint name and must close the bracket opened
                    // here, and the trailing ")" is appended at execution. For example, schema
                    // dbo, table Roads, column Shape and type Point give
                    // CK_dbo_Roads_enforce_geotype_Shape checking STGeometryType()='Point'.
                    string checkConstraint = "ALTER TABLE " + QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource) +
                                             " WITH CHECK " +
                                             $"ADD CONSTRAINT [CK_{UnquoteIdentifier(tableInfo.DataSourceSchema)}_{UnquoteIdentifier(tableInfo.DataSource)}_enforce_";
                    string constraintSuffix = string.Empty;
                    // Geometry types not listed get no geometry-type constraint, but the SRID and
                    // dimension constraints below still apply.
                    switch (tableInfo.GeometryType)
                    {
                        case GeometryType.Point:
                            constraintSuffix = string.Format("geotype_{0}] CHECK ({1}.STGeometryType()='Point'",
                                UnquoteIdentifier(tableInfo.GeometryColumn), QuoteIdentifier(tableInfo.GeometryColumn));
                            break;
                        case GeometryType.Multipoint:
                            constraintSuffix = string.Format("geotype_{0}] CHECK ({1}.STGeometryType()='MultiPoint'",
                                UnquoteIdentifier(tableInfo.GeometryColumn), QuoteIdentifier(tableInfo.GeometryColumn));
                            break;
                        // The suffix match also admits the multi-part form: '%LineString' accepts
                        // MultiLineString, just as '%Polygon' below accepts MultiPolygon.
                        case GeometryType.Polyline:
                            constraintSuffix =
                                string.Format(
                                    "geotype_{0}] CHECK ({1}.STGeometryType() LIKE '%LineString'",
                                    UnquoteIdentifier(tableInfo.GeometryColumn), QuoteIdentifier(tableInfo.GeometryColumn));
                            break;
                        case GeometryType.Polygon:
                            constraintSuffix =
                                string.Format(
                                    "geotype_{0}] CHECK ({1}.STGeometryType() LIKE '%Polygon'",
                                    UnquoteIdentifier(tableInfo.GeometryColumn), QuoteIdentifier (tableInfo.GeometryColumn));
                            break;
                    }

                    if (!string.IsNullOrEmpty(constraintSuffix))
                    {
                        cmd.CommandText = checkConstraint + constraintSuffix + ")";
                        cmd.ExecuteNonQuery();
                    }

                    // Always added, even for Srid 0, in which case every stored geometry must have
                    // STSrid 0.
                    constraintSuffix = string.Format("srid_{0}] CHECK ({1}.STSrid={2}",
                        UnquoteIdentifier(tableInfo.GeometryColumn),
                        QuoteIdentifier(tableInfo.GeometryColumn),
                        tableInfo.Srid);
                    cmd.CommandText = checkConstraint + constraintSuffix + ")";
                    cmd.ExecuteNonQuery();

                    // Checks only the first point of the first sub-geometry. For example, hasZ
                    // false and hasM false give "Z IS NULL AND ... M IS NULL", while hasM true
                    // leaves M unconstrained.
                    constraintSuffix = string.Format("dims_{0}] CHECK ({1}.STGeometryN(1).STPointN(1).Z IS {2}",
                        UnquoteIdentifier(tableInfo.GeometryColumn),
                        QuoteIdentifier(tableInfo.GeometryColumn),
                        hasZ ? "NOT NULL" : "NULL");
                    if (!hasM)
                    {
                        constraintSuffix = string.Format(
                            "{0} AND {1}.STGeometryN(1).STPointN(1).M IS NULL",
                            constraintSuffix,
                            QuoteIdentifier(tableInfo.GeometryColumn));
                    }

                    cmd.CommandText = checkConstraint + constraintSuffix + ")";
                    cmd.ExecuteNonQuery();

                    // Falls back to an empty envelope so the spatial index call always receives a
                    // non-null value.
                    envelope ??= EnvelopeBuilderEx.CreateEnvelope(spatRef);

                    // The result replaces envelope. A null result aborts with the message
                    // CreateSpatialIndex left in _errorMsg, or a generic text, which triggers
                    // rollback below.
                    if (createSpatialIndex && (envelope = await CreateSpatialIndex(tableInfo, envelope, false)) is null)
                    {
                        throw new Exception(string.IsNullOrEmpty(_errorMsg)
                            ? "Failed to create spatial index."
                            : _errorMsg);
                    }

                    if (newTransaction)
                    {
                        _dbTransaction.Commit();
                        _dbTransaction = null;
                    }

                    // Read after commit so the field info reflects the table as created,
                    // constraints included.
                    tableInfo.FieldInfo = await GetFieldInfoAsync(tableInfo);

                    return true;
                }
                catch (Exception) when (newTransaction)
                {
                    _dbTransaction.Rollback();
                    _dbTransaction = null;
                    throw;
                }
            }
            catch (Exception x)
            {
                // The message is kept for the caller, and the method returns false instead of
                // throwing.
                _errorMsg = x.Message;
            }
            finally
            {
                if (previousConnectionState == ConnectionState.Closed)
                {
                    if (Connection?.State == ConnectionState.Open)
                    {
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
            }
        }

        return false;
    }

    /// <summary>
    /// Issues SET IDENTITY_INSERT for the table: value true sends ON, which allows explicit values
    /// in the identity column, and false sends OFF. The setting is session-scoped, so it runs only
    /// on an already open connection and does nothing otherwise. SQL Server allows only one table
    /// per session to have it ON at a time.
    /// </summary>
    public override void AutoIncrementPk(GISquirrelTableInfo tableInfo, bool value)
    {
        if (Connection is not null)
        {
            try
            {
                if (Connection.State == ConnectionState.Open)
                {
                    using (var cmd = CreateCommand(out _,
                               sql: "SET IDENTITY_INSERT " +
                                            QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource) + " " +
                                            (value ? "ON" : "OFF")))
                    {
                        cmd.ExecuteNonQuery();
                    }
                }
            }

            catch (Exception)
            {
                throw;
            }
        }
    }
}
