/*
 * Backs a pane for changing the terminal configuration of a single selected device feature.
 * LoadTerminalMapFeaturePoints asks the module for the feature in the current map selection and
 * its available configurations, then seeds state through SetSelectedTerminalFeature and
 * SetConfigList. Picking an entry through SelectedConfigIndex writes that configuration name into
 * the held feature and enables Apply only when it differs from the name recorded at load.
 * ApplyEdits sends the changed feature to the module and re-seeds the pane with the returned one.
 * Reset, FlagHasError and the active-map-view handler keep the selection, list, messages and
 * warning flags consistent as the map or context changes.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
	internal class ModifyDeviceTerminalViewModel : ModifyPane
	{
		/// <summary>
		/// The same ID both activates the selection tool and looks up its plug-in wrapper, whose
		/// Checked state drives IsSelectToolActive.
		/// </summary>
		internal const string SelectUNFeatureToolID = "esri_networkanalysis_utility_associations_SelectTerminalFeatureTool";
		private ServiceContracts.TerminalMapFeature _selectedTerminalFeature;
		private IEnumerable<ServiceContracts.TerminalConfigurationInfo> _configs;
		private string _originalConfigName = string.Empty;
		private IPlugInWrapper SelectToolPlugInWrapper;
		private string _modifyErrorMessage;
		private string _modifyMessage;
		private bool _hasWarning;
		private bool _hasInfo;
		private ObservableCollection<ConfigurationInfoItem> _configList = new ObservableCollection<ConfigurationInfoItem>();
		private bool _hasCompleted;
		private string _selectedFeatureName;
		private string _selectedFeatureLayerName;
		private string _confirmationMessage;
		private CollectionBindingHelper _configBindingHelper = new CollectionBindingHelper();
		/// <summary>
		/// Shared by EnableCollectionSynchronization and ClearConfigList, so clearing the list and
		/// bound reads of it use the same lock.
		/// </summary>
		private object _configsLock = new object();
		private MessageType _errorMessageType = MessageType.Warning;
		private bool _isSelectToolActive;
		/// <summary>
		/// An index into ConfigList, where -1 means no configuration is chosen.
		/// </summary>
		private int _selectedConfigIndex = 0;
		private RelayCommand _selectCommand;
		private RelayCommand _applyCommand;
		private RelayCommand _cancelCommand;
		private RelayCommand _loadSelectedPointCommand;
		/// <summary>
		/// Subscribes to active-map-view changes and to the select tool's property changes, so
		/// IsSelectToolActive refreshes when the tool is toggled; UninitializeAsync detaches only
		/// the tool handler.
		/// </summary>
		private ModifyDeviceTerminalViewModel()
		{
			_confirmationMessage = ModifySourceRes.SetCompletedMessage;
			ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged);
			SelectToolPlugInWrapper = FrameworkApplication.GetPlugInWrapper(SelectUNFeatureToolID, true);
			if (SelectToolPlugInWrapper is INotifyPropertyChanged pwmpc)
			{
				pwmpc.PropertyChanged += SelectToolPlugInWrapper_PropertyChanged;
			}
		}

		/// <summary>
		/// Makes the given feature the pane's current one. The editing map URI is set to the active
		/// map only when the feature has a non-empty globalID. Its configuration name, with null
		/// stored as empty, becomes the baseline that SelectedConfigIndex and ApplyEdits compare
		/// against. Apply, completion and warning states are then cleared.
		/// </summary>
		internal void SetSelectedTerminalFeature(ServiceContracts.TerminalMapFeature terminalMapFeature)
		{
			_editingMapURI = string.Empty;
			_selectedTerminalFeature = terminalMapFeature;
			NotifyPropertyChanged(() => IsTerminalFeatureSelected);
			if (IsTerminalFeatureSelected)
			{
				_editingMapURI = _activeMapURI;
			}
			_originalConfigName = terminalMapFeature.terminalConfigName != null ? terminalMapFeature.terminalConfigName : string.Empty;
			SelectedFeatureDisplayName = _selectedTerminalFeature.displayName;
			CanApply = false;
			NotifyPropertyChanged(() => CanApply);
			HasCompleted = false;
			HasWarning = false;
		}

		/// <summary>
		/// Clears the list under the shared lock and sets the index field directly to -1. This
		/// bypasses the SelectedConfigIndex setter, so no name is written into the feature and
		/// CanApply is left unchanged.
		/// </summary>
		internal void ClearConfigList()
		{
			if (_configList != null)
			{
				lock (_configsLock)
				{
					_configList.Clear();
				}
			}
			NotifyPropertyChanged(() => ConfigList);
			_selectedConfigIndex = -1;
			NotifyPropertyChanged(() => SelectedConfigIndex);
		}

		/// <summary>
		/// Replaces ConfigList with a new collection built from the given configurations and picks
		/// the starting index. For configs A, B and C, a feature named B gives index 1, and a name
		/// with no match keeps index 0. The field is written directly rather than through the
		/// setter, so loading neither enables Apply nor clears the SelectPath message.
		/// </summary>
		internal void SetConfigList(IEnumerable<ServiceContracts.TerminalConfigurationInfo> configs)
		{
			// Null or empty input returns without replacing the list; ClearConfigList runs only
			// when the current list is already empty.
			if (configs == null || configs.Count() == 0)
			{
				if ((_configList != null) && (_configList.Count() == 0))
				{
					ClearConfigList();
				}
				return;
			}
			ObservableCollection<ConfigurationInfoItem> newList = new ObservableCollection<ConfigurationInfoItem>();
			_configs = configs;
			foreach(ServiceContracts.TerminalConfigurationInfo info in configs)
			{
				ConfigurationInfoItem infoItem = new ConfigurationInfoItem(info);
				newList.Add(infoItem);
			}
			_configList = newList;
			// The new collection must be registered with the lock again, because registration
			// belongs to the collection instance, not the field.
			_configBindingHelper.EnableCollectionSynchronization(_configList, _configsLock);
			if (_configList.Count > 0)
			{
				FlagHasInfo(ModifyDeviceTerminalRes.SelectPath);
			}
			else
			{
				FlagHasInfo(null);
			}
			NotifyPropertyChanged(() => ConfigList);
			_selectedConfigIndex = 0;
			if (IsTerminalFeatureSelected)
			{
				if (!string.IsNullOrEmpty(_selectedTerminalFeature.terminalConfigName))
				{
					int index = 0;
					foreach (ConfigurationInfoItem item in _configList)
					{
						// String.CompareTo uses the current culture's ordering, so matching here
						// is culture-sensitive rather than ordinal.
						if (item.Name.CompareTo(_selectedTerminalFeature.terminalConfigName) == 0)
						{
							_selectedConfigIndex = index;
							break;
						}
						index++;
					}
				}
				else
				{
					// A feature with no configuration name is given the first entry's name,
					// matching the default index of 0.
					_selectedTerminalFeature.terminalConfigName = _configList[_selectedConfigIndex].Name;
				}
			}
			NotifyPropertyChanged(() => SelectedConfigIndex);
		}

		protected override Task UninitializeAsync()
		{
			IsVisible = false;
			if (SelectToolPlugInWrapper is INotifyPropertyChanged pwmpc)
			{
				pwmpc.PropertyChanged -= SelectToolPlugInWrapper_PropertyChanged;
			}
			return base.UninitializeAsync();
		}

		/// <summary>
		/// Undo and redo go through the active map's operation manager; the result is null when
		/// there is no active view or map.
		/// </summary>
		public override OperationManager OperationManager
		{
			get
			{
				var activeView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
				if(activeView != null)
				{
					return activeView.Map != null ? activeView.Map.OperationManager : null;
				}
				return null;
			}
		}

		/// <summary>
		/// Hiding the pane clears its state and switches back to the explore tool, so the selection
		/// tool does not stay active.
		/// </summary>
		protected override void OnHidden()
		{
			base.OnHidden();
			Reset();
			FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploreTool");
		}

		/// <summary>
		/// Returns at most one layer ID, the selected feature's. An empty array results when
		/// nothing is selected or reading the feature throws.
		/// </summary>
		internal override int[] GetLayerIDs(bool justParentLayer)
		{
			List<int> layerIds = new List<int>();
			try
			{
				if (IsTerminalFeatureSelected)
				{
					layerIds.Add(_selectedTerminalFeature.layerID);
				}
			}
			catch
			{
			}
			return layerIds.ToArray();
		}

		/// <summary>
		/// Maps the selected feature's layer ID to a one-element list holding its OID, or returns
		/// an empty dictionary when nothing is selected.
		/// </summary>
		internal override Dictionary<int, List<long>> GetFeatureIDs(bool justParentLayer)
		{
			Dictionary<int, List<long>> lyrFeaturesLookup = new Dictionary<int, List<long>>();
			if (IsTerminalFeatureSelected)
			{
				lyrFeaturesLookup.Add(_selectedTerminalFeature.layerID, new List<long> { _selectedTerminalFeature.OID });
			}
			return lyrFeaturesLookup;
		}

		internal override void ResetPane()
		{
			Reset();
		}

		#region Private Members
		private void SelectToolPlugInWrapper_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Both the wrapper's Checked property name and the literal "IsChecked" are accepted as
			// signals that the tool's state changed.
			if (e.PropertyName == GetPropertyName(() => SelectToolPlugInWrapper.Checked) || e.PropertyName == "IsChecked")
			{
				NotifyPropertyChanged(() => IsSelectToolActive);
			}
		}
		#endregion Private Members

		#region Public Properties

		/// <summary>
		/// Scene maps disable the pane. CanApply and FlagWarningForMapType only block or warn on
		/// the editing context while the pane is enabled.
		/// </summary>
		public bool EnablePane
		{
			get
			{
				if (_mapType == MapType.Scene)
				{
					// Disable for 3D
					return false;
				}
				return true;
			}
		}

		public bool HasEdits
		{
			get
			{
				if (_hasWarning)
				{
					return false;
				}
				return false;
			}
		}

		public MessageType ErrorMessageType
		{
			get { return _errorMessageType; }
			set { SetProperty(ref _errorMessageType, value, () => ErrorMessageType); }
		}

		public string ModifyErrorMessage
		{
			get { return _modifyErrorMessage; }
			private set { SetProperty(ref _modifyErrorMessage, value, () => ModifyErrorMessage); }
		}

		public string ModifyMessage
		{
			get { return _modifyMessage; }
			private set { SetProperty(ref _modifyMessage, value, () => ModifyMessage); }
		}

		public bool HasWarning
		{
			get { return _hasWarning; }
			set { SetProperty(ref _hasWarning, value, () => HasWarning); }
		}

		public bool HasInfo
		{
			get { return _hasInfo; }
			set { SetProperty(ref _hasInfo, value, () => HasInfo); }
		}

		public bool HasCompleted
		{
			get { return _hasCompleted; }
			set { SetProperty(ref _hasCompleted, value, () => HasCompleted); }
		}

		public override bool CanApply
		{
			get
			{
				// Each read also raises a change notification for EditingContextOK, so bindings
				// re-read it together with CanApply.
				NotifyPropertyChanged(() => EditingContextOK);
				if (!EditingContextOK && EnablePane)
				{
					// The context does not support edits, so we always need to block
					return false;
				}
				return base.CanApply;
			}
			set
			{
				// Enabling Apply pins the editing map to the map that is active at that moment.
				base.CanApply = value;
				if (base.CanApply)
				{
					_editingMapURI = _activeMapURI;
				}
			}
		}

		public bool IsTerminalFeatureSelected
		{
			get
			{
				// A Guid.Empty globalID means no feature is selected, which is the case after
				// Reset passes the default feature.
				if (_selectedTerminalFeature.globalID == Guid.Empty)
				{
					return false;
				}
				return true;
			}
		}

		public string SelectedFeatureDisplayName
		{
			get { return _selectedFeatureName; }
			set { SetProperty(ref _selectedFeatureName, value, () => SelectedFeatureDisplayName); }
		}

		public string SelectedFeatureLayerName
		{
			get { return _selectedFeatureLayerName; }
			set { SetProperty(ref _selectedFeatureLayerName, value, () => SelectedFeatureLayerName); }
		}

		public string ConfirmationMessage
		{
			get { return _confirmationMessage; }
			set { SetProperty(ref _confirmationMessage, value, () => ConfirmationMessage); }
		}

		public bool IsSelectToolActive
		{
			get
			{
				// Reports false until SelectCommand has been created. After that, each read
				// queries the tool's wrapper again.
				if (_selectCommand == null)
				{
					return false;
				}
				_isSelectToolActive = FrameworkApplication.GetPlugInWrapper(SelectUNFeatureToolID, true).Checked;
				return _isSelectToolActive;
			}
		}

		public ObservableCollection<ConfigurationInfoItem> ConfigList
		{
			get { return _configList; }
			private set { SetProperty(ref _configList, value, () => ConfigList); }
		}

		public int SelectedConfigIndex
		{
			get { return _selectedConfigIndex; }
			// A user pick writes the chosen name into the held feature, which ApplyEdits later
			// sends. With original A, picking B enables Apply and picking A again disables it; -1
			// skips all of this.
			set
			{
				SetProperty(ref _selectedConfigIndex, value, () => SelectedConfigIndex);
				if (_selectedConfigIndex != -1)
				{
					_selectedTerminalFeature.terminalConfigName = ConfigList[_selectedConfigIndex].Name;
					FlagHasInfo(null); // Clear any message that might be there
					if (_originalConfigName == _selectedTerminalFeature.terminalConfigName)
					{
						CanApply = false;
					}
					else
					{
						CanApply = true;
					}
					NotifyPropertyChanged(() => CanApply);
				}
			}
		}

		public ICommand SelectCommand
		{
			get
			{
				// Activates the selection tool, then raises IsSelectToolActive so the bound toggle
				// updates without waiting for the wrapper's event.
				return _selectCommand ?? (_selectCommand = new RelayCommand(() =>
				{
					SetCurrentTool(SelectUNFeatureToolID);
					NotifyPropertyChanged(() => IsSelectToolActive);
				}, true));
			}
		}

		public ICommand ApplyCommand
		{
			get
			{
				return _applyCommand ?? (_applyCommand = new RelayCommand(() =>
				{
					return ApplyEdits();
				}, true));
			}
		}

		public ICommand CancelCommand
		{
			get
			{
				return _cancelCommand ?? (_cancelCommand = new RelayCommand(() =>
				{
					Reset();
				}, true));
			}
		}

		public ICommand LoadSelectedPointCommand
		{
			get
			{
				return _loadSelectedPointCommand ?? (_loadSelectedPointCommand = new RelayCommand(() =>
				{
					LoadTerminalMapFeaturePoints();
				}, true));
			}
		}

		#endregion Public Properties

		#region Private Methods

		private void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs obj)
		{
			// Events with no incoming map are ignored, so the last map type and URI are kept.
			if (obj == null || obj.IncomingView == null || obj.IncomingView.Map == null)
			{
				return;
			}
			// Map type and URI are stored before FlagWarningForMapType, which reads _mapType to
			// decide on the scene warning.
			_mapType = obj.IncomingView.Map.MapType;
			_activeMapURI = obj.IncomingView.Map.URI;
			FlagWarningForMapType();
			NotifyPropertyChanged(() => EditingContextOK);
			NotifyPropertyChanged(() => CanApply);
			HasCompleted = false;
			HasInfo = false;
		}

		internal static Task SetCurrentTool(string toolID)
		{
			// Returns a completed task when the tool is already current, avoiding a redundant
			// switch.
			if (FrameworkApplication.CurrentTool == toolID)
			{
				return System.Threading.Tasks.Task.CompletedTask;
			}
			return NetworkAnalysisFacilityModule.Singleton.SetCurrentToolAsync(toolID);
		}

		internal static string GetPropertyName<T>(Expression<Func<T>> expression)
		{
			return GetPropertyName((LambdaExpression)expression);
		}

		/// <summary>
		/// A UnaryExpression body arises when the member's value is converted, for example a
		/// value-type property inside an object-typed lambda. () =&gt;
		/// SelectToolPlugInWrapper.Checked yields "Checked". A body that is not a member access
		/// throws InvalidCastException.
		/// </summary>
		internal static string GetPropertyName(LambdaExpression lambda) // Use this version if you have a LamdaExpression instead of a Func<>
		{
			MemberExpression memberLambda;
			if (lambda.Body is UnaryExpression)
				memberLambda = (MemberExpression)((UnaryExpression)lambda.Body).Operand;
			else
				memberLambda = (MemberExpression)lambda.Body;

			return memberLambda.Member.Name;
		}

		/// <summary>
		/// Returns the pane to its unselected state: no feature, an empty list with index -1, and a
		/// blank layer name. OnHidden, CancelCommand, FlagHasError and LoadTerminalMapFeaturePoints
		/// all call it.
		/// </summary>
		internal void Reset()
		{
			_editingMapURI = string.Empty;
			SetSelectedTerminalFeature(default(ServiceContracts.TerminalMapFeature));
			ClearConfigList();
			SelectedFeatureLayerName = string.Empty;
		}

		/// <summary>
		/// A null or empty message hides the info banner, and a non-empty one shows it.
		/// </summary>
		public void FlagHasInfo(string message)
		{
			ModifyMessage = message;
			if (!string.IsNullOrEmpty(message))
			{
				HasInfo = true;
			}
			else
			{
				HasInfo = false;
			}
		}

		public void FlagHasError(Exception e)
		{
			// Reset runs first because SetSelectedTerminalFeature sets HasWarning to false.
			// Setting HasWarning afterwards keeps the error visible on the cleared pane.
			Reset();
			ModifyErrorMessage = e.Message;
			ErrorMessageType = MessageType.Error;
			HasWarning = true;
			CanApply = false;
			NotifyPropertyChanged(() => CanApply);
		}

		public void FlagWarningForMapType()
		{
			// Writes the backing field and raises HasWarning once at the end. When both conditions
			// hold, the context warning replaces the scene message because it is checked second.
			_hasWarning = false;
			if (_mapType == MapType.Scene)
			{
				ModifyErrorMessage = ModifyDeviceTerminalRes.MapTypeNotSupported;
				ErrorMessageType = MessageType.Warning;
				_hasWarning = true;
			}
			if (!EditingContextOK && EnablePane)
			{
				ModifyErrorMessage = ModifySourceRes.ContextChangeWarning;
				ErrorMessageType = MessageType.Warning;
				_hasWarning = true;
			}
			NotifyPropertyChanged(() => HasWarning);
			NotifyPropertyChanged(() => EnablePane);
		}

		private async Task ApplyEdits()
		{
			// CanApply is true only after a pick that differs from the baseline and in a valid
			// editing context.
			if (!CanApply)
			{
				return;
			}
			try
			{
				bool hasConfigChanged = false;
				if (SelectedConfigIndex != -1)
				{
					// Compares the baseline with the listed name at the current index; the module
					// is called only when they differ.
					hasConfigChanged = (_originalConfigName.CompareTo(_configList[SelectedConfigIndex].Name) != 0);
				}
				if (hasConfigChanged)
				{
					_selectedTerminalFeature = await NetworkAnalysisFacilityModule.Singleton.ModifyDeviceTerminalConfigurationAsync(_selectedTerminalFeature);
				}
				// Re-seeding with the returned feature makes its configuration name the new
				// baseline and turns Apply off again, before completion is shown.
				SetSelectedTerminalFeature(_selectedTerminalFeature);
				HasCompleted = true;
			}
			catch (SourceErrorException e)
			{
				FlagHasError(e);
			}
			catch (Exception e)
			{
				FlagHasError(e);
			}
		}

		/// <summary>
		/// Async void, so every failure must be caught here and shown through FlagHasError.
		/// </summary>
		internal async void LoadTerminalMapFeaturePoints()
		{
			try
			{
				Reset();
				// Switching to the explore tool first ends selection mode before the selection is
				// read.
				await FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploreTool");
				var mapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
				Tuple<ServiceContracts.TerminalMapFeature, IEnumerable<ServiceContracts.TerminalConfigurationInfo>> infoBundle = await NetworkAnalysisFacilityModule.Singleton.GetTerminalInfoFromSelectionAsync(mapView, true);
				ServiceContracts.TerminalMapFeature terminalFeature = infoBundle.Item1;
				IEnumerable<ServiceContracts.TerminalConfigurationInfo> configs = (IEnumerable<ServiceContracts.TerminalConfigurationInfo>)infoBundle.Item2;
				var selected = NetworkAnalysisFacilityModule.MappingInternal.GetStandaloneTable(terminalFeature.layerID);
				// The feature must be set before SetConfigList, which reads the feature's
				// configuration name to choose the starting index.
				SetSelectedTerminalFeature(terminalFeature);
				SetConfigList(configs);
				if (selected != null)
				{
					SelectedFeatureLayerName = selected.Name;
				}
				else
				{
					// When the layer ID does not belong to a standalone table, the name comes from
					// the first feature layer in the flattened list with a matching ID. First
					// throws if none matches, and that exception reaches FlagHasError.
					SelectedFeatureLayerName = ((ArcGIS.Desktop.Mapping.MapMember)mapView.Map.GetLayersAsFlattenedList().OfType<FeatureLayer>().Where(item => (item as IInternalMapMember).ID == terminalFeature.layerID).First()).Name;
				}

			}
			catch (TerminalConfigurationErrorException e)
			{
				FlagHasError(e);
			}
			catch (Exception e)
			{
				FlagHasError(e);
			}
		}
		#endregion Private Methods
	}
}
