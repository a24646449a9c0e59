#nullable disable
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using GeometryType = ArcGIS.Core.Geometry.GeometryType;
using Seldanix.GISquirrel.Pro.Db.Properties;
using Microsoft.Data.SqlClient;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace Seldanix.GISquirrel.Pro.Db
{
  public partial class DbMssql :
    DatabaseClass<SqlConnection, SqlConnectionStringBuilder, SqlTransaction,
      SqlCommand, SqlParameter, SqlDataReader, SqlDataAdapter, DbColumn,
      SqlDbType>
  {
    #region Methods

    private string GetViewDefinitionRaw(string viewSchema, string viewName)
    {
      if (Connection is null || string.IsNullOrEmpty(viewName))
      {
        return string.Empty;
      }

      ConnectionState beginState = Connection.State;

      try
      {
        OpenConnectionInternal();
        if (string.IsNullOrEmpty(viewSchema))
        {
          viewSchema = _userDefaultSchema;
        }

        using SqlCommand cmd = CreateCommand(out bool _);
        SqlParameter schemaParam =
          new(ParameterName("viewSchema"), viewSchema);
        SqlParameter nameParam = new(ParameterName("viewName"), viewName);
        cmd.Parameters.AddRange(new SqlParameter[] { schemaParam, nameParam });
        cmd.CommandText =
          $"SELECT [VIEW_DEFINITION] FROM [INFORMATION_SCHEMA].[VIEWS] WHERE [TABLE_SCHEMA] = {schemaParam.ParameterName} AND TABLE_NAME = {nameParam.ParameterName}";
        object result = cmd.ExecuteScalar();
        if (result is not DBNull && result is string textResult)
        {
          return textResult;
        }
      }
      catch (Exception ex)
      {
#if DEBUG
        Debug.WriteLine(
          $"The following exception occurred while trying to get raw view definition:{Environment.NewLine}{ex}");
#endif
      }
      finally
      {
        if (beginState == ConnectionState.Closed)
        {
          if (Connection?.State == ConnectionState.Open)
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

      return string.Empty;
    }

    private Tuple<string, string> GetViewSelectStatementAndWhereClause(
      string sql)
    {
      string selectStatement = null;
      string whereClause = null;
      if (!string.IsNullOrEmpty(sql))
      {
        (TSqlParser parser, SqlScriptGenerator generator) =
          CreateSqlParserAndGenerator();
        if (parser is not null && generator is not null)
        {
          using StringReader sr = new(sql);
          TSqlFragment fragment =
            parser.Parse(sr, out IList<ParseError> parseErrors);
          if (parseErrors?.Any() != true)
          {
            SqlVisitorCreateAlterView visitor = new();
            fragment.Accept(visitor);
            if (visitor.SelectStatement is not null)
            {
              generator.GenerateScript(visitor.SelectStatement,
                out selectStatement);
              if (visitor.SelectStatement.QueryExpression is QuerySpecification
                    { WhereClause: not null } qs)
              {
                generator.GenerateScript(qs.WhereClause, out whereClause);
              }
            }
          }
        }
      }

      return Tuple.Create(selectStatement, whereClause);
    }

    private string CreateToAlterViewStatement(string sql)
    {
      if (!string.IsNullOrEmpty(sql))
      {
        (TSqlParser parser, SqlScriptGenerator generator) =
          CreateSqlParserAndGenerator();
        if (parser is not null && generator is not null)
        {
          using StringReader sr = new(sql);
          TSqlFragment fragment =
            parser.Parse(sr, out IList<ParseError> parseErrors);
          if (parseErrors?.Any() != true)
          {
            SqlVisitorCreateAlterView visitor = new();
            fragment.Accept(visitor);
            if (visitor.AlterStatement is not null)
            {
              generator.GenerateScript(visitor.AlterStatement, out sql);
            }
          }
        }
      }

      return sql;
    }

    /// <summary>
    /// A table, or a view over one table or with INSTEAD OF triggers for INSERT, UPDATE and
    /// DELETE, is updatable when the user holds those rights on it and UPDATE on its columns;
    /// otherwise <paramref name="reason"/> lists each missing right as "ACTION&lt;tab&gt;name".
    /// </summary>
    public override bool IsUpdatable(string schemaName, string objectName, ref string reason)
    {
      var connectionState = Connection?.State ?? ConnectionState.Closed;

      try
      {
        if (Connection == null)
        {
          reason = Resources.ErrorNoDatabaseConnection;
          return false;
        }

        if (string.IsNullOrEmpty(objectName))
        {
          reason = Resources.ErrorNoObjectName;
          return false;
        }

        if (string.IsNullOrEmpty(schemaName))
        {
          schemaName = _userDefaultSchema;
        }

        OpenConnectionInternal();

        if ((Connection.State & ConnectionState.Open) != ConnectionState.Open)
        {
          reason = Resources.ErrorOpenDatabaseConnection;
          return false;
        }

        var isTable = ObjectExists(ObjectTypes.Table, schemaName, objectName);

        using SqlCommand cmd = CreateCommand(out _);
        var parameterSchemaName = CreateParameter("schemaName", SqlDbType.NVarChar, schemaName);
        var parameterObjectName = CreateParameter("objectName", SqlDbType.NVarChar, objectName);
        cmd.Parameters.Add(parameterSchemaName);
        cmd.Parameters.Add(parameterObjectName);
        var objectId = $"(SELECT o.object_id FROM sys.objects o JOIN sys.schemas s ON o.schema_id = s.schema_id WHERE s.name = {parameterSchemaName.ParameterName} AND o.name = {parameterObjectName.ParameterName})";

        if (!isTable)
        {
          // Trigger event types 1, 2 and 3 are INSERT, UPDATE and DELETE.
          cmd.CommandText =
            "SELECT CASE WHEN " +
            $"(SELECT COUNT(DISTINCT d.referenced_id) FROM sys.sql_expression_dependencies d JOIN sys.objects r ON d.referenced_id = r.object_id WHERE d.referencing_id = {objectId} AND r.type IN ('U','V')) = 1 " +
            $"OR (SELECT COUNT(DISTINCT te.type) FROM sys.triggers t JOIN sys.trigger_events te ON t.object_id = te.object_id WHERE t.parent_id = {objectId} AND t.is_instead_of_trigger = 1 AND te.type IN (1,2,3)) = 3 " +
            "THEN CAST(1 AS bit) ELSE CAST(0 AS bit) END";

          var result = cmd.ExecuteScalar();

          if (result == null || result == DBNull.Value || !(bool)result)
          {
            reason = "View " + QualifyTableName(schemaName, objectName, true) + " is not updatable.";
            return false;
          }
        }

        // Row 0 is the object; columns carry only the UPDATE right.
        const string qualified = "QUOTENAME(s.name) + '.' + QUOTENAME(o.name)";
        cmd.CommandText =
          "WITH cte AS (" +
          $"SELECT s.name + '.' + o.name AS objname,CAST(ISNULL(HAS_PERMS_BY_NAME({qualified},'OBJECT','UPDATE'),0) AS bit) AS can_update,CAST(ISNULL(HAS_PERMS_BY_NAME({qualified},'OBJECT','INSERT'),0) AS bit) AS can_insert,CAST(ISNULL(HAS_PERMS_BY_NAME({qualified},'OBJECT','DELETE'),0) AS bit) AS can_delete,0 AS attnum FROM sys.objects o JOIN sys.schemas s ON o.schema_id = s.schema_id WHERE o.object_id = {objectId} " +
          $"UNION ALL SELECT c.name,CAST(ISNULL(HAS_PERMS_BY_NAME({qualified},'OBJECT','UPDATE',c.name,'COLUMN'),0) AS bit),CAST(1 AS bit),CAST(1 AS bit),c.column_id FROM sys.columns c JOIN sys.objects o ON c.object_id = o.object_id JOIN sys.schemas s ON o.schema_id = s.schema_id WHERE o.object_id = {objectId}) " +
          "SELECT objname,can_update,can_insert,can_delete,attnum FROM cte WHERE can_update = 0 OR can_insert = 0 OR can_delete = 0 ORDER BY attnum";

        var reasons = new List<string>();

        using (var dataTable = new DataTable())
        {
          using (var da = new SqlDataAdapter(cmd))
          {
            da.Fill(dataTable);
          }

          foreach (DataRow row in dataTable.Rows)
          {
            if (!row.Field<bool>("can_update"))
            {
              reasons.Add(string.Format("UPDATE\t{0}", row.Field<string>("objname")));
            }

            if (!row.Field<bool>("can_insert"))
            {
              reasons.Add(string.Format("INSERT\t{0}", row.Field<string>("objname")));
            }

            if (!row.Field<bool>("can_delete"))
            {
              reasons.Add(string.Format("DELETE\t{0}", row.Field<string>("objname")));
            }
          }
        }

        if (reasons.Count > 0)
        {
          reason = reasons
            .Aggregate(
              new System.Text.StringBuilder(reasons.Count > 1 ? Resources.ErrorObjectPermissions : Resources.ErrorObjectPermission),
              (sb, s) => sb.AppendLine(s))
            .ToString();
        }

        return string.IsNullOrEmpty(reason);
      }
      catch
      {
        // Inside a caller's transaction the error is rethrown so the caller can roll back.
        if (_dbTransaction != null)
        {
          throw;
        }

        return false;
      }
      finally
      {
        if (connectionState == ConnectionState.Closed && Connection?.State == ConnectionState.Open)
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

    /// <summary>
    /// The view's stored definition as an ALTER VIEW statement; empty when the view is not found.
    /// </summary>
    public override string GetViewDefinition(string viewSchema, string viewName)
    {
      return CreateToAlterViewStatement(GetViewDefinitionRaw(viewSchema, viewName));
    }

    public override string GetViewSelectStatement(string viewSchema, string viewName)
    {
      return GetViewSelectStatement(GetViewDefinitionRaw(viewSchema, viewName));
    }

    /// <summary>
    /// The SELECT of a view definition or of a bare SELECT; empty when it does not parse.
    /// </summary>
    public override string GetViewSelectStatement(string sql)
    {
      return GetViewSelectStatementAndWhereClause(sql).Item1 ?? string.Empty;
    }

    private Tuple<TSqlParser, SqlScriptGenerator>
      CreateSqlParserAndGenerator()
    {
      TSqlParser parser = null;
      SqlScriptGenerator generator = null;
      switch (_databaseVersion)
      {
        case MssqlVersion.SqlServer2000:
          parser = new TSql80Parser(true);
          generator = new Sql80ScriptGenerator();
          break;
        case MssqlVersion.SqlServer2005:
          parser = new TSql90Parser(true);
          generator = new Sql90ScriptGenerator();
          break;
        case MssqlVersion.SqlServer2008:
          parser = new TSql100Parser(true);
          generator = new Sql100ScriptGenerator();
          break;
        case MssqlVersion.SqlServer2012:
          parser = new TSql110Parser(true);
          generator = new Sql110ScriptGenerator();
          break;
        case MssqlVersion.SqlServer2014:
          parser = new TSql120Parser(true);
          generator = new Sql120ScriptGenerator();
          break;
        case MssqlVersion.SqlServer2016:
          parser = new TSql130Parser(true, SqlEngineType.All);
          generator = new Sql130ScriptGenerator();
          break;
        case MssqlVersion.SqlServer2017:
          parser = new TSql140Parser(true, SqlEngineType.All);
          generator = new Sql140ScriptGenerator();
          break;
        case MssqlVersion.SqlServer2019:
        default:
          parser = new TSql150Parser(true, SqlEngineType.All);
          generator = new Sql150ScriptGenerator();
          break;
      }

      return Tuple.Create(parser, generator);
    }

    protected override object CastParameterValue(SqlDbType dbType, object value)
    {
      if (value is not null)
      {
        if (dbType == SqlDbType.UniqueIdentifier)
        {
          if (value is string textValue && Guid.TryParse(textValue, out Guid guid))
          {
            return guid;
          }
          return value;
        }

        return value;
      }

      return DBNull.Value;
    }

    protected override object CastParameterValue(DbType dbType, object value)
    {
      if (value is not null)
      {
        if (dbType == DbType.Guid)
        {
          if (value is string text && Guid.TryParse(text, out Guid guid))
          {
            return guid;
          }
          return value;
        }
        return value;
      }

      return DBNull.Value;
    }

    protected override string GetColumnExpression(GISquirrelColumnInfo columnInfo)
    {
      if (columnInfo?.ColumnDataType is not null)
      {
        if (typeof(DateTimeOffset).Equals(columnInfo.ColumnDataType))
        {
          return
            $"CAST({QuoteIdentifier(columnInfo.ColumnName)} AS datetime2) AS {QuoteIdentifier(columnInfo.ColumnName)}";
        }

        return QuoteIdentifier(columnInfo?.ColumnName);
      }
      else
      {
        return string.Empty;
      }
    }

    protected override Type MapType(DbColumn column) => column is not null
      ? column.DataTypeName?.EndsWith(GeometryFieldType,
          StringComparison.OrdinalIgnoreCase) ??
        false
        ? typeof(NetTopologySuite.Geometries.Geometry)
        : column.DataType
      : null;

    protected override SqlCommand CreateCommand(out bool commitTransaction,
      bool beginTransaction = false, string sql = null)
    {
      if (beginTransaction)
      {
        if (_dbTransaction is null || _dbTransaction.Connection != Connection)
        {
          _dbTransaction =
            Connection.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
          commitTransaction = true;
        }
        else
        {
          commitTransaction = false;
        }
      }
      else
      {
        commitTransaction = false;
      }

      if (_dbTransaction is not null)
      {
        return new SqlCommand(sql, _dbTransaction.Connection, _dbTransaction)
        {
          CommandTimeout = Settings.Default.CommandTimeout
        };
      }

      if (_dbConnection is not null)
      {
        return new SqlCommand(sql, _dbConnection)
        {
          CommandTimeout = Settings.Default.CommandTimeout
        };
      }

      return null;
    }

    protected override async Task<List<string>>
      GetListOfDbCreateTableFields(GISquirrelTableInfo tableInfo,
        IReadOnlyList<Field> fields, List<string> defaultCmds,
        bool hasZ = false, bool hasM = false)
    {
      List<string> dbFields = new();
      if (tableInfo is not null && fields is not null && defaultCmds is not null)
      {
        string dbFieldType = null;
        dbFields.Add(
          $"{QuoteIdentifier(tableInfo.IdColumn)} {IdFieldType} NOT NULL");
        dbFields.Add(
          $"{QuoteIdentifier(tableInfo.GeometryColumn)} {EsriToDbFieldType(FieldType.Geometry, 0)} NULL");
        foreach (Field field in fields)
        {
          dbFieldType = EsriToDbFieldType(field.FieldType, field.Length);
          if (!string.IsNullOrEmpty(dbFieldType) && field.FieldType != FieldType.Geometry && field.IsEditable)
          {
            dbFields.Add($"{QuoteIdentifier(field.Name)} {dbFieldType} NULL");
            string defaultCmd = await SetColumnDefault(tableInfo.DataSourceSchema,
              tableInfo.DataSource, field);
            if (!string.IsNullOrEmpty(defaultCmd))
            {
              defaultCmds.Add(defaultCmd);
            }
          }
        }

        switch (tableInfo.GeometryType)
        {
          case GeometryType.Polyline:
            if (fields.SingleOrDefault(fld => Settings.Default.ShapeLengthColumn.Equals(
              fld.Name, StringComparison.OrdinalIgnoreCase)) is null)
            {
              dbFields.Add(
                $"{QuoteIdentifier(Settings.Default.ShapeLengthColumn)} {EsriToDbFieldType(FieldType.Double, 0)}");
            }

            break;
          case GeometryType.Polygon:
            if (fields.SingleOrDefault(fld => Settings.Default.ShapeLengthColumn.Equals(
              fld.Name, StringComparison.OrdinalIgnoreCase)) is null)
            {
              dbFields.Add(
                $"{QuoteIdentifier(Settings.Default.ShapeLengthColumn)} {EsriToDbFieldType(FieldType.Double, 0)}");
            }

            if (fields.SingleOrDefault(fld => Settings.Default.ShapeAreaColumn.Equals(
              fld.Name, StringComparison.OrdinalIgnoreCase)) is null)
            {
              dbFields.Add(
                $"{QuoteIdentifier(Settings.Default.ShapeAreaColumn)} {EsriToDbFieldType(FieldType.Double, 0)}");
            }

            break;
        }

        if (fields.SingleOrDefault(fld => string.Equals(fld.Name,
          Settings.Default.LastEditedByColumn,
          StringComparison.OrdinalIgnoreCase)) is null)
        {
          dbFields.Add(
            $"{QuoteIdentifier(Settings.Default.LastEditedByColumn)} {DefaultTextFieldType} NULL");
        }

        if (fields.SingleOrDefault(fld => string.Equals(fld.Name,
          Settings.Default.LastEditedDateColumn,
          StringComparison.OrdinalIgnoreCase)) is null)
        {
          dbFields.Add(
            $"{QuoteIdentifier(Settings.Default.LastEditedDateColumn)} {DefaultDateFieldType} NULL");
        }

        if (fields.SingleOrDefault(fld => string.Equals(fld.Name,
          Settings.Default.LockedByColumn,
          StringComparison.OrdinalIgnoreCase)) is null)
        {
          dbFields.Add(
            $"{QuoteIdentifier(Settings.Default.LockedByColumn)} {DefaultTextFieldType} NULL");
        }
      }

      return dbFields;
    }

    protected override async Task<DbParameters<SqlConnection,
      SqlConnectionStringBuilder, SqlTransaction, SqlCommand, SqlParameter,
      SqlDataReader, SqlDataAdapter, DbColumn, SqlDbType>> AddParametersToFeatureCommand(SqlCommand cmd,
      GISquirrelTableInfo tableInfo,
      Feature feature, bool insertPK, object pkVal, string esriLengthField,
      string esriAreaField, bool insertLastEdeditedBy,
      bool insertLastEditedDate)
    {
      DbParametersMssql dbParameters = new(this, tableInfo, _wkbReader, _sqlBytesWriter);
      try
      {
        await QueuedTask.Run(() =>
        {
          IReadOnlyList<Field> fields = feature.GetFields();
          ArcGIS.Core.Geometry.Geometry geometry = feature.GetShape();
          dbParameters.AddGeometryParameter(
            tableInfo?.GeometryColumn ?? feature.GetTable().GetDefinition()
              .GetShapeField(), geometry);
          bool isInserting = insertPK && pkVal is null;
          int fldIdx;
          string paramName;
          if (tableInfo is not null)
          {
            if (isInserting)
            {
              dbParameters.AddParameter(tableInfo.IdColumn, feature.GetObjectID(),
                FieldType.OID, 0, string.Empty);
            }
            else if (pkVal is not null)
            {
              dbParameters.AddParameter(tableInfo.IdColumn, pkVal,
                FieldType.OID, 0, string.Empty);
            }
          }
          else
          {
            if (pkVal is not null)
            {
              string idCol = feature.GetTable().GetDefinition()
                .GetObjectIDField();
              dbParameters.AddParameter(idCol, pkVal, FieldType.OID, 0,
                string.Empty);
            }
          }

          if (insertLastEdeditedBy)
          {
            fldIdx = feature.FindField(Settings.Default.LastEditedByColumn);
            if (fldIdx > -1)
            {
              dbParameters.AddParameter(Settings.Default.LastEditedByColumn,
                UserName, FieldType.String, fields[fldIdx].Length,
                string.Empty);
            }
          }

          if (insertLastEditedDate)
          {
            dbParameters.AddParameter(Settings.Default.LastEditedDateColumn,
              DateTime.Now, FieldType.Date, 0, string.Empty);
          }

          dbParameters.AddShapeLengthAreaParameters(feature, esriLengthField,
            esriAreaField);
          paramName = null;
          for (int i = 0; i < fields.Count; i++)
          {
            Field field = fields[i];
            paramName = isInserting
              ? field.Name
              : field.AliasName;
            if (!dbParameters.FieldList().Contains(paramName) &&
                field.FieldType != FieldType.Geometry &&
                field.FieldType != FieldType.OID &&
                !string.IsNullOrEmpty(
                  EsriToDbFieldType(field.FieldType, field.Length)) && field.IsEditable)
            {
              dbParameters.AddParameter(paramName,
                feature[i], field.FieldType, field.Length,
                string.Empty);
            }
          }

          cmd.Parameters.AddRange(dbParameters.Parameters());
        });
      }
      catch
      {
        throw;
      }

      return dbParameters;
    }
    #endregion
  }
}
