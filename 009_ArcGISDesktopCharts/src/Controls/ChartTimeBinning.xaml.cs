/*
 * Edits a chart's CIM time-binning settings in a WPF control, exchanged through the two-way bound
 * TimeBinning dependency property. When TimeBinning is assigned, its change callback copies the
 * CIM object into private fields and raises PropertyChanged so the XAML controls refresh. Editing
 * setters work the other way: they write into the current TimeBinning object, then assign an XML
 * round-trip copy back to TimeBinning. That copy re-runs the callback and flows out through the
 * binding. The trim, aggregation and reference-time setters and the popup-close and reset commands
 * assume TimeBinning is non-null, that is, that binning is enabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Charts.LocalResources;

namespace ArcGIS.Desktop.Charts.Controls
{
    /// <summary>
    /// Interaction logic for ChartTimeBinning.xaml
    /// </summary>
    internal partial class ChartTimeBinning
        : UserControl, INotifyPropertyChanged
    {
        #region Private data

        /// <summary>
        /// Backs BinningEnabled. The change callback sets it to true for a non-null TimeBinning and
        /// to false for null, and raises the notification.
        /// </summary>
        private bool _bBinningEnabled;
        private bool _bTrimIncompleteIntervals;
        /// <summary>
        /// Index into _timeAggregationTypes: 0 is SnapToEarliest, 1 RoundToLatest, 2 ReferenceTime.
        /// </summary>
        private int _selectedTimeAggregationType;
        private DateTime? _referenceTime;
        private bool _referenceTimeEnabled;
        /// <summary>
        /// Combo labels; their positions must stay in step with the 0/1/2 mapping used in the
        /// change callback and in SelectedTimeAggregationType.
        /// </summary>
        private List<string> _timeAggregationTypes = new List<string>() {  ChartPaneRes.SnapToFirst, ChartPaneRes.SnapToLast , ChartPaneRes.ReferenceTime };

        /// <summary>
        /// Drives the interval popup's visibility.
        /// </summary>
        private bool _bShowTimeIntervalUI;
        /// <summary>
        /// Together with _curSelectedTimeUnit, a snapshot taken when the popup opens and compared
        /// when it closes to detect whether the user changed the interval.
        /// </summary>
        private int _curIntervalSize;
        private int _curSelectedTimeUnit;
        private string _timeIntervalString;

        /// <summary>
        /// List order defines the indices held in SelectedTimeUnit. The callback finds an entry by
        /// its CIM unit, and the close handler reads an entry back by index.
        /// </summary>
        private List<TimeUnitsDesc> _timeUnits = new List<TimeUnitsDesc>()
        {
            new TimeUnitsDesc( ChartPaneRes.timeUnitSeconds, "Seconds", ArcGIS.Core.CIM.esriTimeUnits.esriTimeUnitsSeconds),
            new TimeUnitsDesc( ChartPaneRes.timeUnitMinutes, "Minutes", ArcGIS.Core.CIM.esriTimeUnits.esriTimeUnitsMinutes),
            new TimeUnitsDesc( ChartPaneRes.timeUnitHours, "Hours", ArcGIS.Core.CIM.esriTimeUnits.esriTimeUnitsHours),
            new TimeUnitsDesc( ChartPaneRes.timeUnitDays, "Days", ArcGIS.Core.CIM.esriTimeUnits.esriTimeUnitsDays),
            new TimeUnitsDesc( ChartPaneRes.timeUnitWeeks, "Weeks", ArcGIS.Core.CIM.esriTimeUnits.esriTimeUnitsWeeks),
            new TimeUnitsDesc( ChartPaneRes.timeUnitMonths, "Months", ArcGIS.Core.CIM.esriTimeUnits.esriTimeUnitsMonths),
            new TimeUnitsDesc( ChartPaneRes.timeUnitYears, "Years", ArcGIS.Core.CIM.esriTimeUnits.esriTimeUnitsYears),
        };

        /// <summary>
        /// Mirrors the inverse of CalculateAutomaticTimeInterval: true once a manual interval is in
        /// effect.
        /// </summary>
        private bool _bResetTimeIntervalEnabled;
        private int _selectedTimeUnit;
        private int _intervalSize;

        /// <summary>
        /// Deep copy of the last non-null TimeBinning, or of the defaults. It survives turning
        /// binning off, so turning it back on restores the earlier settings.
        /// </summary>
        private ArcGIS.Core.CIM.CIMChartTimeBinningProperties? _curTimeBinning;

        #endregion

        public ChartTimeBinning()
        {
            InitializeComponent();

            // Commands bound from XAML; each can always execute.
            ShowTimeIntervalPopupCmd = new RelayCommand(() =>
            {
                ShowTimeIntervalPopup();
            }, () => true, false, false);

            OnTimeIntervalPopupClosedCmd = new RelayCommand(() =>
            {
                OnTimeIntervalPopupClosed();
            }, () => true, false, false);

            OnResetTimeIntervalCmd = new RelayCommand(() =>
            {
                OnResetTimeInterval();
            }, () => true, false, false);

            BinningEnabled = false;
        }

        #region Dependency properties

        public static readonly DependencyProperty EnableBinningTitleString =
            DependencyProperty.Register("EnableBinningTitle", typeof(string), typeof(ChartTimeBinning), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Binds two-way by default, so the copies assigned from this control reach the bound
        /// source.
        /// </summary>
        public static readonly DependencyProperty TimeBinningProperties =
            DependencyProperty.Register("TimeBinning", typeof(ArcGIS.Core.CIM.CIMChartTimeBinningProperties), typeof(ChartTimeBinning), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTimeBinningPropertiesChanged));

        public string EnableBinningTitle { get => (string)GetValue(EnableBinningTitleString); set => SetValue(EnableBinningTitleString, value); }

        public ArcGIS.Core.CIM.CIMChartTimeBinningProperties TimeBinning { get => (ArcGIS.Core.CIM.CIMChartTimeBinningProperties)GetValue(TimeBinningProperties); set => SetValue(TimeBinningProperties, value); }

        private static void OnTimeBinningPropertiesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is ChartTimeBinning c))
                return;
            var newValue = e.NewValue as ArcGIS.Core.CIM.CIMChartTimeBinningProperties;

            // A null value only clears the enabled flag; the other fields and _curTimeBinning keep
            // their previous values.
            if (newValue == null)
            {
                c._bBinningEnabled = false;
                c.OnNotifyPropertyChanged("BinningEnabled");
                return;
            }

            c._bTrimIncompleteIntervals = newValue.TrimIncompleteTimeInterval;
            c.OnNotifyPropertyChanged("TrimIncompleteIntervals");

            // Aggregation types not listed here leave the previous index unchanged.
            switch (newValue.TimeAggregationType)
            {
                case ArcGIS.Core.CIM.ChartTimeAggregationType.SnapToEarliest:
                    { c._selectedTimeAggregationType = 0; break; }
                case ArcGIS.Core.CIM.ChartTimeAggregationType.RoundToLatest:
                    { c._selectedTimeAggregationType = 1; break; }
                case ArcGIS.Core.CIM.ChartTimeAggregationType.ReferenceTime:
                    { c._selectedTimeAggregationType = 2; break; }
            }
            c.OnNotifyPropertyChanged("SelectedTimeAggregationType");

            c.ReferenceTimeEnabled = (newValue.TimeAggregationType == ArcGIS.Core.CIM.ChartTimeAggregationType.ReferenceTime);
            if (newValue.ReferenceTime != null)
                c._referenceTime = newValue.ReferenceTime.Time;
            else c._referenceTime = null;
            c.OnNotifyPropertyChanged("ReferenceTime");

            // Find returns null when no unit matches, and IndexOf(null) then gives -1. That skips
            // the interval string update below and is rejected by the popup-close guard.
            c.SelectedTimeUnit = c.TimeUnits.IndexOf(c.TimeUnits.Find(tu => tu.TimeUnits == newValue.TimeIntervalUnits));            

            // IntervalSize ignores values outside 1..10000. A stored size of 0, for example, keeps
            // the previous IntervalSize.
            c.IntervalSize = (int)newValue.TimeIntervalSize;
            c._bResetTimeIntervalEnabled = !newValue.CalculateAutomaticTimeInterval;
            c.OnNotifyPropertyChanged("ResetTimeIntervalEnabled");

            // For example, size 5 with the Days entry gives "5 " followed by the localized day
            // label and a trailing space.
            if (c.SelectedTimeUnit >= 0)
                c.TimeIntervalString = string.Format("{0} {1} ", c.IntervalSize, c.TimeUnits[c.SelectedTimeUnit].Name);

            // The XML round trip produces a separate object, so later in-place edits to
            // TimeBinning do not alter this snapshot.
            c._curTimeBinning = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<ArcGIS.Core.CIM.CIMChartTimeBinningProperties>(ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(newValue), false);

            // Set last, after every other field reflects the new value.
            c._bBinningEnabled = true;
            c.OnNotifyPropertyChanged("BinningEnabled");
        }

        #endregion

        #region General properties

        public bool BinningEnabled
        {
            get { return _bBinningEnabled; }
            set
            {
                if (_bBinningEnabled != value)
                {
                    _bBinningEnabled = value;

                    // Raise OnPropertyChanged of TimeBinning with a copy of the current data
                    // as a result we create a copy of the visible current data
                    if (_bBinningEnabled)
                    {
                        // First enable with no earlier settings: trim on, snap to earliest,
                        // automatic interval.
                        if (_curTimeBinning == null)
                        {
                            _curTimeBinning = new ArcGIS.Core.CIM.CIMChartTimeBinningProperties();
                            _curTimeBinning.TrimIncompleteTimeInterval = true;
                            _curTimeBinning.TimeAggregationType = ArcGIS.Core.CIM.ChartTimeAggregationType.SnapToEarliest;
                            _curTimeBinning.CalculateAutomaticTimeInterval = true;
                        }
                        // Assigning the copy runs the change callback, which sets _bBinningEnabled
                        // and raises the BinningEnabled notification. This setter raises none
                        // itself.
                        TimeBinning = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<ArcGIS.Core.CIM.CIMChartTimeBinningProperties>(ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(_curTimeBinning), false);
                    }
                    else
                        TimeBinning = null;
                }
            }
        }

        #endregion

        #region Trim incomplete intervals

        public bool TrimIncompleteIntervals
        {
            get { return _bTrimIncompleteIntervals; }
            set
            {
                if (_bTrimIncompleteIntervals != value)
                {
                    _bTrimIncompleteIntervals = value;
                    // Writes into the current object, then reassigns a fresh copy so the property
                    // holds a new instance. The callback then runs and the binding pushes the
                    // value out.
                    TimeBinning.TrimIncompleteTimeInterval = value;
                    TimeBinning = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<ArcGIS.Core.CIM.CIMChartTimeBinningProperties>(ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(TimeBinning), false);
                }
            }
        }

        #endregion

        #region Time Aggregation

        public int SelectedTimeAggregationType
        {
            get { return _selectedTimeAggregationType; }
            set
            {
                if (_selectedTimeAggregationType != value)
                {
                    _selectedTimeAggregationType = value;                   

                    // An index outside 0..2 writes nothing, but a copy is still reassigned.
                    switch (SelectedTimeAggregationType)
                    {
                        case 0:
                            TimeBinning.TimeAggregationType = ArcGIS.Core.CIM.ChartTimeAggregationType.SnapToEarliest;
                            break;
                        case 1:
                            TimeBinning.TimeAggregationType = ArcGIS.Core.CIM.ChartTimeAggregationType.RoundToLatest;
                            break;
                        case 2:
                            TimeBinning.TimeAggregationType = ArcGIS.Core.CIM.ChartTimeAggregationType.ReferenceTime;
                            break;
                    }

                    TimeBinning = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<ArcGIS.Core.CIM.CIMChartTimeBinningProperties>(ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(TimeBinning), false);
                }
            }
        }

        public List<string> TimeAggregationTypes
        {
            get { return _timeAggregationTypes; }
        }

        #endregion

        #region Reference Time

        public DateTime? ReferenceTime
        {
            get { return _referenceTime; }
            set
            {
                if (_referenceTime != value)
                {
                    _referenceTime = value;
                    // A new TimeInstant is created for each value, and a null value clears the
                    // reference time from the CIM object.
                    TimeBinning.ReferenceTime = value.HasValue ? new ArcGIS.Core.CIM.TimeInstant() : null;
                    if (value.HasValue)
                        TimeBinning.ReferenceTime.Time = value.Value;
                    TimeBinning = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<ArcGIS.Core.CIM.CIMChartTimeBinningProperties>(ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(TimeBinning), false);
                }
            }
        }

        /// <summary>
        /// Only toggled by the change callback when the aggregation type is ReferenceTime; it
        /// raises its own notification.
        /// </summary>
        public bool ReferenceTimeEnabled
        {
            get { return _referenceTimeEnabled; }
            set
            {
                if (_referenceTimeEnabled != value)
                {
                    _referenceTimeEnabled = value;
                    OnNotifyPropertyChanged("ReferenceTimeEnabled");
                }
            }
        }

        #endregion

        #region Time Interval

        public string TimeIntervalString
        {
            get { return _timeIntervalString; }
            set
            {
                if (_timeIntervalString != value)
                {
                    _timeIntervalString = value;
                    OnNotifyPropertyChanged("TimeIntervalString");
                }
            }
        }

        /// <summary>
        /// The same list instance is shared with the XAML selector; its indices match
        /// SelectedTimeUnit.
        /// </summary>
        public List<TimeUnitsDesc> TimeUnits
        {
            get { return _timeUnits; }
        }

        public int SelectedTimeUnit
        {
            get { return _selectedTimeUnit; }
            set
            {
                if (_selectedTimeUnit != value)
                {
                    _selectedTimeUnit = value;
                    OnNotifyPropertyChanged("SelectedTimeUnit");
                }
            }
        }
        public int IntervalSize
        {
            get { return _intervalSize; }
            set
            {
                // Values outside 1..10000 are dropped silently, with no notification raised.
                if (_intervalSize != value && value >= 1 && value <= 10000)
                {
                    _intervalSize = value;
                    OnNotifyPropertyChanged("IntervalSize");
                }
            }
        }
        public ICommand ShowTimeIntervalPopupCmd { get; private set; }
        /// <summary>
        /// Any exception here is swallowed, leaving the popup state as it was at the point of
        /// failure.
        /// </summary>
        private void ShowTimeIntervalPopup()
        {
            try
            {
                // Dropping to false before true forces a change notification even if the flag was
                // already true.
                ShowTimeIntervalUI = false;

                // Snapshot used by OnTimeIntervalPopupClosed to tell whether the user edited
                // anything.
                _curIntervalSize = IntervalSize;
                _curSelectedTimeUnit = SelectedTimeUnit;
                
                ShowTimeIntervalUI = true;
            }
            catch (Exception) { }
        }

        public bool ShowTimeIntervalUI
        {
            get { return _bShowTimeIntervalUI; }
            set
            {
                if (_bShowTimeIntervalUI != value)
                {
                    _bShowTimeIntervalUI = value;
                    OnNotifyPropertyChanged("ShowTimeIntervalUI");
                }
            }
        }

        public ICommand OnTimeIntervalPopupClosedCmd { get; private set; }
        /// <summary>
        /// Hides the popup, refreshes the summary text and, only when size or unit changed,
        /// switches the CIM settings to a manual interval.
        /// </summary>
        private void OnTimeIntervalPopupClosed()
        {
            ShowTimeIntervalUI = false;
            // Guards against the -1 index set when no unit matched the CIM value.
            if (SelectedTimeUnit < 0 || SelectedTimeUnit >= TimeUnits.Count)
                return;

            TimeIntervalString = string.Format("{0} {1} ", IntervalSize, TimeUnits[SelectedTimeUnit].Name);

            // For example, opened at 5 Days (index 3) and closed at 2 Weeks (index 4): automatic
            // calculation is turned off and size 2 with the weeks unit is written. Closing
            // unchanged writes nothing.
            if (_curIntervalSize != IntervalSize || _curSelectedTimeUnit != SelectedTimeUnit)
            {
                ResetTimeIntervalEnabled = true;
                TimeBinning.CalculateAutomaticTimeInterval = false;
                TimeBinning.TimeIntervalSize = IntervalSize;
                TimeBinning.TimeIntervalUnits = TimeUnits[SelectedTimeUnit].TimeUnits;

                TimeBinning = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<ArcGIS.Core.CIM.CIMChartTimeBinningProperties>(ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(TimeBinning), false);
            }
        }

        public ICommand OnResetTimeIntervalCmd { get; private set; }
        /// <summary>
        /// Turns automatic interval calculation back on. The size and units already in TimeBinning
        /// are left as they are, and only the flag changes.
        /// </summary>
        private void OnResetTimeInterval()
        {
            ResetTimeIntervalEnabled = false;
            TimeBinning.CalculateAutomaticTimeInterval = true;
            TimeBinning = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<ArcGIS.Core.CIM.CIMChartTimeBinningProperties>(ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(TimeBinning), false);
        }

        /// <summary>
        /// Enables the reset command's control while a manual interval is in effect.
        /// </summary>
        public bool ResetTimeIntervalEnabled
        {
            get { return _bResetTimeIntervalEnabled; }
            set
            {
                if (_bResetTimeIntervalEnabled != value)
                {
                    _bResetTimeIntervalEnabled = value;
                    OnNotifyPropertyChanged("ResetTimeIntervalEnabled");
                }
            }
        }

        #endregion

        #region Property changed event

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the named property, if any handlers are attached.
        /// </summary>
        private void OnNotifyPropertyChanged(String propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        #endregion

        #region internals

        /// <summary>
        /// Pairs a localized Name, shown in the interval string, with a fixed Type string and the
        /// CIM time unit used for matching and for writing TimeIntervalUnits.
        /// </summary>
        internal class TimeUnitsDesc
        {
            private string _name;
            private string _type;
            private ArcGIS.Core.CIM.esriTimeUnits _eTimeUnits;

            internal TimeUnitsDesc(string name, string type, ArcGIS.Core.CIM.esriTimeUnits eTimeUnits)
            {
                _name = name;
                _type = type;
                _eTimeUnits = eTimeUnits;
            }

            public string Name { get { return _name; } }
            public string Type { get { return _type; } }
            public ArcGIS.Core.CIM.esriTimeUnits TimeUnits { get { return _eTimeUnits; } }
        }

        #endregion
    }
}
