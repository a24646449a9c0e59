using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public partial class ColorRampItem
  {
    private List<CIMColor> _colors = new List<CIMColor>();

    /// <summary>What the ramp is known by among the ramps offered (its style item's name).</summary>
    public string Id { get; set; }

    /// <summary>The ramp offered when no other is chosen.</summary>
    public bool IsDefault { get; set; }

    /// <summary>The colors last taken along the ramp for the classes (see UpdateColors).</summary>
    public IReadOnlyList<CIMColor> Colors => _colors;

    /// <summary>
    /// Takes the given number of colors evenly along the ramp; answers whether they differ in number
    /// from the ones held before.
    /// </summary>
    public bool UpdateColors(int count)
    {
      var colors = ColorFactory.Instance.GenerateColorsFromColorRamp(ColorRamp, count);
      bool changed = colors.Count != _colors.Count;
      _colors = colors;
      return changed;
    }
  }
}
