/*
 * Drives a dockable pane where the user loads selected network features, picks one, and runs a
 * unit ID operation on it: query, reserve, resize or reset. Selected features come from the
 * module's GetUnitInfoFromSelectionAsync and pass through FillSelection into the Features
 * collection. Setting SelectedFeature rebuilds the Operations list for that kind of feature, and
 * setting SelectedOperation decides which parameter inputs show, while ValidateParameters decides
 * CanApply. OnApply sends the chosen operation to the module singleton and reports the outcome
 * through the message-bar properties. Features is shared with WPF bindings under _featuresLock,
 * and Reset clears pane state when the map, the data source or the pane's visibility changes.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Data;

using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.CIM;

using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Mapping;

using ArcGIS.Desktop.Internal.NetworkAnalysis.Facility;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.NetworkAnalysis.Facility.Models;
namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
	internal class UnitIDOperationsPaneViewModel : DockPane
	{
		/// <summary>
		/// IsToolActive checks whether this tool is current, and OnSelectFeatures activates it.
		/// </summary>
		internal const string SelectToolID = "esri_networkanalysis_utility_Unit_SelectFeatureTool";

		/// <summary>
		/// Set by OnShow and used by OnHidden to drop the DataSourceChangedEvent subscription while
		/// the pane is hidden.
		/// </summary>
		private ArcGIS.Core.Events.SubscriptionToken _changeVersionToken;

		/// <summary>
		/// Passed to EnableCollectionSynchronization, so any change to Features must hold this same
		/// lock, as ClearFeatures and AddFeature do.
		/// </summary>
		private readonly object _featuresLock = new object();

		private ObservableCollection<string> _operations = new ObservableCollection<string>();
		private bool _gapsFoundVisibility = false;
		private string _selectedOperation;
		private bool _unitIdentifiablesVisibility = false;
		private UnitIdentifiableModel _selectedUnitIdentifiableModel;
		private bool _parametersVisibility = false;
		private bool _firstUnitVisibility = false;
		private short _firstUnitParameter = 0;
		private bool _lastUnitsVisibility = false;
		private short _lastUnitParameter = 0;

		/// <summary>
		/// Map type of the last activated map, which EnablePane reads to turn the pane off for
		/// scenes.
		/// </summary>
		protected ArcGIS.Core.CIM.MapType _mapType = MapType.Map;
		/// <summary>
		/// URI of the last activated map, compared in OnActiveMapViewChanged so that reactivating
		/// the same map keeps the loaded features.
		/// </summary>
		protected string _activeMapURI = string.Empty;

		/// <summary>
		/// ValidateParameters writes this field directly and raises a single CanApply notification
		/// once all checks are done.
		/// </summary>
		private bool _canApply = false;

		private bool _isSuccess = false;

		private bool _isLoading = false;

		private ObservableCollection<UnitInfoModel> _features;

		private UnitInfoModel _selectedFeature;

		private bool _hasError = false;

		private bool _hasInfo = false;
		private MessageType _errorMessageType = MessageType.Warning;
		private string _errorMessage;


		// Constructor
		internal UnitIDOperationsPaneViewModel()
		{
			_operations = new ObservableCollection<string>();
			_gapsFoundVisibility = false;
			IdentifierGapModels = new ObservableCollection<IdentifierGapModel>();
			_parametersVisibility = false;
			_firstUnitVisibility = false;
			_lastUnitsVisibility = false;
			_unitIdentifiablesVisibility = false;
			UnitIdentifiableModels = new ObservableCollection<UnitIdentifiableModel>();

			_features = new ObservableCollection<UnitInfoModel>();
			// Lets the bound collection be changed off the UI thread, provided each change takes
			// _featuresLock.
			BindingOperations.EnableCollectionSynchronization(_features, _featuresLock);

			// subscribe to map view changed
			ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged);
		}

		protected override System.Threading.Tasks.Task UninitializeAsync()
		{
			IsVisible = false;
			return base.UninitializeAsync();
		}

		/// <summary>
		/// Routes undo and redo from the pane to the active map's operation stack, and yields null
		/// when there is no active map view.
		/// </summary>
		public override OperationManager OperationManager => NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView?.Map?.OperationManager;

		protected override void OnHidden()
		{
			base.OnHidden();
			// Reset also switches to the explore tool when the select tool is on, so the check
			// below only matters if Reset left it checked.
			Reset();
			if (IsToolActive)
			{
				SetCurrentTool("esri_mapping_exploreTool");
			}

			// Without this, a hidden pane would still reset itself on data source changes.
			if (_changeVersionToken != null)
			{
				DataSourceChangedEvent.Unsubscribe(_changeVersionToken);
			}

		}

		protected override void OnShow(bool isVisible)
		{
			base.OnShow(isVisible);
			if (isVisible)
			{
				// Subscribes each time the pane becomes visible, replacing the token that OnHidden
				// uses to unsubscribe.
				_changeVersionToken = DataSourceChangedEvent.Subscribe(OnChangeVersion);
			}
		}

		private void OnActiveMapViewChanged(ArcGIS.Desktop.Mapping.Events.ActiveMapViewChangedEventArgs obj)
		{
			// Ignores events with no incoming view or map, for example when the last map view
			// closes.
			if (obj is null || obj.IncomingView is null || obj.IncomingView.Map is null)
				return;

			// check if we are activating the same map (do nothing unless its a different map)
			var map = obj.IncomingView.Map;
			string uri = map.URI;
			// Two views of the same map share a URI, so switching between them keeps the pane's
			// state.
			if (uri == _activeMapURI) return;

			_mapType = map.MapType;
			// must be a new map
			_activeMapURI = uri;

			// deactivate the current tool
			Reset();
			// EnablePane is computed from _mapType and has no setter, so the UI must be told by
			// hand that it may have changed.
			NotifyPropertyChanged(() => EnablePane);
			HasInfo = false;
		}

		#region Select features on the map

		/// <summary>
		/// Fills the Network Elements collection, based on the input selections.
		/// </summary>
		/// <param name="selection"></param>
		/// <returns></returns>
		public async Task<bool> FillSelection(List<Tuple<MapMember, List<ServiceContracts.UnitInfo>>> selection)
		{
			try
			{
				// Starts each load with both the error bar and the info bar hidden.
				ResetMessageBars();
				// Builds one UnitInfoModel for every UnitInfo of every selected map member.
				var selectedItems = SelectedItems(selection);
				if (selectedItems.Count == 0)
				{
					// With no text, FlagHasWarning shows a message only when the active map is a
					// scene; otherwise it just clears IsSuccess and IsLoading.
					FlagHasWarning();
					return false;
				}

				// clear out the old selection and operations
				SelectedFeature = null;
				ClearFeatures();

				foreach (var feature in selectedItems)
				{
					// Only junction unit containers, edge unit containers and unit identifiables
					// are kept, and other features are dropped without notice.
					if ((feature.IsJunctionUnitContainer || feature.IsUnitIdentifiable || feature.IsEdgeUnitContainer))
					{
						AddFeature(feature);
					}
				}

				// The selection had features, but none of a supported kind, so the user sees
				// SelectionError.
				if (Features.Count == 0)
				{
					FlagHasWarning(ModifyAssociationsRes.SelectionError);
					return false;
				}

				// FlagHasInfo shows the info bar only if a feature is selected at this point.
				if (!_hasError)
				{ FlagHasInfo(); }

				return true;
			}
			catch (Exception)
			{
				// Any failure while loading shows up as false, with no message set.
				return false;
			}
		}
		#endregion

		#region Reset

		/// <summary>
		/// OnChangeVersion and OnClearAll pass false so the select tool stays active while the pane
		/// is cleared.
		/// </summary>
		public void Reset(bool resetTool = true)
		{
			// deactivate the current tool
			if (resetTool && IsToolActive)
			{
				SetCurrentTool("esri_mapping_exploreTool");
			}

			// Clearing the operation first stops ValidateParameters from acting on a stale choice
			// while the feature is being removed.
			SelectedOperation = null;
			Operations.Clear();
			SelectedFeature = null;
			ClearFeatures();
			ResetMessageBars();
			FirstUnitParameter = 0;
			LastUnitParameter = 0;
			ResetVisibility();
			IsSuccess = false;
			IsLoading = false;
		}

		/// <summary>
		/// Also clears the IsSuccess and IsLoading backing fields, so results and the busy state
		/// disappear along with the panels.
		/// </summary>
		public void ResetVisibility(bool notify = true)
		{
			_gapsFoundVisibility = false;
			_parametersVisibility = false;
			_firstUnitVisibility = false;
			_lastUnitsVisibility = false;
			_unitIdentifiablesVisibility = false;
			_isSuccess = false;
			_isLoading = false;
			if (notify)
			{
				NotifyPropertyChanged(() => GapsFoundVisibility);
				NotifyPropertyChanged(() => ParametersVisibility);
				NotifyPropertyChanged(() => FirstUnitVisibility);
				NotifyPropertyChanged(() => LastUnitsVisibility);
				NotifyPropertyChanged(() => UnitIdentifiablesVisibility);
				NotifyPropertyChanged(() => IsSuccess);
				NotifyPropertyChanged(() => IsLoading);
			}
		}

		public static Task SetCurrentTool(string toolID)
		{
			// Returns early when the tool is already current, so nothing is activated again.
			if (FrameworkApplication.CurrentTool == toolID)
				return Task.CompletedTask;

			// Activate map panes on the UI thread
			var view = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
			// Activates the viewer pane that shows the active map view, so the tool acts on that
			// view.
			NAFacilityUtil.ExecuteUIThread(() =>
			{
				// activate the view if it is inactive
				FrameworkApplication.Panes.OfType<ViewerPaneViewModel>()
					.FirstOrDefault(mp => mp.GetActiveView() == view)
					?.Activate();
			});
			// The returned task completes when the module has switched the tool.
			return NetworkAnalysisFacilityModule.Singleton.SetCurrentToolAsync(toolID);
		}

		#endregion

		#region Properties
		public ObservableCollection<string> Operations
		{
			get { return _operations; }
			set { SetProperty(ref _operations, value, () => Operations); }
		}
		public string SelectedOperation
		{
			get { return _selectedOperation; }
			set
			{
				// The body runs only when the value really changes, so setting the same operation
				// again leaves visibility and validation alone.
				if (SetProperty(ref _selectedOperation, value, () => SelectedOperation))
				{
					// Reset everything
					ResetVisibility(true);

					// Show content for selected item.
					if (value != null)
					{
						// Reserve shows both the first and last unit inputs, Resize shows only the
						// last, and Query and Reset show no parameters.
						if (value.Equals(GenericRes.ReserveUnitIDs))
						{
							ParametersVisibility = true;
							FirstUnitVisibility = true;
							LastUnitsVisibility = true;
						}
						else if (value.Equals(GenericRes.ResizeUnitIDs))
						{
							ParametersVisibility = true;
							LastUnitsVisibility = true;
						}
					}

					// Apply depends on the operation, so it is checked again for the new one.
					ValidateParameters();
				}
			}
		}

		public bool GapsFoundVisibility
		{
			get { return _gapsFoundVisibility; }
			set
			{
				SetProperty(ref _gapsFoundVisibility, value, () => GapsFoundVisibility);
				// ZeroGapsFoundVisibility is derived from this flag, so it is notified too.
				NotifyPropertyChanged(() => ZeroGapsFoundVisibility);
			}
		}

		public ObservableCollection<IdentifierGapModel> IdentifierGapModels { get; set; }
		public bool UnitIdentifiablesVisibility
		{
			get { return _unitIdentifiablesVisibility; }
			set
			{
				SetProperty(ref _unitIdentifiablesVisibility, value, () => UnitIdentifiablesVisibility);
				// ZeroUnitIdentifiablesFoundVisibility is derived from this flag, so it is
				// notified too.
				NotifyPropertyChanged(() => ZeroUnitIdentifiablesFoundVisibility);
			}
		}

		public ObservableCollection<UnitIdentifiableModel> UnitIdentifiableModels { get; set; }

		public UnitIdentifiableModel SelectedUnitIdentifiableModel
		{
			get { return _selectedUnitIdentifiableModel; }
			set
			{
				SetProperty(ref _selectedUnitIdentifiableModel, value, () => SelectedUnitIdentifiableModel);
			}
		}
		public bool ParametersVisibility
		{
			get { return _parametersVisibility; }
			set { SetProperty(ref _parametersVisibility, value, () => ParametersVisibility); }
		}
		public bool FirstUnitVisibility
		{
			get { return _firstUnitVisibility; }
			set { SetProperty(ref _firstUnitVisibility, value, () => FirstUnitVisibility); }
		}
		public short FirstUnitParameter
		{
			get { return _firstUnitParameter; }
			set
			{
				// ensure value does not overflow short
				if (value > Int16.MaxValue)
				{
					value = Int16.MaxValue;
				}

				// Apply is checked again only when the value changes.
				if (SetProperty(ref _firstUnitParameter, value, () => FirstUnitParameter))
				{
					ValidateParameters();
				}
			}
		}
		public bool LastUnitsVisibility
		{
			get { return _lastUnitsVisibility; }
			set { SetProperty(ref _lastUnitsVisibility, value, () => LastUnitsVisibility); }
		}
		public short LastUnitParameter
		{
			get { return _lastUnitParameter; }
			set
			{
				// ensure value does not overflow short
				if (value > Int16.MaxValue)
				{
					value = Int16.MaxValue;
				}

				if (SetProperty(ref _lastUnitParameter, value, () => LastUnitParameter))
				{
					// Apply is checked again only when the value changes; resize validation
					// compares this value with the feature's first unit.
					ValidateParameters();
				}
			}
		}
		public virtual bool CanApply
		{
			get { return _canApply; }
			set { SetProperty(ref _canApply, value, () => CanApply); }
		}

		public string LastUnitTitle { get { return GenericRes.LastUnit + ":"; } }
		public string OperationsTitle { get { return GenericRes.Operation + ":"; } }

		public string ZeroGapsFound { get { return "0 " + GenericRes.GapsFound; } }

		/// <summary>
		/// Shows the zero-gaps label only after a query has made the gaps panel visible and
		/// produced no gaps.
		/// </summary>
		public bool ZeroGapsFoundVisibility { get { return IdentifierGapModels.Count() <= 0 && GapsFoundVisibility; } }

		public string ZeroUnitIdentifiablesFound { get { return "0 " + GenericRes.UnitIdentifiersFound; } }

		/// <summary>
		/// Shows the zero-identifiers label only after a query has made the list visible and
		/// returned no rows.
		/// </summary>
		public bool ZeroUnitIdentifiablesFoundVisibility { get { return UnitIdentifiableModels.Count() <= 0 && UnitIdentifiablesVisibility; } }

		/// <summary>
		/// Validate the input parameters and determine whether the Apply button should be enabled.
		/// </summary>

		public void ValidateParameters()
		{
			// Without an operation, a selected feature, or a feature of a supported kind, Apply
			// stays off.
			if (SelectedOperation == null ||
				SelectedFeature == null ||
				!(SelectedFeature.IsUnitIdentifiable || SelectedFeature.IsJunctionUnitContainer || SelectedFeature.IsEdgeUnitContainer))
			{
				CanApply = false;
				return;
			}

			_canApply = false;
			if (SelectedOperation.Equals(GenericRes.Query))
			{
				_canApply = true;
			}
			else if (SelectedOperation.Equals(GenericRes.ReserveUnitIDs))
			{
				// Reserve only needs both bounds to be positive, for example first 3 and last 5
				// turns Apply on, while first 0 keeps it off.
				if (FirstUnitParameter > 0 && LastUnitParameter > 0)
				{
					_canApply = true;
				}
			}
			// check for the resize tool on the unit identifiable 
			else if (SelectedOperation.Equals(GenericRes.ResizeUnitIDs))
			{
				// Resize needs a unit identifiable whose current first unit is not above the new
				// last unit: with firstUnit 4, last 2 keeps Apply off and last 4 turns it on.
				if (SelectedFeature.IsUnitIdentifiable && LastUnitParameter > 0 && SelectedFeature.UnitInfo.firstUnit <= LastUnitParameter)
				{
					_canApply = true;
				}
			}
			// check for the reset unit on the unit container or unit identifiable
			else if (SelectedOperation.Equals(GenericRes.ResetUnitIDs))
			{
				_canApply = true;
			}

			// Raised once here, after the field has been written directly in the branches above.
			NotifyPropertyChanged("CanApply");
		}

		public bool IsSuccess
		{
			get { return _isSuccess; }
			set { SetProperty(ref _isSuccess, value, () => IsSuccess); }
		}

		public bool IsLoading
		{
			get { return _isLoading; }
			set { SetProperty(ref _isLoading, value, () => IsLoading); }
		}

		public ObservableCollection<UnitInfoModel> Features
		{
			get { return _features; }
			set { SetProperty(ref _features, value, () => Features); }
		}

		public UnitInfoModel SelectedFeature
		{
			get
			{
				return _selectedFeature;
			}
			set
			{
				// Unhooks the old feature before the swap, so handlers do not pile up on features
				// that are no longer selected.
				if (_selectedFeature != null)
					_selectedFeature.PropertyChanged -= SelectedFeatureOnPropertyChanged;

				if (SetProperty(ref _selectedFeature, value, () => SelectedFeature))
				{
					if (_selectedFeature != null)
						_selectedFeature.PropertyChanged += SelectedFeatureOnPropertyChanged;

					if (_selectedFeature != null)
					{
						// Flashes the newly selected feature on the map so the user can see which
						// one it is.
						FlashFeature(_selectedFeature);
					}
				}

				// Keeps the current operation so it can be restored if the new feature offers it
				// too.
				var selectedOperation = SelectedOperation;
				Operations.Clear();
				ResetVisibility(true);

				if (SelectedFeature == null)
					return;

				// Add new Operations based on the selected item.
				if (SelectedFeature.IsJunctionUnitContainer)
				{
					// Containers get a new collection through the setter, which raises a change on
					// Operations itself.
					Operations = new ObservableCollection<string>()
					{
						GenericRes.Query,
						GenericRes.ReserveUnitIDs,
						GenericRes.ResetUnitIDs
					};
				}
				else if (SelectedFeature.IsEdgeUnitContainer)
				{
					Operations = new ObservableCollection<string>()
					{
						GenericRes.Query,
					};
				}
				else if (SelectedFeature.IsUnitIdentifiable)
				{
					// Unit identifiables reuse the collection cleared above and offer only Resize.
					Operations.Add(GenericRes.ResizeUnitIDs);

					// Set parameters
					LastUnitParameter = SelectedFeature.UnitInfo.lastUnit;
				}

				// Moving between two junction containers keeps Reserve selected, while moving to
				// an edge container falls back to its only operation, Query.
				if (Operations.Contains(selectedOperation))
					SelectedOperation = selectedOperation;
				else
					SelectedOperation = Operations.FirstOrDefault();
			}
		}

		public bool EnablePane
		{
			get
			{
				// Scene maps are not supported, so the pane is turned off for them.
				if (_mapType == MapType.Scene)
					return false;

				return true;
			}
		}

		public bool HasError
		{
			get { return _hasError; }
			set { SetProperty(ref _hasError, value, () => HasError); }
		}

		public bool HasInfo
		{
			get { return _hasInfo; }
			set { SetProperty(ref _hasInfo, value, () => HasInfo); }
		}

		public MessageType ErrorMessageType
		{
			get { return _errorMessageType; }
			set { SetProperty(ref _errorMessageType, value, () => ErrorMessageType); }
		}

		public string ErrorMessage
		{
			get { return _errorMessage; }
			private set { SetProperty(ref _errorMessage, value, () => ErrorMessage); }
		}
		public bool IsToolActive => IsSelectToolActive(SelectToolID);

		public void FlagHasInfo()
		{
			bool hasInfo = false;
			if (SelectedFeature != null)
				hasInfo = true;
			// Raises HasInfo only when the value actually changes.
			if (hasInfo != _hasInfo)
			{
				_hasInfo = hasInfo;
				NotifyPropertyChanged(() => HasInfo);
			}
		}

		public void FlagHasWarning(string error = "")
		{
			bool hasError = false;
			ErrorMessageType = MessageType.Warning;

			// The scene-map message wins over any given text, and both paths return before
			// IsSuccess and IsLoading are touched.
			if (!EnablePane)
			{
				ErrorMessage = ModifyAssociationsRes.MapTypeNotSupported;
				HasError = true;
				return;
			}
			else if (!NAFacilityUtil.IsEmpty(error))
			{
				ErrorMessage = error;
				HasError = true;
				return;
			}
			else
			{
				if ((hasError != _hasError) && (_hasError == false))
					HasError = hasError;
			}
			IsSuccess = false;
			IsLoading = false;
		}

		public void FlagHasError(Exception e)
		{
			FlagHasError(e.Message);
		}

		/// <summary>
		/// Shows the text as an error-type message, unlike FlagHasWarning, which uses the warning
		/// type.
		/// </summary>
		public void FlagHasError(string msg)
		{
			ErrorMessage = msg;
			ErrorMessageType = MessageType.Error;
			HasError = true;
		}

		public void ClearError()
		{
			// OnApply calls this first so an earlier failure does not stay on screen during a new
			// run.
			ErrorMessage = null;
			ErrorMessageType = MessageType.None;
			HasError = false;
		}

		private void ResetMessageBars()
		{
			HasError = false;
			HasInfo = false;
		}

		#endregion Properties

		#region Event Handlers

		private void OnChangeVersion(DataSourceChangedEventArgs args)
		{
			// Clears the loaded features after a data source change but keeps the current tool.
			Reset(false);
		}

		#endregion

		#region Helpers

		/// <summary>
		/// With justOne, stops after the first UnitInfo of the first member: two members with 3 and
		/// 2 entries give 5 models, or 1 with justOne.
		/// </summary>
		private ObservableCollection<UnitInfoModel> SelectedItems(List<Tuple<MapMember, List<ServiceContracts.UnitInfo>>> selections, bool justOne = false)
		{
			ObservableCollection<UnitInfoModel> results = new ObservableCollection<UnitInfoModel>();
			foreach (var selection in selections)
			{
				foreach (var unitInfo in selection.Item2)
				{
					results.Add(new UnitInfoModel(this, selection.Item1, unitInfo));
					if (justOne)
						break;
				}

				if (justOne)
					break;
			}

			return results;
		}


		private bool IsSelectToolActive(string name)
		{
			var toolWrapper = FrameworkApplication.GetPlugInWrapper(name, true);
			// A tool counts as active when its plug-in wrapper is checked.
			return toolWrapper.Checked;
		}

		private void ClearFeatures()
		{
			lock (_featuresLock)
			{
				// Holds the lock registered with BindingOperations so the binding never sees a
				// half-finished change.
				Features.Clear();
			}
		}

		private void AddFeature(UnitInfoModel feature)
		{
			lock (_featuresLock)
			{
				// Holds the same lock as ClearFeatures for the same reason.
				Features.Add(feature);
			}
		}
		#endregion Helpers

		#region Dynamic Button Methods
		public void FlashSelectedItem()
		{
			FlashFeature(SelectedFeature);
		}

		public void PanToFeature(AssociationFeatureViewModel feature, bool zoom)
		{
			// Features not tied to any map member cannot be located on the map, so nothing
			// happens.
			if (feature.MapMember == null)
				return;

			var activeOIDs = new List<Int64> { feature.OID };

			var view = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
			if (view != null)
			{
				// zoom true uses ZoomToFeature and false uses PanToFeature; both take the member
				// as a layer and a single object ID.
				if (zoom)
					view.ZoomToFeature(feature.MapMember as ArcGIS.Desktop.Mapping.Layer, activeOIDs.ToArray());
				else
					view.PanToFeature(feature.MapMember as ArcGIS.Desktop.Mapping.Layer, activeOIDs.ToArray());
			}
		}

		public void PopUpFeature(AssociationFeatureViewModel feature)
		{
			if (feature.MapMember == null)
				return;

			// Sends a one-entry selection with this feature's OID to the popup, on the UI thread.
			Dictionary<MapMember, List<Int64>> selection = new Dictionary<MapMember, List<Int64>>
			{
				{feature.MapMember, new List<Int64> {feature.OID} }
			};
			NAFacilityUtil.ExecuteUIThread(() =>
			{
				// popup the selected features
				NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView?.ShowPopup(selection, null);
			});
		}


		public void OnMapSelect()
		{
			// Starts the selection without waiting for it, so the pane's command returns at once.
			NAFacilityUtil.NonAwaitCall(() => MapSelectFeature(SelectedUnitIdentifiableModel, true));
		}

		public async Task MapSelectFeature(UnitIdentifiableModel feature, bool select)
		{
			if (feature.MapMember == null)
				return;

			Dictionary<MapMember, List<Int64>> selection = new Dictionary<MapMember, List<Int64>>
				{
					{feature.MapMember, new List<Int64> {feature.Oid} }
				};

			var view = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
			if (view != null)
			{
				// The selection is changed on a QueuedTask; New replaces the map selection and
				// Subtract removes just this feature from it.
				await QueuedTask.Run(() =>
				{
					// on the map select
					view.Map.SetSelection(SelectionSet.FromDictionary(selection),
						select ? SelectionCombinationMethod.New : SelectionCombinationMethod.Subtract);
				});
			}
		}

		public async void MapSelectFeatures(IEnumerable<AssociationFeatureViewModel> features, bool select)
		{
			if (features == null)
				return;

			var selection = new SelectionSetBuilder();
			// Skips features with no map member, so the selection can span several layers and
			// tables.
			foreach (var f in features.Where(f => f.MapMember != null))
			{
				selection.Add(f.MapMember, f.OID);
			}
			var view = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
			if (view != null)
			{
				await QueuedTask.Run(() =>
				{
					// on the map select
					view.Map.SetSelection(selection.ToPublicSelectionSet(),
						select ? SelectionCombinationMethod.New : SelectionCombinationMethod.Subtract);
				});
			}
		}


		public void FlashFeature(UnitInfoModel feature)
		{
			if (feature.MapMember == null)
				return;

			var view = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
			// Flashes only when there is an active view and the feature has a non-empty GlobalID,
			// using its layer and object IDs.
			if (view != null && feature.GlobalID != Guid.Empty)
			{
				// flash the selected features
				view.FlashFeature(feature.LayerID, feature.ObjectID);
			}
		}

		public void OnSelectFeatures()
		{
			SetCurrentTool(SelectToolID);
		}

		public async Task OnLoadSelectedFeatures()
		{
			// Reads unit information for the current map selection from the module.
			var selection = await NetworkAnalysisFacilityModule.Singleton.GetUnitInfoFromSelectionAsync();
			// populated the Network Elements list with the selection.
			bool hasFeatures = await FillSelection(selection);

			// Selecting the first feature fills Operations and picks a default operation.
			if (hasFeatures)
				SelectedFeature = Features.FirstOrDefault();
		}


		public async Task OnApply()
		{
			// Hides any earlier error before the new run starts.
			ClearError();

			// stop the user from pressing button twice
			CanApply = false;

			bool success = false;

			IsLoading = true;
			// Compares with the localized operation names, the same strings placed in Operations.
			if (SelectedOperation.Equals(GenericRes.Query))
			{
				success = await QueryUnitIdentifiable();
			}
			else if (SelectedOperation.Equals(GenericRes.ReserveUnitIDs))
			{
				success = await ReserveUnitID();
			}
			else if (SelectedOperation.Equals(GenericRes.ResizeUnitIDs))
			{
				success = await ResizeUnitID();
			}
			else if (SelectedOperation.Equals(GenericRes.ResetUnitIDs))
			{
				success = await ResetUnitID();
			}

			// enable just in case 
			ValidateParameters();
			IsSuccess = success;
			IsLoading = false;
		}

		public async Task<bool> QueryUnitIdentifiable()
		{
			// clear the old data
			IdentifierGapModels.Clear();
			UnitIdentifiableModels.Clear();
			bool success = true;
			try
			{
				// update the models
				(var gapStarts,
					var gapEnds,
					var identifiableOIDs,
					var unitIDs,
					var firstUnits,
					var hosts,
					var voiceGrades,
					var verificationStatuses,
					var layerIds) = await NetworkAnalysisFacilityModule.Singleton.QueryUnitIdentifiable(SelectedFeature.UnitInfo);

				// Both arrays null means there are no gaps, so the panel shows its zero-gaps
				// label.
				if (gapStarts == null && gapEnds == null)
				{
					GapsFoundVisibility = true;
				}
				else if (gapStarts.Length != gapEnds.Length)
				{
					FlagHasError(GenericRes.Query + " " + GenericRes.Error);
					success = false;
				}
				// Pairs gapStarts[i] with gapEnds[i] into one gap row.
				for (int i = 0; gapStarts != null && i < gapStarts.Length; i++)
				{
					IdentifierGapModels.Add(new IdentifierGapModel(gapStarts[i], gapEnds[i]));
				}
				// Notify only after IO loop
				NotifyPropertyChanged(() => IdentifierGapModels);
				GapsFoundVisibility = true;

				// Any null array means there are no identifiers, so the list shows its
				// zero-identifiers label.
				if (identifiableOIDs == null || unitIDs == null || hosts == null || voiceGrades == null || verificationStatuses == null)
				{
					UnitIdentifiablesVisibility = true;
				}
				else if (identifiableOIDs.Length != unitIDs.Length || identifiableOIDs.Length != hosts.Length || identifiableOIDs.Length != voiceGrades.Length || identifiableOIDs.Length != verificationStatuses.Length)
				{
					FlagHasError(GenericRes.Query + " " + GenericRes.Error);
					success = false;
				}

				var activeMapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
				for (int i = 0; identifiableOIDs != null && i < identifiableOIDs.Length; i++)
				{
					// Resolves the layer ID by checking layers first, then top-level standalone
					// tables, then nested tables; mm can stay null, and MapSelectFeature then does
					// nothing for that row.
					var mm = activeMapView.Map.GetLayersAsFlattenedList().FirstOrDefault(layer => ((IInternalMapMember)layer).ID == layerIds[i]) as MapMember;
					if (mm is null)
					{
						mm = activeMapView.Map.StandaloneTables.FirstOrDefault(table => ((IInternalMapMember)table).ID == layerIds[i]);
						if (mm is null)
						{
							mm = activeMapView.Map.GetStandaloneTablesAsFlattenedList().FirstOrDefault(table => ((IInternalMapMember)table).ID == layerIds[i]);
						}
					}

					UnitIdentifiableModels.Add(new UnitIdentifiableModel(identifiableOIDs[i], unitIDs[i], firstUnits[i], hosts[i], voiceGrades[i], verificationStatuses[i], mm));
				}
				// Notify only after IO loop
				NotifyPropertyChanged(() => UnitIdentifiableModels);
				UnitIdentifiablesVisibility = true;
			}
			catch (COMException cex)
			{
				// called if the operation was successful, but the user cancelled in the Version manager
				FlagHasError(cex);
				return false;
			}
			catch (Exception ex)
			{
				FlagHasError(ex);
				return false;
			}
			// Returns false if either array check failed above, even though the rows were still
			// filled in.
			return success;
		}

		public async Task<bool> ReserveUnitID()
		{
			try
			{
				// Sends the feature's unit info along with the first and last unit entered in the
				// pane.
				await NetworkAnalysisFacilityModule.Singleton.ReserveUnitID(SelectedFeature.UnitInfo, FirstUnitParameter, LastUnitParameter);
			}
			catch (COMException cex)
			{
				// called if the operation was successful, but the user cancelled in the Version manager
				FlagHasError(cex);
				return false;
			}
			catch (Exception ex)
			{
				FlagHasError(ex);
				return false;
			}
			// True means the module call finished without throwing.
			return true;
		}

		public async Task<bool> ResizeUnitID()
		{
			try
			{
				// Sends only the new last unit; the first unit is not changed.
				await NetworkAnalysisFacilityModule.Singleton.ResizeUnitID(SelectedFeature.UnitInfo, LastUnitParameter);
			}
			catch (COMException cex)
			{
				// called if the operation was successful, but the user cancelled in the Version manager
				FlagHasError(cex);
				return false;
			}
			catch (Exception ex)
			{
				FlagHasError(ex);
				return false;
			}
			return true;
		}

		public async Task<bool> ResetUnitID()
		{
			try
			{
				// Needs no parameters beyond the selected feature's unit info.
				await NetworkAnalysisFacilityModule.Singleton.ResetUnitID(SelectedFeature.UnitInfo);
			}
			catch (COMException cex)
			{
				// called if the operation was successful, but the user cancelled in the Version manager
				FlagHasError(cex);
				return false;
			}
			catch (Exception ex)
			{
				FlagHasError(ex);
				return false;
			}
			return true;
		}

		public void OnClearAll()
		{
			// Clears features, operations, inputs and messages, but keeps the current tool active.
			Reset(false);
		}


		#endregion

		#region Events

		private void SelectedFeatureOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
		}


		#endregion

	}
}
