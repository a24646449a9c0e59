using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>The color ramps of the project's styles, as the renderers' defaults are picked from.</summary>
  public static class ColorRampStyleExtension
  {
    /// <summary>Every color ramp of the project's styles, style by style. Runs on the worker thread.</summary>
    public static IEnumerable<ColorRampStyleItem> GetDefaultColorRampStyles() =>
      StyleProjectItem.GetColorRampStyles().SelectMany(style => StyleHelper.SearchColorRamps(style, "")).ToList();

    /// <summary>The item's ramp as CIM XML; null without one.</summary>
    public static string ToXml(this ColorRampStyleItem item) => item?.ColorRamp?.ToXml();
  }
}
