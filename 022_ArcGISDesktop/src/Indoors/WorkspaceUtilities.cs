/*
 * Provides extension and helper methods for geodatabase work: sorting a dataset's storage into a
 * DBMSType, turning a DateTime into a SQL date literal for that type, building the database and
 * owner prefix of a table name, and querying version conflicts, the version name and pending
 * edits. The type lookup supplies the value FormatDateTime switches on. The three version queries
 * run their work on QueuedTask and hand the result back through a captured local.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
	internal static class WorkspaceUtilities
	{
		public const int InClauseBatchSize = 1000;

		public static DBMSType GetDBMSType(this Dataset dataset)
		{
			if (dataset == null)
			{
				return DBMSType.Unknown;
			}

			// The datastore is disposed after classification; a datastore that is not a
			// Geodatabase casts to null and so yields Unknown.
			using (Datastore datastore = dataset.GetDatastore())
			{
				return GetDBMSType(datastore as Geodatabase);
			}
		}

		public static DBMSType GetDBMSType(this Geodatabase workspace)
		{
			if (workspace == null)
			{
				return DBMSType.Unknown;
			}

			// File-system workspaces map to Shapefile, local databases to FileGDB and services to
			// FeatureService. Remote databases are refined by the connector's DBMS and fall back
			// to SDE_Unknown when the connector is not a DatabaseConnectionProperties or its DBMS
			// is not listed.
			var geodatabaseType = workspace.GetGeodatabaseType();
			if (geodatabaseType == GeodatabaseType.FileSystem)
			{
				return DBMSType.Shapefile;
			}

			if (geodatabaseType == GeodatabaseType.LocalDatabase)
			{
				return DBMSType.FileGDB;
			}

			if (geodatabaseType == GeodatabaseType.RemoteDatabase)
			{
				var dbInfo = workspace.GetConnector() as DatabaseConnectionProperties;
				if (dbInfo != null)
				{
					switch (dbInfo.DBMS)
					{
						case EnterpriseDatabaseType.DB2:
							return DBMSType.SDE_DB2;
						case EnterpriseDatabaseType.Informix:
							return DBMSType.SDE_Informix;
						case EnterpriseDatabaseType.Oracle:
							return DBMSType.SDE_Oracle;
						case EnterpriseDatabaseType.PostgreSQL:
							return DBMSType.SDE_PostgreSQL;
						case EnterpriseDatabaseType.SQLServer:
							return DBMSType.SDE_SQLServer;
					}
				}

				return DBMSType.SDE_Unknown;
			}

			if (geodatabaseType == GeodatabaseType.Service)
			{
				return DBMSType.FeatureService;
			}

			return DBMSType.Unknown;
		}

		public static string FormatDateTime(this DateTime dt, DBMSType dbmsType)
		{
			// Shared base text in year-month-day, 24-hour form; most branches wrap it, while
			// Access-style types and the default branch use their own formats.
			string dtString = $"{dt:yyyy-MM-dd HH:mm:ss}";

			// Unknown is answered here with a bare quoted string before the switch is reached.
			if (dbmsType == DBMSType.Unknown)
			{
				return "'" + dtString + "'";
			}

			if (dbmsType == DBMSType.FeatureService)
			{
				return "TIMESTAMP '" + dtString + "'";
			}

			switch (dbmsType)
			{
				case DBMSType.SDE_Oracle:
				case DBMSType.SDE_DB2:
				case DBMSType.OLEDB_Oracle:
				case DBMSType.OLEDB_DB2:
					// Oracle and DB2 parse the text with an explicit mask that matches the base
					// format.
					return "TO_DATE('" + dtString + "','YYYY-MM-DD HH24:MI:SS')";

				case DBMSType.SDE_Unknown:
				case DBMSType.SDE_Informix:
				case DBMSType.SDE_SQLServer:
				case DBMSType.SDE_PostgreSQL:
				case DBMSType.OLEDB_Unknown:
				case DBMSType.OLEDB_Informix:
				case DBMSType.OLEDB_SQLServerMobile:
				case DBMSType.OLEDB_SQLServer2000:
				case DBMSType.OLEDB_SQLServer2005:
				case DBMSType.OLEDB_SQLServer2008:
				case DBMSType.OLEDB_Postgre:
					return "'" + dtString + "'";

				case DBMSType.PGDB:
				case DBMSType.OLEDB_Office:
				case DBMSType.OLEDB_Office2007:
				case DBMSType.OLEDB_Access:
					// Access-style literals are enclosed in hash signs and use month-day-year with
					// an unpadded hour.
					return "#" + $"{dt:MM-dd-yyyy H:mm:ss}" + "#";

				case DBMSType.FileGDB:
					return "date '" + dtString + "'";

				case DBMSType.Unknown:
				default:
					// Any type not listed keeps only the date part, so the time of day is dropped.
					return "date '" + $"{dt:yyyy-MM-dd}" + "'";
			}
		}

		/// <summary>
		/// Builds the database and owner part of the dataset's qualified name, each followed by a
		/// dot. A name parsed into database A and owner B gives "A.B.", an owner only gives "B.",
		/// and neither gives an empty string. A null dataset, datastore or SQL syntax also yields
		/// an empty string.
		/// </summary>
		public static string GetUserSchemaPrefix(this Dataset dataset)
		{
			string userSchemaPrefix = "";

			if (dataset == null)
			{
				return userSchemaPrefix;
			}

			using (Datastore datastore = dataset.GetDatastore())
			{
				if (datastore == null)
				{
					return userSchemaPrefix;
				}

				SQLSyntax sqlSyntax = datastore.GetSQLSyntax();

				if (sqlSyntax == null)
				{
					return userSchemaPrefix;
				}

				string tableName = dataset.GetName();

				var (dbName, ownerName, name) = sqlSyntax.ParseTableName(tableName);

				if (!string.IsNullOrEmpty(dbName))
				{
					userSchemaPrefix = dbName + ".";
				}

				if (!string.IsNullOrEmpty(ownerName))
				{
					userSchemaPrefix = userSchemaPrefix + ownerName + ".";
				}
			}

			return userSchemaPrefix;
		}

		/// <summary>
		/// Reports on the queued task whether the current version of the layer's geodatabase has
		/// conflicts; the datastore and version are disposed before the value is returned.
		/// </summary>
		public static async Task<bool> HasConflicts(FeatureLayer featureLayer)
		{
			bool hasConflicts = false;
			await QueuedTask.Run(() =>
			{
				using (Datastore datastore = featureLayer.GetFeatureClass().GetDatastore())
				{
					using (var version = (datastore as Geodatabase).GetVersionManager().GetCurrentVersion())
					{
						hasConflicts = version.HasConflicts();
					}
				}
			});

			return hasConflicts;
		}

		/// <summary>
		/// Same lookup as HasConflicts, returning the current version's name instead.
		/// </summary>
		public static async Task<string> GetVersionName(FeatureLayer featureLayer)
		{
			string versionName = "";
			await QueuedTask.Run(() =>
			{
				using (Datastore datastore = featureLayer.GetFeatureClass().GetDatastore())
				{
					using (var version = (datastore as Geodatabase).GetVersionManager().GetCurrentVersion())
					{
						versionName = version.GetName();
					}
				}
			});

			return versionName;
		}

		/// <summary>
		/// Returns whether the layer's datastore holds edits, checked on the queued task.
		/// </summary>
		public static async Task<bool> HasEdits(FeatureLayer featureLayer)
		{
			bool hasEdits = false;
			await QueuedTask.Run(() =>
			{
				using (Datastore datastore = featureLayer.GetFeatureClass().GetDatastore())
				{
					hasEdits = datastore.HasEdits();
				}
			});

			return hasEdits;
		}
	}
}
