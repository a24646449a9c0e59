using ArcGIS.Desktop.Defense;
using ArcGIS.Desktop.Defense.ClearingGrids.Models;
using ArcGIS.Desktop.Defense.ClearingGrids.ViewModels.Options;
using ArcGIS.Desktop.Defense.Common.Enums;
using Xunit;

namespace Tests.ArcGISDesktopDefense
{
  [Collection("the module's clearing grids options")] // both set DefenseModule.ClearingGridsOptions: not side by side
  public class ClearingGridsOptionsTests
  {
    // Job: the auto numbering page, as the options sheet makes it, shows the spatial sort held in the module's clearing
    // grids options; the snapshot that the pages send to the grid tools before a change keeps the old values.
    // (Committing the page marks the project dirty, which needs the core module and so WPF.)
    [Fact]
    public void TheAutoNumberPageShowsTheModulesSortAndSnapshotsKeepOldValues()
    {
      DefenseModule.ClearingGridsOptions = new ClearingGridsOptionsModel { SelectedSpatialSort = SpatialSortEmum.LL };
      Assert.Equal(SpatialSortEmum.LL, new AutoNumberPageViewModel().SelectedSpatialSort);

      var before = DefenseModule.ClearingGridsOptions.Clone();
      DefenseModule.ClearingGridsOptions.GOMGRSGridSidesLabelsVisibility.Bottom = true;
      DefenseModule.ClearingGridsOptions.SelectedSpatialSort = SpatialSortEmum.UR;
      Assert.False(before.GOMGRSGridSidesLabelsVisibility.Bottom);
      Assert.Equal(SpatialSortEmum.LL, before.SelectedSpatialSort);
    }
  }
}
