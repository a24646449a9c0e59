using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class AnimCopyHelperTests
  {
    // Job: a line of sight captured into a keyframe: the observer and the targets the view hands
    // over as x, y, z triples become the analysis's points and read back the same.
    [Fact]
    public void LineOfSightPointsAreStoredAndReadBack()
    {
      var lineOfSight = new CIMLineOfSightEADefinition();

      AnimCopyHelper.SetEAPoint(lineOfSight, new WKSPointZ { X = 1, Y = 2, Z = 3 });
      AnimCopyHelper.SetEAPointList(lineOfSight, new double[] { 10, 11, 12, 20, 21, 22 });

      var observer = AnimCopyHelper.GetEAPoint(lineOfSight);
      Assert.Equal((1.0, 2.0, 3.0), (observer.X, observer.Y, observer.Z));
      var targets = AnimCopyHelper.GetEAPointList(lineOfSight);
      Assert.Equal(2, targets.Count);
      Assert.Equal((20.0, 21.0, 22.0), (targets[1].X, targets[1].Y, targets[1].Z));
    }

    [Fact]
    public void CopiedAnalysisKeepsItsTypeAndIsNotShared()
    {
      var sliceBox = new CIMSliceBoxEADefinition { ID = 4, Width = 25 };

      var copy = AnimCopyHelper.CopyAnalysis(sliceBox) as CIMSliceBoxEADefinition;
      copy.Width = 30;

      Assert.NotNull(copy);
      Assert.Equal(4, copy.ID);
      Assert.Equal(25, sliceBox.Width);
    }
  }
}
