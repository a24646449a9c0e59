using System;
using System.Linq;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The editor of a continuous ramp with stops: one continuous ramp (two stops), or a multipart ramp of continuous parts each
  /// starting where the one before ends (a stop between each two). A part spans the preview by its weight; stop i is the start
  /// color of part i, the last stop the end color of the last part.
  /// </summary>
  public class ContinuousColorRampVM : ColorRampVM
  {
    public ContinuousColorRampVM(CIMColorRamp colorRamp, MultiPartColorRampVM owner, Action propertyChanged)
      : base(colorRamp, owner, propertyChanged)
    {
    }

    /// <summary>A continuous ramp, or a multipart ramp whose parts are all continuous and join color to color.</summary>
    public static bool IsMultistopColorRamp(CIMColorRamp ramp)
    {
      if (ramp is CIMContinuousColorRamp)
        return true;
      var parts = (ramp as CIMMultipartColorRamp)?.ColorRamps;
      if (parts == null || parts.Length == 0 || parts.Any(p => !(p is CIMContinuousColorRamp)))
        return false;
      for (int i = 1; i < parts.Length; i++)
      {
        if (!CIMColor.AreEqual(((CIMContinuousColorRamp)parts[i - 1]).ToColor, ((CIMContinuousColorRamp)parts[i]).FromColor))
          return false;
      }
      return true;
    }

    private CIMContinuousColorRamp[] Parts =>
      _ColorRamp is CIMMultipartColorRamp multipart
        ? multipart.ColorRamps.Cast<CIMContinuousColorRamp>().ToArray()
        : new[] { (CIMContinuousColorRamp)_ColorRamp };

    /// <summary>The parts' weights as fractions of the whole (equal parts where the weights are missing or add up to nothing).</summary>
    private double[] Fractions()
    {
      int count = Parts.Length;
      var weights = (_ColorRamp as CIMMultipartColorRamp)?.Weights;
      if (weights == null || weights.Length != count || weights.Sum() <= 0)
        weights = Enumerable.Repeat(1.0, count).ToArray();
      double total = weights.Sum();
      return weights.Select(w => w / total).ToArray();
    }

    public CIMContinuousColorRamp GetRamp(int rampIdx) => Parts[rampIdx];

    /// <summary>The part's width on the preview.</summary>
    public double GetRampWidth(int rampIdx) => Fractions()[rampIdx] * _PreviewSize.Width;

    /// <summary>Where the part starts on the preview.</summary>
    public double GetRampXOffset(int rampIdx) => Fractions().Take(rampIdx).Sum() * _PreviewSize.Width;

    public bool IsFirstContinuousColor(int rampIdx) => rampIdx == 0;

    public bool IsLastContinuousColor(int rampIdx) => rampIdx == Parts.Length - 1;

    public override int GetStopcolorCount() => Parts.Length + 1;

    public override CIMColor GetStopColor(int colorIdx)
    {
      var parts = Parts;
      return colorIdx < parts.Length ? parts[colorIdx].FromColor : parts[parts.Length - 1].ToColor;
    }

    public override double GetStopColorXOffet(int colorIdx) =>
      colorIdx < Parts.Length ? GetRampXOffset(colorIdx) : _PreviewSize.Width;
  }
}
