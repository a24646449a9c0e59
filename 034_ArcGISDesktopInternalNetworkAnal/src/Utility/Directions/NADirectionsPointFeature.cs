/*
 * Wraps one row of a directions point feature class as read-only values. Column indexes are
 * resolved once per feature class by NADirectionsPointFeatureFields, so each row is read by
 * position rather than by name. Build the fields object from the feature class definition first,
 * then pass it with every row to the point constructor. When routeIDOnly is set, the constructor
 * reads only the parent route id. RouteDay and Lines are the only settable members, and the
 * constructor never assigns them.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Directions
{
    #region NADirectionsFeatureDirectionPointFeature

    internal sealed class NADirectionsPointFeature
    {
        #region Constructor

        /// <summary>
        /// With routeIDOnly set, only ParentID is read. ID, DirectionType and Sequence stay 0, and
        /// every other property stays null.
        /// </summary>
        public NADirectionsPointFeature(Row feature, NADirectionsPointFeatureFields fields, bool routeIDOnly = false)
        {
            // ParentID comes from the RouteID column, read as a nullable int and passed through
            // LongIfNotNull into a long? property.
            ParentID = NAFeatureFields.GetValue<int?>(feature, fields.ParentIDIndex).LongIfNotNull();
            if (!routeIDOnly)
            {
                ID = feature.GetObjectID();
                StopID = NAFeatureFields.GetValue<int?>(feature, fields.StopIDIndex).LongIfNotNull();
                IncidentID = NAFeatureFields.GetValue<int?>(feature, fields.IncidentIDIndex).LongIfNotNull();
                FacilityID = NAFeatureFields.GetValue<int?>(feature, fields.FacilityIDIndex).LongIfNotNull();
                OrderID = NAFeatureFields.GetValue<int?>(feature, fields.OrderIDIndex).LongIfNotNull();
                BreakID = NAFeatureFields.GetValue<int?>(feature, fields.BreakIDIndex).LongIfNotNull();
                DepotVisitID = NAFeatureFields.GetValue<int?>(feature, fields.DepotVisitIDIndex).LongIfNotNull();
                RenewalID = NAFeatureFields.GetValue<int?>(feature, fields.RenewalIDIndex).LongIfNotNull();
                // DirectionType and Sequence are read as non-nullable ints; Sequence is then
                // stored in a long property.
                DirectionType = NAFeatureFields.GetValue<int>(feature, fields.DirectionTypeIndex);
                DisplayText = NAFeatureFields.GetValue<string>(feature, fields.DisplayTextIndex);
                Sequence = NAFeatureFields.GetValue<int>(feature, fields.SequenceIndex);
                // ArrivalTime is read as a long through GetDateAsLong rather than as a DateTime.
                // ArrivalUTCOffset is kept as a separate value, so this stored time is not shifted
                // by the offset here.
                ArrivalTime = NAFeatureFields.GetDateAsLong(feature, fields.ArrivalTimeIndex);
                ArrivalUTCOffset = NAFeatureFields.GetValue<double?>(feature, fields.ArrivalUTCOffsetIndex);
                Geometry = NAFeatureFields.GetNullableValue<MapPoint>(feature, fields.GeometryIndex);
            }
        }

        #endregion Constructor

        #region Properties

        public long ID { get; }

        public long? ParentID { get; }

        public long? StopID { get; }

        public long? IncidentID { get; }

        public long? FacilityID { get; }

        public long? OrderID { get; }

        public long? BreakID { get; }

        public long? DepotVisitID { get; }

        public long? RenewalID { get; }

        public int DirectionType { get; }

        public string DisplayText { get; }

        public long Sequence { get; }

        public long? ArrivalTime { get; }

        public double? ArrivalUTCOffset { get; }

        public MapPoint Geometry { get; }

        /// <summary>
        /// RouteDay and Lines have public setters and the constructor does not touch them, so they
        /// stay null until assigned after construction.
        /// </summary>
        public DateTime? RouteDay { get; set; }

        public IEnumerable<NADirectionsLineFeature> Lines { get; set; }

        #endregion Properties
    }
    #endregion NADirectionsFeatureDirectionPointFeature

    #region NADirectionsPointFeatureFields

    /// <summary>
    /// Resolves each column name to an index once per feature class, so NADirectionsPointFeature
    /// can read many rows by position.
    /// </summary>
    internal sealed class NADirectionsPointFeatureFields : NAFeatureFields
    {
        #region Constructor

        public NADirectionsPointFeatureFields(FeatureClassDefinition definition)
        {
            // The parent id maps to the RouteID column, not to a column named ParentID.
            ParentIDIndex = definition.FindField("RouteID");
            StopIDIndex = definition.FindField("StopID");
            IncidentIDIndex = definition.FindField("IncidentID");
            FacilityIDIndex = definition.FindField("FacilityID");
            OrderIDIndex = definition.FindField("OrderID");
            BreakIDIndex = definition.FindField("BreakID");
            DepotVisitIDIndex = definition.FindField("DepotVisitID");
            RenewalIDIndex = definition.FindField("RenewalID");
            DirectionTypeIndex = definition.FindField("DirectionPointType");
            DisplayTextIndex = definition.FindField("DisplayText");
            SequenceIndex = definition.FindField("Sequence");
            ArrivalTimeIndex = definition.FindField("ArrivalTime");
            ArrivalUTCOffsetIndex = definition.FindField("ArrivalUTCOffset");
            // The geometry index is found through the definition's shape field name instead of a
            // fixed column name.
            GeometryIndex = definition.FindField(definition.GetShapeField());
        }

        #endregion Constructor

        #region Properties

        public int ParentIDIndex { get; }

        public int StopIDIndex { get; }

        public int IncidentIDIndex { get; }

        public int FacilityIDIndex { get; }

        public int OrderIDIndex { get; }

        public int BreakIDIndex { get; }

        public int DepotVisitIDIndex { get; }

        public int RenewalIDIndex { get; }

        public int DirectionTypeIndex { get; }

        public int DisplayTextIndex { get; }

        public int SequenceIndex { get; }

        public int ArrivalTimeIndex { get; }

        public int ArrivalUTCOffsetIndex { get; }

        public int GeometryIndex { get; }

        #endregion Properties
    }
        #endregion NADirectionsPointFeatureFields
}
