/*
 * Reads one directions line segment from a feature row: its direction type, length in meters,
 * duration in minutes and polyline shape. NADirectionsLineFeatureFields looks the column indices
 * up from a FeatureClassDefinition. NADirectionsLineFeature uses those indices to pull typed
 * values from each Row. The resulting objects can be attached to a direction point through
 * NADirectionsPointFeature.Lines.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
    #region Directions Line Fields and Features

    internal sealed class NADirectionsLineFeatureFields : NAFeatureFields
    {
        #region Constructor

        public NADirectionsLineFeatureFields(FeatureClassDefinition definition)
        {
            DirectionTypeIndex = definition.FindField("DirectionPointType");
            MetersIndex = definition.FindField("Meters");
            MinutesIndex = definition.FindField("Minutes");
            // The shape column is found by asking the definition for its shape field name rather
            // than by a fixed name.
            GeometryIndex = definition.FindField(definition.GetShapeField());
        }

        #endregion

        #region Properties
        public int MetersIndex { get; }
        public int MinutesIndex { get; }
        public int DirectionTypeIndex { get; }
        public int GeometryIndex { get; }
        #endregion
    }

    internal sealed class NADirectionsLineFeature
    {
        #region Constructor
        public NADirectionsLineFeature(Row feature, NADirectionsLineFeatureFields fields)
        {
            // ID is taken from the row's object ID, so it needs no field index.
            ID = feature.GetObjectID();
            DirectionType = NAFeatureFields.GetValue<int>(feature, fields.DirectionTypeIndex);
            Meters = NAFeatureFields.GetValue<double>(feature, fields.MetersIndex);
            Minutes = NAFeatureFields.GetValue<double>(feature, fields.MinutesIndex);
            Geometry = NAFeatureFields.GetNullableValue<Polyline>(feature, fields.GeometryIndex);
        }
        #endregion

        #region Properties
        public long ID { get; }
        public double Meters { get; }
        public double Minutes { get; }
        public int DirectionType { get; }
        public Polyline Geometry { get; }
        #endregion
    }
    #endregion
}
