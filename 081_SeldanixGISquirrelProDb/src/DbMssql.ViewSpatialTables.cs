/*
 * Finds the base tables with geometry columns that lie behind a SQL Server view, writes ArcGIS
 * features into a SQL Server table in batches, and picks out spatial tables whose index bounds
 * need attention. GetViewSpatialTables prepares a command and fills in the dependency and metadata
 * query templates. GetViewSpatialTablesReadMetadata runs them, descending through nested views
 * until it reaches base tables. Both reuse one command on the shared connection, so each reader is
 * closed before the next query runs. A parse-tree visitor captures a view's SELECT and builds the
 * matching CREATE or ALTER form.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Seldanix.GISquirrel.Pro.Db.Properties;
using Microsoft.Data.SqlClient;
using Microsoft.SqlServer.Management.SqlParser.Parser;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace Seldanix.GISquirrel.Pro.Db
{
	public partial class DbMssql : DatabaseClass<SqlConnection, SqlConnectionStringBuilder, SqlTransaction, SqlCommand, SqlParameter, SqlDataReader, SqlDataAdapter, DbColumn, SqlDbType>
	{
		/// <summary>
		/// Any exception is swallowed, so a failure returns whatever was collected, often an empty
		/// list. When cmd is null a new command is created and handed back through ref. The finally
		/// block closes _dbConnection only if the command's connection was not open on entry.
		/// </summary>
		protected override List<GISquirrelTableInfo> GetViewSpatialTables(GISquirrelTableInfo tableInfo, ref SqlCommand cmd)
		{
			var spatialTables = new List<GISquirrelTableInfo>();
			if ((cmd?.Connection ?? Connection) != null)
			{
				ConnectionState oldState;
				var closeAtEnd = false;
				if (cmd == null)
					cmd = CreateCommand(out closeAtEnd, false, null);

				oldState = cmd.Connection.State;
				try
				{
					if ((oldState & ConnectionState.Open) != ConnectionState.Open)
						cmd.Connection.Open();
					if (cmd.Connection.State == ConnectionState.Open)
					{
						RefreshView(tableInfo.DataSourceSchema, tableInfo.DataSource);
						if (_dbTransaction != null && _dbTransaction.Connection == cmd.Connection)
							cmd.Transaction = _dbTransaction;
						cmd.CommandTimeout = Settings.Default.CommandTimeout;
						// The first Format fills {0} with the geometry type name and turns doubled
						// braces into {0}-{3} placeholders for FormatTableSql. The first branch
						// (is_local 1) lists same-database tables with geometry columns used by
						// the view. The second (is_local 2) lists dependencies in other databases
						// found in sys.sql_expression_dependencies. Local rows sort first.
						var sqlTemplate = string.Format(@"SELECT 1 AS is_local,vcu.[TABLE_CATALOG],vcu.[TABLE_SCHEMA],vcu.[TABLE_NAME] FROM INFORMATION_SCHEMA.VIEW_COLUMN_USAGE vcu INNER JOIN INFORMATION_SCHEMA.COLUMNS c ON vcu.TABLE_CATALOG = c.TABLE_CATALOG AND vcu.TABLE_SCHEMA = c.TABLE_SCHEMA AND vcu.TABLE_NAME = c.TABLE_NAME AND vcu.COLUMN_NAME = c.COLUMN_NAME WHERE c.DATA_TYPE = '{0}' AND VIEW_CATALOG = '{{0}}' AND VIEW_SCHEMA = '{{1}}' AND VIEW_NAME = '{{2}}' UNION SELECT 2 AS is_local,[referenced_database_name] AS [TABLE_CATALOG],[referenced_schema_name] AS [TABLE_SCHEMA],[referenced_entity_name] AS [TABLE_NAME] FROM [{{3}}].[sys].[sql_expression_dependencies] exd INNER JOIN [{{3}}].[sys].[databases] dbs ON exd.[referenced_database_name] COLLATE database_default = dbs.[name] COLLATE database_default AND exd.[referenced_database_name] <> DB_NAME() WHERE [referenced_database_name] IS NOT NULL AND OBJECT_SCHEMA_NAME([referencing_id]) = '{{1}}' AND OBJECT_NAME([referencing_id]) = '{{2}}'ORDER BY is_local", GeometryFieldType);
						cmd.CommandText = FormatTableSql(sqlTemplate, tableInfo);
						cmd.Parameters.Clear();
						// For one table it returns its TABLE_TYPE ('BASE TABLE' or 'VIEW') and the
						// names of its geometry-typed columns. It is run once for each table the
						// dependency query returns.
						var metaQueryTemplate = string.Format(@"SELECT t.[TABLE_TYPE],c.[TABLE_CATALOG],c.[TABLE_SCHEMA],c.[TABLE_NAME],[COLUMN_NAME] FROM [{{3}}].[INFORMATION_SCHEMA].[TABLES] t INNER JOIN [{{3}}].[INFORMATION_SCHEMA].[COLUMNS] c ON t.[TABLE_CATALOG] = c.[TABLE_CATALOG] AND t.[TABLE_SCHEMA] = c.[TABLE_SCHEMA] AND t.[TABLE_NAME] = c.[TABLE_NAME] WHERE c.[DATA_TYPE] = '{0}' AND t.[TABLE_CATALOG] = '{{0}}' AND t.[TABLE_SCHEMA] = '{{1}}' AND t.[TABLE_NAME] = '{{2}}'", GeometryFieldType);
						GetViewSpatialTablesReadMetadata(sqlTemplate, metaQueryTemplate, cmd, spatialTables);

					}
				}
				catch { }
				finally
				{
					if (oldState != ConnectionState.Open)
					{
						if (_dbConnection != null && (_dbConnection.State & ConnectionState.Open) == ConnectionState.Open)
						{
							try
							{
								_dbConnection.Close();
							}
							catch
							{

							}
						}
					}
				}
			}

			return spatialTables;
		}

		/// <summary>
		/// Quotes are doubled for use inside string literals, and ']' is doubled for the bracketed
		/// database name in {3}. For example, schema o'x becomes o''x and catalog My]Db becomes
		/// My]]Db. A null property formats as an empty string.
		/// </summary>
		private static string FormatTableSql(string template, GISquirrelTableInfo info)
		{
			return string.Format(template,
				info.DataSourceCatalog?.Replace("'", "''"),
				info.DataSourceSchema?.Replace("'", "''"),
				info.DataSource?.Replace("'", "''"),
				info.DataSourceCatalog?.Replace("]", "]]"));
		}

		/// <summary>
		/// Executes whatever text cmd already holds, expecting TABLE_CATALOG, TABLE_SCHEMA and
		/// TABLE_NAME columns. Each distinct referenced table is collected, then the metadata query
		/// is run for it. Views recurse with their own dependency query. Base tables get their
		/// first geometry column set and are appended to spatialTables.
		/// </summary>
		private void GetViewSpatialTablesReadMetadata(string tableInfoSqlTemplate, string columnInfoSqlTemplate, SqlCommand cmd, List<GISquirrelTableInfo> spatialTables)
		{
			if (cmd != null && cmd.Connection?.State == ConnectionState.Open && !string.IsNullOrEmpty(tableInfoSqlTemplate) && !string.IsNullOrEmpty(columnInfoSqlTemplate) && spatialTables != null)
			{
				var columnQueries = new Dictionary<GISquirrelTableInfo, string>(new TableInfoTableEqualityComparer(StringComparison.OrdinalIgnoreCase));
				using (var reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						var referencedTable = new GISquirrelTableInfo
						{
							DataSourceCatalog = reader["TABLE_CATALOG"].ToString(),
							DataSourceSchema = reader["TABLE_SCHEMA"].ToString(),
							DataSource = reader["TABLE_NAME"].ToString()
						};
						// Keys compare case-insensitively, and UNION keeps rows that differ only
						// by is_local or case. This check therefore keeps Add from throwing on a
						// repeated table.
						if (!columnQueries.ContainsKey(referencedTable))
							columnQueries.Add(referencedTable, FormatTableSql(columnInfoSqlTemplate, referencedTable));
					}
					if (!reader.IsClosed)
						reader.Close();
				}
				foreach (var entry in columnQueries)
				{
					cmd.CommandText = entry.Value;
					using (var reader = cmd.ExecuteReader())
					{
						// Only the first row is read, so a table with several geometry columns
						// records just one. A null TABLE_TYPE skips the table.
						if (reader.Read() && !reader.IsDBNull(0))
						{
							if (reader.GetString(0).StartsWith("V"))
							{
								// The reader must be closed before the recursive call runs a new
								// query on the same command and connection.
								reader.Close();
								cmd.CommandText = FormatTableSql(tableInfoSqlTemplate, entry.Key);
								GetViewSpatialTablesReadMetadata(tableInfoSqlTemplate, columnInfoSqlTemplate, cmd, spatialTables);
							}
							else
							{
								entry.Key.GeometryColumn = reader["COLUMN_NAME"].ToString();
								spatialTables.Add(entry.Key);
							}
						}
						if (!reader.IsClosed)
							reader.Close();
					}
				}
			}
		}

		/// <summary>
		/// The spatial reference comes from tableInfo.Srid for every entry. GetBoundingBoxOfIndex
		/// is awaited only for tables with a clustered primary key, and a null result skips the
		/// table. When the new features' box lies inside the old bounds, the old bounds are
		/// compared with themselves. Each returned pair carries the old bounds.
		/// </summary>
		private async Task<List<KeyValuePair<GISquirrelTableInfo, Envelope>>> GetIndexBoundsAsync(GISquirrelTableInfo tableInfo, List<GISquirrelTableInfo> spatialTableInfos, Envelope newFeaturesBbox, float minChangeFraction, SqlCommand cmd)
		{
			var result = new List<KeyValuePair<GISquirrelTableInfo, Envelope>>();
			Envelope oldBounds;
			foreach (var spatialTableInfo in spatialTableInfos)
			{
				oldBounds = EnvelopeBuilderEx.CreateEnvelope(SpatialReferenceBuilder.CreateSpatialReference(tableInfo.Srid));
				if (HasClusteredPrimaryKey(spatialTableInfo) && (oldBounds = await GetBoundingBoxOfIndex(oldBounds, spatialTableInfo, cmd)) != null)
				{
					var compareBbox = newFeaturesBbox;
					if (GeometryEngine.Instance.Contains(oldBounds, newFeaturesBbox))
						compareBbox = oldBounds;
					if (ExtentsChanged(oldBounds, compareBbox, minChangeFraction))
						result.Add(new KeyValuePair<GISquirrelTableInfo, Envelope>(spatialTableInfo, oldBounds));
				}
			}
			return result;
		}

		/// <summary>
		/// Writes through the shared Connection and _dbTransaction. Values are buffered in a
		/// DataTable and sent to the server every bulkCopyBatchSize rows.
		/// </summary>
		private async Task BulkCopyAsync(FeatureClass fClass, QueryFilter filter, GISquirrelTableInfo tableInfo, int bulkCopyBatchSize)
		{
			using (var bulkCopy = new SqlBulkCopy(Connection, SqlBulkCopyOptions.Default, _dbTransaction))
			{
				using (var cursor = fClass.Search(filter, true))
				{

					var cursorFields = cursor.GetFields();
					var fc_def = fClass.GetDefinition();
					var shape_fld = fc_def.GetShapeField();
					var oid_fld = fc_def.GetObjectIDField();
					using (var inputTable = new DataTable())
					{
						bulkCopy.DestinationTableName = QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true);
						bulkCopy.BatchSize = bulkCopyBatchSize;
						// Destination and cursor fields are matched by lower-cased name. ciOrd is
						// the destination column's position in FieldInfo.Columns, and fdOrd is the
						// cursor field index. For example, destination [id, name, geom] against
						// cursor [OBJECTID, NAME, SHAPE] yields only name, with ciOrd 1.
						var inputFields = tableInfo.FieldInfo.Columns.Select((ci, ix) => new { ci, ix })
							.Join(cursorFields, a => a.ci.ColumnName.ToLowerInvariant(), fd => fd.Name.ToLowerInvariant(), (a, fd) => new { a.ci, ciOrd = a.ix, fd, fdOrd = cursor.FindField(fd.Name) }).ToList();
						var geomField = cursorFields.FirstOrDefault(fd => fd.FieldType == FieldType.Geometry && string.Equals(fd.Name, shape_fld, StringComparison.OrdinalIgnoreCase));
						var inGeomIx = tableInfo.FieldInfo.Columns.FindIndex(ci => string.Equals(ci.ColumnName, tableInfo.GeometryColumn, StringComparison.CurrentCultureIgnoreCase));
						var inGeomInfo = inGeomIx > -1 ? tableInfo.FieldInfo.Columns[inGeomIx] : null;
						// When the shape field's name differs from the destination geometry
						// column, it is not matched above. It is then appended here, mapped to
						// that column's index.
						if (geomField != null && inGeomInfo != null && !inputFields.Any(a => a.fd == geomField))
						{
							inputFields.Add(new
							{
								ci = inGeomInfo,
								ciOrd = inGeomIx,
								fd = geomField,
								fdOrd = cursor.FindField(shape_fld)
							});
						}
						var itemsArray = new object[inputFields.Count];
						for (int i = 0; i < inputFields.Count; i++)
						{
							var inputField = inputFields[i];
							inputTable.Columns.Add(new DataColumn(inputField.ci.ColumnName, EsriFieldTypeToNetType(inputField.fd.FieldType)));
							// DataTable column i is mapped to destination ordinal ciOrd, so the
							// order of inputFields defines both sides.
							bulkCopy.ColumnMappings.Add(i, inputField.ciOrd);
						}
						SpatialReference outSpatRef = null;
						var currSrid = fc_def.GetSpatialReference()?.Wkid ?? 0;
						// A WKID of 0 counts as unknown, so features are projected only when both
						// references are known and differ.
						if (currSrid > 0 && tableInfo.Srid > 0 && currSrid != tableInfo.Srid)
						{
							outSpatRef = SpatialReferenceBuilder.CreateSpatialReference(tableInfo.Srid);
						}
						while (cursor.MoveNext())
						{
							// The loop stops at the first row that is not a Feature.
							if (!(cursor.Current is Feature feat))
								break;
							for (int i = 0; i < inputFields.Count; i++)
							{
								if (inputFields[i].fd.FieldType == FieldType.Geometry)
								{
									var geom = feat.GetShape();
									if (outSpatRef != null)
									{
										geom = GeometryEngine.Instance.Project(geom, outSpatRef);
									}
									NetTopologySuite.Geometries.Geometry theGeom = DbParametersMssql.GetNtsGeometry(geom, _wkbReader);
									// Each geometry is converted to a NetTopologySuite geometry
									// and serialized with _sqlBytesWriter. itemsArray can be
									// reused because Rows.Add copies its values into a new row.
									itemsArray[i] = _sqlBytesWriter.Write(theGeom);
								}
								else
								{
									itemsArray[i] = cursor.Current[inputFields[i].fdOrd];
								}
							}
							inputTable.Rows.Add(itemsArray);
							// With a batch size of 1000 and 2500 features, 1000 rows are written
							// twice and the last 500 after the loop. With a size of 0 the count
							// never matches, so all rows go in the final write.
							if (inputTable.Rows.Count == bulkCopyBatchSize)
							{
								await bulkCopy.WriteToServerAsync(inputTable);
								inputTable.Rows.Clear();
							}
						}
						if (inputTable.Rows.Count > 0)
						{
							await bulkCopy.WriteToServerAsync(inputTable);
							inputTable.Rows.Clear();
						}
					}
				}
			}
		}

		/// <summary>
		/// Holds one SQL parser token: its kind, its Start and End values, some flags, and its
		/// text.
		/// </summary>
		private class TokenInfo
		{
			public int Start { get; set; }

			public int End { get; set; }

			public bool IsPairMatch { get; set; }

			public bool IsExecAutoParamHelp { get; set; }

			public Microsoft.SqlServer.Management.SqlParser.Parser.Tokens Token { get; set; }

			public string Sql { get; set; }
		}

		

		/// <summary>
		/// After a script is visited, SelectStatement holds the view body. The opposite statement
		/// kind is built with the same name, SELECT, check option and materialized flag. No other
		/// view settings are carried over. If a script has several view statements, the last one
		/// visited wins.
		/// </summary>
		private class SqlVisitorCreateAlterView : TSqlFragmentVisitor
		{
			public CreateViewStatement CreateStatement { get; private set; }

			public AlterViewStatement AlterStatement { get; private set; }

			public SelectStatement SelectStatement { get; private set; }


			#region Public Methods

			public override void ExplicitVisit(CreateViewStatement node)
			{
				SelectStatement = node.SelectStatement;
				AlterStatement = new AlterViewStatement()
				{
					SelectStatement = node.SelectStatement,
					WithCheckOption = node.WithCheckOption,
					SchemaObjectName = node.SchemaObjectName,
					IsMaterialized = node.IsMaterialized
				};
				// Calling the base method keeps the walk going into the statement's child nodes.
				base.ExplicitVisit(node);
			}

			public override void ExplicitVisit(AlterViewStatement node)
			{
				SelectStatement = node.SelectStatement;
				CreateStatement = new CreateViewStatement()
				{
					SelectStatement = node.SelectStatement,
					WithCheckOption = node.WithCheckOption,
					SchemaObjectName = node.SchemaObjectName,
					IsMaterialized = node.IsMaterialized
				};
				base.ExplicitVisit(node);
			}
			#endregion

		}
	}
}
