/*
 * Implements, for SQL Server, bulk applying of staged edits, loading of rows from ArcGIS tables,
 * and per-user row locking through a lock column. BulkUpdate applies rows staged in three
 * temporary tables to a target table: deletes first, then updates, then inserts, and finally drops
 * the staging tables. LoadData copies source rows into a session temporary table shaped like the
 * target, converting values through CoerceMap, then merges that table into the target and gives
 * new ids above the current maximum. The lock and unlock methods share _semaphore, so only one of
 * them runs at a time. Every method notes the connection state first and closes the connection
 * only if it was closed on entry.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Schema;
using ArcGIS.Core.Data;
using Microsoft.Data.SqlClient;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using Npgsql.Replication;
using System.Windows.Input;
using ArcGIS.Core.Geometry;
using System.Collections.Concurrent;
using Seldanix.GISquirrel.Pro.Db.Properties;

namespace Seldanix.GISquirrel.Pro.Db {
	/// <summary>
	/// Microsoft SQL Server class.
	/// </summary>
	public partial class DbMssql : DatabaseClass<SqlConnection, SqlConnectionStringBuilder, SqlTransaction, SqlCommand, SqlParameter, SqlDataReader,
		SqlDataAdapter, DbColumn, SqlDbType> {
		/// <summary>
		/// Expects insertTmpTable, updateTmpTable and deleteTmpTable to already exist and to hold
		/// rows keyed by tableInfo.IdColumn. Returns true once every statement has run, false when
		/// there is no Connection, and lets any database error propagate.
		/// </summary>
		public override async Task<bool> BulkUpdate(GISquirrelTableInfo tableInfo, GISquirrelTableInfo baseTableInfo,
			string insertTmpTable, string updateTmpTable, string deleteTmpTable, Feature feature, string esriLengthField, string esriAreaField,
			bool unlockFeatures, bool insertLastEditedBy, bool insertLastEditedDate) {
			if (Connection != null) {
				// Captured before opening so the finally block closes only a connection this
				// method opened.
				var previousConnectionState = _dbConnection.State;

				try {
					// Open the connection.
					OpenConnectionInternal();

					// Without a separate base table, the exclusion lookup below reads the target
					// table's own metadata.
					if (baseTableInfo == null) {
						baseTableInfo = tableInfo;
					}
					var paramDataSourceSchema = new SqlParameter(ParameterName("DataSourceSchema"), baseTableInfo.DataSourceSchema);
					var paramDataSource = new SqlParameter(ParameterName("DataSource"), baseTableInfo.DataSource);

					// Query for columns which should be excluded when updating/inserting rows.
					bool commitTransaction;
					// Collects the columns that must not be written: identity, computed and
					// row-GUID columns of the table, plus identity primary-key columns of the
					// table itself or of any table used by a view with that name.
					using (SqlCommand cmd = CreateCommand(out commitTransaction, false,
						@"SELECT c.COLUMN_NAME FROM [INFORMATION_SCHEMA].[COLUMNS] c " +
						"WHERE (COLUMNPROPERTY(OBJECT_ID(QUOTENAME(c.[TABLE_SCHEMA]) + '.' + QUOTENAME(c.[TABLE_NAME])),c.[COLUMN_NAME],'IsIdentity') = 1 " +
						"OR COLUMNPROPERTY(OBJECT_ID(QUOTENAME(c.[TABLE_SCHEMA]) + '.' + QUOTENAME(c.[TABLE_NAME])),c.[COLUMN_NAME],'IsComputed') = 1 " +
						"OR COLUMNPROPERTY(OBJECT_ID(QUOTENAME(c.[TABLE_SCHEMA]) + '.' + QUOTENAME(c.[TABLE_NAME])),c.[COLUMN_NAME],'IsRowGuidCol') = 1) " +
						$"AND c.[TABLE_SCHEMA] = {paramDataSourceSchema.ParameterName} AND c.[TABLE_NAME] = {paramDataSource.ParameterName} " +
						"UNION SELECT c.[COLUMN_NAME] FROM [INFORMATION_SCHEMA].[KEY_COLUMN_USAGE] c " +
						"INNER JOIN [INFORMATION_SCHEMA].[TABLE_CONSTRAINTS] t ON c.[TABLE_SCHEMA] = t.[TABLE_SCHEMA] AND c.[TABLE_NAME] = t.[TABLE_NAME] AND t.[CONSTRAINT_NAME] = c.[CONSTRAINT_NAME] " +
						"WHERE t.[CONSTRAINT_TYPE] = 'PRIMARY KEY' " +
						$"AND (c.[TABLE_SCHEMA] = {paramDataSourceSchema.ParameterName} AND c.[TABLE_NAME] = {paramDataSource.ParameterName} " +
						$"OR c.[TABLE_SCHEMA] + '.' + c.[TABLE_NAME] IN (SELECT [TABLE_SCHEMA] + '.' + [TABLE_NAME] FROM [INFORMATION_SCHEMA].[VIEW_TABLE_USAGE] vtu " +
						$"WHERE vtu.[VIEW_SCHEMA] = {paramDataSourceSchema.ParameterName} AND vtu.[VIEW_NAME] = {paramDataSource.ParameterName})) " +
						"AND COLUMNPROPERTY(OBJECT_ID(QUOTENAME(c.[TABLE_SCHEMA]) + '.' + QUOTENAME(c.[TABLE_NAME])),c.[COLUMN_NAME],'IsIdentity') = 1")) {
						cmd.Parameters.Add(paramDataSourceSchema);
						cmd.Parameters.Add(paramDataSource);
						string[] excludeCols;
						using (SqlDataReader reader = cmd.ExecuteReader()) {
							List<string> cols = new List<string>();
							while (reader.Read()) {
								cols.Add(reader.GetString(0));
							}
							excludeCols = cols.ToArray();
						}
						// The lookup parameters are removed so that AddParametersToFeatureCommand
						// starts with an empty collection.
						cmd.Parameters.Clear();

						// The id column is included only when the server does not generate it. The
						// parameters this call adds are cleared straight after, so the statements
						// below use only the field lists of the returned object.
						DbParametersMssql parameters = (DbParametersMssql)await AddParametersToFeatureCommand(cmd, tableInfo, feature, !excludeCols.Contains(tableInfo.IdColumn),
							DBNull.Value, esriLengthField, esriAreaField, insertLastEditedBy, insertLastEditedDate);
						cmd.Parameters.Clear();

						var tableName = QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true);
						var fields = parameters.Fields(excludeCols);

						var extras = string.Empty;
						// When unlocking, an extra assignment that resets the lock column to NULL
						// is appended to the SET list of the merge.
						if (unlockFeatures) {
							extras = "," + QuoteIdentifier(Resources.LockedByColumn) + "=NULL";
						}

						// Delete rows.
						cmd.CommandText = $"DELETE FROM {tableName} " +
							$"WHERE {QuoteIdentifier(tableInfo.IdColumn)} IN " +
							$"(SELECT {QuoteIdentifier(tableInfo.IdColumn)} FROM {deleteTmpTable})";
						// Deletes run first, so ids listed in deleteTmpTable are gone before the
						// merge and the inserts below run.
						cmd.ExecuteNonQuery();
						// Update rows.
						cmd.CommandText = $@"MERGE {tableName} AS t USING {updateTmpTable} AS u ON t.{QuoteIdentifier(tableInfo.IdColumn)} = u.{QuoteIdentifier(tableInfo.IdColumn)} WHEN MATCHED THEN UPDATE SET {
							"t." + Regex.Replace(Regex.Replace(parameters.BulkUpdateFields(excludeCols),
								",\\s*" + Regex.Escape(QuoteIdentifier(Resources.LockedByColumn)) + "\\s*=\\s*\\w\\." + Regex.Escape(QuoteIdentifier(Resources.LockedByColumn)), 
								string.Empty) + extras, 
								",\\s*", ",t.")};";
						// The first Replace removes a ", L = x.L" pair for the quoted lock column
						// L, so L is only set through extras. The second turns each comma and its
						// whitespace into ",t.", and a literal "t." prefixes the first assignment.
						// For example, "A=u.A, L=u.L, B=u.B" with extras ",L=NULL" becomes
						// "t.A=u.A,t.B=u.B,t.L=NULL".
						cmd.ExecuteNonQuery();
						// Insert rows.
						cmd.CommandText = $"INSERT INTO {tableName} ({fields}) SELECT {fields} FROM {insertTmpTable}";
						// The field list leaves out server-generated columns, so the server fills
						// them for each inserted row.
						cmd.ExecuteNonQuery();
						// Due to MERGE not being fully up to the task, some update/delete rows will not match (essentially new rows),
						// so we need to insert those extras.
						cmd.CommandText = $"INSERT INTO {tableName} ({fields}) " +
							$"SELECT {fields} " +
							$"FROM {updateTmpTable} AS u " +
							$"WHERE u.{QuoteIdentifier(tableInfo.IdColumn)} NOT IN " +
							$"(SELECT {QuoteIdentifier(tableInfo.IdColumn)} FROM {tableName})";
						// Rows in updateTmpTable whose id is not in the target after the merge are
						// inserted here, so an update for a missing row still adds that row.
						cmd.ExecuteNonQuery();
						// Cleanup temporary tables.
						cmd.CommandText = $"DROP TABLE {insertTmpTable}";
						// The staging tables are dropped only after every statement above has
						// succeeded.
						cmd.ExecuteNonQuery();
						cmd.CommandText = $"DROP TABLE {updateTmpTable}";
						cmd.ExecuteNonQuery();
						cmd.CommandText = $"DROP TABLE {deleteTmpTable}";
						cmd.ExecuteNonQuery();

						return true;
					}
				} catch (System.Exception) {
					throw;
				} finally {
					// Close errors are ignored so they cannot replace the method's result or an
					// exception that is already propagating.
					if (previousConnectionState == ConnectionState.Closed) {
						if (Connection?.State == ConnectionState.Open) {
							try {
								Connection.Close();
							} catch { }
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Converts a source value to the .NET type of a target column's server type.
		/// </summary>
		protected delegate object CoerceDelegate(object value);

		/// <summary>
		/// The conversion of each server type whose values need one; DBNull passes unchanged.
		/// </summary>
		protected static readonly Dictionary<SqlDbType, CoerceDelegate> CoerceMap = new Dictionary<SqlDbType, CoerceDelegate>
		{
			{ SqlDbType.Bit, v => v is DBNull ? v : Convert.ToBoolean(v) },
			{ SqlDbType.TinyInt, v => v is DBNull ? v : Convert.ToByte(v) },
			{ SqlDbType.SmallInt, v => v is DBNull ? v : Convert.ToInt16(v) },
			{ SqlDbType.Int, v => v is DBNull ? v : Convert.ToInt32(v) },
			{ SqlDbType.BigInt, v => v is DBNull ? v : Convert.ToInt64(v) },
			{ SqlDbType.Real, v => v is DBNull ? v : Convert.ToSingle(v) },
			{ SqlDbType.Float, v => v is DBNull ? v : Convert.ToDouble(v) },
			{ SqlDbType.Decimal, v => v is DBNull ? v : Convert.ToDecimal(v) },
			{ SqlDbType.Money, v => v is DBNull ? v : Convert.ToDecimal(v) },
			{ SqlDbType.Date, v => v is DBNull ? v : Convert.ToDateTime(v) },
			{ SqlDbType.DateTime, v => v is DBNull ? v : Convert.ToDateTime(v) },
			{ SqlDbType.DateTime2, v => v is DBNull ? v : Convert.ToDateTime(v) },
			{ SqlDbType.UniqueIdentifier, v => v is DBNull || v is Guid ? v : Guid.Parse(v.ToString()) },
			{ SqlDbType.NVarChar, v => v is DBNull ? v : v.ToString() },
			{ SqlDbType.VarChar, v => v is DBNull ? v : v.ToString() },
		};

		/// <summary>
		/// Returns the number of rows the final merge affects. Returns -1 when tableInfo or
		/// Connection is null, when sourceTables is empty, when the target is not an existing
		/// table, when no usable columns or mappings remain, or on any error or cancellation,
		/// because all exceptions are caught here.
		/// </summary>
		public override async Task<int> LoadData(GISquirrelTableInfo tableInfo, List<ArcGIS.Core.Data.Table> sourceTables, 
			Dictionary<string, string> fieldMap, string whereClause) {
			if (Connection != null && tableInfo != null) {
				if (sourceTables?.Count > 0) {
					// Captured so the finally block closes only a connection this method opened.
					var previousConnectionState = _dbConnection.State;

					try {
						// Open the connection.
						OpenConnectionInternal();

						// Only base tables qualify; for any other object the method falls through
						// to -1.
						if (ObjectExists(ObjectTypes.Table, tableInfo.DataSourceSchema, tableInfo.DataSource)) {
							// Set by CreateCommand. When it is true, this method commits after the
							// merge and rolls back on failure.
							bool commitTransaction = false;
							try {
								// Target table schema.
								var targetSchema = new Dictionary<string, SqlDbType>();
								var paramDataSourceSchema = CreateParameter("DataSourceSchema", SqlDbType.NVarChar, tableInfo.DataSourceSchema);
								var paramDataSource = CreateParameter("DataSource", SqlDbType.NVarChar, tableInfo.DataSource);
								// Lists the non-identity columns of the user table with their type
								// name and a column definition. For example, a non-nullable
								// nvarchar(50) column Name yields "[Name] [nvarchar](50) NOT
								// NULL". These definitions become the temporary table's columns.
								using (SqlCommand cmd = CreateCommand(out commitTransaction, true,
									"SELECT c.name AS column_name," +
										"ISNULL(TYPE_NAME(c.[system_type_id]),t.[name]) AS data_type," +
										"QUOTENAME(c.name) + ' ' + QUOTENAME(ISNULL(TYPE_NAME(c.system_type_id), t.name)) + " +
										"CASE WHEN c.max_length = -1 AND c.system_type_id IN (165, 167, 231) THEN '(max)' " +
										"WHEN COLUMNPROPERTY(c.object_id, c.name, 'charmaxlen') > -1 THEN " +
											"'(' + CAST(COLUMNPROPERTY(c.object_id, c.name, 'charmaxlen') AS nvarchar(5)) + ')' ELSE '' END + " +
										"CASE WHEN c.system_type_id IN (106, 108) THEN " +
											"'(' + CAST(c.precision AS nvarchar(3)) + ',' + CAST(c.scale AS nvarchar(5)) + ')' ELSE '' END + " +
										"CASE WHEN c.system_type_id IN (42, 43) THEN " +
											"'(' + CAST(c.scale AS nvarchar(3)) + ')' ELSE '' END + " +
										"CASE WHEN c.is_nullable = 0 THEN ' NOT NULL' ELSE '' END AS column_expression " +
										"FROM sys.objects o JOIN sys.columns c ON c.object_id = o.object_id " +
										"LEFT JOIN sys.types t ON c.user_type_id = t.user_type_id " +
										"WHERE o.type = 'U' AND c.[is_identity] = 0 " +
										$"AND SCHEMA_NAME(o.schema_id) = {paramDataSourceSchema.ParameterName} " +
										$"AND o.name = {paramDataSource.ParameterName}")) {
									cmd.Parameters.AddRange(new[] { paramDataSourceSchema, paramDataSource });

									var columnNames = new List<string>();
									var columnExpressions = new List<string>();
									using (SqlDataReader reader = cmd.ExecuteReader()) {
										// Resolves server type names case-insensitively to
										// SqlDbType members, so "nvarchar" maps to
										// SqlDbType.NVarChar. Type names without a member of the
										// same name become SqlDbType.Udt below.
										var sqlTypeMap = Enum.GetValues<SqlDbType>().ToLookup(ev => Enum.GetName(ev)).ToDictionary(g => g.Key, g => g.First(), StringComparer.OrdinalIgnoreCase);
										// Remove NOT NULL constraint from ID column.
										var notNullRegex = new Regex(@"\s+NOT\s+NULL\s*$", RegexOptions.Compiled | RegexOptions.IgnoreCase);
										while (reader.Read()) {
											// Rows where the name, type or definition is empty are
											// skipped entirely.
											if (!string.IsNullOrEmpty(reader.SafeGetString(0)) &&
												!string.IsNullOrEmpty(reader.SafeGetString(1)) &&
												!string.IsNullOrEmpty(reader.SafeGetString(2))) {
												// Store the data type.
												if (sqlTypeMap.TryGetValue(reader.SafeGetString(1), out var sqlType)) {
													targetSchema.Add(reader.SafeGetString(0), sqlType);
												} else {
													targetSchema.Add(reader.SafeGetString(0), SqlDbType.Udt);
												}
												// Store columns.
												columnNames.Add(reader.SafeGetString(0));
												// Without NOT NULL on the id column, staged rows can
												// leave the id null; the merge assigns those ids
												// later.
												if (string.Equals(tableInfo.IdColumn, reader.SafeGetString(0), StringComparison.OrdinalIgnoreCase)) {
													columnExpressions.Add(notNullRegex.Replace(reader.SafeGetString(2), string.Empty));
												} else {
													columnExpressions.Add(reader.SafeGetString(2));
												}
											}
										}
									}

									// With no columns nothing is created or loaded, and the method
									// returns -1.
									if (targetSchema.Count > 0) {
										// Create temporary table.
										var tempTable = $"#{Guid.NewGuid():n}";
										cmd.Parameters.Clear();
										// Add in missing OBJECTID which will be null.
										if (!columnNames.Contains(tableInfo.IdColumn, StringComparer.OrdinalIgnoreCase)) {
											// An identity id column was excluded by the query
											// above, so it is added here as a nullable int that
											// stays null in every staged row.
											columnExpressions.Insert(0, $"{tableInfo.IdColumn} [int]");
										}
										cmd.CommandText = $"CREATE TABLE {tempTable} ({string.Join(",", columnExpressions)})";
										cmd.ExecuteNonQuery();

										// Build field map.
										fieldMap = fieldMap == null
											? targetSchema.ToDictionary(ts => ts.Key, ts => ts.Key, IdentifierComparer)
											: fieldMap.Where(kv => !string.IsNullOrEmpty(kv.Value)).ToDictionary(kv => kv.Key, kv => kv.Value, IdentifierComparer);

										if (fieldMap.Count > 0) {
											// Build where clause.
											var filter = new QueryFilter();
											if (!string.IsNullOrWhiteSpace(whereClause)) {
												filter.WhereClause = whereClause;
											}

											// Setup progress dialog.
											var cps = new CancelableProgressorSource(Resources.ProgressMessageLoading, Resources.ProgressCancelledMessage, false);
											// Progress is counted per source table, not per row.
											cps.Max = (uint)sourceTables.Count;
											cps.Value = 0;

											// Populate data.
											await QueuedTask.Run(() => {
												// Coerce values into correct type before adding in.
												CoerceDelegate cd;
												foreach (var sourceTable in sourceTables) {
													using (var cursor = sourceTable.Search(filter, false)) {
														var sourceFields = cursor.GetFields();
														while (cursor.MoveNext()) {
															// Cancelling throws here; the outer catch rolls back
															// and the method returns -1.
															cps.Progressor.CancellationToken.ThrowIfCancellationRequested();
															using (var row = cursor.Current) {
																cmd.Parameters.Clear();

																var rowColumns = new List<string>();
																var rowValues = new List<string>();
																// A parameter is added only when the source field is
																// mapped and its target column exists in the schema.
																// Naming it param_j after the field index keeps the
																// names unique within one row.
																for (int j = 0; j < sourceFields.Count; j++) {
																	if (fieldMap.TryGetValue(sourceFields[j].Name, out var columnName)) {
																		if (targetSchema.TryGetValue(columnName, out var sqlDbType)) {
																			// Check for coerce delegate.
																			var val = row[j] ?? DBNull.Value;
																			// Types without an entry, such as Udt, are passed
																			// through unconverted.
																			if (CoerceMap.TryGetValue(sqlDbType, out cd) && cd != null) {
																				val = cd(val);
																			}
																			// Add parameter.
																			var param = CreateParameter($"param_{j}", sqlDbType, val);
																			cmd.Parameters.Add(param);
																			rowColumns.Add(QuoteIdentifier(columnName));
																			rowValues.Add(param.ParameterName);
																		}
																	}
																}

																// A row with no mapped values is skipped. Every
																// other row is written with its own INSERT.
																if (rowColumns.Count > 0) {
																	cmd.CommandText = $"INSERT INTO {tempTable} ({string.Join(",", rowColumns)}) VALUES ({string.Join(",", rowValues)})";
																	cmd.ExecuteNonQuery();
																}
															}
														}
													}
													cps.Value++;
												}
											}, cps.Progressor, TaskCreationOptions.None);

											// The id column is left out of the SET list, because
											// the merge matches on it.
											var mergeColumns = columnNames.Where(c => !IdentifierComparer.Equals(c, tableInfo.IdColumn));
											var cols = string.Join(",", mergeColumns.Select(c => QuoteIdentifier(c)));
											var newCols = string.Join(",", mergeColumns.Select(c => $"t.{QuoteIdentifier(c)}=u.{QuoteIdentifier(c)}"));
											// The inserted columns include the id column only when
											// it is among the non-identity columns found above;
											// otherwise the server generates it.
											var insertCols = string.Join(",", columnNames.Select(c => QuoteIdentifier(c)));
											var newVals = string.Join(",", columnNames.Select(c => $"u.{QuoteIdentifier(c)}"));

											// Merge into target table.
											cmd.Parameters.Clear();
											// Null ids in the staged rows become row_number plus
											// the target's current maximum id. With a maximum of
											// 120, three null-id rows get 121, 122 and 123, and an
											// empty target starts at 1 because of the coalesce to
											// 0. Staged rows whose id matches update the target;
											// all other rows are inserted. Ordering by the
											// constant id_max leaves the numbering order of the
											// new rows unspecified.
											cmd.CommandText = $"MERGE {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true)} AS t USING " +
												$"(SELECT coalesce({QuoteIdentifier(tableInfo.IdColumn)}, row_number() OVER(ORDER BY l.id_max) + l.id_max) AS {QuoteIdentifier(tableInfo.IdColumn)},{cols} " +
												$"FROM {tempTable}, (SELECT coalesce(MAX({QuoteIdentifier(tableInfo.IdColumn)}), 0) AS id_max FROM {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true)}) l ) AS u " +
												$"ON t.{QuoteIdentifier(tableInfo.IdColumn)} = u.{QuoteIdentifier(tableInfo.IdColumn)} " +
												$"WHEN MATCHED THEN UPDATE SET {newCols} " +
												$"WHEN NOT MATCHED THEN INSERT ({insertCols}) VALUES ({newVals});";

											// Copy data from temp table to destination table.
											var numInserted = Convert.ToInt32(cmd.ExecuteNonQuery());
											// Drop the temporary table.
											cmd.CommandText = $"DROP TABLE {tempTable}";
											// The temporary table is dropped on the success path;
											// the session removes it when the session ends.
											cmd.ExecuteNonQuery();
											// Spatial index optimizations.
											if (numInserted > 0) {
												// The count tested here comes from the merge and
												// covers both updated and inserted rows.
												await RebuildSpatialIndexAfterEditing(tableInfo, null);
											}
											if (commitTransaction) {
												// The commit happens only after the merge and the
												// index rebuild have succeeded.
												CommitTransaction();
											}
											return numInserted;
										}
									}
								}
							} catch (Exception) {
								// Failed or cancelled.
								if (commitTransaction) {
									// Any rows already written to the target by this transaction
									// are undone.
									RollbackTransaction();
								}
							}
						}
					} catch (Exception) { } finally {
						// The connection is closed only if it was closed when the method began.
						if (previousConnectionState == ConnectionState.Closed) {
							CloseConnection();
						}
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Sets the lock column to the current user on every row that is unlocked, meaning null or
		/// empty, or that this user already holds. The returned count therefore includes rows
		/// already held by this user. Returns -1 when tableInfo is null and lets database errors
		/// propagate.
		/// </summary>
		public override int LockAllFeatures(GISquirrelTableInfo tableInfo) {
			if (tableInfo != null) {
				_semaphore.Wait();
				// Starts as Open so that, if reading the state throws, the finally block does not
				// close a connection it did not open.
				var previousConnectionState = ConnectionState.Open;
				try {
					previousConnectionState = _dbConnection.State;

					// Open the connection.
					OpenConnectionInternal();

					var paramUserName = new SqlParameter(ParameterName("UserName"), UserName);
					using (SqlCommand lockCmd = CreateCommand(out _, false, $"UPDATE {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true)} " +
						$"SET {QuoteIdentifier(Resources.LockedByColumn)} = {paramUserName.ParameterName} " +
						$"WHERE coalesce({QuoteIdentifier(Resources.LockedByColumn)}, '') = '' " +
						$"OR {QuoteIdentifier(Resources.LockedByColumn)} = {paramUserName.ParameterName}")) {
						lockCmd.Parameters.Add(paramUserName);
						return lockCmd.ExecuteNonQuery();
					}
				} catch (Exception) {
					throw;
				} finally {
					// Only a connection opened here is closed again.
					if (previousConnectionState == ConnectionState.Closed) {
						try {
							CloseConnection();
						} catch { }
					}
					_semaphore.Release();
				}
			}
			return -1;
		}

		/// <summary>
		/// Locks only those selected rows that are currently unlocked, so rows this user already
		/// holds are not counted, unlike in LockAllFeatures. A null or empty selection returns 0
		/// before the semaphore is taken or the database is touched. The ids are longs written as
		/// literals into the IN list.
		/// </summary>
		public override int LockSelectedFeatures(GISquirrelTableInfo tableInfo, IEnumerable<long> selectedOids) {
			if (tableInfo != null) {
				if (selectedOids == null || !selectedOids.Any()) {
					return 0;
				}

				_semaphore.Wait();
				var previousConnectionState = ConnectionState.Open;
				try {
					previousConnectionState = _dbConnection.State;

					// Open the connection.
					OpenConnectionInternal();

					var paramUserName = new SqlParameter(ParameterName("UserName"), UserName);
					using (SqlCommand lockCmd = CreateCommand(out _, false, 
						$"UPDATE {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true)} " +
						$"SET {QuoteIdentifier(Resources.LockedByColumn)} = {paramUserName.ParameterName} " +
						$"WHERE coalesce({QuoteIdentifier(Resources.LockedByColumn)}, '') = '' " +
						$"AND {QuoteIdentifier(tableInfo.IdColumn)} IN ({string.Join(",", selectedOids.Select(oid => oid.ToString()).ToArray())})")) {
						lockCmd.Parameters.Add(paramUserName);
						return lockCmd.ExecuteNonQuery();
					}
				} catch (Exception) {
					throw;
				} finally {
					// Only a connection opened here is closed again.
					if (previousConnectionState == ConnectionState.Closed) {
						try {
							CloseConnection();
						} catch { }
					}
					_semaphore.Release();
				}
			}
			return -1;
		}

		/// <summary>
		/// Clears the lock column only on rows held by the current user; rows locked by other users
		/// are left alone.
		/// </summary>
		public override void UnlockUsersFeatures(GISquirrelTableInfo tableInfo) {
			if (tableInfo != null) {
				_semaphore.Wait();
				var previousConnectionState = ConnectionState.Open;
				try {
					previousConnectionState = _dbConnection.State;

					// Open the connection.
					OpenConnectionInternal();

					var paramUserName = new SqlParameter(ParameterName("UserName"), UserName);
					using (SqlCommand unlockCmd = CreateCommand(out _, false, 
						$"UPDATE {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true)} " +
						$"SET {QuoteIdentifier(Resources.LockedByColumn)} = NULL " +
						$"WHERE {QuoteIdentifier(Resources.LockedByColumn)} = {paramUserName.ParameterName}")) {
						unlockCmd.Parameters.Add(paramUserName);
						unlockCmd.ExecuteNonQuery();
					}
				} catch (Exception) {
					throw;
				} finally {
					// Only a connection opened here is closed again.
					if (previousConnectionState == ConnectionState.Closed) {
						try {
							CloseConnection();
						} catch { }
					}
					_semaphore.Release();
				}
			}
		}
	}
}
