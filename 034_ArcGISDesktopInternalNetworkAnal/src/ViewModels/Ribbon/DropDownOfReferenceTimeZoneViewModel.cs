/*
 * Drives a ribbon drop-down that edits the time reference usage flag, with one item per time
 * reference target category. The constructor creates all the items up front in a lock-synchronized
 * collection so bindings can reach it across threads. The first OnUpdate or drop-down open
 * initializes the control and subscribes to analysis context changes, and these keep Enabled
 * current. Opening the drop-down loads each item's support and usage type from the current flag
 * and solve type. Closing it ORs the supported items' sub-flags together and writes the result
 * back when it has changed.
 */
using ArcGIS.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
    internal sealed class DropDownOfReferenceTimeZoneViewModel : global::ArcGIS.Desktop.Framework.Contracts.CustomControl, IDisposable
    {
        private bool _disposed;

        internal DropDownOfReferenceTimeZoneViewModel() : base()
        {
            Enabled = false;

            List<TimeReferenceUsageItemViewModel> timeReferenceUsageItems = new List<TimeReferenceUsageItemViewModel>();

            // Each value of the category enum gets one item. Every item starts unsupported, with a
            // usage type derived from the default flag, until RefreshOptions fills it in.
            foreach (NATimeReferenceTargetCategoryType category in Enum.GetValues<NATimeReferenceTargetCategoryType>())
            {
                timeReferenceUsageItems.Add(new TimeReferenceUsageItemViewModel(category));
            }

            _timeReferenceUsageItemsLock = new object();
            _timeReferenceUsageItems = new ObservableCollection<TimeReferenceUsageItemViewModel>(timeReferenceUsageItems);
            // Registering the lock lets WPF access the collection from the UI thread while it is
            // guarded by the same lock object that the property accessors use.
            BindingOperations.EnableCollectionSynchronization(_timeReferenceUsageItems, _timeReferenceUsageItemsLock);
        }

        ~DropDownOfReferenceTimeZoneViewModel()
        {
            Dispose(false);
        }

        private bool _isInitialized = false;
        public bool IsInitialized
        {
            get => _isInitialized;
            set => SetProperty(ref _isInitialized, value);
        }

        private readonly object _timeReferenceUsageItemsLock;
        private ObservableCollection<TimeReferenceUsageItemViewModel> _timeReferenceUsageItems;
        public ObservableCollection<TimeReferenceUsageItemViewModel> TimeReferenceUsageItems
        {
            get { lock (_timeReferenceUsageItemsLock) { return _timeReferenceUsageItems; } }
            set { lock (_timeReferenceUsageItemsLock) { SetProperty(ref _timeReferenceUsageItems, value); } }
        }

        private ICollectionView _timeReferenceUsageItemsView;
        public ICollectionView TimeReferenceUsageItemsView
        {
            get => _timeReferenceUsageItemsView;
            set => SetProperty(ref _timeReferenceUsageItemsView, value);
        }

        /// <summary>
        /// Attaches the context handler only once. It then forces an Enabled notification so
        /// bindings pick up the initial state even when the value did not change.
        /// </summary>
        internal void Initialize()
        {
            if (!IsInitialized)
            {
                IsInitialized = true;

                NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged += AnalysisContext_PropertyChanged;

                RefreshEnabled(true);
            }
        }

        private void AnalysisContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Marshals the call to the UI dispatcher synchronously when raised from another
            // thread, except in test mode.
            if (!FrameworkApplication.TestMode && !System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action<object, PropertyChangedEventArgs>)AnalysisContext_PropertyChanged, sender, e);
                return;
            }

            string propName = e.PropertyName;

            bool refreshEnabled = false;

            // Changes to the schema or to any of the per-solver property sets force an Enabled
            // refresh with notification. Other property names are ignored here.
            if (propName == nameof(NetworkAnalysisTransportationModule.AnalysisContext.ActiveNDXSchemaProperties))
            {
                refreshEnabled = true;
            }
            else if (propName == nameof(NetworkAnalysisTransportationModule.AnalysisContext.NARouteProperties))
            {
                refreshEnabled = true;
            }
            else if (propName == nameof(NetworkAnalysisTransportationModule.AnalysisContext.NAServiceAreaProperties))
            {
                refreshEnabled = true;
            }
            else if (propName == nameof(NetworkAnalysisTransportationModule.AnalysisContext.NAClosestFacilityProperties))
            {
                refreshEnabled = true;
            }
            else if (propName == nameof(NetworkAnalysisTransportationModule.AnalysisContext.NALocationAllocationProperties))
            {
                refreshEnabled = true;
            }
            else if (propName == nameof(NetworkAnalysisTransportationModule.AnalysisContext.NAOriginDestinationCostMatrixProperties))
            {
                refreshEnabled = true;
            }

            else if (propName == nameof(NetworkAnalysisTransportationModule.AnalysisContext.NAVehicleRoutingProblemProperties))
            {
                refreshEnabled = true;
            }

            if (refreshEnabled)
            {
                RefreshEnabled(true);
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (!IsInitialized)
            {
                Initialize();
            }

            // Runs on every update but raises a notification only when Enabled actually changes.
            RefreshEnabled(false);
        }

        protected override void OnDropDownOpened()
        {
            if (!IsInitialized)
            {
                Initialize();
            }

            // Item states are reloaded each time the list opens, so edits from an earlier open
            // that were not applied are discarded.
            RefreshOptions();
        }

        protected override void OnDropDownClosed()
        {
            if (IsInitialized)
            {
                ApplyOptions();
            }
        }

        #region Methods

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                _disposed = true;
                if (IsInitialized)
                {
                    NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged -= AnalysisContext_PropertyChanged;
                    IsInitialized = false;
                }

                if (disposing)
                {
                    GC.SuppressFinalize(this);
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Both conditions must hold: the active schema must support time zones, and the
        /// synchronize usage type must be neither None nor the enum default.
        /// </summary>
        private bool QueryCanShowOptions()
        {
            bool nextEnabled = NetworkAnalysisTransportationModule.AnalysisContext.ActiveNDXSchemaProperties.SupportsTimeZone;

            if (nextEnabled)
            {
                NAGenericProperties analysisProps = NetworkAnalysisTransportationModule.AnalysisContext.NAGenericProperties;

                nextEnabled = analysisProps.SynchronizeUsageType != NASynchronizeUsageType.None && analysisProps.SynchronizeUsageType != default;
            }

            return nextEnabled;
        }

        private void ApplyOptions()
        {
            NAGenericProperties analysisProps = NetworkAnalysisTransportationModule.AnalysisContext.NAGenericProperties;

            NATimeReferenceUsageFlag nextTimeReferenceUsageFlag = TimeReferenceUsageItemViewModel.QueryCombinedUsageFlag(TimeReferenceUsageItems.ToArray());

            // A combined flag equal to the default is never written. This covers the case where
            // every item is unsupported, so clearing all choices keeps the old flag. An unchanged
            // flag is skipped as well.
            bool hasTimeReferenceUsageFlagInDestiny = nextTimeReferenceUsageFlag != analysisProps.TimeReferenceUsageFlag && nextTimeReferenceUsageFlag != default;

            // The non-short-circuit & evaluates both operands, and neither has side effects.
            // Writes are suppressed while solver properties are refreshing.
            if (!NetworkAnalysisTransportationModule.AnalysisContext.RefreshingSolverProps & hasTimeReferenceUsageFlagInDestiny)
            {
                AnalysisContext.SetSolverPropertyNotify(NAPropertyType.TimeReferenceUsageFlag, nextTimeReferenceUsageFlag);
            }
        }

        private void RefreshOptions()
        {
            NATimeReferenceUsageFlag analysisFlag = NetworkAnalysisTransportationModule.AnalysisContext.NAGenericProperties.TimeReferenceUsageFlag;

            foreach (TimeReferenceUsageItemViewModel itemViewModel in TimeReferenceUsageItems)
            {
                // Support depends on the current solve type. Unsupported items get Undefined
                // instead of a usage type decoded from the flag, and QueryCombinedUsageFlag later
                // ignores them.
                bool supported = NATimeReferenceEnumsConverter.QueryIsSupportedCategory(NetworkAnalysisTransportationModule.AnalysisContext.SolveType, itemViewModel.Category);

                NATimeReferenceUsageType usageType = NATimeReferenceUsageType.Undefined;

                if (supported)
                {
                    usageType = NATimeReferenceEnumsConverter.QueryUsageTypeOfCategory(itemViewModel.Category, analysisFlag);
                }

                itemViewModel.Supported = supported;
                itemViewModel.UsageType = usageType;
            }
        }

        /// <summary>
        /// enabledWasDifferent holds the current Enabled value. For example, if Enabled is false
        /// and the query returns true, Enabled is set and notified. If both are true, only
        /// forceNotify causes a notification.
        /// </summary>
        private void RefreshEnabled(bool forceNotify = false)
        {
            bool enabledWasDifferent = base.Enabled;

            bool nextEnabled = QueryCanShowOptions();
            bool isDestiny = enabledWasDifferent != nextEnabled;

            if (isDestiny)
            {
                base.Enabled = nextEnabled;
            }

            if (isDestiny || forceNotify)
            {
                base.NotifyPropertyChanged(nameof(Enabled));
            }
        }

        #endregion
    }
    /// <summary>
    /// One row of the time reference drop-down. It pairs a category with the usage type chosen for
    /// it and with whether the current solve type supports that category.
    /// </summary>
    internal sealed class TimeReferenceUsageItemViewModel : ViewModelBase
    {
        private NATimeReferenceTargetCategoryType _category;
        private NATimeReferenceUsageType _usageType;
        private bool _supported;

        /// <summary>
        /// UsageType is derived from the category's part of combinedUsageFlag, so an item can be
        /// built straight from an existing combined flag.
        /// </summary>
        internal TimeReferenceUsageItemViewModel(NATimeReferenceTargetCategoryType category, bool supported = false, NATimeReferenceUsageFlag combinedUsageFlag = default) : base()
        {
            Category = category;
            Supported = supported;
            UsageType = NATimeReferenceEnumsConverter.QueryUsageTypeOfCategory(category, combinedUsageFlag);
        }

        public NATimeReferenceTargetCategoryType Category
        {
            get => _category;
            set => SetProperty(ref _category, value);
        }

        public NATimeReferenceUsageType UsageType
        {
            get => _usageType;
            set => SetProperty(ref _usageType, value);
        }

        public bool Supported
        {
            get => _supported;
            set => SetProperty(ref _supported, value);
        }

        /// <summary>
        /// Builds the combined flag by ORing the sub-flag of each supported item. For example, two
        /// supported items with sub-flags X and Y give X | Y, and one unsupported item adds
        /// nothing. An empty array or all unsupported items yields the default value.
        /// </summary>
        internal static NATimeReferenceUsageFlag QueryCombinedUsageFlag(TimeReferenceUsageItemViewModel[] items)
        {
            NATimeReferenceUsageFlag result = default;

            foreach (TimeReferenceUsageItemViewModel itemViewModel in items)
            {
                if (!itemViewModel.Supported)
                {
                    continue;
                }

                NATimeReferenceUsageFlag subFlag = NATimeReferenceEnumsConverter.QueryUsageSubFlag(itemViewModel.Category, itemViewModel.UsageType);
                result |= subFlag;
            }
            return result;
        }
    }
}
