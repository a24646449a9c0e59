/*
 * Builds PostgreSQL/PostGIS column definitions for new tables, binds a feature's values to command
 * parameters, lists the base tables behind a view, and probes server versions, the user's default
 * schema and table vacuuming. GetListOfDbCreateTableFields emits the id and geometry columns
 * first, then the editable source fields, then any tracking and shape columns the source lacks,
 * and collects default statements into a list the caller owns. The view lookups and the private
 * helpers share one pattern: note the connection state, open if needed, run catalog queries,
 * swallow errors, and close again only if the connection was not open before. GetPostGisVersion
 * stores the PostGIS major version that the column builder reads; when the probe fails it stays
 * -1, and the builder then falls back to an untyped geometry column.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;

using Npgsql;
using Npgsql.NetTopologySuite;
using NpgsqlTypes;

namespace Seldanix.GISquirrel.Pro.Db
{
	/// <summary>
	/// Implements support for Postgre/Postgis Database interactions.
	/// </summary>
	/// <inheritdoc cref="DatabaseClass{TConnection, TConnectionStringBuilder, TTransaction, TCommand, TParameter, TDataReader, 
	///     TDataAdapter, TDbColumn, TDbType}" />
	public partial class DbPgsql : DatabaseClass<NpgsqlConnection, NpgsqlConnectionStringBuilder, NpgsqlTransaction, NpgsqlCommand,
		NpgsqlParameter, NpgsqlDataReader, NpgsqlDataAdapter, Npgsql.Schema.NpgsqlDbColumn, NpgsqlDbType>
	{
		#region Public methods
		/// <summary>
		/// Gets a list of table field definitions that can be used in a table creation statement.
		/// </summary>
		/// <param name="tableInfo">The table being created.</param>
		/// <param name="fields">The fields of the source table.</param>
		/// <param name="defaultCmds">Receives the statements that set column defaults.</param>
		/// <returns>The column definitions.</returns>
		protected override async Task<List<string>> GetListOfDbCreateTableFields(GISquirrelTableInfo tableInfo, IReadOnlyList<Field> fields,
			List<string> defaultCmds, bool hasZ = false, bool hasM = false)
		{
			// The order of additions to this list is the column order of the created table.
			var	dbFields = new List<string>();
			string? dbType = null;
			var preserveIdentCase = Properties.Settings.Default.PreserveIdentifierCase;

			// When the configured id name collides with a source field, the new name is written
			// back to tableInfo, so later statements that read tableInfo use the name actually
			// created.
			var newName = Extensions.MakeUnique(tableInfo.IdColumn, fields, ColumnTypes.Oid);
			if (newName != tableInfo.IdColumn) {
				tableInfo.IdColumn = newName;
			}
			// The geometry column name gets the same treatment as the id column name.
			newName = Extensions.MakeUnique(tableInfo.GeometryColumn, fields, ColumnTypes.Geometry);
			if (newName != tableInfo.GeometryColumn) {
				tableInfo.GeometryColumn = newName;
			}

			// First, add the required [id], [geometry], [last_edited_date], [last_edited_by] and [locked_by]
			dbFields.Add($"{QuoteIdentifier(tableInfo.IdColumn)} {IdFieldType} NOT NULL");
			// PostGIS below major version 2, including -1 when the version is unknown, gets a
			// plain geometry column with no subtype or SRID constraint.
			if (_postGisVersionMajor < 2) {
				dbFields.Add($"{QuoteIdentifier(tableInfo.GeometryColumn)} {EsriToDbFieldType(FieldType.Geometry)} NULL");
			} else {
				// Dimension suffix for the typed column; for example, hasZ true and hasM false
				// gives "Z" and so PointZ, while both true gives "ZM" and so PointZM.
				var g = (hasZ ? "Z" : string.Empty) + (hasM ? "M": string.Empty);
				// Polylines and polygons map to the Multi types so that single-part and multipart
				// shapes both fit. Any other geometry type matches no case and adds no geometry
				// column at all.
				switch (tableInfo.GeometryType) {
					case GeometryType.Point:
						dbFields.Add($"{QuoteIdentifier(tableInfo.GeometryColumn)} {EsriToDbFieldType(FieldType.Geometry)}(Point{g},{tableInfo.Srid}) NULL");
						break;
					case GeometryType.Multipoint:
						dbFields.Add($"{QuoteIdentifier(tableInfo.GeometryColumn)} {EsriToDbFieldType(FieldType.Geometry)}(MultiPoint{g},{tableInfo.Srid}) NULL");
						break;
					case GeometryType.Polyline:
						dbFields.Add($"{QuoteIdentifier(tableInfo.GeometryColumn)} {EsriToDbFieldType(FieldType.Geometry)}(MultiLineString{g},{tableInfo.Srid}) NULL");
						break;
					case GeometryType.Polygon:
						dbFields.Add($"{QuoteIdentifier(tableInfo.GeometryColumn)} {EsriToDbFieldType(FieldType.Geometry)}(MultiPolygon{g},{tableInfo.Srid}) NULL");
						break;
				}
			}

			string? fieldName = null;
			foreach (var f in fields)
			{
				// Names are lower-cased unless the setting preserves case, so the quoted
				// identifier matches what unquoted SQL would later resolve to.
				fieldName = preserveIdentCase ? f.Name : f.Name.ToLower();
				dbType = EsriToDbFieldType(f.FieldType, f.Length);
				// Fields with no mapped database type, geometry fields (already emitted above) and
				// non-editable fields are skipped. Defaults are only gathered for the columns that
				// are written.
				if (!string.IsNullOrEmpty(dbType) && f.FieldType != FieldType.Geometry && f.IsEditable) {
					dbFields.Add($"{QuoteIdentifier(fieldName)} {dbType} NULL");

					// An empty result means the field has no default, and nothing is added to
					// defaultCmds.
					var defaultCmd = await SetColumnDefault(tableInfo.DataSourceSchema, tableInfo.DataSource, f);
					if (!string.IsNullOrEmpty(defaultCmd)) {
						defaultCmds.Add(defaultCmd);
					}
				}
			}

			// Each tracking or shape column is added only when no source field already has that
			// name, compared ignoring case. The two branches differ only in whether the configured
			// names are lower-cased.
			if (preserveIdentCase) {
				switch (tableInfo.GeometryType) {
					case GeometryType.Polyline:
						// SingleOrDefault throws InvalidOperationException when two source fields
						// match ignoring case, for example "Shape_Length" and "SHAPE_LENGTH".
						if (fields.SingleOrDefault(fld => Properties.Settings.Default.ShapeLengthColumn.Equals(fld.Name, StringComparison.OrdinalIgnoreCase)) == null) {
							dbFields.Add($"{QuoteIdentifier(Properties.Settings.Default.ShapeLengthColumn)} {EsriToDbFieldType(FieldType.Double)} NULL");
						}
						break;
					case GeometryType.Polygon:
						// Polygons get both a length and an area column; polylines get only
						// length.
						if (fields.SingleOrDefault(fld => Properties.Settings.Default.ShapeLengthColumn.Equals(fld.Name, StringComparison.OrdinalIgnoreCase)) == null) {
							dbFields.Add($"{QuoteIdentifier(Properties.Settings.Default.ShapeLengthColumn)} {EsriToDbFieldType(FieldType.Double)} NULL");
						}
						if (fields.SingleOrDefault(fld => Properties.Settings.Default.ShapeAreaColumn.Equals(fld.Name, StringComparison.OrdinalIgnoreCase)) == null) {
							dbFields.Add($"{QuoteIdentifier(Properties.Settings.Default.ShapeAreaColumn)} {EsriToDbFieldType(FieldType.Double)} NULL");
						}
						break;
				}
				// The edit-tracking and lock columns are added for every geometry type.
				if (fields.SingleOrDefault(fld => string.Equals(fld.Name, Properties.Settings.Default.LastEditedByColumn, StringComparison.OrdinalIgnoreCase)) == null) {
					dbFields.Add($"{QuoteIdentifier(Properties.Settings.Default.LastEditedByColumn)} {DefaultTextFieldType} NULL");
				}
				if (fields.SingleOrDefault(fld => string.Equals(fld.Name, Properties.Settings.Default.LastEditedDateColumn, StringComparison.OrdinalIgnoreCase)) == null) {
					dbFields.Add($"{QuoteIdentifier(Properties.Settings.Default.LastEditedDateColumn)} {DefaultDateFieldType} NULL");
				}
				if (fields.SingleOrDefault(fld => string.Equals(fld.Name, Properties.Settings.Default.LockedByColumn, StringComparison.OrdinalIgnoreCase)) == null) {
					dbFields.Add($"{QuoteIdentifier(Properties.Settings.Default.LockedByColumn)} {DefaultTextFieldType} NULL");
				}
			} else {
				// Only the emitted names are lower-cased here. The match is still
				// case-insensitive, so a source field "Shape_Length" prevents adding
				// "shape_length".
				switch (tableInfo.GeometryType) {
					case GeometryType.Polyline:
						if (fields.SingleOrDefault(fld => Properties.Settings.Default.ShapeLengthColumn.Equals(fld.Name, StringComparison.OrdinalIgnoreCase)) == null) {
							dbFields.Add($"{QuoteIdentifier(Properties.Settings.Default.ShapeLengthColumn.ToLower())} {EsriToDbFieldType(FieldType.Double)} NULL");
						}
						break;
					case GeometryType.Polygon:
						if (fields.SingleOrDefault(fld => Properties.Settings.Default.ShapeLengthColumn.Equals(fld.Name, StringComparison.OrdinalIgnoreCase)) == null) {
							dbFields.Add($"{QuoteIdentifier(Properties.Settings.Default.ShapeLengthColumn.ToLower())} {EsriToDbFieldType(FieldType.Double)} NULL");
						}
						if (fields.SingleOrDefault(fld => Properties.Settings.Default.ShapeAreaColumn.Equals(fld.Name, StringComparison.OrdinalIgnoreCase)) == null) {
							dbFields.Add($"{QuoteIdentifier(Properties.Settings.Default.ShapeAreaColumn.ToLower())} {EsriToDbFieldType(FieldType.Double)} NULL");
						}
						break;
				}
				if (fields.SingleOrDefault(fld => string.Equals(fld.Name, Properties.Settings.Default.LastEditedByColumn, StringComparison.OrdinalIgnoreCase)) == null) {
					dbFields.Add($"{QuoteIdentifier(Properties.Settings.Default.LastEditedByColumn.ToLower())} {DefaultTextFieldType} NULL");
				}
				if (fields.SingleOrDefault(fld => string.Equals(fld.Name, Properties.Settings.Default.LastEditedDateColumn, StringComparison.OrdinalIgnoreCase)) == null) {
					dbFields.Add($"{QuoteIdentifier(Properties.Settings.Default.LastEditedDateColumn.ToLower())} {DefaultDateFieldType} NULL");
				}
				if (fields.SingleOrDefault(fld => string.Equals(fld.Name, Properties.Settings.Default.LockedByColumn, StringComparison.OrdinalIgnoreCase)) == null) {
					dbFields.Add($"{QuoteIdentifier(Properties.Settings.Default.LockedByColumn.ToLower())} {DefaultTextFieldType} NULL");
				}
			}

			return dbFields;
		}

		/// <inheritdoc />
		protected override async Task<DbParameters<NpgsqlConnection, NpgsqlConnectionStringBuilder, NpgsqlTransaction, NpgsqlCommand, 
			NpgsqlParameter, NpgsqlDataReader, NpgsqlDataAdapter, Npgsql.Schema.NpgsqlDbColumn, NpgsqlDbType>> AddParametersToFeatureCommand(NpgsqlCommand cmd, GISquirrelTableInfo? tableInfo, Feature feature, bool insertPK, 
			object? pkVal, string? esriLengthField, string? esriAreaField, bool insertLastEdeditedBy, bool insertLastEditedDate)
		{
			// Collects the parameters in a Postgres-specific container; _wkbReader is handed over
			// for geometry conversion.
			DbParametersPgsql dbParameters = new DbParametersPgsql(this, tableInfo, _wkbReader);

			try { 
				// Feature, table and field access in ArcGIS Pro must run on its main CIM thread,
				// hence the whole binding runs inside QueuedTask.Run.
				await QueuedTask.Run(() => 
				{
					var fields = feature.GetFields();
					// The geometry parameter is named after tableInfo's geometry column, or after
					// the feature class's shape field when there is no tableInfo.
					dbParameters.AddGeometryParameter(tableInfo?.GeometryColumn ?? feature.GetTable().GetDefinition().GetShapeField(), 
						feature.GetShape());
					// The feature's ObjectID is bound only when the caller asks for the key and
					// supplies none; an explicit pkVal always wins. For example, insertPK true
					// with pkVal 42 binds 42, not the ObjectID.
					var doInsertPk = insertPK && pkVal == null;

					if (tableInfo != null) {
						if (doInsertPk) {
							dbParameters.AddParameter(tableInfo.IdColumn, feature.GetObjectID(), FieldType.OID, 0, string.Empty);
						} else {
							if (pkVal != null) {
								dbParameters.AddParameter(tableInfo.IdColumn, pkVal, FieldType.OID, 0, string.Empty);
							}
						}
					} else {
						// Without tableInfo, only an explicit key is bound, named after the
						// feature class's ObjectID field; there is no ObjectID fallback on this
						// path.
						if (pkVal != null) {
							var objIdFieldName = feature.GetTable().GetDefinition().GetObjectIDField();
							dbParameters.AddParameter(objIdFieldName, pkVal, FieldType.OID, 0, string.Empty);
						}
					}

					if (insertLastEdeditedBy) {
						// The editor name is bound only if the feature has that field, and its
						// parameter takes that field's length.
						var idx = feature.FindField(Properties.Settings.Default.LastEditedByColumn);
						if (idx > -1) {
							dbParameters.AddParameter(Properties.Settings.Default.LastEditedByColumn, UserName, FieldType.String, fields[idx].Length, string.Empty);
						}
					}

					if (insertLastEditedDate) {
						// The edit date is bound whenever requested, as local time from
						// DateTime.Now, without checking that the feature has the field.
						dbParameters.AddParameter(Properties.Settings.Default.LastEditedDateColumn, DateTime.Now, FieldType.Date, 0, string.Empty);
					}

					// Shape length and area are bound from the feature using the given field
					// names.
					dbParameters.AddShapeLengthAreaParameters(feature, esriLengthField, esriAreaField);

					string? quotedFieldName = null;
					for (int i = 0; i < fields.Count; i++) {
						var f = fields[i];
						// When the key comes from the ObjectID, field names are used; otherwise
						// alias names are used as the parameter and column names.
						quotedFieldName = doInsertPk ? f.Name : f.AliasName;
						// FieldList(null) holds names already bound above, such as the tracking
						// columns, so no column gets a second parameter.
						if (
							!dbParameters.FieldList(null).Contains(quotedFieldName) && 
							f.FieldType != FieldType.Geometry && 
							f.FieldType != FieldType.OID && 
							!string.IsNullOrEmpty(EsriToDbFieldType(f.FieldType, f.Length)) && 
							f.IsEditable
						) {
							// The current value is bound, pending edits included, as for the shape.
							// Geometry, OID, unmapped and read-only fields never get a parameter
							// here.
							dbParameters.AddParameter(quotedFieldName, feature[i], f.FieldType, f.Length, string.Empty);
						}
					}

					// All collected parameters are attached to cmd at once, still inside the
					// queued task.
					cmd.Parameters.AddRange(dbParameters.Parameters());
				});
			} catch {
				throw;
			}

			// The caller gets back the same collection whose parameters are now on cmd.
			return dbParameters;
		}

		/// <inheritdoc />
		protected override List<GISquirrelTableInfo> GetViewTables(GISquirrelTableInfo tableInfo, NpgsqlCommand cmd)
		{
			// Forwards to the ref overload. A command created there replaces only this local copy,
			// so the caller's variable is not updated.
			return GetViewTables(tableInfo, ref cmd);
		}

		/// <inheritdoc />
		protected override List<GISquirrelTableInfo> GetViewTables(GISquirrelTableInfo tableInfo, ref NpgsqlCommand? cmd)
		{
			// Stays empty when there is no connection, when the open fails, or when any error
			// occurs.
			var tableInfoList = new List<GISquirrelTableInfo>();

			if (Connection != null) {
				var createdConnCmd = false;
				// When no command is passed, one is created, and through ref the caller receives
				// it.
				if (cmd == null) {
					cmd = CreateCommand(out createdConnCmd);
				}
				// The state is captured before opening, so the finally block closes only a
				// connection this call opened.
				var connState = cmd.Connection.State;

				try {
					if ((connState & ConnectionState.Open) != ConnectionState.Open) {
						cmd.Connection.Open();
					}
					// The query runs only if the connection really opened.
					if (cmd.Connection.State == ConnectionState.Open) {
						var schemaParm = CreateParameter("schema", NpgsqlDbType.Varchar, tableInfo.DataSourceSchema);
						var tableParm = CreateParameter("table", NpgsqlDbType.Varchar, tableInfo.DataSource);
						// Finds views and materialized views (relkind 'v' or 'm') whose rewrite
						// rules depend on other tables, views, materialized views or foreign
						// tables, limited to owners the current role has USAGE on. It returns the
						// catalog, schema and name of each base relation, with the view's schema
						// and name bound as parameters.
						cmd.CommandText = 
						$@"WITH vtu AS (SELECT DISTINCT current_database()::information_schema.sql_identifier AS view_catalog,nv.nspname::information_schema.sql_identifier AS view_schema,v.relname::information_schema.sql_identifier AS view_name,current_database()::information_schema.sql_identifier AS table_catalog,nt.nspname::information_schema.sql_identifier AS table_schema,t.relname::information_schema.sql_identifier AS table_name FROM pg_namespace nv,pg_class v,pg_depend dv,pg_depend dt,pg_class t,pg_namespace nt WHERE nv.oid = v.relnamespace AND v.relkind IN ('v'::""char"",'m'::""char"") AND v.oid = dv.refobjid AND dv.refclassid = 'pg_class'::regclass::oid AND dv.classid = 'pg_rewrite'::regclass::oid AND dv.deptype = 'i'::""char"" AND dv.objid = dt.objid AND dv.refobjid <> dt.refobjid AND dt.classid = 'pg_rewrite'::regclass::oid AND dt.refclassid = 'pg_class'::regclass::oid AND dt.refobjid = t.oid AND t.relnamespace = nt.oid AND (t.relkind = ANY (ARRAY['r'::""char"",'v'::""char"",'m'::""char"",'f'::""char""])) AND pg_has_role(t.relowner, 'USAGE'::text)) SELECT vtu.table_catalog,vtu.table_schema,vtu.table_name FROM vtu WHERE view_schema = {schemaParm.ParameterName} AND view_name = {tableParm.ParameterName}";
						// A command supplied by the caller may still carry parameters from earlier
						// use, so they are cleared first.
						cmd.Parameters.Clear();
						cmd.Parameters.Add(schemaParm);
						cmd.Parameters.Add(tableParm);
						using (NpgsqlDataReader rdr = cmd.ExecuteReader()) {
							while (rdr.Read()) {
								tableInfoList.Add(new GISquirrelTableInfo {
									DataSourceCatalog = rdr.GetString(0),
									DataSourceSchema = rdr.GetString(1),
									DataSource = rdr.GetString(2),
								});
							}
						}
					}
				} catch {
					// Ignore any errors.
					tableInfoList?.Clear();
				} finally {
					// Closes the shared Connection only when it was not open on entry, and ignores
					// failures to close.
					if (connState != ConnectionState.Open) {
						if (Connection != null && (Connection.State & ConnectionState.Open) == ConnectionState.Open) {
							try { 
								Connection.Close(); 
							} catch {
								// Do nothing..we tried
							}
						}
					}
				}
			}

			return tableInfoList;
		}

		/// <inheritdoc />
		protected override List<GISquirrelTableInfo> GetViewSpatialTables(GISquirrelTableInfo tableInfo, NpgsqlCommand cmd)
		{
			return GetViewSpatialTables(tableInfo, ref cmd);
		}

		/// <inheritdoc />
		protected override List<GISquirrelTableInfo> GetViewSpatialTables(GISquirrelTableInfo tableInfo, ref NpgsqlCommand? cmd)
		{
			// Stays empty when there is no connection; on errors it keeps whatever rows were
			// already added.
			var tableInfoList = new List<GISquirrelTableInfo>();

			if (Connection != null) {
				var createdConnCmd = false;
				if (cmd == null) {
					cmd = CreateCommand(out createdConnCmd);
				}
				var connState = cmd.Connection.State;

				try {
					if ((connState & ConnectionState.Open) != ConnectionState.Open) {
						cmd.Connection.Open();
					}
					if (cmd.Connection.State == ConnectionState.Open) {
						// Enlists in the current transaction only when that transaction belongs to
						// this command's connection.
						if (_dbTransaction != null && _dbTransaction.Connection == cmd.Connection) {
							cmd.Transaction = _dbTransaction;
						}
						cmd.CommandTimeout = Properties.Settings.Default.CommandTimeout;

						// Same dependency walk as GetViewTables, but it also joins pg_attribute to
						// get the referenced columns and keeps only those whose type name equals
						// GeometryFieldType. is_view flags base relations that are themselves
						// views. The schema and view name go in as literals through {0} and {1}.
						string sql = @"WITH vcu AS (SELECT DISTINCT current_database()::information_schema.sql_identifier AS view_catalog,nv.nspname::information_schema.sql_identifier AS view_schema,v.relname::information_schema.sql_identifier AS view_name,current_database()::information_schema.sql_identifier AS table_catalog,nt.nspname::information_schema.sql_identifier AS table_schema,t.relname::information_schema.sql_identifier AS table_name,a.attname::information_schema.sql_identifier AS column_name FROM pg_namespace nv,pg_class v,pg_depend dv,pg_depend dt,pg_class t,pg_namespace nt,pg_attribute a WHERE nv.oid = v.relnamespace AND v.relkind IN('v'::""char"",'m'::""char"") AND v.oid = dv.refobjid AND dv.refclassid = 'pg_class'::regclass::oid AND dv.classid = 'pg_rewrite'::regclass::oid AND dv.deptype = 'i'::""char"" AND dv.objid = dt.objid AND dv.refobjid <> dt.refobjid AND dt.classid = 'pg_rewrite'::regclass::oid AND dt.refclassid = 'pg_class'::regclass::oid AND dt.refobjid = t.oid AND t.relnamespace = nt.oid AND(t.relkind = ANY(ARRAY['r'::""char"",'v'::""char"",'m'::""char"",'f'::""char""])) AND t.oid = a.attrelid AND dt.refobjsubid = a.attnum AND pg_has_role(t.relowner, 'USAGE'::text)) SELECT c.relkind IN ('v','m') AS is_view,vcu.table_catalog,vcu.table_schema,vcu.table_name,vcu.column_name FROM vcu JOIN pg_namespace n ON vcu.table_schema = n.nspname JOIN pg_class c ON n.oid = c.relnamespace AND vcu.table_name = c.relname JOIN pg_attribute a ON c.oid = a.attrelid AND vcu.column_name = a.attname JOIN pg_type t ON a.atttypid = t.oid WHERE t.typname = '" + GeometryFieldType + "' AND vcu.view_schema = '{0}' AND vcu.view_name = '{1}'";
						// Single quotes are doubled before the names are embedded, for example a'b
						// becomes a''b, so the literals stay well-formed.
						cmd.CommandText = String.Format(sql, tableInfo.DataSourceSchema?.Replace("'", "''"), tableInfo.DataSource?.Replace("'", "''"));
						cmd.Parameters.Clear();
						// The loop ends only when GetViewSpatialTablesBuildMetadataStatement
						// leaves cmd.CommandText empty. Each call receives the template sql and
						// appends to tableInfoList.
						while (!string.IsNullOrEmpty(cmd.CommandText)) {
							GetViewSpatialTablesBuildMetadataStatement(sql, cmd, tableInfoList);

							// The re-check keeps the second call from running on an already
							// emptied command.
							if (!string.IsNullOrEmpty(cmd.CommandText)) {
								GetViewSpatialTablesBuildMetadataStatement(sql, cmd, tableInfoList);
							}
						}
					}
				} catch (Exception) {
					// Ignore any errors.
				} finally {
					if (connState != ConnectionState.Open) {
						if (Connection != null && (Connection.State & ConnectionState.Open) == ConnectionState.Open) {
							try { 
								Connection.Close(); 
							} catch {
								// Do nothing..we tried
							}
						}
					}
				}
			}

			return tableInfoList;
		}
		#endregion

		#region Private methods
		/// <summary>
		/// All four version fields are reset to -1 first, so a failed or partial probe leaves -1
		/// rather than stale values.
		/// </summary>
		private bool GetPostGisVersion()
		{
			_pgsqlVersionMajor = -1;
			_pgsqlVersionMinor = -1;
			_postGisVersionMajor = -1;
			_postGisVersionMinor = -1;

			if (Connection != null) {
				// The prior state decides whether this call closes the connection afterwards.
				var connState = (Connection?.State).GetValueOrDefault(ConnectionState.Closed);

				try {
					OpenConnectionInternal();

					// Prefers the version Npgsql already parsed. Otherwise the text of
					// ServerVersion before the first '(' is trimmed and matched against
					// _rxVersion, and its maj and min groups are parsed.
					if (_dbConnection.PostgreSqlVersion != null) {
						_pgsqlVersionMajor = _dbConnection.PostgreSqlVersion.Major;
						_pgsqlVersionMinor = _dbConnection.PostgreSqlVersion.Minor;
					} else if (!string.IsNullOrEmpty(_dbConnection.ServerVersion)) {
						var ver = _dbConnection.ServerVersion.Split('(')[0].Trim();
						var m = _rxVersion.Match(ver);
						if (m.Success) {
							_pgsqlVersionMajor = int.Parse(m.Groups["maj"].Value);
							_pgsqlVersionMinor = int.Parse(m.Groups["min"].Value);
						}
					}

					// postgis_version() returns text that begins with the version, and the
					// substring keeps everything up to and including the first space. Without
					// PostGIS installed the function call fails, the error is swallowed, and the
					// PostGIS version stays -1.
					using (var cmd = CreateCommand(out _, false, @"WITH cte AS (SELECT postgis_version() AS pv) SELECT CASE WHEN pv IS NULL THEN NULL ELSE substring(pv, 1, position(' ' in pv)) END FROM cte")) {
						var result = cmd.ExecuteScalar();

						if (result != null && result != DBNull.Value) {
							// Trim removes the trailing space that the substring keeps.
							var m = _rxVersion.Match(result.ToString()?.Trim());
							if (m.Success) {
								_postGisVersionMajor = int.Parse(m.Groups["maj"].Value);
								_postGisVersionMinor = int.Parse(m.Groups["min"].Value);
							}
						}
					}
				} catch (Exception) {
					// ignore any errors
				} finally {
					// Closes only a connection that was closed on entry and is open now, ignoring
					// close failures.
					if (connState == ConnectionState.Closed) {
						if (Connection?.State == ConnectionState.Open) {
							try { 
								CloseConnection(); 
							} catch {
								// Do nothing..we tried
							}
						}
					}
				}
			}

			// True only when a PostGIS major version greater than zero was parsed.
			return _postGisVersionMajor > 0;
		}

		/// <summary>
		/// A non-empty defaultSchema is returned unchanged without touching the database.
		/// </summary>
		private string? GetUserDefaultSchema(string? defaultSchema)
		{
			if (string.IsNullOrEmpty(defaultSchema) && Connection != null) {
				var connState = (Connection?.State).GetValueOrDefault(ConnectionState.Closed);

				try {
					OpenConnectionInternal();

					// current_schemas(false) lists the search path without implicit schemas such
					// as pg_catalog. The first non-null entry is returned.
					using (var cmd = CreateCommand(out _, false, @"SELECT unnest(current_schemas(false))"))
					{
						using (var rdr = cmd.ExecuteReader()) {
							while (rdr.Read()) {
								if (!rdr.IsDBNull(0)) {
									return rdr.GetString(0);
								}
							}
						}

						// The fallbacks run in order: current_schema, then current_user, then
						// GlobalDefaultSchema. Any exception also yields GlobalDefaultSchema.
						cmd.CommandText = "select current_schema";
						var result = cmd.ExecuteScalar();
						if (!result.Equals(DBNull.Value) && (result != null)) {
							return result.ToString();
						}

						cmd.CommandText = "SELECT current_user";
						result = cmd.ExecuteScalar();
						if (!result.Equals(DBNull.Value) && (result != null)) {
							return result.ToString();
						}

						return GlobalDefaultSchema;
					}
				} catch (Exception) {
					// ignore any errors
					return GlobalDefaultSchema;
				} finally {
					// This runs even after the early returns inside try, closing a connection that
					// was closed on entry.
					if (connState == ConnectionState.Closed) {
						CloseConnection();
					}
				}
			}
			return defaultSchema;
		}

		/// <summary>
		/// Only plain tables are vacuumed; views and a null tableInfo are skipped.
		/// </summary>
		private void VacuumTable(GISquirrelTableInfo tableInfo)
		{
			if (tableInfo?.DataSourceType == DataSourceType.Table) {
				VacuumTable(tableInfo.DataSourceSchema, tableInfo.DataSource);
			}
		}

		private void VacuumTable(string schemaName, string tableName)
		{
			if (Connection != null && !string.IsNullOrEmpty(tableName)) {
				var connState = (Connection?.State).GetValueOrDefault(ConnectionState.Closed);

				try {
					OpenConnectionInternal();

					// VACUUM FULL ANALYZE rewrites the table and refreshes planner statistics.
					// PostgreSQL refuses it inside a transaction block, and such an error is
					// swallowed like any other.
					using (var cmd = CreateCommand(out _, false, "vacuum full analyze " + QualifyTableName(schemaName, tableName, true))) {
						cmd.ExecuteNonQuery();
					}
				} catch (Exception) {
					// ignore any errors
				} finally {
					// Restores the closed state only if this call opened the connection.
					if (connState == ConnectionState.Closed) {
						if (Connection?.State == ConnectionState.Open) {
							CloseConnection();
						}
					}
				}
			}
		}
		#endregion
	}
}
