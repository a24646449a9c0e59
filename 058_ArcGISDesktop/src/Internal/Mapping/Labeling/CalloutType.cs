/*
 * Callout kinds, running from None (0) to Multiple (6).
 */
namespace ArcGIS.Desktop.Internal.Mapping.Labeling
{
  public enum CalloutType
  {
    None = 0,
    SimpleLine = 1,
    Background = 2,
    PointSymbol = 3,
    Balloon = 4,
    Composite = 5,
    Multiple = 6
  }
}
