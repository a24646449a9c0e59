using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.DataSourcesRaster.Utils;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class SelectFromListTests
  {
    // With a limit of two, checking two items locks the unchecked ones and enables OK; clearing
    // one frees them again and OK goes off.
    [Fact]
    public void LimitLocksTheRestOnceReachedAndOkNeedsExactlyThatMany()
    {
      var vm = new SelectFromListViewModel("Bands", new Dictionary<string, string> { { "Red", "1" }, { "Green", "2" }, { "Blue", "3" } }, 2);
      var items = (ReadOnlyCollection<ToggleCheckBoxListItemViewModel>)((dynamic)vm.Properties).List;

      items[0].IsChecked = true;
      Assert.False(vm.IsOKEnabled);
      items[1].IsChecked = true;
      Assert.True(vm.IsOKEnabled);
      Assert.False(items[2].IsEnabled);
      Assert.True(items[0].IsEnabled && items[1].IsEnabled);

      items[0].IsChecked = false;
      Assert.False(vm.IsOKEnabled);
      Assert.True(items.All(item => item.IsEnabled));
    }
  }
}
