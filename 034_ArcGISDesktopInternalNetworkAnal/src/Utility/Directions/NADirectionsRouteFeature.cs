/*
 * Reads one route row of a directions result into normalized values: distance is converted to
 * meters, and every time total is converted to minutes from the network's own units.
 * NADirectionsRouteFeatureFields must be built first. Its namesWithAttributes flag decides whether
 * totals come from fixed column names or from names built from the time and length attribute
 * names. The route constructor then reads start and end times in one of three forms, chosen by the
 * isLMD and isWC flags. Finally it turns zero violation and wait totals into null.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Directions
{
    #region NADirectionsRouteFeature

    internal sealed class NADirectionsRouteFeature
    {
        #region Constructor

        /// <summary>
        /// When isLMD and isWC are both true, isLMD wins, because the first branch that matches is
        /// the one taken.
        /// </summary>
        public NADirectionsRouteFeature(Row feature, NADirectionsRouteFeatureFields fields, esriNetworkAttributeUnits timeUnits, esriNetworkAttributeUnits lengthUnits, bool isLMD, bool isWC, TimeOnly? startTimeOnly)
        {
            ID = feature.GetObjectID();
            Name = NAFeatureFields.GetValue<string>(feature, fields.NameIndex);

            // Distance and time totals stay null when the cell is null; only a present value goes
            // through unit conversion.
            TotalDistance = NAFeatureFields.GetNullableDoubleValue(feature, fields.TotalMetersIndex);
            if (TotalDistance is not null)
                TotalDistance = TotalDistance.Value.EsriNetworkAttributeUnitsToMeters(lengthUnits);

            TotalTime = NAFeatureFields.GetNullableDoubleValue(feature, fields.TotalMinutesIndex);
            if (TotalTime is not null)
                TotalTime = TotalTime.Value.EsriNetworkAttributeUnitsToMinutes(timeUnits);

            // Violation and wait totals are written to the backing fields vu and vv, because their
            // properties are get-only wrappers. The null check reads the property, which returns
            // the value just stored.
            vu = NAFeatureFields.GetNullableDoubleValue(feature, fields.TotalViolationMinutesIndex);
            if (TotalViolationMinutes is not null)
                vu = TotalViolationMinutes.Value.EsriNetworkAttributeUnitsToMinutes(timeUnits);

            vv = NAFeatureFields.GetNullableDoubleValue(feature, fields.TotalWaitMinutesIndex);
            if (TotalWaitMinutes is not null)
                vv = TotalWaitMinutes.Value.EsriNetworkAttributeUnitsToMinutes(timeUnits);

            if (isLMD)
            {
                var start = NAFeatureFields.GetValue<DateTimeOffset?>(feature, fields.StartTimeIndex);
                var end = NAFeatureFields.GetValue<DateTimeOffset?>(feature, fields.EndTimeIndex);
                // Only the DateTime part of each DateTimeOffset is kept, so the offset is
                // discarded and the clock time is kept as stored.
                Start = start?.DateTime;
                End = end?.DateTime;
            }
            else if (isWC)
            {
                // For WC routes, a missing start time falls back to the startTimeOnly argument. A
                // missing end time has no fallback and stays null.
                StartTimeOnly = NAFeatureFields.GetValue<TimeOnly?>(feature, fields.StartTimeIndex);
                if (StartTimeOnly is null)
                    StartTimeOnly = startTimeOnly;
                EndTimeOnly = NAFeatureFields.GetValue<TimeOnly?>(feature, fields.EndTimeIndex);

            }
            else
            {
                Start = NAFeatureFields.GetValue<DateTime?>(feature, fields.StartTimeIndex);
                End = NAFeatureFields.GetValue<DateTime?>(feature, fields.EndTimeIndex);
            }

            // This check runs after unit conversion, so a total of 0 in any unit ends up null.
            // Null then stands for both a missing total and a zero total.
            if (TotalViolationMinutes == 0)
                vu = null;
            if (TotalWaitMinutes == 0)
                vv = null;
        }

        #endregion Constructor

        #region Properties

        public long ID { get; }

        public string Name { get; }

        public double? TotalDistance { get; }

        public double? TotalTime { get; }

        public double? TotalViolationMinutes
        {
            get { return vu; }
        }

        public double? TotalWaitMinutes
        {
            get { return vv; }
        }

        public DateTime? Start { get; }

        public DateTime? End { get; }

        public TimeOnly? StartTimeOnly { get; }
        public TimeOnly? EndTimeOnly { get; }

        public Multipoint Points { get; private set; }

        public IEnumerable<Envelope> Extents { get; private set; }

        #endregion Properties

        #region Private properties

        private readonly double? vu, vv;

        #endregion Private properties
    }

    #endregion NADirectionsRouteFeature

    #region NADirectionsRouteFeatureFields

    internal sealed class NADirectionsRouteFeatureFields : NAFeatureFields
    {
        #region Constructor

        /// <summary>
        /// With namesWithAttributes false, the fixed names TotalTime, TotalDistance,
        /// TotalViolationTime and TotalWaitTime are used. Otherwise names are built from the
        /// attribute names: a time attribute named TravelTime gives Total_TravelTime,
        /// TotalViolation_TravelTime and TotalWait_TravelTime.
        /// </summary>
        public NADirectionsRouteFeatureFields(FeatureClassDefinition definition, string timeAttributeName, string lengthAttributeName, bool namesWithAttributes)
        {
            RouteIDIndex = definition.FindField("ObjectID");
            NameIndex = definition.FindField("Name");
            if (!namesWithAttributes)
            {
                TotalMinutesIndex = definition.FindField("TotalTime");
                TotalMetersIndex = definition.FindField("TotalDistance");
                TotalViolationMinutesIndex = definition.FindField("TotalViolationTime");
                TotalWaitMinutesIndex = definition.FindField("TotalWaitTime");
            }
            else
            {
                TotalMetersIndex = definition.FindField("Total_" + lengthAttributeName);
                TotalMinutesIndex = definition.FindField("Total_" + timeAttributeName);
                TotalViolationMinutesIndex = definition.FindField("TotalViolation_" + timeAttributeName);
                TotalWaitMinutesIndex = definition.FindField("TotalWait_" + timeAttributeName);
            }
            // Start and end columns are looked up by the same names in both naming modes. How they
            // are read depends on the flags later passed to NADirectionsRouteFeature.
            StartTimeIndex = definition.FindField("StartTime");
            EndTimeIndex = definition.FindField("EndTime");
            StartTimeUTCIndex = definition.FindField("StartTimeUTC");
            EndTimeUTCIndex = definition.FindField("EndTimeUTC");
            PointsIndex = definition.FindField(definition.GetShapeField());
        }

        #endregion Constructor

        #region Properties

        public int RouteIDIndex { get; }

        public int NameIndex { get; }

        public int TotalMetersIndex { get; }

        public int TotalMinutesIndex { get; }

        public int TotalViolationMinutesIndex { get; }

        public int TotalWaitMinutesIndex { get; }

        public int StartTimeIndex { get; }

        public int EndTimeIndex { get; }

        public int StartTimeUTCIndex { get; }

        public int EndTimeUTCIndex { get; }

        public int PointsIndex { get; }

        #endregion Properties
    }

        #endregion NADirectionsRouteFeatureFields
}
