/*
 * Value types a network attribute can hold; 0 means undefined.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  internal enum NDAttributeDataType
  {
    Undefined = 0,
    Integer = 1,
    Float = 2,
    Double = 3,
    Boolean = 4
  }
}
