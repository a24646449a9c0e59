/*
 * Decides whether an existing SQL Server lookup table can be reused for a coded value domain, and
 * creates new lookup tables holding value, name and sort-order columns. Both methods open the
 * shared Connection when needed and close it again only if it was closed on entry. Both consult
 * the shared _dbTransaction field. The reuse check swallows errors only when no transaction is
 * active, while table creation joins an active transaction on the same connection or runs its own.
 * The reuse check runs two queries on the calling thread, compares coded values inside
 * QueuedTask.Run, then may prompt the user.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using NetTopologySuite.IO;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Seldanix.GISquirrel.Pro.Db
{
	using Microsoft.Data.SqlClient;

	public partial class DbMssql : DatabaseClass<SqlConnection, SqlConnectionStringBuilder, SqlTransaction, SqlCommand, SqlParameter,
	   SqlDataReader, SqlDataAdapter, DbColumn, SqlDbType>
	{
		#region Public Methods

		/// <summary>
		/// Returns (true, lutName) when the table may be reused. Otherwise it returns false with
		/// either the original name (table absent, values differ, or an error outside a
		/// transaction) or a fresh name built by GetUniqueTableName from the name plus "_1".
		/// </summary>
		public override async Task<Tuple<bool, string>> IsSameDomain(Field field, FeatureClass fClass, CodedValueDomain newCodedDomain,
		   string lutSchema,
		   string lutName,
		   bool showMsg)
		{
			if (Connection != null)
			{
				// The entry state is recorded so that the finally block closes only a connection
				// this method opened.
				var previousConnectionState = Connection.State;
				try
				{
					OpenConnectionInternal();

					if (string.IsNullOrEmpty(lutSchema))
					{
						lutSchema = _userDefaultSchema;
					}

					var tableName = lutName;

					// A missing table returns the original name, so the caller can create the
					// table under it.
					if (!ObjectExists(ObjectTypes.Both, lutSchema, tableName))
					{
						return Tuple.Create(false, lutName);
					}

					var msg = string.Empty;

					var timeout = Properties.Settings.Default.CommandTimeout;
					using (var command = CreateCommand(out var isSetRoleExecuted))
					{
						var ownerParam = new SqlParameter(ParameterName("schemaName"), lutSchema);
						var nameParam = new SqlParameter(ParameterName("lutName"), tableName);
						// The column name goes in unquoted because it is compared as a value
						// against INFORMATION_SCHEMA.COLUMNS, not used as an identifier.
						var columnParam = new SqlParameter(ParameterName("columName"), UnquoteIdentifier(_codedDomainValueColumn));

						command.Parameters.AddRange(new[] { ownerParam, nameParam, columnParam });

						// Joins the feature-class metadata, the domains table and
						// INFORMATION_SCHEMA.COLUMNS to get the stored split and merge policies
						// and the SQL type of the table's value column.
						command.CommandText = "SELECT d." + QuoteIdentifier(_domainSplitPolicyColumn) +
										   ",d." + QuoteIdentifier(_domainMergePolicyColumn) +
										   ",c.[DATA_TYPE] " +
										   "FROM " + QualifyTableName(FeatureClassTableSchema, _featureClassTableName, true) + " m " +
										   "INNER JOIN " + QualifyTableName(DomainsTableSchema, _domainsTableName, true) + " d " +
										   $"ON m.{QuoteIdentifier(_featureClassNameColumn)} = d.{QuoteIdentifier(_domainFeatureClassNameColumn)} " +
										   "INNER JOIN [INFORMATION_SCHEMA].[COLUMNS] c ON c.[TABLE_SCHEMA] = d." + QuoteIdentifier(_lutSchemaColumn) +
										   " AND c.[TABLE_NAME] = d." + QuoteIdentifier(_lutNameColumn) + " AND c.[COLUMN_NAME] = " + columnParam.ParameterName + " " +
										   $"WHERE d.{QuoteIdentifier(_lutSchemaColumn)} = {ownerParam.ParameterName} " +
										   "AND d." + QuoteIdentifier(_lutNameColumn) + " = " + nameParam.ParameterName;

						SplitPolicy? splitPolicy = null;
						MergePolicy? mergePolicy = null;
						string dbType = null;

						using (var reader = command.ExecuteReader())
						{
							// Only the first row is read; with no row, the policies stay null and
							// the policy and type check below is skipped.
							if (reader.Read())
							{
								splitPolicy = EsriEnumNameToValue<SplitPolicy>(reader.SafeGetString(_domainSplitPolicyColumn));
								mergePolicy = EsriEnumNameToValue<MergePolicy>(reader.SafeGetString(_domainMergePolicyColumn));

								// Read the database data type
								dbType = reader.SafeGetString(InformationSchemaColumns.DATA_TYPE.ToString());
							}
						}

						// Validate SplitPolicy and MergePolicy
						if (splitPolicy.HasValue && mergePolicy.HasValue && !string.IsNullOrEmpty(dbType))
						{
							// DATA_TYPE holds a bare type name without length, so the lowercased
							// mapped type of the new domain is tested by prefix against it.
							if ((newCodedDomain.SplitPolicy == (SplitPolicy)splitPolicy) &&
                                (newCodedDomain.MergePolicy == (MergePolicy)mergePolicy) &&
                                EsriToDbFieldType(newCodedDomain.GetFieldType()).ToLower().StartsWith(dbType))
							{
								// Policies and type match
							}
							else
							{
								// Generate a new table name
								tableName = GetUniqueTableName(lutSchema, tableName + "_1");
								// On a policy or type mismatch, a new name is returned without
								// comparing values.
								return Tuple.Create(false, tableName);
							}
						}
					}

					// Keys are converted to strings so that table values and domain keys compare
					// as text.
					var codedDomainPairInTable = new List<KeyValuePair<string, string>>();

					using (var command = CreateCommand(out _, false,
						"SELECT " + QuoteIdentifier(_codedDomainValueColumn) + "," + QuoteIdentifier(_codedDomainNameColumn) + " " +
						"FROM " + QualifyTableName(lutSchema, tableName, true) + " " +
						"ORDER BY " + QuoteIdentifier(_codedDomainSortOrderColumn)))
					{
						using (var reader = command.ExecuteReader())
						{
							while (reader.Read())
							{
								codedDomainPairInTable.Add(new KeyValuePair<string, string>(
									Convert.ToString(reader[_codedDomainValueColumn]),
									reader.SafeGetString(_codedDomainNameColumn)));
							}
						}
					}

					var result = true;

					// The domain pairs are read on the QueuedTask thread; result and msg are
					// captured and read after the await.
					await QueuedTask.Run((Action)(() =>
					{
						var codedDomainPair = newCodedDomain.GetCodedValuePairs()
								.Select(pair => new KeyValuePair<string, string>(Convert.ToString(pair.Key), pair.Value))
								.ToList();

						// any row of the smaller list without a match in the other list means the values differ
						if (codedDomainPair.Count > codedDomainPairInTable.Count)
						{
							if ((from lr in codedDomainPairInTable
								 join nd in codedDomainPair on new { lr.Key, lr.Value } equals new { nd.Key, nd.Value } into temp
								 from t in temp.DefaultIfEmpty()
								 where t.Equals(default(KeyValuePair<string, string>))
								 select lr).Any())
							{
								result = false;
								return;
							}

							msg = string.Format(Properties.Resources.MessageSameLookupTable, QualifyTableName(lutSchema, tableName, true),
								newCodedDomain.GetName(), fClass?.GetDefinition()?.GetName());
						}
						else
						{
							if ((from nd in codedDomainPair
								 join lr in codedDomainPairInTable on new { nd.Key, nd.Value } equals new { lr.Key, lr.Value } into temp
								 from t in temp.DefaultIfEmpty()
								 where t.Equals(default(KeyValuePair<string, string>))
								 select nd).Any())
							{
								result = false;
								return;
							}

							msg = string.Format(Properties.Resources.MessageSameDomain, newCodedDomain.GetName(),
								fClass?.GetDefinition()?.GetName(), QualifyTableName(lutSchema, tableName, true));
						}
					}));

					if (result)
					{
						if (showMsg)
						{
							var msg1 = msg + "\n\n" + string.Format(Properties.Resources.PromptReuseLookupTable, QualifyTableName(lutSchema, lutName, true), field.Name);

							if (MapHelpers.ShowMessageBox(msg1, null, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No, null) == MessageBoxResult.Yes)
							{
								return Tuple.Create(true, lutName);
							}
							else
							{
								// Declining reuse returns a unique name based on the original name
								// plus "_1".
								lutName = GetUniqueTableName(lutSchema, lutName + "_1");
								return Tuple.Create(false, lutName);
							}
						}

						return Tuple.Create(true, lutName);
					}
				}
				catch (Exception)
				{
					// Errors are swallowed only outside a transaction; inside one they are
					// rethrown so the owner can roll back.
					if (_dbTransaction == null)
					{
						return Tuple.Create(false, lutName);
					}

					throw;
				}
				finally
				{
					if (previousConnectionState == ConnectionState.Closed &&
						Connection?.State == ConnectionState.Open)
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

			// Reached when Connection is null or the coded values differ; the original name is
			// returned with false.
			return Tuple.Create(false, lutName);
		}

		/// <summary>
		/// Create a new Lookup table
		/// </summary>
		/// <param name="schemaName">Schema name</param>
		/// <param name="lutName">Lut Table name</param>
		/// <param name="field">field of feature class</param>
		public override bool CreateLookupTable(string schemaName, string lutName, Field field)
		{
			if (Connection != null)
			{
				var previousConnectionState = Connection.State;
				OpenConnectionInternal();

				try
				{
					var transactionStarted = false;
					// An existing transaction is joined only if it belongs to this connection;
					// otherwise a serializable transaction is started here, and this method
					// commits or rolls it back.
					if (_dbTransaction == null || _dbTransaction.Connection != Connection)
					{
						_dbTransaction = Connection.BeginTransaction(IsolationLevel.Serializable, "CreateLookupTable");
						transactionStarted = true;
					}

					using (var command = CreateCommand(out var isSetRoleExecuted))
					{

						try
						{
							var safeOwner = string.Empty;
							var schemaNamePrefix = string.Empty;

							if (!string.IsNullOrEmpty(schemaName))
							{
								safeOwner = QuoteIdentifier(schemaName) + ".";
								// The prefix keeps constraint and index names distinct across
								// schemas, e.g. schema "gis" and table "lut" give PK_gis_lut and
								// IX_gis_lut.
								schemaNamePrefix = schemaName + "_";
							}

							var dataType = EsriToDbFieldType(field.FieldType, field.Length);
							// varchar(xx)
							if (dataType.EndsWith("CHAR", StringComparison.OrdinalIgnoreCase))
							{
								dataType = dataType + "(" + 128 + ")";
							}

							// The clustered primary key covers the value and name pair. The unique
							// index created next allows each sort-order value only once.
							command.CommandText = $"CREATE TABLE {safeOwner}{QuoteIdentifier(lutName)} ({QuoteIdentifier(_codedDomainValueColumn)} {dataType} NOT NULL" +
								$",{QuoteIdentifier(_codedDomainNameColumn)} {QuoteIdentifier("nvarchar")}({128}) NOT NULL" +
								$",{QuoteIdentifier(_codedDomainSortOrderColumn)} {QuoteIdentifier("int")} NOT NULL" +
								$",CONSTRAINT {QuoteIdentifier("PK_" + schemaNamePrefix + lutName)} PRIMARY KEY CLUSTERED " +
								$"({QuoteIdentifier(_codedDomainValueColumn)} ASC,{QuoteIdentifier(_codedDomainNameColumn)} ASC))";

							command.ExecuteNonQuery();

							// create index
							command.CommandText = $"CREATE UNIQUE NONCLUSTERED INDEX {QuoteIdentifier("IX_" + schemaNamePrefix + lutName)} " +
								$"ON {safeOwner}{QuoteIdentifier(lutName)}({QuoteIdentifier(_codedDomainSortOrderColumn)} ASC)";

							command.ExecuteNonQuery();

							// A transaction joined from the caller is left for the caller to
							// commit.
							if (transactionStarted)
							{
								_dbTransaction.Commit();
								_dbTransaction = null;
							}

							return true;
						}
						catch (Exception ex)
						{
							if (ex != null)
							{
								if (transactionStarted)
								{
									// Only a transaction started here is rolled back; the
									// exception is then rethrown.
									_dbTransaction.Rollback();
									_dbTransaction = null;
								}

								throw;
							}
						}
						finally
						{
							// Runs before the outer catch, so the connection is restored to its
							// entry state on success and failure alike.
							if (previousConnectionState == ConnectionState.Closed &&
								Connection?.State == ConnectionState.Open)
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
				catch
				{
					throw;
				}
			}

			// Reached only when Connection is null.
			return false;
		}
		#endregion
	}
}
