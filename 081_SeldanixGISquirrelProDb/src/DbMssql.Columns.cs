/*
 * Reads column and geometry metadata from SQL Server tables and views, and builds default-value
 * constraints for imported fields. GetColumns runs one catalog query that marks key-like integer
 * columns and geometry columns, including through views. GetFieldInfo and GetFieldInfoAsync read
 * result-set metadata from an empty query. TryGetTableGeometryType works out a table's geometry
 * column, type, Z, M and SRID from check constraints, and falls back to sampling rows. Each method
 * that touches the shared Connection records its state first and closes it afterwards only if it
 * was closed before the call. TryGetTableGeometryType also holds _semaphore for its whole run.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Seldanix.GISquirrel.Pro.Db.Properties;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Seldanix.GISquirrel.Pro.Db
{
  public partial class DbMssql : DatabaseClass<SqlConnection, SqlConnectionStringBuilder, SqlTransaction, SqlCommand, SqlParameter, SqlDataReader, SqlDataAdapter, DbColumn, SqlDbType>
  {

    #region Overrides

    /// <summary>
    /// Returns a list of columns from a table
    /// </summary>
    /// <param name="schemaName">Schema name of the table to get columns from</param>
    /// <param name="tableName">Table name to get columns from</param>
    /// <returns></returns>
    public override List<ColumnInfo> GetColumns(string schemaName, string tableName)
    {
      // The list stays empty when there is no connection. If the query fails, the catch below
      // rethrows the exception.
      var return_value = new List<ColumnInfo>();

      // With no Connection the method skips the query and returns the empty list.
      if (Connection is not null)
      {

        //check the existing connection state
        var previousConnectionState = Connection.State;
        // The state is captured before opening so the finally block closes only a connection this
        // call opened. A connection the caller already had open stays open.
        try
        {

          //open connection
          OpenConnectionInternal();

          using var cmd = CreateCommand(out _);

          // The geometry type name comes from the same Esri-to-database mapping used elsewhere.
          // The SQL then matches DATA_TYPE against whatever name that mapping gives for Geometry.
          string geom_type = EsriToDbFieldType(ArcGIS.Core.Data.FieldType.Geometry);

          //build new parameters to make the sql string building a little easier
          SqlParameter paramSchemaName = new(ParameterName("schemaName"), schemaName);
          // Schema and table names travel as parameters rather than being spliced into the text.
          // The query text then only embeds the parameter names.
          SqlParameter paramTableName = new(ParameterName("tableName"), tableName);
          SqlParameter paramGeomType = new(ParameterName("geomType"), geom_type);
          // The setting is sent as 1 or 0 because the SQL compares it with the integer 1.
          SqlParameter paramAllowComputedViewKeys = new(ParameterName("AllowComputedViewKeys"), Settings.Default.AllowComputedViewKeys ? 1 : 0);

          // Each parameter is added once, although the SQL refers to each name several times. SQL
          // Server lets one batch reuse a parameter.
          cmd.Parameters.AddRange(new SqlParameter[] { paramSchemaName, paramTableName, paramGeomType, paramAllowComputedViewKeys });


          // cte_triggers counts triggers on the object whose text mentions INSTEAD OF INSERT,
          // UPDATE or DELETE. cte_indexes lists single-column primary keys (1) and unique indexes
          // or constraints (2). td_tables marks a non-nullable int column with such an index as 1
          // and a geometry column as 2. td_views adds the same data for a view's underlying
          // tables. Example: a view column id has no index, so td_tables yields nulls, while its
          // base table's int primary key gives INDEX_TYPE 1 and SPECIAL_COLUMN 1 through COALESCE.
          cmd.CommandText =
            "WITH cte_triggers AS (" +
            "SELECT COUNT(*) AS n " +
            "FROM " +
              "[sys].[triggers] t " +
              "INNER JOIN [sys].[objects] o " +
                "ON t.[parent_id] = o.[object_id] " +
              "INNER JOIN [sys].[schemas] s " +
                "ON o.[schema_id] = s.[schema_id] " +
              "INNER JOIN [sys].[sql_modules] m " +
                "ON t.[object_id] = m.[object_id] " +
            "WHERE s.[name] = " + paramSchemaName.ParameterName + " AND o.[name] = " + paramTableName.ParameterName + " " +
            "AND (PATINDEX('%INSTEAD OF INSERT%', m.[definition]) > 0 " +
                "OR PATINDEX('%INSTEAD OF UPDATE%', m.[definition]) > 0 " +
                "OR PATINDEX('%INSTEAD OF DELETE%', m.[definition]) > 0)" +
              ")," +
              "cte_indexes AS (" +
              "SELECT " +
                "  sch.[name] AS [TABLE_SCHEMA] " +
                ", obj.[name] AS [TABLE_NAME] " +
                ", col.[name] AS [COLUMN_NAME] " +
                ", CASE WHEN ind.[is_primary_key] = 1 THEN 1 WHEN ind.[is_unique] = 1 OR ind.[is_unique_constraint] = 1 THEN 2 ELSE 3 END AS [INDEX_TYPE] " +
              "FROM " +
                "[sys].[indexes] ind " +
                "INNER JOIN [sys].[index_columns] inc " +
                  "ON ind.[object_id] = inc.[object_id] AND ind.[index_id] = inc.[index_id] " +
                "INNER JOIN [sys].[objects] obj " +
                  "ON ind.[object_id] = obj.[object_id] " +
                "INNER JOIN [sys].[schemas] sch " +
                  "ON obj.[schema_id] = sch.[schema_id] " +
                "INNER JOIN [sys].[columns] col " +
                  "ON col.[object_id] = inc.[object_id] AND col.[column_id] = inc.[column_id] " +
              "WHERE " +
              "(ind.[is_primary_key] = 1 OR ind.[is_unique] = 1 OR ind.[is_unique_constraint] = 1) " +
              $"AND sch.[name] = {paramSchemaName.ParameterName} AND obj.[name] = {paramTableName.ParameterName} " +
              "AND (SELECT COUNT(*) FROM [sys].[index_columns] WHERE [object_id] = ind.[object_id] AND [index_id] = ind.[index_id]) = 1" +
              ") " +

            "SELECT " +
            "  td_tables.[COLUMN_NAME] " +
            ", td_tables.[DATA_TYPE] " +
            ", COALESCE(td_tables.[INDEX_TYPE],td_views.[INDEX_TYPE], 3) AS [INDEX_TYPE] " +
            ", COALESCE(td_tables.[SPECIAL_COLUMN],td_views.[SPECIAL_COLUMN]) AS [SPECIAL_COLUMN] " +
            ", [ORDINAL_POSITION] " +
            "FROM (" +
            "SELECT " +
            "  col.[TABLE_SCHEMA] " +
            ", col.[TABLE_NAME] " +
            ", col.[COLUMN_NAME] " +
            ", col.[DATA_TYPE] " +
            ", cte_indexes.[INDEX_TYPE] " +
            ", CASE " +
                "WHEN (COALESCE(cte_indexes.[INDEX_TYPE],3) < 3) " +
                "AND (col.[IS_NULLABLE] = 'NO') AND col.[DATA_TYPE] = 'int' " +
                "THEN 1 " +
                $"WHEN col.[DATA_TYPE] = {paramGeomType.ParameterName} THEN 2 " +
              "END AS [SPECIAL_COLUMN] " +
            ", col.[ORDINAL_POSITION] " +
            "FROM [INFORMATION_SCHEMA].[COLUMNS] col " +
            "LEFT JOIN cte_indexes " +
            "ON col.[TABLE_SCHEMA] = cte_indexes.[TABLE_SCHEMA] AND col.[TABLE_NAME] = cte_indexes.[TABLE_NAME] AND col.[COLUMN_NAME] = cte_indexes.[COLUMN_NAME] " +
            $"WHERE col.[TABLE_SCHEMA] = {paramSchemaName.ParameterName} AND col.[TABLE_NAME] = {paramTableName.ParameterName}) td_tables " +

            "LEFT JOIN (" +
            "SELECT " +
            "  vtu.[VIEW_SCHEMA] " +
            ", vtu.[VIEW_NAME] " +
            ", col.[TABLE_SCHEMA] " +
            ", col.[TABLE_NAME] " +
            ", col.[COLUMN_NAME] " +
            ", col.[DATA_TYPE] " +
            ", coalesce(cte_indexes.[INDEX_TYPE],3) AS [INDEX_TYPE] " +
            ", CASE WHEN col.[DATA_TYPE] = " + paramGeomType.ParameterName + " THEN 2 WHEN col.[DATA_TYPE] = 'int' THEN 1 ELSE NULL END AS [SPECIAL_COLUMN] " +
            "FROM " +
            "cte_triggers," +
            "[INFORMATION_SCHEMA].[COLUMNS] col " +
            "INNER JOIN [INFORMATION_SCHEMA].[VIEW_TABLE_USAGE] vtu " +
            "ON col.[TABLE_SCHEMA] = vtu.[TABLE_SCHEMA] AND col.[TABLE_NAME] = vtu.[TABLE_NAME] " +
            "LEFT JOIN cte_indexes " +
            "ON col.[TABLE_SCHEMA] = cte_indexes.[TABLE_SCHEMA] AND col.[TABLE_NAME] = cte_indexes.[TABLE_NAME] AND col.[COLUMN_NAME] = cte_indexes.[COLUMN_NAME] " +
            $"WHERE vtu.[VIEW_SCHEMA] = {paramSchemaName.ParameterName} AND vtu.[VIEW_NAME] = {paramTableName.ParameterName} " +
            $"AND ((cte_triggers.n = 3) OR (({paramAllowComputedViewKeys.ParameterName} = 1) AND (SELECT COUNT(*) FROM [INFORMATION_SCHEMA].[VIEW_TABLE_USAGE]" +
            $" WHERE [VIEW_SCHEMA] = vtu.[VIEW_SCHEMA] AND [VIEW_NAME] = vtu.[VIEW_NAME]) = 1)) " +
            "UNION " +
            "SELECT " +
            "col.[TABLE_SCHEMA] AS [VIEW_SCHEMA] " +
            ", col.[TABLE_NAME] AS [VIEW_NAME] " +
            ", vcu.[TABLE_SCHEMA] AS [TABLE_SCHEMA] " +
            ", vcu.[TABLE_NAME] AS [TABLE_NAME] " +
            ", col.[COLUMN_NAME] " +
            ", col.[DATA_TYPE] " +
            ", coalesce(cte_indexes.[INDEX_TYPE],3) AS [INDEX_TYPE] " +
            ", CASE " +
            $"WHEN col.[DATA_TYPE] = {paramGeomType.ParameterName} THEN 2 " +
            $"WHEN col.[DATA_TYPE] = 'int' " +
            $"AND ({paramAllowComputedViewKeys.ParameterName} = 1 OR cte_triggers.n = 3 OR COALESCE(cte_indexes.[INDEX_TYPE],3) < 3 OR vcu.[COLUMN_NAME] IS NOT NULL) THEN 1 ELSE NULL END AS [SPECIAL_COLUMN] " +
            "FROM " +
            "cte_triggers, " +
            "[INFORMATION_SCHEMA].[COLUMNS] col " +
            "INNER JOIN [INFORMATION_SCHEMA].[VIEW_COLUMN_USAGE] vcu " +
            "ON col.TABLE_CATALOG = vcu.[VIEW_CATALOG] AND col.[TABLE_SCHEMA] = vcu.[VIEW_SCHEMA] AND col.[TABLE_NAME] = vcu.[VIEW_NAME] AND col.[COLUMN_NAME] = vcu.[COLUMN_NAME] " +
            "LEFT JOIN cte_indexes " +
            "ON col.[TABLE_SCHEMA] = cte_indexes.[TABLE_SCHEMA] AND col.[TABLE_NAME] = cte_indexes.[TABLE_NAME] AND col.[COLUMN_NAME] = cte_indexes.[COLUMN_NAME] " +
            $"WHERE col.[TABLE_SCHEMA] = {paramSchemaName.ParameterName} AND col.[TABLE_NAME] = {paramTableName.ParameterName}) td_views " +
            "ON td_tables.[COLUMN_NAME] = td_views.[COLUMN_NAME] " +
            "ORDER BY [ORDINAL_POSITION]";

          using SqlDataReader reader = cmd.ExecuteReader();

          // Rows arrive sorted by ORDINAL_POSITION, so the list keeps the object's column order.
          while (reader.Read())
          {
            // can't get info from a table without a column or data type
            if (reader.IsDBNull(0) || reader.IsDBNull(1) || reader.IsDBNull(2) || reader.IsDBNull(4))
            {
              // COALESCE with 3 keeps INDEX_TYPE from being null in practice. A missing name, type
              // or ordinal drops the column. A null SPECIAL_COLUMN is handled below instead.
              continue;
            }
            // Nullability, default and size details are not read here; callers that need them must
            // use another source. An index type outside the enum becomes Other, and a null or
            // unknown special-column value becomes None.
            ColumnInfo info = new()
            {
              TableSchema = schemaName,
              TableName = tableName,
              ColumnName = reader.GetString(0),
              DataType = reader.GetString(1),
              IsNullable = true,
              ColumnDefault = null,
              CharacterMaximumLength = null,
              CharacterOctetLength = null,
              NumericPrecision = null,
              IndexType = Enum.IsDefined(typeof(IndexType), reader.GetInt32(2)) ? (IndexType)reader.GetInt32(2) : IndexType.Other,
              SpecialColumn = reader.IsDBNull(3) ? SpecialColumn.None : Enum.IsDefined(typeof(SpecialColumn), reader.GetInt32(3)) ? (SpecialColumn)reader.GetInt32(3) : SpecialColumn.None,
              OrdinalPosition = reader.GetInt32(4)
            };

            // Schema and table are copied from the arguments rather than read from the row. For a
            // view they are therefore the view's own names.
            return_value.Add(info);
          }
        }
        catch (Exception)
        {
          // The rethrown exception still passes through the finally block. A connection opened
          // here is therefore closed before the caller sees the error.
          throw;
        }
        finally
        {
          // Closing only a connection this call opened keeps a caller's open connection usable.
          // Errors from Close are ignored so they cannot replace the result or the original
          // exception.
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
                // do nothing
              }
            }
          }
        }
      }

      // The list is empty when there was no connection or the object has no columns.
      return return_value;
    }

    /// <summary>
    /// Gets the information to add fields to the GISquirrelTableInfo class to assist with the import process
    /// </summary>
    /// <param name="tableInfo">reference table information - must have the DataSource property set</param>
    /// <returns></returns>
    public override GISquirrelFieldInfo GetFieldInfo(GISquirrelTableInfo tableInfo)
    {
      // Columns starts as an empty list, so callers get a non-null list even when nothing is read.
      var return_value = new GISquirrelFieldInfo { Columns = [] };
      // A null tableInfo or an empty DataSource returns the empty result without touching the
      // connection.
      if (!string.IsNullOrEmpty(tableInfo?.DataSource))
      {
        if (Connection is not null)
        {
          //check the existing connection state
          var previousConnectionState = Connection.State;
          try
          {

            //open connection
            OpenConnectionInternal();

            // TOP 0 returns no rows but still carries full result-set metadata. The schema and
            // table are built into a qualified name because identifiers cannot be SQL parameters.
            using var cmd = CreateCommand(out _, sql: "SELECT TOP 0 * FROM " + QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true));
            // KeyInfo asks SqlClient for key and base-column details. Without it, IsKey and
            // BaseColumnName are generally not filled.
            using var reader = cmd.ExecuteReader(CommandBehavior.KeyInfo);

            foreach (var column in reader.GetColumnSchema())
            {

              // Alias falls back to ColumnName when the provider gives no base column name. Length
              // is 0 when ColumnSize is null.
              return_value.Columns.Add(new GISquirrelColumnInfo
              {
                ColumnName = column.ColumnName,
                Alias = column.BaseColumnName ?? column.ColumnName,
                ColumnDataType = MapType(column),
                DataTypeName = column.DataTypeName,
                Length = column.ColumnSize.GetValueOrDefault()
              });

              // Only the first key column of type int or long becomes ObjectIdField. Example: for
              // a key of (region varchar, id int), region fails the type test and id is chosen.
              // Later key columns are ignored once the field is set.
              if (column.IsKey.GetValueOrDefault() && string.IsNullOrEmpty(return_value.ObjectIdField))
              {
                // The CLR type is compared here rather than DataTypeName.
                if (typeof(int).Equals(column.DataType) || typeof(long).Equals(column.DataType)) // type names are ambiguous between int and long in SQL Server
                {
                  return_value.ObjectIdField = column.ColumnName;
                }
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
              if (Connection?.State == ConnectionState.Open)
              {
                try
                {
                  Connection.Close();
                }
                catch
                {
                  // do nothing
                }
              }
            }
          }
        }
      }
      // Any exception in the try block is caught and discarded. The result can then hold only the
      // columns added before the failure, or none.
      return return_value;
    }

    /// <summary>
    /// Gets the information to add fields to the GISquirrelTableInfo class to assist with the import process
    /// </summary>
    /// <param name="tableInfo">reference table information - must have the DataSource property set</param>
    /// <returns></returns>
    public override async Task<GISquirrelFieldInfo> GetFieldInfoAsync(GISquirrelTableInfo tableInfo)
    {
      // Mirrors GetFieldInfo, with the same empty-list start and the same guards on tableInfo and
      // Connection.
      var fieldInfo = new GISquirrelFieldInfo { Columns = [] };
      if (!string.IsNullOrEmpty(tableInfo?.DataSource))
      {
        if (Connection is not null)
        {
          //check the existing connection state
          var previousConnectionState = Connection.State;
          try
          {

            //open connection
            OpenConnectionInternal();

            using var cmd = CreateCommand(out _, sql: "SELECT TOP 0 * FROM " + QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true));
            // Only the command execution and the schema read are awaited. OpenConnectionInternal
            // above runs synchronously.
            using var reader = await cmd.ExecuteReaderAsync(CommandBehavior.KeyInfo);

            foreach (var column in await reader.GetColumnSchemaAsync())
            {

              fieldInfo.Columns.Add(new GISquirrelColumnInfo
              {
                ColumnName = column.ColumnName,
                Alias = column.BaseColumnName ?? column.ColumnName,
                ColumnDataType = MapType(column),
                DataTypeName = column.DataTypeName,
                Length = column.ColumnSize.GetValueOrDefault()
              });

              if (column.IsKey.GetValueOrDefault() && string.IsNullOrEmpty(fieldInfo.ObjectIdField))
              {
                if (typeof(int).Equals(column.DataType) || typeof(long).Equals(column.DataType)) // type names are ambiguous between int and long in SQL Server
                {
                  // Same first-int-or-long-key rule as in GetFieldInfo.
                  fieldInfo.ObjectIdField = column.ColumnName;
                }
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
              if (Connection?.State == ConnectionState.Open)
              {
                try
                {
                  Connection.Close();
                }
                catch
                {
                  // do nothing
                }
              }
            }
          }
        }
      }
      // Exceptions are swallowed here as in the synchronous version, so a partial or empty column
      // list can be returned.
      return fieldInfo;
    }

    /// <summary>
    /// Parses the database column default value returned from the column schema information to return a value that can be used for import
    /// </summary>
    /// <param name="getSchemaDefault">the column default value from the column schema information</param>
    /// <returns>The converted column default information</returns>
    public override string GetColumnDefault(string getSchemaDefault)
    {
      // A null or empty input returns string.Empty.
      if (!string.IsNullOrEmpty(getSchemaDefault))
      {
        // Removes every enclosing pair of parentheses, because the stored default text wraps
        // values in them. Example: "((0))" becomes "(0)" and then "0".
        while (getSchemaDefault[0] == '(' && getSchemaDefault[^1] == ')')
        {
          getSchemaDefault = getSchemaDefault[1..^1];
        }

        // An N prefix marks a Unicode literal. Example: "(N'abc')" becomes "N'abc'" after the
        // loop, then "abc". A plain "'abc'" goes through the else branch instead.
        if (getSchemaDefault.StartsWith("N'") && getSchemaDefault[^1] == '\'')
        {
          getSchemaDefault = getSchemaDefault[2..^1];
        }
        else if (getSchemaDefault[0] == '\'' && getSchemaDefault[^1] == '\'')
        {
          getSchemaDefault = getSchemaDefault[1..^1];
        }
        return getSchemaDefault;
      }
      return string.Empty;
    }

    /// <summary>
    /// Gets the field definitions for a create table statement.  This is usually overridden if the target database needs additional defaults set after
    /// a column is created.
    /// </summary>
    /// <param name="tableSchema">The table schema if this applies</param>
    /// <param name="tableName">The table name</param>
    /// <param name="field">The field so the default value can be extracted</param>
    /// <returns>A single command string to set the field default</returns>
    public override async Task<string> SetColumnDefault(string tableSchema, string tableName, ArcGIS.Core.Data.Field field)
    {
      // An empty string is returned when there is no table name, no default value, or a DBNull
      // default.
      string sql = string.Empty;
      if (!string.IsNullOrEmpty(tableName))
      {
        // A null field counts as having no default.
        if (field?.HasDefaultValue ?? false)
        {
          // The field's default is read inside QueuedTask.Run, the ArcGIS Pro worker thread used
          // for Core data calls. The method awaits it so sql is set before returning.
          await QueuedTask.Run(() =>
          {

            var default_value = field.GetDefaultValue();
            if (!System.DBNull.Value.Equals(default_value))
            {
              // An empty schema falls back to the connection's default user schema.
              if (string.IsNullOrEmpty(tableSchema))
              { tableSchema = _userDefaultSchema; }

              string valueString = string.Empty;

              switch (field.FieldType)
              {
                // String and date defaults become quoted literals with embedded quotes doubled.
                // Example: O'Brien becomes 'O''Brien'.
                case ArcGIS.Core.Data.FieldType.String:
                case ArcGIS.Core.Data.FieldType.Date:
                  valueString = $"'{Convert.ToString(field.GetDefaultValue())?.Replace("'", "''")}'";
                  break;
                default:
                  // Other types are formatted with the invariant culture, so numbers always use
                  // a dot as the decimal separator.
                  valueString = Convert.ToString(field.GetDefaultValue(), CultureInfo.InvariantCulture);
                  break;
              }

              // Example: a default 'A' on field Status of table Parcels gives ALTER TABLE on the
              // qualified Parcels name. The constraint is DF_Parcels_Status and the statement ends
              // in DEFAULT ('A') FOR Status, with both identifiers passed through QuoteIdentifier.
              sql = $"ALTER TABLE {QualifyTableName(tableSchema, tableName, true)} " +
                $"ADD CONSTRAINT {QuoteIdentifier("DF_" + tableName + "_" + field.Name)} " +
                $"DEFAULT ({valueString}) FOR {QuoteIdentifier(field.Name)}";
            }
          });
        }
      }
      return sql;
    }

    /// <summary>
    /// Updates tableInfo in place: it unquotes names, fills the default schema, finds the geometry
    /// column, and sets type, Z, M and SRID. Those updates stay on the object even when the method
    /// returns false. It returns true only when the constraints give a listed type with HasZ set,
    /// or when the rowset fallback succeeds.
    /// </summary>
    public override bool TryGetTableGeometryType(GISquirrelTableInfo tableInfo)
    {
      if (tableInfo is not null && Connection is not null)
      {
        // The semaphore makes calls run one at a time on the shared connection. It is released in
        // the finally block on every exit from the try, including early returns and swallowed
        // exceptions.
        _semaphore.Wait();

        //check the existing connection state
        var previousConnectionState = Connection.State;
        try
        {

          //open connection
          OpenConnectionInternal();

          // get named column first
          using SqlCommand cmd = CreateCommand(out _);

          // The unquoted name is written back to the caller's object and used as a parameter
          // value, which must be the bare name.
          tableInfo.DataSource = UnquoteIdentifier(tableInfo.DataSource);

          // An empty schema becomes UserDefaultSchema so the catalog lookups always filter on a
          // schema.
          if (string.IsNullOrEmpty(tableInfo.DataSourceSchema))
          { tableInfo.DataSourceSchema = UserDefaultSchema; }
          else
          { tableInfo.DataSourceSchema = UnquoteIdentifier(tableInfo.DataSourceSchema); }

          SqlParameter pDataSourceSchema = new(ParameterName("DataSourceSchema"), tableInfo.DataSourceSchema);
          SqlParameter pDataSource = new(ParameterName("DataSource"), tableInfo.DataSource);
          cmd.Parameters.Add(pDataSourceSchema);
          cmd.Parameters.Add(pDataSource);

          // With no column named, the geometry-typed column with the lowest ORDINAL_POSITION is
          // used.
          if (string.IsNullOrEmpty(tableInfo.GeometryColumn))
          {
            // get first geometry column in table

            SqlParameter pGeometryType = new(ParameterName("geomType"), GeometryFieldType);
            cmd.Parameters.Add(pGeometryType);

            cmd.CommandText = "SELECT TOP 1 t1.[COLUMN_NAME] " +
              "FROM [INFORMATION_SCHEMA].[COLUMNS] t1 " +
              $"WHERE t1.[TABLE_SCHEMA] = {pDataSourceSchema.ParameterName} AND t1.[TABLE_NAME] = {pDataSource.ParameterName} AND t1.[DATA_TYPE] = {pGeometryType.ParameterName} " +
              "ORDER BY t1.[ORDINAL_POSITION]";

            // ExecuteScalar gives null when no row matches. The method then returns false, and the
            // finally block still closes and releases.
            var geometry_column_found = cmd.ExecuteScalar();
            // The geometry-type parameter is removed so the next command text runs with only the
            // parameters it uses.
            cmd.Parameters.Remove(pGeometryType);

            if (geometry_column_found is not null)
            {
              tableInfo.GeometryColumn = geometry_column_found.ToString();
            }
            else
            {
              return false;
            }
          }
          else
          {
            tableInfo.GeometryColumn = UnquoteIdentifier(tableInfo.GeometryColumn);
          }

          // This guards against an empty column name, which ExecuteScalar or UnquoteIdentifier
          // could still produce.
          if (!string.IsNullOrEmpty(tableInfo.GeometryColumn))
          {
            SqlParameter pGeometryColumn = new(ParameterName("column"), tableInfo.GeometryColumn);
            cmd.Parameters.Add(pGeometryColumn);

            // check for simple geometry type definition in check constraints
            cmd.CommandText = "WITH cte AS (SELECT cc.CHECK_CLAUSE " +
              "FROM INFORMATION_SCHEMA.CHECK_CONSTRAINTS cc " +
              "JOIN INFORMATION_SCHEMA.TABLE_CONSTRAINTS tc " +
              "ON cc.CONSTRAINT_CATALOG = tc.CONSTRAINT_CATALOG " +
              "AND cc.CONSTRAINT_SCHEMA = tc.CONSTRAINT_SCHEMA " +
              "AND cc.CONSTRAINT_NAME = tc.CONSTRAINT_NAME " +
              "WHERE (cc.CHECK_CLAUSE LIKE '%' + " + pGeometryColumn.ParameterName + " +'%.%STGeometryType%' OR cc.CHECK_CLAUSE LIKE '%' + " + pGeometryColumn.ParameterName + " +'%.Z%IS%NULL%' " +
              "OR cc.CHECK_CLAUSE LIKE '%' + " + pGeometryColumn.ParameterName + " +'%.M%IS%NULL%' OR cc.CHECK_CLAUSE LIKE '%' + " + pGeometryColumn.ParameterName + " +'%.%STSrid%') " +
              $"AND tc.TABLE_SCHEMA = {pDataSourceSchema.ParameterName} AND tc.TABLE_NAME = {pDataSource.ParameterName}) " +
              "SELECT CHECK_CLAUSE, " +
              "CASE WHEN CHECK_CLAUSE LIKE '%' + " + pGeometryColumn.ParameterName + " +'%.%STGeometryType%' THEN 't' " +
              "WHEN CHECK_CLAUSE LIKE '%' + " + pGeometryColumn.ParameterName + " +'%.Z%IS%NULL%' THEN 'z' " +
              "WHEN CHECK_CLAUSE LIKE '%' + " + pGeometryColumn.ParameterName + " +'%.M%IS%NULL%' THEN 'm' " +
              "WHEN CHECK_CLAUSE LIKE '%' + " + pGeometryColumn.ParameterName + " +'%.%STSrid%' THEN 's' " +
              "END AS check_type " +
              "FROM cte";
            using SqlDataReader reader = cmd.ExecuteReader();

            // The CTE keeps only clauses that match a pattern, so check_type is normally set. The
            // loop ends at the first row with a null in either column.
            while (reader.Read() && !reader.IsDBNull(0) && !reader.IsDBNull(1))
            {
              Match m;
              switch (reader.GetString(1))
              {
                case "t":
                  // Example: "([Shape].[STGeometryType]()='Polygon')" captures Polygon. A leading
                  // percent from LIKE '%Polygon' is captured and then trimmed off.
                  Regex r_gt = new("\\[*" + Regex.Escape(tableInfo.GeometryColumn) + "\\]*\\.\\[*STGeometryType\\]*\\(\\)\\s*(like|=)\\s*'(?<gt>%*\\w+)'", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                  m = r_gt.Match(reader.GetString(0));
                  if (m.Success)
                  {
                    if (m.Groups["gt"].Success)
                    {
                      tableInfo.GeometryType = Extensions.GeometryTypeStringToGeometryType(m.Groups["gt"].Value.Trim(['%']));
                    }
                  }
                  break;
                case "z":
                  // Example: "[Shape].[STGeometryN](1).[STPointN](1).[Z] IS NOT NULL" sets HasZ. A
                  // plain IS NULL matches but leaves HasZ unchanged.
                  Regex r_z = new("\\[*" + Regex.Escape(tableInfo.GeometryColumn) + "\\]*\\.\\[*STGeometryN\\]*\\(+\\d+\\)+\\.\\[*STPointN\\]*\\(+\\d+\\)+\\.\\[*Z\\]*\\s+(?<isnull>IS\\s+(?<not>NOT\\s+)?NULL)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                  m = r_z.Match(reader.GetString(0));
                  if (m.Success)
                  {
                    if (m.Groups["isnull"].Success && m.Groups["not"].Success)
                    {
                      tableInfo.HasZ = true;
                    }
                  }
                  break;
                case "m":
                  // The same pattern as for Z, applied to the M ordinate, sets HasM only for IS
                  // NOT NULL.
                  Regex r_m = new("\\[*" + Regex.Escape(tableInfo.GeometryColumn) + "\\]*\\.\\[*STGeometryN\\]*\\(+\\d+\\)+\\.\\[*STPointN\\]*\\(+\\d+\\)+\\.\\[*M\\]*\\s+(?<isnull>IS\\s+(?<not>NOT\\s+)?NULL)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                  m = r_m.Match(reader.GetString(0));
                  if (m.Success)
                  {
                    if (m.Groups["isnull"].Success && m.Groups["not"].Success)
                    {
                      tableInfo.HasM = true;
                    }
                  }
                  break;
                case "s":
                  // Example: "[Shape].[STSrid]=(4326)" matches, with 4326 in the srid group.
                  // Optional brackets and parentheses around names and the number are allowed.
                  Regex r_srid = new("\\[*" + Regex.Escape(tableInfo.GeometryColumn) + "\\]*\\.\\[*STSrid\\]*\\s*=\\s*\\(*(?<srid>\\d+)\\)*", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                  m = r_srid.Match(reader.GetString(0));
                  if (m.Success)
                  {
                    if (m.Groups[_featureClassSpatialReferenceColumn].Success)
                    {
                      tableInfo.Srid = int.Parse(m.Groups[_featureClassSpatialReferenceColumn].Value);
                    }
                  }
                  break;
              }
            }
            // This shortcut skips reading rows only when constraints yielded a listed geometry
            // type and HasZ is true.
            if (GISquirrelTableInfo.GeometryTypes.Contains(tableInfo.GeometryType) && tableInfo.HasZ)
            {
              return true;
            }
            else
            {

              // A local copy is needed because a property cannot be passed by ref.
              string tempGeometryColumn = tableInfo.GeometryColumn;

              // Otherwise the geometry column's rows are examined. On success, values found there
              // overwrite anything parsed from the constraints. Null results become the type's
              // default, false, false and 0.
              if (TryGetRowsetGeometryType("SELECT " + QuoteIdentifier(tableInfo.GeometryColumn) + " FROM " +
                QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true),
                ref tempGeometryColumn, out GeometryType? geometryType, out bool? hasZ, out bool? hasM, out int? tempsrid))
              {

                tableInfo.GeometryColumn = tempGeometryColumn;

                tableInfo.GeometryType = geometryType.GetValueOrDefault();
                tableInfo.HasZ = hasZ.GetValueOrDefault();
                tableInfo.HasM = hasM.GetValueOrDefault();
                tableInfo.Srid = tempsrid.GetValueOrDefault();

                return true;
              }
            }
          }
        }
        catch (Exception)
        {
        }
        finally
        {
          // Closes only a connection this call opened, as in the other methods. Close errors are
          // ignored.
          if (previousConnectionState == ConnectionState.Closed)
          {
            if (Connection?.State == ConnectionState.Open)
            {
              try
              {
                CloseConnection();
              }
              catch
              {
                // do nothing
              }
            }
          }
          _semaphore.Release();
        }
      }

      // Reached when tableInfo or Connection is null, when an exception was swallowed, or when the
      // rowset fallback fails. With a null tableInfo or Connection the semaphore is never taken.
      return false;
    }

    #endregion

  }
}
