/*
 * Service error codes as HRESULT-style values; the unchecked casts let these high-bit hex literals
 * fit a signed int enum as negative numbers.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  internal enum NATServiceErrorCode
  {
    General = unchecked((int)0x8004A201),    // -2147180031
    NOOP = unchecked((int)0x8004A202),       // -2147180030
    NALayerSubRenderers = unchecked((int)0x8004A203),    // -2147180029
    NALayerLabelClassCollections = unchecked((int)0x8004A204)    // -2147180028
  }
}
