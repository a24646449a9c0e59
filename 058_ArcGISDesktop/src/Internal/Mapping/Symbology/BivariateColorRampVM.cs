using System;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The editor of a bivariate ramp: a fixed ramp of quadratic arrangement whose colors fill a square grid, row after row
  /// (2 by 2, 3 by 3 or 4 by 4).
  /// </summary>
  public class BivariateColorRampVM : PresetColorRampVM
  {
    public BivariateColorRampVM(CIMColorRamp colorRamp, MultiPartColorRampVM owner, Action propertyChanged, string styleName)
      : base(colorRamp, owner, propertyChanged)
    {
      StyleName = styleName;
    }

    /// <summary>The style the ramp came from.</summary>
    public string StyleName { get; }

    /// <summary>The number of cells on a side of the grid.</summary>
    public int MatrixSize => (int)Math.Round(Math.Sqrt(Colors.Length));
  }
}
