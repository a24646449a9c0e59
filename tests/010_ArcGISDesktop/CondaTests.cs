using ArcGIS.Desktop.Internal.Core.Conda;
using Xunit;

namespace Tests.ArcGISDesktopCore
{
  public class CondaTests
  {
    // Versions order as Python's do: a pre-release below its release, a post release above it, an epoch first.
    [Fact]
    public void PyVersions_OrderPreAndPostReleasesAndEpochs()
    {
      Assert.True(CondaHelper.ToPyVersion("1.0a1").CompareTo(CondaHelper.ToPyVersion("1.0")) < 0);
      Assert.True(CondaHelper.ToPyVersion("1.0.post1").CompareTo(CondaHelper.ToPyVersion("1.0")) > 0);
      Assert.True(CondaHelper.ToPyVersion("1!0.5").CompareTo(CondaHelper.ToPyVersion("2.0")) > 0);
      Assert.True(CondaHelper.ToPyVersion("1.10").CompareTo(CondaHelper.ToPyVersion("1.9")) > 0);
      Assert.Equal(0, CondaHelper.ToPyVersion("1.0").CompareTo(CondaHelper.ToPyVersion("1.0.0")));
    }
  }
}
