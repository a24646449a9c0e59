/*
 * Prohibited, Avoid and Prefer take the implicit values 0, 1 and 2 in order.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
  public enum NetworkRestrictionUsageParameterDomainOrientation
  {
    Prohibited,
    Avoid,
    Prefer
  }
}
