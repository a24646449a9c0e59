/*
 * Loads aviation preference rows from a geodatabase connection into PreferenceModel objects, and
 * writes edits and deletions back through the charting service. CreateAsync opens the workspace
 * and picks the AIS_Preferences table, falling back to Preferences. It warns about other expected
 * datasets that are absent, then builds the instance and awaits InitializeAsync, which fills the
 * shared _preferences list. Callers read and extend that list through GetPreferences,
 * CreateNewPreference and AddPreference, and HasEdits, HasErrors and CanSave summarize its models.
 * SaveChangesAsync sends the edited rows and a delete clause in one service call, then commits the
 * models and rebuilds the module's cached abbreviate-annotation preferences.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Aviation.Models.Preferences;
using ArcGIS.Desktop.Aviation.Resources;
using ArcGIS.Desktop.Aviation.Utilities;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using Newtonsoft.Json;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Aviation.Models.Preferences
{
	internal class AviationPreferences
	{
		private const int Version = 2;

		private AviationWorkspace _Workspace;
		private string _dataConnectionXML;
		private List<PreferenceModel> _preferences;
		private string _preferencesTable;
		/// <summary>
		/// Key under which SaveChangesAsync clears and refills the module's abbreviate-annotation
		/// cache for this workspace.
		/// </summary>
		public string _workspaceDescription;

		/// <summary>
		/// Filled by LoadPreferencesAsync with the ObjectIDs of rows that had no JSON; it stays
		/// empty when every row has JSON.
		/// </summary>
		public string LoadingErrorMessage { get; set; } = "";

		/// <summary>
		/// Private, so instances come only from CreateAsync; _preferences stays null until
		/// InitializeAsync has completed.
		/// </summary>
		private AviationPreferences(string dataConnectionXML, AviationWorkspace workspace, string sWorkspaceDescription)
		{
			_dataConnectionXML = dataConnectionXML;
			_Workspace = workspace;
			_workspaceDescription = sWorkspaceDescription;
		}

		/// <summary>
		/// Must finish before any member that reads _preferences runs; the table name is kept
		/// because SaveChangesAsync passes it to the service.
		/// </summary>
		private async Task InitializeAsync(string preferenceTable, INativePropertySet preferencesPropertySet)
		{
			_preferencesTable = preferenceTable;
			_preferences = await LoadPreferencesAsync(preferencesPropertySet);
		}

		/// <summary>
		/// Initializes the AviationPreferences object asynchronously with preferences from the given connection.
		/// </summary>
		public static async Task<AviationPreferences> CreateAsync(string dataConnectionXML, string sWorkspaceDescription)
		{
			// Aviation Workspace retrieval including only Preferences values and somewhat relevant datasets
			AviationWorkspace aviationWorkspace = await AviationWorkspace.InitializeAsync(new AviationWorkspaceProperties()
			{
				DataConnection = dataConnectionXML,
				RetrieveDatasets = true,
				DatasetRetrievalType = dsRetrievalType.All,
				DatasetProperties =
				{
					new AviationDatasetProperties("Airspace")
					{
						RetrieveFields = true,
						FieldProperties = new List<AviationDatasetFieldProperties>()
						{
							new AviationDatasetFieldProperties("TYPE_CODE")
							{
								RetrieveCodes = true
							}
						}
					},
					new AviationDatasetProperties("ATSRoute")
					{
						RetrieveFields = true
					},
					new AviationDatasetProperties("ATSRoute_C")
					{
						RetrieveFields = true
					},
					new AviationDatasetProperties("AIS_Preferences")
					{
						RetrieveFieldValues = true
					},
					new AviationDatasetProperties("Preferences")
					{
						RetrieveFieldValues = true
					}
				}
			});

			string tableName;
			// AIS_Preferences wins when both tables have value sets; only when neither exists does
			// creation throw, so callers of CreateAsync must handle that exception.
			if (aviationWorkspace.ContainsDatasetValuesPropertySet("AIS_Preferences"))
			{
				tableName = "AIS_Preferences";
			}
			else if (aviationWorkspace.ContainsDatasetValuesPropertySet("Preferences"))
			{
				tableName = "Preferences";
			}
			else
			{
				throw new Exception(PreferencesPaneResource.DatabaseMissingPreferences);
			}

			List<string> missingRequiredTables = aviationWorkspace.MissingExpectedDatasets;
			// Both preference table names are removed because only one of them is needed, so a
			// database holding just AIS_Preferences gets no warning about Preferences.
			missingRequiredTables.Remove("AIS_Preferences");
			missingRequiredTables.Remove("Preferences");
			if (missingRequiredTables.Count > 0)
			{
				string minimumRequiredWarning = $"{PreferencesPaneResource.Err_ExpectedTablesMissing} {String.Join("\n", missingRequiredTables)}\n";
				string recommendedTableWarning = PreferencesPaneResource.Err_ExpectedTablesMissingDescription;
				// The warning is informational; creation continues with whatever datasets exist.
				MessageBox.Show($"{minimumRequiredWarning}\n{recommendedTableWarning}", PreferencesPaneResource.Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
			}

			// Assume the preferences dataset since it is required
			AviationPreferences preferences = new AviationPreferences(dataConnectionXML, aviationWorkspace, sWorkspaceDescription);
			// tableName was only chosen when this value set exists, so the lookup returns the set
			// for the chosen table.
			INativePropertySet preferenceDatasetPropertySet = aviationWorkspace.GetDatasetValuesPropertySet(tableName);

			await preferences.InitializeAsync(tableName, preferenceDatasetPropertySet);

			return preferences;
		}

		/// <summary>
		/// A deleted model counts as an edit even with no field changes, so a delete alone enables
		/// saving.
		/// </summary>
		public bool HasEdits => _preferences.Any(p => p.IsEdited || p.Deleted);
		/// <summary>
		/// Deleted models are skipped so an incomplete preference can be removed without first
		/// being completed.
		/// </summary>
		public bool HasErrors => _preferences.Any(x => !x.IsComplete && !x.Deleted);
		public bool CanSave => HasEdits && !HasErrors;

		public bool LoadingError { get; set; }
		public AviationWorkspace Workspace => _Workspace;

		public List<PreferenceModel> GetPreferences()
		{
			return _preferences;
		}

		public PreferenceModel CreateNewPreference(PreferenceType type)
		{
			// The new model joins the list at once, so HasErrors counts it for as long as it fails
			// CheckIfComplete.
			PreferenceModel preference = PreferenceFactory.CreatePreference(type);
			_preferences.Add(preference);
			return preference;
		}

		/// <summary>
		/// Add a preference that comes from outside the preferences pane
		/// </summary>
		public void AddPreference(PreferenceModel preference)
		{
			_preferences.Add(preference);
		}

		/// <summary>
		/// Returns false without calling the service when any live preference is incomplete; it
		/// also returns false when the service reports failure or when any step throws, and the
		/// exception is swallowed.
		/// </summary>
		public async Task<bool> SaveChangesAsync()
		{
			if (!HasErrors)
			{
				try
				{
					bool succeeded = true;
					string errorMessage = string.Empty;
					// Flattens each model into the service's row shape, joining Tags with
					// semicolons and re-serializing the model to JSON.
					Func<List<PreferenceModel>, List<PreferenceStruct>> models_to_struct = (List<PreferenceModel> models) => 
					{
						List<PreferenceStruct> prefs = new List<PreferenceStruct>();
						foreach (PreferenceModel preference in models)
						{
							prefs.Add(new PreferenceStruct()
							{
								objectID = preference.OID,
								Name = preference.Name,
								Description = preference.Description,
								JSON = PreferenceFactory.SerializePreference(preference),
								Tags = string.Join(';', preference.Tags),
								Type = preference.Type.ToString()
							});
						}
						return prefs;
					};

					List<string> deletedPreferenceIDs = _preferences.Where(p => p.Deleted).Select(p => p.OID.ToString()).ToList();
					// Example: deleted OIDs 4 and 9 give "ObjectID in (4,9)"; with nothing deleted
					// the clause is an empty string.
					string deleteQuery = deletedPreferenceIDs.Count() > 0 ? "ObjectID in (" + string.Join(',', deletedPreferenceIDs) + ")" : "";

					List<PreferenceModel> editedPrefs = _preferences.Where(p => p.IsEdited).ToList();
					
					List<PreferenceModel> deletedPrefs = _preferences.Where(p => p.Deleted).ToList();
					// Runs on the QueuedTask thread; success and message come back through the ref
					// locals captured by the lambda, and the result maps preference names to
					// property sets holding an "OID" value.
					INativePropertySet results = await QueuedTask.Run(() =>
					{
						return AviationModule.AviationChartingService.SavePreferences(_dataConnectionXML, _preferencesTable, models_to_struct(editedPrefs).ToArray(), editedPrefs.Count, deleteQuery, ref succeeded, ref errorMessage);
					});

					// On failure no model is committed or removed, so the edits stay pending for
					// another attempt.
					if (!succeeded) 
					{
						return false;
					}

					// Have the models accept their edits and save the new OID that was passed back.
					foreach (PreferenceModel preference in editedPrefs)
					{
						// Assign new object ID to new records
						if (preference.OID == -1)
						{
							// A new row whose name is absent from the results is skipped, keeping
							// OID -1 and its pending edits.
							if (!results.ContainsKey(preference.Name))
							{
								continue;
							}
							INativePropertySet pref = results.GetValue(preference.Name) as INativePropertySet;
							long objectID = Convert.ToInt64(pref.GetValue("OID"));
							preference.OID = objectID;
						}

						// AcceptEdits copies the current values, including the OID just assigned,
						// into the originals, so IsEdited becomes false.
						preference.AcceptEdits();
					}

					// Rows deleted on the server leave the list so they are not sent again.
					_preferences.RemoveAll(p => deletedPrefs.Contains(p));

					// The cache is cleared first and then refilled from the abbreviate-annotation
					// models still in the list, so it reflects what was just saved.
					AviationModule.This.ClearCachedAbbreviateAnnotationPreferences(_workspaceDescription);
					List<PreferenceModel> abbreviateAnnoPrefs = _preferences.Where(p => p.Type == PreferenceType.AbbreviateAnnotation).ToList();
					foreach (PreferenceModel preference in abbreviateAnnoPrefs)
					{
						if (!preference.Deleted)
						{
							AviationModule.This.CacheAbbreviateAnnotationPreferences(_workspaceDescription, PreferenceFactory.SerializePreference(preference), PreferenceType.AbbreviateAnnotation.ToString());
						}
					}

					return true;
				}
				catch
				{
					return false;
				}
			}
			return false;
		}

		/// <summary>
		/// Each entry is one table row keyed by its ObjectID as a string, whose value set holds
		/// "description" and "json".
		/// </summary>
		private async Task<List<PreferenceModel>> LoadPreferencesAsync(INativePropertySet nativePropertySet)
		{
			List<PreferenceModel> _Preferences = new List<PreferenceModel>();
			List<PreferenceModel> summaryTablePrefsTemp = new List<PreferenceModel>();
			List<string> ipErrorList = new List<string>();

			await QueuedTask.Run(() =>
			{
				// Retrieve Preference colum values
				int prefRows = nativePropertySet.Count();

				for (int i = 0; i < prefRows; i++)
				{
					nativePropertySet.GetKeyValue(i, out string key, out object valuePropSet);
					string description = Utils.GetPropSetValue(valuePropSet, "description");
					string jsonString = Utils.GetPropSetValue(valuePropSet, "json");
					long objectID = Convert.ToInt64(key);

					// Rows with no JSON are reported in the error message; rows for which the
					// factory returns null are dropped without a report.
					if (String.IsNullOrEmpty(jsonString))
					{
						ipErrorList.Add($"[ObjectID {objectID}]");
						continue;
					}
					PreferenceModel model = PreferenceFactory.LoadPreference(jsonString);

					if (model != null)
					{
						model.Description = description;
						// These setters go through CacheFieldValue, so on a model that has not yet
						// cached these fields they become originals rather than edits.
						model.OID = objectID;

						// Order summary preferences last in case they are dependent on another preference
						if (model.Type != PreferenceType.SummaryTable)
							_Preferences.Add(model);
						else
							summaryTablePrefsTemp.Add(model);
					}
				}
				// Example: rows A (SummaryTable), B and C end up in the order B, C, A.
				_Preferences.AddRange(summaryTablePrefsTemp);
			});

			if (ipErrorList.Count > 0)
			{
				// The flag and message are only set here, never reset.
				LoadingError = true;
				LoadingErrorMessage = $"{PreferencesPaneResource.ErrorLoadingPreference} {string.Join(", ", ipErrorList.ToArray())}";
			}

			return _Preferences;
		}

		private async Task SaveEdits(List<PreferenceModel> edits)
		{
			List<PreferenceStruct> editedPrefStructs = new List<PreferenceStruct>();
			List<PreferenceModel> editedPrefs = _preferences.Where(p => p.IsEdited)
				.ToList();

			foreach (PreferenceModel preference in editedPrefs)
			{
				editedPrefStructs.Add(new PreferenceStruct()
				{
					objectID = preference.OID,
					Name = preference.Name,
					Description = preference.Description,
					JSON = PreferenceFactory.SerializePreference(preference),
					Tags = string.Join(';', preference.Tags),
					Type = preference.Type.ToString()
				});
			}
			bool succeeded = true;
			string errorMessage = "";
			await QueuedTask.Run(() =>
			{
				return AviationModule.AviationChartingService.SavePreferences(_dataConnectionXML, _preferencesTable, editedPrefStructs.ToArray(), editedPrefStructs.Count, null, ref succeeded, ref errorMessage);
			});
		}

		private async Task SaveDeletions(List<PreferenceModel> deletes)
		{
			List<long> deletedPreferenceIDs = deletes.Select(m => m.OID).ToList();
			string deleteWhere = $"ObjectID IN ({String.Join(',', deletedPreferenceIDs)}";
		}
	}
}
