/*
 * Backs a layer property page that lists, edits and saves the travel modes of a network dataset
 * layer. InitializeAsync reads the dataset, its edit status and the travel-mode JSON through
 * MappingModule. It turns each mode into a TravelModeViewModel in TravelModes, except one item
 * that it keeps aside as FixedDefaultItem. The commands then add, copy, delete, rename and mark
 * modes as default, all over the ItemsView cursor. CommitAsyncInternal writes FixedDefaultItem
 * plus every listed mode back as JSON with the default name. The bindable collections are shared
 * across threads under their own lock objects, and IsModified and IsInitialized control when
 * status updates and saves happen.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping.PropertyPages;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer.NetworkDataset
{
    /// <summary>
    /// View model for the travel modes page. Outside TestMode the UI works on ItemsView, a sorted
    /// view over TravelModes whose current item is the target of every "Current" command.
    /// </summary>
    internal sealed class NDSLayerTravelModesPropertyPage : LayerPropertyPage
    {
        #region Constructor

        public NDSLayerTravelModesPropertyPage()
        {
            // CanEditItems starts true and is recomputed in InitializeAsync, so HasAnyItems
            // changes before loading can't run UpdateStatus until IsInitialized is set.
            CanEditItems = true;
            ShowMessageLabel = false;

            HasAnyItems = false;
            HasCurrentItem = false;
            IsEditingItemName = false;

            FixedDefaultItem = null;

            // Each bindable collection gets its own lock, registered with
            // BindingOperations.EnableCollectionSynchronization. WPF bindings then take the same
            // lock when reading, so code that changes a collection must hold that lock too.
            _allowedUTurnTypeEnumValuesLock = new object();
            _allowedUTurnTypeEnumValues = new ObservableCollection<esriNetworkForwardStarBacktrack>();
            BindingOperations.EnableCollectionSynchronization(_allowedUTurnTypeEnumValues,
                                                              _allowedUTurnTypeEnumValuesLock);

            _unitsEnumValuesLock = new object();
            _unitsEnumValues = new ObservableCollection<esriUnits>();
            BindingOperations.EnableCollectionSynchronization(_unitsEnumValues, _unitsEnumValuesLock);

            _travelModesLock = new object();
            _travelModes = new ObservableCollection<TravelModeViewModel>();
            BindingOperations.EnableCollectionSynchronization(_travelModes, _travelModesLock);

            // Hooking CollectionChanged here means each item added later, including during
            // loading, has its PropertyChanged wired to mark the page modified.
            TravelModes.CollectionChanged += TravelModes_CollectionChanged;

            // ReSharper disable once InvertIf
            if (!FrameworkApplication.TestMode)
            {
                // In TestMode no view or editing commands are created, so ItemsView and these six
                // command fields stay null and the matching ICommand properties return null. Only
                // the help command exists in both modes.
                ItemsView = CollectionViewSource.GetDefaultView(_travelModes);
                ItemsView.CurrentChanged += TravelModes_ItemsView_CurrentChanged;
                // Passing false asks for a sort by Name only, with no grouping.
                InitializeItemsViewSortAndGroupDescriptions(false);

                _setCurrentAsDefaultCmd = new RelayCommand(() => SetCurrentAsDefault(),
                                                           () => CanSetCurrentAsDefault, true, true);
                _moveCurrentToDefaultCmd = new RelayCommand(() => MoveCurrentToDefault(),
                                                            () => CanMoveCurrentToDefault, true, true);
                _createNewAsCurrentCmd = new RelayCommand(() => CreateNewAsCurrent(), () => CanCreateNewAsCurrent, true, true);
                _duplicateCurrentCmd = new RelayCommand(() => DuplicateCurrent(), () => CanDuplicateCurrent, true, true);
                _deleteCurrentCmd = new RelayCommand(() => DeleteCurrent(), () => CanDeleteCurrent, true, true);
                _renameCurrentCmd = new RelayCommand(() => RenameCurrent(), () => CanRenameCurrent, true, true);
            }

            // The help command is always enabled and opens help for this page's type.
            _helpCmd = new RelayCommand(
                () =>
                  NDSLayerPropertySheetHelpTopicsManager.ShowContextualHelp(
                      GetType(), false),
                () => true, false, false);
        }

        #endregion Constructor

        #region Private Members

        private readonly RelayCommand _setCurrentAsDefaultCmd;
        private readonly RelayCommand _moveCurrentToDefaultCmd;
        private readonly RelayCommand _createNewAsCurrentCmd;
        private readonly RelayCommand _duplicateCurrentCmd;
        private readonly RelayCommand _deleteCurrentCmd;
        private readonly RelayCommand _renameCurrentCmd;
        private readonly RelayCommand _helpCmd;

        private bool _hasAnyItems;
        private bool _hasCurrentItem;
        private bool _canEditItems;
        private bool _isEditingItemName;
        private MessageType _messageType;
        private Severity _messageSeverity;
        private bool _showMessageLabel;
        private string _messageLabel;
        private bool _canUseHierarchy;

        private readonly object _travelModesLock;
        private ObservableCollection<TravelModeViewModel> _travelModes;

        private readonly object _allowedUTurnTypeEnumValuesLock;
        private ObservableCollection<esriNetworkForwardStarBacktrack> _allowedUTurnTypeEnumValues;

        private readonly object _unitsEnumValuesLock;
        private ObservableCollection<esriUnits> _unitsEnumValues;
        /// <summary>
        /// Culture set only through FormatProvider in TestMode. Outside TestMode it is never read.
        /// </summary>
        private CultureInfo _cultureInfo;

        #endregion Private Members

        #region Base Overrides

        public NetworkDatasetLayer ModelNetworkDatasetLayer => Model as NetworkDatasetLayer;

        /// <summary>
        /// Culture used to parse and format travel-mode values and unique names. Outside TestMode
        /// it always follows the current thread culture and the setter is ignored. In TestMode a
        /// non-null assigned culture overrides it, and assigning null keeps the previous one.
        /// </summary>
        public CultureInfo FormatProvider
        {
            get
            {
                if (FrameworkApplication.TestMode && (_cultureInfo != null))
                    return _cultureInfo;

                return Thread.CurrentThread.CurrentCulture;
            }
            set
            {
                if (!FrameworkApplication.TestMode)
                    return;
                if (value != null)
                    _cultureInfo = value;
            }
        }

        /// <summary>
        /// The item whose name passes TravelModeViewModel.IsCustomName during loading. It is kept
        /// out of TravelModes, serves as the template for new modes, and is written first at
        /// commit. Editing requires it to be non-null.
        /// </summary>
        public TravelModeViewModel FixedDefaultItem { get; private set; }

        /// <summary>
        /// Both accessors take _travelModesLock. The lock is re-entrant for the same thread, so
        /// methods that already hold it can still call this getter.
        /// </summary>
        public ObservableCollection<TravelModeViewModel> TravelModes
        {
            get
            {
                ObservableCollection<TravelModeViewModel> t;
                lock (_travelModesLock)
                    t = _travelModes;
                return t;
            }
            set
            {
                lock (_travelModesLock)
                    SetProperty(ref _travelModes, value, () => TravelModes);
            }
        }

        public ICollectionView ItemsView { get; set; }

        /// <summary>
        /// Returns a copied array of the names, taken under the lock, so callers can enumerate it
        /// while the collection changes. FixedDefaultItem's name is not included because that item
        /// is never in TravelModes.
        /// </summary>
        public IEnumerable<string> ExistingTravelModeNames
        {
            get
            {
                string[] existingTravelModeNames;
                lock (_travelModesLock)
                    existingTravelModeNames = (from tm in _travelModes select tm.Name).ToArray();

                return existingTravelModeNames;
            }
        }

        public bool IsEditingItemName
        {
            get { return _isEditingItemName; }
            set { SetProperty(ref _isEditingItemName, value, () => IsEditingItemName); }
        }

        #endregion

        #region Command Enabled Properties

        /// <summary>
        /// Always true. The default-related enable checks below still AND it in.
        /// </summary>
        private static bool SupportsDefaultItem
            => true;

        /// <summary>
        /// Every enable check is false in TestMode, where the commands are not created. All of them
        /// except MoveCurrentToDefault also need CanEditItems, so a read-only dataset can still be
        /// browsed but not changed.
        /// </summary>
        private bool CanCreateNewAsCurrent
            => !FrameworkApplication.TestMode && CanEditItems;

        private bool CanDuplicateCurrent
            => !FrameworkApplication.TestMode && CanEditItems && HasCurrentItem;

        private bool CanDeleteCurrent
            => !FrameworkApplication.TestMode && CanEditItems && HasCurrentItem;

        private bool CanSetCurrentAsDefault
            => !FrameworkApplication.TestMode && CanEditItems && SupportsDefaultItem && HasCurrentItem;

        /// <summary>
        /// Navigating to the default needs only some items to exist, not edit rights or a current
        /// item.
        /// </summary>
        private bool CanMoveCurrentToDefault
            => !FrameworkApplication.TestMode && SupportsDefaultItem && HasAnyItems;

        private bool CanRenameCurrent
            => !FrameworkApplication.TestMode && CanEditItems && HasCurrentItem;

        #endregion

        #region Commands

        public MessageType MessageType
        {
            get { return _messageType; }
            private set { SetProperty(ref _messageType, value, () => MessageType); }
        }

        public Severity MessageSeverity
        {
            get { return _messageSeverity; }
            private set { SetProperty(ref _messageSeverity, value, () => MessageSeverity); }
        }

        public bool ShowMessageLabel
        {
            get { return _showMessageLabel; }
            private set { SetProperty(ref _showMessageLabel, value, () => ShowMessageLabel); }
        }

        public string MessageLabel
        {
            get { return _messageLabel; }
            private set { SetProperty(ref _messageLabel, value, () => MessageLabel); }
        }

        /// <summary>
        /// UpdateStatus runs only when the value really changes, editing is allowed and loading has
        /// finished. During InitializeAsync the status is set explicitly instead.
        /// </summary>
        public bool HasAnyItems
        {
            get { return _hasAnyItems; }
            set
            {
                if (SetProperty(ref _hasAnyItems, value, () => HasAnyItems) && CanEditItems && IsInitialized)
                    UpdateStatus();
            }
        }

        public bool HasCurrentItem
        {
            get { return _hasCurrentItem; }
            set { SetProperty(ref _hasCurrentItem, value, () => HasCurrentItem); }
        }

        public bool CanEditItems
        {
            get { return _canEditItems; }
            private set { SetProperty(ref _canEditItems, value, () => CanEditItems); }
        }

        public bool CanUseHierarchy
        {
            get { return _canUseHierarchy; }
            private set { SetProperty(ref _canUseHierarchy, value, () => CanUseHierarchy); }
        }

        /// <summary>
        /// Filled in InitializeAsync with every value of the enum, as choices for the page's lists.
        /// </summary>
        public ObservableCollection<esriNetworkForwardStarBacktrack> AllowedUTurnTypeEnumValues
        {
            get
            {
                lock (_allowedUTurnTypeEnumValuesLock)
                    return _allowedUTurnTypeEnumValues;
            }
            set
            {
                lock (_allowedUTurnTypeEnumValuesLock)
                    SetProperty(ref _allowedUTurnTypeEnumValues, value, () => AllowedUTurnTypeEnumValues);
            }
        }

        public ObservableCollection<esriUnits> UnitsEnumValues
        {
            get
            {
                lock (_unitsEnumValuesLock)
                    return _unitsEnumValues;
            }
            set
            {
                lock (_unitsEnumValuesLock)
                    SetProperty(ref _unitsEnumValues, value, () => UnitsEnumValues);
            }
        }

        public ICommand SetCurrentAsDefaultCmd => _setCurrentAsDefaultCmd;

        public ICommand MoveCurrentToDefaultCmd => _moveCurrentToDefaultCmd;

        public ICommand CreateNewAsCurrentCmd => _createNewAsCurrentCmd;

        public ICommand DuplicateCurrentCmd => _duplicateCurrentCmd;

        public ICommand DeleteCurrentCmd => _deleteCurrentCmd;

        public ICommand RenameCurrentCmd => _renameCurrentCmd;

        public ICommand HelpCmd => _helpCmd;

        /// <summary>
        /// Makes the view's current item the default. It does nothing when there is no view
        /// (TestMode) or when the current item is not a TravelModeViewModel.
        /// </summary>
        public void SetCurrentAsDefault()
        {
            var tmNextDefault = ItemsView?.CurrentItem as TravelModeViewModel;
            SetAsDefault(tmNextDefault);
        }

        /// <summary>
        /// Keeps at most one default. The target is set to default and every other item that was
        /// default is cleared; null entries are skipped and a null target changes nothing. Example:
        /// A is default and B is passed, so B becomes true and A false.
        /// </summary>
        public void SetAsDefault(TravelModeViewModel tmNextDefault)
        {
            if (tmNextDefault == null)
                return;

            lock (_travelModesLock)
            {
                foreach (var tm in TravelModes)
                {
                    if (tm == null)
                        continue;
                    if (tm == tmNextDefault)
                        tm.IsDefault = true;
                    else if (tm.IsDefault)
                        tm.IsDefault = false;
                }
            }
        }

        /// <summary>
        /// Moves the cursor to the first item flagged default. If none is flagged, the current item
        /// stays where it was.
        /// </summary>
        public void MoveCurrentToDefault()
        {
            var tmDefault = TravelModes.FirstOrDefault(tm => tm.IsDefault);
            if (tmDefault != null)
                ItemsView?.MoveCurrentTo(tmDefault);
        }

        /// <summary>
        /// A new mode is a copy of FixedDefaultItem. If that is null, Duplicate returns null and
        /// nothing is added.
        /// </summary>
        public void CreateNewAsCurrent()
        {
            DuplicateInternal(FixedDefaultItem);
        }

        public void DuplicateCurrent()
        {
            if (!CanDuplicateCurrent)
                return;

            // With no current item, the copy is taken from FixedDefaultItem instead.
            var tmSource = ItemsView?.CurrentItem as TravelModeViewModel ?? FixedDefaultItem;
            DuplicateInternal(tmSource);
        }

        /// <summary>
        /// Copies the source and gives the copy a name that TravelModeNameUniquifier makes unique
        /// against the names listed now, using FormatProvider. It adds the copy to TravelModes and
        /// returns it, or returns null for a null source.
        /// </summary>
        public TravelModeViewModel Duplicate(TravelModeViewModel tmSource)
        {
            if (tmSource == null)
                return null;

            var tmClone = new TravelModeViewModel(tmSource);
            NameUniquifierBase nameUniquifier = new TravelModeNameUniquifier();
            var tmCloneUniqueName = nameUniquifier.GenerateUniqueName(tmSource.Name, ExistingTravelModeNames,
                                                                      FormatProvider);
            tmClone.Name = tmCloneUniqueName;

            lock (_travelModesLock)
            {
                // When the list was empty, the copy becomes the default so the saved set still has
                // one. SetAsDefault takes the same lock again, which Monitor allows on the same
                // thread.
                bool profileTravelModeCollectionIsEmpty = !TravelModes.Any();
                TravelModes.Add(tmClone);
                if (profileTravelModeCollectionIsEmpty)
                    SetAsDefault(tmClone);

                // Adding an item only raises CollectionChanged, which does not touch IsModified,
                // so the page is marked modified here.
                IsModified = true;
            }

            return tmClone;
        }

        private void DuplicateInternal(TravelModeViewModel tmSource)
        {
            var tmClone = Duplicate(tmSource);
            if (tmClone == null)
                return;

            // ReSharper disable once InvertIf
            if (!FrameworkApplication.TestMode)
            {
                // The new copy becomes current and its name goes straight into edit mode so the
                // user can rename it.
                ItemsView.MoveCurrentTo(tmClone);
                IsEditingItemName = true;
            }
        }

        private void DeleteCurrent()
        {
            if (!CanDeleteCurrent)
                return;

            // Any rename in progress ends first so it does not carry over to another item once
            // this one is gone.
            IsEditingItemName = false;

            var tmToDelete = ItemsView?.CurrentItem as TravelModeViewModel;
            if (tmToDelete == null)
                return;

            // The flag is read before removal, because the item is gone from the list afterwards.
            bool wasDefaultTravelMode = tmToDelete.IsDefault;

            lock (_travelModesLock)
            {
                TravelModes.Remove(tmToDelete);
                IsModified = true;
            }

            // After removal the view has already moved its cursor, and
            // TravelModes_ItemsView_CurrentChanged falls back to the first item. Whatever is
            // current then becomes the new default. If the list is now empty, no item is current
            // and nothing changes.
            if (wasDefaultTravelMode)
                SetCurrentAsDefault();
        }

        /// <summary>
        /// Only turns on name editing for the current item; no name is changed here.
        /// </summary>
        private void RenameCurrent()
        {
            if (!CanRenameCurrent)
                return;

            IsEditingItemName = true;
        }

        #endregion Commands

        #region Protected Members

        /// <summary>
        /// Loads the page. Any early return or caught exception leaves IsInitialized false and
        /// skips setting IsEnabled. Loading succeeds only for exactly one NetworkDatasetLayer.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            try
            {
                IsModified = false;
                await base.InitializeAsync();
                // Kept false while loading, so adding items through HasAnyItems does not run
                // UpdateStatus before CanEditItems is known.
                IsInitialized = false;

                if ((LayerPropertiesManager == null) || !IsSingleLayer)
                {
                    Trace.WriteLine("--------> NDSLayerTravelModePropertyPage"
                                  + " - Initialize failed, select one item only");
                    return;
                }

                if (LayerPropertiesManager.Layers == null || LayerPropertiesManager.Layers.Count < 1)
                {
                    Trace.WriteLine("--------> NDSLayerTravelModePropertyPage"
                                  + " - Initialize failed, nothing is selected");
                    return;
                }

                Model = LayerPropertiesManager.Layers[0];

                if (ModelNetworkDatasetLayer == null)
                {
                    Trace.WriteLine("--------> NDSLayerTravelModePropertyPage"
                                  + " - Initialize failed, selected item is null");
                    return;
                }

                try
                {
                    //Retrieve Properties from DE and cache them in viewmodel

                    var uturnTypes = Enum.GetValues(typeof(esriNetworkForwardStarBacktrack))
                                         .Cast<esriNetworkForwardStarBacktrack>().ToList();

                    // Each enum list is cleared and refilled under its lock, so running the load
                    // again does not repeat values.
                    lock (_allowedUTurnTypeEnumValuesLock)
                    {
                        _allowedUTurnTypeEnumValues.Clear();
                        uturnTypes.ForEach(_allowedUTurnTypeEnumValues.Add);
                    }

                    var units = Enum.GetValues(typeof(esriUnits)).Cast<esriUnits>().ToList();
                    lock (_unitsEnumValuesLock)
                    {
                        _unitsEnumValues.Clear();
                        units.ForEach(_unitsEnumValues.Add);
                    }

                    int nProjID = ModelNetworkDatasetLayer.ProjectID;
                    string mapUri = ModelNetworkDatasetLayer.Map.URI;
                    string ndsLyrUri = ModelNetworkDatasetLayer.URI;
                    var deNDS = await MappingModule.GetDENetworkDatasetFromLayerAsync(nProjID, mapUri, ndsLyrUri);

                    // A dataset whose full properties were reported as not retrieved is treated as
                    // unknown. That sends it down the read-only, indeterminate-schema branch
                    // below.
                    if (deNDS != null && deNDS.FullPropsRetrievedSpecified && !deNDS.FullPropsRetrieved)
                        deNDS = null;

                    TravelModeViewModel tmvmNavigate = null;
                    if (deNDS != null)
                    {
                        var dataConnection = ((IInternalMapMember)ModelNetworkDatasetLayer)?.DataConnection;
                        var psNDEditableStatusInfo =
                            await MappingModule.GetNetworkDatasetEditStatusFromDataConnectionAsync(dataConnection);
                        var psNDTravelModesInfo =
                            await MappingModule.GetTravelModesFromDataConnectionAsync(dataConnection);

                        // A null attribute list becomes an empty array, so the Any checks below
                        // return false instead of failing.
                        var deNetworkAttributes = deNDS.EvaluatedNetworkAttributes?.Cast<NetworkAttribute>().ToArray()
                            ?? new NetworkAttribute[0];

                        CanUseHierarchy =
                            deNetworkAttributes.Any(na => na.UsageType == esriNetworkAttributeUsageType.Hierarchy);

                        // These keys, "TravelModes" and "DefaultTravelModeName", are the same ones
                        // CommitAsyncInternal writes. A missing or wrongly typed value becomes an
                        // empty array or an empty name.
                        var modelTravelModesJson =
                            psNDTravelModesInfo.GetValue("TravelModes") as string[]
                            ?? new string[0];
                        var modelDefaultTravelModeName =
                            psNDTravelModesInfo.GetValue("DefaultTravelModeName") as string
                            ?? string.Empty;
                        foreach (string tmJson in modelTravelModesJson)
                        {
                            try
                            {
                                // Each JSON entry is parsed on its own. An entry that fails to
                                // parse or build is skipped by the empty catch, so one bad mode
                                // does not stop the rest from loading.
                                var tm = NetworkTravelMode.FromJson(tmJson);
                                if (tm == null)
                                    continue;

                                var tmvm = new TravelModeViewModel(tm, deNetworkAttributes, modelDefaultTravelModeName,
                                                                   FormatProvider);
                                // An item whose name passes IsCustomName is kept aside as
                                // FixedDefaultItem and not listed. If several pass, the last one
                                // wins.
                                if (TravelModeViewModel.IsCustomName(tmvm.Name))
                                {
                                    FixedDefaultItem = tmvm;
                                    continue;
                                }

                                lock (_travelModesLock)
                                {
                                    TravelModes.Add(tmvm);
                                    HasAnyItems = true;

                                    // The cursor later moves to the item flagged default. If more
                                    // than one is flagged, the last one read wins.
                                    if (tmvm.IsDefault)
                                        tmvmNavigate = tmvm;
                                }
                            }
                            catch
                            {
                                // ignored
                            }
                        }

                        DeserializeNetworkDatasetLoadStatus(psNDEditableStatusInfo, deNDS, out bool isDatasetEditable,
                                                            out string messageDatasetNotEditable, out MessageType mt);

                        bool isFixedDefaultTravelModeAvailable = FixedDefaultItem != null;
                        // Worst that could happen is, the following check could return false until a restart in the odd case a user added a network attribute while this dialog was open.
                        bool hasOneOrMoreCostAttributes =
                            deNetworkAttributes.Any(na => na.UsageType == esriNetworkAttributeUsageType.Cost);

                        // Editing needs all three conditions. Example: the dataset is editable and
                        // the fixed item exists, but there are no cost attributes, so CanEditItems
                        // is false. The page then shows the no-cost-attributes alert.
                        CanEditItems = isDatasetEditable && isFixedDefaultTravelModeAvailable &&
                                       hasOneOrMoreCostAttributes;

                        MessageSeverity = Severity.Info;
                        if (CanEditItems)
                        {
                            UpdateStatus();
                        }
                        else
                        {
                            // When editing is off, one message is chosen in this order: not
                            // editable, then no fixed default item, then no cost attributes.
                            if (!isDatasetEditable)
                            {
                                MessageType = mt;
                                MessageLabel = messageDatasetNotEditable;
                            }
                            else if (!isFixedDefaultTravelModeAvailable)
                            {
                                MessageType = MessageType.Info;
                                MessageLabel = Internal.Mapping.LocalResources.NDSLayerTravelModesPropertyPageViewRes.MessageLabel_NetworkDataset_ReadOnly_IndeterminateSchema;
                            }
                            else if (!hasOneOrMoreCostAttributes)
                            {
                                MessageType = MessageType.Alert;
                                MessageLabel = Internal.Mapping.LocalResources.NDSLayerTravelModesPropertyPageViewRes.MessageLabel_NetworkDataset_NoCostAttributes_ButRequiredForTravelModes;
                            }
                            else
                            {
                                MessageType = MessageType.Alert;
                                MessageLabel = messageDatasetNotEditable;
                            }
                            ShowMessageLabel = true;
                        }
                    }
                    else
                    {
                        // With no dataset information the page is read-only. The fixed item is
                        // dropped, so CreateNewAsCurrent would add nothing.
                        CanEditItems = false;
                        CanUseHierarchy = false;
                        FixedDefaultItem = null;

                        MessageType = MessageType.Info;
                        MessageLabel = Internal.Mapping.LocalResources.NDSLayerTravelModesPropertyPageViewRes.MessageLabel_NetworkDataset_ReadOnly_IndeterminateSchema;
                        ShowMessageLabel = true;
                    }

                    try
                    {
                        // ReSharper disable once InvertIf
                        if (!FrameworkApplication.TestMode)
                        {
                            // The cursor moves to the loaded default, or else to the first item.
                            // HasCurrentItem is then set directly, since the command enable checks
                            // read it.
                            if (tmvmNavigate == null)
                                ItemsView.MoveCurrentToFirst();
                            else
                                ItemsView.MoveCurrentTo(tmvmNavigate);

                            HasCurrentItem = (ItemsView.CurrentItem != null);
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                }
                catch (Exception e)
                {
                    Trace.WriteLine($"--------> NDSLayerTravelModePropertyPage : Initialize failed, exception while retrieving network dataset properties: \n{e}");
                    return;
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLine("--------> NDSLayerTravelModePropertyPage : Initialize failed, exception while retrieving network dataset properties: \n");
                Trace.WriteLine("--------> NDSLayerTravelModePropertyPage : begin");
                Trace.WriteLine(exc.Message);
                Trace.WriteLine("--------> NDSLayerTravelModePropertyPage : end");
                return;
            }

            // Reset after loading, so change events raised while filling the list are not counted
            // as user edits.
            IsModified = false;
            IsInitialized = true;
            IsEnabled = IsInitialized;
        }

        /// <summary>
        /// Sets the manager before running the normal load, for callers that do not go through the
        /// property sheet.
        /// </summary>
        internal async Task InitializeAsync(LayerPropertiesManager layerPropertiesManager)
        {
            LayerPropertiesManager = layerPropertiesManager;
            await InitializeAsync();
        }

        protected override Task CommitAsync()
        {
            return CommitAsyncInternal();
        }

        internal async Task CommitAsyncInternal()
        {
            try
            {
                // Saving is skipped unless something changed, a network dataset layer is loaded
                // and editing is allowed. On a read-only dataset nothing is ever written.
                if (!IsModified || (LayerPropertiesManager == null) || (ModelNetworkDatasetLayer == null) ||
                    !CanEditItems)
                {
                    return;
                }

                var modelTravelModesJson = new List<string>();
                // The first JSON slot always belongs to the fixed item, or holds an empty string
                // when there is none, so the listed modes always start at index 1.
                if (FixedDefaultItem != null)
                {
                    FixedDefaultItem.SynchronizeModel();
                    var modelTravelMode = FixedDefaultItem.ModelTravelMode;
                    modelTravelModesJson.Add(modelTravelMode.ToJson());
                }
                else
                {
                    modelTravelModesJson.Add(string.Empty);
                }

                lock (_travelModesLock)
                {
                    foreach (TravelModeViewModel tmvm in TravelModes)
                    {
                        // SynchronizeModel runs before ModelTravelMode is read, so edits made in
                        // the view model reach the JSON. Items with a null model are left out.
                        tmvm.SynchronizeModel();
                        var modelTravelMode = tmvm.ModelTravelMode;
                        if (modelTravelMode != null)
                            modelTravelModesJson.Add(modelTravelMode.ToJson());
                    }
                }

                var psTravelModesCollection = modelTravelModesJson.ToArray();
                // An empty string when no listed mode is flagged default.
                string defaultTravelModeName = GetDefaultTravelModeName();

                // convert to INativePropertySet
                var nps = MappingModule.Current.MapAuthoringService.CreateNativePropertySet();
                nps.AddKeyValue("TravelModes", psTravelModesCollection);
                nps.AddKeyValue("DefaultTravelModeName", defaultTravelModeName);

                int nProjID = ModelNetworkDatasetLayer.ProjectID;
                string mapUri = ModelNetworkDatasetLayer.Map.URI;
                string ndsLyrUri = ModelNetworkDatasetLayer.URI;
                await MappingModule.UpdateTravelModesFromLayerAsync(nProjID, mapUri, ndsLyrUri, nps);

                await base.CommitAsync();

                // The manager's change flags are cleared only after the update and the base commit
                // have both succeeded.
                LayerPropertiesManager.LayerDefinitionModified = false;
                LayerPropertiesManager.LayerDrawingModified = false;
            }
            catch (Exception e)
            {
                Trace.WriteLine($"--------> NDSLayerTravelModePropertyPage : Commit failed: \n{e}");
                // The exception is logged and then rethrown, so the caller sees the failure and
                // the manager flags stay set.
                throw;
            }
        }

        /// <summary>
        /// Undoes the constructor's wiring. The TestMode check matches the constructor, because the
        /// view and editing commands are null there.
        /// </summary>
        protected override void Uninitialize()
        {
            base.Uninitialize();

            TravelModes.CollectionChanged -= TravelModes_CollectionChanged;

            // ReSharper disable once InvertIf
            if (!FrameworkApplication.TestMode)
            {
                ItemsView.CurrentChanged -= TravelModes_ItemsView_CurrentChanged;

                _setCurrentAsDefaultCmd.Disconnect();
                _moveCurrentToDefaultCmd.Disconnect();
                _createNewAsCurrentCmd.Disconnect();
                _duplicateCurrentCmd.Disconnect();
                _deleteCurrentCmd.Disconnect();
                _renameCurrentCmd.Disconnect();
            }

            _helpCmd.Disconnect();

            IsInitialized = false;
        }

        #endregion

        #region Internal Helper Private Members

        /// <summary>
        /// Wires PropertyChanged on added items and unwires it on removed ones, so item edits mark
        /// the page modified. HasAnyItems is recomputed after every change.
        /// </summary>
        private void TravelModes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (object obj in e.NewItems)
                    ((TravelModeViewModel)obj).PropertyChanged += TravelModeViewModel_PropertyChanged;
            }

            if (e.OldItems != null)
            {
                foreach (object obj in e.OldItems)
                    ((TravelModeViewModel)obj).PropertyChanged -= TravelModeViewModel_PropertyChanged;
            }

            HasAnyItems = TravelModes.Any();
        }

        private void TravelModes_ItemsView_CurrentChanged(object sender, EventArgs e)
        {
            // ReSharper disable once InvertIf
            if (!FrameworkApplication.TestMode)
            {
                // Keeps a real item current whenever one exists. If the cursor lands before the
                // first item or after the last, it snaps back to the first. With an empty list the
                // current item stays null and HasCurrentItem becomes false.
                if (!(ItemsView?.CurrentItem is TravelModeViewModel))
                    ItemsView?.MoveCurrentToFirst();

                HasCurrentItem = (ItemsView?.CurrentItem != null);
            }
        }

        /// <summary>
        /// Any property change on any listed item, including IsDefault and Name, marks the page
        /// modified.
        /// </summary>
        private void TravelModeViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsModified = true;
        }

        private static void TravelModesCollectionView_CurrentItemChanged(object sender, EventArgs e)
        {
            var cview = sender as CollectionView;
            if (!(cview?.CurrentItem is TravelModeViewModel))
                cview?.MoveCurrentToFirst();
        }

        /// <summary>
        /// Returns the name of the first item flagged default, or an empty string when none is
        /// flagged. The lock keeps the list from changing during the scan.
        /// </summary>
        internal string GetDefaultTravelModeName()
        {
            var defaultTravelModeName = string.Empty;
            lock (_travelModesLock)
            {
                foreach (TravelModeViewModel tmvm in TravelModes)
                {
                    if (tmvm.IsDefault)
                    {
                        defaultTravelModeName = tmvm.Name;
                        break;
                    }
                }
            }

            return defaultTravelModeName;
        }

        /// <summary>
        /// Chooses the message shown while editing is allowed. With no items it shows an alert to
        /// add one. If the fixed item has no restriction-evaluation attributes it shows a hint.
        /// Otherwise the label is empty and hidden. FixedDefaultItem is non-null here because
        /// CanEditItems requires it.
        /// </summary>
        private void UpdateStatus()
        {
            if (!CanEditItems)
                return;

            MessageLabel = string.Empty;
            if (!HasAnyItems)
            {
                MessageType = MessageType.Alert;
                MessageLabel = Internal.Mapping.LocalResources.NDSLayerTravelModesPropertyPageViewRes.MessageLabel_NetworkDataset_NoTravelModes_WithAddNewInstructions;
            }
            else if (
                !FixedDefaultItem.TravelModeAttributes.Any(
                    a => a.UsageType == esriNetworkAttributeUsageType.RestrictionEvaluation))
            {
                MessageType = MessageType.Hint;
                MessageLabel = Internal.Mapping.LocalResources.NDSLayerTravelModesPropertyPageViewRes.MessageLabel_NetworkDataset_NoRestrictionAttributes_ThusNoAbilityToUseTravelModeRestrictions;
            }

            ShowMessageLabel = !string.IsNullOrWhiteSpace(MessageLabel);
        }

        /// <summary>
        /// Sets up sorting by Name, and live sorting where the view supports it, so a renamed item
        /// moves to its new place. Any grouping is cleared.
        /// </summary>
        private void InitializeItemsViewSortAndGroupDescriptions(bool group)
        {
            if (FrameworkApplication.TestMode)
                return;

            if (ItemsView == null)
                return;

            var groupBy = string.Empty;
            // groupBy is empty, so group is always forced to false here. Only the Name sort
            // applies and no group descriptions are added.
            group &= !string.IsNullOrWhiteSpace(groupBy);

            var liveCollectionView = ItemsView as ICollectionViewLiveShaping;
            if (ItemsView.CanSort)
            {
                var sd = ItemsView.SortDescriptions;
                sd.Clear();

                var propertyNames = group
                    ? new[] { groupBy, nameof(TravelModeViewModel.Name) }
                    : new[] { nameof(TravelModeViewModel.Name) };
                foreach (var pn in propertyNames)
                    sd.Add(new SortDescription(pn, ListSortDirection.Ascending));

                if (liveCollectionView != null && liveCollectionView.CanChangeLiveSorting)
                {
                    var lsp = liveCollectionView.LiveSortingProperties;
                    lsp.Clear();

                    foreach (var pn in propertyNames)
                        lsp.Add(pn);

                    liveCollectionView.IsLiveSorting = true;
                }
            }

            if (ItemsView.CanGroup)
            {
                var gd = ItemsView.GroupDescriptions;
                gd.Clear();

                var propertyNames = group ? new[] { groupBy } : new string[0];
                foreach (var pn in propertyNames)
                    gd.Add(new PropertyGroupDescription(pn));

                if (liveCollectionView != null && liveCollectionView.CanChangeLiveGrouping)
                {
                    var lgp = liveCollectionView.LiveGroupingProperties;
                    lgp.Clear();

                    foreach (var pn in propertyNames)
                        lgp.Add(pn);

                    liveCollectionView.IsLiveGrouping = group;
                }
            }
        }

        /// <summary>
        /// Reads the edit status. The dataset counts as editable only when dends is non-null and
        /// "IsReadOnly" is present and false. A missing key or a value that is not a bool means
        /// read-only. messageType stays Cancel for an editable dataset.
        /// </summary>
        private static void DeserializeNetworkDatasetLoadStatus(INativePropertySet psDatasetLoadStatusInfo,
                                                                DENetworkDataset dends, out bool isDatasetEditable,
                                                                out string messageDatasetNotEditable,
                                                                out MessageType messageType)
        {
            isDatasetEditable = false;
            messageDatasetNotEditable = string.Empty;
            messageType = MessageType.Cancel;

            // Read Only
            if (dends != null)
            {
                try
                {
                    if (psDatasetLoadStatusInfo != null && psDatasetLoadStatusInfo.ContainsKey("IsReadOnly"))
                        isDatasetEditable = !(bool)psDatasetLoadStatusInfo.GetValue("IsReadOnly");
                }
                catch
                {
                    isDatasetEditable = false;
                }

                try
                {
                    if (psDatasetLoadStatusInfo != null && psDatasetLoadStatusInfo.ContainsKey("ReadOnlyMessage"))
                        messageDatasetNotEditable = psDatasetLoadStatusInfo.GetValue("ReadOnlyMessage") as string ?? string.Empty;
                }
                catch
                {
                    messageDatasetNotEditable = string.Empty;
                }
            }
            else
            {
                isDatasetEditable = false;
            }

            if (!isDatasetEditable)
            {
                bool isIndeterminateSchema = (dends == null);
                // A read-only message from the status is kept. Without one, a built-in message is
                // used: indeterminate schema when dends is null, otherwise the generic read-only
                // text.
                if (string.IsNullOrEmpty(messageDatasetNotEditable))
                {
                    messageDatasetNotEditable = isIndeterminateSchema
                                                    ? Internal.Mapping.LocalResources.NDSLayerTravelModesPropertyPageViewRes.MessageLabel_NetworkDataset_ReadOnly_IndeterminateSchema
                                                    : Internal.Mapping.LocalResources.NDSLayerTravelModesPropertyPageViewRes.MessageLabel_NetworkDataset_ReadOnly_Generic;
                }
                // Info for an unknown dataset and Alert for a known read-only one. InitializeAsync
                // shows this type for the not-editable case.
                messageType = isIndeterminateSchema ? MessageType.Info : MessageType.Alert;
            }
        }
        #endregion Internal Helper Private Members
    }
}
