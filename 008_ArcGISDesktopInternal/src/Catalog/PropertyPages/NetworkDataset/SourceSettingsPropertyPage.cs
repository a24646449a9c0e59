/*
 * Drives a tabbed property page for a network dataset's source settings, with sources, vertical
 * connectivity and group connectivity sub-pages whose grids bind to three lock-guarded observable
 * collections. PreInitializeSubPagesAsync fills those collections from the schema properties'
 * source info packages. Collection handlers attach PropertyChanged listeners to the rows so that
 * chosen property edits mark the matching item type modified and refresh sub-page status. The
 * three dialog methods write their results back through PropagateIsActiveEdits or
 * PropagateUsesSubtypesEdits, which spread active flags from the sources grid into the other two
 * collections. At commit, UpdateNetworkSourcesCommitDataPropSet runs SynchronizeAssociatedModel on
 * active sources to copy grid choices into their models, then writes the serialized models and any
 * changed vertical connectivity policy into the commit property set.
 */
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    /// <summary>
    /// SourceSettingsItemType names the three sub-pages; GetSubPage maps Source,
    /// VerticalConnectivity and GroupConnectivity to their sub-page objects, and the modification
    /// tracking inherited from the base class is keyed by the same values.
    /// </summary>
    internal sealed class SourceSettingsPropertyPage : NetworkDatasetTabbedProjectItemPropertyPageBase<SourceSettingsItemType>
    {
        #region Fields

        /// <summary>
        /// Guards _networkSources. The constructor also registers it with WPF through
        /// EnableCollectionSynchronization, so bindings take this same lock when they read the
        /// collection.
        /// </summary>
        private readonly object _networkSourcesLock;

        /// <summary>
        /// Rows for the sources grid, with one row for each package whose geometry type passed the
        /// filter in InitializeNetworkSources.
        /// </summary>
        private ObservableCollection<NetworkSourceViewModel> _networkSources;

        /// <summary>
        /// Guards _verticalConnectivityPolicyFieldsSources, both for code in this class and for WPF
        /// binding access.
        /// </summary>
        private readonly object _verticalConnectivityPolicyFieldsSourcesLock;

        /// <summary>
        /// Elevation field rows: an edge source adds a First row (from-elevation) and a Second row
        /// (to-elevation), and a junction source adds one Distinct row.
        /// </summary>
        private ObservableCollection<VerticalConnectivityFieldsModeNetworkSourceViewModel> _verticalConnectivityPolicyFieldsSources;

        /// <summary>
        /// Guards _groupConnectivitySources, both for code in this class and for WPF binding
        /// access.
        /// </summary>
        private readonly object _groupConnectivitySourcesLock;

        /// <summary>
        /// For each package that has a GroupConnectivitySource, holds one parent row followed by
        /// one row per subtype code, in the order set by
        /// GroupConnectivityNetworkSourceViewModel.Compare.
        /// </summary>
        private ObservableCollection<GroupConnectivityNetworkSourceViewModel> _groupConnectivitySources;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SourceSettingsPropertyPage"/> class.
        /// </summary>
        public SourceSettingsPropertyPage()
        {
            // Initialize collection view model source collections for
            // DataGrid, but listen for PropertyChanged events to handle
            // changes to model state (instead of using DataGrid events).
            _networkSourcesLock = new object();
            // The lock object must exist before EnableCollectionSynchronization is called with it.
            // Subscribing to CollectionChanged here, before any rows exist, lets the handler hook
            // PropertyChanged on rows that are added later.
            _networkSources = new ObservableCollection<NetworkSourceViewModel>();
            BindingOperations.EnableCollectionSynchronization(_networkSources, _networkSourcesLock);
            NetworkSources.CollectionChanged += NetworkSources_CollectionChanged;
            _verticalConnectivityPolicyFieldsSourcesLock = new object();
            // Same pattern as the sources collection, with its own lock, so the three collections
            // never contend with one another.
            _verticalConnectivityPolicyFieldsSources = new ObservableCollection<VerticalConnectivityFieldsModeNetworkSourceViewModel>();
            BindingOperations.EnableCollectionSynchronization(_verticalConnectivityPolicyFieldsSources, _verticalConnectivityPolicyFieldsSourcesLock);
            VerticalConnectivityPolicyFieldsSources.CollectionChanged += VerticalConnectivityPolicyFieldsSources_CollectionChanged;
            _groupConnectivitySourcesLock = new object();
            // Same pattern again for the group connectivity rows.
            _groupConnectivitySources = new ObservableCollection<GroupConnectivityNetworkSourceViewModel>();
            BindingOperations.EnableCollectionSynchronization(_groupConnectivitySources, _groupConnectivitySourcesLock);
            GroupConnectivitySources.CollectionChanged += GroupConnectivitySources_CollectionChanged;

            // Assign virtual property values
            SourcesSubPage = new SourceSettingsSourcesSubPage(this);
            VerticalConnectivitySubPage = new SourceSettingsVerticalConnectivitySubPage(this);
            GroupConnectivitySubPage = new SourceSettingsGroupConnectivitySubPage(this);
        }

        #endregion Constructors

        #region Private properties

        /// <summary>
        /// Builds a new array on every access, in the fixed order sources, vertical connectivity,
        /// group connectivity. This is the sequence the base class sees through GenericSubPages.
        /// </summary>
        private IEnumerable<SourceSettingsSubPageBase> SubPages => new SourceSettingsSubPageBase[]
        {
            SourcesSubPage,
            VerticalConnectivitySubPage,
            GroupConnectivitySubPage
        };
        #endregion Private properties

        #region Public properties

        public SourceSettingsSourcesSubPage SourcesSubPage { get; }

        public SourceSettingsVerticalConnectivitySubPage VerticalConnectivitySubPage { get; }

        public SourceSettingsGroupConnectivitySubPage GroupConnectivitySubPage { get; }

        /// <summary>
        /// Gets or sets the network sources for the <see cref="System.Windows.Controls.DataGrid"/> on
        /// the Network Sources Settings Profiles subpage.
        /// </summary>
        /// <value>The network sources.</value>
        public ObservableCollection<NetworkSourceViewModel> NetworkSources
        {
            // The lock covers only the read of the field reference. Code that enumerates or
            // changes the collection, such as InitializeNetworkSources and PropagateIsActiveEdits,
            // takes the same lock itself.
            get
            {
                lock (_networkSourcesLock)
                {
                    return _networkSources;
                }
            }
            // SetProperty swaps the reference and raises change notification while the lock is
            // held. The CollectionChanged subscription made in the constructor stays on the
            // collection that was first created.
            set
            {
                lock (_networkSourcesLock)
                {
                    SetProperty(ref _networkSources, value, nameof(NetworkSources));
                }
            }
        }

        /// <summary>
        /// Gets or sets the network sources respective to the <see cref="SourceSettingsVerticalConnectivitySubPage"/>.
        /// </summary>
        /// <value>The vertical connectivity policy per-FCBI fields and associated network source data.</value>
        public ObservableCollection<VerticalConnectivityFieldsModeNetworkSourceViewModel> VerticalConnectivityPolicyFieldsSources
        {
            // Same reference-only locking as NetworkSources, using the vertical connectivity lock.
            get
            {
                lock (_verticalConnectivityPolicyFieldsSourcesLock)
                {
                    return _verticalConnectivityPolicyFieldsSources;
                }
            }
            set
            {
                lock (_verticalConnectivityPolicyFieldsSourcesLock)
                {
                    SetProperty(ref _verticalConnectivityPolicyFieldsSources, value, nameof(VerticalConnectivityPolicyFieldsSources));
                }
            }
        }

        /// <summary>
        /// Gets or sets the network sources respective to the <see cref="SourceSettingsGroupConnectivitySubPage"/>.
        /// </summary>
        /// <value>The group connectivity policy per-network source and affiliated network sources including subtypes.</value>
        public ObservableCollection<GroupConnectivityNetworkSourceViewModel> GroupConnectivitySources
        {
            // Same reference-only locking as NetworkSources, using the group connectivity lock.
            get
            {
                lock (_groupConnectivitySourcesLock)
                {
                    return _groupConnectivitySources;
                }
            }
            set
            {
                lock (_groupConnectivitySourcesLock)
                {
                    SetProperty(ref _groupConnectivitySources, value, nameof(GroupConnectivitySources));
                }
            }
        }

        #endregion Public properties

        #region Internal properties

        /// <summary>
        /// Gets a value indicating whether the <see cref="Framework.Contracts.ProjectItemPropertyPage"/> IsModified virtual property value changed.
        /// </summary>
        internal bool ModifiedSources
        {
            // Returns false unless the page is updating or already modified; otherwise it reports
            // whether Source is among ModifiedItemTypes. For example, with IsUpdating true and
            // ModifiedItemTypes holding only GroupConnectivity, the result is false.
            get
            {
                if (!IsUpdating && !IsModified)
                    return false;

                return ModifiedItemTypes.Contains(SourceSettingsItemType.Source);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="Framework.Contracts.ProjectItemPropertyPage"/> IsModified virtual property value changed.
        /// </summary>
        internal bool ModifiedVerticalConnectivity
        {
            // Read by SynchronizeAssociatedModel to decide whether elevation field choices are
            // copied into the source model. It follows the same updating-or-modified gate as
            // ModifiedSources.
            get
            {
                if (!IsUpdating && !IsModified)
                    return false;

                return ModifiedItemTypes.Contains(SourceSettingsItemType.VerticalConnectivity);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="Framework.Contracts.ProjectItemPropertyPage"/> IsModified virtual property value changed.
        /// </summary>
        internal bool ModifiedGroupConnectivity
        {
            // Read by SynchronizeAssociatedModel to decide whether group connectivity rows are
            // pushed into the source model. It follows the same updating-or-modified gate.
            get
            {
                if (!IsUpdating && !IsModified)
                    return false;

                return ModifiedItemTypes.Contains(SourceSettingsItemType.GroupConnectivity);
            }
        }

        #endregion Internal properties

        #region Overridden methods

        /// <summary>
        /// Tears the page down after base cleanup: it drops the schema properties and detaches the
        /// collection handlers.
        /// </summary>
        protected override void Uninitialize()
        {
            base.Uninitialize();

            // Handlers that read NetworkDatasetSchemaProps must not run after this point; the
            // IsInitialized reset below makes them return early.
            this.NetworkDatasetSchemaProps = null;

            // Destroy collection view model source collections for
            // DataGrid, and stop listening for PropertyChanged events
            // to handle changes to model state (instead of using
            // DataGrid events).
            GroupConnectivitySources.CollectionChanged -= GroupConnectivitySources_CollectionChanged;
            // Handlers are detached in the reverse of the order the constructor attached them. The
            // collections and their rows stay in place.
            VerticalConnectivityPolicyFieldsSources.CollectionChanged -= VerticalConnectivityPolicyFieldsSources_CollectionChanged;
            NetworkSources.CollectionChanged -= NetworkSources_CollectionChanged;

            // Every row handler and both flag event handlers check IsInitialized, so events that
            // arrive after teardown are ignored.
            IsInitialized = false;
        }

        /// <summary>
        /// Hook relevant application events.
        /// </summary>
        internal override void HookEvents()
        {
            // Enable hook update events which affect any item-type's context
            // but do not affect all item types' contexts, to keep their states
            // in sync.
            NetworkDatasetSchemaPropertiesUpdateManager.ChangedAuxiliaryUsageTypesFlagEventPublisher.EventHandler += HandleChangedAuxiliaryUsageTypesFlagEvent;
            // The auxiliary-usage and mappings events refresh only the sources sub-page status.
            // The unsupported-query-usage event refreshes the whole page status.
            NetworkDatasetSchemaPropertiesUpdateManager.ChangedMappingsPropertiesEventPublisher.EventHandler += HandleChangedMappingsPropertiesEvent;
            NetworkDatasetSchemaPropertiesUpdateManager.ChangedUnsupportedScriptingLanguageQueryValueUsagesEnumFlagEventPublisher.EventHandler += HandleChangedUnsupportedScriptingLanguageQueryValueUsagesEnumFlagEvent;
        }

        /// <summary>
        /// Unhook relevant application events.
        /// </summary>
        internal override void UnhookEvents()
        {
            // Disable hook update events
            NetworkDatasetSchemaPropertiesUpdateManager.ChangedAuxiliaryUsageTypesFlagEventPublisher.EventHandler -= HandleChangedAuxiliaryUsageTypesFlagEvent;
            // Detaches the same three handlers HookEvents attached, so repeated hook and unhook
            // cycles do not pile up subscriptions.
            NetworkDatasetSchemaPropertiesUpdateManager.ChangedMappingsPropertiesEventPublisher.EventHandler -= HandleChangedMappingsPropertiesEvent;
            NetworkDatasetSchemaPropertiesUpdateManager.ChangedUnsupportedScriptingLanguageQueryValueUsagesEnumFlagEventPublisher.EventHandler -= HandleChangedUnsupportedScriptingLanguageQueryValueUsagesEnumFlagEvent;
        }

        /// <summary>
        /// Only the network sources data contributes here. The |= accumulation returns true if any
        /// contributor wrote to the property set.
        /// </summary>
        internal override bool UpdateCommitDataPropSet(INativePropertySet commitDataPropSet)
        {
            var @return = false;

            @return |= UpdateNetworkSourcesCommitDataPropSet(commitDataPropSet);

            return @return;
        }

        #region ProjectItemPropertyPageBase<SourceSettingsItemType> overridden methods

        /// <summary>
        /// Gives the base class the same three sub-page instances that SubPages lists, in the same
        /// order.
        /// </summary>
        protected override IEnumerable<GenericSubPageBase<SourceSettingsItemType>> GenericSubPages => SubPages;

        /// <summary>
        /// Get the property page subpage specified by the subpage name.
        /// </summary>
        /// <param name="itemType">The item type.</param>
        /// <returns></returns>
        public override GenericSubPageBase<SourceSettingsItemType> GetGenericSubPage(SourceSettingsItemType itemType)
        {
            // Returns null for an item type that has no sub-page.
            return GetSubPage(itemType);
        }

        /// <summary>
        /// All work runs synchronously and Task.FromResult returns an already completed task. A
        /// failure is logged and then rethrown, so the base class still sees initialization fail.
        /// </summary>
        protected override System.Threading.Tasks.Task PreInitializeSubPagesAsync()
        {
            try
            {
                // The collections must be filled before UpdateStatus runs, so the computed status
                // reflects the loaded rows.
                InitializeNetworkSources();

                UpdateStatus();
            }
            catch (Exception e)
            {
                ExceptionLogger.Log(e);
                throw;
            }

            return System.Threading.Tasks.Task.FromResult(0);
        }

        /// <summary>
        /// No work is needed after the sub-pages initialize, because the collections were filled in
        /// the pre-initialize step.
        /// </summary>
        protected override void PostInitializeSubPages()
        {
        }

        /// <summary>
        /// Returns Source for any item, so the base class attributes every view model to the
        /// sources sub-page.
        /// </summary>
        public override SourceSettingsItemType FindItemType(ViewModelBase item)
        {
            return SourceSettingsItemType.Source;
        }
        #endregion ProjectItemPropertyPageBase<SourceSettingsItemType> overridden methods

        #endregion Overridden methods

        #region Private event handlers and functions

        /// <summary>
        /// Handles <see cref="NetworkDatasetSchemaPropertiesUpdateManager.ChangedAuxiliaryUsageTypesFlagEventPublisher"/> event.
        /// </summary>
        private void HandleChangedAuxiliaryUsageTypesFlagEvent(object sender, ChangedAuxiliaryUsageTypesFlagEventArgs eargs)
        {
            // Ignores events that arrive before initialization finishes or after Uninitialize.
            if (!IsInitialized)
                return;

            SourcesSubPage.UpdateStatus();
        }

        /// <summary>
        /// Handles <see cref="NetworkDatasetSchemaPropertiesUpdateManager.ChangedMappingsPropertiesEventPublisher"/> event.
        /// </summary>
        private void HandleChangedMappingsPropertiesEvent(object sender, ChangedMappingsPropertiesEventArgs eargs)
        {
            // A change to mappings can alter what the sources sub-page reports, so only its status
            // is recomputed.
            if (!IsInitialized)
                return;

            SourcesSubPage.UpdateStatus();
        }

        /// <summary>
        /// Handles <see cref="NetworkDatasetSchemaPropertiesUpdateManager.ChangedUnsupportedScriptingLanguageQueryValueUsagesEnumFlagEventPublisher"/> event.
        /// </summary>
        private void HandleChangedUnsupportedScriptingLanguageQueryValueUsagesEnumFlagEvent(object sender, ChangedUnsupportedScriptingLanguageQueryValueUsagesEnumFlagEventArgs eargs)
        {
            // Unlike the two handlers above, this one has no IsInitialized check and recomputes
            // status for the whole page.
            UpdateStatus();
        }

        /// <summary>
        /// Handles <see cref="NetworkSources"/> collection's CollectionChanged event.
        /// </summary>
        private void NetworkSources_CollectionChanged(object sender, NotifyCollectionChangedEventArgs eargs)
        {
            try
            {
                // The initialization state is captured before any subscription work. It gates the
                // modification step at the end of the handler.
                var wasInitialized = IsInitialized;

                // listen for isActive check box changes

                if (eargs.NewItems is not null)
                {
                    // A Replace event carries both NewItems and OldItems, so the subscription
                    // moves from the old row to the new one. A Reset event carries neither, so
                    // existing subscriptions stay in place. A bad cast throws into the catch
                    // below, and items already processed keep their subscriptions.
                    foreach (var item in eargs.NewItems)
                        ((NetworkSourceViewModel)item).PropertyChanged += NetworkSource_PropertyChanged;
                }
                if (eargs.OldItems is not null)
                {
                    foreach (var item in eargs.OldItems)
                        ((NetworkSourceViewModel)item).PropertyChanged -= NetworkSource_PropertyChanged;
                }

                // The set starts empty, and SetModified is called only when the set holds at least
                // one item type.
                if (wasInitialized)
                {
                    var modifiedItems = new HashSet<SourceSettingsItemType>();

                    if (modifiedItems.Any())
                        SetModified(modifiedItems);
                }
            }
            catch (Exception exc)
            {
                ExceptionLogger.Log(exc);
            }
        }

        /// <summary>
        /// Filters out foreign senders, events during initialization or teardown, and rows without
        /// a model. The switch has only a default branch, so no property change on a sources row
        /// marks the page modified here.
        /// </summary>
        private void NetworkSource_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is not NetworkSourceViewModel vmGeneralSource)
                return;

            if (!IsInitialized)
                return;

            if (vmGeneralSource.NetworkSourceModel is null)
                return;

            // NOTE: do not need to react to isActive value changes.
            var propertyName = e.PropertyName;
            switch (propertyName)
            {
                default:
                    break;
            }
        }

        /// <summary>
        /// Handles <see cref="VerticalConnectivityPolicyFieldsSources"/> collection's CollectionChanged event.
        /// </summary>
        private void VerticalConnectivityPolicyFieldsSources_CollectionChanged(object sender, NotifyCollectionChangedEventArgs eargs)
        {
            try
            {
                // Same subscribe and unsubscribe handling as NetworkSources_CollectionChanged,
                // applied to the elevation field rows.
                var wasInitialized = IsInitialized;

                // listen for policy combo box changes

                if (eargs.NewItems is not null)
                {
                    // A Replace event moves the subscription from the old row to the new one. A
                    // cast failure is logged by the catch below.
                    foreach (var item in eargs.NewItems)
                        ((VerticalConnectivityFieldsModeNetworkSourceViewModel)item).PropertyChanged += VerticalConnectivityPolicyFieldsSource_PropertyChanged;
                }
                if (eargs.OldItems is not null)
                {
                    foreach (var item in eargs.OldItems)
                        ((VerticalConnectivityFieldsModeNetworkSourceViewModel)item).PropertyChanged -= VerticalConnectivityPolicyFieldsSource_PropertyChanged;
                }

                if (wasInitialized)
                {
                    var modifiedItems = new HashSet<SourceSettingsItemType>();

                    if (modifiedItems.Any())
                        SetModified(modifiedItems);
                }
            }
            catch (Exception exc)
            {
                ExceptionLogger.Log(exc);
            }
        }

        /// <summary>
        /// Reacts to a new field choice in the elevation field grid. Changes made while
        /// IsInitialized is false, such as those inside SynchronizeAssociatedModel, are ignored.
        /// </summary>
        private void VerticalConnectivityPolicyFieldsSource_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is not VerticalConnectivityFieldsModeNetworkSourceViewModel vmGeneralSource)
                return;

            if (!IsInitialized)
                return;

            if (vmGeneralSource.NetworkSourceModel is null)
                return;

            var modified = false;

            // NOTE: Do not need to react to isActive value changes.
            var propertyName = e.PropertyName;
            switch (propertyName)
            {
                // Choosing a different elevation field changes what the vertical connectivity
                // sub-page reports, so its status is recomputed before the item type is flagged.
                case nameof(VerticalConnectivityFieldsModeNetworkSourceViewModel.DataSourceField):
                    VerticalConnectivitySubPage.UpdateStatus();
                    modified = true;
                    break;
                default:
                    break;
            }

            // This flag is what ModifiedVerticalConnectivity later reads, and it decides whether
            // the field choices reach the source model at commit.
            if (modified)
                SetModified(SourceSettingsItemType.VerticalConnectivity);
        }

        /// <summary>
        /// Handles <see cref="GroupConnectivitySources"/> collection's CollectionChanged event.
        /// </summary>
        private void GroupConnectivitySources_CollectionChanged(object sender, NotifyCollectionChangedEventArgs eargs)
        {
            try
            {
                // Same subscribe and unsubscribe handling as the other two collection handlers,
                // applied to parent and subtype group rows.
                var wasInitialized = IsInitialized;

                // listen for policy and group position check box changes

                if (eargs.NewItems is not null)
                {
                    foreach (var item in eargs.NewItems)
                        ((GroupConnectivityNetworkSourceViewModel)item).PropertyChanged += GroupConnectivitySource_PropertyChanged;
                }
                if (eargs.OldItems is not null)
                {
                    foreach (var item in eargs.OldItems)
                        ((GroupConnectivityNetworkSourceViewModel)item).PropertyChanged -= GroupConnectivitySource_PropertyChanged;
                }

                if (wasInitialized)
                {
                    var modifiedItems = new HashSet<SourceSettingsItemType>();

                    if (modifiedItems.Any())
                        SetModified(modifiedItems);
                }
            }
            catch (Exception exc)
            {
                ExceptionLogger.Log(exc);
            }
        }

        /// <summary>
        /// Reacts to policy and group-position edits on group connectivity rows, and ignores every
        /// other property.
        /// </summary>
        private void GroupConnectivitySource_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is not GroupConnectivityNetworkSourceViewModel vmGeneralSource)
                return;

            if (!IsInitialized)
                return;

            if (vmGeneralSource.NetworkSourceModel is null)
                return;

            var modified = false;

            // NOTE: Do not need to react to isActive value changes.
            var propertyName = e.PropertyName;
            switch (propertyName)
            {
                // A policy change marks the page modified without recomputing sub-page status.
                case nameof(GroupConnectivityNetworkSourceViewModel.PolicyEnumValue):
                    modified = true;
                    break;
                // Group position flags affect the group connectivity sub-page status, so that
                // status is recomputed as well as flagged.
                case nameof(GroupConnectivityNetworkSourceViewModel.GroupPosFlags):
                    GroupConnectivitySubPage.UpdateStatus();
                    modified = true;
                    break;
                default:
                    break;
            }

            // This flag feeds ModifiedGroupConnectivity, which decides whether
            // SynchronizeAssociatedModel pushes group rows into the model.
            if (modified)
                SetModified(SourceSettingsItemType.GroupConnectivity);
        }

        #endregion Private event handlers and functions

        #region Private properties

        /// <summary>
        /// Resolves the active tab's item type through GetSubPage, so the result is null when that
        /// type has no sub-page.
        /// </summary>
        public SourceSettingsSubPageBase ActiveSubPage => GetSubPage(ItemTypeOfActiveSubPage);

        #endregion Private properties

        #region Private functions

        /// <summary>
        /// Any value other than the three listed ones maps to null, so callers of GetSubPage,
        /// GetGenericSubPage and ActiveSubPage must allow for a null result.
        /// </summary>
        public SourceSettingsSubPageBase GetSubPage(SourceSettingsItemType itemType)
        {
            return itemType switch
            {
                SourceSettingsItemType.Source               => SourcesSubPage,
                SourceSettingsItemType.VerticalConnectivity => VerticalConnectivitySubPage,
                SourceSettingsItemType.GroupConnectivity    => GroupConnectivitySubPage,
                _                                           => null
            };
        }

        /// <summary>
        /// Setup a <see cref="System.Windows.Controls.DataGrid"/> for the <see cref="SourceSettingsSourcesSubPage"/>s with
        /// relevant <see cref="NetworkSourceViewModel"/>s.
        /// </summary>
        private void InitializeNetworkSources()
        {
            // With no schema properties or no package array, the loop runs zero times and all
            // three collections stay empty. Without schema properties, unrestrictedUpdate defaults
            // to false.
            var packages = NetworkDatasetSchemaProps?.DataSchemaSourceInfoPackageArray;
            if (packages is null)
                packages = Array.Empty<DataSchemaSourceInfoPackage>();
            var unrestrictedUpdate = NetworkDatasetSchemaProps?.IsSchemaUpdateUnrestricted ?? false;

            // Rows are gathered into local lists, then sorted and added under each lock in one
            // step, so bound grids receive the rows already in sorted order.
            var sources1 = new List<NetworkSourceViewModel>();
            var sources2 = new List<VerticalConnectivityFieldsModeNetworkSourceViewModel>();
            var sources3 = new List<GroupConnectivityNetworkSourceViewModel>();

            var isFirstFeatureClass = true;
            foreach (var package in packages)
            {
                // An exception anywhere in this body is logged and the loop moves to the next
                // package. Rows already added for the failing package stay in their lists.
                try
                {
                    // Packages whose geometry type is neither mitaDorPolyline nor mitaDorPoint get
                    // no row in any of the three collections.
                    var schemaGeometryType = package.SchemaSourceItemStruct.GeometryTypeEnumValue;
                    if (schemaGeometryType is not (mitaDorType.mitaDorPolyline or mitaDorType.mitaDorPoint))
                        continue;

                    sources1.Add(new(package));
                    if (isFirstFeatureClass)
                    {
                        // The model type decides how many elevation rows a source gets: two for an
                        // edge source, one for a junction source, and none for any other type.
                        switch (package.NetworkSourceModel)
                        {
                            case EdgeFeatureSource edgeFeatureSource:
                                {
                                    // The row receives the field's position in FieldNames, or -1
                                    // when the name is not found. For example, with FieldNames of
                                    // OBJECTID, Shape and Z_FROM and a from-elevation name of
                                    // Z_FROM, the index is 2. A null name is searched as an empty
                                    // string.
                                    var index = Array.IndexOf(package.SchemaSourceItemStruct.FieldNames, edgeFeatureSource.FromElevationFieldName ?? string.Empty);
                                    VerticalConnectivityFieldsModeNetworkSourceViewModel newSource = new(package, unrestrictedUpdate, index, PropertyPairedType.First);
                                    newSource.Initialize();
                                    sources2.Add(newSource);
                                }
                                {
                                    // The paired Second row stores the to-elevation field
                                    // position. SynchronizeAssociatedModel reads it back together
                                    // with the First row.
                                    var index = Array.IndexOf(package.SchemaSourceItemStruct.FieldNames, edgeFeatureSource.ToElevationFieldName ?? string.Empty);
                                    VerticalConnectivityFieldsModeNetworkSourceViewModel newSource = new(package, unrestrictedUpdate, index, PropertyPairedType.Second);
                                    newSource.Initialize();
                                    sources2.Add(newSource);
                                }
                                break;
                            case JunctionFeatureSource junctionFeatureSource:
                                {
                                    // A junction source has a single elevation field, so its one
                                    // row is tagged Distinct.
                                    var index = Array.IndexOf(package.SchemaSourceItemStruct.FieldNames, junctionFeatureSource.ElevationFieldName ?? string.Empty);
                                    VerticalConnectivityFieldsModeNetworkSourceViewModel newSource = new(package, unrestrictedUpdate, index, PropertyPairedType.Distinct);
                                    newSource.Initialize();
                                    sources2.Add(newSource);
                                }
                                break;
                            default:
                                break;
                        }
                    }

                    // A package that has a GroupConnectivitySource gets one parent row plus one
                    // row per subtype code. For example, an active package with UsesSubtypes true
                    // and three subtype codes yields four rows, with subtype indices 0, 1 and 2.
                    if (package.GroupConnectivitySource is not null)
                    {
                        var usesSubtypes = package.GroupConnectivitySource.UsesSubtypes;
                        var isActive = package.IsActive;

                        // Null SubtypeCodes counts as zero subtypes, which leaves only the parent
                        // row.
                        var subtypeCount = package.SchemaSourceItemStruct.SubtypeCodes?.Length ?? 0;
                        var subtypeGCSources = new List<GroupConnectivityNetworkSourceViewModel>();
                        for (var i = 0; i < subtypeCount; i++)
                        {
                            // A subtype row starts active only when the package is active and uses
                            // subtypes. With UsesSubtypes false, every subtype row starts
                            // inactive.
                            GroupConnectivityNetworkSourceViewModel newSource = new(package, isActive && usesSubtypes, unrestrictedUpdate, i);
                            subtypeGCSources.Add(newSource);
                        }
                        // The parent row receives its subtype rows through the subtypes argument.
                        // Both the parent and the subtype rows are then added to the flat list the
                        // grid binds to.
                        GroupConnectivityNetworkSourceViewModel gcSource = new(package, isActive, unrestrictedUpdate, subtypes: subtypeGCSources, usesSubtypes: usesSubtypes);
                        sources3.Add(gcSource);
                        if (subtypeGCSources.Count > 0)
                            sources3.AddRange(subtypeGCSources);
                    }
                }
                catch (Exception exc)
                {
                    ExceptionLogger.Log(exc);
                }
            }

            if (sources1.Any())
            {
                // PostInitialize runs over the complete set of sources rows before they are sorted
                // and published.
                NetworkSourceViewModel.PostInitialize(sources1);
                sources1.Sort(DataSourceViewModelBase.CompareBase);
                lock (_networkSourcesLock)
                {
                    _networkSources.AddRange(sources1);
                }
            }
            if (sources2.Any())
            {
                // The elevation rows are sorted by FieldMappingNetworkSourceViewModelBase.Compare
                // before they are added under the lock.
                sources2.Sort(FieldMappingNetworkSourceViewModelBase.Compare);
                lock (_verticalConnectivityPolicyFieldsSourcesLock)
                {
                    _verticalConnectivityPolicyFieldsSources.AddRange(sources2);
                }
            }
            if (sources3.Any())
            {
                // The group rows are sorted by GroupConnectivityNetworkSourceViewModel.Compare
                // before they are added under the lock.
                sources3.Sort(GroupConnectivityNetworkSourceViewModel.Compare);
                lock (_groupConnectivitySourcesLock)
                {
                    _groupConnectivitySources.AddRange(sources3);
                }
            }
        }

        /// <summary>
        /// Copies the grid state for one source back into its source model before the model is
        /// serialized. IsInitialized is cleared while this runs, so PropertyChanged events raised
        /// along the way return early instead of marking the page modified again.
        /// </summary>
        internal void SynchronizeAssociatedModel(NetworkSourceViewModel vmGeneralSource)
        {
            if (!IsInitialized)
                return;

            // The finally block restores the saved flag even on the early return below or on an
            // exception.
            var resetInitialized = IsInitialized;
            IsInitialized = false;
            try
            {
                if (vmGeneralSource?.NetworkSourceModel is not { } vmGeneralNetworkSourceModel)
                    return;

                NetworkDatasetSchemaProps.QueryNetworkSourceDirectionsModel(vmGeneralNetworkSourceModel, SourceDirectionsQueryType.ForceRemove);

                // The model's Properties is given a default property set when it is null, so
                // serialization later has one to work with.
                vmGeneralNetworkSourceModel.Properties ??= PropertySetExtensions.QueryDefault();

                if (ModifiedVerticalConnectivity)
                {
                    // Selects the elevation rows that belong to this source by comparing their
                    // models with == against this source's model.
                    var verticalConnectivityPolicySettingsSources = VerticalConnectivityPolicyFieldsSources.Where(vcs => vcs?.NetworkSourceModel == vmGeneralNetworkSourceModel).ToArray();
                    switch (vmGeneralSource.NetworkSourceModel)
                    {
                        case EdgeFeatureSource edgeFeatureSource:
                            {
                                var selectedElevationField = verticalConnectivityPolicySettingsSources.FirstOrDefault(s => s.PropertyPairedType == PropertyPairedType.First)?.DataSourceField;
                                var fromElevationFieldName = string.Empty;
                                if (selectedElevationField is not null && selectedElevationField != DataSourceFieldViewModel.UnmappedDataSourceField)
                                    fromElevationFieldName = selectedElevationField.Name;
                                var selectedToElevationField = verticalConnectivityPolicySettingsSources.FirstOrDefault(s => s.PropertyPairedType == PropertyPairedType.Second)?.DataSourceField;
                                var toElevationFieldName = string.Empty;
                                if (selectedToElevationField is not null && selectedToElevationField != DataSourceFieldViewModel.UnmappedDataSourceField)
                                    toElevationFieldName = selectedToElevationField.Name;
                                // The from and to fields are set together or cleared together. For
                                // example, with from set to Z_FROM and to left unmapped, the to
                                // name becomes empty and this check then clears the from name too,
                                // so both are written as empty.
                                if (string.IsNullOrWhiteSpace(fromElevationFieldName) ||
                                    string.IsNullOrWhiteSpace(toElevationFieldName))
                                {
                                    fromElevationFieldName = string.Empty;
                                    toElevationFieldName = string.Empty;
                                }
                                edgeFeatureSource.FromElevationFieldName = fromElevationFieldName;
                                edgeFeatureSource.ToElevationFieldName = toElevationFieldName;
                            }
                            break;
                        case JunctionFeatureSource junctionFeatureSource:
                            {
                                var selectedElevationField = verticalConnectivityPolicySettingsSources.FirstOrDefault(s => s.PropertyPairedType == PropertyPairedType.Distinct)?.DataSourceField;
                                var elevationFieldName = string.Empty;
                                // When no Distinct row exists or the row holds the unmapped
                                // sentinel, the junction's elevation field name becomes empty.
                                if (selectedElevationField is not null && selectedElevationField != DataSourceFieldViewModel.UnmappedDataSourceField)
                                    elevationFieldName = selectedElevationField.Name;
                                junctionFeatureSource.ElevationFieldName = elevationFieldName;
                            }
                            break;
                        default:
                            break;
                    }
                }

                if (ModifiedGroupConnectivity)
                {
                    // This filter keeps both parent and subtype rows for the source, so the
                    // package manager receives the full set.
                    var groupConnectivityEnabledSources = GroupConnectivitySources.Where(gcs => gcs?.NetworkSourceModel == vmGeneralNetworkSourceModel).ToArray();

                    GroupConnectivityNetworkSourcePackageManager.SynchronizeSourceModelGroupConnectivity(vmGeneralSource, groupConnectivityEnabledSources);
                }
            }
            finally
            {
                IsInitialized = resetInitialized;
            }
        }

        /// <summary>
        /// Update |commitDataPropSet| dictionary for required tabbed sub-page changes (Network Source Settings Profile).
        /// </summary>
        internal bool UpdateNetworkSourcesCommitDataPropSet(INativePropertySet commitDataPropSet)
        {
            // Nothing is written, and false is returned, unless the page is updating, the schema
            // update is unrestricted and a property set was supplied.
            if (!IsUpdating || !(NetworkDatasetSchemaProps?.IsSchemaUpdateUnrestricted ?? false) || commitDataPropSet is null)
                return false;

            // The policy entry is written only when the schema properties flag the policy as
            // modified.
            if (NetworkDatasetSchemaProps?.ModifiedVerticalConnectivityPolicy ?? false)
            {
                var key = NetworkDatasetSchemaProps.QueryPropKeyName(NetworkDatasetUpdateSchemaPropKeyEnum.VerticalConnectivityPolicy);
                commitDataPropSet.SetValueEx(key,                
                    NetworkDatasetSchemaProps.VerticalConnectivityPolicy);
            }

            // Every active source with a non-blank name is included, whether or not it was edited.
            // Each one is synchronized before serialization so its model carries the grid choices.
            var modifiedSources = NetworkSources
                .Where(s => !string.IsNullOrWhiteSpace(s.NetworkSourceName) && s.IsActive)
                .ToList();
            foreach (var source in modifiedSources)
                SynchronizeAssociatedModel(source);

            var modifiedProperties = modifiedSources
                .Select(s => XmlUtil.SerializeCartoXObject(s.NetworkSourceModel))
                .ToList();
            var key1 = NetworkDatasetSchemaProps.QueryPropKeyName(NetworkDatasetUpdateSchemaPropKeyEnum.NetworkSources);
            // The sources entry is written even when no source qualifies, in which case the array
            // is empty and the method still returns true.
            commitDataPropSet.SetValueEx(key1, modifiedProperties.ToArray());

            return true;
        }

        /// <summary>
        /// The dialog edits IsActiveEdit on the live rows through a read-only wrapper, and those
        /// edits are applied only when it returns true. Rows whose ItemSupportsActiveEdit is false
        /// are left unchanged. Exceptions are logged and not rethrown.
        /// </summary>
        internal void ShowAddRemoveNetworkSourcesDialog()
        {
            try
            {
                var dialogList = new ReadOnlyCollection<NetworkSourceViewModel>(NetworkSources);
                if (AddRemoveNetworkSourcesViewModel.ShowDefaultDialog(dialogList))
                {
                    PropagateIsActiveEdits(dialogList, honorIsItemActiveStatusEditable: true, changedVerticalConnectivityPolicy: false);
                }
            }
            catch (Exception exc)
            {
                ExceptionLogger.Log(exc);
            }
        }

        /// <summary>
        /// Returns at once without schema properties. On acceptance, the chosen policy is stored on
        /// both the schema properties and the sub-page before propagation. Any pending IsActiveEdit
        /// is applied even on rows that do not support active edits, and VerticalConnectivity is
        /// marked modified even if no active flag changes.
        /// </summary>
        internal void ShowAssignActiveVerticalConnectivityPolicyDialog()
        {
            if (NetworkDatasetSchemaProps is null)
                return;

            try
            {
                var initialPolicy = NetworkDatasetSchemaProps.VerticalConnectivityPolicy;
                var dialogList = new ReadOnlyCollection<NetworkSourceViewModel>(NetworkSources);
                var spatialReference = NetworkDatasetSchemaProps?.DEGDS?.SpatialReference;
                var (showResult, activePolicy) = AssignActiveVerticalConnectivityPolicyViewModel.ShowDefaultDialog(initialPolicy, dialogList, spatialReference);
                if (showResult)
                {
                    if (this.VerticalConnectivitySubPage is not { } subPage)
                        return;

                    NetworkDatasetSchemaProps.VerticalConnectivityPolicy = activePolicy;
                    subPage.VerticalConnectivityPolicy = activePolicy;
                    PropagateIsActiveEdits(dialogList, honorIsItemActiveStatusEditable: false, changedVerticalConnectivityPolicy: true);
                }
            }
            catch (Exception exc)
            {
                ExceptionLogger.Log(exc);
            }
        }

        /// <summary>
        /// Applies pending IsActiveEdit values and spreads the resulting active state to the other
        /// grids. For example, a supported row with IsActive true and IsActiveEdit false, found at
        /// package index 3, sets both the row and package 3 inactive and puts the package in the
        /// deactivated set. It then deactivates every elevation row and parent group row whose
        /// table name equals package 3's.
        /// </summary>
        internal void PropagateIsActiveEdits(IEnumerable<NetworkSourceViewModel> candidateSources, bool honorIsItemActiveStatusEditable, bool changedVerticalConnectivityPolicy)
        {
            if (!IsInitialized)
                return;

            var modified = new HashSet<SourceSettingsItemType>();
            if (changedVerticalConnectivityPolicy)
                modified.Add(SourceSettingsItemType.VerticalConnectivity);

            var activeChangedSourceIndices = new HashSet<int>();
            HashSet<DataSchemaSourceInfoPackage> activeChangedPackages = new();
            HashSet<DataSchemaSourceInfoPackage> inactiveChangedPackages = new();
            foreach (var candidate in candidateSources)
            {
                var isActiveOld = candidate.IsActive;
                var isActiveEdit = candidate.IsActiveEdit;
                // When honorIsItemActiveStatusEditable is false, the ItemSupportsActiveEdit check
                // is bypassed and any differing edit is considered.
                if (candidate.ItemSupportsActiveEdit || !honorIsItemActiveStatusEditable)
                {
                    if (isActiveEdit != isActiveOld)
                    {
                        // The package is found by network source name. A candidate whose name is
                        // not found keeps its old IsActive, and its pending edit is left
                        // unapplied.
                        var index = NetworkDatasetSchemaProps.FindDataSchemaSourceInfoPackage(candidate.NetworkSourceName);
                        if (index >= 0)
                        {
                            activeChangedSourceIndices.Add(index);
                            modified.Add(SourceSettingsItemType.Source);
                            candidate.IsActive = isActiveEdit;
                            var package = NetworkDatasetSchemaProps.DataSchemaSourceInfoPackageArray[index];
                            package.IsActive = isActiveEdit;
                            // The package goes into the activated or deactivated set according to
                            // its new value, and both sets are sent in the notification below.
                            var activeBasedChangedPackages = isActiveEdit ? activeChangedPackages : inactiveChangedPackages;
                            _ = activeBasedChangedPackages.Add(package);
                        }
                    }
                }
            }
            // Validation data is refreshed and the notification is published on every call, even
            // when both sets are empty.
            DirectionsValidationData.UpdateValidationData(NetworkDatasetSchemaProps);
            NetworkDatasetSchemaPropertiesUpdateManager.ChangedActiveNetworkSourcesEventPublisher.Notify(inactiveChangedPackages, activeChangedPackages);
            
            if (activeChangedSourceIndices.Count > 0)
            {
                // If a source participates as a pertinent source for the vertical connectivity page (i.e. is active), then
                // Always activate fc and any network sources of equivalent name as pertinent (i.e. active).
                lock (_verticalConnectivityPolicyFieldsSourcesLock)
                {
                    foreach (var index in activeChangedSourceIndices)
                    {
                        var package = NetworkDatasetSchemaProps.DataSchemaSourceInfoPackageArray[index];
                        var searchNetworkSourceName = package.SchemaSourceItemStruct.TableName;
                        // Rows are matched to the package by table name, ignoring case, rather
                        // than by the network source name used above.
                        var verticalConnectivityEnabledSources =
                            _verticalConnectivityPolicyFieldsSources.Where(src => string.Equals(src.SchemaSourceItemStruct.TableName, searchNetworkSourceName, StringComparison.OrdinalIgnoreCase)).ToArray();
                        var isActive = package.IsActive;
                        foreach (var vcSource in verticalConnectivityEnabledSources)
                        {
                            var isActiveOld = vcSource.IsActive;
                            if (isActive != isActiveOld)
                            {
                                modified.Add(SourceSettingsItemType.VerticalConnectivity);
                                vcSource.IsActive = isActive;
                            }
                        }
                    }
                }

                // If a source participates as a pertinent fc for the group connectivity page (i.e. is active), then
                // Always activate fc subtype as pertinent (i.e. active).
                // Always activate non-fc network usages of associated fcs as pertinent (i.e. even if it wasn't already).
                lock (_groupConnectivitySourcesLock)
                {
                    foreach (var index in activeChangedSourceIndices)
                    {
                        var package = NetworkDatasetSchemaProps.DataSchemaSourceInfoPackageArray[index];
                        var searchNetworkSourceName = package.SchemaSourceItemStruct.TableName;
                        // Only parent rows are matched here. Subtype rows are handled by
                        // ResetUsesSubtypes on their parent.
                        var groupConnectivityEnabledSources =
                            _groupConnectivitySources.Where(src => !src.IsSubtype && string.Equals(src.SchemaSourceItemStruct.TableName, searchNetworkSourceName, StringComparison.OrdinalIgnoreCase)).ToArray();
                        var groupCount = GroupConnectivitySubPage.GroupCount;
                        var isActive = package.IsActive;
                        foreach (var gcSource in groupConnectivityEnabledSources)
                        {
                            var isActiveOld = gcSource.IsActive;
                            if (isActive != isActiveOld)
                            {                                
                                modified.Add(SourceSettingsItemType.GroupConnectivity);
                                // Group positions are reset to the current group count before the
                                // active flag flips. A source that can use subtypes then has
                                // subtype usage switched off, so a reactivated source starts
                                // without group placements or subtype usage.
                                gcSource.GroupPosFlags.ResetValues(groupCount);
                                gcSource.IsActive = isActive;

                                if (gcSource.CanUseSubtypes)
                                    gcSource.ResetUsesSubtypes(false);
                            }
                        }
                    }
                }
            }

            // Each affected sub-page refreshes its item presence first, and status is then
            // recomputed once for all sub-pages.
            var updatedState = false;
            if (modified.Contains(SourceSettingsItemType.Source))
            {
                SourcesSubPage.RefreshHasAnyItems();
                updatedState = true;
            }
            if (modified.Contains(SourceSettingsItemType.VerticalConnectivity))
            {
                VerticalConnectivitySubPage.RefreshHasAnyItems();
                updatedState = true;
            }
            if (modified.Contains(SourceSettingsItemType.GroupConnectivity))
            {
                GroupConnectivitySubPage.RefreshHasAnyItems();
                updatedState = true;
            }
            if (updatedState)
                UpdateStatusOfSubPages();

            // SetModified receives the accumulated set, which is empty when no candidate changed
            // and no policy change was passed in.
            SetModified(modified);
        }

        /// <summary>
        /// The dialog edits UsesSubtypesEdit on the live group rows, and those edits are applied
        /// only when it returns true. Exceptions are logged and not rethrown.
        /// </summary>
        internal void ShowManageGroupConnectivityNetworkSourcesSubtypeUsageDialog()
        {
            try
            {
                var dialogList = new ReadOnlyCollection<GroupConnectivityNetworkSourceViewModel>(GroupConnectivitySources);
                if (ManageGroupConnectivityNetworkSourcesSubtypeUsageViewModel.ShowDefaultDialog(dialogList))
                {
                    PropagateUsesSubtypesEdits(dialogList);
                }
            }
            catch (Exception exc)
            {
                ExceptionLogger.Log(exc);
            }
        }

        /// <summary>
        /// Applies UsesSubtypesEdit only on rows that can use subtypes and whose edit differs from
        /// the current value. Other rows keep their value whatever the edit says.
        /// </summary>
        internal void PropagateUsesSubtypesEdits(IEnumerable<GroupConnectivityNetworkSourceViewModel> gcSources)
        {
            if (!IsInitialized)
                return;

            var modified = false;
            foreach (var candidate in gcSources)
            {
                var usesSubtypes = candidate.UsesSubtypes;
                var usesSubtypesEdit = candidate.UsesSubtypesEdit;
                if (candidate.CanUseSubtypes && (usesSubtypesEdit != usesSubtypes))
                {
                    modified = true;
                    candidate.ResetUsesSubtypes(usesSubtypesEdit);
                }
            }
            // The refresh, the status update and the modification flag run once after the loop,
            // and only if at least one row changed.
            if (modified)
            {
                GroupConnectivitySubPage.RefreshHasAnyItems();
                GroupConnectivitySubPage.UpdateStatus();
                SetModified(SourceSettingsItemType.GroupConnectivity);
            }
        }

        #endregion Private functions
    }
}
