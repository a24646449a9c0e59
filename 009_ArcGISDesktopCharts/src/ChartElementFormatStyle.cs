// Written for this repo from its callers (the first commit lacks it): the chart element style changes that the
// data pages tell apart, as the style event's FormatStyleType gives them (a background's colour is the colour style
// of the background element).
namespace ArcGIS.Desktop.Charts
{
  internal static class ChartElementFormatStyle
  {
    public const FormatStyleType BackgroundColor = FormatStyleType.enumStyleType_Color;
  }
}
