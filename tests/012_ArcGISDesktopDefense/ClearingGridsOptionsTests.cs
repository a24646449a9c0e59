using System.Reflection;
using System.Threading.Tasks;
using ArcGIS.Desktop.Defense;
using ArcGIS.Desktop.Defense.ClearingGrids.Helper;
using ArcGIS.Desktop.Defense.ClearingGrids.Models;
using ArcGIS.Desktop.Defense.ClearingGrids.ViewModels.Options;
using ArcGIS.Desktop.Defense.Common.Enums;
using ArcGIS.Desktop.Framework.Contracts;
using Xunit;

namespace Tests.ArcGISDesktopDefense
{
  public class ClearingGridsOptionsTests
  {
    // Job: the auto numbering page, applied as the options sheet applies it, writes its spatial sort into the module's
    // clearing grids options; the grid tools hear of it with the options as they were before.
    [Fact]
    public async Task TheAutoNumberPageCommitsItsSortAndSendsTheOldOptions()
    {
      DefenseModule.ClearingGridsOptions = new ClearingGridsOptionsModel();
      ClearingGridsOptionsModel before = null;
      System.Action<object> listener = o => before = (ClearingGridsOptionsModel)o;
      MapToolMediator.Register("OnClearingGridsOptionsChanged", listener);
      try
      {
        var page = new AutoNumberPageViewModel { SelectedSpatialSort = SpatialSortEmum.UL };
        var apply = typeof(Page).GetMethod("ApplyAsync", BindingFlags.Instance | BindingFlags.NonPublic);
        Assert.True(await (Task<bool>)apply.Invoke(page, null));

        Assert.Equal(SpatialSortEmum.UL, DefenseModule.ClearingGridsOptions.SelectedSpatialSort);
        Assert.Equal(SpatialSortEmum.PEANO, before.SelectedSpatialSort);
        Assert.NotSame(DefenseModule.ClearingGridsOptions.GOMGRSGridSidesLabelsVisibility, before.GOMGRSGridSidesLabelsVisibility);
      }
      finally
      {
        MapToolMediator.Unregister("OnClearingGridsOptionsChanged", listener);
      }
    }
  }
}
