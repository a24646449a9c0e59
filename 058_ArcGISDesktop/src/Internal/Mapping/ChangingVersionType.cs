/*
 * Two version kinds, Historical 0 and Transactional 1.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
  public enum ChangingVersionType
  {
    Historical,
    Transactional,
  }
}
