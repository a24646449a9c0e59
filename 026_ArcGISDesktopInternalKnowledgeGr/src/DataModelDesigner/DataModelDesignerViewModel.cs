using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;
using yWorks.Graph;
using yWorks.Geometry;
using CollectionViewSource = System.Windows.Data.CollectionViewSource;
using MapView = ArcGIS.Desktop.Mapping.MapView;
using System.Xml.Serialization;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelDesigner
{
	/// <summary>
	/// View model to control the <see cref="DataModelDesignerView"/>.
	/// </summary>
	public partial class DataModelDesignerViewModel : ViewStatePane, IContentsProvider, ISupportGraphControlCommands, IKnowledgeGraphDataModelPane
	{
		#region Event handling

		// *** DataModelVisualization ***

		// handler for TOC selection changes
		private void OnDataModelVisualizationSelectionChanged(DataModelVisualizationSelectionChangedEventArgs args)
		{
			try
			{
				// Only events for this pane's service that flow from the contents panel to the
				// graph are applied. All other events are ignored here.
				if (_serviceURI == args.ServiceURI && args.SynchronizationDirection == SelectionSynchronizationDirection.ToView)
				{
					// This stays set while the contents panel selection is pushed onto the graph.
					// It is cleared after EvaluateSelection.
					_isProcessingTocSelection = true;

					// clean up previous selection
					foreach (EntityTypeInfo entity in _selectedEntities)
					{
						entity.IsSelected = false;
					}
					foreach (RelationshipTypeGroupInfo relationshipGroup in _selectedRelationshipGroups)
					{
						foreach (RelationshipTypeInfo relationship in relationshipGroup.Relationships)
						{
							relationship.IsSelected = false;
						}
					}
					_selectedEntities.Clear();
					_selectedRelationshipGroups.Clear();

					// Collect all relationship types in a relationship that need to be selected because they are endpoint types
					List<RelationshipTypeInfo> endpointRelationships = new List<RelationshipTypeInfo>();
					// Collect all paths that do not end with an endpoint type, to select children of endpoints later
					List<List<(DataModelItemType Type, string Name, object Instance)>> selectedChildPaths = new List<List<(DataModelItemType Type, string Name, object Instance)>>();

					// Each path is a chain of (Type, Name, Instance) items, such as entity type >
					// property. A path with neither an entity type nor a relationship type selects
					// nothing in the graph.
					foreach (List<(DataModelItemType Type, string Name, object Instance)> path in args.Paths)
					{
						EntityTypeInfo selectedEntity = null;
						RelationshipTypeGroupInfo selectedRelationshipGroup = null;

						// path selects entity type
						if (path.Any(path => path.Type == DataModelItemType.EntityType))
						{
							var entityItem = path.FirstOrDefault(path => path.Type == DataModelItemType.EntityType);

							// A non-null Instance must match both by name and by reference, which
							// tells apart types that share a name. Without an Instance, the first
							// type with that name is taken.
							if (entityItem.Instance != null)
							{
								selectedEntity = _currentConfiguration.QueryEntityType(ent => ent.Name == entityItem.Name && ent == entityItem.Instance);
							}
							else
							{
								selectedEntity = _currentConfiguration.QueryEntityType(ent => ent.Name == entityItem.Name);
							}

							// select only entities without children, otherwise select the children
							if (selectedEntity != null && path.IndexOf(entityItem) < path.Count - 1)
							{
								selectedChildPaths.Add(path);
							}
						}
						else if (path.Any(path => path.Type == DataModelItemType.RelationshipType))
						{
							var relationshipItem = path.FirstOrDefault(path => path.Type == DataModelItemType.RelationshipType);

							if (relationshipItem.Instance != null)
							{
								selectedRelationshipGroup = _currentConfiguration.QueryRelationshipTypeGroup(rg => rg.Name == relationshipItem.Name && rg == relationshipItem.Instance);
							}
							else
							{
								selectedRelationshipGroup = _currentConfiguration.QueryRelationshipTypeGroup(rg => rg.Name == relationshipItem.Name);
							}

							// select only relationship type groups without selected children, otherwise select the children
							if (selectedRelationshipGroup != null)
							{
								// Paths that go below the group, such as to a property or an
								// endpoint, are kept for child selection as well.
								if (path.IndexOf(relationshipItem) < path.Count - 1)
								{
									selectedChildPaths.Add(path);
								}

								// check if endpoints are selected
								if (path.Any(path => path.Type == DataModelItemType.Endpoint))
								{
									var endpointItem = path.FirstOrDefault(path => path.Type == DataModelItemType.Endpoint);
									RelationshipTypeInfo endpointRelationship = null;

									// An endpoint with an Instance is matched by reference only.
									// Without one, it falls back to the first relationship type
									// with that name.
									if (endpointItem.Instance != null)
									{
										endpointRelationship = _currentConfiguration.QueryRelationshipType(rel => rel == endpointItem.Instance);
									}
									else
									{
										endpointRelationship = _currentConfiguration.QueryRelationshipType(rel => rel.Name == endpointItem.Name);
									}

									// The same endpoint may appear in several paths, so it is
									// added only once.
									if (endpointRelationship != null && !endpointRelationships.Contains(endpointRelationship))
									{
										endpointRelationships.Add(endpointRelationship);
									}
								}
							}
						}

						// add selected entity to list of selected entities
						if (selectedEntity != null && !_selectedEntities.Contains(selectedEntity))
						{
							_selectedEntities.Add(selectedEntity);
						}
						// add selected relationship to list of selected relationships
						if (selectedRelationshipGroup != null && !_selectedRelationshipGroups.Contains(selectedRelationshipGroup))
						{
							_selectedRelationshipGroups.Add(selectedRelationshipGroup);
						}
					}

					// apply selection to the graph
					foreach (EntityTypeInfo entity in _selectedEntities)
					{
						entity.IsSelected = true;
					}

					foreach (RelationshipTypeGroupInfo relationshipGroup in _selectedRelationshipGroups)
					{
						foreach (RelationshipTypeInfo relationship in relationshipGroup.Relationships)
						{
							// If no path named an endpoint, every relationship in each selected
							// group is selected. Once any path names an endpoint, only the named
							// endpoints are selected, across all groups. For example, a group with
							// 3 relationships and one named endpoint ends up with 1 relationship
							// selected.
							if (endpointRelationships.Count == 0 || endpointRelationships.Contains(relationship))
							{
								relationship.IsSelected = true;
							}
						}
					}

					// The graph control only picks up the new IsSelected flags when it is told to
					// refresh.
					if (_graphControlCallback != null)
					{
						_graphControlCallback.Invoke(GraphControlCommand.RefreshSelection, null);
					}

					// evaluate and update the details lists
					EvaluateSelection(selectedChildPaths, showWarnings: false);
					_isProcessingTocSelection = false;

					SetProjectDirtyState();
					CheckCommandStates();
					CheckToolbarStates();
				}
			}
			catch (Exception ex)
			{
				// Failures are only traced. The handler never throws back into the event
				// publisher.
				System.Diagnostics.Trace.WriteLine("Failed to apply selection: " + ex.Message);
			}
		}

		// *** Framework ***

		// handler for ProApp pane changes
		private void OnActivePaneChanged(PaneEventArgs args)
		{
			if (args.IncomingPane == this)
			{
				// Updates that arrive while this pane is inactive are deferred until it is
				// activated. Each flag is cleared before its refresh runs, so the refresh is not
				// repeated.
				if (_hasPendingDataModelUpdate)
				{
					_hasPendingDataModelUpdate = false;
					RefreshDataModelOnUserResponse(delayInMilliseconds: 1000);
				}
				if (_hasPendingConfigurationUpdate)
				{
					_hasPendingConfigurationUpdate = false;
					RefreshConfigurationOnUserResponse(delayInMilliseconds: 1000);
				}
				CheckToolbarStates();

				// UpdateCanAccessPortal checks for the worker thread and throws otherwise, so it
				// has to run through QueuedTask.
				ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() => UpdateCanAccessPortal());
			}
		}

		// handler for ProApp project closing events
		private async Task OnProjectClosing(ProjectClosingEventArgs arg)
		{
			// make sure all changes of the current configuration are saved before closing the project
			DataModelVisualizationConfiguration currentConfig = _currentConfiguration;
			// A local copy of the configuration is checked, so a replacement during the await
			// cannot change which configuration is tested.
			if (currentConfig != null && currentConfig.HasChanges)
			{
				string cimPath = _currentConfigurationInfo != null ? _currentConfigurationInfo.CimPath : string.Empty;
				// The result of the persistence handler becomes Cancel, so a true result keeps the
				// project open.
				arg.Cancel = await HandleConfigurationPersistenceAsync(cimPath, false, true, true, true, false);
			}

			await Task.CompletedTask;
		}

		// *** DataModelVisualization ***

		// handler for configuration changes (add/remove/edit of configurations)
		private void OnDataModelVisualizationConfigurationChanged(DataModelVisualizationConfigurationChangedEventArgs obj)
		{
			// update the paired list of configuration infos
			lock (_configurationInfoLock)
			{
				// Investigations are keyed by CimPath. An unknown investigation, or an event
				// without target items, is ignored.
				DataModelVisualizationConfigurationInfo targetInvestigation = _investigationInfos.FirstOrDefault(ci => ci.CimPath == obj.Source);
				if (targetInvestigation != null && obj.TargetItems != null && obj.TargetItems.Length > 0)
				{
					switch (obj.Operation)
					{
						case CRUDOperation.Added:
							// add new configuration
							DataModelVisualizationConfigurationInfo newConfigInfo = new DataModelVisualizationConfigurationInfo(targetInvestigation.ServiceURI, targetInvestigation.CimPath, targetInvestigation.InvestigationName, obj.TargetItems[0]);
							_configurationInfos.Add(newConfigInfo);
							break;
						case CRUDOperation.Deleted:
							// delete configuration
							DataModelVisualizationConfigurationInfo deletedConfigInfo = _configurationInfos.FirstOrDefault(ci => ci.ServiceURI == targetInvestigation.ServiceURI && ci.CimPath == targetInvestigation.CimPath && ci.InvestigationName == targetInvestigation.InvestigationName && ci.ConfigurationName == obj.TargetItems[0]);
							if (deletedConfigInfo != null)
							{
								_configurationInfos.Remove(deletedConfigInfo);
								if (deletedConfigInfo == _currentConfigurationInfo)
								{
									// reset configuration with possible unsaved changes and discard pending edits as the configuration was just removed
									Application.Current.Dispatcher.Invoke(new Action(() => { ResetConfigurationCommand.Execute(null); }), DispatcherPriority.Send);
								}
							}
							break;
						case CRUDOperation.Renamed:
							// rename configuration
							DataModelVisualizationConfigurationInfo renamedConfigInfo = _configurationInfos.FirstOrDefault(ci => ci.ServiceURI == targetInvestigation.ServiceURI && ci.CimPath == targetInvestigation.CimPath && ci.InvestigationName == targetInvestigation.InvestigationName && ci.ConfigurationName == obj.TargetItems[0]);
							if (renamedConfigInfo != null)
							{
								// TargetItems[0] holds the old name and TargetItems[1] the new
								// one.
								renamedConfigInfo.ConfigurationName = obj.TargetItems[1];
							}
							break;
						case CRUDOperation.Updated:
							// if the update came from another instance, handle the refresh
							if (obj.SourceId != this.InstanceID)
							{
								// take care of the currently loaded configuration
								DataModelVisualizationConfigurationInfo configInfo = _configurationInfos.FirstOrDefault(ci => ci.ServiceURI == targetInvestigation.ServiceURI && ci.CimPath == targetInvestigation.CimPath && ci.InvestigationName == targetInvestigation.InvestigationName && ci.ConfigurationName == obj.TargetItems[0]);
								// Only the loaded configuration needs a reload. Updates to others
								// change nothing here.
								if (_currentConfigurationInfo == configInfo)
								{
									if (FrameworkApplication.Panes.ActivePane == this)
									{
										// reload configuration directly if the active pane is the current view
										_hasPendingConfigurationUpdate = false;
										RefreshConfigurationOnUserResponse(delayInMilliseconds: 1000);
									}
									else
									{
										// try to remember the pending update for when the current view is activated and discard local changes
										_hasPendingConfigurationUpdate = true;
									}
								}
							}
							break;
					}
				}
			}
		}

		// handler for investigation state changes (add/remove/rename of investigations)
		private async Task OnInvestigationChanged(InvestigationEventArgs arg)
		{
			switch (arg.InvestigationEventAction)
			{
				case InvestigationEventAction.Rename:
					// update stored investigation name, set by RenameInvestigationCommand
					lock (_configurationInfoLock)
					{
						// rename investigation and all configurations
						DataModelVisualizationConfigurationInfo configInfo = _investigationInfos.FirstOrDefault(ci => ci.CimPath == arg.Target.CimPath);
						if (configInfo != null)
						{
							// EventValue carries the new investigation name as a string.
							configInfo.InvestigationName = (string)arg.EventValue;
						}
						foreach (DataModelVisualizationConfigurationInfo ci in _configurationInfos.Where(ci => ci.CimPath == arg.Target.CimPath))
						{
							ci.InvestigationName = (string)arg.EventValue;
						}
					}
					// The refresh of the selectable list runs on the UI thread, after the lock is
					// released.
					Application.Current.Dispatcher.Invoke(new Action(async () =>
					{
						// refresh selectable list
						await RefreshConfigurationInfos(ServiceURI: _serviceURI, forceRefresh: false);
					}), DispatcherPriority.Send);
					break;

				case InvestigationEventAction.Removing:
					lock (_configurationInfoLock)
					{
						// remove investigation and all configurations
						DataModelVisualizationConfigurationInfo configInfo = _investigationInfos.FirstOrDefault(ci => ci.CimPath == arg.Target.CimPath);
						if (configInfo != null)
						{
							_investigationInfos.Remove(configInfo);
						}
						// ToList takes a snapshot, so entries can be removed from
						// _configurationInfos while looping.
						foreach (DataModelVisualizationConfigurationInfo ci in _configurationInfos.Where(ci => ci.CimPath == arg.Target.CimPath).ToList())
						{
							// if it's the last configuration for the current investigation, that is going to be removed, reset the configuration with possible unsaved changes and discard pending edits as there is an action planned to remove the last, currently loaded configuration
							if (ci == _currentConfigurationInfo)
							{
								Application.Current.Dispatcher.Invoke(new Action(() =>
								{
									ResetConfigurationCommand.Execute(null);
								}), DispatcherPriority.Send);
							}
							_configurationInfos.Remove(ci);
						}
					}
					break;

				case InvestigationEventAction.ForcedRefresh_Relay:
					// try to update configuration infos in order reflect changes deriving from connection or data model offline/online status changes
					ResetConfigurationCommand.Execute(null); // reset configuration with possible unsaved changes and discard pending edits as there is an action planned to reload the configuration
					await RefreshConfigurationInfos(ServiceURI: _serviceURI, forceRefresh: true);
					break;

				case InvestigationEventAction.Removed:
				case InvestigationEventAction.Adding:
				default:
					break;
			}
		}

		// handler for investigation ready state event
		private void OnInvestigationReadyEvent(InvestigationChangedEventArgs args)
		{
			// update the paired list of configuration infos
			lock (_configurationInfoLock)
			{
				// add new investigation
				if (_investigationInfos.All(ii => ii.CimPath != args.Investigation.InvestigationCimPath))
				{
					string newServiceURI = Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(args.Investigation.DataConnection);
					_investigationInfos.Add(new DataModelVisualizationConfigurationInfo(newServiceURI, args.Investigation.InvestigationCimPath, args.Investigation.InvestigationName, string.Empty));
				}
			}
		}

		// update whether the client can access the Portal/offline ArcGIS Data Store that hosts the service
		private async void UpdateCanAccessPortal()
		{
			await UpdateCanAccessPortalAsync();
		}

		// awaitable form of the portal access update
		private async Task UpdateCanAccessPortalAsync()
		{
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

			// A local database has no portal to sign into, so access is always granted.
			if (_dataConnection.WorkspaceFactory == WorkspaceFactory.LocalDatabase)
			{
				CanAccessKnowledgeGraph = true;
			}
			else
			{
				// A null result, meaning access is unknown, is treated as no access.
				bool? canAccessPortal = await ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities.IsConnectedToAssociatedPortal(XmlUtil.ToXml(_dataConnection));

				CanAccessKnowledgeGraph = canAccessPortal ?? false;
				// Server compatibility is only re-evaluated when access is granted. Otherwise it
				// keeps its previous value.
				if (CanAccessKnowledgeGraph)
				{
					// the data model service version is a prerequisite for the data model designer to function
					IsServerCompatible = KnowledgeGraphModule.GetServerCompatibleState(_dataConnection);
				}
			}
		}

		public bool IsServerCompatible
		{
			get => _isServerCompatible;
			set
			{
				// IsViewBlocked and ViewBlockedMessage derive from this value, so they are
				// notified too, and the contents panel mirrors them.
				SetProperty(ref _isServerCompatible, value, nameof(IsServerCompatible));
				NotifyPropertyChanged("IsViewBlocked");
				NotifyPropertyChanged("ViewBlockedMessage");

				// update TOC
				if (_tocViewModel != null)
				{
					_tocViewModel.TocBlockedMessage = ViewBlockedMessage;
					_tocViewModel.IsTocBlocked = IsViewBlocked;
				}
			}
		}
		public bool CanAccessKnowledgeGraph
		{
			get => _canAccessKnowledgeGraph;
			set
			{
				SetProperty(ref _canAccessKnowledgeGraph, value, nameof(CanAccessKnowledgeGraph));
				NotifyPropertyChanged("IsViewBlocked");
				NotifyPropertyChanged("ViewBlockedMessage");

				// update TOC
				if (_tocViewModel != null)
				{
					_tocViewModel.TocBlockedMessage = ViewBlockedMessage;
					_tocViewModel.IsTocBlocked = IsViewBlocked;
				}

				if (_canAccessKnowledgeGraph)
				{
					// The framework state lets conditions elsewhere in the application follow
					// portal access.
					FrameworkApplication.State.Activate(KnowledgeGraphConstants.CanAccessKnowledgeGraphState);
				}
				else
				{
					FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanAccessKnowledgeGraphState);
				}
			}
		}
		public string ViewBlockedMessage
		{
			get
			{
				// Missing access is reported before incompatibility. Null means the view is not
				// blocked.
				if (!CanAccessKnowledgeGraph)
				{
					return Resources.SignIntoPortal;
				}
				else if (!IsServerCompatible)
				{
					return Resources.ServerIncompatible;
				}
				return null;
			}
		}
		public bool IsViewBlocked
		{
			get
			{
				return !IsServerCompatible || !CanAccessKnowledgeGraph;
			}
		}

		#endregion

		#region Initialization

		/// <summary>
		/// Inherited from <see cref="Pane"/> class.
		/// First get all required data for the view model.
		/// </summary>
		protected override async Task InitializeAsync()
		{
			await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() => UpdateCanAccessPortalAsync());

			// A blocked view defers loading. _isPendingInitialization records that loading is
			// still owed.
			if (!IsViewBlocked)
			{
				IsInitializing = true;

				// pretend that we have a graph refresh operation to cover the initializing state as well
				await RefreshDataModelAsync(DesignerRefreshOperation.Initialize);

				IsInitializing = false;
				CheckToolbarStates();
			}
			else
			{
				_isPendingInitialization = true;
			}
			return;
		}

		internal bool IsInitializing
		{
			get { return _isInitializing; }
			set
			{
				_isInitializing = value;
				// Initializing always drives the loading indicator.
				IsLoading = _isInitializing;
			}
		}

		public bool IsLoading
		{
			get { return _isLoading; }
			set
			{
				SetProperty(ref _isLoading, value, nameof(IsLoading));
			}
		}

		#endregion

		#region Binding properties

		// Property grid

		public ObservableCollection<TypePropertyInfo> TypeProperties
		{
			get { return _typeProperties; }
		}

		public ObservableCollection<TypePropertyInfo> SelectedProperties
		{
			get { return _selectedProperties; }
		}

		public bool IsPropertyEditing
		{
			get { return _isPropertyEditing; }
			set
			{
				_isPropertyEditing = value;
				NotifyPropertyChanged(nameof(IsPropertyEditing));
			}
		}

		public TypePropertyInfo AddedProperty
		{
			get { return _addedProperty; }
			set
			{
				_addedProperty = value;
				NotifyPropertyChanged(nameof(AddedProperty));
			}
		}

		public ObservableCollection<TypeIndexInfo> TypeIndexes
		{
			get { return _typeIndexes; }
		}

		public ObservableCollection<TypeIndexInfo> SelectedIndexes
		{
			get { return _selectedIndexes; }
		}

		public bool IsIndexEditing
		{
			get { return _isIndexEditing; }
			set
			{
				_isIndexEditing = value;
				NotifyPropertyChanged(nameof(IsIndexEditing));
			}
		}

		public TypeIndexInfo AddedIndex
		{
			get { return _addedIndex; }
			set
			{
				_addedIndex = value;
				NotifyPropertyChanged(nameof(AddedIndex));
			}
		}

		public ObservableCollection<RelationshipTypeInfo> TypeEndpoints
		{
			get { return _typeEndpoints; }
		}

		public ObservableCollection<RelationshipTypeInfo> SelectedEndpoints
		{
			get { return _selectedEndpoints; }
		}

		/// <summary>
		/// Gets or sets whether the selection state in the graph is active or not.
		/// </summary>
		public bool IsSelectionActive
		{
			get { return _isSelectionActive; }
			set
			{
				_isSelectionActive = value;
				NotifyPropertyChanged(nameof(IsSelectionActive));

				if (_graphControlCallback != null)
				{
					_graphControlCallback.Invoke(GraphControlCommand.EnableSelection, _isSelectionActive);
				}
				CheckCommandStates();
			}
		}

		/// <summary>
		/// Gets or sets whether the pan state in the graph is active or not.
		/// </summary>
		public bool IsPanActive
		{
			get { return _isPanActive; }
			set
			{
				_isPanActive = value;
				NotifyPropertyChanged(nameof(IsPanActive));

				// Pan and selection are exclusive. _switchedToPan records that pan displaced
				// selection, so selection is restored only in that case when pan is turned off.
				if (_isPanActive)
				{
					if (_isSelectionActive)
					{
						_switchedToPan = true;
						IsSelectionActive = false;
					}
				}
				else if (_switchedToPan)
				{
					_switchedToPan = false;
					IsSelectionActive = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the details panel view is active or not.
		/// </summary>
		public bool ShowDetails
		{
			get { return _showDetails; }
			set
			{
				_showDetails = value;
				NotifyPropertyChanged(nameof(ShowDetails));

				if (_showDetails)
				{
					// A negative last percentage means none is stored, and the default is used.
					// For example, 0.7 gives the graph 0.7* and the details 0.3*.
					SplitterPercentage = _lastSplitterPercentage < 0 ? DefaultSplitterPercentage : _lastSplitterPercentage;
					GraphSize = new GridLength(_splitterPercentage, GridUnitType.Star);
					DetailsSize = new GridLength(1 - _splitterPercentage, GridUnitType.Star);
				}
				else
				{
					// The current split is kept before the graph takes the full width, so showing
					// the details again restores it.
					LastSplitterPercentage = _splitterPercentage;
					SplitterPercentage = 1d;
					GraphSize = new GridLength(1, GridUnitType.Star);
					DetailsSize = System.Windows.GridLength.Auto;
				}

				if (_graphControlCallback != null)
				{
					// NOTE: give time to update rendered layout before running FitContent Command
					Application.Current.Dispatcher.InvokeAsync(new Action(() => { _graphControlCallback.Invoke(GraphControlCommand.FitContent, null); }), DispatcherPriority.Loaded);
				}

				SetProjectDirtyState();
			}
		}

		/// <summary>
		/// Gets or sets the actual graph view size relative to the whole view size.
		/// </summary>
		public GridLength GraphSize
		{
			get { return _graphSize; }
			set
			{
				_graphSize = value;
				NotifyPropertyChanged(nameof(GraphSize));
			}
		}

		/// <summary>
		/// Gets or sets the actual details panel view size relative to the whole view size.
		/// </summary>
		public GridLength DetailsSize
		{
			get { return _detailsSize; }
			set
			{
				_detailsSize = value;
				NotifyPropertyChanged(nameof(DetailsSize));
			}
		}

		/// <summary>
		/// Gets or sets the list of available details panels.
		/// </summary>
		public ObservableCollection<PanelHeader> DetailsPages
		{
			get { return _detailsPages; }
			set
			{
				_detailsPages = value;
				NotifyPropertyChanged(nameof(DetailsPages));
			}
		}

		/// <summary>
		/// Gets or sets which details panel page is selected.
		/// </summary>
		public int SelectedDetailsPage
		{
			get { return _selectedDetailsPage; }
			set
			{
				_selectedDetailsPage = value;
				NotifyPropertyChanged(nameof(SelectedDetailsPage));
				// The contents panel selection is prepared for the newly chosen page before the
				// page flags change.
				PrepareTocSelection(true, false);

				SetProjectDirtyState();

				// Page indexes 0, 1 and 2 map to properties, indexes and endpoints. Any other
				// value hides all three pages.
				ShowPropertiesPage = _selectedDetailsPage == 0 ? true : false;
				ShowIndexesPage = _selectedDetailsPage == 1 ? true : false;
				ShowEndpointsPage = _selectedDetailsPage == 2 ? true : false;
			}
		}

		/// <summary>
		/// Gets or sets whether the properties details panel page is visible or not.
		/// </summary>
		public bool ShowPropertiesPage
		{
			get { return _showPropertiesPage; }
			set
			{
				_showPropertiesPage = value;
				NotifyPropertyChanged(nameof(ShowPropertiesPage));
			}
		}

		/// <summary>
		/// Gets or sets whether the indexes details panel page is visible or not.
		/// </summary>
		public bool ShowIndexesPage
		{
			get { return _showIndexesPage; }
			set
			{
				_showIndexesPage = value;
				NotifyPropertyChanged(nameof(ShowIndexesPage));
			}
		}

		/// <summary>
		/// Gets or sets whether the endpoints details panel page is visible or not.
		/// </summary>
		public bool ShowEndpointsPage
		{
			get { return _showEndpointsPage; }
			set
			{
				_showEndpointsPage = value;
				NotifyPropertyChanged(nameof(ShowEndpointsPage));
			}
		}

		/// <summary>
		/// Gets all available field types.
		/// </summary>
		public ObservableCollection<SupportedEsriFieldType> AvailableFieldTypes
		{
			get { return _availableFieldTypes; }
		}

		/// <summary>
		/// Get all supported geometry types.
		/// </summary>
		public List<SupportedMitaDorType> SupportedGeometryTypes
		{
			get { return _supportedGeometryTypes; }
		}

		/// <summary>
		/// Gets or sets the <see cref="DataModelDesignerViewModel"/>'s current item.
		/// </summary>
		public object CurrentItem
		{
			get { return _currentItem; }
			set
			{
				_currentItem = value;
				NotifyPropertyChanged(nameof(CurrentItem));
			}
		}

		/// <summary>
		/// Gets or sets whether the selection warning is shown or not.
		/// </summary>
		public bool ShowSelectionWarning
		{
			get { return _showSelectionWarning; }
			set
			{
				_showSelectionWarning = value;
				NotifyPropertyChanged(nameof(ShowSelectionWarning));
			}
		}

		/// <summary>
		/// Gets or sets whether the property selection warning is shown or not.
		/// </summary>
		public bool ShowPropertySelectionWarning
		{
			get { return _showPropertySelectionWarning; }
			set
			{
				_showPropertySelectionWarning = value;
				NotifyPropertyChanged(nameof(ShowPropertySelectionWarning));
			}
		}

		/// <summary>
		/// Gets or sets whether the index selection warning is shown or not.
		/// </summary>
		public bool ShowIndexSelectionWarning
		{
			get { return _showIndexSelectionWarning; }
			set
			{
				_showIndexSelectionWarning = value;
				NotifyPropertyChanged(nameof(ShowIndexSelectionWarning));
			}
		}

		/// <summary>
		/// Gets or sets whether the endpoint selection warning is shown or not.
		/// </summary>
		public bool ShowEndpointSelectionWarning
		{
			get { return _showEndpointSelectionWarning; }
			set
			{
				_showEndpointSelectionWarning = value;
				NotifyPropertyChanged(nameof(ShowEndpointSelectionWarning));
			}
		}

		/// <summary>
		/// Gets the data model statistics message.
		/// </summary>
		public string StatisticsMessage
		{
			get
			{
				// A configuration must be loaded, because both counts query _currentConfiguration.
				int entityInfoCount = _currentConfiguration.GetEntityTypeCount(ent => true);
				int relationshipTypeGroupInfoCount = _currentConfiguration.GetRelationshipTypeGroupCount(rg => true);

				return string.Format(ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.DataModel_StatisticsMessage, entityInfoCount, relationshipTypeGroupInfoCount);
			}
		}

		/// <summary>
		/// Gets or sets whether actual data model statistics are currently processed or not.
		/// </summary>
		public bool IsProcessingActualDataModel
		{
			get { return _isProcessingActualDataModel; }
			set
			{
				_isProcessingActualDataModel = value;
				NotifyPropertyChanged(nameof(IsProcessingActualDataModel));
			}
		}

		/// <summary>
		/// Gets the minimum zoom value of the zoom slider.
		/// </summary>
		public int MinZoomValue
		{
			// The zoom slider ranges from 1 to 200, with MaxZoomValue as the upper bound.
			get { return 1; }
		}

		/// <summary>
		/// Gets the maximum zoom value of the zoom slider.
		/// </summary>
		public int MaxZoomValue
		{
			get { return 200; }
		}

		#endregion
	}
}
