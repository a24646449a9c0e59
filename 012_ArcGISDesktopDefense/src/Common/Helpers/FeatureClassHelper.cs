/*
 * Validates and repairs names for geodatabase items and map layers, and wraps ArcGIS Pro calls
 * that create, find, clear and edit feature classes and layers. Name checks run as a chain of
 * rules, each able to reject on its own: suffix stripping, then length, then characters, then
 * reserved words. The repair methods replace listed characters and truncate to the size limits.
 * The geodatabase and layer methods either assert they are already on the main CIM thread (MCT) or
 * hop onto it with QueuedTask.Run. The edit helpers open the feature class on the MCT, then run an
 * EditOperation callback that reads or changes rows.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Defense.Common.Enums;
using ArcGIS.Desktop.Defense.Properties;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security;
using System.Threading.Tasks;
using System.Windows;
using static ArcGIS.Desktop.Framework.Utilities.EventLog;
using EventLog = ArcGIS.Desktop.Framework.Utilities.EventLog;
using FieldDescription = ArcGIS.Core.Data.DDL.FieldDescription;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Defense.Common.Helpers
{
	/// <summary>
	/// Stateless helper; all state is the two static character arrays and the length limits, shared
	/// by the validation and repair methods.
	/// </summary>
	internal class FeatureClassHelper
	{
		/// <summary>
		/// Upper bound applied by GetValidLayerName when it truncates.
		/// </summary>
		internal const int MAX_LAYER_NAME_LENGTH = 160;
		/// <summary>
		/// Upper bound applied by IsFeatureClassFieldNameLengthValid and GetValidFieldName.
		/// </summary>
		internal const int MAX_FIELD_NAME_LENGTH = 64;
		/// <summary>
		/// Platform-defined characters invalid in file names, combined with the list below whenever
		/// characters are checked or replaced.
		/// </summary>
		static char[] reservedChars = Path.GetInvalidFileNameChars();
		static char[] additionalReservedChars = new[] { ' ', '!', '@', '#', '%', '&', '(', ')', ',', '.', ';', '\'', '-', '[', ']', '{', '}', '$', '^', '+', '=', '`', '~' };

		public static bool IsValidFeatureClassName(string featureClassName)
		{
			// A trailing ".shp" then ".kmz" is removed case-insensitively before the checks, so
			// "roads.SHP" is judged as "roads", and "x.kmz.shp" becomes "x".
			var extensions = new[] { ".shp", ".kmz" };
			foreach (var extension in extensions)
			{
				if (featureClassName.ToLower().EndsWith(extension.ToLower()))
				{
					featureClassName = featureClassName[..^extension.Length];
				}
			}

			// Checking for Empty Length, and Max Length of 32
			if (string.IsNullOrEmpty(featureClassName.Trim()) || featureClassName.Length > 32)
			{
				return false;
			}

			if (!ValidateReservedChars(featureClassName)) { return false; }
			if (!ValidateReservedWords(featureClassName)) { return false; }

			return true;
		}

		/// <summary>
		/// Letters and digits, including non-ASCII letters, always pass; a character that is
		/// neither is rejected if it is listed, a symbol other than '_', a non-digit number such as
		/// '½', whitespace or a surrogate. For example, "Grid_1" passes, while "2Grid" and "My
		/// Grid" fail.
		/// </summary>
		private static bool ValidateReservedChars(string featureClassName)
		{
			//if it is null, it is not valid so return false
			if (string.IsNullOrEmpty(featureClassName))
				return false;

			var firstCharacter = true;
			// The combined array is rebuilt on every call from the two static arrays.
			var invalidCharacters = reservedChars.Concat(additionalReservedChars).ToArray();
			//only contain letters, digits and underscores; cannot begin with a digit;
			foreach (var character in featureClassName.ToCharArray())
			{
				// Only the first character is tested for a leading digit; the flag is cleared once
				// that test has run.
				if (firstCharacter)
				{
					if (char.IsDigit(character))
						return false;    // don't allow starting with a digit
					firstCharacter = false;
				}

				if (!char.IsLetterOrDigit(character))
				{
					// Exclude these Invalid Characters
					if (invalidCharacters.Contains(character))
						return false;    // don't allow certain special characters

					// Exclude Symbols other than underscore
					if (char.IsSymbol(character) && character != '_')
						return false;

					// Exclude Numbers
					if (char.IsNumber(character))
						return false;

					// Exclude WhiteSpace
					if (char.IsWhiteSpace(character))
						return false;

					// Exclude Surrogate
					if (char.IsSurrogate(character))
						return false;
				}
			}

			return true;
		}

		internal static bool IsFeatureClassFieldNameLengthValid(string fieldName)
		{
			//This value needs to fit ArcGIS Desktop and ArcGIS Pro.
			//Some of the gdb tools are limited to 64 characters, so this will set a system default that would make things like processing easier when all things are kept under this value.
			return fieldName.Length <= FeatureClassHelper.MAX_FIELD_NAME_LENGTH;
		}

		/// <summary>
		/// Expects at least one character because it reads name[0]. A name not starting with a
		/// letter gets an "F" prefix, then each listed character becomes '_', so "1st Grid" becomes
		/// "F1st_Grid". Characters outside the two arrays are kept as they are.
		/// </summary>
		private static string GetValidLayerOrFieldName(string name)
		{
			if (!char.IsLetter(name[0]))
			{
				name = $"F{name}";
			}
			// Define a list of characters that are not valid for layer names or field names in ArcGIS Pro

			char[] allReservedChars = reservedChars.Concat(additionalReservedChars).ToArray();
			char[] invalidChars = allReservedChars;
			// Replace any invalid characters with a valid character (e.g. '_')
			return string.Join("", name.Select(c => invalidChars.Contains(c) ? '_' : c));
		}

		/// <summary>
		/// Repairs only when the character check fails, and truncates afterwards, so a prefixed
		/// 64-character name such as "F" plus 64 characters is cut back to its first 64.
		/// </summary>
		internal static string GetValidFieldName(string fieldName)
		{
			if (!ValidateReservedChars(fieldName))
			{
				fieldName = GetValidLayerOrFieldName(fieldName);
			}
			if (!IsFeatureClassFieldNameLengthValid(fieldName))
			{
				fieldName = fieldName[0..FeatureClassHelper.MAX_FIELD_NAME_LENGTH];
			}

			return fieldName;
		}

		internal static string GetValidLayerName(string layerName)
		{

			// Same repair as for field names, but with the layer limit.
			if (!ValidateReservedChars(layerName))
			{
				layerName = GetValidLayerOrFieldName(layerName);
			}
			// Names of exactly 160 characters are also sliced, which leaves them unchanged; only
			// longer names lose their tail.
			if (layerName.Length >= MAX_LAYER_NAME_LENGTH)
			{
				layerName = layerName[0..MAX_LAYER_NAME_LENGTH];
			}
			return layerName;

		}

		/// <summary>
		/// Two rules share one list. A name equal to an upper-case word, compared after ToUpper, is
		/// rejected, so "select" fails. A name starting with a word ending in '_' is rejected
		/// case-insensitively, so "GDB_items" fails. A name that merely contains a word, such as
		/// "Selection", passes.
		/// </summary>
		private static bool ValidateReservedWords(string featureClassName)
		{
			//if it is null, it is not valid so return false
			if (string.IsNullOrEmpty(featureClassName))
				return false;

			var reservedWords = new List<string>
			{
				"ADD", "ALTER", "AND", "BETWEEN", "BY", "COLUMN", "CREATE", "DELETE", "DROP", "EXISTS", "FOR", "FROM", "GROUP", "IN",
				"INSERT", "INTO", "IS", "LIKE", "NOT", "NULL", "OR", "ORDER", "SELECT", "SET", "TABLE", "UPDATE", "VALUES",
				"WHERE", "gdb_", "sde_", "delta_"
			};

			// Checking if Filename is Reserved Word
			if (reservedWords.Where(x => featureClassName.ToUpper() == x || (x.EndsWith("_") && featureClassName.StartsWith(x, StringComparison.OrdinalIgnoreCase))).Any())
				return false;

			return true;
		}

		/// <summary>
		/// Reads the InstallDir value under the constant key path, first beneath HKEY_LOCAL_MACHINE
		/// and then beneath HKEY_CURRENT_USER when that is missing or blank; it returns an empty
		/// string when neither holds a value.
		/// </summary>
		internal static string GetElraVoInstallFolder()
		{
			var elraVoInstallDirRegKeyValue = Microsoft.Win32.Registry.GetValue(
						$"{Microsoft.Win32.Registry.LocalMachine}{DefenseConstants.REGISTRY_LOCATION_ARCGIS}", "InstallDir", null)?.ToString() ?? string.Empty;
			// The current-user fallback is interpolated, so a missing value there also yields an
			// empty string rather than null.
			if (string.IsNullOrWhiteSpace(elraVoInstallDirRegKeyValue))
			{
				// Check the local user registry.
				elraVoInstallDirRegKeyValue = $"{Microsoft.Win32.Registry.GetValue($"{Microsoft.Win32.Registry.CurrentUser}{DefenseConstants.REGISTRY_LOCATION_ARCGIS}", "InstallDir", null)}";
			}
			return elraVoInstallDirRegKeyValue;
		}

		/// <summary>
		/// Runs the "Delete" geoprocessing tool on the MCT; an empty path returns false without
		/// calling the tool.
		/// </summary>
		internal static async Task<bool> Delete(string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				return false;
			}
			return await QueuedTask.Run(async () =>
			{
				try
				{
					var arguments = Geoprocessing.MakeValueArray(
									new List<object> { path }
									.ToArray());

					var result = await Geoprocessing.ExecuteToolAsync("Delete", arguments);

					// A null result is treated as success; only a result flagged as failed is
					// logged and reported as false.
					if (result != null && result.IsFailed)
					{
						EventLog.Write(EventType.Error, $"Failed to delete : {path}, Error Message:{result.Messages}");
						return false;
					}

					return true;
				}
				catch (Exception ex)
				{
					EventLog.Write(EventType.Error, ex.Message);
					return false;
				}
			});

		}

		/// <summary>
		/// This method creates a feature dataset in the project's default geodatabase.
		/// </summary>
		/// <param name="featureDatasetName"></param>
		internal static bool CreateFeatureDataset(string featureDatasetName)
		{
			// Must be called on the MCT; the check throws otherwise.
			Interop.ThrowOnWrongThread();

			EventLog.Write(EventType.Information, $"Creating FD Start: {featureDatasetName}");

			// The dataset always goes into the project's default geodatabase and takes the active
			// map's spatial reference, which is null when no map view is active.
			var gdb = CoreModule.CurrentProject.DefaultGeodatabasePath;
			try
			{
				using (var geodatabase = GetGeodatabaseFromPath(gdb))
				{
					var featureDataset = new FeatureDatasetDescription(featureDatasetName, MapView.Active?.Map?.SpatialReference);
					var schemaBuilder = new SchemaBuilder(geodatabase);
					schemaBuilder.Create(featureDataset);

					// Build runs the queued Create; on failure the messages are logged only when
					// there are any, and false is returned either way.
					bool buildSucceeded = schemaBuilder.Build();
					var errorList = schemaBuilder.ErrorMessages;
					if (!buildSucceeded)
					{
						if (errorList != null && errorList.Count > 0)
						{
							var errorString = string.Join(", ", errorList);

							Trace.WriteLine(errorString);
							EventLog.Write(EventType.Error, $"Creating FD FAILED: {featureDatasetName}");
							EventLog.Write(EventType.Error, $"Creating FD FAILED: {errorString}");

						}
						return false;
					}
				}
				EventLog.Write(EventType.Information, $"Creating FD End: {featureDatasetName}");
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.Message);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns the first layer in the active map whose name equals the given name,
		/// or else the first layer whose name contains it.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public static Layer GetLayerFromMapByName(string name)
		{
			Layer layer = null;
			try
			{
				// The exact, case-sensitive match is tried before the substring match. With layers
				// "Grid Labels" and "Grid", asking for "Grid" returns "Grid"; asking for "Labels"
				// returns "Grid Labels".
				layer = MapView.Active?.Map?.GetLayersAsFlattenedList()?.FirstOrDefault(l => l.Name == name);
				if (layer == null)
				{
					layer = MapView.Active?.Map?.GetLayersAsFlattenedList()?.FirstOrDefault(l => l.Name?.Contains(name) ?? false);
				}
			}
			catch
			{
				// ignored
			}
			if (layer == null)
			{
				EventLog.Write(EventType.Error, $"Could not find layer in active map with name: {name}");
			}
			return layer;
		}

		public async static Task<FeatureLayer> GetFeatureLayerFromPath(string layerPath)
		{
			// Runs on the MCT; a layer that can be created is added to the active map as well as
			// returned, and any other item yields null.
			return await QueuedTask.Run(() =>
			{
				var uri = new Uri(layerPath);
				var item = ItemFactory.Instance.Create(layerPath);
				if (LayerFactory.Instance.CanCreateLayerFrom(item))
				{
					FeatureLayer fl = null;

					fl = LayerFactory.Instance.CreateLayer(uri, MapView.Active.Map) as FeatureLayer;

					if (fl != null)
					{
						return fl;
					}
				}
				return null;
			});
		}

		/// <summary>
		/// Must be called on the MCT. The trimmed path's extension, compared case-insensitively,
		/// selects a file, enterprise (.sde) or mobile geodatabase connection. A blank path or any
		/// other extension returns null. The caller owns and must dispose the returned geodatabase.
		/// </summary>
		internal static Geodatabase GetGeodatabaseFromPath(string gdbPath)
		{
			Interop.ThrowOnWrongThread();

			if (string.IsNullOrWhiteSpace(gdbPath))
				return null;
			var gdbPathFormatted = gdbPath.Trim();

			// Opens a file geodatabase.
			if (gdbPathFormatted.EndsWith(".gdb", StringComparison.CurrentCultureIgnoreCase))
			{
				return new Geodatabase(new FileGeodatabaseConnectionPath(new Uri(gdbPathFormatted)));
			}

			// Opens an enterprise geodatabase stored in a .sde file.
			if (gdbPathFormatted.EndsWith(".sde", StringComparison.CurrentCultureIgnoreCase))
			{
				return new Geodatabase(new DatabaseConnectionFile(new Uri(gdbPathFormatted)));
			}

			// Opens a mobile geodatabase stored in a geodatabase file.
			if (gdbPathFormatted.EndsWith(".geodatabase", StringComparison.CurrentCultureIgnoreCase))
			{
				return new Geodatabase(new MobileGeodatabaseConnectionPath(new Uri(gdbPathFormatted)));
			}

			// Unknown type
			return null;
		}

		/// <summary>
		/// Must be called on the MCT. The class gets an ObjectID field, plus one extra field when
		/// both fieldName and fieldType are non-blank, then the class is added as a layer to the
		/// active map. It returns null when the build fails or anything throws.
		/// </summary>
		internal static FeatureLayer CreateFeatureLayerFromPath(string gdbPath, string featureDatasetName, string featureClassName, string featureClassType, bool zEnabled, string fieldName = "", string fieldType = "")
		{
			Interop.ThrowOnWrongThread();
			Trace.WriteLine($"Creating FD/FC: {featureDatasetName}/{featureClassName}");
			EventLog.Write(EventType.Information, $"Creating FD/FC Start: {featureDatasetName}/{featureClassName}");

			FeatureLayer featureLayer = null;
			try
			{
				using (var geodatabase = GetGeodatabaseFromPath(gdbPath))
				{
					var fieldDescriptions = new List<FieldDescription>
					{
						FieldDescription.CreateObjectIDField()
					};

					if (!string.IsNullOrWhiteSpace(fieldName) && !string.IsNullOrWhiteSpace(fieldType))
                    {
						// The extra field is always a text field of length 25, whatever fieldType
						// holds.
						fieldDescriptions.Add(FieldDescription.CreateStringField(fieldName, 25));
                    }

					var geometryType = GeometryType.Point;
					// Only "POLYLINE" and "POLYGON" in any case select those geometries; any other
					// value leaves the default of Point.
					switch (featureClassType.ToUpper())
					{
						case "POLYLINE":
							geometryType = GeometryType.Polyline;
							break;
						case "POLYGON":
							geometryType = GeometryType.Polygon;
							break;
					}

					//Create the Shape, Z-enabled was added for "POLYLINE" since this is the only one that can break.
					var projection = new ShapeDescription(geometryType, MapView.Active?.Map?.SpatialReference);
					if (zEnabled)
					{
						projection.HasZ = true;
					}

					var featureClass = new FeatureClassDescription(featureClassName, fieldDescriptions, projection);
					FeatureDatasetDescription featureDatasetDescription = null;
					// A named dataset must already exist in this geodatabase, for example one made
					// by CreateFeatureDataset, because its definition is looked up by name.
					if (!string.IsNullOrWhiteSpace(featureDatasetName))
					{
						featureDatasetDescription = new FeatureDatasetDescription(geodatabase.GetDefinition<FeatureDatasetDefinition>(featureDatasetName));
					}

					var schemaBuilder = new SchemaBuilder(geodatabase);
					if (featureDatasetDescription == null)
					{
						schemaBuilder.Create(featureClass);
					}
					else
					{
						schemaBuilder.Create(featureDatasetDescription, featureClass);
					}

					bool buildSucceeded  = schemaBuilder.Build();
					var errorList = schemaBuilder.ErrorMessages;
					if (!buildSucceeded)
					{
						if (errorList != null && errorList.Count > 0)
						{
							var errorString = string.Join(", ", errorList);

							Trace.WriteLine(errorString);
							EventLog.Write(EventType.Error, $"Creating FD/FC FAILED: {featureDatasetName}/{featureClassName}");
							EventLog.Write(EventType.Error, $"Creating FD/FC FAILED: {errorString}");

						}
						// This early return skips the "End" log entry written on the other paths.
						return null;
					}

					// The class is reopened after the build so the layer is created from the
					// stored dataset; the layer takes the class name.
					using var openedFeatureClass = geodatabase.OpenDataset<FeatureClass>(featureClassName);
					var flcp = new FeatureLayerCreationParams(openedFeatureClass)
					{
						// The FeatureClass will automatically be added to a new feature layer, and this is the name of that layer
						Name = featureClassName
					};

					featureLayer = LayerFactory.Instance.CreateLayer<FeatureLayer>(flcp, MapView.Active?.Map);

				}
			}
			catch (Exception ex)
			{
				// Exceptions leave featureLayer null, and the "End" entry is still logged.
				Trace.WriteLine(ex.Message);
			}

			EventLog.Write(EventType.Information, $"Creating FD/FC End: {featureDatasetName}/{featureClassName}");
			return featureLayer;

		}


		public async static Task DeleteAllFeatures(string layerPath, bool showAlert = false)
		{
			try
			{
				// With pending edits and showAlert set, the user is asked whether to save; the
				// dialog result's text is compared with "Yes".
				if (Project.Current.HasEdits)
				{
					if (showAlert)
					{
						string dialogResult = Convert.ToString(MessageBox.Show(Resources.PTBMsgEdit, Resources.PTBMsgSave, MessageBoxButton.YesNo, MessageBoxImage.Information));

						if (dialogResult == "Yes")
						{
							//Saving the changes
							await Project.Current.SaveEditsAsync();
						}
					}
				}

				var arguments = Geoprocessing.MakeValueArray(new List<object>
				{
					  layerPath
				}.ToArray());

				// Overwrite output is switched on for this tool run.
				var environments = Geoprocessing.MakeEnvironmentArray(overwriteoutput: true);


				var result = await Geoprocessing.ExecuteToolAsync("DeleteFeatures_management", arguments, environments);
				// After a successful delete, the project's edits are saved so the emptied layer is
				// persisted.
				if (!result.IsFailed)
				{
					// Saving the changes
					await Project.Current.SaveEditsAsync();
				}

			}
			catch (Exception)
			{
				// Any exception, including one from the save prompt, is reported to the user in a
				// dialog rather than thrown.
				MessageBox.Show(Resources.ErrorDeleteFailed, Resources.ClearingGridsToolsLabel);
			}
		}

		public static bool IsEditingEnabledRequired()
		{
			var editing = FrameworkApplication.FindModule("esri_editing_EditingModule") as IInternalEditingModule;
			// True only when the editing module is found, requires editing to be enabled, and
			// editing is currently off; a missing module gives false.
			return (editing is { IsEditingEnabledRequired: true, IsEditingEnabled: false });
		}

		/// <summary>
		/// Maps each distance unit to its symbol resource; values not listed give an empty string.
		/// </summary>
		internal static string GetDistanceTypeAbbreviation(DistanceTypes distanceType)
		{
			switch (distanceType)
			{
				case DistanceTypes.Feet:
					return Resources.LabelFeetUnitSymbol;

				case DistanceTypes.Kilometers:
					return Resources.LabelKilometersUnitSymbol;

				case DistanceTypes.Meters:
					return Resources.LabelMetersUnitSymbol;

				case DistanceTypes.Miles:
					return Resources.LabelMilesUnitSymbol;

				case DistanceTypes.NauticalMiles:
					return Resources.LabelNauticalMilesUnitSymbol;

				case DistanceTypes.Yards:
					return Resources.LabelYardsUnitSymbol;

				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Only degrees, mils and gradians have symbols; any other value gives an empty string.
		/// </summary>
		internal static string GetAngleTypeAbbreviation(AngularTypes angularType)
		{
			if (angularType == AngularTypes.Degrees)
				return Resources.LabelDegreesUnitSymbol;

			if (angularType == AngularTypes.Mils)
				return Resources.LabelMilsUnitSymbol;

			if (angularType == AngularTypes.Gradians)
				return Resources.LabelGradiansUnitSymbol;

			return string.Empty;
		}

		/// <summary>True when the layer's feature class is stored in a folder (a shapefile), whose object ids start at 0.</summary>
		internal static Task<bool> IsShapefile(FeatureLayer layer) =>
			QueuedTask.Run(() =>
			{
				// A null layer makes both values null, so the result is false; both objects are
				// disposed when the lambda ends.
				using var featureClass = layer?.GetFeatureClass();
				using var datastore = featureClass?.GetDatastore();
				return datastore is FileSystemDatastore;
			});

		/// <summary>Adds a feature with the geometry and one field's value; its object id, or -1 when the edit fails.</summary>
		internal static Task<long> AddFeatureOnLayer(FeatureLayer layer, Geometry geometry, string fieldName, string value) =>
			AddFeaturesOnLayer(layer, geometry, new Dictionary<string, object> { [fieldName] = value });

		/// <summary>Adds a feature with the geometry and the field values; its object id, or -1 when the edit fails.</summary>
		internal static async Task<long> AddFeaturesOnLayer(FeatureLayer layer, Geometry geometry, Dictionary<string, object> fieldValues)
		{
			long objectId = -1;
			// The feature class is fetched on the MCT and disposed at method end, after
			// ExecuteAsync, because the callback below uses it.
			using var featureClass = await QueuedTask.Run(() => layer.GetFeatureClass());
			var editOperation = new EditOperation { Name = "Add Feature" };
			// The callback runs only when ExecuteAsync executes the operation; objectId is
			// captured from it, so -1 stays if the row is never created.
			editOperation.Callback(context =>
			{
				using var buffer = featureClass.CreateRowBuffer();
				foreach (var fieldValue in fieldValues)
					buffer[fieldValue.Key] = fieldValue.Value;
				// The geometry is written after the supplied values, so an entry for the shape
				// field in fieldValues is overwritten.
				buffer[featureClass.GetDefinition().GetShapeField()] = geometry;
				using var row = featureClass.CreateRow(buffer);
				objectId = row.GetObjectID();
				// Invalidating the row refreshes its display after the edit.
				context.Invalidate(row);
			}, featureClass);
			return await editOperation.ExecuteAsync() ? objectId : -1;
		}

		/// <summary>Deletes the layer's feature of the object id.</summary>
		internal static async Task RemoveFeatureFromLayer(FeatureLayer layer, long objectId)
		{
			using var featureClass = await QueuedTask.Run(() => layer.GetFeatureClass());
			var editOperation = new EditOperation { Name = "Delete Feature" };
			editOperation.Callback(context =>
			{
				// Deletes through a filter holding just this object id, then invalidates the whole
				// class so the display refreshes.
				featureClass.DeleteRows(new QueryFilter { ObjectIDs = new[] { objectId } });
				context.Invalidate(featureClass);
			}, featureClass);
			// The operation's success flag is not returned, so callers cannot tell whether the
			// delete was applied.
			await editOperation.ExecuteAsync();
		}
	}
}
