using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;
using ArcGIS.Desktop.Mapping;
using Seldanix.GISquirrel.Pro.Db.Properties;
using PostgreSqlParser;
using NetTopologySuite.IO;
using GeometryType = ArcGIS.Core.Geometry.GeometryType;
using Npgsql;
using NpgsqlTypes;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Seldanix.GISquirrel.Pro.Db
{
    public partial class DbPgsql : DatabaseClass<NpgsqlConnection, NpgsqlConnectionStringBuilder, NpgsqlTransaction, NpgsqlCommand, NpgsqlParameter,
        NpgsqlDataReader, NpgsqlDataAdapter, Npgsql.Schema.NpgsqlDbColumn, NpgsqlDbType>
    {
        /// <summary>
        /// Writes feature values into existing rows with one UPDATE per object id, matched on the
        /// id column. It returns true with an empty message on success, or false with the exception
        /// message on failure.
        /// </summary>
        public override async Task<Tuple<bool, string>> BulkImport(GISquirrelTableInfo tableInfo, FeatureClass fClass, QueryFilter filter = null)
        {
            if (fClass != null)
            {
                if (tableInfo?.FieldInfo != null && Connection != null)
                {
                    var previousConnectionState = Connection.State;

                    try
                    {
                        OpenConnectionInternal();

                        await QueuedTask.Run(async () =>
                        {
                            var def = fClass.GetDefinition();

                            // With no filter, only features with a positive object id are taken.
                            var qf = filter ?? new QueryFilter { WhereClause = def.GetObjectIDField() + ">0" };

                            var oIdVals = fClass.GetObjectIDs(qf);

                            var nCounter = 0;
                            var hadError = false;

                            // The interpolated 0 makes this text "Created 0 features", and
                            // nCounter is never substituted into it.
                            var msg = $"Created {0} features";

                            if (!string.IsNullOrEmpty(qf.WhereClause))
                            {
                                msg += $" with where clause {qf.WhereClause}";
                            }

                            var fields = def.GetFields();

                            using (var cmd = CreateCommand(out var commitTransaction, true))
                            {
                                try
                                {
                                    var shapeFieldFoundInTableSchema = GetDbSchemaFields(tableInfo).TryGetValue("SHAPE", out var shapeFieldInfo);

                                    Type valueType = null;

                                    DbParametersPgsql parameters = null;
                                    // Features are fetched one object id at a time by reusing the
                                    // query filter with a single-element ObjectIDs list.
                                    foreach (var oId in oIdVals)
                                    {
                                        qf.ObjectIDs = new List<long> { oId };

                                        using (var cursor = fClass.Search(qf))
                                        {
                                            while (cursor.MoveNext())
                                            {
                                                using (var feat = cursor.Current as Feature)
                                                {
                                                    // create the parameters on the first valid feature

                                                    if (parameters == null)
                                                    {
                                                        cmd.Parameters.Clear();
                                                        parameters = new DbParametersPgsql(this, cmd, false, tableInfo, feat);
                                                        // add where clause parameter
                                                        var objectidFieldVal = feat.GetOriginalValue(feat.FindField(fClass.GetDefinition().GetObjectIDField()));
                                                        cmd.Parameters.Add(CreateParameter(IdColumnName, NpgsqlDbType.Integer, objectidFieldVal));
                                                    }


                                                    var insertFieldsSb = new System.Text.StringBuilder();

                                                    // first build fields string.  Must do this because shape field needs explicit conversion
                                                    int numSetFields = parameters.NumberSet;

                                                    // The SET list is rebuilt for each feature. Fields
                                                    // that are the id column, geometry parameters, or
                                                    // absent from the source fields are left out.
                                                    foreach (CIMDBField prop in tableInfo.FieldInfo)
                                                    {
                                                        // Strips a leading "SHAPE_" so that names such as
                                                        // SHAPE_POLYLINE can be matched to the source
                                                        // geometry field by type keyword.
                                                        var geomType = prop.Name.IndexOf("SHAPE_", StringComparison.OrdinalIgnoreCase) == 0 ? prop.Name.Substring(6) : prop.Name;
                                                        if (string.Compare(prop.Name, tableInfo.IdColumn, StringComparison.OrdinalIgnoreCase) == 0)
                                                        {
                                                            // ignore
                                                        }
                                                        else if (valueType != null)
                                                        {
                                                            // ignore
                                                        }
                                                        else if (parameters.IsGeometryParameter(prop.Name))
                                                        {
                                                            // ignore
                                                        }
                                                        else if (!fields.Any(f => string.Compare(f.Name, prop.Name, StringComparison.OrdinalIgnoreCase) == 0
                                                                || (string.Compare("SHAPE", prop.Name, StringComparison.OrdinalIgnoreCase) == 0
                                                                    && string.Compare("SHAPE", f.Name, StringComparison.OrdinalIgnoreCase) == 0)
                                                                || (geomType.IndexOf("POLYLINE", StringComparison.OrdinalIgnoreCase) == 0 &&
                                                                   f.FieldType == FieldType.Geometry && (geomType.IndexOf("LINE", StringComparison.OrdinalIgnoreCase) >= 0
                                                                   || geomType.IndexOf("ARC", StringComparison.OrdinalIgnoreCase) >= 0 || geomType.IndexOf("PATH", StringComparison.OrdinalIgnoreCase) >= 0))
                                                                || (geomType.IndexOf("MULTIPATCH", StringComparison.OrdinalIgnoreCase) == 0 &&
                                                                f.FieldType == FieldType.Geometry && geomType.IndexOf("POLYGON", StringComparison.OrdinalIgnoreCase) >= 0)
                                                             )
                                                           )
                                                        {
                                                            // ignore
                                                        }
                                                        else if (parameters.IsSet(prop.Name))
                                                        {
                                                            if (insertFieldsSb.Length > 0)
                                                            {
                                                                insertFieldsSb.Append(',');
                                                            }

                                                            var paramName = ParameterName(prop.Name);

                                                            if (string.Compare(prop.Name, "SHAPE", StringComparison.OrdinalIgnoreCase) == 0)
                                                            {
                                                                insertFieldsSb.Append(prop.Name);
                                                                // The shape value is passed as WKT in SRID 4326 and
                                                                // forced to four dimensions, giving it Z and M, to
                                                                // fit the column.
                                                                insertFieldsSb.Append("=ST_Force_4D(ST_Force_3DM(ST_Force_3DZ(ST_GeomFromText(" + paramName + ",4326))))");
                                                            }
                                                            else
                                                            {
                                                                insertFieldsSb.Append(QuoteIdentifier(prop.Name));
                                                                insertFieldsSb.Append('=');
                                                                insertFieldsSb.Append(paramName);
                                                            }
                                                        }
                                                        else if (prop.IsNullable == false)
                                                        {
                                                            // This only changes the message. The statement is
                                                            // still built and possibly run.
                                                            msg = $"An insert statement cannot be built because the source table has a non-nullable field \"{prop.Name}\" that cannot be accounted for.";
                                                        }
                                                        else if (prop.IsNullable && prop.HasDefault)
                                                        {
                                                            // Use default value if database field is nullable and has a default value
                                                            var defaultValType = this.GetDbTypeFromName(prop.DataType);

                                                            if (!prop.HasDefault && defaultValType == NpgsqlDbType.Char)
                                                            {
                                                                if (valueType != typeof(DBNull))
                                                                {
                                                                    if (insertFieldsSb.Length > 0)
                                                                    {
                                                                        insertFieldsSb.Append(',');
                                                                    }

                                                                    insertFieldsSb.Append(string.IsNullOrEmpty(prop.BaseName) ? prop.Name : prop.BaseName);
                                                                    insertFieldsSb.Append('=');
                                                                    insertFieldsSb.Append(" E'\\' '");
                                                                    valueType = typeof(DBNull);
                                                                }
                                                            }
                                                            else if (prop.IsAutoincrement)
                                                            {
                                                                if (insertFieldsSb.Length > 0)
                                                                {
                                                                    insertFieldsSb.Append(',');
                                                                }

                                                                insertFieldsSb.Append(prop.Name);
                                                                insertFieldsSb.Append('=');

                                                                // NextAutoincrementVal is queried while the
                                                                // statement is being built, so each feature that
                                                                // reaches this branch consumes a new value.
                                                                long newVal = this.NextAutoincrementVal(cmd, tableInfo, prop.Name);

                                                                insertFieldsSb.Append(newVal);

                                                                if (valueType != typeof(long))
                                                                {
                                                                    valueType = typeof(long);
                                                                }
                                                            }
                                                            else if (prop.DefaultValue != null)
                                                            {
                                                                if (insertFieldsSb.Length > 0)
                                                                {
                                                                    insertFieldsSb.Append(',');
                                                                }

                                                                insertFieldsSb.Append(QuoteIdentifier(prop.BaseName ?? prop.Name));
                                                                insertFieldsSb.Append('=');
                                                                insertFieldsSb.Append(prop.DefaultValue);
                                                            }
                                                        }
                                                        else if (prop.DataType == "SDE.ST_GEOMETRY")
                                                        {
                                                            msg = "An insert statement cannot be built because the source table contains unsupported data types.";
                                                            throw new Exception(msg);
                                                        }
                                                        else
                                                        {
                                                            if (prop.IsAutoincrement)
                                                            {
                                                                if (insertFieldsSb.Length > 0)
                                                                {
                                                                    insertFieldsSb.Append(',');
                                                                }

                                                                insertFieldsSb.Append(prop.Name);
                                                                insertFieldsSb.Append('=');

                                                                long newVal = this.NextAutoincrementVal(cmd, tableInfo, prop.Name);

                                                                insertFieldsSb.Append(newVal);

                                                                if (valueType != typeof(long))
                                                                {
                                                                    valueType = typeof(long);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                if (valueType != typeof(DBNull))
                                                                {
                                                                    if (insertFieldsSb.Length > 0)
                                                                    {
                                                                        insertFieldsSb.Append(',');
                                                                    }

                                                                    insertFieldsSb.Append(string.IsNullOrEmpty(prop.BaseName) ? prop.Name : prop.BaseName);
                                                                    insertFieldsSb.Append('=');
                                                                    insertFieldsSb.Append("NULL");
                                                                    valueType = typeof(DBNull);
                                                                }
                                                            }
                                                        }
                                                    }

                                                    // This check runs for every feature and fails the
                                                    // whole import when the target schema has no SHAPE
                                                    // field of geometry or unknown type.
                                                    if ((shapeFieldInfo == null) || (shapeFieldInfo.FieldType != FieldType.Geometry && shapeFieldInfo.FieldType != FieldType.Unknown))
                                                    {
                                                        msg = "Can only insert features from a shape field";

                                                        throw new Exception(msg);
                                                    }

                                                    cmd.CommandText = "UPDATE " + QualifyTableName(tableInfo.DataSourceSchema, tableInfo.DataSource, true) + " SET " + insertFieldsSb
                                                        + $" WHERE {QuoteIdentifier(IdColumnName)}= " + ParameterName(IdColumnName);

                                                    // The UPDATE runs only if no field set valueType and
                                                    // at least one column was added. Otherwise the
                                                    // feature is passed over without an error.
                                                    if (valueType == null && insertFieldsSb.Length > 0)
                                                    {
                                                        try
                                                        {
                                                            cmd.ExecuteNonQuery();
                                                            ++nCounter;
                                                        }
                                                        catch (Exception e)
                                                        {
                                                            // The first failure aborts the import. The message
                                                            // carries the failing object id, and the transaction
                                                            // is rolled back if this method owns it.
                                                            msg = e.Message;

                                                            if (hadError == false)
                                                            {
                                                                hadError = true;
                                                                msg += " Also $shapetype feature ";
                                                            }

                                                            msg += def.GetObjectIDField() + "=" + cursor.Current.GetObjectID() + "|n";

                                                            throw new Exception(msg);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    if (commitTransaction)
                                    {
                                        _dbTransaction.Commit();
                                        _dbTransaction = null;
                                    }
                                }
                                catch
                                {
                                    if (commitTransaction)
                                    {
                                        _dbTransaction.Rollback();
                                        _dbTransaction = null;
                                    }

                                    throw;
                                }
                            }

                            return;
                        });

                        return Tuple.Create(true, string.Empty);
                    }
                    catch (Exception ex)
                    {
                        return Tuple.Create(false, ex.Message);
                    }
                    finally
                    {
                        if (previousConnectionState == ConnectionState.Closed)
                        {
                            if (this.Connection?.State == ConnectionState.Open)
                            {
                                try
                                {
                                    this.CloseConnection();
                                }
                                catch { }
                            }
                        }
                    }
                }
            }


            return Tuple.Create(false, string.Empty);
        }
    }
}
