/*
 * Holds what a network query by elements needs: the project and map identifiers, the data source
 * connection, the query properties, and the primary element IDs grouped by element type. All
 * values are fixed at construction.
 */
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource
{
  internal sealed class NetworkQueryByElementsDefinition
  {
    #region Public Constructors
    public NetworkQueryByElementsDefinition(int projectID, int mapID, NDDataSourceConnectionData dscd, NetworkQueryPropsData nqpd, Dictionary<NDElementType, long[]> dPrimaryEIDsByEltType = null)
    {
      ProjectID = projectID;
      MapID = mapID;
      DataSourceConnectionData = dscd;
      NetworkQueryPropsData = nqpd;
      // A null or omitted map becomes an empty dictionary, so callers can enumerate
      // PrimaryEIDsByEltType without a null check.
      PrimaryEIDsByEltType = dPrimaryEIDsByEltType ?? new Dictionary<NDElementType, long[]>();
    }
    #endregion Public Constructors

    #region Public Properties
    public int ProjectID { get; }
    public int MapID { get; }
    public NDDataSourceConnectionData DataSourceConnectionData { get; }

    public NetworkQueryPropsData NetworkQueryPropsData { get; }
    public Dictionary<NDElementType, long[]> PrimaryEIDsByEltType { get; }
    #endregion Public Properties
  }
}
