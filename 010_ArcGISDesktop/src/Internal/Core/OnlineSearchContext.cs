/*
 * Lists online search contexts; UNKNOWN is first, so a default-initialized value holds it.
 */
namespace ArcGIS.Desktop.Internal.Core
{
  public enum OnlineSearchContext
  {
    UNKNOWN, //Default Value
    FORGROUPSALL,
    FORGROUPSORG,
    FORGROUPSMY,
    GROUPS,
    GROUP,
    ITEMS,
    MYCONTENT,
    CONTENT,
    LIVINGATLAS
  }
}
