
/*
 * Drives a ribbon control that shows and edits the time of day used when solving the active
 * network analysis. The first OnUpdate runs Initialize, which refreshes and subscribes to
 * AnalysisContext.PropertyChanged, and each NAGenericProperties change refreshes again on the UI
 * thread. Refresh makes the time editable for custom date, Today and day-of-week synchronization
 * and read-only otherwise, and fills the bound properties under IsRefreshing. A time chosen by the
 * user is reduced to its time part and written to the solver as an OLE Automation date.
 */
using System;
using System.ComponentModel;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.Mapping.NA;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
    internal sealed class SolveTimeOfDayViewModel : CustomControl, IDisposable
    {
        #region Private Members

        private bool _initialized;
        private bool _disposed;

        /// <summary>
        /// Mirrors the enabled state of the control and is set only by Refresh.
        /// </summary>
        bool _canEditTimeOfDay;
        DateTime? _timeOfDay;
        string _timeOfDayFixedString = string.Empty;

        #endregion Private Members

        #region Constructor / Dispose

        private SolveTimeOfDayViewModel()
        {
        }

        /// <summary>
        /// The finalizer shares Dispose, whose _disposed flag keeps the handler from being removed
        /// twice.
        /// </summary>
        ~SolveTimeOfDayViewModel()
        {
            if (!_disposed)
                Dispose();
        }

        public void Dispose()
        {
            if (!_disposed)
            {
                _disposed = true;
                // Only Initialize subscribes, so nothing is removed when it never ran.
                if (_initialized)
                {
                    NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged -= AnalysisContext_PropertyChanged;
                }
            }
        }

        #endregion Constructor / Dispose

        #region Initialize / AnalysisContext_PropertyChanged

        internal void Initialize()
        {
            // Marking the instance initialized before Refresh stops OnUpdate from calling
            // Initialize again, even when Refresh fails.
            _initialized = true;
            Refresh();
            NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged += AnalysisContext_PropertyChanged;
        }

        /// <summary>
        /// A call from a worker thread is re-run on the UI thread through Dispatcher.Invoke, which
        /// waits for it, because Refresh updates bound WPF properties. Test mode skips this check.
        /// </summary>
        private void AnalysisContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The event handler may be called from a worker thread and we need ot make sure we are executing on the UI thread, since we will
            // be referencing WPF classes and collections
            if (!FrameworkApplication.TestMode && !System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                System.Windows.Application.Current.Dispatcher.Invoke(new Action<object, PropertyChangedEventArgs>(AnalysisContext_PropertyChanged),
                                                     System.Windows.Threading.DispatcherPriority.Normal, sender, e);
                return;
            }

            // Only refresh if properties have potentially changed
            if (e.PropertyName == nameof(AnalysisContext.NAGenericProperties))
            {
                Refresh();
            }
        }

        #endregion Initialize / AnalysisContext_PropertyChanged

        #region Overrides

        protected override void OnUpdate()
        {
            if (!_initialized)
                Initialize();

            // Disabled for Now and for any unlisted usage type such as None.
            base.Enabled = CanEditTimeOfDay;

            base.OnUpdate();
        }

        #endregion Overrides

        #region Properties

        public bool CanEditTimeOfDay
        {
            get { return _canEditTimeOfDay; }
            set { SetProperty(ref _canEditTimeOfDay, value, () => CanEditTimeOfDay); }
        }

        public DateTime? TimeOfDay
        {
            get { return _timeOfDay; }
            set
            {
                // Writes only on a real change made outside Refresh while the time is editable. A
                // null time is stored without a write.
                if (SetProperty(ref _timeOfDay, value, () => TimeOfDay) &&
                    !IsRefreshing &&
                    CanEditTimeOfDay)
                {
                    // Determine if a selection was made - interpret empty as a selection of None
                    if (TimeOfDay.HasValue)
                    {
                        // Strip off the date component
                        DateTime fullTimeOfDay = TimeOfDay.Value;
                        // Only the time of the chosen value survives. For a value at 13:30, a
                        // 13:30 TimeSpan is added to the base epoch from DateTimeUtility, so the
                        // same time picked on any day produces the same double.
                        DateTime baseEpochDateTime = DateTimeUtility.GetBaseVariantEpochDateTime();
                        TimeSpan timeOfDayTimeSpan = fullTimeOfDay.TimeOfDay;
                        DateTime convertTimeOfDayDate = baseEpochDateTime.Add(timeOfDayTimeSpan);
                        double convertTimeOfDay = convertTimeOfDayDate.ToOADate();
                        AnalysisContext.SetSolverPropertyNotify(NAPropertyType.TimeOfDay, convertTimeOfDay);
                    }
                }
            }
        }

        public string TimeOfDayFixedString
        {
            get { return _timeOfDayFixedString; }
            set { SetProperty(ref _timeOfDayFixedString, value, () => TimeOfDayFixedString); }
        }

        /// <summary>
        /// Set during Refresh so the TimeOfDay setter does not echo refreshed values back to the
        /// solver.
        /// </summary>
        internal bool IsRefreshing { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Rebuilds the bound properties from NAGenericProperties. An exception is only written to
        /// the console and not rethrown, so properties already assigned keep their new values and
        /// the rest keep their old ones. IsRefreshing is reset either way.
        /// </summary>
        internal void Refresh()
        {
            try
            {
                IsRefreshing = true;

                NAGenericProperties genericProps = NetworkAnalysisTransportationModule.AnalysisContext.NAGenericProperties;
                bool canEditTimeOfDay = false;
                DateTime? timeOfDay = null;
                string timeOfDayFixedString = string.Empty;
                string tooltipString = string.Empty;
                string timeUsageStr = string.Empty;
                // Time usage types other than depart and arrive leave the short label empty in the
                // tooltip.
                switch (genericProps.TimeUsageType)
                {
                    case NATimeUsageType.DepartTime:
                        timeUsageStr = CommandsRes.TimeUsageDepartShort;
                        break;
                    case NATimeUsageType.ArriveTime:
                        timeUsageStr = CommandsRes.TimeUsageArriveShort;
                        break;
                }

                // CustomDateAndTimeOfDay, Today and DayOfWeek all take a user time. Now uses the
                // current time, so it only gets a fixed-text tooltip, and any other type gets no
                // tooltip at all.
                switch (genericProps.SynchronizeUsageType)
                {
                    case NASynchronizeUsageType.CustomDateAndTimeOfDay:
                    case NASynchronizeUsageType.Today:
                    case NASynchronizeUsageType.DayOfWeek:
                        canEditTimeOfDay = true;
                        tooltipString = string.Format(CommandsRes.CustomTimeOfDay_TooltipFormat1Arg, timeUsageStr);
                        break;
                    case NASynchronizeUsageType.Now:
                        canEditTimeOfDay = false;
                        tooltipString = string.Format(CommandsRes.Now_TooltipFormat2Arg, timeUsageStr, NAEnumConverterRes.TimeSynchronizeUsageNow);
                        break;
                    default:
                        canEditTimeOfDay = false;
                        break;
                }

                // Calculate all of our common strings and ensure the UI reflects the current values
                if (canEditTimeOfDay)
                {
                    timeOfDay = NAEnumConverter.GetSolveTimeOfDay(genericProps);
                }
                else
                {
                    // timeOfDay is still null in this branch, so the fixed string always comes
                    // from GetSolveTimeOfDayString.
                    timeOfDayFixedString = timeOfDay.HasValue
                                               ? string.Empty
                                               : NAEnumConverter.GetSolveTimeOfDayString(genericProps);
                }

                // Set the properties
                CanEditTimeOfDay = canEditTimeOfDay;
                // With IsRefreshing set, this assignment only updates the UI and does not reach
                // the solver.
                TimeOfDay = timeOfDay;
                TimeOfDayFixedString = timeOfDayFixedString;
                Tooltip = tooltipString;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            finally
            {
                IsRefreshing = false;
            }
        }
        #endregion Methods
    }
}
