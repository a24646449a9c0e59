/*
 * Helpers for the PostgreSQL/PostGIS data source that read table metadata, find a geometry column
 * and its type, build spatial filter predicates and compute a layer's extent. Catalog lookups such
 * as TableColumns and EnvelopeFromStatistics bind schema and table names as query parameters; the
 * extent estimate first resolves the base tables behind a table or view, then builds a second
 * statement from the names it found. Every method that opens the connection remembers whether it
 * was closed beforehand and closes it again afterwards, so callers can use them with the
 * connection open or closed. EnvelopeFromStatistics is tried as a quick estimate, and
 * EnvelopeFromAggregate and EnvelopeFromAggregate3d scan every row for an exact extent.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using ArcGIS.Core.Geometry;
using Seldanix.GISquirrel.Pro.Db.Properties;
using Npgsql;
using Npgsql.Schema;
using Geometry = NetTopologySuite.Geometries.Geometry;
using OgcGeometryType = NetTopologySuite.Geometries.OgcGeometryType;
using SpatialQueryFilter = ArcGIS.Core.Data.SpatialQueryFilter;
using SpatialRelationship = ArcGIS.Core.Data.SpatialRelationship;

namespace Seldanix.GISquirrel.Pro.Db
{
	public partial class DbPgsql : DatabaseClass<NpgsqlConnection, NpgsqlConnectionStringBuilder, NpgsqlTransaction, NpgsqlCommand, NpgsqlParameter, NpgsqlDataReader, NpgsqlDataAdapter, NpgsqlDbColumn, NpgsqlTypes.NpgsqlDbType>
	{
		#region Private Methods

		/// <summary>
		/// Reads the column list of one relation straight from pg_catalog and returns it as a
		/// DataView. If Connection is null, the view is empty. A command passed in by the caller is
		/// reused: its parameters are cleared and it is not disposed here. A command created here
		/// is disposed in the finally block.
		/// </summary>
		private DataView TableColumns(string tableSchema, string tableName, NpgsqlCommand cmd = null)
		{
			var result = new DataTable();
			if (Connection != null)
			{
				// Records ownership before cmd is replaced, so the finally block disposes only a
				// command this method created.
				var ownsCmd = cmd == null;
				// The state on entry decides whether the connection is closed again at the end; a
				// connection that was already open stays open.
				var initState = Connection.State;
				try
				{
					OpenConnectionInternal();

					if (cmd == null)
					{
						cmd = CreateCommand(out _);
					}
					else
					{
						// A reused command may still hold parameters from an earlier query, and
						// those would clash with the two added below.
						cmd.Parameters.Clear();
						if (_dbTransaction != null)
						{
							cmd.Transaction = _dbTransaction;
						}
						cmd.CommandTimeout = Settings.Default.CommandTimeout;
					}

					var tableSchemaParameter = CreateParameter("tableSchema", NpgsqlTypes.NpgsqlDbType.Varchar, tableSchema);
					var tableNameParameter = CreateParameter("tableName", NpgsqlTypes.NpgsqlDbType.Varchar, tableName);

					cmd.Parameters.Add(tableSchemaParameter);
					cmd.Parameters.Add(tableNameParameter);
					// attnum > 0 leaves out system columns, attisdropped leaves out dropped
					// columns, and IS_NULLABLE is also 'NO' for domain types declared NOT NULL.
					// Rows come back in ordinal order.
					cmd.CommandText = "SELECT n.nspname AS \"TABLE_SCHEMA\",c.relname AS \"TABLE_NAME\",a.attname AS \"COLUMN_NAME\",a.attnum AS \"ORDINAL_POSITION\",pg_get_expr(ad.adbin, ad.adrelid) AS \"COLUMN_DEFAULT\",CASE WHEN a.attnotnull OR (t.typtype ='d' AND t.typnotnull) THEN 'NO'::text ELSE 'YES'::text END AS \"IS_NULLABLE\",t.typname AS \"DATA_TYPE\",(information_schema._pg_char_max_length(information_schema._pg_truetypid(a.*,t.*),information_schema._pg_truetypmod(a.*,t.*)))::integer AS \"CHARACTER_MAXIMUM_LENGTH\",(information_schema._pg_char_octet_length(information_schema._pg_truetypid(a.*,t.*),information_schema._pg_truetypmod(a.*,t.*)))::integer AS \"CHARACTER_OCTET_LENGTH\",(information_schema._pg_numeric_precision(information_schema._pg_truetypid(a.*,t.*),information_schema._pg_truetypmod(a.*,t.*)))::integer AS \"NUMERIC_PRECISION\" FROM pg_attribute a JOIN pg_class c ON a.attrelid = c.oid JOIN pg_namespace n ON c.relnamespace = n.oid JOIN pg_type t ON a.atttypid = t.oid LEFT JOIN pg_attrdef ad ON a.attrelid = ad.adrelid AND a.attnum = ad.adnum WHERE a.attnum > 0 AND NOT a.attisdropped AND n.nspname = " + tableSchemaParameter.ParameterName + " AND c.relname = " + tableNameParameter.ParameterName + " ORDER BY a.attnum";

					using (var da = new NpgsqlDataAdapter(cmd))
					{
						da.Fill(result);
					}
				}
				catch
				{
					// Query errors reach the caller, but the finally block still runs first to
					// dispose the command and restore the connection state.
					throw;
				}
				finally
				{
					if (ownsCmd)
					{
						cmd?.Dispose();
					}
					if (initState == ConnectionState.Closed)
					{
						if (Connection?.State == ConnectionState.Open)
						{
							try
							{
								CloseConnection();
							}
							catch
							{
								// A failure while closing is ignored, so it cannot hide the result
								// or an exception already being thrown.
								;
							}
						}
					}
				}
			}
			return result.DefaultView;
		}

		/// <summary>
		/// Runs cmd and inspects the result only if it holds exactly one row. The first column
		/// whose type is the NetTopologySuite Geometry gives the column name, SRID and mapped
		/// geometry type. hasZ is read from the Z value of the geometry's first coordinate. If
		/// there are zero or several rows, no geometry column, or a database null in that column,
		/// it returns null with Unknown, null and null.
		/// </summary>
		private string FindGeometryColumn(NpgsqlCommand cmd, out GeometryType geomType, out bool? hasZ, out int? srid)
		{
			using (var da = new NpgsqlDataAdapter(cmd))
			{
				using (var dt = new DataTable())
				{
					da.Fill(dt);
					if (dt.Rows.Count == 1)
					{
						var dr = dt.Rows[0];
						var dc = dt.Columns.Cast<DataColumn>().FirstOrDefault(c => c.DataType == typeof(Geometry));
						if (dc != null)
						{
							if (dr[dc] is Geometry geom)
							{
								hasZ = !double.NaN.Equals(geom.Coordinate.Z);
								srid = geom.SRID;
								switch (geom.OgcGeometryType)
								{
									case OgcGeometryType.Point:
										geomType = GeometryType.Point;
										break;

									case OgcGeometryType.MultiPoint:
										geomType = GeometryType.Multipoint;
										break;

									// All curve types, single or multi, are reported as Polyline,
									// and the curve polygon types below as Polygon. Any other OGC
									// type, such as a geometry collection, gives Unknown.
									case OgcGeometryType.LineString:
									case OgcGeometryType.MultiLineString:
									case OgcGeometryType.CircularString:
									case OgcGeometryType.CompoundCurve:
									case OgcGeometryType.MultiCurve:
									case OgcGeometryType.Curve:
										geomType = GeometryType.Polyline;
										break;

									case OgcGeometryType.Polygon:
									case OgcGeometryType.MultiPolygon:
									case OgcGeometryType.CurvePolygon:
										geomType = GeometryType.Polygon;
										break;

									default:
										geomType = GeometryType.Unknown;
										break;
								}
								return dc.ColumnName;
							}
						}
					}
				}
			}
			geomType = GeometryType.Unknown;
			hasZ = null;
			srid = null;
			return null;
		}

		/// <summary>
		/// Turns a hex string into bytes, two characters per byte. For example, "0A1F" has length 4
		/// and gives a 2-byte buffer {0x0A, 0x1F}. A null, empty or odd-length string returns null,
		/// and a non-hex pair throws a FormatException from byte.Parse.
		/// </summary>
		private static byte[] GetWkbBytes(string hexWkb)
		{
			if (!string.IsNullOrEmpty(hexWkb) && (hexWkb.Length % 2) == 0)
			{
				int j = 0;
				byte[] buffer = new byte[hexWkb.Length / 2];
				for (int i = 0; i < hexWkb.Length; i += 2)
				{
					buffer[j++] = Convert.ToByte(byte.Parse(hexWkb.Substring(i, 2), System.Globalization.NumberStyles.HexNumber));
				}
				return buffer;
			}
			return null;
		}

		/// <summary>
		/// Returns every non-empty entry of columns as a quoted identifier, in the same order, and
		/// drops null or empty entries. A null or empty list gives an empty list.
		/// </summary>
		private List<string> ReplaceGeometryColumnName(List<string> columns, string geometryColumn)
		{
			var result = new List<string>();
			if (columns != null && columns.Any())
			{
				for (int i = 0; i < columns.Count; i++)
				{
					if (!string.IsNullOrEmpty(columns[i]))
					{
						result.Add(QuoteIdentifier(columns[i]));
					}
				}
				return result;
			}
			return new List<string>();
		}

		/// <summary>
		/// Turns an ArcGIS spatial filter into a SQL predicate of the form Function(&lt;geometry
		/// parameter&gt;,"&lt;geometry column&gt;") and appends the geometry parameter to peters,
		/// creating the list if it is null. It returns an empty string, adding nothing, when the
		/// filter, table info or filter geometry is missing or empty, or when the relationship has
		/// no matching case.
		/// </summary>
		private string GetBoundingQuery(SpatialQueryFilter sqf, GISquirrelTableInfo tableInfo, ref List<NpgsqlParameter> peters)
		{
			if (peters == null)
			{
				peters = new List<NpgsqlParameter>();
			}

			if (tableInfo != null && sqf != null)
			{
				if (sqf.FilterGeometry?.IsEmpty == false)
				{
					var geometry = sqf.FilterGeometry;

					// Projects only when both spatial references have a positive WKID and the two
					// differ; otherwise the geometry is used in its own coordinates.
					if (geometry.SpatialReference?.Wkid > 0 && tableInfo.Srid > 0 && geometry.SpatialReference.Wkid != tableInfo.Srid)
					{
						geometry = GeometryEngine.Instance.Project(sqf.FilterGeometry, SpatialReferenceBuilder.CreateSpatialReference(tableInfo.Srid));
					}

					var spatialRelation = sqf.SpatialRelationship;
					// An envelope used with Intersects is handled as EnvelopeIntersects, so the
					// case below builds the parameter from the envelope's extent.
					if ((spatialRelation == SpatialRelationship.Intersects || spatialRelation == SpatialRelationship.IndexIntersects) && geometry is Envelope)
					{
						spatialRelation = SpatialRelationship.EnvelopeIntersects;
					}

					var spatialFunctionB = string.Empty;
					NpgsqlParameter geomParameter = null;
					switch (spatialRelation)
					{
						case SpatialRelationship.Intersects:
						case SpatialRelationship.IndexIntersects:
							// Three-dimensional tables use the 3D intersection test, so Z values
							// count in the comparison.
							spatialFunctionB = tableInfo.HasZ ? "ST_3DIntersects" : "ST_Intersects";
							break;

						case SpatialRelationship.EnvelopeIntersects:
							spatialFunctionB = tableInfo.HasZ ? "ST_3DIntersects" : "ST_Intersects";
							var tgeomB = _wkbReader.Read(GeometryEngine.Instance.ExportToWKB(WkbExportFlags.WkbExportDefaults, geometry.Extent));
							// When the filter geometry has no known spatial reference, the table's
							// SRID is stamped on it, so the database does not compare geometries
							// with different SRIDs.
							tgeomB.SRID = geometry.SpatialReference == null || geometry.SpatialReference.IsUnknown ? tableInfo.Srid : geometry.SpatialReference.Wkid;
							geomParameter = CreateParameter("geom", tgeomB);
							break;

						case SpatialRelationship.Contains:
							spatialFunctionB = "ST_Contains";
							break;

						case SpatialRelationship.Crosses:
							spatialFunctionB = "ST_Crosses";
							break;

						case SpatialRelationship.Overlaps:
							spatialFunctionB = "ST_Overlaps";
							break;

						case SpatialRelationship.Touches:
							spatialFunctionB = "ST_Touches";
							break;

						case SpatialRelationship.Within:
							spatialFunctionB = "ST_Within";
							break;
					}

					// Every relationship except EnvelopeIntersects gets the full filter geometry
					// here, with the same SRID rule.
					if (geomParameter == null)
					{
						var tgeom = _wkbReader.Read(GeometryEngine.Instance.ExportToWKB(WkbExportFlags.WkbExportDefaults, geometry));
						tgeom.SRID = geometry.SpatialReference == null || geometry.SpatialReference.IsUnknown ? tableInfo.Srid : geometry.SpatialReference.Wkid;
						geomParameter = CreateParameter("geom", tgeom);
					}

					if (!string.IsNullOrEmpty(spatialFunctionB))
					{
						peters.Add(geomParameter);
						return $"{spatialFunctionB}({geomParameter.ParameterName},{QuoteIdentifier(tableInfo.GeometryColumn)})";
					}
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Estimates a table's or view's extent from PostGIS statistics in two steps. It first
		/// finds the base-table geometry columns behind the data source, then unions their
		/// estimated extents into one bounding box. Any error ends with a null result, except the
		/// one retry described in the catch below.
		/// </summary>
		private Envelope EnvelopeFromStatistics(GISquirrelTableInfo tableInfo)
		{
			Envelope result = null;
			if (tableInfo != null && Connection != null)
			{
				var initState = Connection.State;
				try
				{
					OpenConnectionInternal();

					var cmd = CreateCommand(out var ownsCmd);
					try
					{
						var tableSchemaParameter = CreateParameter("DataSourceSchema", NpgsqlTypes.NpgsqlDbType.Varchar, tableInfo.DataSourceSchema);
						var tableNameParameter = CreateParameter("DataSource", NpgsqlTypes.NpgsqlDbType.Varchar, tableInfo.DataSource);
						var geometryColumnParameter = CreateParameter("GeometryColumn", NpgsqlTypes.NpgsqlDbType.Varchar, tableInfo.GeometryColumn);

						cmd.Parameters.AddRange(new[] { tableSchemaParameter, tableNameParameter, geometryColumnParameter });

						// PostGIS 2 and later read the geometry subtype and SRID from the column's
						// type modifier. Older versions join the geometry_columns view instead. In
						// both queries the second UNION branch follows the view rewrite
						// dependencies in pg_depend to the base-table columns a view or
						// materialized view reads, and those columns must have the same name as
						// the geometry column.
						if (_postGisVersionMajor >= 2)
						{
							cmd.CommandText = "SELECT nt.nspname AS table_schema,c.relname AS table_name,a.attname AS column_name,l.geom_type ~*'Z[M$]' AS has_z,l.geom_type ~*'M$' AS has_m,l.srid FROM pg_namespace nt JOIN pg_class c ON nt.oid = c.relnamespace JOIN pg_attribute a ON c.oid = a.attrelid JOIN pg_type ty ON a.atttypid = ty.oid,LATERAL (SELECT postgis_typmod_type(a.atttypmod) AS geom_type, postgis_typmod_srid(a.atttypmod) AS srid) l WHERE c.relkind = 'r' AND ty.typname ~* '(ST_)*geometry' AND NOT a.attisdropped AND nt.nspname = " + tableSchemaParameter.ParameterName + " AND c.relname = " + tableNameParameter.ParameterName + " AND a.attname = " + geometryColumnParameter.ParameterName + " UNION SELECT nt.nspname AS table_schema,t.relname AS table_name,a.attname AS column_name,l.geom_type ~*'Z[M$]' AS has_z,l.geom_type ~*'M$' AS has_m ,l.srid FROM pg_namespace nv,pg_class v,pg_depend dv,pg_depend dt,pg_class t,pg_namespace nt,pg_attribute a,pg_type ty,LATERAL (SELECT postgis_typmod_type(a.atttypmod) AS geom_type, postgis_typmod_srid(a.atttypmod) AS srid) l WHERE nv.oid = v.relnamespace AND v.relkind IN ('v','m') AND v.oid = dv.refobjid AND dv.refclassid = ('pg_class'::regclass)::oid AND dv.classid = ('pg_rewrite'::regclass)::oid AND dv.deptype = 'i' AND dv.objid = dt.objid AND dv.refobjid <> dt.refobjid AND dt.classid = ('pg_rewrite'::regclass)::oid AND dt.refclassid = ('pg_class'::regclass)::oid AND dt.refobjid = t.oid AND t.relnamespace = nt.oid AND t.relkind = ANY(ARRAY['r','v','m','f']) AND t.oid = a.attrelid AND dt.refobjsubid = a.attnum AND a.atttypid = ty.oid AND NOT a.attisdropped AND ty.typname ~* '(ST_)*geometry' AND nv.nspname = " + tableSchemaParameter.ParameterName + " AND v.relname = " + tableNameParameter.ParameterName + " AND a.attname = " + geometryColumnParameter.ParameterName;
						}
						else
						{
							cmd.CommandText = "SELECT nt.nspname AS table_schema,c.relname AS table_name,a.attname AS column_name,g.coord_dimension > 2 AND g.type ~*'Z[M$]' AS has_z,g.coord_dimension > 2 AND g.type ~*'M$' AS has_m,g.srid FROM pg_namespace nt JOIN pg_class c ON nt.oid = c.relnamespace JOIN pg_attribute a ON c.oid = a.attrelid JOIN pg_type ty ON a.atttypid = ty.oid JOIN geometry_columns g ON nt.nspname = g.f_table_schema AND c.relname = g.f_table_name AND a.attname = g.f_geometry_column WHERE c.relkind = 'r' AND ty.typname ~* '(ST_)*geometry' AND NOT a.attisdropped AND nt.nspname = " + tableSchemaParameter.ParameterName + " AND c.relname = " + tableNameParameter.ParameterName + " AND a.attname = " + geometryColumnParameter.ParameterName + " UNION SELECT nt.nspname AS table_schema,t.relname AS table_name,a.attname AS column_name,g.coord_dimension > 2 AND g.type ~*'Z[M$]' AS has_z,g.coord_dimension > 2 AND g.type ~*'M$' AS has_m,g.srid FROM pg_namespace nv,pg_class v,pg_depend dv,pg_depend dt,pg_class t,pg_namespace nt,pg_attribute a,pg_type ty,geometry_columns g WHERE nv.oid = v.relnamespace AND v.relkind IN ('v','m') AND v.oid = dv.refobjid AND dv.refclassid = ('pg_class'::regclass)::oid AND dv.classid = ('pg_rewrite'::regclass)::oid AND dv.deptype = 'i' AND dv.objid = dt.objid AND dv.refobjid <> dt.refobjid AND dt.classid = ('pg_rewrite'::regclass)::oid AND dt.refclassid = ('pg_class'::regclass)::oid AND dt.refobjid = t.oid AND t.relnamespace = nt.oid AND t.relkind = ANY(ARRAY['r','v','m','f']) AND t.oid = a.attrelid AND dt.refobjsubid = a.attnum AND a.atttypid = ty.oid AND NOT a.attisdropped AND ty.typname ~* '(ST_)*geometry' AND nt.nspname = g.f_table_schema AND t.relname = g.f_table_name AND a.attname = g.f_geometry_column AND nv.nspname = " + tableSchemaParameter.ParameterName + " AND v.relname = " + tableNameParameter.ParameterName + " AND a.attname = " + geometryColumnParameter.ParameterName;
						}

						var hasZ = false;
						var hasM = false;
						int? srid = null;

						var sb1 = new StringBuilder();
						var sb2 = new StringBuilder();
						var pdx = 1;

						using (var dr = cmd.ExecuteReader(CommandBehavior.Default))
						{
							while (dr.Read())
							{
								// The Z and M flags are combined with OR over all base columns, so
								// one Z column makes the whole envelope Z-aware.
								hasZ |= dr.SafeGetBoolean(3) == true;
								hasM |= dr.SafeGetBoolean(4) == true;

								// Merges the SRIDs of all rows: the first non-null value is kept,
								// and any later value that differs sets it to 0. For example, rows
								// 4326, 4326 give 4326, and rows 4326, 3857 give 0. Null rows are
								// skipped.
								if (srid.HasValue)
								{
									var _srid = dr.SafeGetInt(5);
									if (_srid != null)
									{
										if (srid.Value != _srid.Value)
										{
											srid = 0;
										}
									}
								}
								else
								{
									srid = dr.SafeGetInt(5);
								}

								// The name of the estimated-extent function depends on the
								// PostgreSQL and PostGIS versions. The schema, table and column
								// names are inserted as SQL string literals with single quotes
								// doubled, because this second statement is assembled as text.
								if (_pgsqlVersionMajor >= 9 && _postGisVersionMajor >= 3)
								{
									sb1.AppendFormat(",cte{0} AS (SELECT ST_EstimatedExtent('{1}','{2}','{3}') AS envelope)", pdx, dr.GetString(0).Replace("'", "''"), dr.GetString(1).Replace("'", "''"), dr.GetString(2).Replace("'", "''"));
								}
								else
								{
									sb1.AppendFormat(",cte{0} AS (SELECT {1}('{2}','{3}','{4}') AS envelope)", pdx, _postGisVersionMajor == 2 && _postGisVersionMinor > 0 ? "ST_EstimatedExtent" : "st_estimated_extent", dr.GetString(0).Replace("'", "''"), dr.GetString(1).Replace("'", "''"), dr.GetString(2).Replace("'", "''"));
								}
								// Each base column adds one CTE to sb1 and one union arm to sb2,
								// both numbered by pdx, so the arms match their CTEs.
								sb2.AppendFormat(" UNION SELECT ST_XMin(envelope) AS x_min,ST_YMin(envelope) AS y_min,ST_XMax(envelope) AS x_max,ST_YMax(envelope) AS y_max FROM cte{0}", pdx);
								pdx++;
							}
							if (!dr.IsClosed)
							{
								dr.Close();
							}
						}

						// sb1 starts with a comma and sb2 with " UNION " (7 characters), so these
						// lengths mean at least one row was read. With two rows the statement
						// becomes: WITH cte1 AS (...),cte2 AS (...),cteu AS (SELECT ... FROM cte1
						// UNION SELECT ... FROM cte2) SELECT min/max ... FROM cteu.
						if (sb1.Length > 1 && sb2.Length > 7)
						{
							sb2.Remove(0, 7).Insert(0, ",cteu AS (").Append(") SELECT min(x_min) AS x_min,min(y_min) AS y_min,max(x_max) AS x_max,max(y_max) AS y_max FROM cteu");
							sb1.Remove(0, 1).Insert(0, "WITH ").Append(sb2.ToString());
							cmd.CommandText = sb1.ToString();
							try
							{
								using (var dr = cmd.ExecuteReader(CommandBehavior.Default))
								{
									if (dr.Read() && !dr.IsDBNull(0) && !dr.IsDBNull(1) && !dr.IsDBNull(2) && !dr.IsDBNull(3))
									{
										var x0 = dr.GetDouble(0);
										var y0 = dr.GetDouble(1);
										var x1 = dr.GetDouble(2);
										var y1 = dr.GetDouble(3);

										// If the merged SRID is still null because every row had a
										// null SRID, the table's SRID is used; a mixed set uses 0.
										var envelope = new EnvelopeBuilderEx(x0, y0, x1, y1, SpatialReferenceBuilder.CreateSpatialReference(srid ?? tableInfo.Srid));
										envelope.HasZ = hasZ;
										envelope.HasM = hasM;
										result = envelope.ToGeometry();
									}
									if (!dr.IsClosed)
									{
										dr.Close();
									}
								}
							}
							catch (PostgresException ex)
							{
								// SQLSTATE XX000 (internal error) is treated as missing
								// statistics, and only for plain tables. The first time, the flag
								// is set, the table is vacuumed and the method calls itself again.
								// If that retry hits XX000 again, the flag is reset and the result
								// stays null, so the recursion goes only one level deep.
								if (ex.SqlState == "XX000")
								{
									if (tableInfo.DataSourceType == DataSourceType.Table)
									{
										if (!_statisticsForced)
										{
											_statisticsForced = true;
											VacuumTable(tableInfo);
											result = EnvelopeFromStatistics(tableInfo);
										}
										else
										{
											_statisticsForced = false;
										}
									}
								}
							}
						}
					}
					finally
					{
						if (cmd != null)
						{
							cmd.Dispose();
						}
					}
				}
				catch (Exception)
				{
					// Errors from opening, querying or building the envelope are swallowed, and
					// the caller just gets null.
					;
				}
				finally
				{
					if (initState == ConnectionState.Closed)
					{
						if (Connection?.State == ConnectionState.Open)
						{
							CloseConnection();
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Computes an exact 2D extent with ST_Extent over every row of the data source. It returns
		/// null when the aggregate is null, as for a table with no non-null geometries, or when any
		/// error is swallowed. The spatial reference and the Z and M flags come from tableInfo, not
		/// from the data.
		/// </summary>
		private Envelope EnvelopeFromAggregate(GISquirrelTableInfo tableInfo)
		{
			if (Connection != null)
			{
				var initState = Connection.State;
				try
				{
					OpenConnectionInternal();

					var cmd = CreateCommand(out var ownsCmd, false, sql: $"WITH cte AS (SELECT ST_Extent({QuoteIdentifier(tableInfo.GeometryColumn)}) AS envelope FROM {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true)}) SELECT ST_XMin(envelope),ST_YMin(envelope),ST_XMax(envelope),ST_YMax(envelope) FROM cte");
					try
					{
						using (var dr = cmd.ExecuteReader(CommandBehavior.Default))
						{
							if (dr.Read() && !dr.IsDBNull(0) && !dr.IsDBNull(1) && !dr.IsDBNull(2) && !dr.IsDBNull(3))
							{
								var envelope = new EnvelopeBuilderEx(dr.GetDouble(0), dr.GetDouble(1), dr.GetDouble(2), dr.GetDouble(3), SpatialReferenceBuilder.CreateSpatialReference(tableInfo.Srid));
								envelope.HasZ = tableInfo.HasZ;
								envelope.HasM = tableInfo.HasM;
								return envelope.ToGeometry();
							}
						}
					}
					finally
					{
						if (cmd != null)
						{
							cmd.Dispose();
						}
					}
				}
				catch (Exception)
				{
					;
				}
				finally
				{
					if (initState == ConnectionState.Closed)
					{
						if (Connection?.State == ConnectionState.Open)
						{
							CloseConnection();
						}
					}
				}
			}
			return null;
		}

		private Envelope EnvelopeFromAggregate3d(GISquirrelTableInfo tableInfo)
		{
			if (Connection != null)
			{
				var initState = Connection.State;
				try
				{
					OpenConnectionInternal();

					// Same as EnvelopeFromAggregate but with ST_3DExtent, so Z bounds are
					// included. The columns come back as x, y, z minimums and then maximums, which
					// is the order the two Coordinate3D values are built from.
					var cmd = CreateCommand(out var ownsCmd, false, sql: $"WITH cte AS (SELECT ST_3DExtent({QuoteIdentifier(tableInfo.GeometryColumn)}) AS envelope FROM {QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true)}) SELECT ST_XMin(envelope) AS x_min,ST_YMin(envelope) AS y_min,ST_Zmin(envelope) AS z_min,ST_XMax(envelope) AS x_max,ST_YMax(envelope) AS y_max,ST_Zmax(envelope) AS z_max FROM cte");
					try
					{
						using (var dr = cmd.ExecuteReader(CommandBehavior.Default))
						{
							if (dr.Read() && !dr.IsDBNull(0) && !dr.IsDBNull(1) && !dr.IsDBNull(2) && !dr.IsDBNull(3) && !dr.IsDBNull(4) && !dr.IsDBNull(5))
							{
								var envelope = new EnvelopeBuilderEx(new Coordinate3D(dr.GetDouble(0), dr.GetDouble(1), dr.GetDouble(2)), new Coordinate3D(dr.GetDouble(3), dr.GetDouble(4), dr.GetDouble(5)), SpatialReferenceBuilder.CreateSpatialReference(tableInfo.Srid));
								// Z is always enabled because the envelope carries real Z bounds,
								// while M still comes from tableInfo.
								envelope.HasZ = true;
								envelope.HasM = tableInfo.HasM;
								return envelope.ToGeometry();
							}
						}
					}
					finally
					{
						if (cmd != null)
						{
							cmd.Dispose();
						}
					}
				}
				catch (Exception)
				{
					;
				}
				finally
				{
					if (initState == ConnectionState.Closed)
					{
						if (Connection?.State == ConnectionState.Open)
						{
							CloseConnection();
						}
					}
				}
			}
			return null;
		}

		#endregion
	}
}
