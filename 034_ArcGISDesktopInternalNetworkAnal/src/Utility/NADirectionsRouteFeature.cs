/*
 * Reads a route's summary from a route feature row and converts its totals into meters and
 * minutes. NADirectionsRouteFeatureFields chooses column names by solver type: VRP routes use
 * fixed names, while other routes build names from the network's time and length attribute names.
 * NADirectionsRouteFeature reads one Row with those indices and converts each total from the given
 * network units. It then turns zero violation and wait totals into null and reads the start and
 * end times as DateTime. Its Points and Extents stay null until SetGeometry is called.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using System;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
    #region Route/Directions Fields and Features

    internal sealed class NADirectionsRouteFeatureFields : NAFeatureFields
    {
        #region Constructor

        /// <summary>
        /// isVRP switches only the four total columns; the ID, name, start/end time and shape
        /// lookups are the same for both kinds of route.
        /// </summary>
        public NADirectionsRouteFeatureFields(FeatureClassDefinition definition, string timeAttributeName, string lengthAttributeName, bool isVRP)
        {
            this.RouteIDIndex = definition.FindField("ObjectID");
            this.NameIndex = definition.FindField("Name");
            if (isVRP)
            {
                this.TotalMinutesIndex = definition.FindField("TotalTime");
                this.TotalMetersIndex = definition.FindField("TotalDistance");
                this.TotalViolationMinutesIndex = definition.FindField("TotalViolationTime");
                this.TotalWaitMinutesIndex = definition.FindField("TotalWaitTime");
            }
            else
            {
                // Example: with timeAttributeName "TravelTime" and lengthAttributeName "Miles",
                // these lines look up Total_Miles, Total_TravelTime, TotalViolation_TravelTime and
                // TotalWait_TravelTime.
                this.TotalMetersIndex = definition.FindField("Total_" + lengthAttributeName);
                this.TotalMinutesIndex = definition.FindField("Total_" + timeAttributeName);
                this.TotalViolationMinutesIndex = definition.FindField("TotalViolation_" + timeAttributeName);
                this.TotalWaitMinutesIndex = definition.FindField("TotalWait_" + timeAttributeName);
            }
            this.StartTimeIndex = definition.FindField("StartTime");
            this.EndTimeIndex = definition.FindField("EndTime");
            this.StartTimeUTCIndex = definition.FindField("StartTimeUTC");
            this.EndTimeUTCIndex = definition.FindField("EndTimeUTC");
            this.PointsIndex = definition.FindField(definition.GetShapeField());
        }

        #endregion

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
        #endregion
    }

    internal sealed class NADirectionsRouteFeature
    {
        #region Constructor
        /// <summary>
        /// timeUnits and lengthUnits must describe the units stored in the row's total columns,
        /// because every total is converted from them.
        /// </summary>
        public NADirectionsRouteFeature(Row feature, NADirectionsRouteFeatureFields fields, esriNetworkAttributeUnits timeUnits, esriNetworkAttributeUnits lengthUnits)
        {
            ID = feature.GetObjectID();
            Name = NAFeatureFields.GetValue<string>(feature, fields.NameIndex);
            // Each total is converted only when present, so a null column leaves its property
            // null.
            TotalDistance = NAFeatureFields.GetNullableDoubleValue(feature, fields.TotalMetersIndex);
            if (TotalDistance.HasValue)
                TotalDistance = NAEnumConverter.EsriNetworkAttributeUnitsToMeters(TotalDistance.Value, lengthUnits);
            TotalTime = NAFeatureFields.GetNullableDoubleValue(feature, fields.TotalMinutesIndex);
            if (TotalTime.HasValue)
                TotalTime = NAEnumConverter.EsriNetworkAttributeUnitsToMinutes(TotalTime.Value, timeUnits);
            TotalViolationMinutes = NAFeatureFields.GetNullableDoubleValue(feature, fields.TotalViolationMinutesIndex);
            if (TotalViolationMinutes.HasValue)
                TotalViolationMinutes = NAEnumConverter.EsriNetworkAttributeUnitsToMinutes(TotalViolationMinutes.Value, timeUnits);
            TotalWaitMinutes = NAFeatureFields.GetNullableDoubleValue(feature, fields.TotalWaitMinutesIndex);
            if (TotalWaitMinutes.HasValue)
                TotalWaitMinutes = NAEnumConverter.EsriNetworkAttributeUnitsToMinutes(TotalWaitMinutes.Value, timeUnits);
            // Start and End are read directly as DateTime?, not through GetDateAsLong like the
            // stop and point times.
            this.Start = NAFeatureFields.GetValue<DateTime?>(feature, fields.StartTimeIndex);
            this.End = NAFeatureFields.GetValue<DateTime?>(feature, fields.EndTimeIndex);
            // These checks run after unit conversion, so they test the converted minutes; a route
            // with no violation or wait ends up with null here rather than 0.
            if (TotalViolationMinutes == 0.0)
                TotalViolationMinutes = null;
            if (TotalWaitMinutes == 0.0)
                TotalWaitMinutes = null;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Builds Points as a multipoint from the given points and stores the envelope sequence as
        /// passed; until this runs, both properties are null.
        /// </summary>
        public void SetGeometry(System.Collections.Generic.IEnumerable<MapPoint> points , System.Collections.Generic.IEnumerable<Envelope> envelopes)
        {
            Points = MultipointBuilder.CreateMultipoint(points);
            Extents = envelopes;
        }

        #endregion

        #region Properties
        public long ID { get; }
        public string Name { get; }
        public double? TotalDistance { get; }
        public double? TotalTime { get; }
        public double? TotalViolationMinutes { get; }
        public double? TotalWaitMinutes { get; }
        public DateTime? Start { get; }
        public DateTime? End { get; }
        public Multipoint Points { get; private set; }
        public System.Collections.Generic.IEnumerable<Envelope> Extents { get; private set; }
        #endregion
    }
    #endregion
}
