/*
 * Reads a route's direction points from feature rows. NADirectionsPointFeatureFields resolves
 * every column name to an index from a FeatureClassDefinition. NADirectionsPointFeature then reads
 * one Row with those indices and captures several values: the RouteID link, optional links to a
 * stop, incident, facility, order, break or depot visit, and the display text and sequence. It
 * also reads the arrival time with its UTC offset and the point shape. The direction lines
 * belonging to a point are attached afterwards through its Lines property.
 */
using System.Collections.Generic;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
    #region Triple-tiered Route Direction Point Features and Fields

    internal sealed class NADirectionsPointFeatureFields : NAFeatureFields
    {
        #region Constructor

        public NADirectionsPointFeatureFields(FeatureClassDefinition definition)
        {
            // ParentIDIndex points at the RouteID column, not at a column named ParentID.
            ParentIDIndex = definition.FindField("RouteID");
            StopIDIndex = definition.FindField("StopID");
            IncidentIDIndex = definition.FindField("IncidentID");
            FacilityIDIndex = definition.FindField("FacilityID");
            OrderIDIndex = definition.FindField("OrderID");
            BreakIDIndex = definition.FindField("BreakID");
            DepotVisitIDIndex = definition.FindField("DepotVisitID");
            DirectionTypeIndex = definition.FindField("DirectionPointType");
            DisplayTextIndex = definition.FindField("DisplayText");
            SequenceIndex = definition.FindField("Sequence");
            ArrivalTimeIndex = definition.FindField("ArrivalTime");
            ArrivalUTCOffsetIndex = definition.FindField("ArrivalUTCOffset");
            GeometryIndex = definition.FindField(definition.GetShapeField());
        }

        #endregion

        #region Properties
        public int ParentIDIndex { get; }
        public int StopIDIndex { get; }
        public int IncidentIDIndex { get; }
        public int FacilityIDIndex { get; }
        public int OrderIDIndex { get; }
        public int BreakIDIndex { get; }
        public int DepotVisitIDIndex { get; }
        public int DirectionTypeIndex { get; }
        public int DisplayTextIndex { get; }
        public int SequenceIndex { get; }
        public int ArrivalTimeIndex { get; }
        public int ArrivalUTCOffsetIndex { get; }
        public int GeometryIndex { get; }

        #endregion
    }

    internal sealed class NADirectionsPointFeature
    {
        #region Constructor
        public NADirectionsPointFeature(Row feature, NADirectionsPointFeatureFields fields)
        {
            ID = feature.GetObjectID();
            // The ID columns are read as int? and widened implicitly into the long? properties.
            ParentID = NAFeatureFields.GetValue<int?>(feature, fields.ParentIDIndex);
            StopID = NAFeatureFields.GetValue<int?>(feature, fields.StopIDIndex);
            IncidentID = NAFeatureFields.GetValue<int?>(feature, fields.IncidentIDIndex);
            FacilityID = NAFeatureFields.GetValue<int?>(feature, fields.FacilityIDIndex);
            OrderID = NAFeatureFields.GetValue<int?>(feature, fields.OrderIDIndex);
            BreakID = NAFeatureFields.GetValue<int?>(feature, fields.BreakIDIndex);
            DepotVisitID = NAFeatureFields.GetValue<int?>(feature, fields.DepotVisitIDIndex);
            DirectionType = NAFeatureFields.GetValue<int>(feature, fields.DirectionTypeIndex);
            DisplayText = NAFeatureFields.GetValue<string>(feature, fields.DisplayTextIndex);
            // Sequence is read as int and stored in a long property.
            Sequence = NAFeatureFields.GetValue<int>(feature, fields.SequenceIndex);
            // ArrivalTime is the long? form produced by GetDateAsLong, the same form
            // NADirectionsStopFeature.SetUpVRPTimeWindows takes as arrivalTime. ArrivalUTCOffset
            // is a double? like the offset that method and ToUTCTime apply in minutes.
            ArrivalTime = NAFeatureFields.GetDateAsLong(feature, fields.ArrivalTimeIndex);
            ArrivalUTCOffset = NAFeatureFields.GetValue<double?>(feature, fields.ArrivalUTCOffsetIndex);
            Geometry = NAFeatureFields.GetNullableValue<MapPoint>(feature, fields.GeometryIndex);
        }
        #endregion

        #region Properties
        public long ID { get; }
        public long? ParentID { get; }
        public long? StopID { get; }
        public long? IncidentID { get; }
        public long? FacilityID { get; }
        public long? OrderID { get; }
        public long? BreakID { get; }
        public long? DepotVisitID { get; }
        public int DirectionType { get; }
        public string DisplayText { get; }
        public long Sequence { get; }
        public long? ArrivalTime { get; }
        public double? ArrivalUTCOffset { get; }
        public MapPoint Geometry { get; }
        /// <summary>
        /// Unlike the other properties this one is settable; the constructor leaves it null until a
        /// caller assigns this point's NADirectionsLineFeature objects.
        /// </summary>
        public IEnumerable<NADirectionsLineFeature> Lines { get; set; }

        #endregion
    }
    #endregion
}
