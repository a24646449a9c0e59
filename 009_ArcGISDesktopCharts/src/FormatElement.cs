using System.Collections.Generic;

namespace ArcGIS.Desktop.Charts
{
  /// <summary>
  /// A part of a chart that the format controls style (the background, a title, the axis lines, ...),
  /// with the caption it is listed under and the format styles that apply to it.
  /// </summary>
  public class FormatElement
  {
    /// <summary>
    /// Without a list of its own, an element takes the styles of its kind: a fill color for the
    /// background, color, style and width for lines, color, size and font for text.
    /// </summary>
    public FormatElement(string caption, FormatElementType elementType, List<FormatStyleType> enabledFormatStyleTypes, bool isEnabled, bool isVisible)
    {
      Caption = caption;
      ElementType = elementType;
      EnabledFormatStyleTypes = enabledFormatStyleTypes ?? GetFormatStyleTypes(elementType);
      IsEnabled = isEnabled;
      IsVisible = isVisible;
    }

    public string Caption { get; }

    public FormatElementType ElementType { get; }

    public List<FormatStyleType> EnabledFormatStyleTypes { get; }

    public bool IsEnabled { get; }

    public bool IsVisible { get; }

    private static List<FormatStyleType> GetFormatStyleTypes(FormatElementType elementType)
    {
      switch (elementType)
      {
        case FormatElementType.enumElementType_Background:
        case FormatElementType.enumElementType_Theme:
          return new List<FormatStyleType> { FormatStyleType.enumStyleType_Color };
        case FormatElementType.enumElementType_AxisLines:
        case FormatElementType.enumElementType_XAxisLine:
        case FormatElementType.enumElementType_YAxisLine:
        case FormatElementType.enumElementType_YRightAxisLine:
        case FormatElementType.enumElementType_GridLines:
        case FormatElementType.enumElementType_VerticalGridLines:
        case FormatElementType.enumElementType_AllLines:
        case FormatElementType.enumElementType_SelectionLine:
        case FormatElementType.enumElementType_MiniChartOutline:
          return new List<FormatStyleType> { FormatStyleType.enumStyleType_LineColor, FormatStyleType.enumStyleType_LineStyle, FormatStyleType.enumStyleType_Width };
        default:
          return new List<FormatStyleType> { FormatStyleType.enumStyleType_TextColor, FormatStyleType.enumStyleType_TextSize, FormatStyleType.enumStyleType_FontName, FormatStyleType.enumStyleType_FontStyle };
      }
    }
  }
}
