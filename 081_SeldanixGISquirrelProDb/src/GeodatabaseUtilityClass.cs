/*
 * Creates, copies, deletes and fills file geodatabases, feature classes, fields and domains in
 * ArcGIS Pro, using geoprocessing tools, the DDL SchemaBuilder and edit operations. Most tool
 * wrappers check their arguments, build a value array, run one named tool through
 * Geoprocessing.ExecuteToolAsync and report success as not failed, and often also not canceled.
 * The export methods share one pattern: BuildFieldMap pairs source and target field indexes, an
 * EditOperation callback copies rows and records each source object ID against the new one, and
 * project edits are then optionally saved or discarded. Table and field name checks go through
 * TryRunArcpyCommand, which starts a separate Python process and reads what it prints. The
 * converters at the end turn ArcGIS enum values into the keyword strings the tools expect.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Editing;
using FieldDescription = ArcGIS.Core.Data.DDL.FieldDescription;
using Field = ArcGIS.Core.Data.Field;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using SpatialReference = ArcGIS.Core.Geometry.SpatialReference;

namespace Seldanix.GISquirrel.Pro.Db;

/// <summary>
/// Static holder of extension and helper methods; its only shared members are the readonly regexes
/// and the placeholder constant in the Python region, so calls do not depend on each other's order
/// except where one method calls another.
/// </summary>
public static class GeodatabaseUtilityClass
{

	#region Public Methods

	#region File Geodatabases

	/// <summary>
	/// Returns the geodatabase path or null. When the folder already exists and overwrite is false,
	/// the existing path is returned without running any tool. With overwrite, a false result from
	/// DeleteFileGeodatabase returns null, while an exception from it is ignored and creation goes
	/// ahead. Exceptions elsewhere are passed to ShowErrorMessage and give null.
	/// </summary>
	public static async Task<string> CreateFileGeodatabase(string fGdbPath, string fGdbName, string fGdbVersion = "Current", bool overwrite = false)
	{
		// The parent folder must already exist and both name and version must be non-empty;
		// otherwise null is returned with no message.
		if (Directory.Exists(fGdbPath) && !string.IsNullOrEmpty(fGdbName) && !string.IsNullOrEmpty(fGdbVersion))
		{
			try
			{
				// Case is ignored, so "Data.GDB" is kept as it is. "Data" becomes "Data.gdb", and
				// "Data.txt" becomes "Data.gdb" because ChangeExtension replaces the last
				// extension.
				if (!string.Equals(Path.GetExtension(fGdbName), ".gdb", StringComparison.InvariantCultureIgnoreCase))
				{
					fGdbName = Path.ChangeExtension(fGdbName, "gdb");
				}

				// The early return for an existing geodatabase hands back this forward-slash form,
				// for example "C:/work/Data.gdb". A successful create returns whatever the tool
				// reports.
				var fileGdb = Path.Combine(fGdbPath, fGdbName).Replace('\\', '/');
				if (Directory.Exists(fileGdb))
				{
					if (overwrite)
					{
						try
						{
							// A false result from DeleteFileGeodatabase ends with null. An
							// exception from it lands in the empty catch and falls through to the
							// create tool.
							if (!await DeleteFileGeodatabase(fileGdb))
							{
								return null;
							}
						}
						catch (Exception) { /* continue */ }
					}
					else
					{
						return fileGdb;
					}
				}
				// The tool receives the parent folder, the name with its ".gdb" extension and the
				// version string exactly as passed, "Current" by default.
				var cgdbArgs = Geoprocessing.MakeValueArray(new object[] { fGdbPath, fGdbName, fGdbVersion });
				// The token source is local and nothing cancels it. The event handler ignores
				// every tool message.
				var tokenSource = new CancellationTokenSource();
				var result = await Geoprocessing.ExecuteToolAsync("management.CreateFileGDB", cgdbArgs, null, tokenSource.Token,
					new GPToolExecuteEventHandler((eventName, o) => { }));
				// A failed run falls through to null without a message; only exceptions reach
				// ShowErrorMessage.
				if (!result.IsFailed)
				{
					return result.ReturnValue;
				}
			}
			catch (Exception ex)
			{
				ex.ShowErrorMessage();
			}
		}
		return null;
	}

	/// <summary>
	/// Tries the Delete tool first. If the tool reports failure, it deletes the folder and its
	/// contents directly with Directory.Delete. Returns true when either route succeeds. It returns
	/// false when the path is not an existing directory, when the fallback throws, or when the tool
	/// call itself throws; that last case also shows an error message.
	/// </summary>
	public static async Task<bool> DeleteFileGeodatabase(string fGdbPath)
	{
		if (Directory.Exists(fGdbPath))
		{
			try
			{
				var fgdbArgs = Geoprocessing.MakeValueArray(fGdbPath);
				var tokenSource = new CancellationTokenSource();
				var result = await Geoprocessing.ExecuteToolAsync("management.Delete", fgdbArgs, null, tokenSource.Token,
					new GPToolExecuteEventHandler((eventName, o) => { }));
				// Only a failed tool run triggers the recursive file-system delete; a successful
				// run returns true right away.
				if (result.IsFailed)
				{
					try
					{
						Directory.Delete(fGdbPath, true);
					}
					catch
					{
						return false;
					}
				}
				return true;
			}
			catch (Exception ex)
			{
				ex.ShowErrorMessage();
			}
		}
		return false;
	}

	/// <summary>
	/// Saves project edits only when there are pending edits, exactly one datastore is edited and
	/// that datastore's local path equals workspacePath once both are made full paths. When several
	/// datastores hold edits, nothing is saved. CloneFeatureClass calls it around its tool runs.
	/// </summary>
	private static async Task SaveGeodatabaseEdits(string workspacePath)
	{
		if (Project.Current.HasEdits)
		{
			await QueuedTask.Run(async () =>
			{
				var eds = Project.Current.EditedDatastores;
				// The paths are compared by exact string equality, so a difference in letter case
				// or in a trailing separator between the two forms means no save.
				if (eds is not null && eds.Count == 1 && new FileInfo(eds[0].GetPath().LocalPath).FullName == Path.GetFullPath(workspacePath))
				{
					await Project.Current.SaveEditsAsync();
				}
			});
		}
	}
	#endregion File Geodatabases

	#region Feature Class
	/// <summary>
	/// Copies the schema of fClass into geodatabase under the same name, inside QueuedTask.Run.
	/// Returns the description when Build succeeds and null otherwise. The copy is not attempted
	/// when either argument is null or when fClass already lives in that geodatabase, judged by
	/// Equals on the datastore.
	/// </summary>
	public static async Task<FeatureClassDescription> CreateFeatureClass(this Geodatabase geodatabase, FeatureClass fClass)
	{
		return await QueuedTask.Run(() =>
		{
			if (fClass is not null && geodatabase is not null && !fClass.GetDatastore().Equals(geodatabase))
			{
				var schemaBuilder = new SchemaBuilder(geodatabase);
				// Every field of the source definition, object ID and shape included, goes through
				// the FieldDescription(Field) constructor, and the shape description comes from
				// the same definition.
				var fClassDesc = new FeatureClassDescription(
					fClass.GetName(),
					(from fld in fClass.GetDefinition().GetFields()
					 select new FieldDescription(fld)).ToList(),
					new ShapeDescription(fClass.GetDefinition()));
				schemaBuilder.Create(fClassDesc);
				if (schemaBuilder.Build())
				{
					return fClassDesc;
				}
			}
			return null;
		});
	}

	/// <summary>
	/// Unlike the overload above, this one does not wrap its SchemaBuilder work in QueuedTask.Run,
	/// so the caller has to already be on the Pro worker thread. Returns null for a blank name, a
	/// null shape or a null geodatabase, or when Build fails.
	/// </summary>
	public static FeatureClassDescription CreateFeatureClass(this Geodatabase geodatabase, List<FieldDescription> fields, ShapeDescription shape, string fClassName)
	{
		if (!string.IsNullOrWhiteSpace(fClassName) && shape is not null && geodatabase is not null)
		{
			var schemaBuilder = new SchemaBuilder(geodatabase);
			// A null field list is treated as an empty list.
			var fClassDesc = new FeatureClassDescription(fClassName, fields ?? [], shape);
			schemaBuilder.Create(fClassDesc);
			if (schemaBuilder.Build())
			{
				return fClassDesc;
			}
		}
		return null;
	}

	/// <summary>
	/// Turns a name into a letter-led identifier of word characters. For example, "my field" fails
	/// the identifier test, has its space replaced to give "my_field" and already starts with a
	/// letter. "1abc" has no non-word characters but gains a leading underscore to give "_1abc".
	/// "_x" becomes "__x". A single letter such as "a" fails the first test but is left unchanged
	/// by both later steps. Null and empty input are returned as they are.
	/// </summary>
	public static string ValidateIdentifier(string fieldName)
	{

		if (!string.IsNullOrEmpty(fieldName))
		{
			if (!_rxIdentifier.IsMatch(fieldName))
			{
				fieldName = _rxIdentifierReplace.Replace(fieldName, "_");
			}

			if (!_rxIdentifierStart.IsMatch(fieldName))
			{
				fieldName = "_" + fieldName;
			}
		}
		return fieldName;
	}

	/// <summary>
	/// Creates an empty feature class in gdb with the template layer's fields and shape, using
	/// SchemaBuilder inside QueuedTask.Run. Returns the created class name, or null when an
	/// argument is null or Build fails. The name comes from one of three sources, tried in order: a
	/// SQL query layer's query description, then the table info when the class passes
	/// IsGISquirrelFeatureClass, then the class name. That name is reduced to its table part and
	/// passed through ValidateIdentifier.
	/// </summary>
	public static async Task<string> CloneFeatureClass(this FeatureLayer templateLayer, Geodatabase gdb, HashSet<string> excludeFields = null, Dictionary<string, DomainDescription> domains = null)
	{
		if (templateLayer is not null && gdb is not null)
		{
			return await QueuedTask.Run(async () =>
			{
				GISquirrelTableInfo tableInfo = default;

				domains ??= [];

				var tmplFClass = templateLayer.GetFeatureClass();

				string fClassName;
				// For a query layer on a Database, GetQueryDescription receives the SQL query when
				// the dataset name contains '%', and the dataset name otherwise.
				if (tmplFClass.GetDatastore() is Database templateDb && tmplFClass.GetDataConnection() is CIMSqlQueryDataConnection sqlDataConn)
				{
					fClassName = templateDb.GetQueryDescription(sqlDataConn.Dataset?.IndexOf('%') > -1 ? sqlDataConn.SqlQuery : sqlDataConn.Dataset).TableName;
				}
				else if (await tmplFClass.IsGISquirrelFeatureClass() && (tableInfo = await tmplFClass.GetTableInfo(null)) is not null)
				{
					fClassName = tableInfo.TableName;
				}
				else
				{
					fClassName = tmplFClass.GetName();
				}

				excludeFields ??= [];

				// Only the third element of the parsed name, the table part, is kept. For example,
				// "owner.Parcels" keeps "Parcels" before validation.
				var (_, _, fClassNameTmpl) = tmplFClass.GetDatastore().GetSQLSyntax().ParseTableName(fClassName);
				fClassName = ValidateIdentifier(fClassNameTmpl);

				var sourceFClassDef = templateLayer.GetFeatureClass().GetDefinition();
				// The object ID field goes first, under the template's object ID field name,
				// non-nullable and with length 4; the loop below skips the source OID field so it
				// is not added twice.
				var fields = new List<FieldDescription>
				{
					new(sourceFClassDef.GetObjectIDField(), FieldType.OID)
					{
						IsNullable = false,
						Length = 4
					}
				};

				// Only a target reached through DatabaseConnectionProperties counts as enterprise.
				// Every other target gets scale and precision reset to 0 on each copied field.
				bool isEnterpriseDb = gdb.GetConnector() is DatabaseConnectionProperties;
				foreach (var field in sourceFClassDef.GetFields())
				{
					// Shape fields are skipped because the ShapeDescription supplies the geometry.
					// excludeFields is matched against the original field name, not the validated
					// one, using the set's own comparer.
					if (field.FieldType is not (FieldType.OID or FieldType.Geometry) && !excludeFields.Contains(field.Name))
					{
						var fldDesc = new FieldDescription(ValidateIdentifier(field.Name), field);
						if (!isEnterpriseDb)
						{
							fldDesc.Scale = 0;
							fldDesc.Precision = 0;
						}

						// Domains are looked up by the original field name and attached only when
						// the domain's field type equals the field's type. For example, a domain
						// built for Double is not attached to an Integer field of the same name.
						if (domains.TryGetValue(field.Name, out DomainDescription domainDescription)
							&& domainDescription.FieldType == field.FieldType)
						{
							fldDesc.SetDomainDescription(domainDescription);
						}

						fields.Add(fldDesc);
					}
				}

				var fClassDesc = new FeatureClassDescription(fClassName, fields, new ShapeDescription(sourceFClassDef));

				var schemaBuilder = new SchemaBuilder(gdb);
				schemaBuilder.Create(fClassDesc);
				if (schemaBuilder.Build())
				{
					return fClassDesc.Name;
				}
				return null;
			});
		}
		return null;
	}

	/// <summary>
	/// Opens the path as a file geodatabase on the worker thread and looks for a feature class
	/// definition with exactly this name. Returns false for empty arguments and for any exception,
	/// such as a path that does not open as a file geodatabase. The geodatabase is disposed before
	/// returning.
	/// </summary>
	public static Task<bool> FeatureClassExistsAsync(string datastorePath, string fClassName)
	{
		if (!string.IsNullOrEmpty(datastorePath) && !string.IsNullOrEmpty(fClassName))
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					using var gdb = new Geodatabase(new FileGeodatabaseConnectionPath(new Uri(datastorePath)));
					// string.Equals here is ordinal and case-sensitive, so "parcels" does not find
					// "Parcels".
					return gdb.GetDefinitions<FeatureClassDefinition>().FirstOrDefault(td => string.Equals(td.GetName(), fClassName)) is not null;
				}
				catch (Exception)
				{
					return false;
				}
			});
		}
		return Task.FromResult(false);
	}

	/// <summary>
	/// Synchronous, and it calls GetFeatureClass and GetDefinition directly, so it must run on the
	/// Pro worker thread. Returns true only when layer, class, definition, datastore and SQL syntax
	/// are all present. In every other case all out values are reset to null or false, even those
	/// already filled in before the missing piece was found.
	/// </summary>
	public static bool DescribeFeatureClass(this FeatureLayer fLayer, out string fClassName, out IReadOnlyList<Field> fields, out SpatialReference spatRef, out bool hasM, out bool hasZ)
	{
		if (fLayer is not null)
		{
			var fClass = fLayer.GetFeatureClass();
			if (fClass is not null)
			{
				var fClassDef = fClass.GetDefinition();
				if (fClassDef is not null)
				{
					fields = fClassDef.GetFields();
					hasM = fClassDef.HasM();
					hasZ = fClassDef.HasZ();
					spatRef = fClassDef.GetSpatialReference();
					fClassName = fClass.GetName();
					var db = fClass.GetDatastore();
					if (db is not null)
					{
						var sqlSyn = db.GetSQLSyntax();
						if (sqlSyn is not null)
						{
							// Item3 is the table part of the qualified name; when it is empty, the
							// full name is kept.
							var elems = sqlSyn.ParseTableName(fClassName);
							if (!string.IsNullOrEmpty(elems.Item3))
							{
								fClassName = elems.Item3;
							}

							// Percent signs are trimmed from both ends, so "%Parcels%" becomes
							// "Parcels".
							fClassName = fClassName.Trim('%');
							return true;
						}
					}
				}
			}
		}

		fields = null;
		fClassName = null;
		spatRef = null;
		hasM = false;
		hasZ = false;
		return false;
	}

	/// <summary>
	/// Runs the CreateFeatureclass tool and returns the tool's output value, or null for empty
	/// arguments, an unsupported geometry type, or a failed or canceled run. The argument list is
	/// built inside QueuedTask.Run because it reads the template's table. A null hasM or hasZ is
	/// sent as SAME_AS_TEMPLATE. The spatial reference is appended only when it is non-null, so
	/// otherwise the tool receives no value for it.
	/// </summary>
	public static async Task<string> CreateFeatureClass(string datastorePath, string fClassName, GeometryType geometryType, bool? hasM, bool? hasZ, SpatialReference spatialReference, FeatureLayer template = null, bool addToMap = true)
	{
		if (!string.IsNullOrEmpty(datastorePath) && !string.IsNullOrEmpty(fClassName))
		{
			string geomTypeString = null;
			// geomTypeString is filled inside the lambda so the check after it can skip the tool.
			// A template gives its table name as the template argument, and no template gives an
			// empty string.
			var arguments = await QueuedTask.Run(() =>
			{
				var arguments = new List<object>
				{
					datastorePath,
					fClassName,
					(geomTypeString = geometryType.ToGeoprocessingGeometryType()),
					template?.GetTable()?.GetName() ?? string.Empty,
					hasM.ToGeoprocessingHasM(),
					hasZ.ToGeoprocessingHasZ()
				};

				if (spatialReference is not null)
				{
					arguments.Add(spatialReference);
				}

				return arguments;
			});

			// ToGeoprocessingGeometryType returns an empty string for any type other than point,
			// multipatch, multipoint, polygon and polyline, and that case returns null before any
			// tool runs.
			if (!string.IsNullOrEmpty(geomTypeString))
			{
				var cgdbArgs = Geoprocessing.MakeValueArray([.. arguments]);
				var tokenSource = new CancellationTokenSource();
				// With addToMap the output is added to the map and project items are refreshed;
				// otherwise the default flags are used.
				var result = await Geoprocessing.ExecuteToolAsync("management.CreateFeatureclass",
					cgdbArgs,
					null,
					tokenSource.Token,
					new GPToolExecuteEventHandler((eventName, o) => { }),
					addToMap ? GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.RefreshProjectItems : default
				);
				if (!result.IsFailed && !result.IsCanceled)
				{
					return result.ReturnValue;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Copies the layer's features, optionally filtered by whereClause, into fGdbPath with the
	/// FeatureClassToFeatureClass tool, under the layer's unqualified name with '%' trimmed. Only
	/// IsFailed is checked, so a canceled run returns true. Any exception returns false. When the
	/// layer has no feature class, fClassName stays null and is passed to the tool as null.
	/// </summary>
	public static async Task<bool> ExportFeatureClass(string fGdbPath, FeatureLayer templateLayer, string whereClause = null)
	{
		if (templateLayer is not null)
		{
			try
			{
				string fClassName = null;
				await QueuedTask.Run(() =>
				{
					var fClass = templateLayer.GetFeatureClass();
					if (fClass is not null)
					{
						fClassName = fClass.GetName();
						if (fClass.GetDatastore() is Datastore fClassDb)
						{
							var names = fClassDb.GetSQLSyntax().ParseTableName(fClassName);
							if (!string.IsNullOrEmpty(names.Item3))
							{
								fClassName = names.Item3;
							}
						}

						fClassName = fClassName.Trim('%');
					}
				});

				// The input is given as the layer's name rather than a data path, followed by the
				// output workspace, the output name and the where clause.
				var fcArgs = Geoprocessing.MakeValueArray([templateLayer.Name, fGdbPath, fClassName, whereClause]);
				var tokenSource = new CancellationTokenSource();
				return !(await Geoprocessing.ExecuteToolAsync("conversion.FeatureClassToFeatureClass", fcArgs, null, tokenSource.Token,
					new GPToolExecuteEventHandler((eventName, o) => { }))).IsFailed;
			}
			catch (Exception) { /* Yummy */ }
		}
		return false;
	}

	/// <summary>
	/// Builds an empty copy of the template's schema in a file geodatabase using tools only.
	/// CreateFeatureclass makes the class with the template's shape type, M, Z and spatial
	/// reference. The new class is then opened to read its object ID field name, AlterField renames
	/// that field to the template's when they differ, and each other field is added with its own
	/// AddField call. Returns Path.Combine(fGdbPath, name), or null on any failure or exception.
	/// Pending edits on this geodatabase are saved before, between and after these steps.
	/// </summary>
	public static async Task<string> CloneFeatureClass(string fGdbPath, FeatureLayer templateLayer, bool addToMap = false)
	{
		if (templateLayer is not null)
		{
			try
			{
				await SaveGeodatabaseEdits(fGdbPath);

				// Only the four values that ToGeoprocessingString maps give a geometry keyword;
				// any other gives null, and the check below then returns null.
				var fClassGeomType = templateLayer.ShapeType.ToGeoprocessingString();

				FeatureClass templateFClass = null;
				string fClassName = null;
				SpatialReference spatRef = null;
				IReadOnlyList<Field> fields = null;
				string templateOidField = null;
				// These stay false unless the template class is found, and then they take the
				// definition's bool values; they are never null, so the tool always receives
				// ENABLED or DISABLED, not SAME_AS_TEMPLATE.
				bool? hasM = false, hasZ = false;
				await QueuedTask.Run(() =>
				{
					templateFClass = templateLayer.GetFeatureClass();
					if (templateFClass is not null)
					{
						fClassName = templateFClass.GetName();
						// The spatial reference comes from the layer, not from the class
						// definition. A null spatial reference stops the method before any tool
						// runs.
						spatRef = templateLayer.GetSpatialReference();
						var classDef = templateFClass.GetDefinition();
						fields = classDef.GetFields();
						templateOidField = classDef.GetObjectIDField();
						hasM = classDef.HasM();
						hasZ = classDef.HasZ();

						if (templateFClass.GetDatastore() is Datastore tmplDataStore)
						{
							var names = tmplDataStore.GetSQLSyntax().ParseTableName(fClassName);
							if (!string.IsNullOrEmpty(names.Item3))
							{
								fClassName = names.Item3;
							}
						}

						fClassName = fClassName.Trim('%');
					}
				});

				if (!string.IsNullOrEmpty(fGdbPath) && !string.IsNullOrEmpty(fClassName) && !string.IsNullOrEmpty(fClassGeomType) && spatRef is not null)
				{
					// The empty string fills the template argument, so the schema comes only from
					// the explicit arguments and the AddField calls below.
					var createFcArgs = Geoprocessing.MakeValueArray(fGdbPath, fClassName, fClassGeomType, "", hasM.ToGeoprocessingHasM()!, hasZ.ToGeoprocessingHasZ()!, spatRef);
					var cts = new CancellationTokenSource();
					var result = await Geoprocessing.ExecuteToolAsync("management.CreateFeatureclass", createFcArgs, null, cts.Token,
						new GPToolExecuteEventHandler((string eventName, object o) => { }),
						addToMap ? GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.RefreshProjectItems : default
					);

					if (!result.IsFailed)
					{
						string oidField = null;
						await QueuedTask.Run(() =>
						{
							// Opened through FileGeodatabaseConnectionPath, so fGdbPath must be a
							// file geodatabase folder. The open needs the worker thread, which is
							// why it runs in its own QueuedTask.
							using (var gdb = new Geodatabase(new FileGeodatabaseConnectionPath(new Uri(fGdbPath))))
							{
								using var existsFClass = gdb.OpenDataset<FeatureClass>(fClassName);
								oidField = existsFClass.GetDefinition().GetObjectIDField();
							}
						});

						var exportFeatureClass = System.IO.Path.Combine(fGdbPath, fClassName);
						await SaveGeodatabaseEdits(fGdbPath);

						// AlterField takes the table, the current field, the new name and the new
						// alias. For example, a created OBJECTID with a template FID becomes FID
						// with alias FID. A failure returns null and leaves the created class in
						// place.
						if (!string.Equals(oidField, templateOidField))
						{
							var afArgs = Geoprocessing.MakeValueArray(exportFeatureClass, oidField, templateOidField, templateOidField);
							if ((await Geoprocessing.ExecuteToolAsync("management.AlterField", afArgs, null, cts.Token, new GPToolExecuteEventHandler((eventName, o) => { })))
								.IsFailed)
							{
								return null;
							}
						}

						// Fields are added one tool call at a time in template order; the first
						// failure returns null with the earlier fields already added.
						foreach (var field in fields)
						{
							if (field.FieldType is not (FieldType.OID or FieldType.Geometry))
							{
								// Arguments follow AddField's order: type keyword, precision,
								// scale, length, alias, and NULLABLE or NON_NULLABLE and REQUIRED
								// or NON_REQUIRED. GlobalID fields are sent as GUID, and types
								// without a mapping are sent with a null type.
								var afArgs = Geoprocessing.MakeValueArray(exportFeatureClass, field.Name, field.FieldType.ToGeoprocessingString(), field.Precision, field.Scale,
									field.Length, field.AliasName, field.IsNullable.ToGeoprocessingIsNullable(), field.IsRequired.ToGeoprocessingIsRequired());
								if ((await Geoprocessing.ExecuteToolAsync("management.AddField", afArgs, null, cts.Token, new GPToolExecuteEventHandler((eventName, o) => { })))
									.IsFailed)
								{
									return null;
								}
							}
						}

						await SaveGeodatabaseEdits(fGdbPath);
						return exportFeatureClass;
					}
				}
			}
			catch (Exception) { /* Yummy */ }
		}
		return null;
	}

	/// <summary>
	/// Truncates a table in the project's default geodatabase, addressed as default path plus
	/// backslash plus name. Succeeds only when the run is neither failed nor canceled; an empty
	/// name returns false.
	/// </summary>
	public static async Task<bool> TruncateTable(string tableName)
	{
		if (!string.IsNullOrEmpty(tableName))
		{
			var tArgs = Geoprocessing.MakeValueArray(Project.Current.DefaultGeodatabasePath + "\\" + tableName);
			// Uses the tool-name form with a suffix and no cancellation token or event handler.
			var result = await Geoprocessing.ExecuteToolAsync("TruncateTable_management", tArgs);
			return !result.IsFailed && !result.IsCanceled;
		}
		return false;
	}

	/// <summary>
	/// Deletes datastorePath joined with fClassName by a backslash through the Delete tool; neither
	/// argument is checked for existence first.
	/// </summary>
	public static async Task<bool> DeleteFeatureClass(string datastorePath, string fClassName)
	{
		if (!string.IsNullOrEmpty(datastorePath) && !string.IsNullOrEmpty(fClassName))
		{
			var dfcArgs = Geoprocessing.MakeValueArray(datastorePath + "\\" + fClassName);
			var result = await Geoprocessing.ExecuteToolAsync("Delete_management", dfcArgs);
			return !result.IsFailed && !result.IsCanceled;
		}
		return false;
	}

	/// <summary>
	/// outPath must name an existing feature class inside an existing file geodatabase folder. The
	/// selected rows of fLayer are copied into it in one EditOperation. Returns a map from each
	/// source object ID to the new row's object ID. The map is empty when the path does not split
	/// into an existing folder and a name, when nothing is selected, or after any failure that
	/// clears it.
	/// </summary>
	public static async Task<Dictionary<long, long>> ExportSelectedFeaturesToFgdb(this FeatureLayer fLayer, string outPath, bool saveEdits = false, bool rethrow = false)
	{
		Dictionary<long, long> oidMapSourceEdit = [];
		if (fLayer is not null && !string.IsNullOrEmpty(outPath))
		{
			try
			{
				var fgdPath = Path.GetDirectoryName(outPath);
				// Example: "C:/data/out.gdb/Parcels" gives the folder "C:\data\out.gdb", which has
				// the same length, so removing that many characters leaves "/Parcels", trimmed to
				// "Parcels". A path with no folder part gives a null name and skips the export.
				var fClassName = string.IsNullOrEmpty(fgdPath) ? null : outPath.Remove(0, fgdPath.Length).TrimStart('/', '\\');

				if (Directory.Exists(fgdPath) && !string.IsNullOrEmpty(fClassName))
				{
					var success = await QueuedTask.Run(() =>
					{
						using var gdb = new Geodatabase(new FileGeodatabaseConnectionPath(new Uri(fgdPath)));
						using var fClassTarget = gdb.OpenDataset<FeatureClass>(fClassName);
						var fClassSource = fLayer.GetFeatureClass();
						// The map is built once from field names, so only fields that exist by
						// name in the target and are editable there receive values.
						var fieldMap = fClassSource.GetDefinition().GetFields().BuildFieldMap(fClassTarget.GetDefinition());
						var selection = fLayer.GetSelection();

						// All rows are created inside one callback, so they form a single edit
						// operation. fClassTarget is passed as the dataset the callback edits.
						var editOperation = new EditOperation();
						editOperation.Callback((context) =>
						{
							try
							{
								using var rowCursor = selection.Search();
								while (rowCursor.MoveNext())
								{
									using var rowAttributes = fClassTarget.CreateRowBuffer();
									foreach (var kvp in fieldMap)
									{
										// Values are copied by index through the map; a shape
										// field is copied here only when the target has an
										// editable field of the same name.
										rowAttributes[kvp.Value] = rowCursor.Current[kvp.Key];
									}

									using var targetRow = fClassTarget.CreateRow(rowAttributes);
									// When the mapped copy left the new row without geometry and
									// the source row is a Feature, the shape is set from the
									// source.
									if (targetRow.GetShape() is null && rowCursor.Current is Feature srcF)
									{
										targetRow.SetShape(srcF.GetShape());
									}
									// A single cursor yields each source object ID once, so Add
									// does not meet a duplicate key here.
									oidMapSourceEdit.Add(rowCursor.Current.GetObjectID(), targetRow.GetObjectID());
									context.Invalidate(targetRow);
								}
							}
							catch (GeodatabaseException ex)
							{
								// On a geodatabase error the map is emptied and the operation
								// aborted with the error's message before the exception is
								// rethrown.
								oidMapSourceEdit.Clear();
								context.Abort(ex.Message);
								throw;
							}
						}, fClassTarget);

						// Waiting on Result keeps this lambda, and so the using-scoped geodatabase
						// and target class, alive until the callback has run. The value is the
						// edit operation's success flag.
						return editOperation.ExecuteAsync().Result;
					});

					// SaveEditsAsync and DiscardEditsAsync act on all pending project edits, not
					// only this operation. A failed save empties the map and discards. A failed
					// operation discards. Without saveEdits, the edits stay pending and the map is
					// returned as filled.
					if (saveEdits)
					{
						if (success)
						{
							if (!(success = (await Project.Current.SaveEditsAsync())))
							{
								oidMapSourceEdit.Clear();
								try
								{
									await Project.Current.DiscardEditsAsync();
								}
								catch { /* yummy */ }
							}
						}
						else
						{
							await Project.Current.DiscardEditsAsync();
						}
					}
				}
			}
			catch (Exception)
			{
				// Any exception empties the map; with rethrow it propagates, otherwise the empty
				// map is returned.
				oidMapSourceEdit.Clear();
				if (rethrow)
				{
					throw;
				}
			}
		}
		return oidMapSourceEdit;
	}

	/// <summary>
	/// Like the selection export, but the rows come from where clauses that BuildWhereClauses
	/// builds for keyField and keyValues. Each clause is run as a separate search against the
	/// layer's feature class and its rows are appended. Null or empty keyValues, an empty key
	/// field, or a null or empty clause list leave the map empty without editing.
	/// </summary>
	public static async Task<Dictionary<long, long>> ExportFeaturesToFgdb(this FeatureLayer fLayer, string keyField, string[] keyValues, string outPath, bool saveEdits = false, bool rethrow = false)
	{
		Dictionary<long, long> oidMapSourceEdit = [];
		if (fLayer is not null && !string.IsNullOrEmpty(keyField) && keyValues?.Any() == true && !string.IsNullOrEmpty(outPath))
		{
			try
			{
				var fgdPath = Path.GetDirectoryName(outPath);
				var fClassName = string.IsNullOrEmpty(fgdPath) ? null : outPath.Remove(0, fgdPath.Length).TrimStart('/', '\\');

				if (Directory.Exists(fgdPath) && !string.IsNullOrEmpty(fClassName))
				{
					var whereClauses = await fLayer.BuildWhereClauses(keyField, keyValues);
					if (whereClauses?.Any() == true)
					{
						var success = await QueuedTask.Run(() =>
						{
							using var gdb = new Geodatabase(new FileGeodatabaseConnectionPath(new Uri(fgdPath)));
							using var fClassTarget = gdb.OpenDataset<FeatureClass>(fClassName);
							var fClassSource = fLayer.GetFeatureClass();
							var fieldMap = fClassSource.GetDefinition().GetFields().BuildFieldMap(fClassTarget.GetDefinition());
							// One QueryFilter is reused, and only its WhereClause changes for each
							// search.
							var qryFilter = new QueryFilter();

							var editOperation = new EditOperation();
							editOperation.Callback((context) =>
							{
								try
								{
									foreach (var whereClause in whereClauses)
									{
										qryFilter.WhereClause = whereClause;

										using var rowCursor = fClassSource.Search(qryFilter);
										while (rowCursor.MoveNext())
										{
											using var rowAttributes = fClassTarget.CreateRowBuffer();
											foreach (var kvp in fieldMap)
											{
												rowAttributes[kvp.Value] = rowCursor.Current[kvp.Key];
											}

											using var targetRow = fClassTarget.CreateRow(rowAttributes);
											if (targetRow.GetShape() is null && rowCursor.Current is Feature srcF)
											{
												targetRow.SetShape(srcF.GetShape());
											}
											// If two clauses return the same source row, Add meets
											// an existing key and throws ArgumentException, which
											// the GeodatabaseException catch below does not
											// handle.
											oidMapSourceEdit.Add(rowCursor.Current.GetObjectID(), targetRow.GetObjectID());
											context.Invalidate(targetRow);
										}
									}
								}
								catch (GeodatabaseException ex)
								{
									oidMapSourceEdit.Clear();
									context.Abort(ex.Message);
									throw;
								}
							}, fClassTarget);

							return editOperation.ExecuteAsync().Result;
						});

						if (saveEdits)
						{
							if (success)
							{
								if (!(success = (await Project.Current.SaveEditsAsync())))
								{
									oidMapSourceEdit.Clear();
									try
									{
										await Project.Current.DiscardEditsAsync();
									}
									catch { /* yummy */ }
								}
							}
							else
							{
								await Project.Current.DiscardEditsAsync();
							}
						}
					}
				}
			}
			catch (Exception)
			{
				oidMapSourceEdit.Clear();
				if (rethrow)
				{
					throw;
				}
			}
		}
		return oidMapSourceEdit;
	}

	/// <summary>
	/// Same key-based export, into a geodatabase the caller opened and keeps ownership of. Only the
	/// target class is opened and disposed here. A null target from OpenDataset makes the operation
	/// report false.
	/// </summary>
	public static async Task<Dictionary<long, long>> ExportFeaturesToFgdb(this FeatureLayer fLayer, string keyField, string[] keyValues, Geodatabase geodatabase, string fClassName, bool saveEdits = false, bool rethrow = false)
	{
		Dictionary<long, long> oidMapSourceEdit = [];
		if (fLayer is not null && !string.IsNullOrEmpty(keyField) && keyValues?.Any() == true && geodatabase is not null && !string.IsNullOrEmpty(fClassName))
		{
			try
			{
				var whereClauses = await fLayer.BuildWhereClauses(keyField, keyValues);
				if (whereClauses?.Any() == true)
				{
					var success = await QueuedTask.Run(() =>
					{
						// The target is disposed when this lambda ends, which is after
						// ExecuteAsync().Result has let the callback run.
						using var fClassTarget = geodatabase.OpenDataset<FeatureClass>(fClassName);
						if (fClassTarget is not null)
						{
							var fClassSource = fLayer.GetFeatureClass();
							var fieldMap = fClassSource.GetDefinition().GetFields().BuildFieldMap(fClassTarget.GetDefinition());
							var qryFilter = new QueryFilter();

							var editOperation = new EditOperation();
							editOperation.Callback((context) =>
							{
								try
								{
									foreach (var whereClause in whereClauses)
									{
										qryFilter.WhereClause = whereClause;

										using var rowCursor = fClassSource.Search(qryFilter);
										while (rowCursor.MoveNext())
										{
											using var rowAttributes = fClassTarget.CreateRowBuffer();
											foreach (var kvp in fieldMap)
											{
												rowAttributes[kvp.Value] = rowCursor.Current[kvp.Key];
											}

											using var targetRow = fClassTarget.CreateRow(rowAttributes);
											if (targetRow.GetShape() is null && rowCursor.Current is Feature srcF)
											{
												targetRow.SetShape(srcF.GetShape());
											}
											oidMapSourceEdit.Add(rowCursor.Current.GetObjectID(), targetRow.GetObjectID());
											context.Invalidate(targetRow);
										}
									}
								}
								catch (GeodatabaseException ex)
								{
									oidMapSourceEdit.Clear();
									context.Abort(ex.Message);
									throw;
								}
							}, fClassTarget);

							return editOperation.ExecuteAsync().Result;
						}
						return false;
					});

					if (saveEdits)
					{
						if (success)
						{
							if (!(success = (await Project.Current.SaveEditsAsync())))
							{
								oidMapSourceEdit.Clear();
								try
								{
									await Project.Current.DiscardEditsAsync();
								}
								catch { /* yummy */ }
							}
						}
						else
						{
							await Project.Current.DiscardEditsAsync();
						}
					}
				}
			}
			catch (Exception)
			{
				oidMapSourceEdit.Clear();
				if (rethrow)
				{
					throw;
				}
			}
		}
		return oidMapSourceEdit;
	}

	/// <summary>
	/// Copies the layer's selected rows into a named class of a caller-owned geodatabase, with the
	/// same field mapping, object ID map and save or discard handling as the path-based overload.
	/// </summary>
	public static async Task<Dictionary<long, long>> ExportSelectedFeaturesToFgdb(this FeatureLayer fLayer, Geodatabase geodatabase, string fClassName, bool saveEdits = false, bool rethrow = false)
	{
		Dictionary<long, long> oidMapSourceEdit = [];
		if (fLayer is not null && geodatabase is not null && !string.IsNullOrEmpty(fClassName))
		{
			try
			{
				var success = await QueuedTask.Run(() =>
				{
					using var fClassTarget = geodatabase.OpenDataset<FeatureClass>(fClassName);
					if (fClassTarget is not null)
					{
						var fClassSource = fLayer.GetFeatureClass();
						var fieldMap = fClassSource.GetDefinition().GetFields().BuildFieldMap(fClassTarget.GetDefinition());
						var selection = fLayer.GetSelection();

						var editOperation = new EditOperation();
						editOperation.Callback((context) =>
						{
							try
							{
								using var rowCursor = selection.Search();
								while (rowCursor.MoveNext())
								{
									using var rowAttributes = fClassTarget.CreateRowBuffer();
									foreach (var kvp in fieldMap)
									{
										rowAttributes[kvp.Value] = rowCursor.Current[kvp.Key];
									}

									using var targetRow = fClassTarget.CreateRow(rowAttributes);
									if (targetRow.GetShape() is null && rowCursor.Current is Feature srcF)
									{
										targetRow.SetShape(srcF.GetShape());
									}
									oidMapSourceEdit.Add(rowCursor.Current.GetObjectID(), targetRow.GetObjectID());
									context.Invalidate(targetRow);
								}
							}
							catch (GeodatabaseException ex)
							{
								oidMapSourceEdit.Clear();
								context.Abort(ex.Message);
								throw;
							}
						}, fClassTarget);

						return editOperation.ExecuteAsync().Result;
					}
					return false;
				});

				if (saveEdits)
				{
					if (success)
					{
						if (!(success = (await Project.Current.SaveEditsAsync())))
						{
							oidMapSourceEdit.Clear();
							try
							{
								await Project.Current.DiscardEditsAsync();
							}
							catch { /* yummy */ }
						}
					}
					else
					{
						await Project.Current.DiscardEditsAsync();
					}
				}
			}
			catch (Exception)
			{
				oidMapSourceEdit.Clear();
				if (rethrow)
				{
					throw;
				}
			}
		}
		return oidMapSourceEdit;
	}

	/// <summary>
	/// Copies every row of the layer's feature class into a named class of a caller-owned
	/// geodatabase. Rows come from fClassSource.Search() with no filter rather than from the
	/// layer's selection.
	/// </summary>
	public static async Task<Dictionary<long, long>> ExportAllFeaturesToFgdb(this FeatureLayer fLayer, Geodatabase geodatabase, string fClassName, bool saveEdits = false, bool rethrow = false)
	{
		Dictionary<long, long> oidMapSourceEdit = [];
		if (fLayer is not null && geodatabase is not null && !string.IsNullOrEmpty(fClassName))
		{
			try
			{
				var success = await QueuedTask.Run(() =>
				{
					using var fClassTarget = geodatabase.OpenDataset<FeatureClass>(fClassName);
					if (fClassTarget is not null)
					{
						var fClassSource = fLayer.GetFeatureClass();
						var fieldMap = fClassSource.GetDefinition().GetFields().BuildFieldMap(fClassTarget.GetDefinition());


						var editOperation = new EditOperation();
						editOperation.Callback((context) =>
						{
							try
							{
								// No query filter is passed, so the cursor covers all rows of the
								// source class.
								using var rowCursor = fClassSource.Search();
								while (rowCursor.MoveNext())
								{
									using var rowAttributes = fClassTarget.CreateRowBuffer();
									foreach (var kvp in fieldMap)
									{
										rowAttributes[kvp.Value] = rowCursor.Current[kvp.Key];
									}

									using var targetRow = fClassTarget.CreateRow(rowAttributes);
									if (targetRow.GetShape() is null && rowCursor.Current is Feature srcF)
									{
										targetRow.SetShape(srcF.GetShape());
									}
									oidMapSourceEdit.Add(rowCursor.Current.GetObjectID(), targetRow.GetObjectID());
									context.Invalidate(targetRow);
								}
							}
							catch (GeodatabaseException ex)
							{
								oidMapSourceEdit.Clear();
								context.Abort(ex.Message);
								throw;
							}
						}, fClassTarget);

						return editOperation.ExecuteAsync().Result;
					}
					return false;
				});

				if (saveEdits)
				{
					if (success)
					{
						if (!(success = (await Project.Current.SaveEditsAsync())))
						{
							oidMapSourceEdit.Clear();
							try
							{
								await Project.Current.DiscardEditsAsync();
							}
							catch { /* yummy */ }
						}
					}
					else
					{
						await Project.Current.DiscardEditsAsync();
					}
				}
			}
			catch (Exception)
			{
				oidMapSourceEdit.Clear();
				if (rethrow)
				{
					throw;
				}
			}
		}
		return oidMapSourceEdit;
	}

	/// <summary>
	/// Builds a path from the datastore's connection string and the table name on the worker
	/// thread. Only the text between the first and second '=' is used; for example,
	/// "DATABASE=C:\data\a.gdb" with table "Parcels" gives "C:\data\a.gdb\Parcels". A string with
	/// no '=' throws inside the lambda and gives null.
	/// </summary>
	public static async Task<string> GetDataSource(this Table table)
	{
		if (table is not null)
		{
			try
			{
				return await QueuedTask.Run(() => Path.Combine(table.GetDatastore().GetConnectionString().Split('=')[1], table.GetName()));
			}
			catch (Exception) { /* yummy */ }
		}
		return null;
	}

	/// <summary>
	/// Fetches the layer's table on the worker thread and delegates to the Table overload;
	/// exceptions give null.
	/// </summary>
	public static async Task<string> GetDataSource(BasicFeatureLayer fLayer)
	{
		if (fLayer is not null)
		{
			try
			{
				return await QueuedTask.Run(() =>
				{
					var table = fLayer.GetTable();
					return table == null ? null : table.GetDataSource();
				});
			}
			catch (Exception) { /* yummy */ }
		}
		return null;
	}

	/// <summary>
	/// Splits the class's qualified name into database, schema and table. The parse runs in
	/// QueuedTask.Run, and Wait blocks the caller until it finishes. Returns true only when the
	/// table part is non-empty; '%' is trimmed from the table part only.
	/// </summary>
	public static bool ParseTableName(FeatureClass fClass, out string dbName, out string schemaName, out string tableName)
	{
		Tuple<string, string, string> fClassNameElems = null;
		if (fClass is not null)
		{
			QueuedTask.Run(() =>
			{
				if (fClass.GetDatastore() is Datastore db)
				{
					string fClassName = fClass.GetName();
					var sqlSyn = db.GetSQLSyntax();
					fClassNameElems = sqlSyn.ParseTableName(fClassName);
				}
			}).Wait();

			if (!string.IsNullOrEmpty(fClassNameElems?.Item3))
			{
				dbName = fClassNameElems.Item1;
				schemaName = fClassNameElems.Item2;
				tableName = fClassNameElems.Item3.Trim('%');
				return true;
			}
		}
		dbName = null;
		schemaName = null;
		tableName = null;
		return false;
	}

	/// <summary>
	/// Parses the name through arcpy in a separate Python process and splits the printed text on
	/// commas. One part gives the table, two give schema and table, and three give database, schema
	/// and table; for example, "gis, parcels" gives schema "gis" and table "parcels". Any other
	/// part count, empty output or a failed process returns false with all outputs null.
	/// </summary>
	public static bool ParseTableName(string datastorePath, string qualifiedTableName, out string dbName, out string schemaName, out string tableName)
	{
		// Both arguments lose their quote characters and trailing backslashes before they are
		// placed inside single-quoted Python literals.
		if (!string.IsNullOrEmpty(datastorePath)
			&& !string.IsNullOrEmpty(qualifiedTableName)
			&& TryRunArcpyCommand($"ParseTableName('{SanitizePythonArgument(qualifiedTableName)}', '{SanitizePythonArgument(datastorePath)}')", out string result)
			&& !string.IsNullOrEmpty(result))
		{
			var resultElems = result.Split(',');
			switch (resultElems.Length)
			{
				case 1:
					dbName = null;
					schemaName = null;
					tableName = resultElems[0].Trim();
					return true;
				case 2:
					dbName = null;
					schemaName = resultElems[0].Trim();
					tableName = resultElems[1].Trim();
					return true;
				case 3:
					dbName = resultElems[0].Trim();
					schemaName = resultElems[1].Trim();
					tableName = resultElems[2].Trim();
					return true;
			}
		}

		dbName = null;
		schemaName = null;
		tableName = null;
		return false;
	}

	/// <summary>
	/// Returns the name arcpy prints for this workspace, trimmed of trailing whitespace, or null
	/// for empty arguments or a failed Python run.
	/// </summary>
	public static string ValidateTableName(string datastorePath, string tableName)
	{
		if (!string.IsNullOrEmpty(datastorePath) && !string.IsNullOrEmpty(tableName) && TryRunArcpyCommand($"ValidateTableName('{SanitizePythonArgument(tableName)}', '{SanitizePythonArgument(datastorePath)}')", out string result))
		{
			return result;
		}
		return null;
	}

	/// <summary>
	/// Validates each field in turn; ValidateFieldName may rename it in place. The result maps each
	/// original name to its field. The first failure clears the map and returns false, while fields
	/// handled before it keep their new names. An empty list returns false, and two fields with the
	/// same original name make Add throw.
	/// </summary>
	public static bool ValidateFieldNames(string datastorePath, List<FieldDefinition> fields, out Dictionary<string, FieldDefinition> validatedFields)
	{
		validatedFields = [];
		if (!string.IsNullOrEmpty(datastorePath) && fields is not null && fields.Any())
		{
			foreach (var field in fields)
			{
				var fieldNameOld = field.Name;
				if (ValidateFieldName(datastorePath, field))
				{
					validatedFields.Add(fieldNameOld, field);
				}
				else
				{
					validatedFields.Clear();
					return false;
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same checks without the map; it stops at the first failure, and earlier fields keep any new
	/// names.
	/// </summary>
	public static bool ValidateFieldNames(string datastorePath, List<FieldDefinition> fields)
	{
		if (!string.IsNullOrEmpty(datastorePath) && fields is not null && fields.Any())
		{
			foreach (var field in fields)
			{
				if (!ValidateFieldName(datastorePath, field))
				{
					return false;
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Asks arcpy for a valid name for this workspace. When the printed name differs, the field
	/// takes it, and a field without an alias gets the old name as its alias so the original label
	/// is kept. Returns true whenever the Python run printed a result, changed or not.
	/// </summary>
	public static bool ValidateFieldName(string datastorePath, FieldDefinition field)
	{
		if (!string.IsNullOrEmpty(datastorePath) && field is not null)
		{
			string fieldNameOld = field.Name;
			if (TryRunArcpyCommand($"ValidateFieldName('{SanitizePythonArgument(field.Name)}', '{SanitizePythonArgument(datastorePath)}')", out string fieldNameNew))
			{
				if (fieldNameNew != fieldNameOld)
				{
					field.Name = fieldNameNew;
					if (string.IsNullOrEmpty(field.AliasName))
					{
						field.AliasName = fieldNameOld;
					}
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Runs the AddField tool for one field on a table path, with the argument list produced by the
	/// field's own ToGeoprocessingValueArray. Any exception gives false, and a canceled run also
	/// counts as failure.
	/// </summary>
	public static async Task<bool> AddFieldAsync(string tablePath, FieldDefinition field)
	{
		return await QueuedTask.Run(async () =>
		{
			try
			{
				var fieldAddArgs = await field.ToGeoprocessingValueArray(tablePath);
				var tokenSource = new CancellationTokenSource();
				var result = await Geoprocessing.ExecuteToolAsync("management.AddField", fieldAddArgs, null, tokenSource.Token,
					new GPToolExecuteEventHandler((eventName, o) => { }));
				return !result.IsFailed && !result.IsCanceled;
			}
			catch (Exception)
			{
				return false;
			}
		});
	}

	/// <summary>
	/// Same as the path overload, but the argument list is built from the layer's table.
	/// </summary>
	public static async Task<bool> AddFieldAsync(BasicFeatureLayer fLayer, FieldDefinition field)
	{
		return await QueuedTask.Run(async () =>
		{
			try
			{
				var fieldAddArgs = await field.ToGeoprocessingValueArray(fLayer.GetTable());
				var tokenSource = new CancellationTokenSource();
				var result = await Geoprocessing.ExecuteToolAsync("management.AddField", fieldAddArgs, null, tokenSource.Token,
					new GPToolExecuteEventHandler((eventName, o) => { }));
				return !result.IsFailed && !result.IsCanceled;
			}
			catch (Exception)
			{
				return false;
			}
		});
	}

	/// <summary>
	/// Adds all fields in one AddFields tool call, using the semicolon-joined specification built
	/// by the list overload below. An empty path or an empty list returns false without running the
	/// tool.
	/// </summary>
	public static async Task<bool> AddFieldsAsync(string tablePath, List<FieldDefinition> fields)
	{
		if (!string.IsNullOrEmpty(tablePath) && fields?.Any() == true)
		{
			try
			{
				var fieldAddArgs = fields.ToGeoprocessingValueArray(tablePath);
				var tokenSource = new CancellationTokenSource();
				var result = await Geoprocessing.ExecuteToolAsync("management.AddFields", fieldAddArgs, null, tokenSource.Token,
					new GPToolExecuteEventHandler((eventName, o) => { }));
				return !result.IsFailed && !result.IsCanceled;
			}
			catch (Exception)
			{
				return false;
			}
		}
		return false;
	}

	/// <summary>
	/// Layer overload; the table's path is resolved through GetDataSource inside the awaited
	/// ToGeoprocessingValueArray before the single AddFields call.
	/// </summary>
	public static async Task<bool> AddFieldsAsync(FeatureLayer fLayer, List<FieldDefinition> fields)
	{
		if (fLayer is not null && fields?.Any() == true)
		{
			try
			{
				var fieldAddArgs = await fields.ToGeoprocessingValueArray(fLayer.GetTable());
				var tokenSource = new CancellationTokenSource();
				var result = await Geoprocessing.ExecuteToolAsync("management.AddFields", fieldAddArgs, null, tokenSource.Token,
					new GPToolExecuteEventHandler((eventName, o) => { }));
				return !result.IsFailed && !result.IsCanceled;
			}
			catch (Exception)
			{
				return false;
			}
		}
		return false;
	}

	/// <summary>
	/// Pairs each source field index with the index of the same-named target field, skipping target
	/// fields that are not editable. For example, source [OBJECTID, Name] against target [OBJECTID,
	/// Name, Extra] gives {1→1} when the target object ID field is not editable. Null or empty
	/// input, or a null target, gives an empty map. The capacity is preset to the source count.
	/// </summary>
	public static Dictionary<int, int> BuildFieldMap(this IReadOnlyList<Field> fieldsSource, FeatureClassDefinition fClassDefTarget)
	{
		Dictionary<int, int> fieldMap = new(fieldsSource?.Count ?? 0);

		if (fieldsSource?.Any() == true && fClassDefTarget is not null)
		{
			var fieldsTarget = fClassDefTarget.GetFields();
			int indTarget;
			for (int indSource = 0; indSource < fieldsSource.Count; indSource++)
			{
				if (((indTarget = fClassDefTarget.FindField(fieldsSource[indSource].Name)) != -1) && fieldsTarget[indTarget].IsEditable)
				{
					fieldMap.Add(indSource, indTarget);
				}
			}
		}
		return fieldMap;
	}

	/// <summary>
	/// Maps the CIM split policy onto the Data split policy; any value not listed falls back to
	/// DefaultValue.
	/// </summary>
	internal static SplitPolicy ToSplitPolicy(this esriSplitPolicyType policy)
	{
		return policy switch
		{
			esriSplitPolicyType.esriSPTDuplicate => SplitPolicy.Duplicate,
			esriSplitPolicyType.esriSPTGeometryRatio => SplitPolicy.GeometryRatio,
			esriSplitPolicyType.esriSPTDefaultValue => SplitPolicy.DefaultValue,
			_ => SplitPolicy.DefaultValue,
		};
	}

	/// <summary>
	/// Reverse of ToSplitPolicy; any value not listed maps to the default-value policy.
	/// </summary>
	internal static esriSplitPolicyType ToEsriSplitPolicy(this SplitPolicy policy)
	{
		return policy switch
		{
			SplitPolicy.Duplicate => esriSplitPolicyType.esriSPTDuplicate,
			SplitPolicy.GeometryRatio => esriSplitPolicyType.esriSPTGeometryRatio,
			SplitPolicy.DefaultValue => esriSplitPolicyType.esriSPTDefaultValue,
			_ => esriSplitPolicyType.esriSPTDefaultValue,
		};
	}

	/// <summary>
	/// Maps the CIM merge policy onto the Data merge policy; any value not listed falls back to
	/// DefaultValue.
	/// </summary>
	internal static MergePolicy ToMergePolicy(this esriMergePolicyType policy)
	{
		return policy switch
		{
			esriMergePolicyType.esriMPTSumValues => MergePolicy.SumValues,
			esriMergePolicyType.esriMPTAreaWeighted => MergePolicy.AreaWeighted,
			esriMergePolicyType.esriMPTDefaultValue => MergePolicy.DefaultValue,
			_ => MergePolicy.DefaultValue,
		};
	}

	/// <summary>
	/// Reverse of ToMergePolicy; any value not listed maps to the default-value policy.
	/// </summary>
	internal static esriMergePolicyType ToEsriMergePolicy(this MergePolicy policy)
	{
		return policy switch
		{
			MergePolicy.SumValues => esriMergePolicyType.esriMPTSumValues,
			MergePolicy.AreaWeighted => esriMergePolicyType.esriMPTAreaWeighted,
			MergePolicy.DefaultValue => esriMergePolicyType.esriMPTDefaultValue,
			_ => esriMergePolicyType.esriMPTDefaultValue,
		};
	}

	/// <summary>
	/// Compares domain names ignoring case. The short-circuit means a null geodatabase or an empty
	/// name returns false without queuing any work.
	/// </summary>
	public static async Task<bool> DomainExists(this Geodatabase gdb, string domainName)
	{
		return gdb is not null && !string.IsNullOrEmpty(domainName) && await QueuedTask.Run(() =>
		{
			var domains = gdb.GetDomains();
			foreach (var domain in domains)
			{
				if (string.Equals(domainName, domain.GetName(), StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}
			return false;
		});
	}

	/// <summary>
	/// Creates a CODED domain, then adds each pair with its own tool call, using the key as the
	/// code and the value as its description. The first failed value returns false and leaves the
	/// domain with the values added so far. A null dictionary returns false even after the domain
	/// was created, while an empty one returns true.
	/// </summary>
	public static async Task<bool> CreateDomainCodedValues(string workspace, string domainName, Dictionary<string, string> codedValues, string domainDescription = null,
		FieldType fieldType = FieldType.String, esriSplitPolicyType splitPolicy = esriSplitPolicyType.esriSPTDefaultValue, esriMergePolicyType mergePolicy = esriMergePolicyType.esriMPTDefaultValue)
	{
		bool success = !string.IsNullOrEmpty(workspace) && !string.IsNullOrEmpty(domainName);
		if (success)
		{
			success = await CreateDomain(workspace, domainName, domainDescription, fieldType, "CODED", splitPolicy, mergePolicy);
		}
		if (success && codedValues is not null)
		{
			foreach (var kvp in codedValues)
			{
				if (!await AddCodedValueToDomain(workspace, domainName, kvp.Key, kvp.Value))
				{
					return false;
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Creates a RANGE domain and then sets its limits; all four strings must be non-empty. If
	/// setting the range fails, the domain remains without limits and the result is false.
	/// </summary>
	public static async Task<bool> CreateDomainRange(string workspace, string domainName, string minValue, string maxValue, string domainDescription = null,
		FieldType fieldType = FieldType.String, esriSplitPolicyType splitPolicy = esriSplitPolicyType.esriSPTDefaultValue, esriMergePolicyType mergePolicy = esriMergePolicyType.esriMPTDefaultValue)
	{
		bool success = !string.IsNullOrEmpty(workspace) && !string.IsNullOrEmpty(domainName) && !string.IsNullOrEmpty(minValue) && !string.IsNullOrEmpty(maxValue);
		if (success)
		{
			success = await CreateDomain(workspace, domainName, domainDescription, fieldType, "RANGE", splitPolicy, mergePolicy);
		}
		return success && await SetValueForRangeDomain(workspace, domainName, minValue, maxValue);
	}

	/// <summary>
	/// An empty code returns false; a null description is sent as an empty string.
	/// </summary>
	public static async Task<bool> AddCodedValueToDomain(string workspace, string domainName, string code, string codeDescription)
	{
		if (!string.IsNullOrEmpty(workspace) && !string.IsNullOrEmpty(domainName) && !string.IsNullOrEmpty(code))
		{
			try
			{
				var cgdbArgs = Geoprocessing.MakeValueArray(workspace, domainName, code, codeDescription ?? string.Empty);
				var tokenSource = new CancellationTokenSource();
				var result = await Geoprocessing.ExecuteToolAsync("management.AddCodedValueToDomain", cgdbArgs, null, tokenSource.Token,
					new GPToolExecuteEventHandler((eventName, o) => { }));
				return !result.IsFailed && !result.IsCanceled;
			}
			catch (Exception) { /* Yummy */ }
		}
		return false;
	}

	public static async Task<bool> SetValueForRangeDomain(string workspace, string domainName, string minValue, string maxValue)
	{
		if (!string.IsNullOrEmpty(workspace) && !string.IsNullOrEmpty(domainName) && !string.IsNullOrEmpty(minValue) && !string.IsNullOrEmpty(maxValue))
		{
			try
			{
				var cgdbArgs = Geoprocessing.MakeValueArray(workspace, domainName, minValue, maxValue);
				var tokenSource = new CancellationTokenSource();
				var result = await Geoprocessing.ExecuteToolAsync("management.SetValueForRangeDomain", cgdbArgs, null, tokenSource.Token,
					new GPToolExecuteEventHandler((eventName, o) => { }));
				return !result.IsFailed && !result.IsCanceled;
			}
			catch (Exception) { /* Yummy */ }
		}
		return false;
	}

	/// <summary>
	/// The subtype code is passed as a fourth argument only when it is given.
	/// </summary>
	public static async Task<bool> AssignDomainToField(string table, string fieldName, string domainName, string subtypeCode = null)
	{
		if (!string.IsNullOrEmpty(table) && !string.IsNullOrEmpty(fieldName) && !string.IsNullOrEmpty(domainName))
		{
			try
			{
				var cgdbArgs = string.IsNullOrEmpty(subtypeCode) ?
					Geoprocessing.MakeValueArray(table, fieldName, domainName) :
					Geoprocessing.MakeValueArray(table, fieldName, domainName, subtypeCode);
				var tokenSource = new CancellationTokenSource();
				var result = await Geoprocessing.ExecuteToolAsync("management.AssignDomainToField", cgdbArgs, null, tokenSource.Token,
					new GPToolExecuteEventHandler((eventName, o) => { }));
				return !result.IsFailed && !result.IsCanceled;
			}
			catch (Exception) { /* Yummy */ }
		}
		return false;
	}

	/// <summary>
	/// domainType must be exactly "CODED" or "RANGE", in upper case. Field types map through
	/// ToGeoprocessingFieldType, so OID, Geometry and GlobalID are sent as an empty string. Split
	/// and merge policies other than the two listed in each switch, the default-value policy
	/// included, are sent as DEFAULT.
	/// </summary>
	private static async Task<bool> CreateDomain(string workspace, string domainName, string domainDescription = null, FieldType fieldType = FieldType.String, string domainType = "CODED", esriSplitPolicyType splitPolicy = esriSplitPolicyType.esriSPTDefaultValue, esriMergePolicyType mergePolicy = esriMergePolicyType.esriMPTDefaultValue)
	{
		if (!string.IsNullOrEmpty(workspace) && !string.IsNullOrEmpty(domainName) && (domainType == "CODED" || domainType == "RANGE"))
		{
			try
			{
				var fType = fieldType.ToGeoprocessingFieldType();
				var speType = splitPolicy switch
				{
					esriSplitPolicyType.esriSPTDuplicate => "DUPLICATE",
					esriSplitPolicyType.esriSPTGeometryRatio => "GEOMETRY_RATIO",
					_ => "DEFAULT",
				};
				var meType = mergePolicy switch
				{
					esriMergePolicyType.esriMPTSumValues => "SUM_VALUES",
					esriMergePolicyType.esriMPTAreaWeighted => "AREA_WEIGHTED",
					_ => "DEFAULT",
				};
				var cgdbArgs = Geoprocessing.MakeValueArray(workspace, domainName, domainDescription ?? string.Empty, fType, domainType, speType, meType);
				var tokenSource = new CancellationTokenSource();
				var result = await Geoprocessing.ExecuteToolAsync("management.CreateDomain", cgdbArgs, null, tokenSource.Token,
					new GPToolExecuteEventHandler((eventName, o) => { }));
				return !result.IsFailed && !result.IsCanceled;
			}
			catch (Exception) { /* Yummy */ }
		}
		return false;
	}
	#endregion

	#region Geoprocessing

	/// <summary>
	/// Keyword for the AddField required argument.
	/// </summary>
	public static string ToGeoprocessingIsRequired(this bool isRequired)
	{
		return isRequired ? "REQUIRED" : "NON_REQUIRED";
	}

	/// <summary>
	/// Keyword for the AddField nullable argument.
	/// </summary>
	public static string ToGeoprocessingIsNullable(this bool isNullable)
	{
		return isNullable ? "NULLABLE" : "NON_NULLABLE";
	}

	/// <summary>
	/// Differs from ToGeoprocessingFieldType on two points: GlobalID maps to GUID here rather than
	/// to an empty string, and unmapped types such as OID and Geometry give null rather than an
	/// empty string.
	/// </summary>
	public static string ToGeoprocessingString(this FieldType fType)
	{
		return fType switch
		{
			FieldType.Integer => "LONG",
			FieldType.Single => "FLOAT",
			FieldType.Double => "DOUBLE",
			FieldType.SmallInteger => "SHORT",
			FieldType.Date => "DATE",
			FieldType.Blob => "BLOB",
			FieldType.Raster => "RASTER",
			FieldType.GUID or FieldType.GlobalID => "GUID",
			FieldType.String or FieldType.XML=> "TEXT",
			_ => null,
		};
	}

	/// <summary>
	/// Only the four listed values give a keyword; any other gives null, which makes
	/// CloneFeatureClass stop before creating anything.
	/// </summary>
	public static string ToGeoprocessingString(this mitaDorType geometryType)
	{
		return geometryType switch
		{
			mitaDorType.mitaDorPoint => "POINT",
			mitaDorType.mitaDorMultipoint => "MULTIPOINT",
			mitaDorType.mitaDorPolygon => "POLYGON",
			mitaDorType.mitaDorPolyline => "POLYLINE",
			_ => null,
		};
	}

	/// <summary>
	/// Types that a user-added field or domain cannot have, namely OID, Geometry and GlobalID, and
	/// any unlisted value, give an empty string; XML is sent as TEXT.
	/// </summary>
	public static string ToGeoprocessingFieldType(this FieldType type)
	{
		return type switch
		{
			FieldType.SmallInteger => "SHORT",
			FieldType.Integer => "LONG",
			FieldType.Single => "FLOAT",
			FieldType.Double => "DOUBLE",
			FieldType.String => "TEXT",
			FieldType.Date => "DATE",
			FieldType.OID => string.Empty,
			FieldType.Geometry => string.Empty,
			FieldType.Blob => "BLOB",
			FieldType.Raster => "RASTER",
			FieldType.GUID => "GUID",
			FieldType.GlobalID => string.Empty,
			FieldType.XML => "TEXT",
			_ => string.Empty,
		};
	}

	/// <summary>
	/// null gives SAME_AS_TEMPLATE, true gives ENABLED and false gives DISABLED.
	/// </summary>
	public static string ToGeoprocessingHasM(this bool? value)
	{
		return value.HasValue ? value.Value ? "ENABLED" : "DISABLED" : "SAME_AS_TEMPLATE";
	}

	public static string ToGeoprocessingHasZ(this bool? value)
	{
		return value.HasValue ? value.Value ? "ENABLED" : "DISABLED" : "SAME_AS_TEMPLATE";
	}

	/// <summary>
	/// Builds the two AddFields arguments: the table path and one semicolon-joined specification.
	/// Each field becomes six space-separated tokens, namely name, type, alias, length, default and
	/// domain, with "#" for anything missing. For example, Owner, String, alias "Owner Name",
	/// length 50, no default and no domain gives "Owner TEXT 'Owner Name' 50 # #". The alias is
	/// quoted because it may contain spaces. A null or empty list or an empty path gives null.
	/// </summary>
	public static IReadOnlyList<string> ToGeoprocessingValueArray(this List<FieldDefinition> fields, string tablePath)
	{
		if (fields?.Any() == true && !string.IsNullOrEmpty(tablePath))
		{
			return Geoprocessing.MakeValueArray(
				tablePath,                                                                 // Table
				string.Join(";", (from f in fields
				 select string.Format("{0} {1} {2} {3} {4} {5}",
					f.Name, f.FieldType.ToGeoprocessingFieldType(),
					string.IsNullOrEmpty(f.AliasName) ? _gpNull : $"'{f.AliasName}'",  // Field Alias
					f.Length <= 0 ? _gpNull : f.Length.ToString(),              // Field Length
					f.DefaultValue ?? _gpNull,                                  // Field Default Value
					string.IsNullOrEmpty(f.DomainName) ? _gpNull : f.DomainName // Domain Name
				)).ToArray()                                                               // fields
			));
		}
		return null;
	}

	/// <summary>
	/// Same specification as the path overload, with the table's path resolved through
	/// GetDataSource first and the value array built on the worker thread.
	/// </summary>
	public static async Task<IReadOnlyList<string>> ToGeoprocessingValueArray(this List<FieldDefinition> fields, Table table)
	{
		if (fields?.Any() == true && table is not null)
		{
			var dataSource = await table.GetDataSource();
			return await QueuedTask.Run(() => Geoprocessing.MakeValueArray(
				dataSource,                                                                // Table
				string.Join(";", (from f in fields
				 select string.Format("{0} {1} {2} {3} {4} {5}",
					f.Name, f.FieldType.ToGeoprocessingFieldType(),
					string.IsNullOrEmpty(f.AliasName) ? _gpNull : $"'{f.AliasName}'",  // Field Alias
					f.Length <= 0 ? _gpNull : f.Length.ToString(),              // Field Length
					f.DefaultValue ?? _gpNull,                                  // Field Default Value
					string.IsNullOrEmpty(f.DomainName) ? _gpNull : f.DomainName // Domain Name
					)).ToArray()                                                            // fields
				)));
		}
		return null;
	}

	/// <summary>
	/// Keywords for the CreateFeatureclass geometry argument; any other type gives an empty string,
	/// which makes CreateFeatureClass return null without running the tool.
	/// </summary>
	public static string ToGeoprocessingGeometryType(this GeometryType geometryType)
	{
		return geometryType switch
		{
			GeometryType.Point => "POINT",
			GeometryType.Multipatch => "MULTIPATCH",
			GeometryType.Multipoint => "MULTIPOINT",
			GeometryType.Polygon => "POLYGON",
			GeometryType.Polyline => "POLYLINE",
			_ => string.Empty,
		};
	}

	#endregion Geoprocessing

	#endregion Public Methods

	#region Python
	/// <summary>
	/// Matches a quoted run that holds no quote characters and is not directly preceded by 'r';
	/// group 1 keeps the character before the quote, or the start. PythonRawStrings uses it to
	/// rewrite each literal as r'…'.
	/// </summary>
	private static readonly Regex _rxPythonRawString = new("(^|[^r])['\"]([^'\"]*)['\"]", RegexOptions.Compiled);
	/// <summary>
	/// A letter followed by at least one word character; a one-character name never matches, though
	/// the later steps leave a single letter unchanged.
	/// </summary>
	private static readonly Regex _rxIdentifier = new(@"^[A-Z]\w+$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
	/// <summary>
	/// Each non-word character, such as a space, dot or hyphen, is replaced by an underscore in
	/// ValidateIdentifier.
	/// </summary>
	private static readonly Regex _rxIdentifierReplace = new(@"\W", RegexOptions.IgnoreCase | RegexOptions.Compiled);
	/// <summary>
	/// Checks that a name starts with a letter; ValidateIdentifier prefixes an underscore when it
	/// does not.
	/// </summary>
	private static readonly Regex _rxIdentifierStart = new(@"^[A-Z]", RegexOptions.IgnoreCase | RegexOptions.Compiled);
	/// <summary>
	/// Geoprocessing placeholder for an optional value left at its default, used in field
	/// specifications.
	/// </summary>
	private const string _gpNull = "#";

	/// <summary>
	/// Runs python -c "import arcpy; print(arcpy.&lt;cmd&gt;)" and captures what it prints. Success
	/// requires empty standard error and non-empty standard output, so any stderr text, warnings
	/// included, counts as failure. On success, trailing whitespace such as the newline from print
	/// is removed. Any exception, such as a missing interpreter, gives false with a null result.
	/// </summary>
	private static bool TryRunArcpyCommand(string cmd, out string result)
	{
		if (!string.IsNullOrEmpty(cmd))
		{
			try
			{
				// The interpreter is expected under `Python\envs\elravo-py3` next to the host
				// executable. The entry assembly's directory is used as that base.
				var exDir = Path.GetDirectoryName(new Uri(Assembly.GetEntryAssembly().CodeBase).AbsolutePath);
				if (!string.IsNullOrEmpty(exDir))
				{
					// CodeBase is a URI, so its path is percent-escaped, with spaces as %20, and
					// has to be unescaped before being used as a folder.
					exDir = Uri.UnescapeDataString(exDir);
					exDir = Path.Combine(exDir, @"Python\envs\elravo-py3");

					var dir = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).AbsolutePath);
					if (!string.IsNullOrEmpty(dir))
					{
						dir = Uri.UnescapeDataString(dir);

						var processStartInfo = new ProcessStartInfo(Path.Combine(exDir, "python.exe"));
						// Callers pass only the function call, such as "ValidateTableName(…)"; the
						// prefix is added here unless it is already there.
						if (!cmd.StartsWith("arcpy."))
						{
							cmd = $"arcpy.{cmd}";
						}
						// Example argument: -c "import arcpy;
						// print(arcpy.ValidateTableName(r'Parcels', r'C:\data\a.gdb'))". Raw
						// literals keep Windows backslashes from being read as escapes, and
						// turning double-quoted literals into single-quoted ones keeps them from
						// closing the outer -c quotes.
						processStartInfo.Arguments = "-c \"import arcpy; print(" + PythonRawStrings(cmd) + ")\"";
						processStartInfo.RedirectStandardOutput = true;
						processStartInfo.RedirectStandardError = true;
						processStartInfo.UseShellExecute = false;
						processStartInfo.CreateNoWindow = true;

						using var process = new Process
						{
							StartInfo = processStartInfo
						};
						process.Start();

						result = process.StandardOutput.ReadToEnd();
						string error = process.StandardError.ReadToEnd();

						// Standard output is read to the end before standard error; both must meet
						// the success test.
						if (string.IsNullOrEmpty(error) && !string.IsNullOrEmpty(result))
						{
							result = result.TrimEnd();
							return true;
						}
					}
				}
			}
			catch (Exception) { /* yummy */ }
		}

		result = null;
		return false;
	}

	/// <summary>
	/// Example: ValidateFieldName('my field', 'C:\data\a.gdb') becomes ValidateFieldName(r'my
	/// field', r'C:\data\a.gdb'). Double-quoted literals come out single-quoted, and a quote
	/// directly after an 'r' is left as it is.
	/// </summary>
	private static string PythonRawStrings(string cmd)
	{
		return string.IsNullOrEmpty(cmd) ? cmd : _rxPythonRawString.Replace(cmd, @"$1r'$2'");
	}

	/// <summary>
	/// Removes every single and double quote so the value cannot end the literal it is placed in.
	/// Trailing backslashes are trimmed because a Python raw string cannot end in an odd number of
	/// backslashes; for example, "C:\data\" becomes "C:\data".
	/// </summary>
	private static string SanitizePythonArgument(string value)
	{
		return string.IsNullOrEmpty(value) ? value : value.Replace("'", string.Empty).Replace("\"", string.Empty).TrimEnd('\\');
	}

	#endregion

}
