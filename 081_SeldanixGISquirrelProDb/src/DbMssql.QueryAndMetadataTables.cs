/*
 * Reads SQL Server tables into DataTables for a GIS add-in, and creates the feature-class
 * metadata, OGC geometry-columns and domain tables that it relies on. ExecuteQuery builds a SELECT
 * from a query filter, an optional spatial bound and an ordering, and runs it under _semaphore.
 * While it fills the table it converts GUIDs, decimals and geometry blobs, and GetGeometry later
 * turns a row's geometry value into an ArcGIS geometry. Each create method opens the connection if
 * needed, runs its DDL, commits or rolls back any transaction it started in _dbTransaction, and
 * closes the connection only if it was closed before. CreateDomainsTable adds a foreign key to the
 * metadata table, so CreateMetadataTable must run first.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;

namespace Seldanix.GISquirrel.Pro.Db
{
    public partial class DbMssql : DatabaseClass<SqlConnection, SqlConnectionStringBuilder, SqlTransaction, SqlCommand, SqlParameter, SqlDataReader, SqlDataAdapter, DbColumn, SqlDbType>
    {
        /// <summary>
        /// Returns one object ID per row in read order, using -1 where the value is null. It also
        /// fills resultTable with converted values and passes the selected column names out through
        /// columns. If qf, tableInfo or resultTable is null, or there is no Connection, no SQL runs
        /// and the method returns an empty list and an empty columns list.
        /// </summary>
        public override List<int> ExecuteQuery(QueryFilter qf, GISquirrelTableInfo tableInfo, string orderBy, DataTable resultTable, out List<string> columns)
        {
            List<int> objectIds = new();

            if (qf is not null && tableInfo is not null && resultTable is not null && Connection != null)
            {
                // Serializes queries on this instance. The outer finally releases it on every path
                // after this wait, including the early evaluation return and rethrown exceptions.
                _semaphore.Wait();

                try
                {
                    // Only the rows are cleared here; the columns are rebuilt later from the
                    // reader's schema.
                    resultTable.Clear();

                    // The returned builder holds only the select list. That is why the SELECT
                    // keyword is inserted at position 0 and the FROM clause is appended after it.
                    StringBuilder sb = BuildTargettList(qf, tableInfo, out columns);

                    // When the evaluation time has elapsed, an empty list comes back before any
                    // SQL runs. The table is already cleared by then, and columns is whatever
                    // BuildTargettList produced.
                    if (Licence.Instance.EvaluationTimeElapsed)
                    {
                        return new List<int>();
                    }
                    else
                    {
                        if (!Licence.Instance.IsLicensed)
                        {
                            // Unlicensed use limits the row count with TOP. For example, an
                            // evaluation limit of 500 makes the statement start with "SELECT TOP
                            // 500" followed by the select list.
                            sb.Insert(0, $"SELECT TOP {Licence.Instance.EvaluationLimitRecords}");
                        }
                        else
                        {
                            sb.Insert(0, "SELECT");
                        }

                        // from table path
                        ParseTableName(tableInfo.TableName, out _, out string schema, out string table);

                        // ParseTableName splits tableInfo.TableName into parts; only the schema
                        // and table name are used, and the first output is discarded.
                        sb.Append($"FROM {QualifyTableName(schema, table, true)}");

                        // Add NOLOCK to allow it to read from outside transactions
                        sb.Append(" WITH (NOLOCK)");

                        // query filter
                        StringBuilder whereClause = new();
                        // A non-empty WhereClause takes precedence, and its text is inserted
                        // verbatim. Object IDs are used only when WhereClause is null or empty.
                        // With the IDs 3, 7 and 9, the condition becomes "<object id field> IN
                        // (3,7,9)". If both are empty, no attribute condition is added.
                        if (!string.IsNullOrEmpty(qf.WhereClause))
                        {
                            whereClause.Append(qf.WhereClause);
                        }
                        else if (qf.ObjectIDs.Count() > 0)
                        {
                            whereClause.Append($"{tableInfo.FieldInfo.ObjectIdField} IN ({string.Join(",", qf.ObjectIDs)})");
                        }

                        // spatial filter
                        List<SqlParameter> parameters = new();
                        if (qf is SpatialQueryFilter sqf)
                        {
                            // GetBoundingQuery receives the parameter list by reference and may
                            // add SqlParameters to it. Those parameters are attached to the
                            // command before it executes.
                            string boundingQuery = GetBoundingQuery(sqf, tableInfo, ref parameters);
                            if (!string.IsNullOrEmpty(boundingQuery))
                            {
                                // The spatial condition is joined with AND only when an attribute
                                // condition already exists. For example, "A = 1" and a bound B
                                // give "A = 1 AND B", while B on its own stays B.
                                whereClause.Append(whereClause.Length > 0 ? " AND " + boundingQuery : boundingQuery);
                            }
                        }

                        // attrinbute filter && spatial filter
                        if (whereClause.Length > 0)
                        {
                            sb.Append($" WHERE {whereClause}");
                        }

                        // order by
                        if (!string.IsNullOrEmpty(orderBy))
                        {
                            // orderBy is appended verbatim after any WHERE clause, so it must be
                            // valid T-SQL for this table.
                            sb.Append($" ORDER BY {orderBy}");
                        }

                        // Remembering the state lets the finally block close only a connection
                        // that this call opened, and leave a caller's open connection alone.
                        ConnectionState oldState = Connection.State;

                        try
                        {
                            OpenConnectionInternal();

                            using SqlCommand cmd = CreateCommand(out bool newTransaction, false, sb.ToString());

                            // Only the spatial filter adds parameters, so a purely attribute-based
                            // query runs without any.
                            if (parameters.Any())
                            {
                                cmd.Parameters.AddRange(parameters.ToArray());
                            }

                            using SqlDataReader reader = cmd.ExecuteReader();

                            // This local function captures reader. It writes a geometry converted
                            // from the raw bytes into values at each given ordinal, or null where
                            // the column holds SQL NULL.
                            void ReadGeometryColumns(List<int> ordinals, object[] values)
                            {
                                foreach (int ordinal in ordinals)
                                {
                                    SqlBytes sqlBytes = reader.GetSqlBytes(ordinal);
                                    values[ordinal] = sqlBytes.IsNull ? null : _sqlBytesReader.Read(sqlBytes.Value);
                                }
                            }

                            try
                            {
                                // An index of -1 means that column was not found. colOrdinals
                                // lists columns copied as plain values, and colOrdinalsGeom lists
                                // geometry columns other than the main shape column. The shape
                                // column is in neither list and is read on its own.
                                int objectIdIndex = -1;
                                int shapeIndex = -1;
                                List<int> colOrdinals = new();
                                List<int> colOrdinalsGeom = new();

                                // schema
                                resultTable.PrimaryKey = null;
                                // The primary key is dropped before the columns are rebuilt, and
                                // it is set again only after all rows are loaded.
                                resultTable.Columns.Clear();
                                ReadOnlyCollection<DbColumn> columnSchema = reader.GetColumnSchema();
                                // Each result column gets a DataColumn at the same position as its
                                // reader ordinal, so value arrays indexed by ordinal line up with
                                // resultTable's columns. The branches are tested in order, so a
                                // column matching the object ID field always keeps its reader type
                                // and goes into colOrdinals.
                                for (int ordinal = 0; ordinal < columnSchema.Count; ordinal++)
                                {
                                    DbColumn c = columnSchema[ordinal];
                                    if (c.ColumnName.Equals(tableInfo.FieldInfo.ObjectIdField, StringComparison.OrdinalIgnoreCase))
                                    {
                                        objectIdIndex = ordinal;
                                        resultTable.Columns.Add(new DataColumn(c.ColumnName, c.DataType));
                                        colOrdinals.Add(ordinal);
                                    }
                                    else if (c.DataTypeName?.EndsWith(GeometryFieldType, StringComparison.OrdinalIgnoreCase) ?? false)
                                    {
                                        // Only the column named by tableInfo.GeometryColumn
                                        // becomes the shape column. Any other geometry column is
                                        // still converted, but through colOrdinalsGeom.
                                        if (string.Equals(c.ColumnName, tableInfo.GeometryColumn, StringComparison.OrdinalIgnoreCase))
                                        {
                                            shapeIndex = ordinal;
                                            resultTable.Columns.Add(new DataColumn(c.ColumnName, typeof(NetTopologySuite.Geometries.Geometry)));
                                        }
                                        else
                                        {
                                            resultTable.Columns.Add(new DataColumn(c.ColumnName, typeof(NetTopologySuite.Geometries.Geometry)));
                                            colOrdinalsGeom.Add(ordinal);
                                        }
                                    }
                                    else if (typeof(Guid).Equals(c.DataType))
                                    {
                                        // GUID columns become strings. The row loops store them in
                                        // "B" format, for example
                                        // {0f8fad5b-d9cb-469f-a165-70867728950e}.
                                        resultTable.Columns.Add(new DataColumn(c.ColumnName, typeof(string)));
                                        colOrdinals.Add(ordinal);
                                    }
                                    else if (typeof(decimal).Equals(c.DataType))
                                    {
                                        // A decimal column is declared as double. The reader's
                                        // decimal value is passed unchanged and is converted to
                                        // the column type when the row is added.
                                        resultTable.Columns.Add(new DataColumn(c.ColumnName, typeof(double)));
                                        colOrdinals.Add(ordinal);
                                    }
                                    else
                                    {
                                        resultTable.Columns.Add(new DataColumn(c.ColumnName, c.DataType));
                                        colOrdinals.Add(ordinal);
                                    }
                                }

                                // rows
                                if (shapeIndex > -1)
                                {
                                    // with geometry
                                    while (reader.Read())
                                    {
                                        // Each array is sized to FieldCount so it can be indexed
                                        // by ordinal. Slots for geometry columns stay null until
                                        // they are filled below.
                                        object[] values = new object[reader.FieldCount];

                                        foreach (int ordinal in colOrdinals)
                                        {
                                            object o = reader.GetValue(ordinal);
                                            if (o is Guid g)
                                            {
                                                values[ordinal] = g.ToString("B");
                                            }
                                            else
                                            {
                                                values[ordinal] = o;
                                            }
                                        }

                                        // Other geometry columns are converted before the shape
                                        // column. No slot is written twice, because the shape
                                        // ordinal is in neither list.
                                        ReadGeometryColumns(colOrdinalsGeom, values);

                                        // remember original ObjectID
                                        objectIds.Add(reader.SafeGetInt(objectIdIndex) ?? -1);

                                        // update geometry
                                        SqlBytes shape = reader.GetSqlBytes(shapeIndex);
                                        // A null shape is stored as null rather than as DBNull, so
                                        // GetGeometry's type checks treat the row as having no
                                        // geometry.
                                        values[shapeIndex] = (shape.IsNull)
                                            ? null
                                            : _sqlBytesReader.Read(shape.Value);

                                        // Rows.Add takes the values in column order, which matches
                                        // the ordinals because the columns were added in reader
                                        // order.
                                        resultTable.Rows.Add(values);
                                    }
                                }
                                else
                                {
                                    // non-spatial
                                    while (reader.Read())
                                    {
                                        // The same as the spatial loop, except that there is no
                                        // shape column. Any other geometry columns are still
                                        // converted through colOrdinalsGeom.
                                        object[] values = new object[reader.FieldCount];

                                        foreach (int ordinal in colOrdinals)
                                        {
                                            object o = reader.GetValue(ordinal);
                                            if (o is Guid g)
                                            {
                                                values[ordinal] = g.ToString("B");
                                            }
                                            else
                                            {
                                                values[ordinal] = o;
                                            }
                                        }

                                        ReadGeometryColumns(colOrdinalsGeom, values);

                                        // remember original ObjectID
                                        objectIds.Add(reader.SafeGetInt(objectIdIndex) ?? -1);

                                        resultTable.Rows.Add(values);
                                    }
                                }

                                // The primary key is set only after all rows are loaded; duplicate
                                // object IDs in the data would make this assignment throw, which
                                // the outer catch passes on to the caller after clearing the table.
                                if (objectIdIndex > -1)
                                {
                                    resultTable.PrimaryKey = new DataColumn[] { resultTable.Columns[objectIdIndex] };
                                }

                                // Returning here runs the enclosing finally blocks in turn: the
                                // reader is disposed, the connection is closed if this call opened
                                // it, and the semaphore is released.
                                return objectIds;
                            }
                            finally
                            {
                                reader?.Dispose();
                            }
                        }
                        finally
                        {
                            // The connection is closed only if it was closed before the call.
                            // Errors from Close are ignored, so they cannot replace the result or
                            // the original exception.
                            if (oldState == ConnectionState.Closed)
                            {
                                if (Connection?.State == ConnectionState.Open)
                                {
                                    try
                                    {
                                        Connection.Close();
                                    }
                                    catch
                                    {
                                        // Error closing connection
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Any failure leaves an empty table and is rethrown, so callers can tell a
                    // failed query from one that matched nothing.
                    objectIds.Clear();
                    resultTable.Clear();
                    columns = new();
                    throw;
                }
                finally
                {
                    _semaphore.Release();
                }
            }

            // Reached only when a precondition failed; columns must still be assigned because it
            // is an out parameter.
            columns = new();
            return objectIds;
        }

        /// <summary>
        /// Returns null when row is null, the geometry column name is empty, spatRef is null, or
        /// the value is neither a NetTopologySuite geometry nor a byte array. A NetTopologySuite
        /// geometry, which is what ExecuteQuery stores, goes straight to BuildGeometry; byte arrays
        /// are decoded first.
        /// </summary>
        public override ArcGIS.Core.Geometry.Geometry GetGeometry(DataRow row, GISquirrelTableInfo tableInfo, ArcGIS.Core.Geometry.SpatialReference spatRef)
        {
            ArcGIS.Core.Geometry.Geometry geometry = null;
            if (row != null)
            {
                if (!string.IsNullOrEmpty(tableInfo?.GeometryColumn) && spatRef != null)
                {
                    var geometryOfTable = row[tableInfo.GeometryColumn] as NetTopologySuite.Geometries.Geometry;
                    if (geometryOfTable != null)
                    {
                        return BuildGeometry(geometryOfTable, spatRef);
                    }
                    // NetTopologySuite
                    else if (row[tableInfo.GeometryColumn] is byte[] wkbBlobg)
                    {
                        var reader = _sqlBytesReader.Read(wkbBlobg);
                        // The SRID is taken from spatRef's WKID before conversion, so the built
                        // geometry carries the requested reference.
                        reader.SRID = spatRef.Wkid;

                        // Only the first coordinate's Z is tested. If it is NaN, the shape is
                        // treated as 2D and goes through BuildGeometry. Otherwise the original
                        // bytes are imported as WKB by the ArcGIS GeometryEngine, which keeps the
                        // Z values.
                        if (Double.NaN.Equals(reader.Coordinate.Z))
                        {
                            return BuildGeometry(reader, spatRef);
                        }
                        else
                        {
                            return ArcGIS.Core.Geometry.GeometryEngine.Instance.ImportFromWKB(
                               ArcGIS.Core.Geometry.WkbImportFlags.WkbImportNonTrusted, wkbBlobg, spatRef);
                        }
                    }
                }
            }
            return geometry;
        }

        /// <summary>
        /// Any message containing "MakeValid" is replaced by the localized resource text. Every
        /// other message, including null or empty, is returned unchanged.
        /// </summary>
        public override string MakeValidMessage(string origMsg)
        {
            if (!string.IsNullOrEmpty(origMsg) && origMsg.Contains("MakeValid"))
            {
                return Properties.Resources.MessageMakeValid;
            }
            return origMsg;
        }

        /// <summary>
        /// Looks up the metadata table under FeatureClassTableSchema, passing ObjectTypes.Both to
        /// ObjectExists.
        /// </summary>
        public override bool HasMetadataTable()
            => ObjectExists(ObjectTypes.Both, FeatureClassTableSchema, _featureClassTableName);

        /// <summary>
        /// Creates the feature-class metadata table and then the OGC table. CreateMetadataTableOgc
        /// returns without throwing on its own failures, so only errors from the CREATE TABLE here
        /// cause the rollback and rethrow.
        /// </summary>
        public override void CreateMetadataTable()
        {
            if (Connection != null)
            {
                ConnectionState cs = Connection.State;

                try
                {
                    OpenConnectionInternal();

                    using SqlCommand cmd = CreateCommand(out bool newTransaction);

                    try
                    {
                        // Only the first piece of TextFieldType, as split by
                        // _textFieldTypeSplitRegex, is quoted and kept, so each column can attach
                        // its own length.
                        string textFieldTypeBase = QuoteIdentifier(_textFieldTypeSplitRegex.Split(TextFieldType).First());

                        // The name column is the primary key, so each feature-class name can
                        // appear only once. Lengths are 128 characters for names, 10 for the data
                        // source type and 50 for the geometry type, and the spatial reference is
                        // stored as an int.
                        cmd.CommandText =
                            $@"CREATE TABLE {QualifyTableName(FeatureClassTableSchema, _featureClassTableName, true)} (
                                {QuoteIdentifier(_featureClassNameColumn)} {textFieldTypeBase}({128}) PRIMARY KEY NOT NULL,
                                {QuoteIdentifier(_featureClassEditingGroupColumn)} {textFieldTypeBase}({128}) NULL,
                                {QuoteIdentifier(_featureClassDataSourceSchemaColumn)} {textFieldTypeBase}({128}) NOT NULL,
                                {QuoteIdentifier(_featureClassDataSourceColumn)} {textFieldTypeBase}({128}) NOT NULL,
                                {QuoteIdentifier(_featureClassDataSourceTypeColumn)} {textFieldTypeBase}({10}) NOT NULL,
                                {QuoteIdentifier(_featureClassIdColumnColumn)} {textFieldTypeBase}({128}) NOT NULL,
                                {QuoteIdentifier(_featureClassGeometryColumnColumn)} {textFieldTypeBase}({128}) NOT NULL,
                                {QuoteIdentifier(_featureClassGeometryTypeColumn)} {textFieldTypeBase}({50}) NOT NULL,
                                {QuoteIdentifier(_featureClassMetadataColumn)} {XMLDataType} NULL,
                                {QuoteIdentifier(_featureClassSpatialReferenceColumn)} int NOT NULL)";
                        cmd.ExecuteNonQuery();

                        CreateMetadataTableOgc(true);

                        // Only a transaction that CreateCommand reported as new is committed.
                        // Clearing _dbTransaction afterwards lets later calls start their own.
                        if (newTransaction)
                        {
                            _dbTransaction!.Commit();
                            _dbTransaction = null;
                        }
                    }
                    catch
                    {
                        if (newTransaction)
                        {
                            _dbTransaction!.Rollback();
                            _dbTransaction = null;
                        }
                        throw;
                    }
                    finally
                    {
                        // The connection is closed only if this call opened it, and errors on
                        // close are ignored.
                        if (cs == ConnectionState.Closed)
                        {
                            if (Connection?.State == ConnectionState.Open)
                            {
                                try
                                {
                                    Connection.Close();
                                }
                                catch
                                {
                                    // Error closing connection
                                }
                            }
                        }
                    }
                }
                catch
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Does anything only when the MaintainOgcMetadata setting is on and a connection exists.
        /// If the table is missing, it is created and SynchronizeFeatureClassesOgc runs. The silent
        /// flag only suppresses the warning shown when the table already exists.
        /// </summary>
        public override void CreateMetadataTableOgc(bool silent = true)
        {
            if (GISquirrel.Pro.Db.Properties.Settings.Default.MaintainOgcMetadata && Connection != null)
            {
                ConnectionState cs = Connection.State;

                try
                {
                    OpenConnectionInternal();

                    if (!ObjectExists(ObjectTypes.Both, OgcMetadataTableSchema, _ogcMetadataTable))
                    {
                        try
                        {
                            using SqlCommand cmd = CreateCommand(out bool newTransaction);

                            try
                            {
                                string textFieldTypeBase = QuoteIdentifier(_textFieldTypeSplitRegex.Split(TextFieldType).First());

                                // The table is keyed by catalog, schema, table name and geometry
                                // column through a clustered primary key. The spatial reference
                                // column reuses the metadata table's column name.
                                cmd.CommandText =
                                    $@"CREATE TABLE {QualifyTableName(OgcMetadataTableSchema, _ogcMetadataTable, true)} (
                                        {QuoteIdentifier($"f_table_catalog")} {textFieldTypeBase}({128}) NOT NULL,
                                        {QuoteIdentifier($"f_table_schema")} {textFieldTypeBase}({128}) NOT NULL,
                                        {QuoteIdentifier($"f_table_name")} {textFieldTypeBase}({256}) NOT NULL,
                                        {QuoteIdentifier($"f_geometry_column")} {textFieldTypeBase}({256}) NOT NULL,
                                        {QuoteIdentifier($"coord_dimension")} {QuoteIdentifier("int")} NOT NULL,
                                        {QuoteIdentifier(_featureClassSpatialReferenceColumn)} {QuoteIdentifier("int")} NOT NULL,
                                        {QuoteIdentifier("geometry_type")} {textFieldTypeBase}({30}) NOT NULL,"
                                    /* https://learn.microsoft.com/en-us/sql/t-sql/statements/create-index-transact-sql?view=sql-server-ver16#spatial-indexes */
                                    + $"CONSTRAINT {QuoteIdentifier($"geometry_columns_pk")} PRIMARY KEY CLUSTERED (" +
                                       $"{QuoteIdentifier($"f_table_catalog")} ASC," +
                                       $"{QuoteIdentifier($"f_table_schema")} ASC," +
                                       $"{QuoteIdentifier($"f_table_name")} ASC," +
                                       $"{QuoteIdentifier($"f_geometry_column")} ASC))";
                                cmd.ExecuteNonQuery();

                                // sync
                                SynchronizeFeatureClassesOgc();
                            }
                            finally
                            {
                                if (cmd != null)
                                {
                                    cmd?.Dispose();
                                }
                            }
                        }
                        catch
                        {
                            throw;
                        }
                    }
                    else
                    {
                        if (!silent)
                        {
                            // Shown only when silent is false; the message text is fixed and does
                            // not depend on the configured schema or table name.
                            MapHelpers.ShowMessageBox($"There already is an object named [{Connection.Database}].[dbo].[geometry_columns].",
                                Properties.Resources.ApplicationName,
                                MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                }
                catch
                {
                    // Any exception, including one from creation or synchronization, ends the
                    // method silently, whatever the value of silent.
                    return;
                }
                finally
                {
                    if (cs == ConnectionState.Closed)
                    {
                        if (Connection?.State == ConnectionState.Open)
                        {
                            try
                            {
                                Connection.Close();
                            }
                            catch
                            {
                                // Error closing connection
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each time the domains table is found, this check also calls
        /// UpdateDomainsTableSchema(false) before returning true.
        /// </summary>
        public override bool HasDomainsTable()
        {
            if (ObjectExists(ObjectTypes.Both, DomainsTableSchema, _domainsTableName))
            {
                UpdateDomainsTableSchema(false);

                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Creates the domains table, then three check constraints, a cascading foreign key to the
        /// metadata table and a trigger, all in one transaction. The table must exist before the
        /// ALTER statements, and the metadata table must exist for the foreign key to be added.
        /// </summary>
        public override void CreateDomainsTable()
        {
            if (Connection != null)
            {
                ConnectionState previousConnectionState = Connection.State;
                try
                {
                    OpenConnectionInternal();

                    bool newTransaction = false;
                    // An existing transaction on this same connection is reused, so this work
                    // joins it. Otherwise a new Serializable transaction named after the method is
                    // started, and only that one is committed or rolled back here.
                    if (_dbTransaction is null || _dbTransaction.Connection != Connection)
                    {
                        _dbTransaction = Connection.BeginTransaction(IsolationLevel.Serializable, nameof(CreateDomainsTable));
                        newTransaction = true;
                    }

                    using SqlCommand cmd = CreateCommand(out _, false);

                    try
                    {
                        string textFieldTypeBase = QuoteIdentifier(_textFieldTypeSplitRegex.Split(TextFieldType).First());
                        string textFieldType = $"{textFieldTypeBase}({128})";

                        string qualifiedDomainTable = QualifyTableName(DomainsTableSchema, _domainsTableName, true);
                        string tryToSquirrelsDomainConstraintBase = DomainsTableSchema + "_arcsquirreldomains";
                        string qualifiedFeatureTable = QualifyTableName(FeatureClassTableSchema, _featureClassTableName, true);

                        // The names are unquoted because INFORMATION_SCHEMA stores bare names, and
                        // passing them as parameters keeps them out of the SQL text.
                        SqlParameter pSchema = new(ParameterName("schemaName"), UnquoteIdentifier(FeatureClassTableSchema));
                        SqlParameter pTable = new(ParameterName("tableName"), UnquoteIdentifier(_featureClassTableName));
                        SqlParameter pColumn = new(ParameterName("columnName"), UnquoteIdentifier(_featureClassNameColumn));
                        cmd.Parameters.AddRange(new[] { pSchema, pTable, pColumn });

                        cmd.CommandText =
                            $@"SELECT [DATA_TYPE],[CHARACTER_MAXIMUM_LENGTH] FROM [INFORMATION_SCHEMA].[COLUMNS] " +
                            $@"WHERE [TABLE_SCHEMA] = {pSchema.ParameterName} AND [TABLE_NAME] = {pTable.ParameterName} AND [COLUMN_NAME] = {pColumn.ParameterName}";

                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            // The feature-class name column in the domains table copies the
                            // metadata name column's actual type, so the foreign key columns
                            // match. For example, DATA_TYPE nvarchar with length 255 yields the
                            // quoted nvarchar followed by "(255)". If no row is found, the default
                            // 128-character type is used.
                            if (reader.Read())
                            {
                                textFieldType = $"{QuoteIdentifier(reader.SafeGetString(0))}({reader.SafeGetInt(1)})";
                            }
                            else
                            {
                                textFieldType = $"{textFieldTypeBase}({128})";
                            }
                        }

                        // The composite primary key on feature class and column name allows one
                        // domain row per field. The range bounds are nullable floats, and the
                        // lookup schema and name are nullable strings.
                        cmd.CommandText =
                            /* "Domain Metadata" table */
                            @$"CREATE TABLE {qualifiedDomainTable} (" +
                            $"{QuoteIdentifier(_domainFeatureClassNameColumn)} {textFieldType} NOT NULL" +
                            $",{QuoteIdentifier(_domainColumnNameColumn)} {textFieldTypeBase} ({128}) NOT NULL" +
                            $",{QuoteIdentifier(_domainTypeColumn)} {textFieldTypeBase} ({20}) NOT NULL" +
                            $",{QuoteIdentifier(_rangeDomainMinValueColumn)} {QuoteIdentifier("float")} NULL" +
                            $",{QuoteIdentifier(_rangeDomainMaxValueColumn)} {QuoteIdentifier("float")} NULL" +
                            $",{QuoteIdentifier(_lutSchemaColumn)} {textFieldTypeBase} ({128}) NULL" +
                            $",{QuoteIdentifier(_lutNameColumn)} {textFieldTypeBase} ({128}) NULL" +
                            $",{QuoteIdentifier(_domainSplitPolicyColumn)} {textFieldTypeBase}({20}) NOT NULL" +
                            $",{QuoteIdentifier(_domainMergePolicyColumn)} {textFieldTypeBase}({20}) NOT NULL" +
                            $",CONSTRAINT {QuoteIdentifier($"PK_{tryToSquirrelsDomainConstraintBase}")}" +
                            $" PRIMARY KEY CLUSTERED " +
                            $"({QuoteIdentifier(_domainFeatureClassNameColumn)}, {QuoteIdentifier(_domainColumnNameColumn)}))";

                        cmd.ExecuteNonQuery();

                        // A coded-value domain must name both a lookup schema and a lookup table.
                        // A range domain must name neither, and its minimum must not exceed its
                        // maximum. Under SQL rules, a NULL bound makes that comparison unknown,
                        // which a CHECK constraint accepts.
                        cmd.CommandText = $"ALTER TABLE {qualifiedDomainTable} " +
                            $" WITH CHECK ADD CONSTRAINT {QuoteIdentifier($"CK_{tryToSquirrelsDomainConstraintBase}_domaintype")} " +
                            $"CHECK (" +
                            $"({QuoteIdentifier(_domainTypeColumn)} = '{EsriEnumValueToName(esriDomainType.esriDTCodedValue)}' " +
                            $"AND {QuoteIdentifier(_lutSchemaColumn)} IS NOT NULL AND {QuoteIdentifier(_lutNameColumn)} IS NOT NULL) " +
                            $"OR ({QuoteIdentifier(_domainTypeColumn)} = '{EsriEnumValueToName(esriDomainType.esriDTRange)}' " +
                            $"AND {QuoteIdentifier(_lutSchemaColumn)} IS NULL AND {QuoteIdentifier(_lutNameColumn)} IS NULL " +
                            $"AND {QuoteIdentifier(_rangeDomainMinValueColumn)} <= {QuoteIdentifier(_rangeDomainMaxValueColumn)})" +
                            $")";

                        cmd.ExecuteNonQuery();

                        // The allowed split-policy values come from EsriEnumToList over
                        // esriSplitPolicyType; the merge-policy constraint below is built the same
                        // way.
                        cmd.CommandText = $"ALTER TABLE {qualifiedDomainTable} " +
                            $"WITH CHECK ADD CONSTRAINT {QuoteIdentifier($"CK_{tryToSquirrelsDomainConstraintBase}_splitpolicy")} " +
                            $"CHECK ({QuoteIdentifier(_domainSplitPolicyColumn)} IN ({EsriEnumToList<ArcGIS.Core.Internal.CIM.esriSplitPolicyType>()}))";

                        cmd.ExecuteNonQuery();

                        cmd.CommandText = $"ALTER TABLE {qualifiedDomainTable} " +
                            $"WITH CHECK ADD CONSTRAINT {QuoteIdentifier($"CK_{tryToSquirrelsDomainConstraintBase}_mergepolicy")} " +
                            $"CHECK ({QuoteIdentifier(_domainMergePolicyColumn)} IN ({EsriEnumToList<ArcGIS.Core.Internal.CIM.esriMergePolicyType>()}))";

                        cmd.ExecuteNonQuery();

                        // Cascading means that deleting or renaming a feature class in the
                        // metadata table deletes or renames its domain rows as well.
                        cmd.CommandText =
                            $@"ALTER TABLE {qualifiedDomainTable} " +
                            $"ADD CONSTRAINT {QuoteIdentifier($"FK_{tryToSquirrelsDomainConstraintBase}_arcsquirrelmetadata")} " +
                            $"FOREIGN KEY({QuoteIdentifier(_domainFeatureClassNameColumn)}) REFERENCES {qualifiedFeatureTable}({QuoteIdentifier(_featureClassNameColumn)}) " +
                            $"ON DELETE CASCADE ON UPDATE CASCADE";
                        cmd.ExecuteNonQuery();

                        // The trigger is created through the same command, and therefore inside
                        // the same transaction as the table.
                        CreateDomainsTableTrigger(cmd);

                        if (newTransaction)
                        {
                            _dbTransaction!.Commit();
                            _dbTransaction = null;
                        }
                    }
                    catch
                    {
                        // Rolling back undoes the table and constraints created so far, because
                        // SQL Server DDL runs inside the transaction.
                        if (newTransaction)
                        {
                            _dbTransaction!.Rollback();
                            _dbTransaction = null;
                        }
                        throw;
                    }
                }
                catch
                {
                    throw;
                }
                finally
                {
                    // The connection is closed only if this call opened it, and errors on close
                    // are ignored.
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
                                // Error closing connection
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each distinct domain of fClass and each field using it, a coded-value or range
        /// domain is created; other domain types are skipped. Returns true on success and false
        /// when an input or the connection is missing. Exceptions are rethrown after rolling back a
        /// transaction this call started.
        /// </summary>
        public override async Task<bool> CreateDomains(GISquirrelTableInfo tableInfo, FeatureClass fClass, bool showMsg = true)
        {
            if (tableInfo is not null && fClass is not null && Connection != null)
            {
                ConnectionState previousConnectionState = Connection.State;
                // The connection is opened outside the try, so a failure here skips both the
                // rollback and the close.
                OpenConnectionInternal();

                bool newTransaction = false;
                if (this._dbTransaction is null || this._dbTransaction.Connection != Connection)
                {
                    _dbTransaction = Connection.BeginTransaction(IsolationLevel.Serializable, nameof(CreateDomains));
                    newTransaction = true;
                }

                try
                {
                    // The work runs on QueuedTask and is awaited, so the commit below happens only
                    // after every domain has been written.
                    await QueuedTask.Run(async () =>
                    {
                        foreach (KeyValuePair<Domain, List<Field>> kvp in await GetDistinctDomains(fClass))
                        {
                            Domain domain = kvp.Key;

                            // Only the first field of each domain gets showMsg. The flag is passed
                            // only to CreateCodedDomain, so a message can appear at most once per
                            // coded domain.
                            bool showMsgHere = showMsg;

                            foreach (Field f in kvp.Value)
                            {
                                if (domain is CodedValueDomain cvd)
                                {
                                    await CreateCodedDomain(tableInfo, fClass, f, cvd, showMsgHere);
                                }
                                else if (domain is RangeDomain rd)
                                {
                                    await CreateRangeDomain(tableInfo, f, rd);
                                }

                                showMsgHere = false;
                            }
                        }
                    });

                    if (newTransaction)
                    {
                        _dbTransaction!.Commit();
                        _dbTransaction = null;
                    }

                    return true;
                }
                catch (Exception)
                {
                    if (newTransaction)
                    {
                        _dbTransaction!.Rollback();
                        _dbTransaction = null;
                    }

                    throw;
                }
                finally
                {
                    // The connection is closed only if it was closed before the call; unlike the
                    // other methods, an error from Close here propagates.
                    if (previousConnectionState == ConnectionState.Closed && Connection != null && Connection.State != ConnectionState.Closed)
                    {
                        Connection.Close();
                    }
                }
            }

            return false;
        }
    }
}
