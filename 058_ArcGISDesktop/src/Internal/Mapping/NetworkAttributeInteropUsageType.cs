/*
 * Values are implicit 0 to 3, so reordering members changes their numbers.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
  public enum NetworkAttributeInteropUsageType
  {
    Cost,
    Descriptor,
    Restriction,
    Hierarchy
  }
}
