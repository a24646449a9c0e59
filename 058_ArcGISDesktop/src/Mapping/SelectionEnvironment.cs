using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The colors the application draws selected and highlighted features with. Each starts at its
  /// system default and is changed through the mapping settings.
  /// </summary>
  public static class SelectionEnvironment
  {
    private static CIMColor _defaultColor;
    private static CIMColor _defaultHighlightColor;
    private static CIMColor _defaultSelectionFillColor;

    /// <summary>The selection color a new installation starts with.</summary>
    public static CIMColor SystemDefaultSelectionColor => CIMColor.CreateRGBColor(0, 255, 255);

    /// <summary>The highlight color a new installation starts with.</summary>
    public static CIMColor SystemDefaultHighlightColor => CIMColor.CreateRGBColor(255, 255, 0);

    /// <summary>The selection fill color a new installation starts with (the selection color, mostly transparent).</summary>
    public static CIMColor SystemDefaultSelectionFillColor => CIMColor.CreateRGBColor(0, 255, 255, 25);

    /// <summary>The color selected features are drawn with.</summary>
    public static CIMColor DefaultColor => _defaultColor ?? SystemDefaultSelectionColor;

    /// <summary>The color highlighted features are drawn with.</summary>
    public static CIMColor DefaultHighlightColor => _defaultHighlightColor ?? SystemDefaultHighlightColor;

    /// <summary>The color selected polygons are filled with.</summary>
    public static CIMColor DefaultSelectionFillColor => _defaultSelectionFillColor ?? SystemDefaultSelectionFillColor;

    /// <summary>Whether selected polygons are filled with a hatch rather than a solid fill.</summary>
    public static bool DefaultSelectionFillColorHatched { get; private set; }

    /// <summary>Sets the selection color; null goes back to the system default.</summary>
    public static void SetDefaultColor(CIMColor color) => _defaultColor = color;

    /// <summary>Sets the highlight color; null goes back to the system default.</summary>
    public static void SetDefaultHighlightColor(CIMColor color) => _defaultHighlightColor = color;

    /// <summary>Sets the selection fill color; null goes back to the system default.</summary>
    public static void SetDefaultSelectionFillColor(CIMColor color) => _defaultSelectionFillColor = color;

    /// <summary>Sets whether selected polygons are filled with a hatch.</summary>
    public static void SetDefaultSelectionFillColorHatched(bool hatched) => DefaultSelectionFillColorHatched = hatched;
  }
}
