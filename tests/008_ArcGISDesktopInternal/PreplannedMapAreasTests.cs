/*
 * Builds the preplanned map areas view model over two map areas, one completed and one still
 * processing. It checks that the info section, the download flag, the thumbnail flag, the dates
 * and the update mode follow SelectedItem.
 */
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Catalog.Dialogs.PreplannedMapAreas;
using ArcGIS.Desktop.Internal.Core;
using Xunit;

namespace Tests.Catalog
{
  public class PreplannedMapAreasTests
  {
    // Picking a map area in the preplanned map areas dialog shows its info; only a completed package can be downloaded.
    [Fact]
    public void SelectedMapAreaIsDownloadableOnlyWhenItsPackageIsCompleted()
    {
      // "x" is not a date, so ModifiedDateTime comes out empty; the empty thumbnail path means no
      // thumbnail is shown.
      var completed = new MapAreaInfo { Title = "North", PackagingStatus = "mapAreasPackagingStatusCompleted", UpdateMode = "mapAreasSyncOptionNoUpdates",
        ItemCreatedDate = "1700000000000", ItemModifiedDate = "x", ThumbnailImageLocalPath = "" };
      // Still processing, so it cannot be downloaded; it has a thumbnail path, and its empty
      // UpdateMode stays empty.
      var processing = new MapAreaInfo { Title = "South", PackagingStatus = "mapAreasPackagingStatusProcessing", UpdateMode = "",
        ItemCreatedDate = "", ItemModifiedDate = "", ThumbnailImageLocalPath = @"C:\t.png" };
      var vm = new PreplannedMapAreaViewModel();
      vm.Initialize(null, new ObservableCollection<MapAreaInfo> { completed, processing });

      // Nothing is selected yet, so the info section is hidden.
      Assert.False(vm.IsInfoSectionVisible);
      vm.SelectedItem = completed;
      Assert.True(vm.IsInfoSectionVisible);
      Assert.True(vm.IsSelectedItemDownloadable);
      Assert.False(vm.IsThumbnailAvailable);
      Assert.NotEqual(string.Empty, vm.CreatedDateTime);
      Assert.Equal(string.Empty, vm.ModifiedDateTime);

      vm.SelectedItem = processing;
      Assert.False(vm.IsSelectedItemDownloadable);
      Assert.True(vm.IsThumbnailAvailable);
      Assert.Equal(string.Empty, vm.UpdateMode);
    }
  }
}
