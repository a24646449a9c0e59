using System;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>The editor of a random ramp (CIMRandomHSVColorRamp): its ranges of hue, saturation and value; it has no stops.</summary>
  public class RandomColorRampVM : ColorRampVM
  {
    public RandomColorRampVM(CIMColorRamp colorRamp, MultiPartColorRampVM owner, Action propertyChanged)
      : base(colorRamp, owner, propertyChanged)
    {
    }
  }
}
