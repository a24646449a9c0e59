/*
 * Symbology service error codes for invalid arguments or a mismatched renderer type; the unchecked
 * casts let these high-bit hex values fit a signed int enum.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  internal enum NDSLServiceErrorCode
  {
    QuerySymbologyTravelMode_InvalidArg = unchecked((int)0x8004A2A1),  // -2147179871
    UpdateSymbologyTravelMode_InvalidArg = unchecked((int)0x8004A2A2),  // -2147179870
    UpdateRendererType_InvalidArg = unchecked((int)0x8004A2A3),  // -2147179869
      
    ReplaceRenderer_InvalidArg = unchecked((int)0x8004A2A4),  // -2147179868
    ReplaceRenderer_MismatchedType = unchecked((int)0x8004A2A5)  // -2147179867
  }
}
