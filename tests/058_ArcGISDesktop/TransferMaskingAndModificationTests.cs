using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.Mapping.MaskingAndModification;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class TransferMaskingAndModificationTests
  {
    // Job: after the basemap gallery changed the basemap, each scene layer of the new basemap is
    // offered no mask (an empty path, chosen at first, so nothing is carried over unasked) and each
    // mask the old basemap used, once.
    [Fact]
    public void EachNewBasemapLayerIsOfferedNoMaskFirstAndEachOldMaskOnce()
    {
      var newReference = new FeatureSceneLayer { Name = "Buildings", URI = "CIMPATH=map/buildings.xml" };
      var mask = new FeatureSceneLayer { Name = "Site", URI = "CIMPATH=map/site.xml" };
      var vm = new TransferMaskingAndModificationViewModel();

      vm.InitializeAsync(new List<Layer> { newReference }, new List<Layer> { mask, mask }, new List<Layer>()).Wait();

      var transfer = Assert.Single(vm.Transfers);
      Assert.Same(newReference, transfer.Basemap);
      Assert.Equal(string.Empty, transfer.SelectedOption.Path);
      Assert.Equal(new[] { string.Empty, "CIMPATH=map/site.xml" }, transfer.Options.Select(p => p.Path));
      vm.Dispose();
      Assert.Empty(vm.Transfers);
    }
  }
}
