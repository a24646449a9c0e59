/*
 * Chooses whether inner text, inner HTML or outer HTML is returned, stored as 0, 1 and 2.
 */
namespace ArcGIS.Desktop.Internal.Core
{
  public enum ReturnType
  {
    InnerText = 0,
    InnerHtml = 1,
    OuterHtml = 2
  }
}
