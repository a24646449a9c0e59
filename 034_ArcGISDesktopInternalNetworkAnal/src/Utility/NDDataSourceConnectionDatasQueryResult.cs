/*
 * Result of querying network data sources: the source array, two index fields, and the match type.
 */
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  internal struct NDDataSourceConnectionDatasQueryResult
  {
    public NDDataSourceConnectionData[] NDSCDs;
    public int ActivePortalIndex;
    public int DefaultIndex;
    public NDDataSourceMatchType MatchType;
  }
}
