/*
 * Group draw kinds and view kinds, each numbered explicitly from zero.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
  public enum SldGroupDrawType
  {
    None = 0,
    Join = 1,
    JoinMerge = 2,
    Advanced = 3
  }

  public enum SldViewType
  {
    Basic = 0,
    Advanced = 1,
    Auto = 2
  }
}
