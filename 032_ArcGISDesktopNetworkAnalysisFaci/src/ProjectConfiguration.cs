/*
 * Lets a user edit, create or drop a subnetwork controller picked from the map selection, inside a
 * modify pane. LoadControllerMapFeaturePoints asks the module for controller info on the current
 * selection, and SetSelectedControllerFeatures fills the terminal and tier lists. Choosing a
 * terminal index loads that controller's fields into the bound properties, and each property
 * setter writes its value back into the shared controller array and recomputes CanApply.
 * ApplyEdits then sends that array entry to the module to delete or modify it and shows the result
 * as an existing controller. Reset clears all of this state whenever the pane, selection or
 * command asks for it.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping.Controls;
using static ArcGIS.Desktop.Internal.Mapping.Utilities;
using ArcGIS.Desktop.Editing;
using ServiceContracts;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
    /// <summary>
    /// View model behind the pane; _controllerFeatures holds one entry per terminal, and
    /// _selectedTerminalIndex indexes both that array and the terminals combo box.
    /// </summary>
    internal class ModifyControllerViewModel : ModifyPane
    {
        #region FIELDS FOR MODIFYING A CONTROLLER

        /// <summary>
        /// ID of the tool used to select a source feature.
        /// </summary>
        internal const string SelectUNFeatureToolID = "esri_networkanalysis_utility_associations_SelectSourceFeatureTool";
        #endregion

        #region Private Fields

        /// <summary>
        /// The collection of tier names that will be displayed in the tier selection combo box
        /// </summary>
        private IEnumerable<string> _tiers;
        /// <summary>
        /// Subnetwork names offered for the chosen tier; SelectedTierIndex replaces this
        /// collection, and a tier with no entries gets an empty one.
        /// </summary>
        private ObservableCollection<string> _subnetworkNameSuggestions = new ObservableCollection<string>();
        /// <summary>
        /// Bound tier list; it is replaced, not refilled, when tiers are set, and is read and
        /// cleared under _tiersLock once synchronization is enabled.
        /// </summary>
        private ObservableCollection<string> _tierDisplayNames = new ObservableCollection<string>();
        private ObservableCollection<string> _terminalsList = new ObservableCollection<string>();

        /// <summary>
        /// One controller record per terminal of the selected feature; the bound property setters
        /// edit these records in place, so they always carry the pending values that ApplyEdits
        /// sends.
        /// </summary>
        private ServiceContracts.ControllerMapFeature[] _controllerFeatures;
        /// <summary>
        /// Snapshot of the controller as loaded; NoModifications and isExistingControllerModified
        /// compare the edited fields against it.
        /// </summary>
        private ServiceContracts.ControllerMapFeature _selectedControllerFeature;

        /// <summary>
        /// Per-tier subnetwork name suggestions keyed by tier name; a null map or a missing key
        /// yields an empty suggestion list.
        /// </summary>
        private Dictionary<string, List<string>> _suggestedSubnetworkNamesPerTier;

        private IPlugInWrapper SelectToolPlugInWrapper;
        /// <summary>
        /// True when the selected controller has no subnetwork name yet, so applying creates rather
        /// than updates it and drop is not allowed.
        /// </summary>
        private bool _isNew = true;

        private MessageType _errorMessageType = MessageType.Warning;
        private string _modifyErrorMessage = string.Empty;
        private string _modifyMessage = string.Empty;
        private bool _hasWarning = false;
        private bool _hasInfo = false;
        private bool _hasCompleted = false;
        private bool _isMarkedForDrop = false;
        private bool _canApply = false;
        private bool _isControllerFeatureSelected = false;
        private string _subnetworkControllerName = string.Empty;
        private string _subnetworkName = string.Empty;
        private string _description = string.Empty;
        private string _notes = string.Empty;
        private string _selectedFeatureName = string.Empty;
        private string _selectedFeatureLayerName = string.Empty;
        private string _confirmationMessage = string.Empty;

        private ArcGIS.Desktop.Internal.Framework.Utilities.CollectionBindingHelper _tierBindingHelper = new ArcGIS.Desktop.Internal.Framework.Utilities.CollectionBindingHelper();
        /// <summary>
        /// Lock object handed to WPF collection synchronization so binding reads and Clear on the
        /// tier list do not interleave.
        /// </summary>
        private Object _tiersLock = new Object();

        private bool _isSelectToolActive;
        /// <summary>
        /// -1 means no tier or terminal is chosen; setters on these indexes skip all work for -1.
        /// </summary>
        private int _selectedTierIndex = -1;
        private int _selectedTerminalIndex = -1;
        private RelayCommand _selectCommand;
        private RelayCommand _dropSourceCommand;
        private RelayCommand _applyCommand;
        private RelayCommand _cancelCommand;
        private RelayCommand _loadSelectedPointCommand;

        #endregion

        #region Constructor

        public ModifyControllerViewModel()
        {
            // The completion text starts as the generic completed message and can later be changed
            // through ConfirmationMessage.
            _confirmationMessage = GenericRes.CompletedMessage;

            SelectToolPlugInWrapper = FrameworkApplication.GetPlugInWrapper(SelectUNFeatureToolID, true);

            // The wrapper is only watched when it raises change notifications, so
            // IsSelectToolActive can be refreshed when the tool is checked or unchecked elsewhere.
            if (SelectToolPlugInWrapper is INotifyPropertyChanged)
            {
                ((INotifyPropertyChanged)SelectToolPlugInWrapper).PropertyChanged += SelectToolPlugInWrapper_PropertyChanged;
            }

            // Map view changes update the map type and URI that drive the link-chart warning and
            // the editing-context check.
            ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged, false);
        }

        #endregion

        #region Public Method to Set Selected Controller for Modifications

        /// <summary>
        /// Order matters here: Reset clears old state, the array must exist before
        /// SelectedTerminalIndex = 0 so its setter can load controllers[0], and the tiers must be
        /// set before that setter calls SetTierDisplayName.
        /// </summary>
        public void SetSelectedControllerFeatures(IEnumerable<ServiceContracts.ControllerMapFeature> controllers, IEnumerable<string> tiers, IEnumerable<string> terminals)
        {
            Reset();
            _controllerFeatures = controllers.ToArray();
            SetTierDisplayNames(tiers);
            TerminalsList = new ObservableCollection<string>(terminals);
            SelectedTerminalIndex = 0;
            SetTierDisplayName();
        }

        /// <summary>
        /// Loads one controller into the bound fields; new controllers get an asterisk on their
        /// name, so "Valve 12" shows as "Valve 12*".
        /// </summary>
        private void SetSelectedControllerFeature(ServiceContracts.ControllerMapFeature controllerMapFeature, bool isNew)
        {
            _selectedControllerFeature = controllerMapFeature;
            SelectedFeatureDisplayName = isNew ? (controllerMapFeature.displayName + "*") : controllerMapFeature.displayName;
            // The layer name is looked up first among standalone tables and then among feature
            // layers of the active map whose internal ID matches; a layer ID of 0 or less leaves
            // the previous layer name in place.
            if (controllerMapFeature.layerID > 0)
            {
                var standAloneTable = NetworkAnalysisFacilityModule.MappingInternal.GetStandaloneTable(controllerMapFeature.layerID);

                if (standAloneTable != null)
                {
                    SelectedFeatureLayerName = standAloneTable.Name;
                }
                else
                {
                    var mapViewInternal = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
                    if (mapViewInternal != null)
                        SelectedFeatureLayerName = mapViewInternal.Map.GetLayersAsFlattenedList().OfType<FeatureLayer>().Where(item => ((IInternalMapMember)item).ID == controllerMapFeature.layerID).First().Name;
                }
            }
            // These setters each recompute CanApply and write back into the array; the final
            // CanApply = isNew below overrides whatever they computed.
            SubnetworkControllerName = _selectedControllerFeature.subnetworkControllerName;
            SubnetworkName = _selectedControllerFeature.subnetworkName;
            Description = _selectedControllerFeature.description;
            Notes = _selectedControllerFeature.notes;
            IsControllerFeatureSelected = true;
            MarkedForDrop = false;
            IsNew = isNew;
            CanApply = isNew;
        }

        /// <summary>
        /// Clears under the same lock registered for collection synchronization, then raises the
        /// change and drops the tier selection to -1.
        /// </summary>
        internal void ClearTierDisplayNames()
        {
            if (_tierDisplayNames != null)
            {
                lock (_tiersLock)
                {
                    _tierDisplayNames.Clear();
                }
            }
            NotifyPropertyChanged(() => TierDisplayNames);
            SelectedTierIndex = -1;
        }

        /// <summary>
        /// Clearing through the setters also clears CanApply state; callers set
        /// IsControllerFeatureSelected to false first so nothing is written back into the
        /// controller array.
        /// </summary>
        internal void ClearSelectedNames()
        {
            SubnetworkControllerName = string.Empty;
            SubnetworkName = string.Empty;
            SelectedFeatureDisplayName = string.Empty;
            SelectedFeatureLayerName = string.Empty;
        }

        /// <summary>
        /// Picks the tier index for the current controller by exact name match; with display names
        /// ["Pressure", "System"] and tier "System" the index becomes 1, and a name with no match
        /// stays at 0.
        /// </summary>
        private void SetTierDisplayName()
        {
            // Nothing to match against without tiers or a selected controller.
            if (_tiers == null || _tiers.Count() == 0 || !IsControllerFeatureSelected)
                return;
            // The backing field is set directly so the SelectedTierIndex setter logic
            // (suggestions, CanApply) does not run; only the notification at the end is raised.
            _selectedTierIndex = 0;
            var controllerMapFeature = _controllerFeatures[_selectedTerminalIndex];
            var tierName = controllerMapFeature.tierName;
            if (!string.IsNullOrEmpty(tierName))
            {
                var i = 0;
                foreach (var dn in _tierDisplayNames)
                {
                    if (dn.CompareTo(tierName) == 0)
                    {
                        _selectedTierIndex = i;
                        break;
                    }
                    i++;
                }
            }
            else
            {
                // A controller without a tier takes the first display name, so in the example
                // above it would be given "Pressure".
                _controllerFeatures[_selectedTerminalIndex].tierName = _tierDisplayNames[_selectedTierIndex];
            }

            // New controllers show a prompt asking the user to choose a tier.
            if (IsNew)
                FlagHasInfo(ModifyControllerRes.SelectTierMessage);
            NotifyPropertyChanged(() => SelectedTierIndex);
        }

        /// <summary>
        /// Builds a fresh bound tier collection from the given names and registers it for
        /// cross-thread synchronization with _tiersLock; null or empty input only stores the value
        /// and returns.
        /// </summary>
        private void SetTierDisplayNames(IEnumerable<string> tiers)
        {
            if (tiers == null || tiers.Count() == 0)
            {
                if (_tierDisplayNames != null && _tierDisplayNames.Count() == 0)
                {
                    ClearTierDisplayNames();
                }
                _tiers = tiers;
                return;
            }

            var tierDisplayNames = new ObservableCollection<string>();

            _tiers = tiers;
            foreach (var t in tiers)
            {
                tierDisplayNames.Add(t);
            }
            _tierDisplayNames = tierDisplayNames;
            _tierBindingHelper.EnableCollectionSynchronization(_tierDisplayNames, _tiersLock);
            NotifyPropertyChanged(() => TierDisplayNames);
        }

        #endregion

        /// <summary>
        /// Hides the pane and detaches from the tool wrapper so its notifications stop reaching
        /// this view model.
        /// </summary>
        protected override Task UninitializeAsync()
        {
            IsVisible = false;
            if (SelectToolPlugInWrapper is INotifyPropertyChanged)
            {
                ((INotifyPropertyChanged)SelectToolPlugInWrapper).PropertyChanged -= SelectToolPlugInWrapper_PropertyChanged;
            }
            return base.UninitializeAsync();
        }

        #region ModifyPane

        /// <summary>
        /// Undo and redo go to the active map's operation manager; with no active map view or map
        /// this is null.
        /// </summary>
        public override OperationManager OperationManager
        {
            get
            {
                var mapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
                if (mapView != null)
                {
                    var map = mapView.Map;
                    if (map != null)
                        return map.OperationManager;
                }
                return null;
            }
        }


        /// <summary>
        /// When the pane becomes active again while the selection tool was checked, that tool is
        /// made current again.
        /// </summary>
        protected override void OnActivate(bool isActive)
        {
            base.OnActivate(isActive);
            if (isActive && IsSelectToolActive)
            {
                FrameworkApplication.SetCurrentToolAsync(SelectUNFeatureToolID);
            }
        }

        /// <summary>
        /// Leaving the pane always switches the map back to the explore tool.
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();
            FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploreTool");
        }

        /// <summary>
        /// Returns the layer of the selected controller, or an empty array when none is selected;
        /// any exception during the lookup also yields an empty array.
        /// </summary>
        internal override int[] GetLayerIDs(bool justParentLayer)
        {
            var layerIDs = new List<int>();
            try
            {
                if (IsControllerFeatureSelected)
                {
                    layerIDs.Add(_controllerFeatures[_selectedTerminalIndex].layerID);
                }
            }
            catch
            {

            }
            return layerIDs.ToArray();
        }

        /// <summary>
        /// Maps the selected controller's layer ID to a one-item list holding its OID, or returns
        /// an empty map when none is selected.
        /// </summary>
        internal override Dictionary<int, List<long>> GetFeatureIDs(bool justParentLayer)
        {
            var dictionaryOfLayerIDs = new Dictionary<int, List<long>>();
            if (IsControllerFeatureSelected)
            {
                dictionaryOfLayerIDs.Add(_controllerFeatures[_selectedTerminalIndex].layerID, new List<long> { _controllerFeatures[_selectedTerminalIndex].OID });
            }
            return dictionaryOfLayerIDs;
        }

        internal override void ResetPane()
        {
            base.ResetPane();
            Reset();
        }
        #endregion

        #region Tool Invocation and Property Changes

        /// <summary>
        /// Returns the member name used in a property lambda, so () =&gt;
        /// SelectToolPlugInWrapper.Checked yields "Checked".
        /// </summary>
        internal static string GetPropertyName<T>(Expression<Func<T>> expression)
        {
            return GetPropertyName((LambdaExpression)expression);
        }

        internal static string GetPropertyName(LambdaExpression lambda)
        {
            MemberExpression memberExpression;

            // A lambda whose body was converted to another type has a UnaryExpression wrapper; its
            // operand holds the member access.
            if (lambda.Body is UnaryExpression)
                memberExpression = (MemberExpression)((UnaryExpression)lambda.Body).Operand;
            else
                memberExpression = (MemberExpression)lambda.Body;

            return memberExpression.Member.Name;
        }

        private void SelectToolPlugInWrapper_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Wrappers may report the checked state under either name, so both are accepted.
            if (e.PropertyName == GetPropertyName(() => SelectToolPlugInWrapper.Checked) || e.PropertyName == "IsChecked")
            {
                NotifyPropertyChanged(() => IsSelectToolActive);
            }
        }

        /// <summary>
        /// Avoids asking the module to switch when the tool is already current and returns a
        /// finished task in that case.
        /// </summary>
        internal static Task SetCurrentTool(string toolID)
        {
            if (FrameworkApplication.CurrentTool == toolID)
            {
                return Task.CompletedTask;
            }

            return NetworkAnalysisFacilityModule.Singleton.SetCurrentToolAsync(toolID);
        }
        #endregion

        #region Properties
        /// <summary>
        /// The pane is disabled for link charts; every other map type enables it.
        /// </summary>
        public bool EnablePane
        {
            get
            {
                if (_mapType == MapType.LinkChart)
                    return false;
                return true;
            }
        }
        /// <summary>
        /// True when both stored and current subnetwork names are empty, or the stored name is
        /// non-empty and equal to the current one; for example stored "A" and current "A" gives
        /// true, stored "A" and current "B" gives false.
        /// </summary>
        public bool NoModifications
        {
            get
            {
                if (NAFacilityUtil.IsEmpty(_selectedControllerFeature.subnetworkName) && NAFacilityUtil.IsEmpty(SubnetworkName))
                    return true;
                else if (!(NAFacilityUtil.IsEmpty(_selectedControllerFeature.subnetworkName)) && _selectedControllerFeature.subnetworkName.Equals(SubnetworkName))
                    return true;
                else
                    return false;
            }
        }

        public bool IsNew
        {
            get
            {
                return _isNew;
            }
            set
            {
                SetProperty(ref _isNew, value, () => IsNew);
            }
        }

        public MessageType ErrorMessageType
        {
            get
            {
                return _errorMessageType;
            }
            set
            {
                SetProperty(ref _errorMessageType, value, () => ErrorMessageType);
            }
        }

        public string ModifyErrorMessage
        {
            get
            {
                return _modifyErrorMessage;
            }
            private set
            {
                SetProperty(ref _modifyErrorMessage, value, () => ModifyErrorMessage);
            }
        }

        public string ModifyMessage
        {
            get
            {
                return _modifyMessage;
            }
            private set
            {
                SetProperty(ref _modifyMessage, value, () => ModifyMessage);
            }
        }

        public bool HasWarning
        {
            get
            {
                return _hasWarning;
            }
            set
            {
                SetProperty(ref _hasWarning, value, () => HasWarning);
            }
        }

        public bool HasInfo
        {
            get
            {
                return _hasInfo;
            }
            set
            {
                SetProperty(ref _hasInfo, value, () => HasInfo);
            }
        }

        public bool HasCompleted
        {
            get
            {
                return _hasCompleted;
            }
            set
            {
                SetProperty(ref _hasCompleted, value, () => HasCompleted);
            }
        }

        public bool MarkedForDrop
        {
            get
            {
                return _isMarkedForDrop;
            }
            set
            {
                SetProperty(ref _isMarkedForDrop, value, () => MarkedForDrop);
            }
        }

        /// <summary>
        /// The getter raises EditingContextOK and refuses apply while the editing context is not OK
        /// on an enabled pane, whatever _canApply holds.
        /// </summary>
        public override bool CanApply
        {
            get
            {
                NotifyPropertyChanged(() => EditingContextOK);
                if (!EditingContextOK && EnablePane)
                {
                    return false;
                }
                return _canApply;
            }
            set
            {
                SetProperty(ref _canApply, value, () => CanApply);
                // Allowing apply ties the pending edit to the map that is active at that moment.
                if (value) _editingMapURI = _activeMapURI;
            }
        }

        public bool IsControllerFeatureSelected
        {
            get
            {
                return _isControllerFeatureSelected;
            }
            set
            {
                SetProperty(ref _isControllerFeatureSelected, value, () => IsControllerFeatureSelected);
            }
        }

        public string SelectedFeatureDisplayName
        {
            get
            {
                return _selectedFeatureName;
            }
            set
            {
                SetProperty(ref _selectedFeatureName, value, () => SelectedFeatureDisplayName);
            }
        }


        public string SelectedFeatureLayerName
        {
            get
            {
                return _selectedFeatureLayerName;
            }
            set
            {
                SetProperty(ref _selectedFeatureLayerName, value, () => SelectedFeatureLayerName);
            }
        }

        public string SubnetworkControllerName
        {
            get
            {
                return _subnetworkControllerName;
            }
            set
            {
                SetProperty(ref _subnetworkControllerName, value, () => SubnetworkControllerName);
                // Each field setter mirrors its value into the controller array entry for the
                // current terminal, which is what ApplyEdits submits.
                if (IsControllerFeatureSelected)
                {
                    _controllerFeatures[_selectedTerminalIndex].subnetworkControllerName = value;
                }
                // Existing controllers become applicable once the field check reports a change;
                // otherwise applying is allowed only for new controllers.
                if (isExistingControllerModified())
                {
                    CanApply = true;
                }
                else
                {
                    CanApply = IsNew;
                }
                // Any edit clears the completed banner from a previous apply.
                HasCompleted = false;
            }
        }

        public string SubnetworkName
        {
            get
            {
                return _subnetworkName;
            }
            set
            {
                SetProperty(ref _subnetworkName, value, () => SubnetworkName);
                if (IsControllerFeatureSelected)
                {
                    _controllerFeatures[_selectedTerminalIndex].subnetworkName = value;
                }
                if (isExistingControllerModified())
                {
                    CanApply = true;
                }
                else
                {
                    CanApply = IsNew;
                }
                // NoModifications depends on the subnetwork name, so its binding is refreshed
                // here.
                NotifyPropertyChanged(() => NoModifications);
                HasCompleted = false;
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                SetProperty(ref _description, value, () => Description);
                if (IsControllerFeatureSelected)
                {
                    _controllerFeatures[_selectedTerminalIndex].description = value;
                }
                if (isExistingControllerModified())
                {
                    CanApply = true;
                }
                else
                {
                    CanApply = IsNew;
                }
                HasCompleted = false;
            }
        }

        public string Notes
        {
            get
            {
                return _notes;
            }
            set
            {
                SetProperty(ref _notes, value, () => Notes);
                if (IsControllerFeatureSelected)
                {
                    _controllerFeatures[_selectedTerminalIndex].notes = value;
                }
                if (isExistingControllerModified())
                {
                    CanApply = true;
                }
                else
                {
                    CanApply = IsNew;
                }
                HasCompleted = false;
            }
        }

        public string ConfirmationMessage
        {
            get
            {
                return _confirmationMessage;
            }
            set
            {
                SetProperty(ref _confirmationMessage, value, () => ConfirmationMessage);
            }
        }
        #region Command Properties

        /// <summary>
        /// New controllers always give false. For an existing one it returns false only when each
        /// of the four stored fields is empty or differs from the current value; otherwise it
        /// returns true.
        /// </summary>
        internal bool isExistingControllerModified()
        {
            if (!IsNew)
            {
                if (NAFacilityUtil.IsEmpty(_selectedControllerFeature.subnetworkName) || (!_selectedControllerFeature.subnetworkName.Equals(_subnetworkName)))
                {
                    if (NAFacilityUtil.IsEmpty(_selectedControllerFeature.subnetworkControllerName) || (!_selectedControllerFeature.subnetworkControllerName.Equals(_subnetworkControllerName)))
                    {
                        if (NAFacilityUtil.IsEmpty(_selectedControllerFeature.description) || (!_selectedControllerFeature.description.Equals(_description)))
                        {
                            if (NAFacilityUtil.IsEmpty(_selectedControllerFeature.notes) || (!_selectedControllerFeature.notes.Equals(_notes)))
                            {
                                return false;
                            }
                        }
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// A null or empty message hides the info banner; any other text shows it.
        /// </summary>
        public void FlagHasInfo(string message)
        {
            ModifyMessage = message;
            if (!string.IsNullOrEmpty(message))
                HasInfo = true;
            else
                HasInfo = false;
        }

        /// <summary>
        /// Shows the exception text as an error-level warning banner.
        /// </summary>
        public void FlagHasError(Exception e)
        {
            ModifyErrorMessage = e.Message;
            ErrorMessageType = MessageType.Error;
            HasWarning = true;
        }

        /// <summary>
        /// Toggles the drop mark on an existing controller and lets apply follow it, so marking
        /// enables apply and unmarking disables it; new controllers are ignored.
        /// </summary>
        private void DropSource()
        {
            if (_isNew)
            {
                return;
            }
            HasCompleted = false;
            MarkedForDrop = !MarkedForDrop;
            CanApply = MarkedForDrop;
        }

        /// <summary>
        /// Does nothing unless apply is allowed and a controller is selected, and clears the
        /// previous error before calling the module.
        /// </summary>
        private async Task ApplyEdits()
        {
            if (!CanApply || !IsControllerFeatureSelected)
                return;
            try
            {
                ModifyErrorMessage = string.Empty;
                HasWarning = false;
                // Computed once before the awaits so the decision uses the values present when
                // apply was pressed.
                var isExistingControllerModified = (!_isNew && !(NoModifications));
                var controllerMapFeature = _controllerFeatures[_selectedTerminalIndex];

                // A drop deletes the controller and resets the pane; it is only honoured for
                // existing controllers.
                if (_isMarkedForDrop && !_isNew)
                {
                    await NetworkAnalysisFacilityModule.Singleton.DeleteSourceAsync(controllerMapFeature);
                    Reset();
                }
                else
                {
                    if (_isNew || (isExistingControllerModified))
                    {
                        var cmf = await NetworkAnalysisFacilityModule.Singleton.ModifySourceAsync(controllerMapFeature, isExistingControllerModified);

                        // The module's returned tier is copied to every terminal's record so all
                        // terminals of the feature share one tier.
                        for (long i = 0, count = _controllerFeatures.Count(); i < count; i++)
                        {
                            _controllerFeatures[i].tierName = cmf.tierName;
                        }
                        // The returned record replaces the submitted one and is shown as existing,
                        // so the asterisk goes away and IsNew becomes false.
                        _controllerFeatures[_selectedTerminalIndex] = cmf;
                        SetSelectedControllerFeature(cmf, false);
                    }
                }
                // Reached after a drop, a modify, or neither when nothing changed; in every case
                // the completed banner shows and apply is disabled.
                HasCompleted = true;
                CanApply = false;
            }
            catch (SourceErrorException e1)
            {
                FlagHasError(e1);
            }
            catch (Exception e2)
            {
                FlagHasError(e2);
            }
        }

        /// <summary>
        /// Recomputes the warning banner; when both checks match, the editing-context warning is
        /// set last and is the one shown.
        /// </summary>
        public void FlagWarningForMapType()
        {
            HasWarning = false;
            if (_mapType == MapType.LinkChart)
            {
                ModifyErrorMessage = GenericRes.MapTypeNotSupported;
                ErrorMessageType = MessageType.Warning;
                HasWarning = true;
            }

            if (!EditingContextOK && EnablePane)
            {
                ModifyErrorMessage = GenericRes.ContextChangeWarning;
                ErrorMessageType = MessageType.Warning;
                HasWarning = true;
                HasCompleted = false;
            }
            NotifyPropertyChanged(() => EnablePane);
        }

        /// <summary>
        /// Switches to the explore tool, asks the module for controller info from the active map
        /// view's selection, and loads it; because this is async void, all failures are caught here
        /// and shown as errors.
        /// </summary>
        internal async void LoadControllerMapFeaturePoints()
        {
            try
            {
                Reset();
                await FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploreTool");
                var mapViewInternal = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
                var result = await NetworkAnalysisFacilityModule.Singleton.GetSubnetworkControllerInfoFromSelectionAsync(mapViewInternal);
                // Item1 holds the controllers, Item2 the tier names and Item3 the terminal names;
                // an empty controller set leaves the pane reset.
                var controllerInfo = result.Item1;
                if (NAFacilityUtil.IsEmpty(controllerInfo))
                    return;
                else
                {
                    SetSelectedControllerFeatures(controllerInfo, result.Item2.ToList<string>(), result.Item3.ToList<string>());
                }
            }
            catch (SourceErrorException e1)
            {
                FlagHasError(e1);
            }
            catch (Exception e2)
            {
                FlagHasError(e2);
            }
        }

        public ObservableCollection<string> SubnetworkNameSuggestions
        {
            get
            {
                return _subnetworkNameSuggestions;
            }
            private set
            {
                SetProperty(ref _subnetworkNameSuggestions, value, () => SubnetworkNameSuggestions);
            }
        }

        public ObservableCollection<string> TierDisplayNames
        {
            get
            {
                return _tierDisplayNames;
            }
            private set
            {
                SetProperty(ref _tierDisplayNames, value, () => TierDisplayNames);
            }
        }

        /// <summary>
        /// Reports false until SelectCommand has been created; after that it reads the tool's
        /// checked state each time it is asked.
        /// </summary>
        public bool IsSelectToolActive
        {
            get
            {
                if (_selectCommand == null)
                {
                    return false;
                }
                _isSelectToolActive = FrameworkApplication.GetPlugInWrapper(SelectUNFeatureToolID, true).Checked;
                return _isSelectToolActive;
            }
        }

        public int SelectedTierIndex
        {
            get
            {
                return _selectedTierIndex;
            }
            set
            {
                SetProperty(ref _selectedTierIndex, value, () => SelectedTierIndex);
                // Skipped for -1, with no selected controller, or with no controller records, as
                // during Reset or list clearing.
                if (_selectedTierIndex != -1 && IsControllerFeatureSelected && !NAFacilityUtil.IsEmpty(_controllerFeatures))
                {
                    // The chosen tier is written into the current terminal's record and drives
                    // which subnetwork name suggestions are offered.
                    var tierName = TierDisplayNames[_selectedTierIndex];
                    _controllerFeatures[_selectedTerminalIndex].tierName = tierName;
                    if (_suggestedSubnetworkNamesPerTier != null
                        && _suggestedSubnetworkNamesPerTier.ContainsKey(tierName)
                        && _suggestedSubnetworkNamesPerTier[tierName].Count > 0)
                    {
                        SubnetworkNameSuggestions = new ObservableCollection<string>(_suggestedSubnetworkNamesPerTier[tierName]);
                    }
                    else
                    {
                        SubnetworkNameSuggestions = new ObservableCollection<string>();
                    }
                    // Choosing a tier clears the "select a tier" prompt and allows apply unless
                    // the subnetwork name is unchanged from the stored one.
                    FlagHasInfo(null);
                    CanApply = true;
                    if (!(NAFacilityUtil.IsEmpty(_selectedControllerFeature.subnetworkName)) && _selectedControllerFeature.subnetworkName.Equals(_subnetworkName))
                    {
                        CanApply = false;
                    }
                }
            }
        }

        public ObservableCollection<string> TerminalsList
        {
            get
            {
                return _terminalsList;
            }
            private set
            {
                SetProperty(ref _terminalsList, value, () => TerminalsList);
            }
        }

        public int SelectedTerminalIndex
        {
            get
            {
                return _selectedTerminalIndex;
            }
            set
            {
                SetProperty(ref _selectedTerminalIndex, value, () => SelectedTerminalIndex);
                // Picking a terminal loads its controller; a record with no subnetwork name is
                // treated as new, and apply is enabled only in that case.
                if (_selectedTerminalIndex != -1 && _controllerFeatures != null && _controllerFeatures.Count() > 0)
                {
                    var controllerMapFeature = _controllerFeatures[_selectedTerminalIndex];
                    var isNew = string.IsNullOrEmpty(controllerMapFeature.subnetworkName);
                    SetSelectedControllerFeature(controllerMapFeature, isNew);
                    SetTierDisplayName();
                    CanApply = isNew;
                }
            }
        }
        #endregion

        /// <summary>
        /// Command that will set the current tool to the selection tool for use in selecting a source feature.
        /// </summary>
        public ICommand SelectCommand => _selectCommand ??
                    (_selectCommand = new RelayCommand(() =>
                    {
                        // The tool switch is started without waiting, and the active state is
                        // re-read right away.
                        SetCurrentTool(SelectUNFeatureToolID);
                        NotifyPropertyChanged(() => IsSelectToolActive);
                    }, true));

        /// <summary>
        /// Command that will toggle the currently selected source for dropping.
        /// </summary>
        public ICommand DropSourceCommand => _dropSourceCommand ??
                (_dropSourceCommand = new RelayCommand(() =>
                {
                    DropSource();
                }, true));

        /// <summary>
        /// Command that will apply either the updates to an existing source or create a new source.
        /// </summary>
        public ICommand ApplyCommand => _applyCommand ??
                    (_applyCommand = new RelayCommand(() =>
                    {
                        // The RelayCommand receives the ApplyEdits task, and errors are handled
                        // inside ApplyEdits.
                        return ApplyEdits();
                    }, true));

        public ICommand CancelCommand => _cancelCommand ??
                    (_cancelCommand = new RelayCommand(() =>
                    {
                        // Cancel discards all pending edits by resetting the pane.
                        Reset();
                    }, true));

        public ICommand LoadSelectedPointCommand => _loadSelectedPointCommand ??
            (_loadSelectedPointCommand = new RelayCommand(() =>
            {
                LoadControllerMapFeaturePoints();
            }, true));
        #endregion

        #region Associate/Modify Locator Utilities

        /// <summary>
        /// Ignores events with no incoming map; otherwise records the map type and URI and
        /// refreshes warnings and the editing-context binding.
        /// </summary>
        void OnActiveMapViewChanged(ArcGIS.Desktop.Mapping.Events.ActiveMapViewChangedEventArgs obj)
        {
            if (obj == null || obj.IncomingView == null || obj.IncomingView.Map == null)
                return;
            _mapType = obj.IncomingView.Map.MapType;
            _activeMapURI = obj.IncomingView.Map.URI;
            FlagWarningForMapType();
            NotifyPropertyChanged(() => EditingContextOK);
            HasCompleted = false;
        }

        /// <summary>
        /// Order matters: IsControllerFeatureSelected is cleared and the array nulled first so the
        /// later index and name setters write nothing back, and the stored controller is replaced
        /// with a fresh default so comparisons no longer use the old values.
        /// </summary>
        internal void Reset()
        {
            // Pending edits are tied to the map that is active when the pane is reset.
            _editingMapURI = _activeMapURI;
            IsControllerFeatureSelected = false;
            _controllerFeatures = null;
            _selectedControllerFeature = new ServiceContracts.ControllerMapFeature();
            SelectedTerminalIndex = -1;
            ClearTierDisplayNames();
            ClearSelectedNames();
            ErrorMessageType = MessageType.Warning;
            ModifyErrorMessage = string.Empty;
            ModifyMessage = string.Empty;
            HasWarning = false;
            HasInfo = false;
            HasCompleted = false;
            CanApply = false;
        }
        #endregion
    }

    /// <summary>
    /// A class to hold enum as fake strings.
    /// This solution was picked because a Binding is required and cannot take enum. Another solution is use TypeConverter 
    /// (http://stackoverflow.com/questions/406486/how-do-i-bind-radiobuttons-to-an-enum-value-in-wpf),
    /// which resembles the current solution but requires extra (#Enum * 2) classes.
    /// The enum type can be made into string the moment it was assigned to the Tag attribute,
    /// it was not done by putting @ in front of the string in case the enum value happened to equal to a C# keyword.
    /// </summary>
    public static class EnumMessageType
    {
        /// <summary>
        /// Each value equals its member name, so XAML can bind to or compare against these strings
        /// where the enum itself cannot be used.
        /// </summary>
        public static readonly string Confirmation = "Confirmation";
        public static readonly string Error = "Error";
        public static readonly string Warning = "Warning";
    }
}
