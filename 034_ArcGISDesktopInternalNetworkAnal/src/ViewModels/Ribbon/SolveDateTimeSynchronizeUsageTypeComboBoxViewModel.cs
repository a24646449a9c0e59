
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping.NA;
using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using System.Windows;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
    /// <summary>
    /// Ribbon combo box for choosing how the solve date and time are synchronized. Its items depend
    /// on the active solve type. Its selection mirrors the synchronize usage type in the analysis's
    /// generic properties and writes user choices back to it.
    /// </summary>
    internal sealed class SolveDateTimeSynchronizeUsageTypeComboBoxViewModel : ComboBox, IDisposable
    {
        #region Private Members

        private bool _disposed;
        private bool _initialized;
        private string _refreshingItemText = string.Empty;

        #endregion Private Members

        #region Constructor / Dispose

        private SolveDateTimeSynchronizeUsageTypeComboBoxViewModel()
        {
        }

        ~SolveDateTimeSynchronizeUsageTypeComboBoxViewModel()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Shared by Dispose and the finalizer. _disposed makes repeated calls do nothing, and the
        /// handler is detached only if Initialize attached it.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                _disposed = true;
                if (_initialized)
                {
                    NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged -= AnalysisContext_PropertyChanged;
                    _initialized = false;
                }
                if (disposing)
                {
                    // Only an explicit Dispose suppresses the finalizer, so it does not run again
                    // after the handler has been detached.
                    GC.SuppressFinalize(this);
                }
            }
        }

        #endregion Constructor / Dispose

        #region Initialize / AnalysisContext_PropertyChanged

        /// <summary>
        /// Runs lazily from the first OnUpdate. Items are filled and the selection is set before
        /// subscribing, so the first sync cannot be re-entered from the event.
        /// </summary>
        internal void Initialize()
        {
            Refill();
            RefreshProperties();
            NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged += AnalysisContext_PropertyChanged;
            _initialized = true;
        }

        private void AnalysisContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The event handler may be called from a worker thread and we need ot make sure we are executing on the UI thread, since we will
            // be referencing WPF classes and collections
            if (!FrameworkApplication.TestMode && !Application.Current.Dispatcher.CheckAccess())
            {
                // Invoke is synchronous. The worker thread waits while the handler runs again on
                // the UI thread, where this branch is skipped.
                Application.Current.Dispatcher.Invoke(new Action<object, PropertyChangedEventArgs>(AnalysisContext_PropertyChanged),
                                                     System.Windows.Threading.DispatcherPriority.Normal, sender, e);
                return;
            }

            // The item list depends on the solve type, so it is rebuilt before the selection is
            // restored from the new properties.
            if (e.PropertyName == nameof(AnalysisContext.NAGenericProperties))
            {
                Refill();
                RefreshProperties();
            }
        }

        #endregion Initialize / AnalysisContext_PropertyChanged

        #region Overrides

        /// <summary>
        /// Called when an item is selected (such as by the user).
        /// </summary>
        protected override void OnSelectionChange(ComboBoxItem item)
        {
            base.OnSelectionChange(item);

            // Determine the new selection text
            string itemText = string.Empty;
            // _refreshingItemText holds the text RefreshSelectedItem is about to select. A
            // matching item text means this callback came from a refresh, not the user. It is
            // cleared after one check, so it only covers the next callback.
            if (!String.IsNullOrEmpty(item?.Text))
                itemText = item.Text;

            // Assume that a selection item was explicitly chosen if the currently selected text and the new text are different
            bool comboSelectionChanged = (itemText != _refreshingItemText);

            // Reset the string that indicates whether or not we are in the middle of refreshing selected items
            _refreshingItemText = string.Empty;

            // The following check should be sufficient, however, OnSelectionChange may be called after explicitly setting the selected index.
            // Therefore, we need to make user the calling method of OnSelectionChange is not part of the refresh process.
            if (comboSelectionChanged)
            {
                // Only set the new value if an explicit selection was made
                if (!NetworkAnalysisTransportationModule.AnalysisContext.RefreshingSolverProps)
                {
                    string newValueText = itemText;

                    if (!String.IsNullOrEmpty(newValueText))
                    {
                        // One test chooses both the label parsing mode and the target property
                        // (VRP or not), so the two always stay paired.
                        bool timeOfDayRelevant = (NetworkAnalysisTransportationModule.AnalysisContext.SolveType != NASolveType.VehicleRoutingProblem);
                        NASynchronizeUsageType newValue = NAEnumConverter.ParseSynchronizeUsageType(newValueText, timeOfDayRelevant);

                        // Text that parses to no usage type (Undefined) maps to no write and
                        // leaves the analysis unchanged; None is written like any other entry.
                        if (newValue != NASynchronizeUsageType.Undefined)
                        {
                            AnalysisContext.SetSolverPropertyNotify(timeOfDayRelevant ? NAPropertyType.TimeSynchronizeUsageType : NAPropertyType.DaySynchronizeUsageType, newValue);
                        }
                    }
                }
            }
        }

        protected override void OnUpdate()
        {
            if (!_initialized)
                Initialize();

            // Always enabled, unlike the date and time controls, whose enabled state follows the
            // usage type.
            base.Enabled = true;
            base.OnUpdate();
        }

        #endregion Overrides

        #region Private Methods

        private void RefreshProperties()
        {
            NAGenericProperties genericProps = NetworkAnalysisTransportationModule.AnalysisContext.NAGenericProperties;
            bool timeOfDayRelevant = (NetworkAnalysisTransportationModule.AnalysisContext.SolveType != NASolveType.VehicleRoutingProblem);
            string newSynchronizeUsageTypeText = NAEnumConverter.SynchronizeUsageTypeToString(genericProps.SynchronizeUsageType, timeOfDayRelevant);
            RefreshSelectedItem(newSynchronizeUsageTypeText);
        }

        /// <summary>
        /// Null or empty clears the selection. Text that matches no item also leaves SelectedItem
        /// null.
        /// </summary>
        private void RefreshSelectedItem(string itemText)
        {
            if (String.IsNullOrEmpty(itemText))
                itemText = string.Empty;

            // Indicate that we are refreshing by setting this field prior to setting the selected item
            // (which calls OnSelectionChange). Having this state set allows us to detect whether or
            // not the current refresh call resulted in a selected item change (i.e., if it did
            // result in a change then the user imitated it).
            _refreshingItemText = itemText;

            object newlySelectedItem = null;

            if (!String.IsNullOrEmpty(itemText))
            {
                // If several items share the text, the first one wins.
                foreach (ComboBoxItem cboItem in ItemCollection
                    .OfType<ComboBoxItem>()
                    .Where(cboItem => cboItem.Text == itemText))
                {
                    newlySelectedItem = cboItem;
                    break;
                }
            }

            SelectedItem = newlySelectedItem;
        }

        private void ClearSelectedItem()
        {
            RefreshSelectedItem(null);
        }

        #endregion Private Methods

        #region Refill

        private void Refill()
        {
            NDXSchemaProperties ndxSchemaProps = NetworkAnalysisTransportationModule.AnalysisContext.ActiveNDXSchemaProperties;

            // Resetting to empty first means any selection change raised while clearing compares
            // equal to an empty item text, so it is not taken as a user choice.
            _refreshingItemText = string.Empty;
            Clear();

            NAGenericProperties genericProps = NetworkAnalysisTransportationModule.AnalysisContext.NAGenericProperties;
            bool timeOfDayRelevant = (NetworkAnalysisTransportationModule.AnalysisContext.SolveType != NASolveType.VehicleRoutingProblem);

            NASynchronizeUsageType[] applicableSynchronizeUsageTypes = [];

            // Non-VRP solves offer None and Now as well. VRP offers only the three date-based
            // types.
            if (timeOfDayRelevant)
                applicableSynchronizeUsageTypes =
                [
                    NASynchronizeUsageType.None,
                    NASynchronizeUsageType.CustomDateAndTimeOfDay,
                    NASynchronizeUsageType.DayOfWeek,
                    NASynchronizeUsageType.Today,
                    NASynchronizeUsageType.Now
                ];
            else
                applicableSynchronizeUsageTypes =
                [
                    NASynchronizeUsageType.CustomDateAndTimeOfDay,
                    NASynchronizeUsageType.DayOfWeek,
                    NASynchronizeUsageType.Today
                ];

            // Create our synchronize usage ComboBoxItem objects from our approved entries
            foreach (NASynchronizeUsageType usageType in applicableSynchronizeUsageTypes)
            {
                ComboBoxItem item = SynchronizeUsageTypeVMFactory(usageType, timeOfDayRelevant);
                if (item != null)
                    Add(item);
            }
            // Refill always ends with no selection. Callers follow it with RefreshProperties to
            // select the current value.
            ClearSelectedItem();
        }

        static private ComboBoxItem SynchronizeUsageTypeVMFactory(NASynchronizeUsageType usageType, bool supportsTimeOfDay)
        {
            return new ComboBoxItem(
                NAEnumConverter.SynchronizeUsageTypeToString(usageType, supportsTimeOfDay)
            );
        }

        #endregion Refill
    }
}
