/*
 * Builds and maintains the view-model state behind a network dataset's directions settings, split
 * into general, field-mapping and landmarks sub-pages, all read from the schema package held in
 * NetworkDatasetSchemaProps. PreInitializeSubPagesAsync fills every bound collection from that
 * package. Collection and item change handlers then push user edits back into the package or
 * through NetworkDatasetSchemaPropertiesUpdateManager and mark the matching sub-page modified.
 * Events hooked in HookEvents rebuild the affected collections when attributes, sources or usage
 * flags change on other pages. At commit, UpdateNetworkDirectionsCommitDataPropSet writes the
 * general and per-source directions settings into the commit property set. Each observable
 * collection has its own lock, registered for WPF cross-thread binding and held whenever the
 * collection is refilled.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Extensions;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.Geometry;
using DesktopFramework = ArcGIS.Desktop.Framework.FrameworkApplication;
using DesktopService = ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    /// <summary>
    /// The base class is parameterized by DirectionsSettingsItemType, whose General, FieldMappings
    /// and Landmarks values name the three sub-pages; GetSubPage maps each value to its instance,
    /// and SetModified calls throughout take these values to flag which sub-page has unsaved edits.
    /// </summary>
    internal sealed class DirectionsSettingsPropertyPage : NetworkDatasetTabbedProjectItemPropertyPageBase<DirectionsSettingsItemType>
    {
        #region Private Members

        /// <summary>
        /// Loaded from the Directions bit of the package's AuxiliaryUsageTypesFlag and written at
        /// commit as the SupportsDirections property, whether true or false.
        /// </summary>
        private bool _isDirectionsActive;

        /// <summary>
        /// Loaded from and mirrored back into the package's
        /// DirectionsGeneralLocalizedStreetNamesIsActive, and written at commit only when true.
        /// </summary>
        private bool _isLocalizedStreetNamesActive;

        /// <summary>
        /// Choice list for the general attribute assignment selectors, rebuilt by
        /// ResetDirectionsNetworkAttributes with the unmapped placeholder first and the hierarchy
        /// and time zone attributes removed.
        /// </summary>
        private DirectionsNetworkAttributeViewModel[] _directionsNetworkAttributes;

        /// <summary>
        /// Each readonly lock object guards the collection declared after it and is also handed to
        /// EnableCollectionSynchronization, so WPF bindings take the same lock when they read that
        /// collection from another thread.
        /// </summary>
        private readonly object _directionsAttributePropertyAssignmentsLock;
        private ObservableCollection<DirectionsAttributePropertyAssignmentViewModel> _directionsAttributePropertyAssignments;

        /// <summary>
        /// Choice list for the auxiliary data source assignment selectors;
        /// ResetDirectionsAuxiliaryDataSources puts the unmapped entry at index 0, followed by one
        /// entry per schema source package.
        /// </summary>
        private AuxiliaryDataSourceViewModel[] _directionsAuxiliaryDataSources;

        private readonly object _directionsAuxiliaryDataSourcePropertyAssignmentsLock;
        private ObservableCollection<DirectionsAuxiliaryDataSourcePropertyAssignmentViewModel> _directionsAuxiliaryDataSourcePropertyAssignments;

        private readonly object _directionsFieldMappingNetworkSourceGroupCountersLock;
        /// <summary>
        /// One counter per field-mapping group; a change to its Count or OffsetFromMin makes
        /// SynchronizeDirectionsFieldMappingNetworkSourceGroupCount add or remove priority rows in
        /// the matching group.
        /// </summary>
        private ObservableCollection<CounterViewModel<DataSchemaSourceInfoPackage>> _directionsFieldMappingNetworkSourceGroupCounters;

        private readonly object _directionsFieldMappingNetworkSourcesLock;
        /// <summary>
        /// One pair per source package that has at least one active field-mapping row, each pair
        /// holding that package's rows in their own observable collection.
        /// </summary>
        private ObservableCollection<DataSourceAndFieldMappingsPair> _groupedDirectionsFieldMappingNetworkSources;

        /// <summary>
        /// Every data source that can serve as a landmarks source, exposed as
        /// CandidateDirectionsLandmarksDataSources and rebuilt by InitializeDirectionsLandmarks.
        /// </summary>
        private AuxiliaryDataSourceViewModel[] _directionsLandmarksDataSources;

        private readonly object _directionsActiveEdgeNetworkSourceNamesLock;
        /// <summary>
        /// Names of the active edge network sources; these are the only sources offered as targets
        /// for spatial landmarks assignments.
        /// </summary>
        private ObservableCollection<string> _directionsActiveEdgeNetworkSourceNames;

        private readonly object _spatialLandmarksPropertyAssignmentSetsLock;
        /// <summary>
        /// Landmarks assignment view models for each pairing of landmarks source, guidance type and
        /// edge source, rebuilt by RefreshSpatialLandmarksPropertyAssignmentSets.
        /// </summary>
        private ObservableCollection<SpatialLandmarksPropertyAssignmentSetViewModel> _spatialLandmarksPropertyAssignmentSets;

        private readonly object _activeDirectionsSpatialLandmarksDataSourceNamesLock;
        /// <summary>
        /// Sorted, distinct landmarks source names taken from the package's merged spatial
        /// landmarks assignments.
        /// </summary>
        private ObservableCollection<string> _activeDirectionsSpatialLandmarksDataSourceNames;

        private readonly object _activeDirectionsReferenceLandmarksDataSourceNamesLock;
        /// <summary>
        /// Sorted reference landmarks table names taken from the package.
        /// </summary>
        private ObservableCollection<string> _activeDirectionsReferenceLandmarksDataSourceNames;


        /// <summary>
        /// Backing field for UnmappedAttributeModel; static, so every page instance shares one
        /// placeholder once it has been created.
        /// </summary>
        private static ArcGIS.Core.Internal.CIM.NetworkAttribute _unmappedAttributeModel = null;

        #endregion

        #region Constructors

        /// <summary>
        /// Each collection is created, registered for synchronization and then given its
        /// CollectionChanged handler, all before any items exist, so the handlers see every item
        /// added later. The sub-pages are created last, after every collection and lock exists.
        /// </summary>
        public DirectionsSettingsPropertyPage()
            : base()
        {
            _directionsNetworkAttributes = new DirectionsNetworkAttributeViewModel[] { };

            _directionsAttributePropertyAssignmentsLock = new object();
            _directionsAttributePropertyAssignments = new ObservableCollection<DirectionsAttributePropertyAssignmentViewModel>();
            // Registration ties this collection to its lock for WPF, so bound controls can read it
            // while other code refills it under the same lock.
            System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_directionsAttributePropertyAssignments, _directionsAttributePropertyAssignmentsLock);
            // Subscribed through the property getter, which briefly takes the lock that was just
            // created; the handler wires a PropertyChanged handler onto every assignment added
            // later.
            DirectionsAttributePropertyAssignments.CollectionChanged += DirectionsAttributePropertyAssignments_CollectionChanged;

            _directionsAuxiliaryDataSources = new AuxiliaryDataSourceViewModel[] { };

            _directionsAuxiliaryDataSourcePropertyAssignmentsLock = new object();
            _directionsAuxiliaryDataSourcePropertyAssignments = new ObservableCollection<DirectionsAuxiliaryDataSourcePropertyAssignmentViewModel>();
            System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_directionsAuxiliaryDataSourcePropertyAssignments, _directionsAuxiliaryDataSourcePropertyAssignmentsLock);
            DirectionsAuxiliaryDataSourcePropertyAssignments.CollectionChanged += DirectionsAuxiliaryDataSourcePropertyAssignments_CollectionChanged;

            _directionsFieldMappingNetworkSourceGroupCountersLock = new object();
            _directionsFieldMappingNetworkSourceGroupCounters = new ObservableCollection<CounterViewModel<DataSchemaSourceInfoPackage>>();
            System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_directionsFieldMappingNetworkSourceGroupCounters, _directionsFieldMappingNetworkSourceGroupCountersLock);
            DirectionsFieldMappingNetworkSourceGroupCounters.CollectionChanged += DirectionsFieldMappingNetworkSourceGroupCounters_CollectionChanged;

            _directionsFieldMappingNetworkSourcesLock = new object();
            _groupedDirectionsFieldMappingNetworkSources = new ObservableCollection<DataSourceAndFieldMappingsPair>();
            System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_groupedDirectionsFieldMappingNetworkSources, _directionsFieldMappingNetworkSourcesLock);
            // The handler attached here only reacts to pairs being added or removed; it in turn
            // subscribes to each pair's inner collection so that row-level changes reach
            // DirectionsFieldMappingNetworkSources_CollectionChanged.
            GroupedDirectionsFieldMappingNetworkSources.CollectionChanged += GroupedDirectionsFieldMappingNetworkSources_CollectionChanged;

            _directionsLandmarksDataSources = Array.Empty<AuxiliaryDataSourceViewModel>();

            _directionsActiveEdgeNetworkSourceNamesLock = new object();
            _directionsActiveEdgeNetworkSourceNames = new ObservableCollection<string>();
            System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_directionsActiveEdgeNetworkSourceNames, _directionsActiveEdgeNetworkSourceNamesLock);
            DirectionsActiveEdgeNetworkSourceNames.CollectionChanged += DirectionsActiveEdgeNetworkSourceNames_CollectionChanged;

            _spatialLandmarksPropertyAssignmentSetsLock = new object();
            _spatialLandmarksPropertyAssignmentSets = new ObservableCollection<SpatialLandmarksPropertyAssignmentSetViewModel>();
            System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_spatialLandmarksPropertyAssignmentSets, _spatialLandmarksPropertyAssignmentSetsLock);
            SpatialLandmarksPropertyAssignmentSets.CollectionChanged += SpatialLandmarksPropertyAssignmentSets_CollectionChanged;

            _activeDirectionsSpatialLandmarksDataSourceNamesLock = new object();
            _activeDirectionsSpatialLandmarksDataSourceNames = new ObservableCollection<string>();
            // Unlike the collections above, this one and the reference names collection below get
            // no CollectionChanged handler, so changes to them raise no nested notifications.
            System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_activeDirectionsSpatialLandmarksDataSourceNames, _activeDirectionsSpatialLandmarksDataSourceNamesLock);

            _activeDirectionsReferenceLandmarksDataSourceNamesLock = new object();
            _activeDirectionsReferenceLandmarksDataSourceNames = new ObservableCollection<string>();
            System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_activeDirectionsReferenceLandmarksDataSourceNames, _activeDirectionsReferenceLandmarksDataSourceNamesLock);

            // Each sub-page receives this page, which gives it access to the shared collections
            // and apply methods defined below.
            GeneralSubPage = new DirectionsSettingsGeneralSubPage(this);
            FieldMappingsSubPage = new DirectionsSettingsFieldMappingsSubPage(this);
            LandmarksSubPage = new DirectionsSettingsLandmarksSubPage(this);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Initialized by InitializeNetworkDirections and then bound to the general sub-page's
        /// toggle.
        /// </summary>
        public bool IsDirectionsActive
        {
            get
            {
                return _isDirectionsActive;
            }
            set
            {
                // The body runs only when SetProperty reports a real change, so setting the
                // current value again neither updates the usage flag nor marks the page modified.
                // InitializeNetworkDirections also assigns this property, so the same side effects
                // can run during loading when the loaded value differs from the field.
                if (SetProperty(ref _isDirectionsActive, value))
                {
                    // Pushes the Directions bit to the shared update manager so other pages see
                    // it; this page handles the resulting usage-flag change in
                    // HandleChangedAuxiliaryUsageTypesFlagEvent when that event reaches it.
                    NetworkDatasetSchemaPropertiesUpdateManager.UpdateAuxiliaryUsageTypesFlag(AuxiliaryUsageTypesFlag.Directions, value);
                    SetModified(DirectionsSettingsItemType.General);
                }
            }
        }

        /// <summary>
        /// Replaced as a whole array; SetProperty raises the change notification that makes the
        /// bound selectors pick up the new choice list.
        /// </summary>
        public DirectionsNetworkAttributeViewModel[] DirectionsNetworkAttributes
        {
            get
            {
                return _directionsNetworkAttributes;
            }
            set
            {
                SetProperty(ref _directionsNetworkAttributes, value);
            }
        }

        /// <summary>
        /// The lock covers only reading or replacing the field reference; callers receive the live
        /// collection and must take the lock themselves if they enumerate it while it may be
        /// refilled.
        /// </summary>
        public ObservableCollection<DirectionsAttributePropertyAssignmentViewModel> DirectionsAttributePropertyAssignments
        {
            get
            {
                lock (_directionsAttributePropertyAssignmentsLock)
                {
                    return _directionsAttributePropertyAssignments;
                }
            }
            set
            {
                lock (_directionsAttributePropertyAssignmentsLock)
                {
                    // Assigning a different collection here keeps the constructor's
                    // CollectionChanged subscription and synchronization registration on the
                    // previous instance.
                    SetProperty(ref _directionsAttributePropertyAssignments, value);
                }
            }
        }

        /// <summary>
        /// Replaced as a whole array by ResetDirectionsAuxiliaryDataSources; each auxiliary
        /// assignment is then initialized against it.
        /// </summary>
        public AuxiliaryDataSourceViewModel[] DirectionsAuxiliaryDataSources
        {
            get
            {
                return _directionsAuxiliaryDataSources;
            }
            set
            {
                SetProperty(ref _directionsAuxiliaryDataSources, value);
            }
        }

        public ObservableCollection<DirectionsAuxiliaryDataSourcePropertyAssignmentViewModel> DirectionsAuxiliaryDataSourcePropertyAssignments
        {
            get
            {
                lock (_directionsAuxiliaryDataSourcePropertyAssignmentsLock)
                {
                    return _directionsAuxiliaryDataSourcePropertyAssignments;
                }
            }
            set
            {
                lock (_directionsAuxiliaryDataSourcePropertyAssignmentsLock)
                {
                    SetProperty(ref _directionsAuxiliaryDataSourcePropertyAssignments, value);
                }
            }
        }

        public ObservableCollection<CounterViewModel<DataSchemaSourceInfoPackage>> DirectionsFieldMappingNetworkSourceGroupCounters
        {
            get
            {
                lock (_directionsFieldMappingNetworkSourceGroupCountersLock)
                {
                    return _directionsFieldMappingNetworkSourceGroupCounters;
                }
            }
            set
            {
                lock (_directionsFieldMappingNetworkSourceGroupCountersLock)
                {
                    SetProperty(ref _directionsFieldMappingNetworkSourceGroupCounters, value);
                }
            }
        }

        public ObservableCollection<DataSourceAndFieldMappingsPair> GroupedDirectionsFieldMappingNetworkSources
        {
            get
            {
                lock (_directionsFieldMappingNetworkSourcesLock)
                {
                    return _groupedDirectionsFieldMappingNetworkSources;
                }
            }
            set
            {
                lock (_directionsFieldMappingNetworkSourcesLock)
                {
                    SetProperty(ref _groupedDirectionsFieldMappingNetworkSources, value);
                }
            }
        }

        /// <summary>
        /// The public name differs from the backing field; both refer to the landmarks-capable
        /// sources rebuilt by InitializeDirectionsLandmarks.
        /// </summary>
        public AuxiliaryDataSourceViewModel[] CandidateDirectionsLandmarksDataSources
        {
            get
            {
                return _directionsLandmarksDataSources;
            }
            set
            {
                SetProperty(ref _directionsLandmarksDataSources, value);
            }
        }

        public ObservableCollection<string> DirectionsActiveEdgeNetworkSourceNames
        {
            get
            {
                lock (_directionsActiveEdgeNetworkSourceNamesLock)
                {
                    return _directionsActiveEdgeNetworkSourceNames;
                }
            }
            set
            {
                lock (_directionsActiveEdgeNetworkSourceNamesLock)
                {
                    SetProperty(ref _directionsActiveEdgeNetworkSourceNames, value);
                }
            }
        }

        public ObservableCollection<SpatialLandmarksPropertyAssignmentSetViewModel> SpatialLandmarksPropertyAssignmentSets
        {
            get
            {
                lock (_spatialLandmarksPropertyAssignmentSetsLock)
                {
                    return _spatialLandmarksPropertyAssignmentSets;
                }
            }
            set
            {
                lock (_spatialLandmarksPropertyAssignmentSetsLock)
                {
                    SetProperty(ref _spatialLandmarksPropertyAssignmentSets, value);
                }
            }
        }

        /// <summary>
        /// Filled from the merged spatial landmarks assignments in
        /// RefreshSpatialLandmarksPropertyAssignmentSets;
        /// SpatialLandmarksFieldMappingSetEnumerableFactory builds one field-mapping item per name
        /// found among the actual candidate sources.
        /// </summary>
        public ObservableCollection<string> ActiveSpatialLandmarksDataSourceNames
        {
            get
            {
                lock (_activeDirectionsSpatialLandmarksDataSourceNamesLock)
                {
                    return _activeDirectionsSpatialLandmarksDataSourceNames;
                }
            }
            set
            {
                lock (_activeDirectionsSpatialLandmarksDataSourceNamesLock)
                {
                    SetProperty(ref _activeDirectionsSpatialLandmarksDataSourceNames, value);
                }
            }
        }

        /// <summary>
        /// Filled by RefreshActiveReferenceLandmarks;
        /// ReferenceLandmarksNamedToggleItemEnumerableFactory compares against it without regard to
        /// case to decide which toggles start on.
        /// </summary>
        public ObservableCollection<string> ActiveReferenceLandmarksDataSourceNames
        {
            get
            {
                lock (_activeDirectionsReferenceLandmarksDataSourceNamesLock)
                {
                    return _activeDirectionsReferenceLandmarksDataSourceNames;
                }
            }
            set
            {
                lock (_activeDirectionsReferenceLandmarksDataSourceNamesLock)
                {
                    SetProperty(ref _activeDirectionsReferenceLandmarksDataSourceNames, value);
                }
            }
        }

        /// <summary>
        /// Builds a new array on every access, always in the order General, FieldMappings,
        /// Landmarks; status refreshes run in that order.
        /// </summary>
        private IEnumerable<DirectionsSettingsSubPageBase> SubPages => new DirectionsSettingsSubPageBase[] { GeneralSubPage, FieldMappingsSubPage, LandmarksSubPage };

        public DirectionsSettingsGeneralSubPage GeneralSubPage { get; }

        public DirectionsSettingsFieldMappingsSubPage FieldMappingsSubPage { get; }

        public DirectionsSettingsLandmarksSubPage LandmarksSubPage { get; }

        #endregion

        #region DirectionsSettingsPropertyPage Methods

        /// <summary>
        /// Unlike IsDirectionsActive, the new value is written straight into the package property
        /// rather than through the update manager, so no change event reaches other pages.
        /// </summary>
        public bool IsLocalizedStreetNamesActive
        {
            get
            {
                return _isLocalizedStreetNamesActive;
            }
            set
            {
                if (SetProperty(ref _isLocalizedStreetNamesActive, value))
                {
                    NetworkDatasetSchemaProps.DirectionsGeneralLocalizedStreetNamesIsActive = value;
                    SetModified(DirectionsSettingsItemType.General);
                }
            }
        }

        protected override void Uninitialize()
        {
            // Base cleanup runs first; after this method returns, every handler gated on
            // IsInitialized returns early.
            base.Uninitialize();

            // After the package reference is cleared, code that dereferences
            // NetworkDatasetSchemaProps without a null check, such as
            // InitializeDirectionsGeneralAttributeMappings and the commit method, must not run
            // until a package is assigned again.
            NetworkDatasetSchemaProps = null;
            GroupedDirectionsFieldMappingNetworkSources.CollectionChanged -= DirectionsFieldMappingNetworkSources_CollectionChanged;

            IsInitialized = false;
        }

        /// <summary>
        /// UnhookEvents removes the same six handlers; keep both lists identical so that no handler
        /// stays attached to the shared update manager after unhooking.
        /// </summary>
        internal override void HookEvents()
        {
            NetworkDatasetSchemaPropertiesUpdateManager.ChangedActiveNetworkAttributesEventPublisher.EventHandler += HandleChangedActiveNetworkAttributesEvent;
            NetworkDatasetSchemaPropertiesUpdateManager.ChangedNetworkAttributePropertyTypesFlagEventPublisher.EventHandler += HandleChangedNetworkAttributePropertyTypesFlagEvent;
            NetworkDatasetSchemaPropertiesUpdateManager.ChangedActiveNetworkSourcesEventPublisher.EventHandler += HandleChangedActiveNetworkSourcesEvent;
            NetworkDatasetSchemaPropertiesUpdateManager.ChangedAuxiliaryUsageTypesFlagEventPublisher.EventHandler += HandleChangedAuxiliaryUsageTypesFlagEvent;
            NetworkDatasetSchemaPropertiesUpdateManager.ChangedMappingsPropertiesEventPublisher.EventHandler += HandleChangedMappingsPropertiesEvent;
            NetworkDatasetSchemaPropertiesUpdateManager.ChangedUnsupportedScriptingLanguageQueryValueUsagesEnumFlagEventPublisher.EventHandler += HandleChangedUnsupportedScriptingLanguageQueryValueUsagesEnumFlagEvent;
        }

        internal override void UnhookEvents()
        {
            NetworkDatasetSchemaPropertiesUpdateManager.ChangedActiveNetworkAttributesEventPublisher.EventHandler -= HandleChangedActiveNetworkAttributesEvent;
            NetworkDatasetSchemaPropertiesUpdateManager.ChangedNetworkAttributePropertyTypesFlagEventPublisher.EventHandler -= HandleChangedNetworkAttributePropertyTypesFlagEvent;
            NetworkDatasetSchemaPropertiesUpdateManager.ChangedActiveNetworkSourcesEventPublisher.EventHandler -= HandleChangedActiveNetworkSourcesEvent;
            NetworkDatasetSchemaPropertiesUpdateManager.ChangedAuxiliaryUsageTypesFlagEventPublisher.EventHandler -= HandleChangedAuxiliaryUsageTypesFlagEvent;
            NetworkDatasetSchemaPropertiesUpdateManager.ChangedMappingsPropertiesEventPublisher.EventHandler -= HandleChangedMappingsPropertiesEvent;
            NetworkDatasetSchemaPropertiesUpdateManager.ChangedUnsupportedScriptingLanguageQueryValueUsagesEnumFlagEventPublisher.EventHandler -= HandleChangedUnsupportedScriptingLanguageQueryValueUsagesEnumFlagEvent;
        }

        internal override bool UpdateCommitDataPropSet(DesktopService.INativePropertySet commitDataPropSet)
        {
            bool updated = false;

            // The OR short-circuits, so if more contributors are added after this one they are
            // skipped once an earlier contributor has returned true.
            updated = updated || UpdateNetworkDirectionsCommitDataPropSet(commitDataPropSet);

            return updated;
        }

        /// <summary>
        /// Exposes the three sub-pages to the base class in the fixed order General, FieldMappings,
        /// Landmarks.
        /// </summary>
        protected override IEnumerable<GenericSubPageBase<DirectionsSettingsItemType>> GenericSubPages => SubPages;

        /// <summary>
        /// Returns null for any item type other than the three known ones.
        /// </summary>
        public override GenericSubPageBase<DirectionsSettingsItemType> GetGenericSubPage(DirectionsSettingsItemType itemType)
        {
            return GetSubPage(itemType);
        }

        ///< summary>This only initializes the subpages themselves and other initialization functions that will fire property changed events,
        /// but none of the cross referencing initlialization functions that link the subpages across each other.</summary>
        protected override Task PreInitializeSubPagesAsync()
        {
            try
            {
                // Collections are filled before UpdateStatus so that the status is computed from
                // the loaded settings.
                InitializeNetworkDirections();
                UpdateStatus();
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                // The exception is logged and rethrown, so the caller still sees initialization
                // fail.
                throw;
            }

            // All work above is synchronous; the returned task has already completed.
            return Task.FromResult(0);
        }

        ///< summary>This can be used for cross referencing initlialization functions that link the subpages across each other.</summary>
        protected override void PostInitializeSubPages()
        {
        }

        /// <summary>
        /// Every item maps to the General sub-page, whatever its type.
        /// </summary>
        public override DirectionsSettingsItemType FindItemType(ViewModelBase item)
        {
            return DirectionsSettingsItemType.General;
        }

        #region Event Handlers

        /// <summary>
        /// For each assignment added, attaches its PropertyChanged handler and raises a nested
        /// notification carrying the collection name, the item and an added or removed change type;
        /// removed items are detached the same way. ObservableCollection.Clear raises a Reset event
        /// with no OldItems, so the removal branch does not run for items dropped when
        /// InitializeDirectionsGeneralAttributeMappings clears this collection.
        /// </summary>
        private void DirectionsAttributePropertyAssignments_CollectionChanged(object sender, NotifyCollectionChangedEventArgs eargs)
        {
            try
            {
                // IsInitialized is read once before the loops, so the later check uses the state
                // at the moment the collection changed.
                bool hasCheckedOut = IsInitialized;

                if (eargs.NewItems != null)
                {
                    foreach (DirectionsAttributePropertyAssignmentViewModel item in eargs.NewItems)
                    {
                        item.PropertyChanged += DirectionsAttributePropertyAssignment_PropertyChanged;

                        var changeType = StringUtility.CollectionChangedNotifyName(added: true);
                        var nestedEventArgs = new NestedPropertyChangedEventArgs("DirectionsAttributePropertyAssignments", item, changeType);
                        NotifyPropertyChanged(nestedEventArgs);
                    }
                }

                if (eargs.OldItems != null)
                {
                    foreach (DirectionsAttributePropertyAssignmentViewModel item in eargs.OldItems)
                    {
                        item.PropertyChanged -= DirectionsAttributePropertyAssignment_PropertyChanged;

                        var changeType = StringUtility.CollectionChangedNotifyName(added: false);
                        var nestedEventArgs = new NestedPropertyChangedEventArgs("DirectionsAttributePropertyAssignments", item, changeType);
                        NotifyPropertyChanged(nestedEventArgs);
                    }
                }

                if (hasCheckedOut)
                    {
                    var subPagesToSetModified = new HashSet<DirectionsSettingsItemType>();

                    if (subPagesToSetModified.Any())
                    {
                        SetModified(subPagesToSetModified);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
        }

        /// <summary>
        /// Same pattern as the attribute assignment handler, applied to auxiliary data source
        /// assignments and their PropertyChanged handler.
        /// </summary>
        private void DirectionsAuxiliaryDataSourcePropertyAssignments_CollectionChanged(object sender, NotifyCollectionChangedEventArgs eargs)
        {
            try
            {
                bool hasCheckedOut = IsInitialized;

                if (eargs.NewItems != null)
                {
                    foreach (DirectionsAuxiliaryDataSourcePropertyAssignmentViewModel item in eargs.NewItems)
                    {
                        item.PropertyChanged += DirectionsAuxiliaryDataSourcePropertyAssignment_PropertyChanged;

                        var changeType = StringUtility.CollectionChangedNotifyName(added: true);
                        var nestedEventArgs = new NestedPropertyChangedEventArgs("DirectionsAuxiliaryDataSourcePropertyAssignments", item, changeType);
                        NotifyPropertyChanged(nestedEventArgs);
                    }
                }

                if (eargs.OldItems != null)
                {
                    foreach (DirectionsAuxiliaryDataSourcePropertyAssignmentViewModel item in eargs.OldItems)
                    {
                        item.PropertyChanged -= DirectionsAuxiliaryDataSourcePropertyAssignment_PropertyChanged;

                        var changeType = StringUtility.CollectionChangedNotifyName(added: false);
                        var nestedEventArgs = new NestedPropertyChangedEventArgs("DirectionsAuxiliaryDataSourcePropertyAssignments", item, changeType);
                        NotifyPropertyChanged(nestedEventArgs);
                    }
                }

                if (hasCheckedOut)
                {
                    var subPagesToSetModified = new HashSet<DirectionsSettingsItemType>();

                    if (subPagesToSetModified.Any())
                    {
                        SetModified(subPagesToSetModified);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
        }

        /// <summary>
        /// Same pattern for the group counters; wiring each counter's PropertyChanged is what lets
        /// a counter edit add or remove rows through
        /// DirectionsFieldMappingNetworkSourceGroupCounter_PropertyChanged.
        /// </summary>
        private void DirectionsFieldMappingNetworkSourceGroupCounters_CollectionChanged(object sender, NotifyCollectionChangedEventArgs eargs)
        {
            try
            {
                bool hasCheckedOut = IsInitialized;

                if (eargs.NewItems != null)
                {
                    foreach (CounterViewModel<DataSchemaSourceInfoPackage> item in eargs.NewItems)
                    {
                        item.PropertyChanged += DirectionsFieldMappingNetworkSourceGroupCounter_PropertyChanged;

                        var changeType = StringUtility.CollectionChangedNotifyName(added: true);
                        var nestedEventArgs = new NestedPropertyChangedEventArgs("DirectionsFieldMappingNetworkSourceGroupCounters", item, changeType);
                        NotifyPropertyChanged(nestedEventArgs);
                    }
                }

                if (eargs.OldItems != null)
                {
                    foreach (CounterViewModel<DataSchemaSourceInfoPackage> item in eargs.OldItems)
                    {
                        item.PropertyChanged -= DirectionsFieldMappingNetworkSourceGroupCounter_PropertyChanged;

                        var changeType = StringUtility.CollectionChangedNotifyName(added: false);
                        var nestedEventArgs = new NestedPropertyChangedEventArgs("DirectionsFieldMappingNetworkSourceGroupCounters", item, changeType);
                        NotifyPropertyChanged(nestedEventArgs);
                    }
                }

                if (hasCheckedOut)
                {
                    var subPagesToSetModified = new HashSet<DirectionsSettingsItemType>();

                    if (subPagesToSetModified.Any())
                    {
                        SetModified(subPagesToSetModified);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
        }

        /// <summary>
        /// For each new pair, subscribes to its inner collection, shapes that collection's default
        /// view and wires every row it already holds; for each removed pair, the inner subscription
        /// and every row handler are removed again.
        /// </summary>
        private void GroupedDirectionsFieldMappingNetworkSources_CollectionChanged(object sender, NotifyCollectionChangedEventArgs eargs) // when a new DataSourceAndFieldMappingsPair instance added/removed to/from the collection
        {
            try
            {
                var n = IsInitialized;

                if (eargs.NewItems != null)
                {
                    foreach (DataSourceAndFieldMappingsPair pair in eargs.NewItems)
                    {
                        pair.fieldMappings.CollectionChanged += DirectionsFieldMappingNetworkSources_CollectionChanged;

                        // GetDefaultView returns the view WPF uses when a control binds directly
                        // to pair.fieldMappings, so the sorting, grouping and filtering set here
                        // is what the field-mappings grid shows.
                        var collectionView = CollectionViewSource.GetDefaultView(pair.fieldMappings);

                        string[] sortPropertyNames = DirectionsFieldMappingNetworkSourceViewModel.OrderedSortPropertyNames;
                        string[] groupPropertyNames = DirectionsFieldMappingNetworkSourceViewModel.OrderedGroupPropertyNames;
                        // Sort and group descriptions come from the property name lists on the row
                        // view model, so changing which row properties drive sorting or grouping
                        // belongs there rather than here.
                        ItemsViewShapingUtility.InitializeSortGroupDescriptions(collectionView, sortPropertyNames, groupPropertyNames, true);

                        // FieldMappingsSubPage exists from the constructor onward, and pairs are
                        // only added during initialization, so the filter delegate is always bound
                        // to the live sub-page.
                        Predicate<object> filterFunc = FieldMappingsSubPage.Item_Filter;
                        string[] filterPropertyNames = DirectionsFieldMappingNetworkSourceViewModel.OrderedFilterPropertyNames;
                        ItemsViewShapingUtility.InitializeFilterDescriptions(collectionView, filterFunc, filterPropertyNames);

                        // Rows already in the pair when it is added raise no inner
                        // CollectionChanged event, so they are wired here explicitly.
                        foreach (DirectionsFieldMappingNetworkSourceViewModel dfmns in pair.fieldMappings)
                        {
                            AddDirectionsFieldMappingNetworkSourceHandlers(dfmns);
                        }
                    }
                }

                if (eargs.OldItems != null)
                {
                    foreach (object pairObj in eargs.OldItems)
                    {
                        var pair = (DataSourceAndFieldMappingsPair)pairObj;
                        pair.fieldMappings.CollectionChanged -= DirectionsFieldMappingNetworkSources_CollectionChanged;

                        foreach (DirectionsFieldMappingNetworkSourceViewModel dfmns in pair.fieldMappings)
                        {
                            RemoveDirectionsFieldMappingNetworkSourceHandlers(dfmns);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
        }

        /// <summary>
        /// Fires when rows are added to or removed from one group, which happens when
        /// AddDirectionsFieldMappingNetworkSourceGroups or
        /// RemoveDirectionsFieldMappingNetworkSourceGroups applies a counter change.
        /// </summary>
        private void DirectionsFieldMappingNetworkSources_CollectionChanged(object sender, NotifyCollectionChangedEventArgs eargs) // when a new DirectionsNetworkSource instance added/removed to/from the collection
        {
            try
            {
                var n = IsInitialized;

                if (eargs.NewItems != null)
                {
                    foreach (DirectionsFieldMappingNetworkSourceViewModel dfmns in eargs.NewItems)
                    {
                        AddDirectionsFieldMappingNetworkSourceHandlers(dfmns);
                    }
                }

                if (eargs.OldItems != null)
                {
                    foreach (DirectionsFieldMappingNetworkSourceViewModel dfmns in eargs.OldItems)
                    {
                        RemoveDirectionsFieldMappingNetworkSourceHandlers(dfmns);
                    }
                }

                if (n)
                {
                    var subPagesToSetModified = new HashSet<DirectionsSettingsItemType>();

                    if (subPagesToSetModified.Any())
                    {
                        SetModified(subPagesToSetModified);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
        }

        /// <summary>
        /// Nested notifications for rows carry the outer collection's name,
        /// GroupedDirectionsFieldMappingNetworkSources, whichever group the row belongs to.
        /// </summary>
        private void AddDirectionsFieldMappingNetworkSourceHandlers(DirectionsFieldMappingNetworkSourceViewModel dfmns)
        {
            dfmns.PropertyChanged += DirectionsFieldMappingNetworkSource_PropertyChanged;

            var changeType = StringUtility.CollectionChangedNotifyName(added: true);
            var nestedEventArgs = new NestedPropertyChangedEventArgs("GroupedDirectionsFieldMappingNetworkSources", dfmns, changeType);
            NotifyPropertyChanged(nestedEventArgs);
        }

        /// <summary>
        /// Mirror of AddDirectionsFieldMappingNetworkSourceHandlers; every row that gets the
        /// handler must pass through here when it leaves its group.
        /// </summary>
        private void RemoveDirectionsFieldMappingNetworkSourceHandlers(DirectionsFieldMappingNetworkSourceViewModel dfmns)
        {
            dfmns.PropertyChanged -= DirectionsFieldMappingNetworkSource_PropertyChanged;

            var changeType = StringUtility.CollectionChangedNotifyName(added: false);
            var nestedEventArgs = new NestedPropertyChangedEventArgs("GroupedDirectionsFieldMappingNetworkSources", dfmns, changeType);
            NotifyPropertyChanged(nestedEventArgs);
        }

        /// <summary>
        /// Items are plain strings with no PropertyChanged, so only the nested added or removed
        /// notifications are raised.
        /// </summary>
        private void DirectionsActiveEdgeNetworkSourceNames_CollectionChanged(object sender, NotifyCollectionChangedEventArgs eargs)
        {
            try
            {
                bool hasCheckedOut = IsInitialized;

                if (eargs.NewItems != null)
                {
                    foreach (string item in eargs.NewItems)
                    {
                        var changeType = StringUtility.CollectionChangedNotifyName(added: true);
                        var nestedEventArgs = new NestedPropertyChangedEventArgs("DirectionsActiveEdgeNetworkSourceNames", item, changeType);
                        NotifyPropertyChanged(nestedEventArgs);
                    }
                }

                if (eargs.OldItems != null)
                {
                    foreach (string item in eargs.OldItems)
                    {
                        var changeType = StringUtility.CollectionChangedNotifyName(added: false);
                        var nestedEventArgs = new NestedPropertyChangedEventArgs("DirectionsActiveEdgeNetworkSourceNames", item, changeType);
                        NotifyPropertyChanged(nestedEventArgs);
                    }
                }

                if (hasCheckedOut)
                {
                    var subPagesToSetModified = new HashSet<DirectionsSettingsItemType>();

                    if (subPagesToSetModified.Any())
                    {
                        SetModified(subPagesToSetModified);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
        }

        private void SpatialLandmarksPropertyAssignmentSets_CollectionChanged(object sender, NotifyCollectionChangedEventArgs eargs)
        {
            try
            {
                // this is a checkpoint when a new SpatialLandmarksPropertyAssignmentSetViewModel instance added/removed to/from the collection

                bool hasCheckedOut = IsInitialized;

                if (eargs.NewItems != null)
                {
                    foreach (SpatialLandmarksPropertyAssignmentSetViewModel item in eargs.NewItems)
                    {
                        item.PropertyChanged += SpatialLandmarksPropertyAssignmentSet_PropertyChanged;

                        var changeType = StringUtility.CollectionChangedNotifyName(added: true);
                        var nestedEventArgs = new NestedPropertyChangedEventArgs("SpatialLandmarksPropertyAssignmentSets", item, changeType);
                        NotifyPropertyChanged(nestedEventArgs);
                    }
                }

                if (eargs.OldItems != null)
                {
                    foreach (SpatialLandmarksPropertyAssignmentSetViewModel item in eargs.OldItems)
                    {
                        item.PropertyChanged -= SpatialLandmarksPropertyAssignmentSet_PropertyChanged;

                        var changeType = StringUtility.CollectionChangedNotifyName(added: false);
                        var nestedEventArgs = new NestedPropertyChangedEventArgs("SpatialLandmarksPropertyAssignmentSets", item, changeType);
                        NotifyPropertyChanged(nestedEventArgs);
                    }
                }

                if (hasCheckedOut)
                {
                    var subPagesToSetModified = new HashSet<DirectionsSettingsItemType>();

                    if (subPagesToSetModified.Any())
                    {
                        SetModified(subPagesToSetModified);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
        }


        //------------------------------------------------------------------------------


        private void DirectionsAttributePropertyAssignment_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Checks run in order: the sender's type, the page's initialized state, the
            // assignment's initialized state and its property definition, so changes raised while
            // collections are being filled or assignments initialized are dropped.
            if (sender is not DirectionsAttributePropertyAssignmentViewModel dapAssignment) { return; }
            if (!IsInitialized) { return; }
            if (!dapAssignment.IsInitialized) { return; }

            if (dapAssignment.PropertyDefinition is null) { return; }

            bool updateModified = false;

            // Only a change of the selected network attribute is acted on; other property changes
            // on the assignment are ignored.
            if (e.PropertyName == nameof(DirectionsAttributePropertyAssignmentViewModel.AssignedDirectionsNetworkAttributeViewModel))
            {
                // The shared package is notified first, so GeneralSubPage.UpdateStatus computes
                // its status after the other pages have been told about the change.
                PropagateDirectionsAttributeAssignmentChangeToAuxiliarySchemaProps(dapAssignment);
                GeneralSubPage.UpdateStatus();

                updateModified = true;
            }

            if (updateModified)
            {
                // Marks only the General sub-page modified.
                SetModified(DirectionsSettingsItemType.General);
            }
        }

        private void PropagateDirectionsAttributeAssignmentChangeToAuxiliarySchemaProps(DirectionsAttributePropertyAssignmentViewModel dapAssignment)
        {
            if (!IsInitialized) { return; }
            // A null assignment passes this check, because null compared with false is not equal;
            // only an assignment that reports itself uninitialized stops the notification.
            if (dapAssignment?.IsInitialized == false) { return; }

            NetworkDatasetSchemaPropertiesUpdateManager.NotifyChangedDirectionsProperties();
        }

        //------------------------------------------------------------------------------

        private void PropagateDirectionsAuxiliaryDataSourceAssignmentChangeToAuxiliarySchemaProps(DirectionsAuxiliaryDataSourcePropertyAssignmentViewModel dauxdspAssignment)
        {
            if (!IsInitialized) { return; }
            // Same null rule as the attribute version: a null argument still leads to
            // NotifyChangedDirectionsProperties.
            if (dauxdspAssignment?.IsInitialized == false) { return; }

            NetworkDatasetSchemaPropertiesUpdateManager.NotifyChangedDirectionsProperties();
        }

        /// <summary>
        /// Reacts only to a change of the assigned auxiliary data source; propagates it, refreshes
        /// the General status and marks General modified.
        /// </summary>
        private void DirectionsAuxiliaryDataSourcePropertyAssignment_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is not DirectionsAuxiliaryDataSourcePropertyAssignmentViewModel dauxdspAssignment) { return; }
            if (!IsInitialized) { return; }

            // Assignments without a property definition are ignored.
            if (dauxdspAssignment.PropertyDefinition is null) { return; }

            bool updateModified = false;

            if (e.PropertyName == nameof(DirectionsAuxiliaryDataSourcePropertyAssignmentViewModel.AssignedDirectionsAuxiliaryDataSourceViewModel))
            {
                PropagateDirectionsAuxiliaryDataSourceAssignmentChangeToAuxiliarySchemaProps(dauxdspAssignment);
                GeneralSubPage.UpdateStatus();

                updateModified = true;
            }

            if (updateModified)
            {
                SetModified(DirectionsSettingsItemType.General);
            }
        }

        //------------------------------------------------------------------------------

        private void DirectionsFieldMappingNetworkSourceGroupCounter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is CounterViewModel<DataSchemaSourceInfoPackage> counterViewModel)) { return; }
            if (!IsInitialized) { return; }
            // Counters whose package has no network source model are ignored.
            if (counterViewModel.ModelT?.NetworkSourceModel == null) { return; }

            bool updateModified = false;

            switch (e.PropertyName)
            {
                case nameof(CounterViewModel<DataSchemaSourceInfoPackage>.OffsetFromMin):
                case nameof(CounterViewModel<DataSchemaSourceInfoPackage>.Count):
                    updateModified = SynchronizeDirectionsFieldMappingNetworkSourceGroupCount(counterViewModel);
                    break;
            }

            if (updateModified)
            {
                SetModified(DirectionsSettingsItemType.FieldMappings);
            }
        }

        /// <summary>
        /// Only a change of the selected data source field is handled; it updates the model,
        /// revalidates, refreshes status and announces the mapping change.
        /// </summary>
        private void DirectionsFieldMappingNetworkSource_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is DirectionsFieldMappingNetworkSourceViewModel modelView)) { return; }
            if (!IsInitialized) { return; }
            if (!modelView.IsInitialized) { return; }
            if (modelView.NetworkSourceModel == null) { return; }

            bool updateModified = false;

            switch (e.PropertyName)
            {
                case nameof(DirectionsFieldMappingNetworkSourceViewModel.DataSourceField):
                    // A cleared selection is stored as field index -1.
                    modelView.FieldMappingModel.FieldIndex = modelView.DataSourceField?.Index ?? -1;
                    // Validation data is recomputed from the whole package before the status
                    // update, so the field-mappings status reflects the new field.
                    DirectionsValidationData.UpdateValidationData(NetworkDatasetSchemaProps);
                    FieldMappingsSubPage.UpdateStatus();
                    // This page also handles that event in HandleChangedMappingsPropertiesEvent,
                    // so a field edit also makes PropagateDirectionsAttributesUpdated rebuild the
                    // general attribute assignments when the event reaches this page.
                    NetworkDatasetSchemaPropertiesUpdateManager.ChangedMappingsPropertiesEventPublisher.Notify();
                    updateModified = true;
                    break;
            }

            if (updateModified)
            {
                SetModified(DirectionsSettingsItemType.FieldMappings);
            }
        }

        /// <summary>
        /// Handles edits to a single landmarks assignment set; sets that have no edge source name
        /// are ignored.
        /// </summary>
        private void SpatialLandmarksPropertyAssignmentSet_PropertyChanged(object sender, PropertyChangedEventArgs e)        
        {
            if (!(sender is SpatialLandmarksPropertyAssignmentSetViewModel dapSet)) { return; }
            if (!IsInitialized) { return; }

            if (string.IsNullOrWhiteSpace(dapSet.EdgeNetworkSourceName)) { return; }

            bool updateModified = false;

            switch (e.PropertyName)
            {
                // Any of these five properties counts as a landmarks edit: the label or level
                // field, the custom tolerance switch, its magnitude or its units.
                case nameof(SpatialLandmarksPropertyAssignmentSetViewModel.AssignedLandmarksLabelDataSourceField):
                case nameof(SpatialLandmarksPropertyAssignmentSetViewModel.AssignedLandmarksLevelDataSourceField):
                case nameof(SpatialLandmarksPropertyAssignmentSetViewModel.SupportsCustomSearchTolerance):
                case nameof(SpatialLandmarksPropertyAssignmentSetViewModel.AssignedCustomSearchToleranceMagnitude):
                case nameof(SpatialLandmarksPropertyAssignmentSetViewModel.AssignedCustomSearchToleranceUnits):
                    PropagateDirectionsLandmarksPropertyAssignmentChangeToAuxiliarySchemaProps(dapSet);
                    LandmarksSubPage.UpdateStatus();

                    updateModified = true;
                    break;
            }

            if (updateModified)
            {
                SetModified(DirectionsSettingsItemType.Landmarks);
            }
        }
        private void PropagateDirectionsLandmarksPropertyAssignmentChangeToAuxiliarySchemaProps(SpatialLandmarksPropertyAssignmentSetViewModel slpAssignmentSet)
        {
            if (!IsInitialized) { return; }
            // As in the other propagation helpers, a null set still triggers the notification;
            // only a set that reports itself uninitialized is skipped.
            if (slpAssignmentSet?.IsInitialized == false) { return; }

            NetworkDatasetSchemaPropertiesUpdateManager.NotifyChangedDirectionsProperties();
        }

        /// <summary>
        /// A change in the set of active network attributes rebuilds the general attribute
        /// assignments and their choice list.
        /// </summary>
        private void HandleChangedActiveNetworkAttributesEvent(object sender, ChangedActiveNetworkAttributesEventArgs eargs)
        {
            PropagateDirectionsAttributesUpdated();
        }

        /// <summary>
        /// A change in the attribute property types flag triggers the same general attribute
        /// rebuild.
        /// </summary>
        private void HandleChangedNetworkAttributePropertyTypesFlagEvent(object sender, ChangedNetworkAttributePropertyTypesFlagEventArgs eargs)
        {
            PropagateDirectionsAttributesUpdated();
        }

        /// <summary>
        /// Only Add and Remove changes rebuild the field-mapping groups; any other change type
        /// returns before the landmarks and status refresh.
        /// </summary>
        private void HandleChangedActiveNetworkSourcesEvent(object sender, ChangedActiveNetworkSourcesEventArgs eargs)
        {
            switch (eargs.CollectionChangeType)
            {
                case CollectionChangeEnum.Add:
                case CollectionChangeEnum.Remove:
                    // This rebuild runs even before the page is initialized; the landmarks rebuild
                    // and status refresh below run only once it is.
                    InitializeDirectionsFieldMappingNetworkSources();
                    break;
                default:
                    return;
            }

            if (IsInitialized)
            {
                // Landmarks are rebuilt before LandmarksSubPage.InitializeSubPage so the sub-page
                // reads the refreshed edge names and candidates.
                InitializeDirectionsLandmarks();
                LandmarksSubPage.InitializeSubPage();

                foreach (var subPage in SubPages)
                {
                    subPage.UpdateStatus();
                }
            }
        }

        private void HandleChangedAuxiliaryUsageTypesFlagEvent(object sender, ChangedAuxiliaryUsageTypesFlagEventArgs eargs)
        {
            var fromAUTF = eargs.FromAuxiliaryUsageTypesFlag;
            var toAUTF = eargs.ToAuxiliaryUsageTypesFlag;
            // XOR keeps only the bits that changed. For example, going from Directions plus
            // another usage to only that other usage leaves just the Directions bit, so the
            // propagation runs; if only the other usage bit flips, Directions is absent from the
            // result and nothing happens.
            var changeFlag = fromAUTF ^ toAUTF;

            if (changeFlag.HasFlag(AuxiliaryUsageTypesFlag.Directions))
            {
                PropagateDirectionsIsActiveEdited();
            }
        }

        /// <summary>
        /// Mapping changes on any page rebuild the general attribute assignments.
        /// </summary>
        private void HandleChangedMappingsPropertiesEvent(object sender, ChangedMappingsPropertiesEventArgs eargs)
        {
            PropagateDirectionsAttributesUpdated();
        }

        /// <summary>
        /// The scripting language usage flag affects only status, so no collections are rebuilt.
        /// </summary>
        private void HandleChangedUnsupportedScriptingLanguageQueryValueUsagesEnumFlagEvent(object sender, ChangedUnsupportedScriptingLanguageQueryValueUsagesEnumFlagEventArgs eargs)
        {
            UpdateStatus();
        }

        #endregion

        /// <summary>
        /// Resolves through GetSubPage, so it is null when ItemTypeOfActiveSubPage is not one of
        /// the three known values.
        /// </summary>
        public DirectionsSettingsSubPageBase ActiveSubPage => GetSubPage(ItemTypeOfActiveSubPage);

        public DirectionsSettingsSubPageBase GetSubPage(DirectionsSettingsItemType itemType)
        {
            switch (itemType)
            {
                case DirectionsSettingsItemType.General:
                    return GeneralSubPage;
                case DirectionsSettingsItemType.FieldMappings:
                    return FieldMappingsSubPage;
                case DirectionsSettingsItemType.Landmarks:
                    return LandmarksSubPage;
                default:
                    return null;
            }
        }

        #region Initialization

        private void InitializeNetworkDirections()
        {
            // Both flags are set through their properties, so their setters' side effects run
            // whenever the loaded value differs from the current one.
            IsDirectionsActive = NetworkDatasetSchemaProps.AuxiliaryUsageTypesFlag.HasFlag(AuxiliaryUsageTypesFlag.Directions);
            IsLocalizedStreetNamesActive = NetworkDatasetSchemaProps.DirectionsGeneralLocalizedStreetNamesIsActive;
            // The attribute and auxiliary assignments, the field-mapping groups and the landmarks
            // are each filled from the package independently.
            InitializeDirectionsGeneralAttributeMappings();
            InitializeDirectionsGeneralAuxiliarySourceMappings();
            InitializeDirectionsFieldMappingNetworkSources();
            InitializeDirectionsLandmarks();
        }

        /// <summary>
        /// Rebuilds the general attribute assignments from the package: one view model per
        /// assignment model, all editable only when the schema update is unrestricted.
        /// </summary>
        private void InitializeDirectionsGeneralAttributeMappings()
        {
            var pkg = NetworkDatasetSchemaProps;
            bool isEditable = pkg.IsSchemaUpdateUnrestricted;

            var genAttributeAssignments = pkg.DirectionsAttributePropertyAssignmentArray;
            // A null assignment array gives an empty collection rather than an exception.
            var viewModels = genAttributeAssignments?.Select(assignmentModel => new DirectionsAttributePropertyAssignmentViewModel(assignmentModel, isEditable)).ToArray()
                ?? Array.Empty<DirectionsAttributePropertyAssignmentViewModel>();

            lock (_directionsAttributePropertyAssignmentsLock)
            {
                // Clear and AddRange run under the lock, so a bound view reading the collection
                // from another thread never sees it half-filled.
                _directionsAttributePropertyAssignments.Clear();
                _directionsAttributePropertyAssignments.AddRange(viewModels);
            }

            // The choice list is rebuilt after the assignments exist and before they are
            // initialized, so each assignment resolves its selection against the current
            // attributes.
            ResetDirectionsNetworkAttributes();

            foreach (var modelView in DirectionsAttributePropertyAssignments)
            {
                modelView.Initialize(DirectionsNetworkAttributes);
            }
        }

        private void PropagateDirectionsAttributesUpdated()
        {
            // Ignored until the page is initialized, because initialization itself builds these
            // mappings.
            if (!IsInitialized) { return; }

            InitializeDirectionsGeneralAttributeMappings();
            // The general sub-page is reinitialized after the rebuild so that it binds to the new
            // assignment view models.
            GeneralSubPage.InitializeSubPage();
        }

        /// <summary>
        /// Same steps as InitializeDirectionsGeneralAttributeMappings, for the auxiliary data
        /// source assignments and their choice list.
        /// </summary>
        private void InitializeDirectionsGeneralAuxiliarySourceMappings()
        {
            var pkg = NetworkDatasetSchemaProps;
            bool isEditable = pkg.IsSchemaUpdateUnrestricted;

            var genAuxiliarySourceAssignments = pkg.DirectionsAuxiliaryDataSourcePropertyAssignmentArray;
            // There is no null fallback here, so
            // DirectionsAuxiliaryDataSourcePropertyAssignmentArray must be non-null; Select on a
            // null array throws.
            var viewModels = genAuxiliarySourceAssignments.Select(assignmentModel => new DirectionsAuxiliaryDataSourcePropertyAssignmentViewModel(assignmentModel, isEditable)).ToArray();

            lock (_directionsAuxiliaryDataSourcePropertyAssignmentsLock)
            {
                _directionsAuxiliaryDataSourcePropertyAssignments.Clear();
                _directionsAuxiliaryDataSourcePropertyAssignments.AddRange(viewModels);
            }

            ResetDirectionsAuxiliaryDataSources();

            foreach (var modelView in DirectionsAuxiliaryDataSourcePropertyAssignments)
            {
                modelView.Initialize(DirectionsAuxiliaryDataSources);
            }
        }

        /// <summary>
        /// Builds one counter and one row group per source package with at least one active row,
        /// then replaces both collections; when the package or its source array is null, both
        /// collections are left unchanged.
        /// </summary>
        private void InitializeDirectionsFieldMappingNetworkSources()
        {
            var dataSchemaSourceInfoPackages = NetworkDatasetSchemaProps?.DataSchemaSourceInfoPackageArray;
            // A missing package makes every row read-only.
            var isEditable = NetworkDatasetSchemaProps?.IsSchemaUpdateUnrestricted ?? false;

            if (dataSchemaSourceInfoPackages != null)
            {
                var groupedFieldMappingPairs = new List<DataSourceAndFieldMappingsPair>();
                var groupCounters = new List<CounterViewModel<DataSchemaSourceInfoPackage>>();

                foreach (var infoPkg in dataSchemaSourceInfoPackages)
                {
                    List<DirectionsFieldMappingNetworkSourceViewModel> modelViews = null;
                    CounterViewModel<DataSchemaSourceInfoPackage> groupCounter = null;

                    try
                    {
                        // Every counter is created with the range 2 to 52.
                        const int counterFromMin = 2;
                        const int counterToMax = 52;
                        groupCounter = new CounterViewModel<DataSchemaSourceInfoPackage>(infoPkg, counterFromMin, counterToMax);
                        modelViews = DirectionsFieldMappingNetworkSourceViewModel.EnumerableFactory(infoPkg, groupCounter, isEditable).ToList();
                    }
                    catch (Exception ex)
                    {
                        // A package whose counter or rows fail to build is logged and skipped; the
                        // other packages are still processed.
                        groupCounter = null;
                        modelViews = null;
                        ExceptionLogger.Log(ex);
                    }

                    if (modelViews != null && modelViews.Any(dfmns => dfmns.IsActive)) // bypass adding groups with 0 out of range subtypes
                    {
                        // The counter's count is one more than the highest row priority, with the
                        // highest priority treated as at least 1. For example, priorities 1, 2 and
                        // 3 give a count of 4, and rows that all have priority 0 give a count of
                        // 2.
                        int maxPriority = modelViews.Max(dfmns => dfmns.Priority);
                        if (maxPriority < 1) { maxPriority = 1; }

                        int groupPersistCount = maxPriority + 1;

                        // Count is set before the counter joins the observable collection, so its
                        // PropertyChanged handler is not yet attached and this assignment does not
                        // trigger row synchronization.
                        groupCounter.Count = groupPersistCount;
                        groupCounters.Add(groupCounter);

                        var sortedGroupViewModelList = new List<DirectionsFieldMappingNetworkSourceViewModel>();
                        sortedGroupViewModelList.AddRange(modelViews);
                        // Rows are sorted with the view model's Compare before being wrapped, so
                        // the group's collection starts in display order.
                        sortedGroupViewModelList.Sort(DirectionsFieldMappingNetworkSourceViewModel.Compare);

                        var sortedGroupViewModelCollection = new ObservableCollection<DirectionsFieldMappingNetworkSourceViewModel>(sortedGroupViewModelList);
                        var groupFieldMappingPair = new DataSourceAndFieldMappingsPair(infoPkg, sortedGroupViewModelCollection);
                        groupedFieldMappingPairs.Add(groupFieldMappingPair);
                    }
                }

                // When no package produces a group, the existing counters and pairs are cleared
                // without being replaced.
                if (groupedFieldMappingPairs.Any())
                {
                    // In case the order in the collection ruins the the sort order, apply the sort one more time.
                    groupedFieldMappingPairs.Sort((groupX, groupY) =>
                    {
                        // The arguments are swapped for the element type, so groups are ordered by
                        // element type descending and then by source name ascending.
                        var typeCompare = groupY.dataSchemaSourceInfoPackage.NetworkSourceModel.ElementType.CompareTo(groupX.dataSchemaSourceInfoPackage.NetworkSourceModel.ElementType);
                        if (typeCompare != 0) { return typeCompare; }

                        var nameCompare = groupX.dataSchemaSourceInfoPackage.NetworkSourceModel.Name.CompareTo(groupY.dataSchemaSourceInfoPackage.NetworkSourceModel.Name);
                        return nameCompare;
                    });

                    // Counters are replaced before the groups; the counters stay in package order,
                    // while the groups follow the sort above.
                    lock (_directionsFieldMappingNetworkSourceGroupCountersLock)
                    {
                        _directionsFieldMappingNetworkSourceGroupCounters.Clear();
                        _directionsFieldMappingNetworkSourceGroupCounters.AddRange(groupCounters);
                    }

                    lock (_directionsFieldMappingNetworkSourcesLock)
                    {
                        _groupedDirectionsFieldMappingNetworkSources.Clear();
                        _groupedDirectionsFieldMappingNetworkSources.AddRange(groupedFieldMappingPairs);
                    }
                }
                else
                {
                    // Nothing produced a group, so any earlier counters and groups are removed.
                    lock (_directionsFieldMappingNetworkSourceGroupCountersLock)
                    {
                        _directionsFieldMappingNetworkSourceGroupCounters.Clear();
                    }

                    lock (_directionsFieldMappingNetworkSourcesLock)
                    {
                        _groupedDirectionsFieldMappingNetworkSources.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Collects the active edge source names and every landmarks-capable source, then refreshes
        /// the landmarks assignments and the reference landmarks names; a missing package is
        /// treated as having no sources.
        /// </summary>
        private void InitializeDirectionsLandmarks()
        {
            var dataSchemaSourceInfoPackages = NetworkDatasetSchemaProps?.DataSchemaSourceInfoPackageArray;
            dataSchemaSourceInfoPackages ??= Array.Empty<DataSchemaSourceInfoPackage>();

            List<AuxiliaryDataSourceViewModel> candidateSpatialLandmarksDataSources = new List<AuxiliaryDataSourceViewModel>();
            List<string> candidateActiveEdgeNetworkSourceNames = new List<string>();
            foreach (var infoPkg in dataSchemaSourceInfoPackages)
            {
                // Only active sources that are edges become edge source candidates.
                if (infoPkg.IsActive)
                {
                    if (infoPkg.NetworkSourceModel?.ElementType == esriNetworkElementType.esriNETEdge)
                    {
                        candidateActiveEdgeNetworkSourceNames.Add(infoPkg.NetworkSourceModel.Name);
                    }
                }

                // Landmarks candidacy is decided from the schema source item whether or not the
                // package is active.
                if (DataSchemaSourceInfoPackage.QueryHasLandmarksDataSource(infoPkg.SchemaSourceItemStruct))
                {
                    var modelView = new AuxiliaryDataSourceViewModel(infoPkg, isActive: true);
                    candidateSpatialLandmarksDataSources.Add(modelView);
                }
            }

            lock (_directionsActiveEdgeNetworkSourceNamesLock)
            {
                _directionsActiveEdgeNetworkSourceNames.Clear();
                _directionsActiveEdgeNetworkSourceNames.AddRange(candidateActiveEdgeNetworkSourceNames);
            }

            // Assigned before RefreshSpatialLandmarksPropertyAssignmentSets, which reads
            // CandidateDirectionsLandmarksDataSources when building the assignment view models.
            CandidateDirectionsLandmarksDataSources = candidateSpatialLandmarksDataSources.ToArray();

            RefreshSpatialLandmarksPropertyAssignmentSets();
            RefreshActiveReferenceLandmarks();
        }

        #endregion

        /// <summary>
        /// Brings a group's rows in line with its counter: the target highest priority is
        /// OffsetFromMin plus 1, with negative offsets treated as 0. It returns true only when rows
        /// were added or removed.
        /// </summary>
        internal bool SynchronizeDirectionsFieldMappingNetworkSourceGroupCount(CounterViewModel<DataSchemaSourceInfoPackage> groupCounter)
        {
            var infoPkg = groupCounter?.ModelT;
            if (infoPkg == null) { return false; }

            // First throws when no group exists for the counter's package, so only counters whose
            // group is currently in GroupedDirectionsFieldMappingNetworkSources may be
            // synchronized.
            var groupFieldMappings = GroupedDirectionsFieldMappingNetworkSources.First(x => x.dataSchemaSourceInfoPackage == infoPkg).fieldMappings;

            var modelViews = groupFieldMappings.ToArray();
            // This is the current highest row priority, or 1 for an empty group.
            int groupPersistCount = modelViews.Any() ? modelViews.Max(x => x.Priority) : 1;

            // For example, with rows at priorities 1 to 3, an OffsetFromMin of 4 gives 4 + 1 - 3 =
            // 2, so two rows are added; an OffsetFromMin of 1 gives 1 + 1 - 3 = -1, so rows above
            // priority 2 are removed.
            int offsetDelta = Math.Max(groupCounter.OffsetFromMin, 0) + 1 - groupPersistCount;
            if (offsetDelta == 0) { return false; }

            bool isEditable = NetworkDatasetSchemaProps?.IsSchemaUpdateUnrestricted ?? false;

            if (offsetDelta > 0)
            {
                AddDirectionsFieldMappingNetworkSourceGroups(infoPkg, groupCounter, offsetDelta, isEditable);
            }
            else
            {
                RemoveDirectionsFieldMappingNetworkSourceGroups(infoPkg, groupCounter, Math.Abs(offsetDelta));
            }

            return true;
        }

        /// <summary>
        /// Creates delta new field-mapping models, appends them to the package, then adds their
        /// view models to the group's collection, where the inner CollectionChanged handler wires
        /// each one.
        /// </summary>
        private void AddDirectionsFieldMappingNetworkSourceGroups(DataSchemaSourceInfoPackage dataSchemaSourceInfoPackage, CounterViewModel<DataSchemaSourceInfoPackage> groupCounter, int delta, bool isEditable)
        {
            if (dataSchemaSourceInfoPackage == null || groupCounter == null || delta <= 0) { return; }

            // For OffsetFromMin 4 and delta 2 this gives 4 + 1 - 2 + 1 = 4, so the new rows start
            // at priority 4 and end at 5, the new target maximum.
            int firstAddPriority = (groupCounter.OffsetFromMin) + 1 - delta + 1;
            var addFieldMappings = DirectionsFieldMappingNetworkSource.EnumerableFactory(dataSchemaSourceInfoPackage, firstAddPriority, delta).ToArray();
            // The package is updated before the view collection, so its model array already holds
            // the new rows when the collection raises its change events.
            dataSchemaSourceInfoPackage.AppendDirectionsFieldMappingNetworkSources(addFieldMappings);

            var addModelViews = new List<DirectionsFieldMappingNetworkSourceViewModel>();
            foreach (var addFieldMapping in addFieldMappings)
            {
                var addModelView = new DirectionsFieldMappingNetworkSourceViewModel(addFieldMapping, groupCounter, isEditable);
                // Each row is initialized before it joins the collection, so the row handler's
                // IsInitialized check lets its later field edits through.
                addModelView.Initialize();
                addModelViews.Add(addModelView);
            }

            if (addModelViews.Any())
            {
                addModelViews.Sort(DirectionsFieldMappingNetworkSourceViewModel.Compare);
                lock (_directionsFieldMappingNetworkSourcesLock)
                {
                    // Rows are appended after the existing ones, which were sorted earlier, and
                    // are sorted only among themselves.
                    GroupedDirectionsFieldMappingNetworkSources.First(x => x.dataSchemaSourceInfoPackage == dataSchemaSourceInfoPackage).fieldMappings.AddRange(addModelViews);
                }
            }
        }

        /// <summary>
        /// Removes every row whose priority is above the new target maximum, first from the package
        /// and then from the group's collection; delta is used only in the guard.
        /// </summary>
        private void RemoveDirectionsFieldMappingNetworkSourceGroups(DataSchemaSourceInfoPackage dataSchemaSourceInfoPackage, CounterViewModel<DataSchemaSourceInfoPackage> groupCounter, int delta)
        {
            if (dataSchemaSourceInfoPackage == null || groupCounter == null || delta <= 0) { return; }

            // Rows at OffsetFromMin + 2 and above are removed. For example, an OffsetFromMin of 1
            // keeps priorities 1 and 2 and removes 3 and higher.
            int firstRemovePriority = (groupCounter.OffsetFromMin) + 2;
            var groupFieldMappingsPair = GroupedDirectionsFieldMappingNetworkSources.First(x => x.dataSchemaSourceInfoPackage == dataSchemaSourceInfoPackage);

            List<DirectionsFieldMappingNetworkSourceViewModel> removeModelViews = groupFieldMappingsPair.fieldMappings.Where(x => x.Priority >= firstRemovePriority).ToList();
            var removeFieldMappings = removeModelViews.Select(vm => vm.FieldMappingModel).ToArray();
            dataSchemaSourceInfoPackage.RemoveDirectionsFieldMappingNetworkSources(removeFieldMappings);

            if (removeModelViews.Any())
            {
                lock (_directionsFieldMappingNetworkSourcesLock)
                {
                    foreach (var removeModelViewItem in removeModelViews)
                    {
                        // Each Remove raises the inner CollectionChanged event, which detaches
                        // that row's PropertyChanged handler.
                        groupFieldMappingsPair.fieldMappings.Remove(removeModelViewItem);
                    }
                }
            }
        }

        internal void RefreshSpatialLandmarksPropertyAssignmentSets()
        {
            // A missing package makes the assignment set view models read-only; they are matched
            // against the current landmarks candidates.
            var packageSetModelViews = SpatialLandmarksPropertyAssignmentSetViewModel.EnumerableFactory(NetworkDatasetSchemaProps?.SpatialLandmarksPropertyAssignmentSetArray, CandidateDirectionsLandmarksDataSources, NetworkDatasetSchemaProps?.IsSchemaUpdateUnrestricted ?? false);

            lock (_spatialLandmarksPropertyAssignmentSetsLock)
            {
                _spatialLandmarksPropertyAssignmentSets.Clear();
                _spatialLandmarksPropertyAssignmentSets.AddRange(packageSetModelViews);
            }

            // The names come from the merged assignment summary, duplicates are dropped and the
            // result is sorted, so each landmarks source appears once however many edges and
            // guidance types use it.
            var packageLandmarksSourceNames = SummarySpatialLandmarksAssignment.EnumerableFactory(NetworkDatasetSchemaProps?.MergedSpatialLandmarksAssignmentArray ?? Array.Empty<MergedSpatialLandmarksAssignment>()).ToArray().Select(b => b.LandmarksDataSourceName).Distinct().OrderBy(n => n).ToArray();
            lock (_activeDirectionsSpatialLandmarksDataSourceNamesLock)
            {
                _activeDirectionsSpatialLandmarksDataSourceNames.Clear();
                _activeDirectionsSpatialLandmarksDataSourceNames.AddRange(packageLandmarksSourceNames);
            }
        }

        internal void RefreshActiveReferenceLandmarks()
        {
            // With no package the result is an empty array; with a package,
            // ReferenceLandmarksTableNameArray must be non-null, because OrderBy on a null array
            // throws.
            var packageLandmarksSourceNames = NetworkDatasetSchemaProps?.ReferenceLandmarksTableNameArray.OrderBy(n => n).ToArray() ?? Array.Empty<string>();
            lock (_activeDirectionsReferenceLandmarksDataSourceNamesLock)
            {
                _activeDirectionsReferenceLandmarksDataSourceNames.Clear();
                // The collection is always cleared, so an empty name list leaves it empty.
                if (packageLandmarksSourceNames.Any())
                {
                    _activeDirectionsReferenceLandmarksDataSourceNames.AddRange(packageLandmarksSourceNames);
                }
            }
        }

        /// <summary>
        /// Writes directions settings into the commit property set. It returns false without
        /// writing anything unless an update is in progress, the schema update is unrestricted and
        /// a property set was supplied; otherwise it returns true, even when directions are off and
        /// only SupportsDirections is written.
        /// </summary>
        internal bool UpdateNetworkDirectionsCommitDataPropSet(DesktopService.INativePropertySet commitDataPropSet)
        {
            if (!IsUpdating || NetworkDatasetSchemaProps?.IsSchemaUpdateUnrestricted != true || commitDataPropSet == null) { return false; }

            {
                string propName = NetworkDatasetSchemaProps.QueryPropKeyName(NetworkDatasetUpdateSchemaPropKeyEnum.SupportsDirections);
                // Written whether true or false, so turning directions off is committed as well.
                commitDataPropSet.SetValueEx(propName, IsDirectionsActive);
            }

            if (IsDirectionsActive == true)
            {
                NetworkDirections genNetworkDirections = NetworkDatasetSchemaProps.DirectionsGeneralModel;
                PropertySet genDataSourcePropSet = NetworkDatasetSchemaProps.DirectionsGeneralPropertySet;

                // Built-in attribute mappings are written into the general model first; the
                // auxiliary mappings then replace the model's AttributeMappings array.
                DirectionsAttributePropertyAssignment.QueryBuiltInAttributeMappings(genNetworkDirections, NetworkDatasetSchemaProps.DirectionsAttributePropertyAssignmentArray);
                DirectionsAttributeMapping[] genDirAttrMappingArray = DirectionsAttributePropertyAssignment.QueryAuxiliaryAttributeMappings(NetworkDatasetSchemaProps.DirectionsAttributePropertyAssignmentArray);
                genNetworkDirections.AttributeMappings = genDirAttrMappingArray;

                // Fills both the general model and the general data source property set from the
                // auxiliary data source assignments, which is why the property set is checked only
                // afterwards.
                DirectionsAuxiliaryDataSourcePropertyAssignment.QueryBuiltInAuxiliaryDataSourceMappings(genNetworkDirections, genDataSourcePropSet, NetworkDatasetSchemaProps.DirectionsAuxiliaryDataSourcePropertyAssignmentArray);

                // Serialized only after all general mappings have been applied to the model.
                string genDirectionsSerialized = XmlUtil.SerializeCartoXObject(genNetworkDirections);
                string genDirectionsPropName = NetworkDatasetSchemaProps.QueryPropKeyName(NetworkDatasetUpdateSchemaPropKeyEnum.GeneralDirections);
                commitDataPropSet.SetValueEx(genDirectionsPropName, genDirectionsSerialized);

                // Everything below, including the per-source directions, is written only when the
                // general data source property set holds at least one property.
                if (genDataSourcePropSet?.PropertyArray?.Any() == true)
                {
                    {
                        if (IsLocalizedStreetNamesActive == true)
                        {
                            string propName = NetworkDatasetSchemaProps.QueryPropKeyName(NetworkDatasetUpdateSchemaPropKeyEnum.LocalizedStreetNames);
                            commitDataPropSet.SetValueEx(propName, true);
                        }

                        {
                            string propName = NetworkDatasetSchemaProps.QueryPropKeyName(NetworkDatasetUpdateSchemaPropKeyEnum.RoadSplitsTableName);
                            // Looked up by key in the general property set; a missing key or a
                            // value that is not a string yields null, and only non-blank values
                            // are written.
                            string value = genDataSourcePropSet.PropertyArray.FirstOrDefault(p => p.Key == DirectionsAuxiliaryDataSourcePropertyDefinition.KeyNameRoadSplitsTable)?.Value as string;
                            if (!string.IsNullOrWhiteSpace(value)) { commitDataPropSet.SetValueEx(propName, value); }
                        }

                        {
                            string propName = NetworkDatasetSchemaProps.QueryPropKeyName(NetworkDatasetUpdateSchemaPropKeyEnum.AbbreviationsTableName);
                            string value = genDataSourcePropSet.PropertyArray.FirstOrDefault(p => p.Key == DirectionsAuxiliaryDataSourcePropertyDefinition.KeyNameAbbreviationsTable)?.Value as string;
                            if (!string.IsNullOrWhiteSpace(value)) { commitDataPropSet.SetValueEx(propName, value); }
                        }

                        // ReferenceLandmarksTableNameArray must be non-null here; an empty array
                        // writes nothing.
                        if (NetworkDatasetSchemaProps.ReferenceLandmarksTableNameArray.Any())
                        {
                            string propName = NetworkDatasetSchemaProps.QueryPropKeyName(NetworkDatasetUpdateSchemaPropKeyEnum.ReferenceLandmarkSourceNames);
                            commitDataPropSet.SetValueEx(propName, NetworkDatasetSchemaProps.ReferenceLandmarksTableNameArray);
                        }
                    }

                    // Only active packages that already have a source directions model get
                    // per-source directions.
                    DataSchemaSourceInfoPackage[] dataSchemaSourceInfoPackages = NetworkDatasetSchemaProps.DataSchemaSourceInfoPackageArray.Where(pkg => pkg.IsActive).ToArray().Where(a => a.SourceDirectionsModel != null).ToArray();

                    SpatialLandmarksPropertyAssignmentSet[] spatialLandmarksPropertyAssignmentSets = NetworkDatasetSchemaProps.SpatialLandmarksPropertyAssignmentSetArray;
                    // Landmarks are built for Confirmation first and Turn second; the switch below
                    // assigns each to its own slot.
                    SpatialLandmarksGuidanceType[] guidanceTypes = new SpatialLandmarksGuidanceType[] { SpatialLandmarksGuidanceType.Confirmation, SpatialLandmarksGuidanceType.Turn };

                    Dictionary<string, NetworkSourceDirections> sourceDirectionsByNetworkSourceNameMap = new Dictionary<string, NetworkSourceDirections>();
                    Dictionary<string, PropertySet> nameClassFieldNamesByNetworkSourceNameMap = new Dictionary<string, PropertySet>();
                    foreach (DataSchemaSourceInfoPackage dataSchemaSourceInfoPackage in dataSchemaSourceInfoPackages)
                    {
                        var networkSource = dataSchemaSourceInfoPackage.NetworkSourceModel;
                        string networkSourceName = networkSource.Name;

                        // Existing shields are carried into a fresh NetworkSourceDirections, so
                        // every other slot starts at its default and is filled only from the
                        // current mappings.
                        Shields shields = networkSource.NetworkSourceDirections?.Shields;
                        NetworkSourceDirections networkSourceDirections = new NetworkSourceDirections();
                        // Each source starts with a default property set, which
                        // QueryDirectionsNameFieldMappingsNameClassFields fills with its name
                        // class field names.
                        nameClassFieldNamesByNetworkSourceNameMap[networkSourceName] = PropertySetExtensions.QueryDefault();

                        bool hasNonDefaultState = false; // This method called after validation, just in case to make sure that fully incomplete set must not be allowed.

                        //  Generally all the other slots of NetworkSourceDirections and PropertySet must be nulls for non-edge network sources (both Jun 2023 & May 2024)
                        sourceDirectionsByNetworkSourceNameMap[networkSourceName] = networkSourceDirections;

                        if (shields != null)
                        {
                            networkSourceDirections.Shields = shields;
                            hasNonDefaultState = true;
                        }

                        StreetNameFields[] sourceDirectionsStreetNameFields = DirectionsFieldMappingNetworkSource.QueryStreetNameFieldSets(dataSchemaSourceInfoPackage.DirectionsFieldMappingNetworkSourceArray);
                        // The flags are OR-ed together, so any one non-null part is enough to keep
                        // the source.
                        hasNonDefaultState |= (sourceDirectionsStreetNameFields != null);
                        networkSourceDirections.StreetNameFields = sourceDirectionsStreetNameFields;

                        // The same property set stored in the map is passed in, so the method's
                        // additions are what gets serialized for this source.
                        hasNonDefaultState |= DirectionsFieldMappingNetworkSource.QueryDirectionsNameFieldMappingsNameClassFields(networkSourceName, sourceDirectionsStreetNameFields, nameClassFieldNamesByNetworkSourceNameMap[networkSourceName], dataSchemaSourceInfoPackage.DirectionsFieldMappingNetworkSourceArray);

                        {
                            hasNonDefaultState |= DirectionsFieldMappingNetworkSource.QueryBuiltInNetworkSourceFieldMappings(networkSourceDirections, dataSchemaSourceInfoPackage.DirectionsFieldMappingNetworkSourceArray);

                            DirectionsFieldMapping[] fieldMappings = DirectionsFieldMappingNetworkSource.QueryAuxiliaryNetworkSourceFieldMappings(dataSchemaSourceInfoPackage.DirectionsFieldMappingNetworkSourceArray);
                            hasNonDefaultState |= (fieldMappings != null);
                            networkSourceDirections.FieldMappings = fieldMappings;
                        }

                        // Only edge sources carry landmarks: Confirmation sets become
                        // LandmarkEventSources and Turn sets become LandmarkManeuverSources.
                        if (dataSchemaSourceInfoPackage.NetworkSourceModel.ElementType == esriNetworkElementType.esriNETEdge)
                        {
                            foreach (var guidanceType in guidanceTypes)
                            {
                                DirectionsLandmarkSource[] spatialLandmarkSources = SpatialLandmarksPropertyAssignmentSet.QueryDirectionsLandmarkSources(guidanceType, networkSourceName, spatialLandmarksPropertyAssignmentSets);
                                hasNonDefaultState |= (spatialLandmarkSources != null);

                                switch (guidanceType)
                                {
                                    case SpatialLandmarksGuidanceType.Confirmation:
                                        networkSourceDirections.LandmarkEventSources = spatialLandmarkSources;
                                        break;
                                    case SpatialLandmarksGuidanceType.Turn:
                                        networkSourceDirections.LandmarkManeuverSources = spatialLandmarkSources;
                                        break;
                                }
                            }
                        }

                        // A source with nothing set is nulled in both maps together, so neither
                        // its directions nor its name class fields are committed.
                        if (hasNonDefaultState == false)
                        {
                            sourceDirectionsByNetworkSourceNameMap[networkSourceName] = null;
                            nameClassFieldNamesByNetworkSourceNameMap[networkSourceName] = null;
                        }
                    }

                    // Dictionary keeps the order of Keys and Values consistent, so the names array
                    // and the serialized array written below pair up by index.
                    var sourceDirectionsByNetworkSourceNameMapFiltered = sourceDirectionsByNetworkSourceNameMap.Where(kvp => kvp.Value != null).ToDictionary(kvp => kvp.Key, kvp => XmlUtil.SerializeCartoXObject(kvp.Value));
                    if (sourceDirectionsByNetworkSourceNameMapFiltered.Any())
                    {
                        string propName = NetworkDatasetSchemaProps.QueryPropKeyName(NetworkDatasetUpdateSchemaPropKeyEnum.SourceDirectionsNames);
                        var nameArray = sourceDirectionsByNetworkSourceNameMapFiltered.Keys.ToArray();
                        commitDataPropSet.SetValueEx(propName, nameArray);

                        propName = NetworkDatasetSchemaProps.QueryPropKeyName(NetworkDatasetUpdateSchemaPropKeyEnum.SourceDirections);
                        string[] serializedSourceDirectionsArray = sourceDirectionsByNetworkSourceNameMapFiltered.Values.ToArray();
                        commitDataPropSet.SetValueEx(propName, serializedSourceDirectionsArray);

                        // Entries here were nulled together with the source map, so after
                        // filtering it holds the same source names whose directions are being
                        // written.
                        if (nameClassFieldNamesByNetworkSourceNameMap.Any())
                        {
                            var propsetByNetworkSourceNameMapFiltered = nameClassFieldNamesByNetworkSourceNameMap.Where(kvp => kvp.Value != null).ToDictionary(kvp => kvp.Key, kvp => XmlUtil.SerializeCartoXObject(kvp.Value));

                            propName = NetworkDatasetSchemaProps.QueryPropKeyName(NetworkDatasetUpdateSchemaPropKeyEnum.DirectionsNameClassFieldNames);
                            string[] nameClassFieldNamesArray = propsetByNetworkSourceNameMapFiltered.Values.ToArray();
                            commitDataPropSet.SetValueEx(propName, nameClassFieldNamesArray);
                        }
                    }
                }
            }

            return true;
        }

        #endregion

        #region Updates Cascades Subroutines

        /// <summary>
        /// Runs when the Directions usage flag changes after initialization: rebuilds the general
        /// attribute assignments, reinitializes the general sub-page and refreshes every sub-page's
        /// status in SubPages order.
        /// </summary>
        internal void PropagateDirectionsIsActiveEdited()
        {
            if (!IsInitialized) { return; }

            InitializeDirectionsGeneralAttributeMappings();
            GeneralSubPage.InitializeSubPage();

            foreach (var subPage in SubPages)
            {
                subPage.UpdateStatus();
            }
        }

        #endregion

        #region General Page

        /// <summary>
        /// Created on first use with ID -1 and both the usage type and the data type set to -1
        /// casts, values outside the defined enum members; it is the first choice in every
        /// attribute selector.
        /// </summary>
        private static ArcGIS.Core.Internal.CIM.NetworkAttribute UnmappedAttributeModel => _unmappedAttributeModel ??= new ArcGIS.Core.Internal.CIM.EvaluatedNetworkAttribute()
        {
            ID = -1,
            Name = string.Empty,
            UsageType = (esriNetworkAttributeUsageType)(-1),
            DataType = (esriNetworkAttributeDataType)(-1),
            Units = default(esriNetworkAttributeUnits2),
        };

        internal void ResetDirectionsNetworkAttributes()
        {
            // A missing package contributes no attributes, leaving only the unmapped placeholder.
            var nds = NetworkDatasetSchemaProps?.NetworkAttributeModels ?? Array.Empty<ArcGIS.Core.Internal.CIM.NetworkAttribute>();
            var directionsNetworkAttributeModels = new List<ArcGIS.Core.Internal.CIM.NetworkAttribute>() { UnmappedAttributeModel };
            directionsNetworkAttributeModels.AddRange(nds);

            var modelViews = directionsNetworkAttributeModels.Select(m => new DirectionsNetworkAttributeViewModel(m)).ToArray();

            // Network attributes reserved for auxiliary usages are never to be displayed on the general attribute mapping selectors.
            var auxAttributes = NetworkDatasetSchemaProps?.AuxiliaryNetworkAttributesSchemaProps;
            // Hierarchy and time zone attribute names are compared without regard to case, and a
            // blank name filters nothing.
            var hAttributeName = auxAttributes?.HierarchyAttributeName;
            var tzAttributeName = auxAttributes?.TimeZoneAttributeName;

            if (!string.IsNullOrWhiteSpace(hAttributeName))
            {
                modelViews = modelViews.Where(a => !string.Equals(a.Name, hAttributeName, StringComparison.OrdinalIgnoreCase)).ToArray();
            }

            if (!string.IsNullOrWhiteSpace(tzAttributeName))
            {
                modelViews = modelViews.Where(a => !string.Equals(a.Name, tzAttributeName, StringComparison.OrdinalIgnoreCase)).ToArray();
            }

            DirectionsNetworkAttributes = modelViews.ToArray();
        }

        /// <summary>
        /// Every source package becomes a choice, marked active regardless of its own state, behind
        /// the unmapped entry at index 0.
        /// </summary>
        internal void ResetDirectionsAuxiliaryDataSources()
        {
            var pkg = NetworkDatasetSchemaProps;
            var directionsElementSources = pkg?.DataSchemaSourceInfoPackageArray ?? Array.Empty<DataSchemaSourceInfoPackage>();
            var modelViews = directionsElementSources.Select(dataSchemaSourceInfoPackage => new AuxiliaryDataSourceViewModel(dataSchemaSourceInfoPackage, isActive: true)).ToList();
            modelViews.Insert(0, AuxiliaryDataSourceViewModel.UnmappedAuxiliaryDataSource);
            DirectionsAuxiliaryDataSources = modelViews.ToArray();
        }
        #endregion

        #region Landmarks Page

        /// <summary>
        /// Builds one container per landmarks-capable source and guidance type, Confirmation then
        /// Turn, each listing every active edge source with its toggle on when the merged
        /// assignment for that source and type includes that edge. For example, two candidates and
        /// three edges give four containers of three items each.
        /// </summary>
        internal IEnumerable<ContainerOfNamedToggleItemGroupedByGuidanceType> ContainerOfNamedToggleItemGroupedByGuidanceTypeEnumerableFactory()
        {
            var landmarksAssignmentsSummary = NetworkDatasetSchemaProps?.MergedSpatialLandmarksAssignmentArray ?? Array.Empty<MergedSpatialLandmarksAssignment>();
            var activeGroupNames = DirectionsActiveEdgeNetworkSourceNames;
            var sldsArray = CandidateDirectionsLandmarksDataSources.Where(auxds => auxds.IsCandidateSpatialLandmarksDataSource).ToArray();

            List<ContainerOfNamedToggleItemGroupedByGuidanceType> subGroupings = new List<ContainerOfNamedToggleItemGroupedByGuidanceType>();

            SpatialLandmarksGuidanceType[] guidanceTypeArray = new SpatialLandmarksGuidanceType[] { SpatialLandmarksGuidanceType.Confirmation, SpatialLandmarksGuidanceType.Turn };
            foreach (AuxiliaryDataSourceViewModel candidateSpatialLandmarksDataSource in sldsArray)
            {
                foreach (SpatialLandmarksGuidanceType guidanceType in guidanceTypeArray)
                {
                    // When no merged assignment matches the source and guidance type, every edge
                    // toggle in that container starts off.
                    var mslAssignment = landmarksAssignmentsSummary.FirstOrDefault(a => a.GuidanceType == guidanceType && a.LandmarksDataSourceName == candidateSpatialLandmarksDataSource.Name);
                    var edgeNetworkSourceNames = activeGroupNames?.Select(edgeNetworkSourceName => new NamedToggleItemGroupedByGuidanceType(edgeNetworkSourceName, guidanceType, mslAssignment?.EdgeNetworkSourceNames.Contains(edgeNetworkSourceName) ?? false)).ToArray();
                    ContainerOfNamedToggleItemGroupedByGuidanceType subGrouping = new ContainerOfNamedToggleItemGroupedByGuidanceType(candidateSpatialLandmarksDataSource.Name, guidanceType, edgeNetworkSourceNames);
                    subGroupings.Add(subGrouping);
                }
            }

            return subGroupings.ToArray();
        }

        /// <summary>
        /// Builds one toggle per reference-capable candidate, on when its name is among the active
        /// reference landmarks names, compared without regard to case.
        /// </summary>
        internal IEnumerable<NamedToggleItem> ReferenceLandmarksNamedToggleItemEnumerableFactory()
        {
            var refLandmarksDataSourceNameArray = CandidateDirectionsLandmarksDataSources.Where(landmarksDataSource => landmarksDataSource.IsCandidateReferenceLandmarksDataSource).ToArray();

            HashSet<string> activeNameSet = new HashSet<string>(ActiveReferenceLandmarksDataSourceNames, StringComparer.InvariantCultureIgnoreCase);

            return refLandmarksDataSourceNameArray.Select(c => new NamedToggleItem(c.Name, activeNameSet.Contains(c.Name))).ToArray();
        }

        /// <summary>
        /// Applies the edited container toggles: gathers the added and removed edges of every
        /// container with changes, sends them to the update manager in one call, then rebuilds the
        /// landmarks and reinitializes the landmarks sub-page. It returns whether any container had
        /// changes.
        /// </summary>
        internal bool ApplyAddRemoveSpatialLandmarksContainerItems(IEnumerable<ContainerOfNamedToggleItemOfTypeT<NamedToggleItemGroupedByGuidanceType>> containerItems)
        {
            if (!IsInitialized) { return false; }
            if (containerItems == null) { return false; }
            if (!containerItems.Any()) { return false; }

            var addSpatialLandmarksPropertyAssignmentSets = new List<SpatialLandmarksPropertyAssignmentSet>();
            var removeSpatialLandmarksPropertyAssignmentSets = new List<SpatialLandmarksPropertyAssignmentSet>();
            bool anyChildItems = false;
            foreach (var containerItem in containerItems)
            {
                // applyEditStates is passed as true, so the change sets are computed from the
                // edited toggle states.
                if (containerItem.QueryChildrenChangeSets(out var addedItemChildren, out var removedItemChildren, applyEditStates: true))
                {
                    anyChildItems = true;
                    AddAndRemoveSpatialLandmarksPropertyAssignmentSetsEnumerableFactory(containerItem.Name, addedItemChildren, removedItemChildren, out var addedColl, out var removedColl);
                    addSpatialLandmarksPropertyAssignmentSets.AddRange(addedColl);
                    removeSpatialLandmarksPropertyAssignmentSets.AddRange(removedColl);
                }
            }

            if (anyChildItems)
            {
                // The package is updated before InitializeDirectionsLandmarks, which rebuilds the
                // view collections from it.
                NetworkDatasetSchemaPropertiesUpdateManager.AddRemoveSpatialLandmarksPropertyAssignmentSets(addSpatialLandmarksPropertyAssignmentSets.ToArray(), removeSpatialLandmarksPropertyAssignmentSets.ToArray());

                InitializeDirectionsLandmarks();
                LandmarksSubPage.InitializeSubPage();
            }

            if (anyChildItems)
            {
                SetModified(DirectionsSettingsItemType.Landmarks);
            }

            return anyChildItems;
        }

        /// <summary>
        /// Compares the toggles' saved states with their edited states without regard to case, and
        /// applies the edited set only when the two differ. For example, saved A and B with edited
        /// A differ, so the reference landmarks set becomes A alone.
        /// </summary>
        internal bool ApplyAddRemoveReferenceLandmarksToggleItems(IEnumerable<NamedToggleItem> toggleItems)
        {
            if (!IsInitialized) { return false; }
            if (toggleItems == null) { return false; }
            if (!toggleItems.Any()) { return false; }

            HashSet<string> onNameSet = new HashSet<string>(toggleItems.Where(t => t.IsActive == true).Select(t => t.Name), StringComparer.InvariantCultureIgnoreCase);
            HashSet<string> editNameSet = new HashSet<string>(toggleItems.Where(t => t.IsEditActive == true).Select(t => t.Name), StringComparer.InvariantCultureIgnoreCase);

            bool hasEdits = editNameSet.SetEquals(onNameSet) == false;

            if (hasEdits)
            {
                // The whole edited set replaces the active reference table names; the landmarks
                // collections are rebuilt from the package afterwards.
                NetworkDatasetSchemaPropertiesUpdateManager.UpdateActiveReferenceLandmarksTableNameSet(editNameSet);

                InitializeDirectionsLandmarks();
                LandmarksSubPage.InitializeSubPage();
            }

            if (hasEdits)
            {
                SetModified(DirectionsSettingsItemType.Landmarks);
            }

            return hasEdits;
        }

        /// <summary>
        /// Converts one landmarks source's toggle changes into assignment sets to add and remove:
        /// additions are new sets built with shared default label and level fields, and removals
        /// are the existing sets for that edge and guidance type.
        /// </summary>
        internal void AddAndRemoveSpatialLandmarksPropertyAssignmentSetsEnumerableFactory(string landmarksDataSourceName, IEnumerable<NamedToggleItemGroupedByGuidanceType> addedChildItems, IEnumerable<NamedToggleItemGroupedByGuidanceType> removedChildItems, out IEnumerable<SpatialLandmarksPropertyAssignmentSet> addedSpatialLandmarksPropertyAssignmentSets, out IEnumerable<SpatialLandmarksPropertyAssignmentSet> removedSpatialLandmarksPropertyAssignmentSets)
        {
            var mmSpatialLandmarksPropertyAssignmentSetArray = NetworkDatasetSchemaProps?.SpatialLandmarksPropertyAssignmentSetArray ?? Array.Empty<SpatialLandmarksPropertyAssignmentSet>();

            List<SpatialLandmarksPropertyAssignmentSet> addedSpatialLandmarksPropertyAssignmentSets_ = new List<SpatialLandmarksPropertyAssignmentSet>();
            List<SpatialLandmarksPropertyAssignmentSet> removedSpatialLandmarksPropertyAssignmentSets_ = new List<SpatialLandmarksPropertyAssignmentSet>();

            var addedChildItemsArray = addedChildItems?.ToArray() ?? Array.Empty<NamedToggleItemGroupedByGuidanceType>();
            var removedChildItemsArray = removedChildItems?.ToArray() ?? Array.Empty<NamedToggleItemGroupedByGuidanceType>();

            // Only existing sets for this landmarks source are considered for both the duplicate
            // check and the default field choice.
            var mmAssignmentSetsToProcess = mmSpatialLandmarksPropertyAssignmentSetArray.Where(a => a.LandmarksDataSourceName == landmarksDataSourceName).ToArray();


            string landmarksDataSetLabelFieldName = string.Empty;
            string landmarksDataSetLevelFieldName = string.Empty;

            if (addedChildItemsArray.Any())
            {
                AuxiliaryDataSourceViewModel candidateSpatialLandmarksDataSource = CandidateDirectionsLandmarksDataSources.FirstOrDefault(auxds => auxds.IsActualDataSource && auxds.Name == landmarksDataSourceName && auxds.IsCandidateSpatialLandmarksDataSource);
                // If the name is not an actual spatial-capable candidate, every addition is
                // dropped and only removals are produced.
                if (candidateSpatialLandmarksDataSource == null)
                {
                    addedChildItemsArray = Array.Empty<NamedToggleItemGroupedByGuidanceType>();
                }
                else
                {
                    // Picks the label field used most often by this source's existing sets,
                    // ignoring blank names. GroupBy keeps first-seen order and OrderByDescending
                    // is stable, so a tie goes to the name seen first; for example, N, M, N picks
                    // N.
                    landmarksDataSetLabelFieldName = mmAssignmentSetsToProcess.Select(a => a.LandmarksSourcePropsModel.LabelFieldName).Where(n => !string.IsNullOrWhiteSpace(n)).Select(b => b).GroupBy(g => g).OrderByDescending(g => g.Count()).Select(c => c.Key).FirstOrDefault();
                    if (string.IsNullOrWhiteSpace(landmarksDataSetLabelFieldName))
                    {
                        // With no label in use yet, the first string field of the data source
                        // becomes the default, or an empty name if it has no string fields.
                        var fieldViewEnum = candidateSpatialLandmarksDataSource.DataSourceFields.Where(f => f.FieldType == esriFieldType.esriFieldTypeString).Select(f => f.Name);
                        landmarksDataSetLabelFieldName = fieldViewEnum.FirstOrDefault() ?? string.Empty;
                    }

                    // The level field uses the same most-frequent rule without a fallback, so it
                    // is null when no existing set has one.
                    landmarksDataSetLevelFieldName = mmAssignmentSetsToProcess.Select(a => a.LandmarksSourcePropsModel.LevelFieldName).Where(n => !string.IsNullOrWhiteSpace(n)).Select(b => b).GroupBy(g => g).OrderByDescending(g => g.Count()).Select(c => c.Key).FirstOrDefault();
                }
            }
            for (int i = 0; i < addedChildItemsArray.Length; i++)
            {
                var addedChildItem = addedChildItemsArray[i];
                // An edge and guidance type that already has a set is not added again, so repeated
                // toggles do not create duplicates.
                var assignmentSet = mmAssignmentSetsToProcess.FirstOrDefault(a => a.GuidanceType == addedChildItem.Category && a.EdgeNetworkSourceName == addedChildItem.Name);
                if (assignmentSet == null)
                {
                    DirectionsLandmarkSource defaultLandmarksSourcePropsModel = SpatialLandmarksPropertyAssignmentSet.QueryDefaultLandmarksSourcePropsModel(landmarksDataSourceName, landmarksDataSetLabelFieldName, landmarksDataSetLevelFieldName);

                    var assignmentSet1 = new SpatialLandmarksPropertyAssignmentSet(defaultLandmarksSourcePropsModel, addedChildItem.Category, addedChildItem.Name);
                    addedSpatialLandmarksPropertyAssignmentSets_.Add(assignmentSet1);
                }
            }

            for (int j = 0; j < removedChildItemsArray.Length; j++)
            {
                var removedChildItem = removedChildItemsArray[j];
                var assignmentSet = mmAssignmentSetsToProcess.FirstOrDefault(a => a.GuidanceType == removedChildItem.Category && a.EdgeNetworkSourceName == removedChildItem.Name);
                // Removal toggles without an existing set are ignored.
                if (assignmentSet != null)
                {
                    removedSpatialLandmarksPropertyAssignmentSets_.Add(assignmentSet);
                }
            }

            addedSpatialLandmarksPropertyAssignmentSets = addedSpatialLandmarksPropertyAssignmentSets_.ToArray();
            removedSpatialLandmarksPropertyAssignmentSets = removedSpatialLandmarksPropertyAssignmentSets_.ToArray();
        }

        /// <summary>
        /// Applies edited label and level fields from each field-mapping set to all of its
        /// associated assignment sets, and marks Landmarks modified when anything changed.
        /// </summary>
        internal bool ApplySpatialLandmarksFieldMappingSets(IEnumerable<SpatialLandmarksFieldMappingSetItemViewModel> landmarksFieldMappingSets)
        {
            bool hasEdits = false;

            foreach (SpatialLandmarksFieldMappingSetItemViewModel landmarksFieldMappingSet in landmarksFieldMappingSets)
            {
                SpatialLandmarksPropertyAssignmentSetViewModel[] spatialLandmarksPropertyAssignmentSets = landmarksFieldMappingSet.AssociatedSpatialLandmarksPropertyAssignmentSets;

                {
                    var editField = landmarksFieldMappingSet.EditAssignedLandmarksLabelDataSourceField;
                    var assignedField = landmarksFieldMappingSet.AssignedLandmarksLabelDataSourceField;
                    // A label edit is applied only when a field is chosen, it differs from the
                    // current one and it is not the unmapped placeholder, so a label mapping
                    // cannot be cleared here.
                    if (editField != null && editField != assignedField && editField != DataSourceFieldViewModel.UnmappedDataSourceField)
                    {
                        hasEdits = true;

                        // Changing the field mapping for a landmarks source affects all sibling landmarks assignments.
                        foreach (var spatialLandmarksPropertyAssignmentSet in spatialLandmarksPropertyAssignmentSets)
                        {
                            spatialLandmarksPropertyAssignmentSet.AssignedLandmarksLabelDataSourceField = editField;
                        }
                    }
                }

                {
                    var editField = landmarksFieldMappingSet.EditAssignedLandmarksLevelDataSourceField;
                    var assignedField = landmarksFieldMappingSet.AssignedLandmarksLevelDataSourceField;
                    // A level edit has no placeholder check, so the unmapped field can be assigned
                    // and the level mapping cleared.
                    if (editField != null && editField != assignedField)
                    {
                        hasEdits = true;

                        // Changing the field mapping for a landmarks source affects all sibling landmarks assignments.
                        foreach (var spatialLandmarksPropertyAssignmentSet in spatialLandmarksPropertyAssignmentSets)
                        {
                            spatialLandmarksPropertyAssignmentSet.AssignedLandmarksLevelDataSourceField = editField;
                        }
                    }
                }
            }

            if (hasEdits)
            {
                SetModified(DirectionsSettingsItemType.Landmarks);
            }

            return hasEdits;
        }

        /// <summary>
        /// Builds one field-mapping item per active spatial landmarks source name that matches an
        /// actual candidate by data source name; names without a match are skipped.
        /// </summary>
        internal IEnumerable<SpatialLandmarksFieldMappingSetItemViewModel> SpatialLandmarksFieldMappingSetEnumerableFactory()
        {
            List<SpatialLandmarksFieldMappingSetItemViewModel> result = new List<SpatialLandmarksFieldMappingSetItemViewModel>();

            // A single snapshot of all assignment sets is shared by every item.
            var array = SpatialLandmarksPropertyAssignmentSets.ToArray();

            foreach (string landmarksDataSourceName in ActiveSpatialLandmarksDataSourceNames)
            {
                AuxiliaryDataSourceViewModel landmarksDataSource = CandidateDirectionsLandmarksDataSources.FirstOrDefault(a => a.IsActualDataSource && a.DataSourceName == landmarksDataSourceName);

                if (landmarksDataSource != null)
                {
                    var landmarksFieldMappingSetItem = new SpatialLandmarksFieldMappingSetItemViewModel(landmarksDataSource, array);
                    result.Add(landmarksFieldMappingSetItem);
                }
            }

            return result.ToArray();
        }

        #endregion
    }
}
