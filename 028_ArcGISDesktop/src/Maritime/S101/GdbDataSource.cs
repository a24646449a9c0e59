/*
 * Supplies the S-100/S-101 attribute editor with data from a geodatabase. A lazily created single
 * instance caches one parsed feature catalog per geodatabase path and one S-57 configuration per
 * product type, and the static async entry points do their work inside QueuedTask.Run and delegate
 * to that instance. A catalog is built from the geodatabase's S100CodeMapping table, which links
 * S-101 codes to table and column names, and from catalog text returned by the maritime service.
 * Reading a feature walks simple columns and related-table rows into an attribute tree, and saving
 * walks the same tree inside one edit operation, writing columns and creating or deleting related
 * rows and relationships. Other entry points build flat lists of the non-S-100 or S-57 fields that
 * an inspector shows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Maritime.ServiceContracts;
using ArcGIS.Desktop.Maritime.Resources;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using IDesktopServiceRegisterSync = ArcGIS.Desktop.Internal.Framework.Utilities.IDesktopServiceRegisterSync;

namespace ArcGIS.Desktop.Maritime.S101
{
	/// <summary>
	/// Instances are created only through the private constructor, by the lazy singleton. Every
	/// cache below lives as long as that instance and is released by Dispose.
	/// </summary>
	class GdbDataSource : IMaritimeSync, IDisposable
	{
		/// <summary>
		/// Converts between model values and the sentinel -32767 that the geodatabase stores for an
		/// unknown value, using the CLR type that each value type uses in its column.
		/// </summary>
		private class GDBValueTypeMappings
		{
			private static short _unknown = -32767;

			private static bool DoubleEquals(double a, double b)
			{
				// The tolerance is absolute. Because the sentinel is exactly -32767.0, this is in
				// effect an exact match.
				return Math.Abs(a - b) <= 1e-20;
			}

			/// <summary>
			/// Returns the sentinel boxed as the type the column holds: short for enumeration and
			/// boolean, int for integer, double for real, DateTime.MinValue for time, and the text
			/// "-32767" for text, truncated date, URL and any other type.
			/// </summary>
			public static object GetUnknownValue(AttrValueTypes valueType)
			{
				switch (valueType)
				{
					case AttrValueTypes.Enumeration:
					case AttrValueTypes.Boolean:
						return _unknown;
					case AttrValueTypes.Integer:
						return (int)_unknown;
					case AttrValueTypes.Real:
						return (double)_unknown;
					case AttrValueTypes.Time:
						return DateTime.MinValue;
					case AttrValueTypes.Text:
					case AttrValueTypes.S100_TruncatedDate:
					case AttrValueTypes.URL:
						return _unknown.ToString();
				}

				return _unknown.ToString();
			}

			/// <summary>
			/// Non-real types use Equals on the boxed values, so the value must have the same
			/// runtime type that GetUnknownValue returns. A boxed int -32767 does not match the
			/// boxed short sentinel of an enumeration. A real value must be a boxed double, or the
			/// cast throws.
			/// </summary>
			public static bool IsUnknownValue(object value, AttrValueTypes valueType)
			{
				switch (valueType)
				{
					case AttrValueTypes.Real:
                        return DoubleEquals((double)value, (double)GetUnknownValue(valueType));
				}

				return value.Equals(GetUnknownValue(valueType));
			}

			/// <summary>
			/// Turns one element of a comma-separated multi-value column back into the CLR type of
			/// its value type. Parse throws on malformed text. Real values are parsed with the
			/// invariant culture, and other types follow the current culture.
			/// </summary>
			public static object ParseValue(string value, AttrValueTypes valueType)
			{
				switch (valueType)
				{
					case AttrValueTypes.Enumeration:
					case AttrValueTypes.Boolean:
						return Int16.Parse(value);
					case AttrValueTypes.Integer:
						return Int32.Parse(value);
					case AttrValueTypes.Real:
						return Double.Parse(value, CultureInfo.InvariantCulture);
					case AttrValueTypes.Time:
						// Time elements are stored as a tick count, the same form
						// SaveFeatureModelAttributes writes, so "0" yields DateTime.MinValue,
						// which is the time sentinel.
						return new DateTime(Int64.Parse(value));
					case AttrValueTypes.Text:
					case AttrValueTypes.S100_TruncatedDate:
					case AttrValueTypes.URL:
						return value;
				}

				return value;
			}
		}


		/// <summary>
		/// Holds one geodatabase's catalog. It combines the definitions inherited from
		/// FeatureCatalog, which ParseFeatureCatalog fills, with the code-to-name maps read from
		/// S100CodeMapping. It owns the geodatabase handle and every dataset it opens, and releases
		/// them in Dispose.
		/// </summary>
		private class GDBFeatureCatalog : FeatureCatalog, IDisposable
        {
			private Geodatabase _gdb;
			/// <summary>
			/// Opened datasets, keyed by the name passed to GetCachedDataset, are reused across
			/// reads and saves of the same geodatabase.
			/// </summary>
			private Dictionary<string, Dataset> _datasetCache { get; } = new Dictionary<string, Dataset>();

			public Dictionary<string, string> S101AttributeCodeToGDBName { get; set; } = new Dictionary<string, string>();
			public Dictionary<string, string> GDBToS101FeatureCode { get; set; } = new Dictionary<string, string>();
			/// <summary>
			/// One S-101 feature code may be stored in several feature classes, so the value is a
			/// list. The reverse map GDBToS101FeatureCode still needs each class name to be unique.
			/// </summary>
			public Dictionary<string, List<string>> S101FeatureCodeToGDB { get; set; } = new Dictionary<string, List<string>>();
			public Dictionary<string, string> GDBToS101InformationCode { get; set; } = new Dictionary<string, string>();
			public Dictionary<string, string> S101InformationCodeToGDB { get; set; } = new Dictionary<string, string>();

			/// <summary>
			/// The geodatabase comes from the table's datastore. The table's own database and owner
			/// parts qualify the mapping table name, so the mapping is read from the same schema as
			/// the table.
			/// </summary>
			public GDBFeatureCatalog(Table table, IMaritimeService maritimeService)
			{
				_gdb = (Geodatabase)(table).GetDatastore();
				try
				{
					var (databaseName, ownerName, _) = _gdb.GetSQLSyntax().ParseTableName((table.GetName()));
					Initialize(_gdb, databaseName, ownerName, maritimeService);
				}
				catch
				{
					// Initialize can throw on a duplicate code, on malformed catalog text or on an
					// Error message. The handle is released here because no caller will ever own
					// this half-built object.
					_gdb.Dispose();
					throw;
				}
			}

			public string GetUnqualifiedName(string name)
			{
				var (_, _, unqualifiedName) = _gdb.GetSQLSyntax().ParseTableName(name);
				return unqualifiedName;
			}

			/// <summary>
			/// Opens each name once. forceLoad opens it again and replaces the cached entry. The
			/// cast to T throws if the same name was first cached as a different dataset type.
			/// </summary>
			public T GetCachedDataset<T>(string dsName, bool forceLoad = false)
				where T : Dataset
			{
				if (!_datasetCache.ContainsKey(dsName) || forceLoad)
				{
					_datasetCache[dsName] = _gdb.OpenDataset<T>(dsName);
				}
				return (T)_datasetCache[dsName];
			}

			private void Initialize(Geodatabase gdb, string databaseName, string ownerName, IMaritimeService maritimeService)
			{
				var sqlSyntax = gdb.GetSQLSyntax();

				string s100mapName = "S100CodeMapping";

				// If qualifying the name or reading the mapping table's definition fails,
				// Initialize returns with every map and definition collection empty, and the
				// maritime service is never asked for a catalog.
				try
				{
					s100mapName = sqlSyntax.QualifyTableName(databaseName, ownerName, "S100CodeMapping");
					gdb.GetDefinition<TableDefinition>(s100mapName).Dispose();
				}
				catch
				{
					// Database code mapping table does not exist.
					return;
				}

				using (var mapping = gdb.OpenDataset<Table>(s100mapName))
				using (var cursor = mapping.Search())
				{
					while (cursor.MoveNext())
					{
						using (var row = cursor.Current)
						{
							var code = Convert.ToString(row["S100Code"]);
							var name = Convert.ToString(row["GDBName"]);
							var stype = Convert.ToString(row["S100Type"]);

							// Rows whose S100Type is none of the four handled values are skipped.
							// Add throws on a repeated attribute code, a repeated feature class
							// name, or a repeated information code or name, and that aborts the
							// whole catalog.
							if (stype == "ComplexAttribute" || stype == "SimpleAttribute")
							{
								S101AttributeCodeToGDBName.Add(code, name);
							}
							else if (stype == "FeatureType")
							{
								GDBToS101FeatureCode.Add(name, code);
								if (!S101FeatureCodeToGDB.ContainsKey(code))
								{
									S101FeatureCodeToGDB.Add(code, new List<string>());
								}
								S101FeatureCodeToGDB[code].Add(name);
							}
							else if (stype == "InformationType")
							{
								GDBToS101InformationCode.Add(name, code);
								S101InformationCodeToGDB.Add(code, name);
							}
						}
					}
				}

				// The mapping must be read first, because ParseFeatureCatalog attaches class names
				// to feature and information definitions from these maps. A geodatabase with no
				// path is passed as an empty string.
				maritimeService.GetFeatureCatalog(gdb.GetPath()?.LocalPath ?? "",
					out var featureTypes,
					out var complexAttributes,
					out var simpleAttributes,
					out var featureAssociations,
					out var informationTypes,
					out var informationAssociations,
					out var roles,
					out var messages);

				ParseFeatureCatalog(featureTypes, complexAttributes, simpleAttributes, featureAssociations,
					informationTypes, informationAssociations, roles, messages);
			}

			/// <summary>
			/// Each definition arrives as "Key:Value" lines separated by '\n'. Only the first ':'
			/// separates key and value, so values may contain ':'. A line with no ':'
			/// throws on tokens[1] only when its key matches a case. Unknown keys are ignored. The
			/// order matters: simple attributes are parsed before complex ones and features, and
			/// bindings are resolved last.
			/// </summary>
			private void ParseFeatureCatalog(string[] featureTypes, string[] complexAttributes, string[] simpleAttributes,
					string[] featureAssociations, string[] informationTypes,
					string[] informationAssociations, string[] roles, string[] messages)
			{
				if (simpleAttributes != null)
				{
					foreach (string sa in simpleAttributes)
					{
						SimpleAttributeDefinition attributeDefn = new SimpleAttributeDefinition();
						foreach (string att in sa.Split('\n'))
						{
							string[] tokens = att.Split(':', 2);
							switch ((tokens[0]))
							{
								case "Code":
									attributeDefn.Code = tokens[1];
									break;
								case "Name":
									attributeDefn.Name = tokens[1];
									break;
								case "Alias":
									attributeDefn.Alias = tokens[1];
									break;
								case "Definition":
									attributeDefn.Definition = tokens[1];
									break;
								case "ValueType":
									// Enum.Parse here is case-sensitive and throws on a name that
									// is not an AttrValueTypes member.
									attributeDefn.ValueType = (AttrValueTypes)System.Enum.Parse(typeof(AttrValueTypes), tokens[1]);
									if (attributeDefn.ValueType == AttrValueTypes.Boolean)
									{
										// Boolean values are stored as 0 and 1.
										attributeDefn.PermittedValues.Add(new SimpleAttributeEnumeration()
										{
											Code = 0,
											Label = "False",
											Definition = ""
										});

										attributeDefn.PermittedValues.Add(new SimpleAttributeEnumeration()
										{
											Code = 1,
											Label = "True",
											Definition = ""
										});
									}
									break;
								case "Enum":
									// An Enum line holds code#label#definition, so "5#A#B" gives
									// Code 5, Label "A" and Definition "B". A code outside the
									// short range, or fewer than three parts, throws.
									string[] values = tokens[1].Split('#');
									var enumValue = new SimpleAttributeEnumeration()
									{
										Code = short.Parse(values[0]),
										Label = values[1],
										Definition = values[2]
									};
									attributeDefn.PermittedValues.Add(enumValue);
									break;
							}
						}
						// Definitions are keyed by Code, so a repeated code makes Add throw and
						// the catalog is not built.
						SimpleAttributeDefinitions.Add(attributeDefn.Code, attributeDefn);
					}
				}

				if (complexAttributes != null)
				{
					foreach (string ca in complexAttributes)
					{
						ComplexAttributeDefinition attributeDefn = new ComplexAttributeDefinition();
						foreach (string ct in ca.Split('\n'))
						{
							string[] tokens = ct.Split(':', 2);

							switch ((tokens[0]))
							{
								case "Code":
									attributeDefn.Code = tokens[1];
									break;
								case "Name":
									attributeDefn.Name = tokens[1];
									break;
								case "Alias":
									attributeDefn.Alias = tokens[1];
									break;
								case "Definition":
									attributeDefn.Definition = tokens[1];
									break;
								case "Attribute":
									// An Attribute line is code,sequential,lower,upper,permitted,
									// with permitted values separated by '|'. "x,1,0,3,2|4" gives
									// Sequential true, multiplicity 0..3 and permitted values [2,
									// 4]. "x,0,1,1," gives an empty list. All five parts must be
									// present.
									string[] definition = tokens[1].Split(',');
									var binding = new AttributeBindingDefinition()
									{
										RefAttributeCode = definition[0],
										Sequential = (definition[1] == "1"),
										MultiplicityLower = int.Parse(definition[2]),
										MultiplicityUpper = int.Parse(definition[3]),
										PermittedValues = (definition[4].Length > 0)
											? definition[4].Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList()
											: new List<int>()
									};
									attributeDefn.AttributeBindings.Add(binding);
									break;
							}
						}
						ComplexAttributeDefinitions.Add(attributeDefn.Code, attributeDefn);
					}
				}

				if (featureTypes != null)
				{
					foreach (string ft in featureTypes)
					{
						FeatureDefinition featureDefn = new FeatureDefinition();
						foreach (string feature in ft.Split('\n'))
						{
							string[] tokens = feature.Split(':', 2);

							switch ((tokens[0]))
							{
								case "Code":
									featureDefn.Code = tokens[1];

									// A feature code with no FeatureType mapping row keeps
									// whatever FeatureClassNames the definition starts with.
									if (S101FeatureCodeToGDB.TryGetValue(featureDefn.Code, out var fcNames))
									{
										featureDefn.FeatureClassNames = fcNames;
									}
									break;
								case "Name":
									featureDefn.Name = tokens[1];
									break;
								case "Alias":
									featureDefn.Alias = tokens[1];
									break;
								case "Definition":
									featureDefn.Definition = tokens[1];
									break;
								case "Attribute":
									string[] attribute = tokens[1].Split(',');
									var attrBinding = new AttributeBindingDefinition()
									{
										RefAttributeCode = attribute[0],
										Sequential = (attribute[1] == "1"),
										MultiplicityLower = int.Parse(attribute[2]),
										MultiplicityUpper = int.Parse(attribute[3]),
										PermittedValues = (attribute[4].Length > 0)
											? attribute[4].Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList()
											: new List<int>()
									};
									featureDefn.AttributeBindings.Add(attrBinding);
									break;
								case "FeatureBinding":
									// A FeatureBinding line is
									// refCode,associationCode,roleCode,roleType,lower,upper, and
									// both bounds must parse as int.
									string[] feature1 = tokens[1].Split(',');
									var featureBinding = new FeatureBindingDefinition()
									{
										RefFeatureCode = feature1[0],
										FeatureAssociationCode = feature1[1],
										RoleCode = feature1[2],
										RoleType = feature1[3],
										MultiplicityLower = int.Parse(feature1[4]),
										MultiplicityUpper = int.Parse(feature1[5])
									};
									// Feature bindings are keyed by the referenced feature code,
									// so when several lines name the same feature only the first
									// is kept.
									if (!featureDefn.FeatureBindings.ContainsKey(featureBinding.RefFeatureCode))
									{
										featureDefn.FeatureBindings.Add(featureBinding.RefFeatureCode, featureBinding);
									}
									break;
								case "InformationBinding":
									string[] information = tokens[1].Split(',');
									var informationBinding = new InformationBindingDefinition()
									{
										RefInformationCode = information[0],
										InformationAssociationCode = information[1],
										RoleCode = information[2],
										RoleType = information[3],
										MultiplicityLower = int.Parse(information[4]),
										MultiplicityUpper = int.Parse(information[5])
									};
									// In the same way, only the first information binding for each
									// referenced information code is kept on a feature.
									if (!featureDefn.InformationBindings.ContainsKey(informationBinding.RefInformationCode))
									{
										featureDefn.InformationBindings.Add(informationBinding.RefInformationCode, informationBinding);
									}
									break;
							}
						}
						FeatureDefinitions.Add(featureDefn.Code, featureDefn);
					}
				}

				if (featureAssociations != null)
				{
					foreach (string fa in featureAssociations)
					{
						FeatureAssociationDefinition featureAssocDefn = new FeatureAssociationDefinition();
						foreach (string featureAssoc in fa.Split('\n'))
						{
							string[] tokens = featureAssoc.Split(':', 2);

							switch ((tokens[0]))
							{
								case "Code":
									featureAssocDefn.Code = tokens[1];
									break;
								case "Name":
									featureAssocDefn.Name = tokens[1];
									break;
								case "Definition":
									featureAssocDefn.Definition = tokens[1];
									break;
								case "RoleCodes":
									// RoleCodes is split on commas. Codes after the second are
									// ignored, and a line with a single code throws.
									string[] roleCodes = tokens[1].Split(',');
									featureAssocDefn.RoleCode1 = roleCodes[0];
									featureAssocDefn.RoleCode2 = roleCodes[1];
									break;
							}
						}
						FeatureAssociationDefinitions.Add(featureAssocDefn.Code, featureAssocDefn);
					}
				}
				if (informationAssociations != null)
				{
					foreach (string ia in informationAssociations)
					{
						InformationAssociationDefinition informationAssocDefn = new InformationAssociationDefinition();

						foreach (string informationAssoc in ia.Split('\n'))
						{
							string[] tokens = informationAssoc.Split(':', 2);

							switch ((tokens[0]))
							{
								case "Code":
									informationAssocDefn.Code = tokens[1];
									break;
								case "Name":
									informationAssocDefn.Name = tokens[1];
									break;
								case "Definition":
									informationAssocDefn.Definition = tokens[1];
									break;
								case "RoleCodes":
									string[] roleCodes = tokens[1].Split(',');
									informationAssocDefn.RoleCode1 = roleCodes[0];
									informationAssocDefn.RoleCode2 = roleCodes[1];
									break;
							}
						}
						InformationAssociationDefinitions.Add(informationAssocDefn.Code, informationAssocDefn);
					}
				}
				if (informationTypes != null)
				{
					foreach (string it in informationTypes)
					{
						InformationDefinition informationDefn = new InformationDefinition();

						foreach (string information in it.Split('\n'))
						{
							string[] tokens = information.Split(':', 2);

							switch ((tokens[0]))
							{
								case "Code":
									informationDefn.Code = tokens[1];

									if (S101InformationCodeToGDB.TryGetValue(informationDefn.Code, out var fcName))
									{
										informationDefn.FeatureClassName = fcName;
									}
									break;
								case "Name":
									informationDefn.Name = tokens[1];
									break;
								case "Definition":
									informationDefn.Definition = tokens[1];
									break;
								case "Attribute":
									string[] attribute = tokens[1].Split(',');
									var attrBinding = new AttributeBindingDefinition()
									{
										RefAttributeCode = attribute[0],
										Sequential = (attribute[1] == "1"),
										MultiplicityLower = int.Parse(attribute[2]),
										MultiplicityUpper = int.Parse(attribute[3]),
										PermittedValues = (attribute[4].Length > 0)
											? attribute[4].Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList()
											: new List<int>()
									};
									informationDefn.AttributeBindings.Add(attrBinding);
									break;
								case "InformationBinding":
									string[] info = tokens[1].Split(',');
									var informationBinding = new InformationBindingDefinition()
									{
										RefInformationCode = info[0],
										InformationAssociationCode = info[1],
										RoleCode = info[2],
										RoleType = info[3],
										MultiplicityLower = int.Parse(info[4]),
										MultiplicityUpper = int.Parse(info[5])
									};
									// Unlike feature definitions, information definitions keep
									// every information binding in a list, including repeats of
									// the same referenced code.
									informationDefn.InformationBindings.Add(informationBinding);
									break;
							}
						}
						InformationDefinitions.Add(informationDefn.Code, informationDefn);
					}
				}

				if (roles != null)
				{
					foreach (string r in roles)
					{
						Role role = new Role();

						foreach (string rl in r.Split('\n'))
						{
							string[] tokens = rl.Split(':', 2);

							switch ((tokens[0]))
							{
								case "Code":
									role.Code = tokens[1];
									break;
								case "Name":
									role.Name = tokens[1];
									break;
								case "Definition":
									role.Definition = tokens[1];
									break;
							}
						}
						RoleDefinitions.Add(role.Code, role);
					}
				}

				if (messages != null)
				{
					foreach (string m in messages)
					{
						// Messages are split on every ':', so for "Error: a: b" only "a" becomes
						// the exception text after trimming. Warning and Info messages are
						// dropped. The throw happens after all definitions have been added, and
						// the constructor then disposes the geodatabase.
						string[] tokens = m.Split(':');

						switch ((tokens[0]))
						{
							case "Warning":
								break;

							case "Info":
								break;

							case "Error":
								throw new Exception(tokens[1].Trim());
						}
					}
				}

				// Additional db specific
				foreach (var kv in ComplexAttributeDefinitions)
				{
					// Bindings are resolved only now, after every simple and complex definition is
					// registered, so a binding may refer to a definition that appears later in the
					// input.
					foreach (var ab in kv.Value.AttributeBindings)
					{
						ab.RefAttributeDefinition = GetAttributeDefinition(ab.RefAttributeCode);
					}
				}
				foreach (var kv in FeatureDefinitions)
				{
					foreach (var ab in kv.Value.AttributeBindings)
					{
						ab.RefAttributeDefinition = GetAttributeDefinition(ab.RefAttributeCode);
					}
				}
				foreach (var kv in InformationDefinitions)
				{
					foreach (var ab in kv.Value.AttributeBindings)
					{
						ab.RefAttributeDefinition = GetAttributeDefinition(ab.RefAttributeCode);
					}
				}
			}

			/// <summary>
			/// Disposes each cached dataset before the geodatabase that opened them.
			/// </summary>
			public void Dispose()
			{
				foreach (var ds in _datasetCache.Values)
				{
					ds.Dispose();
				}
				_gdb.Dispose();
			}
		}

		/// <summary>
		/// Catalogs are keyed by the geodatabase's local path. A failed build is not stored, so the
		/// next request for that path tries again.
		/// </summary>
		private Dictionary<string, GDBFeatureCatalog> _gdbFeatureCatalogs = new Dictionary<string, GDBFeatureCatalog>();
		/// <summary>
		/// Holds the product type for each geodatabase path, either "ENC" or empty, as GetS57Config
		/// decides.
		/// </summary>
		private Dictionary<string, string> _gdbPathToProductType = new Dictionary<string, string>();
		/// <summary>
		/// S-57 configurations are keyed by product type, so geodatabases with the same product
		/// share one configuration.
		/// </summary>
		private Dictionary<string, S57Config> _productConfigs = new Dictionary<string, S57Config>();

		private GdbDataSource() { }

		/// <summary>
		/// Opens the table from a standalone table or a feature layer. The table handle is disposed
		/// afterwards because the catalog keeps its own geodatabase handle.
		/// </summary>
		internal static async Task<FeatureCatalog> GetFeatureCatalogAsync(MapMember mapMember, Progressor progressor)
		{
			return await QueuedTask.Run(() =>
			{
				using (var table = (mapMember as StandaloneTable)?.GetTable() ??
					(mapMember as FeatureLayer).GetTable())
				{
					return _instance.GetFeatureCatalog(table);
				}
			}, progressor);
		}

		internal static async Task<Feature> GetFeatureModelAsync(MapMember mapMember, long oid, Progressor progressor)
		{
			return await QueuedTask.Run(async () =>
			{
				using (var table = (mapMember as FeatureLayer)?.GetTable() ??
					(mapMember as StandaloneTable).GetTable())
				{
					GDBFeatureCatalog gdbFC = _instance.GetFeatureCatalog(table) as GDBFeatureCatalog;

					if (gdbFC == null)
					{
						return null;
					}

					// Both definition lookups return null for anything but a feature layer, so a
					// standalone table yields null here. A layer mapped as a feature type is read
					// with its feature definition, and otherwise the information definition is
					// tried.
					var featureDefn = await GetFeatureDefinitionAsync(mapMember);
					if (featureDefn != null)
					{
						return _instance.GetFeatureModel(table, oid, gdbFC, featureDefn, null);
					}

					var infoDefn = await GetInformationDefinitionAsync(mapMember);
					if (infoDefn != null)
					{
						return _instance.GetFeatureModel(table, oid, gdbFC, null, infoDefn);
					}

					return null;
				}
			}, progressor);
		}

		internal static async Task SaveFeatureModelAsync(Feature featureModel, Progressor progressor)
		{
			await QueuedTask.Run(() =>
			{
				// The model's DBRow must be the Row it was read from, because its table selects
				// the catalog that maps codes to columns.
				var row = featureModel.DBRow as Row;
				using (var table = row.GetTable())
				{
					var gdbFC = _instance.GetFeatureCatalog(table) as GDBFeatureCatalog;

					var op = new EditOperation()
					{
						Name = S100AttributeEditorRes.EditS100Attribute
					};
					// The callback runs inside the edit operation, so every column write, row
					// creation and deletion in SaveFeatureModelAttributes becomes part of one
					// undoable operation named for S-100 attribute edits.
					op.Callback((context) =>
					{
						_instance.SaveFeatureModelAttributes(row, featureModel.Attributes, context, gdbFC);
					}, row.GetTable() as Dataset);

					op.Execute();
				}
			}, progressor);
		}

		internal static async Task<FlatAttributesModel> GetS100SystemAttributesModelAsync(Inspector inspector)
		{
			FlatAttributesModel ret = await QueuedTask.Run(async () =>
			{
				var mapMember = inspector.MapMember;
				GDBFeatureCatalog gdbFC;
				using (var table = (mapMember as FeatureLayer)?.GetTable() ??
				   (mapMember as StandaloneTable).GetTable())
				{
					if (table == null)
					{
						return new FlatAttributesModel();
					}
					gdbFC = _instance.GetFeatureCatalog(table) as GDBFeatureCatalog;
				}

				// Feature definitions are tried first, then information definitions.
				List<AttributeBindingDefinition> attrDefn = (await GetFeatureDefinitionAsync(mapMember))?.AttributeBindings;
				if (attrDefn == null)
				{
					// Stays null when the layer has neither a feature nor an information
					// definition.
					attrDefn = (await GetInformationDefinitionAsync(mapMember))?.AttributeBindings;
				}
				List<AttributeBindingDefinition> attrBindingDefn = attrDefn;


				// Collects the column names of the simple S-100 attributes bound to this layer,
				// compared without regard to case, so those columns can be left out of the flat
				// list.
				SortedSet<string> gdbAttrs = new SortedSet<string>(StringComparer.OrdinalIgnoreCase);

				if (attrBindingDefn != null)
				{
					foreach (var attr in attrBindingDefn)
					{
						if (attr.RefAttributeDefinition is SimpleAttributeDefinition sa)
						{
							string gdbAttrName = null;
							// Complex bindings are skipped because their values live in related
							// tables, not in this table's columns.
							gdbFC?.S101AttributeCodeToGDBName?.TryGetValue(attr.RefAttributeCode, out gdbAttrName);

							if (gdbAttrName != null)
							{
								gdbAttrs.Add(gdbAttrName);
							}
						}
					}
				}

				var attributesModel = new FlatAttributesModel();

				// Every inspector field that is neither a mapped S-100 column nor a geometry field
				// goes into the model, in inspector order.
				foreach (var attr in inspector.AsEnumerable())
				{
					if (!gdbAttrs.Contains(attr.FieldName))
					{
						if (!attr.IsGeometryField)
						{
							attributesModel.Attributes.Add(new FlatAttribute()
							{
								Attribute = attr,
								Inspector = inspector
							});
						}
					}
				}

				return attributesModel;
			});

			return ret;
		}

		internal static async Task SaveFlatAttributes(Inspector inspector)
		{
			await QueuedTask.Run(() =>
			{
				var op = new EditOperation()
				{
					Name = S100AttributeEditorRes.EditNonS100Attribute
				};

				// Applies the inspector's pending values to its selected rows as one edit
				// operation.
				op.Modify(inspector);
				op.Execute();
			});
		}

		internal static async Task<FlatAttributesModel> GetS57AttributesModelAsync(Inspector inspector)
		{
			return await QueuedTask.Run(() =>
			{
				S57Config s57Config = null;
				var mapMember = inspector.MapMember;
				string featureAcronym;
				// This table is disposed in the finally block at the end.
				var table = (mapMember as FeatureLayer)?.GetTable() ??
						(mapMember as StandaloneTable).GetTable();
				if (table == null)
				{
					return new FlatAttributesModel();
				}

				try
				{
				// Looks up the S-57 configuration and takes the table's unqualified name as the
				// starting feature acronym. The using disposes only the geodatabase handle, not
				// the table.
				s57Config = _instance.GetS57Config(table);
				using (var gdb = table.GetDatastore() as Geodatabase)
				{
					var (_, _, unqualifiedName) = gdb.GetSQLSyntax().ParseTableName(table.GetName());
					featureAcronym = unqualifiedName;
				}

				if (s57Config == null)
				{
					return new FlatAttributesModel();
				}

				// FeatureClassToAttributesBinding, SubtypeNameToS57Feature and the other lookups
				// below use indexers, which throw on a missing key.
				var resultModel = new FlatAttributesModel();

				// In the case where no feature has been mapped to a s57 feature acronym or no code display attribute is given,
				// use the common set of binding.
				var s57AttributesBinding = s57Config.FeatureClassToAttributesBinding[featureAcronym];

				// Fields outside the class-wide binding form the non-S-57 list. The list is fixed
				// here, before any narrowing, so a field that is in the class-wide binding but
				// missing from a narrowed binding appears in neither list.
				var otherAttributes = inspector.AsEnumerable()
					.Where(attr => {
						return !s57AttributesBinding.Any(x => x.GDBAttributeName.ToUpper() == attr.FieldName.ToUpper());
					})
					.OrderBy(attr => attr.FieldName)
					.ToList();

				// When the whole selection shares one subtype, the binding narrows to that
				// subtype's S-57 feature, and the model records its S-57 object.
				if (!inspector.SubtypeAttribute.HasMultipleValues && inspector.SubtypeAttribute.CurrentSubtype != null)
				{
					// Set the attributes in the context of the selected subtype.
					string subtype = inspector.SubtypeAttribute.CurrentSubtype.Name;
					featureAcronym = s57Config.SubtypeNameToS57Feature[subtype];
					resultModel.S57Object = s57Config.DataDictionary.FeatureAcronymToS57Object[featureAcronym];

					s57AttributesBinding = s57Config.S57FeatureToAttributesBinding[featureAcronym];
				}
				else
				{
					// Multiple subtype.

					// Check for something that isn't this subtype.
					string subtypeField = inspector.SubtypeAttribute.FieldName;

					string uniqueIDField = inspector.ObjectIDAttribute.FieldName;
					// Builds a filter such as "OBJECTID in (3,7,9)" that reads only the subtype
					// field of the selected rows.
					string ids = "(" + String.Join(",", inspector.OIDSet) + ")";
					QueryFilter subtypeCodeOnlyQueryFilter = new QueryFilter()
					{
						SubFields = subtypeField,
						WhereClause = uniqueIDField + " in " + ids
					};

					// Query individual rows through the cursor and get the subtype value.
					bool computeUnionSet = false;
					HashSet<string> featClassAcronyms = new HashSet<string>();
					// Uses a recycling cursor, and each row is used only inside its own iteration.
					using (RowCursor cursor = table.Search(subtypeCodeOnlyQueryFilter, true))
					{
						while (cursor.MoveNext())
						{
							using (Row row = cursor.Current)
							{
								var stcode = row[subtypeField];
								var subtypeName = inspector.SubtypeAttribute
									.Subtypes
									.Where(x => {
										// Subtype codes are compared as strings with the
										// inspector's subtypes. Rows with an unknown code or an
										// unmapped subtype name are ignored.
										return x.Code.ToString() == stcode.ToString();
									})
									.FirstOrDefault()
									?.Name;
								if (subtypeName != null && s57Config.SubtypeNameToS57Feature.TryGetValue(subtypeName, out var s57Acronym))
								{
									featClassAcronyms.Add(s57Acronym);

									// We derived enough to to union of the selection attributes.
									if (featClassAcronyms.Count == inspector.SubtypeAttribute.Subtypes.Count)
									{
										// Once the number of distinct S-57 acronyms equals the
										// number of subtypes, the loop stops and the class-wide
										// binding already loaded is kept.
										computeUnionSet = true;
										break;
									}
								}
							}
						}
					}

					if (!computeUnionSet)
					{
						// Not enough information to set to a specific mapping-to-subtype binding,
						// but not enough to all subtypes to result in a shared set s57Mapping.
						s57AttributesBinding = s57Config.GetS57FeaturesToAttributeBinding(featClassAcronyms);
					}
				}

				// First pass: each field with an S-57 binding, matched by its upper-cased name,
				// goes into the S-57 group and carries that binding.
				foreach (var attr in inspector.AsEnumerable())
				{
					var s57AttrBinding = s57AttributesBinding.FirstOrDefault(x => {
						return x.GDBAttributeName.ToUpper() == attr.FieldName.ToUpper();
					});

					if (s57AttrBinding != null)
					{
						resultModel.Attributes.Add(new FlatAttribute()
						{
							Attribute = attr,
							S57AttributeBinding = s57AttrBinding,
							AttributeGroup = AttributeGroup.S57AttributesGroup,
							Inspector = inspector
						});
					}
				}

				foreach (var attr in otherAttributes)
				{
					if (!attr.IsGeometryField)
					{
						// Second pass: the other non-geometry fields take their group from
						// FieldToGroup by exact field name.
						if (!s57Config.FieldToGroup.TryGetValue(attr.FieldName, out var attrGroup))
						{
							// Use default group if cannot determine a group.
							attrGroup = AttributeGroup.DefaultAttributesGroup;
						}

						resultModel.Attributes.Add(new FlatAttribute()
						{
							Attribute = attr,
							AttributeGroup = attrGroup,
							Inspector = inspector
						});
					}
				}

				resultModel.Attributes.Sort();//better ordering  over simple ordering by OrderBy

				return resultModel;
				}
				finally
				{
					table.Dispose();
				}
			});
		}

		/// <summary>
		/// Maps a feature layer's table to its definition in three steps: the unqualified table
		/// name, then the S-101 feature code from the mapping, then the parsed definition. A miss
		/// at any step returns null.
		/// </summary>
		internal static async Task<FeatureDefinition> GetFeatureDefinitionAsync(MapMember mapMember)
		{
			return await QueuedTask.Run(() =>
			{
				var layer = mapMember as FeatureLayer;

				if (layer == null)
				{
					return null;
				}

				using (var table = layer.GetTable())
				{
					var gdbFC = _instance.GetFeatureCatalog(table) as GDBFeatureCatalog;
					FeatureDefinition featDefn = null;
					string featureCode = null;
					string name = gdbFC?.GetUnqualifiedName(table.GetName());

					if (name == null)
					{
						return null;
					}

					gdbFC.GDBToS101FeatureCode?.TryGetValue(name, out featureCode);

					if (featureCode == null)
					{
						return null;
					}

					gdbFC.FeatureDefinitions?.TryGetValue(featureCode, out featDefn);

					return featDefn;
				}
			});
		}

		internal static async Task<InformationDefinition> GetInformationDefinitionAsync(MapMember mapMember)
		{
			return await QueuedTask.Run(() =>
			{
				InformationDefinition infoDefn = null;
				if (mapMember is FeatureLayer layer)
				{
					using (var table = layer.GetTable())
					{
						var gdbFC = _instance.GetFeatureCatalog(table) as GDBFeatureCatalog;
						// TryGetValue sets infoCode to null on a miss, so both null and the
						// initial empty string mean there is no information type.
						string infoCode = "";
						string name = gdbFC?.GetUnqualifiedName(table.GetName());

						if (name != null)
						{
							gdbFC?.GDBToS101InformationCode?.TryGetValue(name, out infoCode);
						}

						if (infoCode != null && infoCode.Length > 0)
						{
							gdbFC?.InformationDefinitions?.TryGetValue(infoCode, out infoDefn);
						}
					}
				}
				return infoDefn;
			});
		}

		public void OnAttributesTreeCreated(string[] codes, string[] values, int[] parents)
		{
		}

		/// <summary>
		/// The instance is created on first use. Lazy's default mode runs the factory only once,
		/// even if threads race.
		/// </summary>
		private static GdbDataSource _instance => _gdbDataSource.Value;
		private static readonly Lazy<GdbDataSource> _gdbDataSource = new Lazy<GdbDataSource>(() =>
		{
			return new GdbDataSource();
		});

		#region Backend - GDB

		/// <summary>
		/// Found on the first GetFeatureCatalog call, which also registers this object for sync
		/// callbacks. Dispose unregisters it.
		/// </summary>
		private IMaritimeService _maritimeService;

		public void Dispose()
		{
			(_maritimeService as IDesktopServiceRegisterSync)?.Unadvise();
			foreach (var fc in _gdbFeatureCatalogs.Values)
			{
				fc.Dispose();
			}
		}

		/// <summary>
		/// Returns null for a null table, or when the catalog cannot be built, in which case the
		/// exception is swallowed.
		/// </summary>
		private FeatureCatalog GetFeatureCatalog(Table table)
		{
			if (table == null)
				return null;

			if (_maritimeService == null)
			{
				this._maritimeService = ServiceManager.Find<IMaritimeService>();
				(_maritimeService as IDesktopServiceRegisterSync)?.Advise(this);
			}

			GDBFeatureCatalog fc = null;

			using (var datastore = table.GetDatastore())
			{
				var path = datastore.GetPath();
				var directory = path?.LocalPath;

				// Keyed by local path, so every table of one geodatabase shares one catalog, built
				// from whichever table is asked for first.
				if (!_gdbFeatureCatalogs.TryGetValue(directory, out fc))
				{
					try
					{
						fc = new GDBFeatureCatalog(table, _maritimeService);
					}
					catch
					{
						return null;
					}

					_gdbFeatureCatalogs.Add(directory, fc);
				}
			}

			return fc;
		}

		/// <summary>
		/// Determines the product type once per geodatabase path, then returns the configuration
		/// for that type, building it on first use.
		/// </summary>
		private S57Config GetS57Config(Table table)
		{
			if (table == null)
				return null;

			using (var datastore = table.GetDatastore())
			{
				var path = datastore.GetPath();
				var directory = path?.LocalPath;

				string productName = "";
				if (!this._gdbPathToProductType.TryGetValue(directory, out productName))
				{
					productName = "";
					var gdb = datastore as Geodatabase;

					var (databaseName, ownerName, _) = gdb.GetSQLSyntax().ParseTableName(table.GetName());
					string productDefinitionsTableName = gdb.GetSQLSyntax().QualifyTableName(databaseName, ownerName, "ProductDefinitions");

					using (var defn = gdb.GetDefinition<TableDefinition>(productDefinitionsTableName))
					{
						// The product type comes from the default value of the PRSP field in
						// ProductDefinitions. "1" selects "ENC", and anything else leaves the type
						// empty.
						int ordinal_PRSP = defn.FindField("PRSP");
						var fields = defn.GetFields();
						var field = fields.ElementAt(ordinal_PRSP);

						if (field.GetDefaultValue().ToString() == "1")
						{
							productName = "ENC";
						}

						this._gdbPathToProductType.Add(directory, productName);
					}
				}

				S57Config cfg;
				// ReadDomainsFromGdb runs only for the first geodatabase of each product type, and
				// later geodatabases of that type reuse its domains.
				if (!_productConfigs.TryGetValue(productName, out cfg))
				{
					cfg = new S57Config();
					cfg.ReadConfig(productName);
					cfg.ReadDomainsFromGdb(datastore);
					_productConfigs.Add(productName, cfg);
				}

				return cfg;
			}
		}

		private Feature GetFeatureModel(Table table, long oid, GDBFeatureCatalog gdbFC,
			FeatureDefinition featDefn, InformationDefinition infoDefn)
		{
			if (table == null)
				return null;

			Feature feature = null;
			// Builds a where clause such as "OBJECTID = 42" from the definition's object ID field.
			var qf = new QueryFilter()
			{
				WhereClause = string.Format(@"{0} = {1}", table.GetDefinition().GetObjectIDField(), oid)
			};

			// Uses a non-recycling cursor, so the row can outlive the cursor as the model's DBRow,
			// which SaveFeatureModelAsync later writes through.
			using (RowCursor cursor = table.Search(qf, false))
			{
				if (cursor.MoveNext())
				{
					Row row = cursor.Current;

					// Only the first matching row is used. With neither definition, the result
					// stays null.
					if (featDefn != null)
					{
						feature = new Feature(featDefn, gdbFC)
						{
							DBRow = row
						};

						CreateAttributesTree(feature.DBRow as Row, feature.Attributes, feature.AttributeBindings, gdbFC);
					}
					else if (infoDefn != null)
					{
						feature = new Feature(infoDefn, gdbFC)
						{
							DBRow = row
						};
						CreateAttributesTree(feature.DBRow as Row, feature.Attributes, feature.AttributeBindings, gdbFC);
					}
				}
			}

			return feature;
		}

		/// <summary>
		/// Fills the instances of the attributes the model already holds. Simple values are read
		/// from this row's columns, complex values from related rows, with recursion for nested
		/// complex attributes.
		/// </summary>
		private void CreateAttributesTree(Row row, List<IAttribute> attributes,
			List<AttributeBindingDefinition> attrBindingDefn, GDBFeatureCatalog gdbFC)
		{
			foreach (var iaAttr in attributes)
			{
				if (iaAttr is Attribute<SimpleInstance>)// Simple
				{
					var attr = iaAttr as Attribute<SimpleInstance>;
					var attrDefn = (attr.AttributeBindingDefinition.RefAttributeDefinition as SimpleAttributeDefinition);

					// Populate simple attributes.
					string column = gdbFC.S101AttributeCodeToGDBName[attrDefn.Code];

					// The mapping indexer throws if the attribute code has no column. A null
					// column adds no instance, so the attribute stays empty.
					object columnValue = row[column];
					if (columnValue != null)
					{
						// Any upper bound other than 1 is treated as multi-valued text. For an
						// integer attribute, "3,-32767,5" gives the instances 3, unknown and 5.
						// ParseValue throws on an element that does not parse.
						if (iaAttr.AttributeBindingDefinition.MultiplicityUpper != 1)
						{
							// GDB Backend delimits multiple values as comma-sep list.
							foreach (var neuvalue in System.Convert.ToString(columnValue).Split(','))
							{
								object parsed = GDBValueTypeMappings.ParseValue(neuvalue, attrDefn.ValueType);

								if (GDBValueTypeMappings.IsUnknownValue(parsed, attrDefn.ValueType))
								{
									parsed = new UnknownValue();
								}

								SimpleInstance instance = new SimpleInstance(attr, parsed);
								instance.SetCachedValue();
								iaAttr.AddInstance(instance);
							}
						}
						else
						{
							SimpleInstance instance = null;

							// The raw column value is compared with the sentinel, so its CLR type
							// must match the one GetUnknownValue returns for this value type.
							if (GDBValueTypeMappings.IsUnknownValue(columnValue, attrDefn.ValueType))
							{
								instance = new SimpleInstance(attr, new UnknownValue());
							}
							else
							{
								instance = new SimpleInstance(attr, columnValue);
							}

							instance.SetCachedValue();
							iaAttr.AddInstance(instance);
						}
					}
				}
				else // Complex
				{
					var attrBindDefn = iaAttr.AttributeBindingDefinition.RefAttributeDefinition as ComplexAttributeDefinition;
					string relClassDsName = gdbFC.S101AttributeCodeToGDBName[attrBindDefn.Code];

					// We can query the relationship with respective joins.
					// But we just need to perform yet another search via oids.
					// It is impractical with cross-db queries with delegate geometry enabled on layers.

					string relClassQualifiedDsName = row.GetTable().GetName() + "_" + relClassDsName;

					// The relationship class is named after this row's table name plus "_" and the
					// mapped name, so table "T" and mapped name "R" give "T_R". It is opened once
					// and cached in the catalog.
					var relClass = gdbFC.GetCachedDataset<RelationshipClass>(relClassQualifiedDsName);
					var sourceKey = new List<long> { row.GetObjectID() };

					// Each destination row related to this row's object ID becomes one complex
					// instance that holds that row, and its sub-attributes are read from it
					// recursively.
					foreach (var destRow in relClass.GetRowsRelatedToOriginRows(sourceKey))
					{
						ComplexInstance subInstance = new ComplexInstance(iaAttr as Attribute<ComplexInstance>)
						{
							DBRow = destRow
						};
						// Recursive subsequent sub-attributes.
						CreateAttributesTree(destRow, subInstance.SubAttributes, attrBindDefn.AttributeBindings, gdbFC);
						iaAttr.AddInstance(subInstance);
					}
				}
			}
		}

		/// <summary>
		/// Writes back only attributes whose edit state is neither Clean nor Unknown, recursing
		/// through complex instances. It runs inside the edit operation's callback and uses the
		/// context to mark changed rows.
		/// </summary>
		private void SaveFeatureModelAttributes(Row row, List<IAttribute> attributes, EditOperation.IEditContext context, GDBFeatureCatalog gdbFC)
		{
			foreach (var iaAttr in attributes)
			{
				if ((iaAttr.EditState != EditState.Clean) && (iaAttr.EditState != EditState.Unknown))
				{
					if (iaAttr is Attribute<SimpleInstance>)// Simple
					{
						var attr = iaAttr as Attribute<SimpleInstance>;

						context.Invalidate(row);

						// Deleted instances are removed before counting, so an attribute whose
						// remaining instances are all null clears the column.
						iaAttr.RemoveAllDeletedInstances();

						if (iaAttr.CountInstancesExclNulls == 0)
						{
							string column1 = gdbFC.S101AttributeCodeToGDBName[iaAttr.AttributeBindingDefinition.RefAttributeCode];
							row[column1] = null;
							row.Store();
						}
						else
						{
							string column = gdbFC.S101AttributeCodeToGDBName[iaAttr.AttributeBindingDefinition.RefAttributeCode];

							// With an upper bound of 1, only the first instance is written, and an
							// unknown value becomes the sentinel in the column's type.
							if (iaAttr.AttributeBindingDefinition.MultiplicityUpper == 1)
							{
								var val = (attr.Instances[0] as SimpleInstance).Value;
								if (val is UnknownValue)
								{
									val = GDBValueTypeMappings.GetUnknownValue(((iaAttr.AttributeBindingDefinition.RefAttributeDefinition as SimpleAttributeDefinition).ValueType));
								}

								row[column] = val;
							}
							else
							{
								// GDB Backend delimits multiple values as comma-sep list.
								System.Text.StringBuilder sb = new System.Text.StringBuilder("");
								foreach (SimpleInstance instance in attr.Instances)
								{
									object val = instance.Value;
									if (val is UnknownValue)
									{
										val = GDBValueTypeMappings.GetUnknownValue(((iaAttr.AttributeBindingDefinition.RefAttributeDefinition as SimpleAttributeDefinition).ValueType));
									}
									// Times are written as tick counts and all values in invariant
									// culture, matching what ParseValue reads back. For the
									// instances 3, unknown and 5, the column becomes "3,-32767,5".
									if (val is DateTime dt)
									{
										val = dt.Ticks;
									}
									sb.Append(Convert.ToString(val, CultureInfo.InvariantCulture) + ",");
								}
								// Drops the trailing comma that the loop leaves.
								sb.Remove(sb.Length - 1, 1);
								row[column] = sb.ToString();
							}

							// The row is stored after the new values are written.
							row.Store();
							context.Invalidate(row);

							attr.Instances.ForEach(x => x.SetCachedValue());
						}
					}
					else // Complex
					{
						// We can query the relationship with respective joins.
						// But we just need to perform yet another search via oids.
						// It is impractical with cross-db queries with delegate geometry enabled on layers.

						SortedSet<int> deletedIdx = new SortedSet<int>();
						// Instances are handled by edit state. Modified ones are saved into their
						// existing row, new ones get a new destination row and relationship, and
						// deleted ones lose both. Other states are left alone.
						for (int i = 0; i < iaAttr.CountAllInstances; i++)
						{
							var subInstance = (iaAttr as Attribute<ComplexInstance>).Instances[i];

							if (subInstance.EditState == EditState.Modified)
							{
								SaveFeatureModelAttributes(subInstance.DBRow as Row, subInstance.SubAttributes, context, gdbFC);
							}
							else if (subInstance.EditState == EditState.New)
							{
								var attrBindDefn = iaAttr.AttributeBindingDefinition.RefAttributeDefinition as ComplexAttributeDefinition;
								string relClassDsName = gdbFC.S101AttributeCodeToGDBName[attrBindDefn.Code];

								string relClassQualifiedDsName = row.GetTable().GetName() + "_" + relClassDsName;
								var relClass = gdbFC.GetCachedDataset<RelationshipClass>(relClassQualifiedDsName);
								using (RelationshipClassDefinition relDefn = relClass.GetDefinition())
								{
									var destTableQualified = relDefn.GetDestinationClass();
									var destTable = gdbFC.GetCachedDataset<Table>(destTableQualified);
									// The new row is created in the relationship's destination
									// class and linked before its sub-attributes are written. The
									// link object is disposed at once because only its creation
									// matters.
									var destRow = destTable.CreateRow(destTable.CreateRowBuffer());
									using (var link = relClass.CreateRelationship(row, destRow))
									{
									}
									subInstance.DBRow = destRow;
									// Sub-attributes are saved into the new row before its final
									// Store.
									SaveFeatureModelAttributes(destRow, subInstance.SubAttributes, context, gdbFC);
									destRow.Store();
								}
							}
							else if (subInstance.EditState == EditState.Deleted)
							{
								var attrBindDefn = iaAttr.AttributeBindingDefinition.RefAttributeDefinition as ComplexAttributeDefinition;
								string relClassDsName = gdbFC.S101AttributeCodeToGDBName[attrBindDefn.Code];

								string relClassQualifiedDsName = row.GetTable().GetName() + "_" + relClassDsName;
								var relClass = gdbFC.GetCachedDataset<RelationshipClass>(relClassQualifiedDsName);
								var destRow = subInstance.DBRow as Row;
								// Nested attributes are processed first, so their own changes are
								// applied before this row is unlinked and deleted.
								SaveFeatureModelAttributes(destRow, subInstance.SubAttributes, context, gdbFC);
								deletedIdx.Add(i);
								relClass.DeleteRelationship(row, destRow);
								context.Invalidate(destRow);
								destRow.Delete();
							}
						}
						// Removes deleted instances from the highest index down so that earlier
						// indices stay valid. With deletes at 1 and 3, index 3 is removed first,
						// then 1.
						for (int i = iaAttr.CountAllInstances - 1; i >= 0; i--)
						{
							if (deletedIdx.Contains(i))
							{
								(iaAttr as Attribute<ComplexInstance>).Instances.RemoveAt(i);
							}
						}
					}
				}
			}
		}

		#endregion
	}
}
