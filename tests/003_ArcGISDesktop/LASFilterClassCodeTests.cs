using ArcGIS.Desktop.Internal.Analyst3D.PropertyPages;
using Xunit;

namespace Tests.Analyst3D
{
  // A LAS filter's class code boxes: the "all class codes" box checks every box, and unchecking one box clears it and marks the page modified.
  public class LASFilterClassCodeTests
  {
    [Fact]
    public void UncheckingOneClassCodeClearsTheAllBox()
    {
      var filter = new LASFilterViewModel { PreparingClassCodeCollection = true };
      var ground = new LASFilterClassCodeViewModel(filter, 2, "Ground", false);
      var water = new LASFilterClassCodeViewModel(filter, 9, "Water", false);
      filter.ClassCodesCollection.Add(ground);
      filter.ClassCodesCollection.Add(water);
      filter.PreparingClassCodeCollection = false;

      filter.AllClassCodes = true;
      Assert.True(ground.IsChecked && water.IsChecked);

      water.IsChecked = false;

      Assert.False(filter.AllClassCodes);
      Assert.True(ground.IsChecked);
      Assert.True(filter.IsModified);
      Assert.Equal("9 Water", water.DisplayName);
    }
  }
}
