/*
 * Reads stop or depot rows of a directions result into one shape, with time windows as file-time
 * longs and service, wait and violation times in minutes. Three constructors match three field
 * sets. Per-attribute stop fields settle the time window at once, common-name fields keep up to
 * two raw windows, and WC route fields read only the start or end depot service time. For the
 * two-window form the window is settled later: load the raw windows from the row or through
 * InitializeDepotTimeWindows, then call ChooseCorrectTimeWindow with the arrival time. A zero
 * wait, violation or service time becomes null.
 */
using System;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Directions
{
    #region NADirectionsStopFeature

    internal sealed class NADirectionsStopFeature
    {
        #region Constructors
        /// <summary>
        /// Time windows are shifted by the arrival offset at once, unless timeFieldsAreUTC says the
        /// columns already hold UTC. Sequence, Name and RouteName are left null in this form.
        /// </summary>
        public NADirectionsStopFeature(Row feature, NADirectionsStopFeatureFields fields, esriNetworkAttributeUnits timeUnits, esriNetworkAttributeUnits lengthUnits, double? arrivalUTCOffset, bool timeFieldsAreUTC)
        {
            ID = feature.GetObjectID();

            TimeWindowStart = NAFeatureFields.GetDateAsLong(feature, fields.TimeWindowStartIndex);
            TimeWindowStart = ToUTCTime(TimeWindowStart, arrivalUTCOffset, timeFieldsAreUTC);
            TimeWindowEnd = NAFeatureFields.GetDateAsLong(feature, fields.TimeWindowEndIndex);
            TimeWindowEnd = ToUTCTime(TimeWindowEnd, arrivalUTCOffset, timeFieldsAreUTC);

            WaitTime = NAFeatureFields.GetValue<double?>(feature, fields.WaitTimeIndex);
            WaitTime = ConvertTimeValue(WaitTime, timeUnits);

            ViolationTime = NAFeatureFields.GetValue<double?>(feature, fields.ViolationTimeIndex);
            ViolationTime = ConvertTimeValue(ViolationTime, timeUnits);

            ServiceTime = NAFeatureFields.GetValue<double?>(feature, fields.ServiceTimeIndex);
            ServiceTime = ConvertTimeValue(ServiceTime, timeUnits);

            AddedDistance = NAFeatureFields.GetValue<double?>(feature, fields.AddedDistanceIndex);
            if (AddedDistance.HasValue)
                AddedDistance = AddedDistance.Value.EsriNetworkAttributeUnitsToMeters(lengthUnits);
        }

        /// <summary>
        /// This form stores both raw windows in private fields without converting them.
        /// TimeWindowStart and TimeWindowEnd stay null until ChooseCorrectTimeWindow sets them.
        /// </summary>
        public NADirectionsStopFeature(Row feature, NADirectionsCommonNamesStopFeatureFields fields, esriNetworkAttributeUnits timeUnits, esriNetworkAttributeUnits lengthUnits)
        {
            ID = feature.GetObjectID();
            _timeWindowStart1 = NAFeatureFields.GetDateAsLong(feature, fields.TimeWindowStart1Index);
            _timeWindowEnd1 = NAFeatureFields.GetDateAsLong(feature, fields.TimeWindowEnd1Index);
            _timeWindowStart2 = NAFeatureFields.GetDateAsLong(feature, fields.TimeWindowStart2Index);
            _timeWindowEnd2 = NAFeatureFields.GetDateAsLong(feature, fields.TimeWindowEnd2Index);

            WaitTime = NAFeatureFields.GetValue<double?>(feature, fields.WaitTimeIndex);
            WaitTime = ConvertTimeValue(WaitTime, timeUnits);

            ViolationTime = NAFeatureFields.GetValue<double?>(feature, fields.ViolationTimeIndex);
            ViolationTime = ConvertTimeValue(ViolationTime, timeUnits);

            ServiceTime = NAFeatureFields.GetValue<double?>(feature, fields.ServiceTimeIndex);
            ServiceTime = ConvertTimeValue(ServiceTime, timeUnits);

            AddedDistance = NAFeatureFields.GetValue<double?>(feature, fields.AddedDistanceIndex);
            if (AddedDistance.HasValue)
                AddedDistance = AddedDistance.Value.EsriNetworkAttributeUnitsToMeters(lengthUnits);

            // Sequence, Name and RouteName are filled only by this constructor, and Name is read
            // from the DepotName column.
            Sequence = NAFeatureFields.GetValue<int?>(feature, fields.SequenceIndex);
            Name = NAFeatureFields.GetValue<string>(feature, fields.NameIndex);
            RouteName = NAFeatureFields.GetValue<string>(feature, fields.RouteNameIndex);
        }

        /// <summary>
        /// Only ServiceTime is read, from the start or the end depot column chosen by isStart.
        /// Apart from ID, every other property keeps its default.
        /// </summary>
        public NADirectionsStopFeature(Row feature, NADirectionsWCRouteStopFeatureFields fields, esriNetworkAttributeUnits timeUnits, bool isStart)
        {
            ID = feature.GetObjectID();

            if (isStart)
            {
                ServiceTime = NAFeatureFields.GetValue<double?>(feature, fields.StartDepotServiceTimeIndex);
                ServiceTime = ConvertTimeValue(ServiceTime, timeUnits);
                return;
            }
            ServiceTime = NAFeatureFields.GetValue<double?>(feature, fields.EndDepotServiceTimeIndex);
            ServiceTime = ConvertTimeValue(ServiceTime, timeUnits);
        }

        /// <summary>
        /// Raw window bounds used by ChooseCorrectTimeWindow. They are set by the common-name
        /// constructor or by InitializeDepotTimeWindows.
        /// </summary>
        private long? _timeWindowStart1, _timeWindowEnd1, _timeWindowStart2, _timeWindowEnd2;

        #endregion Constructors

        #region Methods
        /// <summary>
        /// Overwrites any stored raw windows with the depot's two windows. Call it before
        /// ChooseCorrectTimeWindow so that the choice is made from the depot's windows.
        /// </summary>
        public void InitializeDepotTimeWindows(NADirectionsDepotFeature depot)
        {
            _timeWindowStart1 = depot.TimeWindowStart1;
            _timeWindowEnd1 = depot.TimeWindowEnd1;
            _timeWindowStart2 = depot.TimeWindowStart2;
            _timeWindowEnd2 = depot.TimeWindowEnd2;
        }

        /// <summary>
        /// When both windows are complete, the arrival decides. With window 1 from 08:00 to 12:00
        /// and window 2 from 14:00 to 18:00, an arrival at 13:00 is after the end of window 1, so
        /// window 2 is chosen; an arrival at exactly 12:00 still picks window 1. If no branch
        /// applies, TimeWindowStart and TimeWindowEnd keep whatever they held before. That happens
        /// when neither window is complete, or when both are complete but there is no arrival time.
        /// </summary>
        public void ChooseCorrectTimeWindow(long? arrivalTime, double? arrivalUTCOffset, bool timeFieldsAreUTC)
        {
            // If there's only a first window, use that
            if (_timeWindowStart1 != null && _timeWindowEnd1 != null && (_timeWindowStart2 == null || _timeWindowEnd2 == null))
            {
                TimeWindowStart = ToUTCTime(_timeWindowStart1, arrivalUTCOffset, timeFieldsAreUTC);
                TimeWindowEnd = ToUTCTime(_timeWindowEnd1, arrivalUTCOffset, timeFieldsAreUTC);
                return;
            }
            // If there's only a second window, use that
            if ((_timeWindowStart1 == null || _timeWindowEnd1 == null) && _timeWindowStart2 != null && _timeWindowEnd2 != null)
            {
                TimeWindowStart = ToUTCTime(_timeWindowStart2, arrivalUTCOffset, timeFieldsAreUTC);
                TimeWindowEnd = ToUTCTime(_timeWindowEnd2, arrivalUTCOffset, timeFieldsAreUTC);
                return;
            }
            if (_timeWindowStart1 != null && _timeWindowStart2 != null && _timeWindowEnd1 != null && _timeWindowEnd2 != null && arrivalTime != null)
            {
                // Convert all windows to UTC
                _timeWindowStart1 = ToUTCTime(_timeWindowStart1, arrivalUTCOffset, timeFieldsAreUTC);
                // The converted values replace the stored raw fields, so after this branch the
                // private fields hold shifted times.
                _timeWindowStart2 = ToUTCTime(_timeWindowStart2, arrivalUTCOffset, timeFieldsAreUTC);
                _timeWindowEnd1 = ToUTCTime(_timeWindowEnd1, arrivalUTCOffset, timeFieldsAreUTC);
                _timeWindowEnd2 = ToUTCTime(_timeWindowEnd2, arrivalUTCOffset, timeFieldsAreUTC);
                // The arrival is compared with the converted end of window 1. The arrival itself
                // is used as given, and equality counts as inside window 1.
                var dt2 = DateTime.FromFileTime((long)_timeWindowEnd1);
                if (DateTime.FromFileTime((long)arrivalTime) <= dt2)
                {
                    TimeWindowStart = _timeWindowStart1;
                    TimeWindowEnd = _timeWindowEnd1;
                }
                else
                {
                    TimeWindowStart = _timeWindowStart2;
                    TimeWindowEnd = _timeWindowEnd2;
                }
            }
        }

        private double? ConvertTimeValue(double? value, esriNetworkAttributeUnits timeUnits)
        {
            // Need to keep the value null if the source value is null
            if (value == null)
                return value;

            // Zero is mapped to null before unit conversion, so a zero wait, violation or service
            // time reads as absent.
            if (value == 0)
                return null;

            return value.Value.EsriNetworkAttributeUnitsToMinutes(timeUnits);
        }

        /// <summary>
        /// Shifts a file time by the negated arrival offset in minutes: an offset of -300 moves
        /// 10:00 to 15:00, and an offset of 60 moves 10:00 to 09:00. The value is returned
        /// unchanged when it is null, when the columns already hold UTC, or when no offset is
        /// known.
        /// </summary>
        private long? ToUTCTime(long? timeValue, double? arrivalUTCOffset, bool timeFieldsAreUTC)
        {
            if (timeValue != null && !timeFieldsAreUTC && arrivalUTCOffset != null)
            {
                // FromFileTime converts the value to local time and ToFileTime converts it back,
                // so the intended change is the AddMinutes shift.
                var time = DateTime.FromFileTime((long)timeValue);
                time = time.AddMinutes((double)arrivalUTCOffset * -1);
                return time.ToFileTime();
            }
            return timeValue;
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// The stop's row id.
        /// </summary>
        public long ID { get; }

        /// <summary>
        /// Start time of the time window for the stop, as a file time.
        /// </summary>
        public long? TimeWindowStart { get; private set; }

        /// <summary>
        /// End time of the time window for the stop, as a file time.
        /// </summary>
        public long? TimeWindowEnd { get; private set; }

        public double? ServiceTime { get; }

        public double? WaitTime { get; }

        public double? ViolationTime { get; }

        public double? AddedDistance { get; }

        public int? Sequence { get; }

        public string Name { get; }

        public string RouteName { get; }

        #endregion Properties
    }

    #endregion NADirectionsStopFeature

    #region NADirectionsStopFeatureFields

    internal sealed class NADirectionsStopFeatureFields : NAFeatureFields
    {
        #region Constructor

        /// <summary>
        /// Column names are built from the network attribute names. A time attribute named
        /// TravelTime gives Wait_TravelTime, Violation_TravelTime and Attr_TravelTime, and the
        /// added distance uses the Attr_ prefix with the length attribute name.
        /// </summary>
        public NADirectionsStopFeatureFields(FeatureClassDefinition definition, string timeAttributeName, string lengthAttributeName)
        {
            TimeWindowStartIndex = definition.FindField("TimeWindowStart");
            TimeWindowEndIndex = definition.FindField("TimeWindowEnd");
            WaitTimeIndex = definition.FindField("Wait_" + timeAttributeName);
            ViolationTimeIndex = definition.FindField("Violation_" + timeAttributeName);
            ServiceTimeIndex = definition.FindField("Attr_" + timeAttributeName);
            AddedDistanceIndex = definition.FindField("Attr_" + lengthAttributeName);
        }

        #endregion Constructor

        #region Properties

        public int TimeWindowStartIndex { get; }

        public int TimeWindowEndIndex { get; }

        public int WaitTimeIndex { get; }

        public int ServiceTimeIndex { get; }

        public int ViolationTimeIndex { get; }

        public int AddedDistanceIndex { get; }

        #endregion Properties
    }

    /// <summary>
    /// The set of fields that are used when the input has common route names. 
    /// </summary>
    internal sealed class NADirectionsCommonNamesStopFeatureFields : NAFeatureFields
    {
        /// <summary>
        /// Uses fixed column names on a TableDefinition rather than on a feature class. It adds a
        /// second time-window pair that the per-attribute fields lack.
        /// </summary>
        public NADirectionsCommonNamesStopFeatureFields(TableDefinition definition)
        {
            TimeWindowStart1Index = definition.FindField("TimeWindowStart");
            TimeWindowEnd1Index = definition.FindField("TimeWindowEnd");
            TimeWindowStart2Index = definition.FindField("TimeWindowStart2");
            TimeWindowEnd2Index = definition.FindField("TimeWindowEnd2");
            WaitTimeIndex = definition.FindField("WaitTime");
            ViolationTimeIndex = definition.FindField("ViolationTime");
            ServiceTimeIndex = definition.FindField("ServiceTime");
            AddedDistanceIndex = -1; // There's no field for this in this case.
            SequenceIndex = definition.FindField("Sequence");
            // The stop's Name is read from DepotName, and RouteName from RouteName.
            NameIndex = definition.FindField("DepotName");
            RouteNameIndex = definition.FindField("RouteName");
        }

        public int TimeWindowStart1Index { get; }

        public int TimeWindowEnd1Index { get; }

        public int TimeWindowStart2Index { get; }

        public int TimeWindowEnd2Index { get; }

        public int WaitTimeIndex { get; }

        public int ServiceTimeIndex { get; }

        public int ViolationTimeIndex { get; }

        public int AddedDistanceIndex { get; }

        public int SequenceIndex { get; }

        public int NameIndex { get; }

        public int RouteNameIndex { get; }
    }

    /// <summary>
    /// The set of fields that are used only for WC routes.
    /// </summary>
    internal sealed class NADirectionsWCRouteStopFeatureFields : NAFeatureFields
    {
        /// <summary>
        /// Only the two depot service time columns are resolved. The WC constructor picks one of
        /// them by its isStart flag.
        /// </summary>
        public NADirectionsWCRouteStopFeatureFields(FeatureClassDefinition definition)
        {
            StartDepotServiceTimeIndex = definition.FindField("StartDepotServiceTime");
            EndDepotServiceTimeIndex = definition.FindField("EndDepotServiceTime");
        }

        public int StartDepotServiceTimeIndex { get; }

        public int EndDepotServiceTimeIndex { get; }
    }


    #endregion NADirectionsStopFeatureFields
}
