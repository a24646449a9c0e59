using System;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>The editor of a fixed (discrete) ramp: its colors side by side, each a block of equal width.</summary>
  public class PresetColorRampVM : ColorRampVM
  {
    public PresetColorRampVM(CIMColorRamp colorRamp, MultiPartColorRampVM owner, Action propertyChanged)
      : base(colorRamp, owner, propertyChanged)
    {
    }

    protected CIMColor[] Colors => (_ColorRamp as CIMFixedColorRamp)?.Colors ?? new CIMColor[0];

    public int GetColorCount() => Colors.Length;

    public override int GetStopcolorCount() => Colors.Length;

    public override CIMColor GetStopColor(int colorIdx) => Colors[colorIdx];

    /// <summary>Where the color's block starts on the preview.</summary>
    public override double GetStopColorXOffet(int colorIdx) => Colors.Length == 0 ? 0 : colorIdx * _PreviewSize.Width / Colors.Length;
  }
}
