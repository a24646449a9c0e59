using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.NA;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  // A struct to encapulate the multiple parameters required to query NA layer settings from the NA service
  //  and to query context-instance-specific semantic values pertaining to performing a solve operation.
  internal struct NAContextData
  {
    public Project Project;
    public Map Map;
    public NDDataSourceConnectionData NetworkConnectionData;
    public IEnumerable<NALayerIdentifier> NALayerIdentifiers;
  }
}
