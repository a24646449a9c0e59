using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class LasSelectionFilterTests
  {
    // Job: the LAS selection filters start from default tolerances that pass their own checks.
    [Fact]
    public void DefaultTolerancesAreValid()
    {
      var area = EnvelopeBuilderEx.CreateEnvelope(0, 0, 10, 10, null);
      Assert.True(new LasPointRailSelectionFilter { FilterGeometry = area }.IsValid());
      Assert.True(new LasPointPipelineSelectionFilter { FilterGeometry = area }.IsValid());
      Assert.True(new LasPointPlaneSelectionFilter { FilterGeometry = area }.IsValid());
    }

    // A pipeline may only bend by an angle strictly between 0 and 90 degrees.
    [Fact]
    public void PipelineRejectsARightAngle()
    {
      var area = EnvelopeBuilderEx.CreateEnvelope(0, 0, 10, 10, null);
      Assert.False(new LasPointPipelineSelectionFilter { FilterGeometry = area, MaximumDeviationAngle = 90 }.IsValid());
    }
  }
}
