using System;

namespace ArcGIS.Desktop.Charts
{
  /// <summary>
  /// Values are explicit, so renumbering changes any stored or exchanged integer meaning.
  /// </summary>
  public enum SeriesDisplayType
  {
    enumSeriesDisplay_Single = 0,
    enumSeriesDisplay_SideBySide = 1,
    enumSeriesDisplay_Stacked = 2,
    enumSeriesDisplay_Stacked100 = 3,
    enumSeriesDisplay_Grid = 4,
    enumSeriesDisplay_MeanLines = 5,
  };

  /// <summary>
  /// Explicit values keep the theme's integer form stable.
  /// </summary>
  public enum ChartThemeType
  {
    enumChartThemeType_Normal = 0,
    enumChartThemeType_Dark = 1,
  };

  public enum ClassBreakViewMode
  {
    ClassBreakViewMode_Labels = 0,
    ClassBreakViewMode_Histogram = 1
  }

  /// <summary>
  /// Explicit values keep stored integer modes stable; three selection shapes plus zoom.
  /// </summary>
  public enum MouseModeType
  {
    MouseModeType_SelectByRect = 0,
    MouseModeType_SelectByPoly = 1,
    MouseModeType_SelectByLasso = 2,
    MouseModeType_Zoom = 3,
  };

  /// <summary>
  /// None is the default value, meaning the field is left unsorted.
  /// </summary>
  public enum FieldSortDirection
  {
    None,
    Ascending,
    Descending
  }

  /// <summary>
  /// Flags for color picker elements that should be displayed.
  /// </summary>
  [Flags]
  public enum ColorPickerElement
  {
    /// <summary>
    /// Each element has its own bit so several can be combined; for example, Color | Transparency
    /// is 48.
    /// </summary>
    None = 0,
    LineDashStyle = 1 << 0,
    LineWidth = 1 << 1,
    PointStyle = 1 << 2,
    PointSize = 1 << 3,
    Transparency = 1 << 4,
    Color = 1 << 5,
    FontSize = 1 << 6,
    FontFamilyName = 1 << 7,
    FontStyle = 1 << 8,
  }

  /// <summary>
  /// Type of color swatches image.
  /// </summary>
  public enum ColorSwatchesImageType
  {
    /// <summary>
    /// None is the default value, so an unset swatch type shows no image.
    /// </summary>
    None = 0,
    Fill = 1,
    Line = 2,
    Font = 3,
    Marker = 4
  };

  /// <summary>
  /// Explicit values keep the integer for each export format stable.
  /// </summary>
  public enum ExportType
  {
    enumExportType_PNG = 0,
    enumExportType_JPG = 1,
    enumExportType_SVG = 2
  };

  /// <summary>
  /// Represents an object in the data grid that supports selection and editing state.
  /// </summary>
  internal interface IDataGridInfo
  {
    /// <summary>
    /// Gets or sets a value indicating whether the object is selected.
    /// </summary>
    bool IsSelected { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the object is in edit mode.
    /// </summary>
    bool IsEditing { get; set; }
  }
}
namespace ArcGIS.Desktop.Charts.ViewModels
{
  /// <summary>
  /// Explicit values keep page indexes stable.
  /// </summary>
  internal enum ElementFormatPage
  {
    ThemeElementFormatPage = 0,
    TextElementFormatPage = 1,
    SymbolElementFormatPage = 2
  }
}
