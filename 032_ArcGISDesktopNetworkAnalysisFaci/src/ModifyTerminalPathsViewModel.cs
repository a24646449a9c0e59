/*
 * Backs a pane for changing which terminal path a selected utility network feature uses. Loading
 * reads terminal features and their path infos from the active map selection, keeps the features
 * that have at least one valid path, and selects the first one. Selecting a feature loads its
 * paths and picks the one matching the feature's current path name, which becomes the baseline.
 * Choosing a different path enables Apply, which sends the feature and path to the module and
 * moves the baseline. Map view changes, the select tool's checked state and a single message slot
 * (text, type, visibility) are kept in step with the bindings.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
    internal class ModifyTerminalPathsViewModel : ModifyPane
    {
        internal ModifyTerminalPathsViewModel()
        {
            // Registers the lock so WPF bindings can observe changes to the feature collection
            // made off the UI thread.
            BindingOperations.EnableCollectionSynchronization(_features, _featuresLock);

            // Map type and URI are updated only by this event, so PaneEnabled and the map warnings
            // follow the active view.
            ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged, false);

            // The select tool's wrapper is watched so IsSelectToolActive can be re-raised when the
            // tool is checked or unchecked.
            SelectToolPlugInWrapper = FrameworkApplication.GetPlugInWrapper(SelectUNFeatureToolID, true);
            var propertyChanged = SelectToolPlugInWrapper as INotifyPropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged.PropertyChanged += new PropertyChangedEventHandler(SelectToolPlugInWrapper_PropertyChanged);
            }
        }

        #region ModifyPane Overrides

        protected override void OnHidden()
        {
            base.OnHidden();
            // Hiding clears all loaded features, paths and messages before the tool is switched
            // back to explore, so reopening the pane starts empty.
            Reset();
            FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploreTool");
        }

        internal override void ResetPane()
        {
            // Unlike OnHidden, the information prompt is restored after clearing.
            Reset();
            ResetMessage();
        }

        protected override void OnShow(bool isVisible)
        {
            base.OnShow(isVisible);

            //Reinitialize Message
            if (isVisible && SelectedFeature == null)
            {
                ResetMessage();
            }
        }
        #endregion

        #region Properties
        public ObservableCollection<TerminalMapFeatureViewModel> Features
        {
            get { return _features; }
            set { SetProperty(ref _features, value, () => Features); }
        }

        public TerminalMapFeatureViewModel SelectedFeature
        {
            get { return _selectedFeature; }
            set
            {
                SetProperty(ref _selectedFeature, value, () => SelectedFeature);

                // A null value only clears the field; Paths and SelectedPath keep their last
                // contents.
                if (value != null)
                {
                    // Assigning Paths runs its setter, which picks the selected path and baseline,
                    // before the feature is flashed.
                    Paths = _selectedFeature.Paths;
                    FlashFeature(_selectedFeature);
                }
            }
        }

        public ObservableCollection<TerminalPathViewModel> Paths
        {
            get { return _paths; }
            set
            {
                SetProperty(ref _paths, value, () => Paths);

                // Set SelectedPath
                string selectedFeaturePathName = SelectedFeature.TerminalPathName;
                TerminalPathViewModel selectedTerminalPathViewModel = GetSelectedPath(selectedFeaturePathName);
                // Writes the field directly instead of going through SelectedPath, so CanApply is
                // not recomputed while the baseline is still being set.
                SetProperty(ref _selectedPath, selectedTerminalPathViewModel, () => SelectedPath);
                // This is the baseline that later SelectedPath changes are compared against.
                SelectedFeature.OriginalSelectedPath = selectedTerminalPathViewModel;
            }
        }

        public TerminalPathViewModel SelectedPath
        {
            get { return _selectedPath; }
            set
            {
                if (value != null)
                {
                    TerminalPathViewModel selectedTerminalPathViewModel = value;
                    if (SelectedFeature != null && SelectedFeature.OriginalSelectedPath != null)
                    {
                        // Apply is enabled only when the chosen path differs (by ==) from the
                        // baseline. For example, with baseline A, choosing B enables it and
                        // choosing A again disables it. A null value or a missing baseline leaves
                        // CanApply as it was.
                        CanApply = !(SelectedFeature.OriginalSelectedPath == selectedTerminalPathViewModel);
                    }
                }
                SetProperty(ref _selectedPath, value, () => SelectedPath);
            }
        }

        public bool PaneEnabled
        {
            get
            {
                return _mapType != MapType.Unknown;
            }
        }

        public override bool CanApply
        {
            get
            {
                // With a supported map type and an unusable editing context, Apply is off whatever
                // was stored; with an unknown map type the stored value is returned.
                if (!EditingContextOK && PaneEnabled)
                {
                    return false;
                }
                return _canApply;
            }
            set
            {
                SetProperty(ref _canApply, value, () => CanApply);
            }
        }

        public bool IsSelectToolActive
        {
            get
            {
                // Read from the wrapper on each call rather than cached.
                return FrameworkApplication.GetPlugInWrapper(SelectUNFeatureToolID, true).Checked;
            }
        }
        public bool HasMessage
        {
            get { return _hasMessage; }
            set
            {
                SetProperty(ref _hasMessage, value, () => HasMessage);
            }
        }
        public bool HasError
        {
            get
            {
                // An error type with an empty message does not count as an error.
                return MessageType == MessageType.Error && !Message.IsEmpty();
            }
        }
        public string Message
        {
            get { return _message; }
            private set
            {
                SetProperty(ref _message, value, () => Message);
            }
        }
        public MessageType MessageType
        {
            get { return _messageType; }
            set
            {
                SetProperty(ref _messageType, value, () => MessageType);
            }
        }
        #endregion

        #region Command Methods

        internal void FlashFeature(TerminalMapFeatureViewModel feature)
        {
            var mapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
            // Nothing is flashed when there is no active map view or the feature's GlobalID is
            // empty.
            if (mapView != null && feature.GlobalID != Guid.Empty)
            {
                mapView.FlashFeature(feature.LayerID, feature.OID);
            }
        }

        public void OnSelectFeatures()
        {
            NetworkAnalysisFacilityModule.SetCurrentTool(SelectUNFeatureToolID);
        }

        public async System.Threading.Tasks.Task OnLoadSelectedFeatures()
        {
            try
            {
                Reset();
                // Reset first so results from a previous load never mix with this one.
                var selectionTuple = await NetworkAnalysisFacilityModule.Singleton.GetAllTerminalInfoFromSelectionAsync(NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView, true);
                List<Tuple<ServiceContracts.TerminalMapFeature, IEnumerable<ServiceContracts.TerminalPathInfo>>> terminalMapFeaturesAndTerminalPathInfos = selectionTuple.Item1;
                // Item2 reports that the selection held features that were not returned in Item1.
                bool hasOmittedFeatures = selectionTuple.Item2;

                SetSelectedTerminalFeatureList(terminalMapFeaturesAndTerminalPathInfos);

                // SetSelectedTerminalFeatureList may already have set a message; the omission
                // warning replaces it only if it is not an error.
                if (hasOmittedFeatures && !HasError)
                {
                    FlagHasWarning(new TerminalPathsErrorException(ModifyTerminalPathsRes.MessageOneOrMoreSelectionOmitted));
                }
            }
            catch (TerminalPathsErrorException ex)
            {
                FlagHasError(ex);
            }
        }

        public async void OnApply()
        {
            await ApplyEdits();
        }

        public void OnCancel()
        {
            Reset();
        }
        #endregion

        #region Flag messages
        public void FlagWarningForMapType()
        {
            // An unsupported map type takes precedence over the editing context warning; when both
            // checks pass, the current message is left unchanged.
            if (!PaneEnabled)
            {
                Message = GenericRes.MapTypeNotSupported;
                MessageType = MessageType.Warning;
                HasMessage = true;
                return;
            }
            else if (!EditingContextOK)
            {
                Message = GenericRes.ContextChangeWarning;
                MessageType = MessageType.Warning;
                HasMessage = true;
            }
        }
        public void FlagHasInfo(string msg)
        {
            Message = msg;
            MessageType = MessageType.Information;
            HasMessage = true;
        }
        public void FlagHasConfirmation(string msg)
        {
            Message = msg;
            MessageType = MessageType.Confirmation;
            HasMessage = true;
        }
        public void FlagHasError(Exception e)
        {
            Message = e.Message;
            MessageType = MessageType.Error;
            HasMessage = true;
        }
        public void FlagHasWarning(Exception e)
        {
            Message = e.Message;
            MessageType = MessageType.Warning;
            HasMessage = true;
        }
        public void ClearMessage()
        {
            Message = string.Empty;
            MessageType = MessageType.Information;
            HasMessage = false;
        }
        #endregion

        #region Change Values/Events
        private void SelectToolPlugInWrapper_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Accepts both the name derived from the Checked property and "IsChecked", so either
            // notification refreshes IsSelectToolActive.
            if (e.PropertyName == GetPropertyName(() => SelectToolPlugInWrapper.Checked) || e.PropertyName == "IsChecked")
            {
                NotifyPropertyChanged("IsSelectToolActive");
            }
        }

        private void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs obj)
        {
            // Views without a map are ignored, so the previous map type and URI stay in effect.
            if (obj == null || obj.IncomingView == null || obj.IncomingView.Map == null)
            {
                return;
            }

            _mapType = obj.IncomingView.Map.MapType;
            _activeMapURI = obj.IncomingView.Map.URI;

            FlagWarningForMapType();
            // EditingContextOK and CanApply depend on the new map, so bindings are told to re-read
            // them.
            NotifyPropertyChanged("EditingContextOK");
            NotifyPropertyChanged("CanApply");
        }
        #endregion

        #region Private/Internal methods

        /// <summary>
        /// Leaves the message cleared and hidden. Callers that want the information prompt call
        /// ResetMessage afterwards, as ResetPane does.
        /// </summary>
        internal void Reset()
        {
            _editingMapURI = string.Empty;
            Features.Clear();
            Paths.Clear();
            ClearMessage();
            CanApply = false;
        }

        internal void ResetMessage()
        {
            FlagHasInfo(ModifyTerminalPathsRes.MessageInformation);
        }

        internal void SetSelectedTerminalFeatureList(List<Tuple<ServiceContracts.TerminalMapFeature, IEnumerable<ServiceContracts.TerminalPathInfo>>> selections)
        {
            int selectionCount = selections.Count;

            foreach (var tuple in selections)
            {
                var terminalMapFeature = tuple.Item1;
                var terminalPathInfos = tuple.Item2;

                //check if the feature has valid paths, we don't want to show a feature which has no valid paths
                var hasOneValidPath = false;
                // Every path info is scanned; one valid entry is enough to keep the feature.
                foreach (var pathInfo in terminalPathInfos)
                {
                    if (pathInfo.isValid)
                    {
                        hasOneValidPath = true;
                    }
                }

                if (hasOneValidPath)
                {
                    // Add MapFeature to list
                    Features.Add(new TerminalMapFeatureViewModel(this, terminalMapFeature, terminalPathInfos));
                }
            }

            // Example: 3 selections where one has only invalid paths gives 2 features and the
            // omission warning. No kept features gives the no-modifiable-selection error, and
            // keeping all of them clears the message.
            if (Features.IsEmpty() && !HasError)
            {
                FlagHasError(new TerminalPathsErrorException(ModifyTerminalPathsRes.MessageNoModifiableSelection));
            }
            else if (selectionCount != Features.Count && !HasError)
            {
                FlagHasWarning(new TerminalPathsErrorException(ModifyTerminalPathsRes.MessageOneOrMoreSelectionOmitted));
            }
            else
            {
                ClearMessage();
            }

            // Selecting the first feature loads its paths and baseline; with no features this is
            // null and the paths are left as they are.
            SelectedFeature = Features.FirstOrDefault();
        }
        #endregion

        #region Async Methods
        private async System.Threading.Tasks.Task ApplyEdits()
        {
            // Also stops the call while the editing context blocks Apply, because the CanApply
            // getter checks that context.
            if (!CanApply)
            {
                return;
            }

            try
            {
                await NetworkAnalysisFacilityModule.Singleton.ModifyTerminalPathsAsync(SelectedFeature.TerminalMapFeature, SelectedPath.ToTerminalPathInfo());
                // Moving the baseline to the applied path means choosing that path again will not
                // re-enable Apply.
                SelectedFeature.OriginalSelectedPath = SelectedPath;
            }
            catch (TerminalPathsErrorException ex)
            {
                FlagHasError(ex);
                // On failure CanApply keeps its value, so the same edit can be tried again.
                return;
            }
            catch (Exception e)
            {
                FlagHasError(e);
                return;
            }

            FlagHasConfirmation(GenericRes.CompletedMessage);
            CanApply = false;
        }

        #endregion

        #region Helpers
        /// <summary>
        /// Scans Paths in order. When the name is "Default", the first default path is returned;
        /// otherwise the first non-default path with a matching name is returned. Failing that, it
        /// falls back to the last default path seen, or to a new empty TerminalPathViewModel if
        /// there is none. Example: with paths [D (default), A, B], the name "B" returns B and the
        /// name "C" returns D.
        /// </summary>
        internal TerminalPathViewModel GetSelectedPath(string selectedFeaturePathName)
        {
            TerminalPathViewModel defaultPath = new TerminalPathViewModel();

            foreach (TerminalPathViewModel path in Paths)
            {
                if (path.IsDefault && selectedFeaturePathName.Equals("Default"))
                {
                    return path;
                }
                else if (path.IsDefault)
                {
                    defaultPath = path;
                }
                else if (path.Name.Equals(selectedFeaturePathName))
                {
                    return path;
                }
            }

            return defaultPath;
        }
        #endregion

        #region GetPropertyName

        /// <summary>
        /// Passes the expression on as a plain lambda to the overload below.
        /// </summary>
        internal static string GetPropertyName<T>(System.Linq.Expressions.Expression<Func<T>> expression)
        {
            return GetPropertyName(expression as System.Linq.Expressions.LambdaExpression);
        }

        internal static string GetPropertyName(System.Linq.Expressions.LambdaExpression lambda)
        {
            System.Linq.Expressions.MemberExpression memberExpression;

            // A conversion node, such as boxing a value type to object, wraps the member access,
            // so its operand is used. Any body that is not a member access makes the cast throw.
            if (lambda.Body is System.Linq.Expressions.UnaryExpression)
            {
                memberExpression = (System.Linq.Expressions.MemberExpression)((System.Linq.Expressions.UnaryExpression)lambda.Body).Operand;
            }
            else
            {
                memberExpression = (System.Linq.Expressions.MemberExpression)lambda.Body;
            }

            return memberExpression.Member.Name;
        }
        #endregion

        #region Variables
        /// <summary>
        /// The same ID is used both to activate the select tool and to read and watch its checked
        /// state.
        /// </summary>
        internal const string SelectUNFeatureToolID = "esri_networkanalysis_utility_paths_SelectTerminalFeature";

        private object _featuresLock = new object();

        private TerminalMapFeatureViewModel _selectedFeature;
        private ObservableCollection<TerminalMapFeatureViewModel> _features = new ObservableCollection<TerminalMapFeatureViewModel>();

        private TerminalPathViewModel _selectedPath;
        private ObservableCollection<TerminalPathViewModel> _paths = new ObservableCollection<TerminalPathViewModel>();

        private bool _canApply;
        private bool _hasMessage;
        private string _message;
        /// <summary>
        /// Starts as Warning until the first message is set.
        /// </summary>
        private MessageType _messageType = MessageType.Warning;
        private IPlugInWrapper SelectToolPlugInWrapper;

        #endregion
    }
}
