/*
 * Runs territory edits (lock, delete, rename, create, validate) for the modify-territories dock
 * pane and keeps its tables in step with solution, map and project events. Lock, delete, rename
 * and create mark the pane busy, await an operation object and, in a continuation, raise
 * property-change notifications and clear busy. OnShow subscribes to the events, guarded by the
 * map selection token. A change of active solution or level rebuilds the layers and grids on the
 * QueuedTask thread. Changes to the active, base or parent layer are debounced through delayed
 * invokers before the datasource is reloaded, and each sets view enablement from that layer's
 * connection status.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.TerritoryDesign.Controls;
using ArcGIS.Desktop.TerritoryDesign.LocalResources;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.TerritoryDesign.Events;
using System.Threading;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.TerritoryDesign.ViewModels
{
	internal partial class ModifyTerritoriesViewModel : DockPane
	{
		/// <summary>
		/// Locks or unlocks one territory, or its center when applyToCenter is set, found in the
		/// current datasource by its territory ID. It returns early on a null ID, on an ID with no
		/// row, or when the relevant flag already equals locked, so no operation or busy state is
		/// started.
		/// </summary>
		private async void ExecuteLockUnlock(object terrID, bool applyToCenter, bool locked)
		{
			if (terrID == null)
			{
				return;
			}
			DataTableSourceRow row = _CurrentDatasource.Rows.FirstOrDefault((DataTableSourceRow r) => r.IsEqualTerrID(terrID));
			if (row != null)
			{
				// Example: applyToCenter true and locked true on a row whose center is already
				// locked returns here.
				if ((applyToCenter ? row.IsCenterLocked : row.IsLockedTerritory) == locked)
				{
					return;
				}
				SetBusy(busy: true);
				SetLockStateToTerritoriesOperation lockOperation = new SetLockStateToTerritoriesOperation();
				TerritoryDesignSolution territoryDesignSolution = ActiveSolution;
				// Only this row's primary OID is sent, with applyToParent false, so the change
				// stays on this one territory at the level index _activeLevel.
				List<int> territoryOIDs = new List<int> { row.TerritoryPrimaryOID };
				int level = _activeLevel;
				// ContinueWith without options runs on success and on fault alike, so busy is
				// cleared either way.
				await lockOperation.Execute(territoryDesignSolution, territoryOIDs, level, applyToCenter, applyToParent: false, locked).ContinueWith(delegate
				{
					NotifyPropertyChanged("InfoMessage");
					SetBusy(busy: false);
				});
			}
		}

		private async void ExecuteDelete()
		{
			if (_selectedRow == null)
			{
				return;
			}
			List<int> deletedOIDs = new List<int>();
			// The OID is read under the collection lock that the drop-target handler also takes
			// while reading rows.
			lock (_territoryCollectionLockObject)
			{
				deletedOIDs.Add(_selectedRow.TerritoryPrimaryOID);
			}
			int activeLevel = _activeLevel;
			// _activeLevel is an index into Levels; the delete operation receives the level ID
			// stored at that index, not the index.
			int levelID = _currentSolution.Levels[activeLevel];
			// Nothing is deleted unless the user answers Yes.
			MessageBoxResult messageBoxResult = DialogManager.ShowMessageBox(CommandButtonsRes.DeleteTerritoryWarningMessage, ModifyTerritoriesViewRes.DeleteTerritoryToolTipHeader, MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
			if (messageBoxResult != MessageBoxResult.Yes)
			{
				return;
			}
			SetBusy(busy: true);
			DeleteTerritoriesOperation @operator = new DeleteTerritoriesOperation();
			TerritoryDesignSolution solution = _currentSolution;
			int level = levelID;
			int[] territoriesOIDs = deletedOIDs.ToArray();
			await @operator.Execute(solution, level, territoriesOIDs, bPreview: false).ContinueWith(delegate
			{
				NotifyPropertyChanged("InfoMessage");
				SetBusy(busy: false);
			});
		}

		/// <summary>
		/// Renames a territory and, once the operation finishes, clears busy and stores terrID in
		/// TerritoryIDToSelect. Unlike create and delete, it passes the level index _activeLevel
		/// rather than the level ID.
		/// </summary>
		private async void ExecuteRename(object terrID, string originalName, string newTerritoryName)
		{
			SetBusy(busy: true);
			RenameTerritoryOperation territoryOperator = new RenameTerritoryOperation();
			await territoryOperator.Execute(_currentSolution, _activeLevel, terrID, originalName, newTerritoryName).ContinueWith(delegate
			{
				SetBusy(busy: false);
				TerritoryIDToSelect = terrID;
			});
		}

		/// <summary>
		/// Creates a territory at the active level's ID. In the continuation, while the pane is
		/// still in the create-new process the selected row is cleared; otherwise the properties
		/// bound to that mode are re-raised. In both cases the operation's CreatedTerritoryID goes
		/// into TerritoryIDToSelect.
		/// </summary>
		public async void ExecuteCreate(string name)
		{
			int level = _currentSolution.Levels[_activeLevel];
			SetBusy(busy: true);
			CreateTerritoryOperation territoryOperator = new CreateTerritoryOperation();
			await territoryOperator.Execute(_currentSolution, level, name).ContinueWith(delegate
			{
				if (IsInCreateNewTerritoryProcess)
				{
					SelectedRow = null;
				}
				else
				{
					NotifyPropertyChanged("IsInCreateNewTerritoryProcess");
					NotifyPropertyChanged("IsTableMenuEnabled");
					NotifyPropertyChanged("ExtentFilterSupported");
					NotifyPropertyChanged("AdjacentFilterSupported");
					NotifyPropertyChanged("InfoMessage");
				}
				TerritoryIDToSelect = territoryOperator.CreatedTerritoryID;
				SetBusy(busy: false);
			});
		}

		/// <summary>
		/// ExecuteLockUnlock is async void and returns to this caller at its first await, so this
		/// catch only sees exceptions thrown before that point.
		/// </summary>
		public void ExecuteLockUnlockAsync(object terrID, bool applyToCenter, bool locked)
		{
			try
			{
				ExecuteLockUnlock(terrID, applyToCenter, locked);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Runs the ValidateTerritories_td geoprocessing tool for one level while a progress dialog
		/// is shown. The level parameter is composed on the QueuedTask thread inside
		/// HandlePermissionError; if it stays null the tool is not run. The tool gets the solution
		/// layer URI and that parameter, adds outputs to the map and records the run in history.
		/// </summary>
		public async Task ExecuteValidateAsync(TerritoryDesignSolution curSolution, int activeLevel)
		{
			try
			{
				using (ProgressDialog progressDlg = new ProgressDialog(ModifyTerritoriesViewRes.ValidatingTerritoriesProgressMessage, false))
				{
					progressDlg.Show();
					string gpParameter = await QueuedTask.Run(delegate
					{
						string levelParameter = null;
						TerritoryDesignModel.HandlePermissionError(delegate
						{
							levelParameter = TDButton.ComposeGPTDLevelParameterValue(curSolution.GetLevelName(curSolution.Levels[activeLevel]), activeLevel);
						});
						return levelParameter;
					}, TaskCreationOptions.None);
					if (gpParameter != null)
					{
						string[] strings = new string[2] { curSolution.SolutionLayerURI, gpParameter };
						await Geoprocessing.ExecuteToolAsync("ValidateTerritories_td", strings, null, null, null, GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.AddToHistory);
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Same pattern as ExecuteLockUnlockAsync: the catch covers only the synchronous part of
		/// ExecuteDelete, which includes the confirmation dialog.
		/// </summary>
		public void ExecuteDeleteAsync()
		{
			try
			{
				ExecuteDelete();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Activates the pane only if the dock pane manager finds it.
		/// </summary>
		public static void Show()
		{
			DockPane obj = FrameworkApplication.DockPaneManager.Find("esri_territorydesign_ModifyTerritories_Dockpane");
			obj?.Activate();
		}

		/// <summary>
		/// Activates the pane and runs its create command, only when the found pane is this view
		/// model type.
		/// </summary>
		public static void CreateTerritory()
		{
			DockPane dockPane = FrameworkApplication.DockPaneManager.Find("esri_territorydesign_ModifyTerritories_Dockpane");
			if (dockPane is ModifyTerritoriesViewModel modifyTerritoriesViewModel)
			{
				dockPane.Activate();
				modifyTerritoriesViewModel.CreateTerritoryCommand.Execute(null);
			}
		}

		/// <summary>
		/// Loads the model's active solution on activation while no solution is held yet.
		/// </summary>
		protected override void OnActivate(bool isActive)
		{
			if (isActive && _currentSolution == null)
			{
				Model_ActiveSolutionChangedAsync(TerritoryDesignModule.Model.ActiveSolution);
			}
			base.OnActivate(isActive);
		}

		/// <summary>
		/// Undo/redo goes to the active layer's map when a layer is set, else to the active map
		/// view's map; either can yield null.
		/// </summary>
		public override OperationManager OperationManager
		{
			get
			{
				if (_activeLayer != null)
				{
					return _activeLayer.Map?.OperationManager;
				}
				return MapView.Active?.Map?.OperationManager;
			}
		}

		protected override void OnHidden()
		{
			_Uninitialize();
			base.OnHidden();
		}

		/// <summary>
		/// A null _mapSelectionChangedToken marks the handlers as not yet attached;
		/// _SubscribeToMapSelectionChangedEvent sets it, so later calls skip this block while it
		/// stays set.
		/// </summary>
		protected override void OnShow(bool isVisible)
		{
			if (_mapSelectionChangedToken == null)
			{
				TerritoryDesignModule.Model.ActiveSolutionChanged += Model_ActiveSolutionChangedAsync;
				_SubscribeToMapSelectionChangedEvent();
				MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertyChanged);
				ViewerExtentChanged.Subscribe(OnMapExtentChanged);
				TDSolutionChangedEvent.Subscribe(OnTDSolutionChanged);
				TerritoriesReassignedEvent.Subscribe(OnTerritoriesReassigned);
				ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged);
				LayerFieldDescriptionChangedEvents.Subscribe(OnLayerFieldDescriptionChanged);
				ProjectClosingEvent.Subscribe(OnProjectClosing);
				ProjectCloseCanceledEvent.Subscribe(OnProjectCloseCanceled);
				ProjectClosedEvent.Subscribe(OnProjectClose);
				EditCompletedEvent.Subscribe(OnEditCompleted);
			}
			if (isVisible && _currentSolution == null)
			{
				Model_ActiveSolutionChangedAsync(TerritoryDesignModule.Model.ActiveSolution);
			}
			// Forecast updates run only while the pane is visible and are cancelled when it is
			// not.
			if (isVisible)
			{
				UpdateForecast();
			}
			else
			{
				CancelUpdateForecast();
			}
			base.OnShow(isVisible);
		}

		/// <summary>
		/// Moves the ActiveLevelChanged and DropTargetChanged handlers from the old solution to the
		/// new one before switching, so the old solution no longer drives this pane, then reloads
		/// with -1 to reset drill and filter state.
		/// </summary>
		private void Model_ActiveSolutionChangedAsync(TerritoryDesignSolution newSolution)
		{
			_doCancelEdit();
			if (_currentSolution != null)
			{
				_currentSolution.ActiveLevelChanged -= Solution_ActiveLevelChangedAsync;
				_currentSolution.DropTargetChanged -= Solution_DropTargetTerritoryChanged;
			}
			if (newSolution != null)
			{
				newSolution.ActiveLevelChanged += Solution_ActiveLevelChangedAsync;
				newSolution.DropTargetChanged += Solution_DropTargetTerritoryChanged;
			}
			_currentSolution = newSolution;
			Solution_ActiveLevelChangedAsync(-1);
		}

		/// <summary>
		/// Rebuilds the pane for a level. A negative level also resets the drill title, drill
		/// level, filters and saved pane states. On the QueuedTask it clears both tables and the
		/// selection, detaches from the old active layer, resolves the layers, reattaches, and
		/// refreshes the grid and selection.
		/// </summary>
		private async void _solutionActiveLevelChangedAsync(int activeLevel)
		{
			if (activeLevel < 0)
			{
				DrillTitle = string.Empty;
				DrillBackButtonTooltip = string.Empty;
				DrillLevel = 0;
				_filterByMapSelection = false;
				_filterSelectedOIDs = null;
				_filterParentID = null;
				paneStates.Clear();
				HasParents = false;
			}
			CancelUpdateForecast();
			_doCancelEdit();
			await QueuedTask.Run(delegate
			{
				SetBusy(busy: true);
				_selectedRow = null;
				_selectedRowBeforeFilter = null;
				_terrsData.Rows.Clear();
				_terrsData.Columns.Clear();
				_terrsDataAdv.Rows.Clear();
				_terrsDataAdv.Columns.Clear();
				// Detaching runs before _activeLayer is cleared, because ConnectToMapMemberEvents
				// acts on the current _activeLayer.
				ConnectToMapMemberEvents(connect: false);
				try
				{
					_baseLayer = null;
					_activeLayer = null;
					_parentLayer = null;
					if (_currentSolution != null && _currentSolution.Levels.Count() > 0)
					{
						_activeLevel = activeLevel;
						// An out-of-range index such as -1 falls back to the solution's
						// ActiveLevel; if that is also out of range, the else branch clears the
						// parent and centers flags.
						if (_activeLevel < 0 || _activeLevel >= _currentSolution.Levels.Count())
						{
							_activeLevel = _currentSolution.ActiveLevel;
						}
						if (_activeLevel >= 0 && _activeLevel < _currentSolution.Levels.Count())
						{
							// Example: with 3 levels, indexes 0 and 1 have a level above them,
							// index 2 does not.
							HasParents = _activeLevel < _currentSolution.Levels.Count - 1;
							if (_activeLevel > 0)
							{
								// The base layer is the level below (index - 1); the parent layer
								// is the level above (index + 1) and is loaded only when the
								// parent column is shown.
								_baseLayer = _currentSolution.GetLevelLayer(ETDTerritoryLayerType.esriTDTerritoryLevelPrimary, _activeLevel - 1) as FeatureLayer;
							}
							_activeLayer = _currentSolution.GetLevelLayer(ETDTerritoryLayerType.esriTDTerritoryLevelPrimary, _activeLevel) as FeatureLayer;
							if (HasParents && IsShowParentColumnOn)
							{
								_parentLayer = _currentSolution.GetLevelLayer(ETDTerritoryLayerType.esriTDTerritoryLevelPrimary, _activeLevel + 1) as FeatureLayer;
							}
							HasCentersLayer = _currentSolution.GetLevelLayer(ETDTerritoryLayerType.esriTDTerritoryCentersLayer, _activeLevel) != null;
						}
						else
						{
							HasParents = false;
							HasCentersLayer = false;
						}
					}
					NotifyPropertyChanged("HighLevel");
					NotifyPropertyChanged("ActiveLevelName");
					ConnectToMapMemberEvents(connect: true);
					_UpdateTerritoriesGrid();
					_UpdateCurrentSelection();
				}
				catch (Exception exception)
				{
					_ = exception.HResult;
				}
				// These notifications and clearing busy come after the try/catch, so they run even
				// if the rebuild throws.
				NotifyPropertyChanged("SelectedFeaturesLabel");
				NotifyPropertyChanged("InfoMessage");
				NotifyPropertyChanged("HasActiveLayer");
				_UpdateColumnsWidth();
				SetBusy(busy: false);
				NotifyPropertyChanged("ExtentFilterSupported");
				NotifyPropertyChanged("AdjacentFilterSupported");
			});
		}

		/// <summary>
		/// Passes -1 whatever level arrives, so each level change resets drill and filter state and
		/// takes the level from the solution's ActiveLevel.
		/// </summary>
		private void Solution_ActiveLevelChangedAsync(int activeLevel)
		{
			_solutionActiveLevelChangedAsync(-1);
		}

		/// <summary>
		/// Selects the row matching the drop target unless that territory is already selected. The
		/// row is looked up under the collection lock, then assigned on the UI thread through
		/// _dropTargetTerritoryChangedInvoker.
		/// </summary>
		private void Solution_DropTargetTerritoryChanged(TerritoryProperties dropTargetTerritory)
		{
			if (SelectedTerritory == null || SelectedTerritory.PrimaryOID != dropTargetTerritory.PrimaryOID)
			{
				DataTableSourceRow row = null;
				lock (_territoryCollectionLockObject)
				{
					row = _CurrentDatasource?.Rows?.FirstOrDefault((DataTableSourceRow r) => r.TerritoryPrimaryOID == dropTargetTerritory.PrimaryOID);
				}
				_dropTargetTerritoryChangedInvoker.Invoke(delegate
				{
					ArcGIS.Desktop.Internal.Mapping.Utilities.RunOnUIThread(delegate
					{
						SelectedRow = row;
					});
				});
			}
		}

		/// <summary>
		/// Stores the subscription token that OnShow checks. Each selection change cancels the
		/// forecast and, through the delayed invoker, refreshes the tables on the QueuedTask, or
		/// only the info message when no solution is loaded but a base layer is set.
		/// </summary>
		private void _SubscribeToMapSelectionChangedEvent()
		{
			_mapSelectionChangedToken = MapSelectionChangedEvent.Subscribe(async (MapSelectionChangedEventArgs e2) =>
			{
				await _mapSelectionChangedDelayedInvoker.Invoke(delegate
				{
					CancelUpdateForecast();
					_ = QueuedTask.Run(delegate
					{
						if (_currentSolution != null)
						{
							_UpdateTablesOnSelectionChangeAsync();
						}
						else if (_baseLayer != null)
						{
							NotifyPropertyChanged("InfoMessage");
						}
					});
				});
			}, false);
		}

		/// <summary>
		/// Closing stops forecast work and pending edits; if the close is cancelled,
		/// OnProjectCloseCanceled restarts the forecast.
		/// </summary>
		private Task OnProjectClosing(ProjectClosingEventArgs e)
		{
			CancelUpdateForecast();
			_doCancelEdit();
			return Task.CompletedTask;
		}

		private void OnProjectCloseCanceled(ProjectEventArgs obj)
		{
			UpdateForecast();
		}

		private void OnProjectClose(ProjectEventArgs eventArgs)
		{
			CancelUpdateForecast();
			_doCancelEdit();
		}

		/// <summary>
		/// Extent and adjacency filter availability depends on the active map view, so both are
		/// re-raised.
		/// </summary>
		private void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs args)
		{
			NotifyPropertyChanged("ExtentFilterSupported");
			NotifyPropertyChanged("AdjacentFilterSupported");
		}

		/// <summary>
		/// Reloads the datasource only when the changed fields belong to the active layer, matched
		/// by URI.
		/// </summary>
		private async void OnLayerFieldDescriptionChanged(LayerFieldDescriptionChangedEventsArgs args)
		{
			if (args == null || _activeLayer == null || !_activeLayer.URI.Equals(args.ParentLayer.URI))
			{
				return;
			}
			await _UpdateViewDatasourceChangesAsync(false);
		}

		/// <summary>
		/// Enabled is set on the QueuedTask, and callers do not wait for it.
		/// </summary>
		private void EnableView(bool enable)
		{
			QueuedTask.Run(delegate
			{
				Enabled = enable;
				NotifyPropertyChanged("HasActiveLayer");
			});
		}

		private void _CancelOperationsOnDatasourceChanged()
		{
			CancelUpdateForecast();
			_doCancelEdit();
		}

		/// <summary>
		/// Reacts only to data-related hints (attributes, data implementation, source definition,
		/// filter, source added). Each of the active, base and parent layers found among the
		/// changed members sets view enablement from its connection status, and a connected one
		/// triggers a debounced reload.
		/// </summary>
		private async void OnMapMemberPropertyChanged(MapMemberPropertiesChangedEventArgs obj)
		{
			FeatureLayer activeLayer = null;
			// A local copy of the field keeps every check below on one layer reference even if the
			// field is reassigned meanwhile.
			Interlocked.Exchange(ref activeLayer, _activeLayer);
			if (obj == null || activeLayer == null || obj.EventHints == null || obj.MapMembers == null)
			{
				return;
			}
			if (!(obj.EventHints.Contains(MapMemberEventHint.AttributesChanged) || obj.EventHints.Contains(MapMemberEventHint.DataImplemenationChange) || obj.EventHints.Contains(MapMemberEventHint.DataSourceDefinition) || obj.EventHints.Contains(MapMemberEventHint.FilterChanged) || obj.EventHints.Contains(MapMemberEventHint.DataSourceAdded)))
			{
				return;
			}
			if (obj.MapMembers.FirstOrDefault((MapMember lc) => lc.URI == activeLayer.URI) != null)
			{
				bool enable = activeLayer.ConnectionStatus == ConnectionStatus.Connected;
				if (enable)
				{
					// An active-layer change cancels pending base-layer and forecast invokers
					// before scheduling the full datasource reload.
					_baseDatasourceChangedDelayedInvoker.Cancel();
					_invalidateForecastDelayedInvoker.Cancel();
					_CancelOperationsOnDatasourceChanged();
					await _datasourceChangedDelayedInvoker.Invoke(delegate
					{
						OnDatasourceChangedAsync();
					});
				}
				EnableView(enable);
			}
			FeatureLayer baseLayer = null;
			Interlocked.Exchange(ref baseLayer, _baseLayer);
			if (baseLayer != null && obj.MapMembers.FirstOrDefault((MapMember lc) => lc.URI == baseLayer.URI) != null)
			{
				bool enable2 = baseLayer.ConnectionStatus == ConnectionStatus.Connected;
				// Skipped while a full datasource reload is already waiting; otherwise it only
				// recomputes parent territories for the selected base features.
				if (enable2 && !_datasourceChangedDelayedInvoker.IsWaiting)
				{
					_CancelOperationsOnDatasourceChanged();
					await _baseDatasourceChangedDelayedInvoker.Invoke(delegate
					{
						QueuedTask.Run(delegate
						{
							_UpdateSelectionParentTerrs(_SelectedBaseFeatures);
						});
					});
				}
				EnableView(enable2);
			}
			FeatureLayer parentLayer = null;
			Interlocked.Exchange(ref parentLayer, _parentLayer);
			if (parentLayer == null || obj.MapMembers.FirstOrDefault((MapMember lc) => lc.URI == parentLayer.URI) == null)
			{
				return;
			}
			bool enable3 = parentLayer.ConnectionStatus == ConnectionStatus.Connected;
			if (enable3 && !_datasourceChangedDelayedInvoker.IsWaiting)
			{
				_CancelOperationsOnDatasourceChanged();
				await _datasourceChangedDelayedInvoker.Invoke(delegate
				{
					OnDatasourceChangedAsync();
				});
			}
			EnableView(enable3);
		}

		/// <summary>
		/// _isConnectedToMapEvents keeps the PropertyChanged handler attached at most once; with no
		/// active layer nothing changes and the flag keeps its value.
		/// </summary>
		private void ConnectToMapMemberEvents(bool connect)
		{
			if (_activeLayer == null)
			{
				return;
			}
			if (connect)
			{
				if (!_isConnectedToMapEvents)
				{
					_activeLayer.PropertyChanged += OnMapMemberPropertyChanged;
					_isConnectedToMapEvents = true;
				}
			}
			else if (_isConnectedToMapEvents)
			{
				_activeLayer.PropertyChanged -= OnMapMemberPropertyChanged;
				_isConnectedToMapEvents = false;
			}
		}

		/// <summary>
		/// Fills the property-name fields once, and only after an active layer exists.
		/// </summary>
		private void LoadMapMemberPropertyNames()
		{
			if (!_mapMemberPropertyNamesLoaded && _activeLayer != null)
			{
				_mapMemberPropertyNamesLoaded = true;
				_mapMember_Name = "Name";
				_mapMember_ConnectionStatus = "ConnectionStatus";
			}
		}

		/// <summary>
		/// Ignores events while the active layer is missing or disconnected, and ignores Name
		/// changes. ConnectionStatus and DataConnection changes schedule a debounced datasource
		/// reload; IsEditable and every other property are ignored.
		/// </summary>
		private async void OnMapMemberPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (_activeLayer == null || e == null || _activeLayer.ConnectionStatus != ConnectionStatus.Connected)
			{
				return;
			}
			LoadMapMemberPropertyNames();
			if (_mapMember_Name == e.PropertyName)
			{
				return;
			}
			if (e.PropertyName == _mapMember_ConnectionStatus)
			{
				await _datasourceChangedDelayedInvoker.Invoke(delegate
				{
					OnDatasourceChangedAsync();
				});
			}
			else if (!(e.PropertyName == "IsEditable"))
			{
				if (e.PropertyName == "DataConnection")
				{
					await _datasourceChangedDelayedInvoker.Invoke(delegate
					{
						OnDatasourceChangedAsync();
					});
				}
			}
		}

		/// <summary>
		/// Refreshes an existing column's field index, display name (the field alias) and number
		/// format; DataFieldName and templates stay as they were.
		/// </summary>
		private void _UpdateColumn(DataTableSourceColumn column, int fldIndex, FieldDescription fd)
		{
			column.FieldDescriptionIndex = fldIndex;
			column.Name = fd.Alias;
			column.NumberFormat = fd.NumberFormat;
		}

		/// <summary>
		/// Builds a grid column: header text from the field alias, data from the field name,
		/// sorting on sortByProperty, and HeadColumn set to headColumnGuid.
		/// </summary>
		private DataTableSourceColumn _CreateColumn(int fldIndex, FieldDescription fd, bool isTDVaribale, string cellTemplate, string columnTemplate, string sortByProperty, Guid headColumnGuid)
		{
			return new DataTableSourceColumn
			{
				FieldDescriptionIndex = fldIndex,
				Name = fd.Alias,
				DataFieldName = fd.Name,
				NumberFormat = fd.NumberFormat,
				IsTDVariable = isTDVaribale,
				CellTemplate = cellTemplate,
				ColumnHeaderTemplate = columnTemplate,
				HeadColumn = headColumnGuid,
				SortInfo = 
				{
					DataPropertyName = sortByProperty
				}
			};
		}
	}
}
