/*
 * Reads depot time-window values from feature rows. The fields class looks up the column indexes
 * for the first and second time-window start and end once, from a feature class definition. Each
 * depot object then reads those four values from one row through the shared NAFeatureFields
 * helper, as nullable longs.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Directions
{
  internal sealed class NADirectionsDepotFeatureFields : NAFeatureFields {

    /// <summary>
    /// The indexes are positions in this definition, so this object must be built from the same
    /// feature class whose rows are later passed to the depot constructor.
    /// </summary>
    public NADirectionsDepotFeatureFields(FeatureClassDefinition definition) {
      this.TimeWindowStart1Index = definition.FindField("TimeWindowStart");
      this.TimeWindowEnd1Index = definition.FindField("TimeWindowEnd");

      this.TimeWindowStart2Index = definition.FindField("TimeWindowStart2");
      this.TimeWindowEnd2Index = definition.FindField("TimeWindowEnd2");
    }

    public int TimeWindowStart1Index { get; }

    public int TimeWindowEnd1Index { get; }

    public int TimeWindowStart2Index { get; }

    public int TimeWindowEnd2Index { get; }
  }

    internal sealed class NADirectionsDepotFeature {
        /// <summary>
        /// The row and the fields object must come from the same feature class, because the stored
        /// indexes are only meaningful for that class's definition.
        /// </summary>
        public NADirectionsDepotFeature(Row feature, NADirectionsDepotFeatureFields fields) {
            this.TimeWindowStart1 = NAFeatureFields.GetDateAsLong(feature, fields.TimeWindowStart1Index);
            this.TimeWindowEnd1 = NAFeatureFields.GetDateAsLong(feature, fields.TimeWindowEnd1Index);

            this.TimeWindowStart2 = NAFeatureFields.GetDateAsLong(feature, fields.TimeWindowStart2Index);
            this.TimeWindowEnd2 = NAFeatureFields.GetDateAsLong(feature, fields.TimeWindowEnd2Index);
        }

        public long? TimeWindowStart1 { get; }

        public long? TimeWindowEnd1 { get; }

        public long? TimeWindowStart2 { get; }

        public long? TimeWindowEnd2 { get; }
    }
}
