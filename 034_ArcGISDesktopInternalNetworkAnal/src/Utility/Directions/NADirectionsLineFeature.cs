/*
 * Copies direction line rows into plain objects. The fields class resolves the indexes of the
 * direction type, meters, minutes and shape columns from a feature class definition. The shape
 * column is found through the name GetShapeField returns, not through a fixed name. Each line
 * object then copies the object ID and those four values out of one row.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Directions
{
  internal sealed class NADirectionsLineFeatureFields : NAFeatureFields {
    public NADirectionsLineFeatureFields(FeatureClassDefinition definition) {
      this.DirectionTypeIndex = definition.FindField("DirectionPointType");
      this.MetersIndex = definition.FindField("Meters");
      this.MinutesIndex = definition.FindField("Minutes");
      // The shape column's name comes from the definition, so this works whatever that column is
      // called in the class.
      this.GeometryIndex = definition.FindField(definition.GetShapeField());
    }

    public int MetersIndex { get; }

    public int MinutesIndex { get; }

    public int DirectionTypeIndex { get; }

    public int GeometryIndex { get; }
  }

  /// <remarks>
  /// One line for each [Network.SolvedStops.ID].
  /// </remarks>
  internal sealed class NADirectionsLineFeature {
    public NADirectionsLineFeature(Row feature, NADirectionsLineFeatureFields fields) {
      this.ID = feature.GetObjectID();

      this.DirectionType = NAFeatureFields.GetValue<int>(feature, fields.DirectionTypeIndex);

      this.Meters = NAFeatureFields.GetValue<double>(feature, fields.MetersIndex);

      this.Minutes = NAFeatureFields.GetValue<double>(feature, fields.MinutesIndex);

      // The geometry is read with the nullable reader, while the numeric fields go through
      // GetValue.
      this.Geometry = NAFeatureFields.GetNullableValue<Polyline>(feature, fields.GeometryIndex);
    }

    public long ID { get; }

    public double Meters { get; }

    public double Minutes { get; }
    
    public int DirectionType { get; }

    public Polyline Geometry { get; }
  }
}
