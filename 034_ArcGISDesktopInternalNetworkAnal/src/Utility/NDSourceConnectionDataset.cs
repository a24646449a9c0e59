/*
 * Bundles an array of source connection records with two int fields named as indices; nothing here
 * checks those indices against the array.
 */
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  internal struct NDSourceConnectionDatasQueryResult
  {
    public NDSourceConnectionData[] NDSCDs;
    public int ActivePortalIndex;
    public int DefaultIndex;
  }

  /// <summary>
  /// Other comes first, so it is the zero default.
  /// </summary>
  internal enum NDTravelModeType
  {
    Other,
    Automobile,
    Walk,
    Truck,
  }
}
