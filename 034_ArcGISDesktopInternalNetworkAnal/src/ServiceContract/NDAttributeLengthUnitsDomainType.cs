/*
 * Length unit systems an attribute may use; None is distinct from Undefined.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  internal enum NDAttributeLengthUnitsDomainType
  {
    Undefined = 0,
    None = 1,
    Metric = 2,
    Imperial = 3,
    Spherical = 4
  }
}
