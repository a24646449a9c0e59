/*
 * Six chart appearances with explicit values 0 to 5, matching declaration order.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
  public enum ChartRendererAppearanceType
  {
    PieFixedSize = 0,
    PieSumSelectedFields = 1,
    PieField = 2,
    StackedFixedLength = 3,
    StackedSumSelectedFields = 4,
    BarWidth = 5,
  }
}
