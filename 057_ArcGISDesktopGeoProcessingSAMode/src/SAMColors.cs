using System.Collections.Generic;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>
  /// The suitability modeler's colors: for each number of classes (bins) up to MaxClasses, the colors of the
  /// suitability ramp (low to high: red, yellow, green) and of the evaluate statistics' ramp (light yellow to
  /// dark blue), one a class.
  /// </summary>
  internal sealed class SAMColors
  {
    private const int MaxClasses = 100;

    private static readonly double[][] SuitabilityAnchors = { new[] { 215.0, 25, 28 }, new[] { 255.0, 255, 191 }, new[] { 26.0, 150, 65 } };
    private static readonly double[][] EvaluateStatAnchors = { new[] { 255.0, 255, 204 }, new[] { 65.0, 182, 196 }, new[] { 37.0, 52, 148 } };
    // The ramps of statistics that run both ways (a difference from the mean, a comparison of two models): no file gives
    // their colors; these run from blue through a light middle to red.
    private static readonly double[][] FromMeanStatAnchors = { new[] { 44.0, 123, 182 }, new[] { 255.0, 255, 191 }, new[] { 215.0, 25, 28 } };
    private static readonly double[][] ComparisonStatAnchors = { new[] { 5.0, 113, 176 }, new[] { 247.0, 247, 247 }, new[] { 202.0, 0, 32 } };

    // After the anchors: static initializers run in the order they stand.
    public static SAMColors Instance { get; } = new SAMColors();

    public readonly Dictionary<int, CIMColor[]> colors = new Dictionary<int, CIMColor[]>();
    public readonly Dictionary<int, CIMColor[]> evaluate_stat_colors = new Dictionary<int, CIMColor[]>();

    /// <summary>The suitability ramp and the evaluate statistics' ramp as continuous color ramps (through the same colors).</summary>
    public CIMColorRamp ColorRamp { get; } = ContinuousRamp(SuitabilityAnchors);
    public CIMColorRamp Evaluate_Stat_ColorRamp { get; } = ContinuousRamp(EvaluateStatAnchors);
    public CIMColorRamp Evaluate_Stat_FromMean_ColorRamp { get; } = ContinuousRamp(FromMeanStatAnchors);
    public CIMColorRamp Comparison_Stat_ColorRamp { get; } = ContinuousRamp(ComparisonStatAnchors);

    private SAMColors()
    {
      for (int n = 1; n <= MaxClasses; n++)
      {
        colors[n] = Ramp(n, SuitabilityAnchors[0], SuitabilityAnchors[1], SuitabilityAnchors[2]);
        evaluate_stat_colors[n] = Ramp(n, EvaluateStatAnchors[0], EvaluateStatAnchors[1], EvaluateStatAnchors[2]);
      }
    }

    /// <summary>A ramp in two equal parts: the first anchor to the middle one, the middle one to the last.</summary>
    private static CIMColorRamp ContinuousRamp(double[][] anchors)
    {
      CIMColor Rgb(double[] c) => CIMColor.CreateRGBColor(c[0], c[1], c[2]);
      return new CIMMultipartColorRamp
      {
        ColorRamps = new CIMColorRamp[]
        {
          new CIMLinearContinuousColorRamp { FromColor = Rgb(anchors[0]), ToColor = Rgb(anchors[1]) },
          new CIMLinearContinuousColorRamp { FromColor = Rgb(anchors[1]), ToColor = Rgb(anchors[2]) },
        },
        Weights = new[] { 1.0, 1.0 },
      };
    }

    /// <summary>n colors spread evenly from the first anchor through the middle one to the last.</summary>
    private static CIMColor[] Ramp(int n, double[] low, double[] mid, double[] high)
    {
      var result = new CIMColor[n];
      for (int i = 0; i < n; i++)
      {
        double t = n == 1 ? 1.0 : (double)i / (n - 1);
        double[] a = t <= 0.5 ? low : mid, b = t <= 0.5 ? mid : high;
        double f = t <= 0.5 ? t * 2 : (t - 0.5) * 2;
        result[i] = CIMColor.CreateRGBColor(a[0] + (b[0] - a[0]) * f, a[1] + (b[1] - a[1]) * f, a[2] + (b[2] - a[2]) * f);
      }
      return result;
    }
  }
}
