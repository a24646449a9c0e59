using System.Linq;
using ArcGIS.Desktop.GeoProcessing.SAModels;
using Xunit;

namespace Tests.ArcGISDesktopGeoProcessingSAModels
{
  // A criterion's continuous transformation: its curve sampled over the data range and put on the model's
  // suitability scale, as the transform pane's chart draws it.
  public class TransformUtilTests
  {
    private static readonly bool[] NoCuts = { true, true, true, true };

    [Fact]
    public void LinearCurve_RunsFromTheLowToTheHighEndOfTheScale()
    {
      var curve = new TransformUtil().GetTransformCurve((int)SuitabilityParameters.XForm.Linear, 11, 0, 100, 50, 10,
        1, 10, 0, 100, 0, 0, 0, 100, 0, NoCuts);

      Assert.Equal(Enumerable.Range(0, 11).Select(i => i * 10.0), curve.Item1);
      for (int i = 0; i < 11; i++)
        Assert.Equal(1 + i * 0.9, curve.Item2[i], 5);
    }

    [Fact]
    public void CurveAsWideAsTheScale_StillLandsOnTheScale()
    {
      // Data 50..100 on a ramp from 0 to 100 gives curve values 0.5..1, as wide as the scale 5..5.5.
      var curve = new TransformUtil().GetTransformCurve((int)SuitabilityParameters.XForm.Linear, 11, 50, 100, 75, 10,
        5, 5.5, 0, 100, 0, 50, 0, 100, 0, NoCuts);

      for (int i = 0; i < 11; i++)
        Assert.Equal(5 + i * 0.05, curve.Item2[i], 5);
    }

    [Fact]
    public void LinearCurve_OnAReversedScale_RunsFromItsHighToItsLowEnd()
    {
      var curve = new TransformUtil().GetTransformCurve((int)SuitabilityParameters.XForm.Linear, 11, 0, 100, 50, 10,
        10, 1, 0, 100, 0, 0, 0, 100, 0, NoCuts);

      for (int i = 0; i < 11; i++)
        Assert.Equal(10 - i * 0.9, curve.Item2[i], 5);
    }

    [Fact]
    public void UnknownCurveOrTooFewSamplesOrCutFlags_GiveNoCurve()
    {
      var util = new TransformUtil();
      Assert.Null(util.GetTransformCurve(13, 11, 0, 100, 50, 10, 1, 10, 0, 100, 0, 0, 0, 100, 0, NoCuts));
      Assert.Null(util.GetTransformCurve(0, 1, 0, 100, 50, 10, 1, 10, 0, 100, 0, 0, 0, 100, 0, NoCuts));
      Assert.Null(util.GetTransformCurve(0, 11, 0, 100, 50, 10, 1, 10, 0, 100, 0, 0, 0, 100, 0, new[] { true, true }));
    }
  }
}
