/*
 * Outcome of validating a network dataset: a validity flag, an error message, the network type,
 * and the connection data.
 */
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  internal struct NDDatasetValidationData
  {
    public string NetworkTypeId;
    public string ErrorMessage;
    public NDDataSourceConnectionData NetworkConnectionData;
    public bool IsValid;
  }
}
