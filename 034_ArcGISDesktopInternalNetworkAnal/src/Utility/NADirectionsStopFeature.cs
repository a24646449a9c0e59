/*
 * Reads a stop's timing for directions: its time window, service, wait and violation times, and
 * its added distance. NADirectionsStopFeatureFields serves ordinary routes and builds column names
 * from the network's time and length attributes. NADirectionsVRPStopFeatureFields serves VRP
 * routes with fixed names, two time windows, a sequence and a depot name. The ordinary constructor
 * sets TimeWindowStart and TimeWindowEnd at once, already shifted to UTC, while the VRP
 * constructor keeps both raw windows privately. For a VRP stop, a caller may copy a depot's
 * windows with InitializeDepotTimeWindows and then calls SetUpVRPTimeWindows to choose the public
 * window.
 */
using System;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
    #region Directions Stop Fields and Features

    internal sealed class NADirectionsStopFeatureFields : NAFeatureFields
    {
        #region Constructors

        public NADirectionsStopFeatureFields(FeatureClassDefinition definition, string timeAttributeName, string lengthAttributeName)
        {
            TimeWindowStartIndex = definition.FindField("TimeWindowStart");
            TimeWindowEndIndex = definition.FindField("TimeWindowEnd");
            // Example: with timeAttributeName "TravelTime", the time columns are Wait_TravelTime,
            // Violation_TravelTime and Attr_TravelTime, and added distance comes from the Attr_
            // column of the length attribute.
            WaitTimeIndex = definition.FindField("Wait_" + timeAttributeName);
            ViolationTimeIndex = definition.FindField("Violation_" + timeAttributeName);
            ServiceTimeIndex = definition.FindField("Attr_" + timeAttributeName);
            AddedDistanceIndex = definition.FindField("Attr_" + lengthAttributeName);
        }

        #endregion

        #region Properties
        public int TimeWindowStartIndex { get; }
        public int TimeWindowEndIndex { get; }
        public int WaitTimeIndex { get; }
        public int ServiceTimeIndex { get; }
        public int ViolationTimeIndex { get; }
        public int AddedDistanceIndex { get; }
        #endregion
    }

    internal sealed class NADirectionsVRPStopFeatureFields : NAFeatureFields
    {
        #region Constructors

        public NADirectionsVRPStopFeatureFields(FeatureClassDefinition definition)
        {
            TimeWindowStart1Index = definition.FindField("TimeWindowStart");
            TimeWindowEnd1Index = definition.FindField("TimeWindowEnd");
            TimeWindowStart2Index = definition.FindField("TimeWindowStart2");
            TimeWindowEnd2Index = definition.FindField("TimeWindowEnd2");
            WaitTimeIndex = definition.FindField("WaitTime");
            ViolationTimeIndex = definition.FindField("ViolationTime");
            ServiceTimeIndex = definition.FindField("ServiceTime");
            // No added-distance column is looked up for VRP stops; the index is fixed at -1 and
            // passed to GetValue like the other indices.
            AddedDistanceIndex = -1;
            SequenceIndex = definition.FindField("Sequence");
            NameIndex = definition.FindField("DepotName");
        }
        #endregion

        #region Properties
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

        #endregion
    }

    internal sealed class NADirectionsStopFeature
    {
        #region Private Variables
        /// <summary>
        /// These hold the raw VRP windows taken from the row or from a depot; only
        /// SetUpVRPTimeWindows publishes them through TimeWindowStart and TimeWindowEnd.
        /// </summary>
        private long? _timeWindowStart1;
        private long? _timeWindowEnd1;
        private long? _timeWindowStart2;
        private long? _timeWindowEnd2;
        #endregion

        #region Constructor
        /// <summary>
        /// When timeFieldsAreUTC is true the window times are kept as read; otherwise they are
        /// shifted by arrivalUTCOffset minutes, when an offset is given.
        /// </summary>
        public NADirectionsStopFeature(Row feature, NADirectionsStopFeatureFields fields, esriNetworkAttributeUnits timeUnits,
                esriNetworkAttributeUnits lengthUnits, double? arrivalUTCOffset, bool timeFieldsAreUTC)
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
            // Unlike the times, AddedDistance is not turned into null when it is zero; only a
            // present value is converted to meters.
            AddedDistance = NAFeatureFields.GetValue<double?>(feature, fields.AddedDistanceIndex);
            if (AddedDistance.HasValue)
            {
                AddedDistance = NAEnumConverter.EsriNetworkAttributeUnitsToMeters(AddedDistance.Value, lengthUnits);
            }
        }

        public NADirectionsStopFeature(Row feature, NADirectionsVRPStopFeatureFields fields, esriNetworkAttributeUnits timeUnits,
                esriNetworkAttributeUnits lengthUnits)
        {
            // TimeWindowStart and TimeWindowEnd are not set here and stay null until
            // SetUpVRPTimeWindows picks a window.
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
            {
                AddedDistance = NAEnumConverter.EsriNetworkAttributeUnitsToMeters(AddedDistance.Value, lengthUnits);
            }
            // Only this VRP constructor reads Sequence and Name; the other constructor leaves them
            // null.
            Sequence = NAFeatureFields.GetValue<int?>(feature, fields.SequenceIndex);
            Name = NAFeatureFields.GetValue<string>(feature, fields.NameIndex);
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Overwrites all four private windows with the depot's values, nulls included, so it must
        /// run before SetUpVRPTimeWindows to affect the chosen window.
        /// </summary>
        public void InitializeDepotTimeWindows(NADirectionsDepotFeature depot)
        {
            _timeWindowStart1 = depot.TimeWindowStart1;
            _timeWindowEnd1 = depot.TimeWindowEnd1;
            _timeWindowStart2 = depot.TimeWindowStart2;
            _timeWindowEnd2 = depot.TimeWindowEnd2;
        }

        /// <summary>
        /// If no branch matches, for example when neither window is complete or both are complete
        /// but arrivalTime is null, TimeWindowStart and TimeWindowEnd keep their previous values.
        /// </summary>
        public void SetUpVRPTimeWindows(long? arrivalTime, double? arrivalUTCOffset, bool timeFieldsAreUTC)
        {
            // Window 1 is complete and window 2 lacks a start or an end, so window 1 is used.
            if (_timeWindowStart1.HasValue && _timeWindowEnd1.HasValue && (!_timeWindowStart2.HasValue || !_timeWindowEnd2.HasValue))
            {
                TimeWindowStart = ToUTCTime(_timeWindowStart1, arrivalUTCOffset, timeFieldsAreUTC);
                TimeWindowEnd = ToUTCTime(_timeWindowEnd1, arrivalUTCOffset, timeFieldsAreUTC);
            }
            else if ((!_timeWindowStart1.HasValue || !_timeWindowEnd1.HasValue) && _timeWindowStart2.HasValue && _timeWindowEnd2.HasValue)
            {
                // Only window 2 is complete, so window 2 is used.
                TimeWindowStart = ToUTCTime(_timeWindowStart2, arrivalUTCOffset, timeFieldsAreUTC);
                TimeWindowEnd = ToUTCTime(_timeWindowEnd2, arrivalUTCOffset, timeFieldsAreUTC);
            }
            else if (_timeWindowStart1.HasValue && _timeWindowStart2.HasValue && _timeWindowEnd1.HasValue && _timeWindowEnd2.HasValue && arrivalTime.HasValue)
            {
                // Both windows are complete and the arrival is known: all four bounds are
                // converted and stored back into the private fields before one window is chosen.
                _timeWindowStart1 = ToUTCTime(_timeWindowStart1, arrivalUTCOffset, timeFieldsAreUTC);
                _timeWindowStart2 = ToUTCTime(_timeWindowStart2, arrivalUTCOffset, timeFieldsAreUTC);
                _timeWindowEnd1 = ToUTCTime(_timeWindowEnd1, arrivalUTCOffset, timeFieldsAreUTC);
                _timeWindowEnd2 = ToUTCTime(_timeWindowEnd2, arrivalUTCOffset, timeFieldsAreUTC);

                // The arrival is compared as passed, without UTC conversion, against the converted
                // end of window 1.
                DateTime a = DateTime.FromFileTime(_timeWindowEnd1.Value);
                DateTime b = DateTime.FromFileTime(arrivalTime.Value);
                // Example: if window 1 ends at 12:00, an arrival at 11:30 picks window 1 and an
                // arrival at 13:00 picks window 2; an arrival exactly at 12:00 still picks window
                // 1.
                if (b <= a)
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
        #endregion

        #region Private methods
        /// <summary>
        /// Null is returned unchanged and zero becomes null; any other value is converted to
        /// minutes from timeUnits. Example: a wait of 0.0 yields null, so that stop reports no
        /// WaitTime.
        /// </summary>
        private double? ConvertTimeValue(double? value, esriNetworkAttributeUnits timeUnits)
        {
            if (!value.HasValue)
                return value;
            else if (value.Value == 0.0)
                return null;

            double minutes = NAEnumConverter.EsriNetworkAttributeUnitsToMinutes(value.Value, timeUnits);
            return minutes;
        }

        /// <summary>
        /// Shifts the value only when it exists, the fields are not already UTC and an offset is
        /// known; otherwise the value is returned unchanged. Example: a 10:00 time with
        /// arrivalUTCOffset 120 becomes 08:00.
        /// </summary>
        private long? ToUTCTime(long? timeValue, double? arrivalUTCOffset, bool timeFieldsAreUTC)
        {
            if (timeValue.HasValue && !timeFieldsAreUTC && arrivalUTCOffset.HasValue)
            {
                DateTime dt = DateTime.FromFileTime(timeValue.Value);
                // An arrival's UTC offset is positive when East of the Prime Meridian and this would be subtracted to convert to UTC
                dt = dt.AddMinutes(arrivalUTCOffset.Value * -1);
                return dt.ToFileTime();
            }
            return timeValue;
        }
        #endregion

        #region Properties
        public long ID { get; }
        /// <summary>
        /// These are set by the ordinary constructor or by SetUpVRPTimeWindows and hold longs that
        /// the conversion code reads with DateTime.FromFileTime.
        /// </summary>
        public long? TimeWindowStart { get; private set; }
        public long? TimeWindowEnd { get; private set; }
        public double? ServiceTime { get; }
        public double? WaitTime { get; }
        public double? ViolationTime { get; }
        public double? AddedDistance { get; }
        public int? Sequence { get; }
        public string Name { get; }
        #endregion
    }
    #endregion
}
