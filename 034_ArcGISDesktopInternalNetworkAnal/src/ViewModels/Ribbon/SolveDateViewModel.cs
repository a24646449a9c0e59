
/*
 * Drives a ribbon control that shows and edits the date part of the solve time for the active
 * network analysis. On the first OnUpdate it initializes: it loads the floating day descriptions,
 * runs Refresh and subscribes to AnalysisContext.PropertyChanged, after which each
 * NAGenericProperties change runs Refresh again. Refresh reads the synchronize usage type and
 * picks one of three modes (an editable calendar date, an editable day of week, or a read-only
 * string) and fills the bound properties while IsRefreshing is set. Outside a refresh, edits to
 * CalendarDate, FloatingDayTypeDescription or FloatingDayType are written back to the solver
 * through AnalysisContext.SetSolverPropertyNotify.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.Mapping.NA;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using System.Windows;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
    internal sealed class SolveDateViewModel : CustomControl, IDisposable
    {
        #region Private Members

        /// <summary>
        /// True once Initialize has run. OnUpdate uses it to initialize lazily, and Dispose uses it
        /// to decide whether a handler must be removed.
        /// </summary>
        private bool _initialized;
        private bool _disposed;

        //corresponds to the 'concrete' ANAProperty tags in the NAProperties (e.g., CalendarDate, FloatingDayType)
        NAPropertyType _solverPropertyType;
        /// <summary>
        /// Enables the whole control in OnUpdate. Refresh sets it true only for the
        /// CustomDateAndTimeOfDay and DayOfWeek usage types.
        /// </summary>
        bool _canEditDate;
        /// <summary>
        /// In an editable mode exactly one of these two flags is true, and it decides which value
        /// Refresh loads. Only the calendar flag is also checked by a setter, CalendarDate.
        /// </summary>
        bool _canEditCalendarDate;
        bool _canEditFloatingDayType;
        DateTime? _calendarDate;
        IEnumerable<string> _floatingDayTypeDescriptions;
        string _floatingDayTypeDescription = string.Empty;
        NAFloatingDayType _floatingDayType;
        /// <summary>
        /// Read-only text shown when neither date kind is editable, such as for Now or Today.
        /// </summary>
        string _dateFixedString = string.Empty;
        string _dayFixedString = string.Empty;

        #endregion Private Members

        #region Constructor / Dispose

        private SolveDateViewModel()
        {
        }

        /// <summary>
        /// The finalizer reuses Dispose, and the _disposed flag keeps the unsubscription from
        /// running twice.
        /// </summary>
        ~SolveDateViewModel()
        {
            if (!_disposed)
                Dispose();
        }

        /// <summary>
        /// Detaches the handler only when Initialize ran, since only Initialize subscribes. Later
        /// calls do nothing because _disposed is already set.
        /// </summary>
        public void Dispose()
        {
            if (!_disposed)
            {
                _disposed = true;
                if (_initialized)
                {
                    NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged -= AnalysisContext_PropertyChanged;
                }
            }
        }

        #endregion Constructor / Dispose

        #region Initialize / AnalysisContext_PropertyChanged

        /// <summary>
        /// _initialized is set before Refresh, so a Refresh that throws does not make the next
        /// OnUpdate initialize again. The descriptions list is loaded once and kept across
        /// refreshes.
        /// </summary>
        internal void Initialize()
        {
            _initialized = true;

            if (FloatingDayTypeDescriptions == null)
            {
                FloatingDayTypeDescriptions = NAEnumConverter.GetFloatingDayTypeDescriptions(false);
            }

            Refresh();
            NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged += AnalysisContext_PropertyChanged;
        }

        /// <summary>
        /// Must run on the UI thread because it updates bound properties. A call from another
        /// thread is re-sent through Dispatcher.Invoke, which blocks until the handler finishes
        /// there. In test mode the thread check is skipped.
        /// </summary>
        private void AnalysisContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The event handler may be called from a worker thread and we need ot make sure we are executing on the UI thread, since we will
            // be referencing WPF classes and collections
            if (!FrameworkApplication.TestMode && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(new Action<object, PropertyChangedEventArgs>(AnalysisContext_PropertyChanged),
                                                     System.Windows.Threading.DispatcherPriority.Normal, sender, e);
                return;
            }

            // Only a change of NAGenericProperties carries the date settings, so other property
            // names are ignored.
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

            // The control is disabled whenever Refresh found no editable date, for example for
            // Now, Today or None.
            base.Enabled = CanEditDate;

            base.OnUpdate();
        }

        #endregion Overrides

        #region Properties

        public NAPropertyType SolverPropertyType
        {
            get { return _solverPropertyType; }
            set { SetProperty(ref _solverPropertyType, value, () => SolverPropertyType); }
        }

        public bool CanEditDate
        {
            get { return _canEditDate; }
            set { SetProperty(ref _canEditDate, value, () => CanEditDate); }
        }

        public bool CanEditCalendarDate
        {
            get { return _canEditCalendarDate; }
            set { SetProperty(ref _canEditCalendarDate, value, () => CanEditCalendarDate); }
        }

        public bool CanEditFloatingDayType
        {
            get { return _canEditFloatingDayType; }
            set { SetProperty(ref _canEditFloatingDayType, value, () => CanEditFloatingDayType); }
        }

        public DateTime? CalendarDate
        {
            get { return _calendarDate; }
            set
            {
                // SetProperty returns false when the value is unchanged, so re-selecting the same
                // date writes nothing. Writes are also suppressed during Refresh and while the
                // calendar is not editable, and a null date is stored but not written back.
                if (SetProperty(ref _calendarDate, value, () => CalendarDate)
                    && !IsRefreshing
                    && CanEditCalendarDate)
                {
                    // Determine if a selection was made - interpret empty as a selection of None
                    if (CalendarDate.HasValue)
                    {
                        if (_solverPropertyType == NAPropertyType.CalendarDate)
                        {
                            // ToOADate gives the date as a double counting days since the OLE
                            // Automation epoch, with the time of day as the fraction, and that
                            // double is what the solver receives.
                            double convertDate = CalendarDate.Value.ToOADate();
                            AnalysisContext.SetSolverPropertyNotify(NAPropertyType.CalendarDate, convertDate);
                        }
                    }
                }
            }
        }

        public IEnumerable<string> FloatingDayTypeDescriptions
        {
            get { return _floatingDayTypeDescriptions; }
            set { SetProperty(ref _floatingDayTypeDescriptions, value, () => FloatingDayTypeDescriptions); }
        }

        public NAFloatingDayType FloatingDayType
        {
            get { return _floatingDayType; }
            set
            {
                // Unlike CalendarDate there is no editability check here. The write happens only
                // when the active solver property is FloatingDayType, which Refresh sets only for
                // DayOfWeek.
                if (SetProperty(ref _floatingDayType, value, () => FloatingDayType)
                    && !IsRefreshing)
                {
                    if (_solverPropertyType == NAPropertyType.FloatingDayType)
                    {
                        // timeOfDayRelevant is false only for the vehicle routing problem and is
                        // passed along with the value.
                        bool timeOfDayRelevant = (NetworkAnalysisTransportationModule.AnalysisContext.SolveType != NASolveType.VehicleRoutingProblem);
                        AnalysisContext.SetSolverPropertyNotify(NAPropertyType.FloatingDayType, FloatingDayType, timeOfDayRelevant);
                    }
                }
            }
        }

        public string FloatingDayTypeDescription
        {
            get { return _floatingDayTypeDescription; }
            set
            {
                // Maps the chosen description back to the enum and assigns FloatingDayType, whose
                // setter performs the solver write. Empty text and refreshes are skipped, so
                // Refresh can clear the description without writing.
                if (SetProperty(ref _floatingDayTypeDescription, value, () => FloatingDayTypeDescription)
                    && !IsRefreshing
                    && !String.IsNullOrEmpty(FloatingDayTypeDescription))
                {
                    FloatingDayType = NAEnumConverter.ParseFloatingDayType(FloatingDayTypeDescription);
                }
            }
        }

        public string DateFixedString
        {
            get { return _dateFixedString; }
            set { SetProperty(ref _dateFixedString, value, () => DateFixedString); }
        }

        public string DayFixedString
        {
            get { return _dayFixedString; }
            set { SetProperty(ref _dayFixedString, value, () => DayFixedString); }
        }

        /// <summary>
        /// True for the length of Refresh, so the property setters update the UI without writing
        /// the values back to the solver.
        /// </summary>
        internal bool IsRefreshing { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Rebuilds every bound property from NAGenericProperties. Values are gathered in locals
        /// first and assigned together at the end. A failure is logged and rethrown, and
        /// IsRefreshing is reset in every case.
        /// </summary>
        internal void Refresh()
        {
            try
            {
                IsRefreshing = true;

                NAGenericProperties genericProps = NetworkAnalysisTransportationModule.AnalysisContext.NAGenericProperties;
                NAPropertyType solverPropType = NAPropertyType.None;
                bool canEditDate = false;
                bool canEditCalendarDate = false;
                bool canEditFloatingDayType = false;
                DateTime? calendarDate = null;
                NAFloatingDayType floatingDayType = NAFloatingDayType.Undefined;
                string floatingDayTypeDescription = string.Empty;
                string dateFixedString = string.Empty;
                string tooltipString = string.Empty;
                string timeUsageStr = string.Empty;
                // Time usage types other than depart and arrive leave the short label empty, so
                // the tooltips are formatted with an empty argument.
                switch (genericProps.TimeUsageType)
                {
                    case NATimeUsageType.DepartTime:
                        timeUsageStr = CommandsRes.TimeUsageDepartShort;
                        break;
                    case NATimeUsageType.ArriveTime:
                        timeUsageStr = CommandsRes.TimeUsageArriveShort;
                        break;
                }

                // Determine whether or not we can disable this control (e.g., nondate-based time zones do not have a date)
                switch (genericProps.SynchronizeUsageType)
                {
                    // Example: DayOfWeek yields SolverPropertyType FloatingDayType, CanEditDate
                    // true, CanEditCalendarDate false, a null CalendarDate and an empty
                    // DateFixedString. Any type not listed, such as None, keeps all defaults, an
                    // empty tooltip and a disabled control.
                    case NASynchronizeUsageType.CustomDateAndTimeOfDay:
                        solverPropType = NAPropertyType.CalendarDate;
                        canEditDate = true;
                        canEditCalendarDate = true;
                        canEditFloatingDayType = false;
                        tooltipString = string.Format(CommandsRes.CustomDate_TooltipFormat1Arg, timeUsageStr);
                        break;
                    case NASynchronizeUsageType.DayOfWeek:
                        solverPropType = NAPropertyType.FloatingDayType;
                        canEditDate = true;
                        canEditCalendarDate = false;
                        canEditFloatingDayType = true;
                        tooltipString = string.Format(CommandsRes.DayOfWeek_TooltipFormat1Arg, timeUsageStr);
                        break;
                    // Now and Today fix the date, so they only get a tooltip and fall through to
                    // the read-only string below.
                    case NASynchronizeUsageType.Now:
                    case NASynchronizeUsageType.Today:
                        tooltipString = string.Format(CommandsRes.Today_TooltipFormat2Arg, timeUsageStr, NAEnumConverterRes.Today);
                        break;
                }

                // Calculate all of our common strings and ensure the UI reflects the current values
                if (canEditCalendarDate)
                {
                    calendarDate = NAEnumConverter.GetSolveCalendarDate(genericProps);
                }
                else if (canEditFloatingDayType)
                {
                    floatingDayType = genericProps.FloatingDayType;
                    floatingDayTypeDescription = NAEnumConverter.GetSolveDateString(genericProps);
                }
                else
                {
                    // Both the day-of-week text and the read-only text come from
                    // GetSolveDateString; only the mode decides which property receives it.
                    dateFixedString = NAEnumConverter.GetSolveDateString(genericProps);
                }

                // Set the properties
                SolverPropertyType = solverPropType;
                // Because IsRefreshing is set, none of these assignments writes to the solver.
                // They only raise change notifications for the bound UI.
                CanEditDate = canEditDate;
                CanEditCalendarDate = canEditCalendarDate;
                CanEditFloatingDayType = canEditFloatingDayType;
                CalendarDate = calendarDate;
                FloatingDayType = floatingDayType;
                FloatingDayTypeDescription = floatingDayTypeDescription;
                DateFixedString = dateFixedString;
                Tooltip = tooltipString;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                // Rethrowing lets a failure in Refresh reach Initialize or the PropertyChanged
                // handler that called it.
                throw;
            }
            finally
            {
                IsRefreshing = false;
            }
        }
        #endregion Methods
    }
}
