/*
 * Reads a depot's two time windows from a feature row so they can be copied onto a VRP stop.
 * NADirectionsDepotFeatureFields resolves the four column names to indices from a
 * FeatureClassDefinition. NADirectionsDepotFeature takes a Row plus those indices and reads each
 * value through NAFeatureFields.GetDateAsLong. The resulting longs are handed to
 * NADirectionsStopFeature.InitializeDepotTimeWindows, whose time-window code treats them as file
 * times.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
    #region Directions Depot Fields and Features

    internal sealed class NADirectionsDepotFeatureFields : NAFeatureFields
    {
        #region Constructor

        /// <summary>
        /// The indices depend only on the definition, so one instance can serve every row read from
        /// that feature class.
        /// </summary>
        public NADirectionsDepotFeatureFields(FeatureClassDefinition definition)
        {
            TimeWindowStart1Index = definition.FindField("TimeWindowStart");
            TimeWindowEnd1Index = definition.FindField("TimeWindowEnd");
            TimeWindowStart2Index = definition.FindField("TimeWindowStart2");
            TimeWindowEnd2Index = definition.FindField("TimeWindowEnd2");
        }

        #endregion

        #region Properties
        public int TimeWindowStart1Index { get; }
        public int TimeWindowEnd1Index { get; }
        public int TimeWindowStart2Index { get; }
        public int TimeWindowEnd2Index { get; }
        #endregion
    }

    internal sealed class NADirectionsDepotFeature
    {
        #region Constructor
        public NADirectionsDepotFeature(Row feature, NADirectionsDepotFeatureFields fields)
        {
            // Values are kept exactly as read; any UTC adjustment happens later in
            // NADirectionsStopFeature.SetUpVRPTimeWindows.
            TimeWindowStart1 = NAFeatureFields.GetDateAsLong(feature, fields.TimeWindowStart1Index);
            TimeWindowEnd1 = NAFeatureFields.GetDateAsLong(feature, fields.TimeWindowEnd1Index);
            TimeWindowStart2 = NAFeatureFields.GetDateAsLong(feature, fields.TimeWindowStart2Index);
            TimeWindowEnd2 = NAFeatureFields.GetDateAsLong(feature, fields.TimeWindowEnd2Index);
        }
        #endregion

        #region Properties
        public long? TimeWindowStart1 { get; }
        public long? TimeWindowEnd1 { get; }
        public long? TimeWindowStart2 { get; }
        public long? TimeWindowEnd2 { get; }
        #endregion
    }

    #endregion
}
