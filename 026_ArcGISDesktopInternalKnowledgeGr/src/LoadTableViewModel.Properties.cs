/*
 * Backs the load-table pane with bindable properties that store a value and raise
 * NotifyPropertyChanged, plus the operations that change the import setup: adding entities and
 * properties, picking a source table, saving and switching load configurations, showing import
 * messages and moving between pages. The _hasProcessChanges flag is set by edits such as the
 * missing-value options and new properties, and cleared once a table is loaded or a configuration
 * is saved. Switching configurations checks that flag and may ask the user to save first. Import
 * progress and type-name confirmation can arrive off the UI thread, so their work is sent through
 * the application dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.Dialogs;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using DataTable = System.Data.DataTable;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// The Load tabular data (CSV,XLSX) by changing CIM attributes in an investigation pane viewModel...
	/// </summary>
	public partial class LoadTableViewModel : Pane, IContentsProvider, IDisposable
	{
		/// <summary>
		/// The setter ignores a null value except for refreshing the welcome message. With no
		/// source table loaded, it only stores the name. With a table loaded and unsaved changes on
		/// real entities, it asks the user, outside test mode, whether to save. Cancelling that
		/// dialog keeps the old name. Otherwise the new name is stored and
		/// ActivateLoadConfigurationAsync(true) applies it.
		/// </summary>
		public string  SelectedSourceLoadConfigurationName
		{
			get => _selectedSourceLoadConfigurationName;
			set
			{
				if (value != null)
				{
					if (_sourceTableDefinition == null)
						_selectedSourceLoadConfigurationName = value;
					else
					{
						if ((_hasProcessChanges) && HasProcessData)
						{
							if (!FrameworkApplication.TestMode)
							{
								// With no current configuration name there is nothing to
								// overwrite, so the save dialog asks for a new or existing name
								// before the switch.
								if (String.IsNullOrEmpty(_selectedSourceLoadConfigurationName))
								{
									LoadConfigurationViewModel loadConfigurationViewModel = new LoadConfigurationViewModel(false, false);
									DialogManager.ShowDialog(loadConfigurationViewModel);

									if (loadConfigurationViewModel.DialogResult.GetValueOrDefault())
									{
										if (loadConfigurationViewModel.IsSaved)
										{
											var saveViewModel = new SaveConfigurationViewModel(
												string.Empty,
												_sourceLoadConfigurationNames.Where(name => !string.IsNullOrEmpty(name)).ToList());
											DialogManager.ShowDialog(saveViewModel);

											if (saveViewModel.DialogResult.GetValueOrDefault())
											{
												var targetConfigurationName = saveViewModel.IsNewConfiguration
													? saveViewModel.NewConfigurationName
													: saveViewModel.ConfigurationName;
												// A setter cannot await, so the switch runs in the
												// awaiter's completion callback after the save
												// finishes. Until then the notifications at the end
												// of the setter report the old name, and the
												// callback raises the change again with the new one.
												PersistLoadConfiguration(targetConfigurationName).GetAwaiter().OnCompleted(() =>
												{
													HasProcessChanges = false;
													_selectedSourceLoadConfigurationName = value;
													ActivateLoadConfigurationAsync(true);
													NotifyPropertyChanged("SelectedSourceLoadConfigurationName");
												});
											}
										}
										else
										{
											_selectedSourceLoadConfigurationName = value;
											ActivateLoadConfigurationAsync(true);
										}
									}
								}
								else
								{
									LoadConfigurationViewModel loadViewModel = new LoadConfigurationViewModel(false, false);
									DialogManager.ShowDialog(loadViewModel);
									if (loadViewModel.DialogResult.GetValueOrDefault())
									{
										if (loadViewModel.IsSaved)
										{
											// The current configuration has a name, so the pending
											// changes are written back under that same name before
											// switching.
											PersistLoadConfiguration(_selectedSourceLoadConfigurationName).GetAwaiter().OnCompleted(() =>
											{
												HasProcessChanges = false;
												_selectedSourceLoadConfigurationName = value;
												ActivateLoadConfigurationAsync(true);
												NotifyPropertyChanged("SelectedSourceLoadConfigurationName");
											});
										}
										else
										{
											_selectedSourceLoadConfigurationName = value;
											ActivateLoadConfigurationAsync(true);
										}
                                    }
								}
							}
							else
							{
								// In test mode no dialog is shown, and the switch happens without
								// saving.
								_selectedSourceLoadConfigurationName = value;
								ActivateLoadConfigurationAsync(true);
							}
						}
						else
						{
							 _selectedSourceLoadConfigurationName = value;
							ActivateLoadConfigurationAsync(true);
						}
					}
					
				}
				// This reads the stored field, which still holds the old name while a save is
				// pending or after the dialog was cancelled. The extra welcome text therefore
				// follows the name actually in effect.
				if (String.IsNullOrEmpty(_selectedSourceLoadConfigurationName))
				{
					_userMessageWelcomePage = Resources.Ltp_UserMessageWelcomePage + "\n" + Resources.Ltp_AdditionalUserMessageWelcomePage;
				}
				else
				{
					_userMessageWelcomePage = Resources.Ltp_UserMessageWelcomePage ?? "";
                }

				NotifyPropertyChanged("SelectedSourceLoadConfigurationName");
				NotifyPropertyChanged("UserMessageWelcomePage");
			}
		}

		public bool DisplayResultInNewLinkChart
		{
			get => _displayResultInNewLinkChart;
			set
			{
				_displayResultInNewLinkChart = value;
				NotifyPropertyChanged("DisplayResultInNewLinkChart");
			}
		}

		public bool ShowSystemProperties
		{
			get => _showSystemProperties;
			set
			{
				_showSystemProperties = value;
				NotifyPropertyChanged("ShowSystemProperties");
				// The entity collection is copied with ToList before iterating, and a null
				// collection is treated as empty.
				foreach (EntityInfoModel entity in _entities?.ToList() ?? new List<EntityInfoModel>())
					entity.ShowSystemProperties = _showSystemProperties;

				foreach (RelationshipInfoModel relationshipInfoModel in _validRelationships)
				{
					relationshipInfoModel.ShowSystemProperties = _showSystemProperties;
				}
			}
		}

		/// <summary>
		/// A null value is a mixed state. It is only stored and reported, never pushed down to the
		/// properties.
		/// </summary>
		public bool? UseAllPropertiesForMerge
		{
			get => _useAllPopertiesForMerge;
			set
			{
				_useAllPopertiesForMerge = value;
				NotifyPropertyChanged("UseAllPropertiesForMerge");

				// _isProcessingProperties stops the loop from starting again if changing a
				// property's Use4Merge leads back into this setter. Placeholder rows are never
				// changed.
				if (_useAllPopertiesForMerge.HasValue && !_isProcessingProperties)
				{
					_isProcessingProperties = true;
					foreach (PropertyInfoModel propertyInfo in _itemProperties)
					{
						if (!propertyInfo.IsPlaceholder)
							propertyInfo.Use4Merge = _useAllPopertiesForMerge.Value;
					}
					_isProcessingProperties = false;
				}
			}
		}

		public bool IsMergeOnPropertiesEnabled
		{
			get => _isMergeOnPropertiesEnabled;
			set
			{
				_isMergeOnPropertiesEnabled = value;
				NotifyPropertyChanged("IsMergeOnPropertiesEnabled");
			}
		}

		public bool IsGlobalMergeOnPropertiesEnabled
		{
			get => _isGlobalMergeOnPropertiesEnabled;
			set
			{
				_isGlobalMergeOnPropertiesEnabled = value;
				NotifyPropertyChanged("IsGlobalMergeOnPropertiesEnabled");
			}
		}

		public string ToolRunWarningMessage
		{
			get => _toolRunWarningMessage;
			set
			{
				_toolRunWarningMessage = value;
				NotifyPropertyChanged("ToolRunWarningMessage");
			}
		}

		public bool CanRunImport
		{
			get => _canRunImport;
			set
			{
				_canRunImport = value;
				NotifyPropertyChanged("CanRunImport");
			}
		}

		public bool ShowToolRunWarningMessage
		{
			get => _showToolRunWarningMessage;
			set
			{
				_showToolRunWarningMessage = value;
				NotifyPropertyChanged("ShowToolRunWarningMessage");
			}
		}

		/// <summary>
		/// Both dictionaries are returned as the view model's own instances, so changes made by a
		/// caller affect this view model directly.
		/// </summary>
		public Dictionary<string, List<GraphPropertyInfoModel>> EntityTypeModels => _entityTypeModels;

		public Dictionary<string, List<GraphPropertyInfoModel>> RelationshipTypeModels => _relationshipTypeModels;

		public bool IsSourceLoadConfigurationSelectionOpen
		{
			get => _isSourceLoadConfigurationSelectionOpen;
			set
			{
				_isSourceLoadConfigurationSelectionOpen = value;
				NotifyPropertyChanged("IsSourceLoadConfigurationSelectionOpen");
			}
		}

		public SaveEditsMessageControlManager SaveEditsControlManager => _saveEditsControlManager;

		public LoadTableDragDropHandler DragDropHandler => _dragDropHandler;
		public ExternalLoadTableDropHandler ExternalDropHandler => _externalDropHandler;

		public string UserMessageWelcomePage => _userMessageWelcomePage;

		public bool CurrentGeometryTypeTrigger
		{
			get => _currentGeometryTypeTrigger;
			set
			{
				_currentGeometryTypeTrigger = value;
				NotifyPropertyChanged("CurrentGeometryTypeTrigger");
			}
		}

		public bool HasProcessChanges
		{
			get => _hasProcessChanges;
			set
			{
				_hasProcessChanges = value;
				NotifyPropertyChanged("HasProcessChanges");
				// Every change to the flag re-checks whether loading or saving a configuration is
				// currently allowed.
				ValidateCanLoadSaveConfiguration();
			}
		}

		/// <summary>
		/// Only non-placeholder entities count, so a list that holds only placeholders reports no
		/// data. A switch of configuration then needs no save prompt.
		/// </summary>
		public bool HasProcessData => _entities.Any(ent => !ent.IsPlaceholder);

		public bool HasValidConfigurations => _sourceLoadConfigurationNames.Any(config => !String.IsNullOrEmpty(config));

		/// <summary>
		/// Builds the "navigate back to" caption for the page that opened the settings. The
		/// provenance caption is used only when provenance is supported. An index matching no page
		/// yields an empty string.
		/// </summary>
		public string SettingsNavigationSource
		{
			get
			{
				string result = String.Empty;
				if (_settingsNavigationSourceIndex == _welcomePageId)
				{
					result = string.Format(Resources.Ltp_NavigateBackwardTo, Resources.Ltp_WelcomePageCaption);
				}
				else if (_settingsNavigationSourceIndex == _entitiesPageId)
				{
					result = string.Format(Resources.Ltp_NavigateBackwardTo, Resources.Ltp_EntitiesPageCaption);
				}
				else if (_settingsNavigationSourceIndex == _relationshipsPageId)
				{
					result = string.Format(Resources.Ltp_NavigateBackwardTo, Resources.Ltp_RelationshipsPageCaption);
				}
				else if (_settingsNavigationSourceIndex == _propertiesPageId)
				{
					result = string.Format(Resources.Ltp_NavigateBackwardTo, Resources.Ltp_PropertiesPageCaption);
				}
				else if (_settingsNavigationSourceIndex == _spatialsPageId)
				{
					result = string.Format(Resources.Ltp_NavigateBackwardTo, Resources.Ltp_SpatialPageCaption);
				}
				else if (_settingsNavigationSourceIndex == _provenancesPageId && _isProvenanceSupported)
				{
					result = string.Format(Resources.Ltp_NavigateBackwardTo, Resources.Ltp_ProvenancePageCaption);
				}
				else if (_settingsNavigationSourceIndex == _reviewRunPageId)
				{
					result = string.Format(Resources.Ltp_NavigateBackwardTo, Resources.Ltp_ReviewRunPageCaption);
				}
				return result;
			}
		}

		public bool MissingValuesCreateItemOnAllMissing
		{
			get => _missingValuesCreateItemOnAllMissing;
			set
			{
				_missingValuesCreateItemOnAllMissing = value;
				NotifyPropertyChanged("MissingValuesCreateItemOnAllMissing");
				// Each missing-value option marks the process as changed, so a later switch of
				// configuration offers to save.
				HasProcessChanges = true;
			}
		}

		public bool MissingValuesOverwriteWithMissingValues
		{
			get => _missingValuesOverwriteWithMissingValues;
			set
			{
				_missingValuesOverwriteWithMissingValues = value;
				NotifyPropertyChanged("MissingValuesOverwriteWithMissingValues");
				HasProcessChanges = true;
			}
		}

		public bool MissingValuesCreateItemWithMergeProperties
		{
			get => _missingValuesCreateItemWithMergeProperties;
			set
			{
				_missingValuesCreateItemWithMergeProperties = value;
				NotifyPropertyChanged("MissingValuesCreateItemWithMergeProperties");
				// Merging an item with merge properties cannot stay on while creating one is off.
				// It is cleared through its public setter, so it is also reported and flagged.
				if (!_missingValuesCreateItemWithMergeProperties)
					MissingValuesMergeItemWithMergeProperties = false;
				HasProcessChanges = true;
			}
		}

		public bool MissingValuesMergeItemWithMergeProperties
		{
			get => _missingValuesMergeItemWithMergeProperties;
			set
			{
				_missingValuesMergeItemWithMergeProperties = value;
				NotifyPropertyChanged("MissingValuesMergeItemWithMergeProperties");
				HasProcessChanges = true;
			}
		}

		public ObservableCollection<UnitInfoModel> Units => _units;

		/// <summary>
		/// This function adds a new entity as default entity with a index
		/// </summary>
		/// <param name="index">index where the entity should be placed</param>
		/// <param name="importColumn">import column information</param>
		public EntityInfoModel AddEntity(int index, ImportColumnInfoModel importColumn)
		{
			// The new entity's name starts from the import column's name, or from an empty string
			// when there is no column. GenerateUniqueName makes it distinct from the names already
			// in the list.
			var existingEntities = _entities.Select(ent => ent.Name).ToList();
			var entityName = importColumn?.Name ?? string.Empty;

			EntityInfoModel defaultEntity = new EntityInfoModel(_associatedKnowledgeGraph.InvestigationCimPath, _reservedSystemPropertyNames)
			{
				Name = Utilities.GenerateUniqueName(entityName, existingEntities),
				DefaultPropertySource = importColumn
			};
			// Will track any change in the observable collection
			defaultEntity.PropertyChanged += EntityInfoOnPropertyChanged;

			// An index at or past the end is clamped to Count - 1, so the entity goes before the
			// current last item instead of being appended. For example, with 3 entities and index
			// 5, it is inserted at 2 and the old last item moves to 3. The collection must already
			// hold at least one item, because an empty one gives index -1.
			if (index >= _entities.Count)
			{
				index = _entities.Count - 1;
			}
			_entities.Insert(index, defaultEntity);

			// Add provenance element if available
			if (_isProvenanceSupported)
			{
				// When provenance is supported, the entity gets one system ID property for each
				// reserved system ID name.
				foreach (var systemProperty in _reservedSystemIdPropertyNames)
				{
					PropertyInfoModel systemIdProperty =
					new PropertyInfoModel(_associatedKnowledgeGraph.InvestigationCimPath, _reservedSystemPropertyNames, _allowedSystemProperties)
					{
						IsSystemProperty = true,
						Name = systemProperty,
					};
					defaultEntity.SystemProperties.Add(systemIdProperty);
				}
			}

			// Navigation and page errors are re-evaluated because the entity count affects which
			// pages are usable.
			ValidatePageNavigation();
			ValidatePageErrors();

			return defaultEntity;
		}

		/// <summary>
		/// This function adds a property with a index and checks if it is inline with the rest of the properties
		/// </summary>
		/// <param name="index">index where the property should be placed</param>
		/// <param name="property">property which should be added</param>
		public void AddProperty(int index, PropertyInfoModel property)
		{
			// A named property that matches the data model cache takes the cached name and field
			// type, and its type is locked. A name that is still new afterwards is registered in
			// the cache. An unnamed property skips the cache.
			if (!string.IsNullOrEmpty(property.Name))
			{
				var cachedProperty = GetExistingPropertyFromDataModelCache(property.Name);
				if (cachedProperty != null)
				{
					property.Name = cachedProperty.Name;
					property.IsNewProperty = false;
					property.FieldType = cachedProperty.Type;
					property.CanEditFieldType = false;
				}

				if (property.IsNewProperty)
				{
					UpdateDataModelCache(property.Name, property.FieldType, false);
				}
			}
			// A property bound to a source column is offered the original names of the non-spatial
			// columns and then revalidated against them.
			if (!string.IsNullOrEmpty(property.SourceColumnName))
			{
				property.AvailableColumnNames =
			   new ObservableCollection<string>(_nonSpatialColumns.Select(ac => ac.OriginalName));
				property.RefreshValidation();
			}
			property.PropertyChanged += PropertyInfoOnPropertyChanged;
			_itemProperties.Insert(index, property);

			// After insertion, duplicates, the merge check-all state and column usage are
			// re-checked. The column view is refreshed and the column selection is cleared.
			// RefreshProperties is flipped so its value always changes and bindings see an update.
			AddedProperty = property;
			CheckPropertyDuplicates();
			ValidateUseAllPropertiesForMergeState();
			ValidateColumnUsage();
			_columnsView.Refresh();
			_selectedColumns.Clear();
			ValidatePageErrors();
			HasProcessChanges = true;
			RefreshProperties = !_refreshProperties;
		}

		/// <summary>
		/// _isProcessingSourceTable makes a second call that arrives during a selection return at
		/// once, without waiting or queuing.
		/// </summary>
		public async Task SelectSourceTableAsync(string catalogPath = null, string formerSourceTableName = null)
		{
			if (!_isProcessingSourceTable)
			{
				_isProcessingSourceTable = true;

				bool proceed = true;
				// The reset warning appears only when a table is already loaded. Answering No
				// keeps the current import untouched.
				if (!String.IsNullOrEmpty(_sourceTableLocation) && !FrameworkApplication.TestMode)
				{
					proceed = MessageBox.Show(Resources.Ltp_LoadDataProcessResetWarning,
						Resources.Ltp_DialogSelectSourceTableCaption, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes;
				}

				if (proceed)
				{
					// Without a path, the browse dialog runs, and a path is taken only from
					// exactly one selected item. In test mode without a path, nothing is loaded.
					if (!FrameworkApplication.TestMode && string.IsNullOrEmpty(catalogPath))
					{
						var browse = CreateBrowseDialog();
						var browseResult = BrowseDialog.ShowDialog(browse);
						if (browseResult.HasValue && browseResult.Value && browse.SelectedItems.Count() == 1)
						{
							var selectedItem = browse.SelectedItems.FirstOrDefault() as IItemInternal;
							if (selectedItem != null)
								catalogPath = selectedItem.ItemInfoValue.catalogPath;
						}
					}

					if (!string.IsNullOrEmpty(catalogPath))
					{
						ToggleBusyState(true, Resources.Ltp_LoadingTableDefinition);
						var deTable = await RetrieveTableInformationFromService(catalogPath);
						if (deTable != null)
						{
							// A table with duplicate field names is rejected before any reset, so
							// the previous import state stays intact. Only the displayed name is
							// restored.
							if (!CheckHasFieldNameDuplicatesInSourceTable(deTable))
							{
								// The old import is reset before the new definition is stored and
								// its columns built. The alias name is shown when present,
								// otherwise the table name.
								ResetImportProcess();
								_sourceTableDefinition = deTable;
								CreateColumnDefinitionsFromDeTable(deTable);
								SourceTableLocation = catalogPath;
								_sourceTableName = !string.IsNullOrWhiteSpace(deTable.AliasName) ? deTable.AliasName : deTable.Name;
								NotifyPropertyChanged("SourceTableName");
								// A configuration that is already selected is reapplied to the new
								// table's columns.
								if (!string.IsNullOrEmpty(_selectedSourceLoadConfigurationName))
								{
									await ActivateLoadConfigurationAsync(true);
								}

								// A freshly loaded table, even with a configuration applied,
								// starts with no unsaved changes.
								HasProcessChanges = false;
							}
							else
							{
								if (!FrameworkApplication.TestMode)
								{
									MessageBox.Show(Resources.Ltp_SourceTableDuplicateFieldNamesErrorMessage,
										Resources.Ltp_ImportErrorCaption, MessageBoxButton.OK, MessageBoxImage.Warning);
								}

								_sourceTableName = formerSourceTableName;
								NotifyPropertyChanged("SourceTableName");
							}
						}
						else
						{
							if (!FrameworkApplication.TestMode)
							{
								MessageBox.Show(Resources.Ltp_FailedImportMessage + " " + catalogPath + ".",
									Resources.Ltp_ImportErrorCaption, MessageBoxButton.OK, MessageBoxImage.Warning);
							}
							_sourceTableName = formerSourceTableName;
							NotifyPropertyChanged("SourceTableName");
						}

						// The busy state is cleared on both the success and failure paths once a
						// path was tried.
						ValidatePageNavigation();
						ToggleBusyState(false, String.Empty);

					}
				}
				else if (!string.IsNullOrEmpty(formerSourceTableName))
				{
					_sourceTableName = formerSourceTableName;
					NotifyPropertyChanged("SourceTableName");
				}
				_isProcessingSourceTable = false;
			}
        }

		public void NotifyImportProgress(long rowsProcessed, long totalRows, string errorsSinceLastCall)
		{
			// The row counts are written on the calling thread. Only the message parsing is queued
			// with BeginInvoke, so the caller does not wait and _errorMessages is changed on the
			// UI thread.
			_importProgress.CurrentRowsCount = rowsProcessed;
			_importProgress.TotalRowsCount = totalRows;

			void memberAction()
			{
				if (!string.IsNullOrEmpty(errorsSinceLastCall))
				{
					var lines = errorsSinceLastCall.Split(new[]
					{
						'\n'
					}, StringSplitOptions.RemoveEmptyEntries);

					foreach (var line in lines)
					{
						// Each non-empty line is read as "Type|Message". For example, "Warning|Row
						// 5 skipped" becomes a warning with text "Row 5 skipped", and
						// "Information|..." becomes info. Any other prefix becomes an error. A
						// line with no '|' or starting with '|' becomes an error with the whole
						// line as its text.
						var type = line.IndexOf('|');
						MessageInfoModel messageInfo;
						if (type > 0)
						{
							var typeMsg = line.Substring(0, type);
							messageInfo = new MessageInfoModel
							{
								MessageType = typeMsg == "Warning" ? MessageType.Warning :
									typeMsg == "Information" ? MessageType.Info : MessageType.Error,
								Message = line.Substring(type + 1)
							};
						}
						else
							messageInfo = new MessageInfoModel
							{
								MessageType = MessageType.Error,
								Message = line
							};

						// Any warning line sets _hasImportWarnings, which is never reset here.
						if (messageInfo.MessageType == MessageType.Warning)
							_hasImportWarnings = true;

						_errorMessages.Add(messageInfo);
					}
				}
			}

			Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)memberAction);
		}

		/// <summary>
		/// Test mode confirms automatically. Otherwise Dispatcher.Invoke blocks the caller until
		/// the dialog on the UI thread closes, and a null DialogResult counts as false.
		/// </summary>
		internal bool NotifyConfirmTypeNamesAndContinue(object[] columns, string[] values, string[] names)
		{
			if (FrameworkApplication.TestMode)
				return true;

			ConfirmTypeNamesViewModel vm = null;
			Application.Current.Dispatcher.Invoke(() =>
			{
				vm = new ConfirmTypeNamesViewModel(columns, values, names);
				DialogManager.ShowDialog(vm);
			});

			return vm?.DialogResult ?? false;
		}

		/// <summary>
		/// Load one of the data load configurations
		/// </summary>
		public async void LoadDataLoadingConfiguration()
		{
			// Check loaded configuration information
			bool hasProceed = true;
			// With unsaved changes on real data, cancelling the dialog aborts the load. Choosing
			// to save continues only if SaveDataLoadingConfigurationAsCurrent returns true.
			// Choosing not to save continues without saving.
			if (_hasProcessChanges && HasProcessData && !FrameworkApplication.TestMode)
			{
				LoadConfigurationViewModel loadViewModel = new LoadConfigurationViewModel(false, false);
				DialogManager.ShowDialog(loadViewModel);
				if (loadViewModel.DialogResult.GetValueOrDefault())
				{
					if (loadViewModel.IsSaved)
						hasProceed = await SaveDataLoadingConfigurationAsCurrent();
				}
				else
					hasProceed = false;
			}

			// Load new configuration
			if (hasProceed)
			{
				// The backing field is cleared directly, which skips the setter's prompt and
				// activation. The current source table's columns are rebuilt after the reset, so
				// the table stays loaded while the user picks a configuration on the welcome page.
				_selectedSourceLoadConfigurationName = string.Empty;
				NotifyPropertyChanged("SelectedSourceLoadConfigurationName");
				ResetImportProcess();
				if (_sourceTableDefinition != null)
					CreateColumnDefinitionsFromDeTable(_sourceTableDefinition);
				SelectedPage = _welcomePageId;
				IsSourceLoadConfigurationSelectionOpen = true;
			}
		}

		/// <summary>
		/// Save load configuration in background (control)
		/// </summary>
		public async Task<bool> SaveDataLoadingConfigurationAsCurrent()
		{
			// Returns false only when the save dialog is cancelled. In test mode with no selected
			// name it returns true without saving anything.
			bool result = true;
			if (!string.IsNullOrEmpty(_selectedSourceLoadConfigurationName))
			{
				await PersistLoadConfiguration(_selectedSourceLoadConfigurationName);
				HasProcessChanges = false;
			}
			else if (!FrameworkApplication.TestMode)
			{
				var saveViewModel = new SaveConfigurationViewModel(
					string.Empty,
					_sourceLoadConfigurationNames.Where(name => !string.IsNullOrEmpty(name)).ToList());
				DialogManager.ShowDialog(saveViewModel);

				if (saveViewModel.DialogResult.GetValueOrDefault())
				{
					var targetConfigurationName = saveViewModel.IsNewConfiguration
						? saveViewModel.NewConfigurationName
						: saveViewModel.ConfigurationName;
					await PersistLoadConfiguration(targetConfigurationName);

					// HasProcessChanges is cleared before the name is set. The setter then
					// switches without prompting and activates the configuration that was just
					// saved.
					HasProcessChanges = false;
					_resetPageNavigationOnReset = false;
					SelectedSourceLoadConfigurationName = targetConfigurationName;
				}
				else
					result = false;
			}
			return result;
		}

		/// <summary>
		/// Save load configuration in background (save as new / save as)
		/// </summary>
		public async void SaveDataLoadingConfigurationAsNew()
		{
			// Always asks for a name, even when a configuration is selected, and does nothing in
			// test mode.
			if (!FrameworkApplication.TestMode)
			{
				var saveViewModel = new SaveConfigurationViewModel(
					string.Empty,
					_sourceLoadConfigurationNames.Where(name => !string.IsNullOrEmpty(name)).ToList());
				DialogManager.ShowDialog(saveViewModel);

				if (saveViewModel.DialogResult.GetValueOrDefault())
				{
					var targetConfigurationName = saveViewModel.IsNewConfiguration
						? saveViewModel.NewConfigurationName
						: saveViewModel.ConfigurationName;
					await PersistLoadConfiguration(targetConfigurationName);
					HasProcessChanges = false;
					_resetPageNavigationOnReset = false;
					SelectedSourceLoadConfigurationName = targetConfigurationName;
				}
			}
		}

		public void ShowReviewAndRunPage()
		{
			// The review page is selected only if it exists and is enabled. Otherwise the call has
			// no effect.
			if (_pages.Count > _reviewRunPageId && _pages[_reviewRunPageId].IsEnabled)
				SelectedPage = _reviewRunPageId;
		}

		internal void ConfigureMultipleTypeLookup(EntityInfoModel entity, MultipleTypeLookupInfoModel multipleTypeLookup, bool refreshPageValidation, bool resetTypeLookupError)
		{
			// The entity's type switches to lookup mode whatever the argument, and its display
			// name becomes the multiple-type-lookup caption.
			entity.Type.MultipleTypeLookup = multipleTypeLookup;
			entity.Type.NameValueSource = PropertyValueSourceType.IsTypeLookup;
			entity.Type.Name = Resources.Ltp_MultipleTypeLookupCaption;
			if (resetTypeLookupError)
				entity.Type.HasTypeLookupError = false;

			// With a null lookup, only the type fields change, and the spatial and provenance
			// pages are not prepared again.
			if (entity.Type.MultipleTypeLookup != null)
			{
				// Without a default type name the entity's properties are removed. With one, they
				// are kept but none is used as a merge key.
				if (string.IsNullOrEmpty(entity.Type.MultipleTypeLookup.DefaultTypeName))
				{
					entity.Properties.Clear();
				}
				else
				{
					Utilities.ForEach(entity.Properties, prop =>
					{
						prop.Use4Merge = false;
					});
				}

				lock (_entityTypesSync)
				{
					var newEntityType = entity.Type.MultipleTypeLookup.DefaultTypeName;
					// The default type is added only if no known type matches it once '*' is
					// stripped and case is ignored. It is stored with a '*' prefix and an empty
					// property model list. For example, with "Person" known, "person" adds
					// nothing, while "Vehicle" adds "*Vehicle".
					if (!string.IsNullOrEmpty(newEntityType) &&
						!_entityTypes.Any(et => string.Equals(et.Replace("*", ""), newEntityType.Replace("*", ""), StringComparison.CurrentCultureIgnoreCase)))
					{
						var newEntityTypeTemplate = "*" + newEntityType.Replace("*", "");
						if (!_entityTypes.Contains(newEntityTypeTemplate))
						{
							_entityTypes.Add(newEntityTypeTemplate);
							if (!_entityTypeModels.ContainsKey(newEntityTypeTemplate))
								_entityTypeModels.Add(newEntityTypeTemplate, new List<GraphPropertyInfoModel>());
						}
					}
				}
				// Trigger preparation of spatial and provenance page
				PrepareSpatialsPage();
				if (_isProvenanceSupported)
					PrepareProvenancesPage();
			}

			// Passing false skips the navigation and page error checks, leaving them to the
			// caller.
			if (refreshPageValidation)
			{
				ValidatePageNavigation();
				ValidatePageErrors();
			}
		}

		#region Command Implementation

		public ICommand BrowseSourceTableCommand
		{
			// Each command is created on first access and cached in its field. Browsing is always
			// enabled.
			get { return _browseSourceTableCommand ?? (_browseSourceTableCommand = new RelayCommand(async () =>
			{
				await SelectSourceTableAsync();
			}, () => { return true; }, true, true)); }
		}

		public ICommand NavigateBackCommand
		{
			get { return _navigateBackCommand ?? (_navigateBackCommand = new RelayCommand(() =>
			{
				// Enabled only when a previous page exists and is enabled.
				SelectedPage--;
			}, () => { return _selectedPage > 0 && _pages[_selectedPage - 1].IsEnabled; }, true, true)); }
		}

		public ICommand NavigateBackToSourceCommand
		{
			get { return _navigateBackToSourceCommand ?? (_navigateBackToSourceCommand = new RelayCommand(() =>
				{
					// Returns to the page that opened the settings, enabled only when that index
					// is in range, above the first page's check, and the page is enabled.
					SelectedPage = _settingsNavigationSourceIndex;
				}, () => { return _selectedPage > 0 && _pages.Count > _settingsNavigationSourceIndex && _pages[_settingsNavigationSourceIndex].IsEnabled; }, true, true)); }
		}
		#endregion Command Implementation
	}
}
