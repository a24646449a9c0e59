using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.Mapping.Symbology;

namespace ArcGIS.Desktop.BusinessAnalyst.ColorCodedLayer.Common
{
  /// <summary>
  /// The colour ramps the colour-coded layer's symbology offers: those of the project's styles, each
  /// known by its name, the diverging cool to warm ramp the default.
  /// </summary>
  internal class ColorRampService
  {
    private const string DefaultColorRampName = "Cool To Warm Diverging Color";

    private List<ColorRampItem> _colorRamps;

    /// <summary>The ramps; read anew from the styles when asked to refresh (or on the first call). Runs on the worker thread.</summary>
    public IEnumerable<ColorRampItem> RetrieveColorRamps(bool refresh)
    {
      if (refresh || _colorRamps == null)
        _colorRamps = ColorRampStyleExtension.GetDefaultColorRampStyles()
          .Select(style => new ColorRampItem(style.ColorRamp) { Id = style.Name, IsDefault = style.Name == DefaultColorRampName })
          .ToList();
      return _colorRamps;
    }
  }
}
