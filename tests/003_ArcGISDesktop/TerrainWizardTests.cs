using ArcGIS.Core.Data.Analyst3D;
using ArcGIS.Desktop.Internal.Analyst3D.Wizards.TerrainWizard;
using Xunit;

namespace Tests.Analyst3D
{
  public class TerrainWizardTests
  {
    // A window size below twice the point spacing or above half the tile size keeps the pyramid page from being valid;
    // a new pyramid type starts again from the single default level.
    [Fact]
    public void PyramidWindowSizesAreBoundByTheSpacing()
    {
      var wizard = new TerrainWizardViewModel(null);
      wizard.AveragePointSpacing = 1;
      Assert.True(wizard.IsPage3Valid);
      Assert.False(wizard.IsPage4Valid);

      wizard.PyramidVM.OnPyramidLevelEdited(1, 3, 1000);
      Assert.True(wizard.IsPage4Valid);
      wizard.PyramidVM.OnPyramidLevelEdited(1, 300, 1000);
      Assert.False(wizard.IsPage4Valid);

      wizard.SelectedTerrainPyramidType = TerrainPyramidType.ZTolerance;
      Assert.Equal(new[] { new PyramidLevel(1, 1000) }, wizard.PyramidVM.PyramidLevels);
      Assert.True(wizard.IsPage4Valid);
      Assert.False(wizard.IsPage1Valid);
    }
  }
}
