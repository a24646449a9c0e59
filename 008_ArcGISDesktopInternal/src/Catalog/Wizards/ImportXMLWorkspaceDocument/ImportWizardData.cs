/*
 * Holds the state of the import XML workspace document wizard and runs its loading and import
 * steps. InitializeAsync loads configuration keywords for the target at ImportPath. Setting
 * XMLWorkspaceDocument to an existing .xml, .zip or .z file starts LoadNameMappings, which asks
 * ItemInfoHelper for new and existing names, fills ExistingNamesDictionary and builds one
 * NameMapping per accepted entry. Keywords must be loaded before name mappings, because
 * LoadNameMappings reads ConfigurationKeywords.Count. Each NameMapping reports target-name edits
 * back through NameMapping_NotifyTargetNameHasChanged, which recomputes database and grid
 * conflicts. ImportXMLWorkspaceDocument then passes the edited target names and keywords to the
 * import, and the wizard follows loading and errors through the Notify callbacks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Catalog.Wizards.ImportXMLWorkspaceDocument
{
	internal class ImportWizardData : ViewModelBase
	{
		private Item _projectItem;
		private string _xmlWorkspaceDocument;
		private bool _hasXMLFileErrors;
		private ObservableCollection<string> _configurationKeywords;
		/// <summary>
		/// Keyword-type value that LoadConfigurationKeywords keeps; entries with any other type are
		/// dropped.
		/// </summary>
		private static readonly string _generalConfigurationKeywordType = "1";
		private bool _loadingNameMappings;
		/// <summary>
		/// Incremented by each LoadNameMappings call; a load whose captured number no longer
		/// matches is outdated and must not touch the results or the loading flag.
		/// </summary>
		private int _nameMappingsLoadVersion;
		private ObservableCollection<NameMapping> _nameMappings;
		private string _errorMessage = string.Empty;

		internal ImportWizardData()
		{
			_xmlWorkspaceDocument = string.Empty;
			_hasXMLFileErrors = false;
			_loadingNameMappings = false;
			_nameMappings = new ObservableCollection<NameMapping>();
			ExistingNamesDictionary = new Dictionary<string, List<string>>();
			ImportOption = ImportOption.ImportDataAndSchema;
		}

		internal Item ProjectItem
		{
			get => _projectItem;
			set
			{
				// ImportPath is derived from ProjectItem, so bindings on it are refreshed when the
				// item changes.
				if (SetProperty(ref _projectItem, value))
				{
					NotifyPropertyChanged(nameof(ImportPath));
				}
			}
		}
		internal string ImportPath => ProjectItem?.Path ?? string.Empty;
		internal ImportOption ImportOption { get; set; }
		internal ObservableCollection<string> ConfigurationKeywords
		{
			get => _configurationKeywords; private set => SetProperty(ref _configurationKeywords, value);
		}
		internal string XMLWorkspaceDocument
		{
			get => _xmlWorkspaceDocument;
			set
			{
				if (SetProperty(ref _xmlWorkspaceDocument, value))
				{
					// Errors are cleared first because HasValidXMLWorkspaceDocument reports false
					// while HasXMLFileErrors is set, which would block loading the new file.
					HasXMLFileErrors = false;
					// The load is fire-and-forget through LoadNameMappingsAsync and is skipped
					// entirely while IsBrowseDialogRunning is true.
					if (HasValidXMLWorkspaceDocument && !IsBrowseDialogRunning)
					{
						LoadNameMappingsAsync(value);
					}
				}
			}
		}
		internal bool HasXMLFileErrors
		{
			get => _hasXMLFileErrors;
			// The wizard is told only when the flag actually changes.
			set { if (SetProperty(ref _hasXMLFileErrors, value)) NotifyHasXMLFileErrors?.Invoke(value); }
		}
		internal string ErrorMessage
		{
			// An empty stored message falls back to the generic invalid-document text.
			get => string.IsNullOrEmpty(_errorMessage) ? WizardsRes.InvalidXMLWorkspaceMessage : _errorMessage;
			set { if (SetProperty(ref _errorMessage, value)) NotifyErrorMessage?.Invoke(value); }
		}
		internal bool HasValidXMLWorkspaceDocument
		{
			get
			{
				var inputXML = XMLWorkspaceDocument;
				if (!HasXMLFileErrors && !string.IsNullOrEmpty(inputXML))
				{
					// The extension check is case-insensitive, so "Data.XML" passes; the file must
					// also exist on disk at the time of the call.
					if ((inputXML.EndsWith(".xml", StringComparison.OrdinalIgnoreCase) || 
						 inputXML.EndsWith(".zip", StringComparison.OrdinalIgnoreCase) ||
						 inputXML.EndsWith(".z", StringComparison.OrdinalIgnoreCase)) && File.Exists(inputXML))
					{
						return true;
					}
				}
				return false;
			}
		}
		internal bool IsBrowseDialogRunning { get; set; } = false;
		internal bool LoadingNameMappings { get => _loadingNameMappings; set => SetProperty(ref _loadingNameMappings, value); }
		/// <summary>
		/// Represents the name mappings/conflicts. These conflicts are between the targetGDB and the XML Workspace document. For conflicts within the grid, please reference NameMapping.HasGridNameConflictError.
		/// </summary>
		internal ObservableCollection<NameMapping> NameMappings => _nameMappings;
		/// <summary>
		/// Keyed by type label from GetType; values are existing target names with any dotted
		/// prefix removed. Filled by LoadNameMappings and read by UpdateHasNameConflictError.
		/// </summary>
		internal Dictionary<string, List<string>> ExistingNamesDictionary { get; private set; }
		internal Action<bool> NotifyHasXMLFileErrors { get; set; } // this is used to notify the wizard that errors have occured
		internal Action<string> NotifyErrorMessage { get; set; } // this is used to notify the wizard that errors have occured
		internal Action NotifyLoadingNameMappings { get; set; } // this is used to notify the wizard that name mappings are being loaded to disable the "Next" button
		internal Action<bool> NotifyNameMappingsHaveChangedAction { get; set; } // this is used to notify the wizard whether the name mapping errors have resolved or updated

		/// <summary>
		/// Needs a ProjectItem with a path; without one, no keywords are loaded.
		/// </summary>
		internal async Task InitializeAsync()
		{
			if (string.IsNullOrEmpty(ImportPath))
				return;

			await LoadConfigurationKeywords();
		}

		internal async Task LoadNameMappings(string xmlFile)
		{
			if (string.IsNullOrEmpty(xmlFile))
				return;
			
			// clear and reset all name mappings
			var loadVersion = ++_nameMappingsLoadVersion;
			// The version is captured before clearing so that a later call can supersede this one;
			// the grid is emptied and the wizard is told to reevaluate and that loading has
			// started.
			NameMappings.Clear();
			NotifyNameMappingsHaveChangedAction.Invoke(true);
			UpdateLoadingNameMappings(true);

			try
			{
				(var newNames, var existingNames) = await ItemInfoHelper.GetNameMappingsAsync(ProjectItem.ItemInfoValue, xmlFile);
				// A newer load has started meanwhile, so these results are outdated.
				if (loadVersion != _nameMappingsLoadVersion)
					return;
				// A null new-name list means the document could not be read, so the file is
				// flagged and no mappings are built.
				if (newNames == null)
				{
					HasXMLFileErrors = true;
					ErrorMessage = WizardsRes.InvalidXMLWorkspaceMessage;
					return;
				}

				// Build existing names dictionary
				if (existingNames != null)
				{
					// Each entry is "type,name"; for example "5,Transport.Roads" files "Roads"
					// under the feature class label. Entries with another field count are ignored.
					foreach (var existingName in existingNames)
					{
						string[] nameInfo = existingName.Split(",");
						if (nameInfo.Length == 2)
						{
							string type = GetType(nameInfo[0]); // get index value
							var targetName = nameInfo[1];

							// remove FDS name in front (if any)
							var lastSeparatorLocation = targetName.LastIndexOf('.');
							if (lastSeparatorLocation >= 0)
							{
								targetName = targetName.Substring(lastSeparatorLocation + 1);
							}

							if (ExistingNamesDictionary.TryGetValue(type, out var value))
							{
								value.Add(targetName);
							}
							else
							{
								ExistingNamesDictionary.Add(type, new List<string> { targetName });
							}
						}
					}
				}

				// Build list of name mappings
				if (newNames != null)
				{
					var id = 1;
					foreach (var newName in newNames)
					{
						string[] mapping = newName.Split(new char[] { ',' });
						// Each entry is "type,source,target,conflict"; rows with another field
						// count, or with a conflict field that is not a boolean, are skipped. IDs
						// run from 1 in the order the rows are kept.
						if (mapping.Length == 4 && bool.TryParse(mapping[3], out var conflict))
						{
							string type = GetType(mapping[0]);
                            // Only table, feature class and topology rows get the keyword list,
                            // and only when keywords were loaded; null makes the row report no
                            // keyword support.
                            var keywords = ConfigurationKeywords.Count > 0 &&
								(type.Trim().Equals(WizardsRes.TableLabel) ||
								type.Trim().Equals(WizardsRes.FeatureClassLabel) ||
								type.Trim().Equals(WizardsRes.TopologyLabel)) ? ConfigurationKeywords : null;
							// The row's callback lets each target-name edit rerun the conflict
							// checks against the whole grid.
							NameMappings.Add(new NameMapping(id++, type, mapping[1], mapping[2], conflict, ProjectItem.Name, keywords, NameMapping_NotifyTargetNameHasChanged));
						}
					}
				}

				NotifyNameMappingsHaveChangedAction?.Invoke(true);
				HasXMLFileErrors = false;
			}
			catch (COMException e)
			{
				// For this one COM result the native message is shown as is; every other failure
				// shows the generic invalid-document text.
				if(e.HResult == -2147212956)
                {
					ErrorMessage = e.Message;
				}
                else
                {
					ErrorMessage = WizardsRes.InvalidXMLWorkspaceMessage;
				}
				HasXMLFileErrors = true;
			}
			catch (Exception)
			{
				ErrorMessage = WizardsRes.InvalidXMLWorkspaceMessage;
				HasXMLFileErrors = true;
			}
			finally
			{
				// Only the newest load clears the loading flag, so an older load that finishes
				// late does not end the loading state while a newer one is running.
				if (loadVersion == _nameMappingsLoadVersion)
					UpdateLoadingNameMappings(false);
			}
		}

		/// <summary>
		/// Returns false without importing when the document is invalid or no mappings were loaded;
		/// also returns false when the import throws, after showing the error.
		/// </summary>
		internal async Task<bool> ImportXMLWorkspaceDocument()
		{
			if (!HasValidXMLWorkspaceDocument ||
				NameMappings == null || NameMappings.Count == 0)
			{
				return false;
			}

			using (var progressor = new ProgressDialog(string.Format(WizardsRes.ImportingProgressorMessage, NameMappings.Count), false))
			{
				try
				{
					progressor.Show();
					// Target names and keywords are passed as parallel arrays in grid order, so
					// index i in each belongs to the same mapping; the boolean selects a
					// schema-only import.
					await ItemInfoHelper.ImportWorkspaceXMLDocumentAsync(ProjectItem.ItemInfoValue, XMLWorkspaceDocument,
						ImportOption == ImportOption.ImportSchema,
						NameMappings.Select(m => m.TargetName).ToArray(), NameMappings.Select(m => m.ConfigKeyword).ToArray());
					return true;
				}
				catch (Exception ex)
				{
					DialogManager.ShowMessageBox(string.Format(WizardsRes.Error_ImportFailedMsg, ex.Message),
							WizardsRes.Title_ImportXMLWorkspaceDocument, MessageBoxButton.OK, MessageBoxImage.Error);
					return false;
				}
				finally
				{
					progressor.Hide();
				}
			}
		}

		/// <summary>
		/// Callback given to every NameMapping; the bool tells the wizard whether the row's initial
		/// conflict warning was just cleared.
		/// </summary>
		private void NameMapping_NotifyTargetNameHasChanged(NameMapping nameMapping, string originalTargetName, bool hasNameConflictWarningUpdated)
		{
			UpdateHasNameConflictError(nameMapping, originalTargetName);
			NotifyNameMappingsHaveChangedAction?.Invoke(hasNameConflictWarningUpdated);
		}

		private async Task LoadConfigurationKeywords()
		{
			var keywordInfos = await DatabaseConnectionManager.GetConfigKeywordListAsync(Project.Current.ID, ImportPath, Progressor.None);
			if (keywordInfos != null)
			{  // e.g. keywordType,keyword,isdefault
				var keywords = new ObservableCollection<string>();
				foreach (var keywordInfo in keywordInfos)
				{
					var info = keywordInfo.Split(',');
					// Only entries of the general keyword type are kept, and they are then sorted
					// alphabetically.
					if (info[0].Equals(_generalConfigurationKeywordType))
						keywords.Add(info[1]);
				}
				ConfigurationKeywords = new ObservableCollection<string>(
					keywords.OrderBy(i => i));
			}
			else
			{
				// An empty collection rather than null keeps the Count check in LoadNameMappings
				// usable.
				ConfigurationKeywords = new ObservableCollection<string>();
			}
		}

		/// <summary>
		/// async void lets the property setter start a load without awaiting it; errors raised
		/// inside the try block of LoadNameMappings are caught there.
		/// </summary>
		private async void LoadNameMappingsAsync(string xml)
		{
			await LoadNameMappings(xml);
		}

		private void UpdateLoadingNameMappings(bool newValue)
		{
			// The flag is set before notifying, so the wizard reads the new value in its callback.
			LoadingNameMappings = newValue;
			NotifyLoadingNameMappings?.Invoke();
		}

		private void UpdateHasNameConflictError(NameMapping nameMapping, string originalTargetName)
		{
			var newTargetName = nameMapping.TargetName;

			// updating whether nameMapping's name conflicts with an existing name in the database
			bool hasDatabaseNameConflict = false;
			if (!string.IsNullOrEmpty(newTargetName))
			{
				// Database conflicts compare case-insensitively against existing names of the same
				// type; an empty name never conflicts.
				ExistingNamesDictionary.TryGetValue(nameMapping.Type.Trim(), out var existingNames);
				if (existingNames != null)
					hasDatabaseNameConflict = existingNames.Any(name => string.Equals(name, newTargetName, StringComparison.OrdinalIgnoreCase));
			}

			// updating grid name mapping conflicts
			bool hasGridNameConflict = false;
			List<NameMapping> updateOtherNameMappings = new List<NameMapping>();
			// Other rows of the same type are compared: a row with the new name now conflicts, and
			// rows that held the old name are collected as possibly resolved.
			foreach (var mapping in NameMappings)
			{
				if (nameMapping.ID != mapping.ID && string.Equals(nameMapping.Type.Trim(), mapping.Type.Trim(), StringComparison.OrdinalIgnoreCase) == true)
				{
					if (string.Equals(newTargetName, mapping.TargetName, StringComparison.OrdinalIgnoreCase)) // if the target names the same, there is a name conflict in the grid
					{
						hasGridNameConflict = true;
						mapping.HasGridNameConflictError = true;
					}
					else if (string.Equals(originalTargetName, mapping.TargetName, StringComparison.OrdinalIgnoreCase)) // if target name changes and name conflict resolves, the other mappings might no longer have a conflict
					{
						updateOtherNameMappings.Add(mapping);
					}
				}
			}
			// The conflict is gone only when exactly one other row shared the old name. For
			// example, if B and C both still read "Roads" after A is renamed from "Roads", they
			// still clash with each other and stay flagged.
			if (updateOtherNameMappings.Count == 1)
				updateOtherNameMappings[0].HasGridNameConflictError = false;

			// These are set last so that the row's own flags reflect both checks; each setter also
			// recomputes HasNameError.
			nameMapping.HasDatabaseNameConflictError = hasDatabaseNameConflict;
			nameMapping.HasGridNameConflictError = hasGridNameConflict;
		}

		private string GetType(string typeFromNativeCode)
		{
			// The code is trimmed for parsing, but the result keeps the original surrounding
			// whitespace: " 5" becomes a space plus the feature class label, which is why callers
			// Trim before comparing.
			var timmedType = typeFromNativeCode.Trim();
			if (!int.TryParse(timmedType, out var typeEnumIndex) == true)
				return string.Empty; // no valid type

			var typeDescription = WizardsRes.UnknownLabel;

			switch (typeEnumIndex)
			{
				case 4: typeDescription = WizardsRes.FeatureDatasetLabel; break;
				case 5: typeDescription = WizardsRes.FeatureClassLabel; break;
				case 6: typeDescription = WizardsRes.PlanarGraphLabel; break;
				case 7: typeDescription = WizardsRes.GeometricNetworkLabel; break;
				case 8: typeDescription = WizardsRes.TopologyLabel; break;
				case 9: typeDescription = WizardsRes.TextLabel; break;
				case 10: typeDescription = WizardsRes.TableLabel; break;
				case 11: typeDescription = WizardsRes.RelationshipClassLabel; break;
				case 12: typeDescription = WizardsRes.RasterDatasetLabel; break;
				case 13: typeDescription = WizardsRes.RasterBandLabel; break;
				case 14: typeDescription = WizardsRes.TinLabel; break;
				case 15: typeDescription = WizardsRes.CadDrawingLabel; break;
				case 16: typeDescription = WizardsRes.RasterCatalogLabel; break;
				case 17: typeDescription = WizardsRes.ToolboxLabel; break;
				case 18: typeDescription = WizardsRes.ToolLabel; break;
				case 19: typeDescription = WizardsRes.NetworkDatasetLabel; break;
				case 20: typeDescription = WizardsRes.TerrainLabel; break;
				case 21: typeDescription = WizardsRes.RepresentationClassLabel; break;
				case 22: typeDescription = WizardsRes.CadastralFabricLabel; break;
				case 23: typeDescription = WizardsRes.SchematicDatasetLabel; break;
				case 24: typeDescription = WizardsRes.LocatorLabel; break;
				case 26: typeDescription = WizardsRes.MapLabel; break;
				case 27: typeDescription = WizardsRes.LayerLabel; break;
				case 28: typeDescription = WizardsRes.StyleLabel; break;
				case 29: typeDescription = WizardsRes.MosaicDatasetLabel; break;
				case 30: typeDescription = WizardsRes.LasDatasetLabel; break;
				case 31: typeDescription = WizardsRes.LayoutLabel; break;
				case 33: typeDescription = WizardsRes.UtilityNetworkLabel; break;
				case 34: typeDescription = WizardsRes.StandaloneTableLabel; break;
				case 35: typeDescription = WizardsRes.DiagramDatasetLabel; break;
				case 36: typeDescription = WizardsRes.DiagramFolderLabel; break;
				case 37: typeDescription = WizardsRes.NetworkDiagramLabel; break;
				case 38: typeDescription = WizardsRes.ParcelDatasetLabel; break;
				case 39: typeDescription = WizardsRes.StandaloneVideoLabel; break;
				case 40: typeDescription = WizardsRes.ReportLabel; break;
				case 41: typeDescription = WizardsRes.BIMFileLabel; break;
				case 42: typeDescription = WizardsRes.LocationReferencingDatasetLabel; break;
				case 43: typeDescription = WizardsRes.TraceNetworkLabel; break;
				case 44: typeDescription = WizardsRes.LinkChartLabel; break;
				case 45: typeDescription = WizardsRes.TimelineLabel; break;
				case 46: typeDescription = WizardsRes.KnowledgeGraphLabel; break;
				case 47: typeDescription = WizardsRes.InvestigationLabel; break;
				case 48: typeDescription = WizardsRes.PresentationLabel; break;

				case -1: typeDescription = WizardsRes.CodedValueDomainLabel; break;
				case -2: typeDescription = WizardsRes.RangeDomainLabel; break;
				// Unlisted codes give an empty type, as non-numeric input does.
				default:
					return string.Empty;
			}
			return typeFromNativeCode.Replace(timmedType, typeDescription);
		}
	}
}
