using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map;
using ArcGIS.Desktop.Drone2Map.ControlPoints;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using Xunit;

namespace Tests.Drone2Map
{
    public class SwatchAndShareItemTests
    {
        // The swatch control pages through a control point's photos and wraps at both ends; a photo
        // the point no longer has restarts the paging at its first photo.
        [Fact]
        public void SwatchPagingWrapsAtBothEndsAndRestartsFromAnUnknownPhoto()
        {
            var gcp = new GroundControlPoint { ImageSwatches = new List<string> { "a.jpg", "b.jpg", "c.jpg" } };
            var vm = new GcpSwatchControlViewModel(null);

            vm.SetControlSwatch(gcp, "c.jpg");
            vm.NextImageCommand.Execute(null);
            Assert.Equal("a.jpg", vm.CurrentControlSwatch);

            vm.PreviousImageCommand.Execute(null);
            Assert.Equal("c.jpg", vm.CurrentControlSwatch);

            vm.SetControlSwatch(gcp, "removed.jpg");
            vm.PreviousImageCommand.Execute(null);
            Assert.Equal("a.jpg", vm.CurrentControlSwatch);
            Assert.True(vm.HasMultipleImageSwatches);
        }

        // A swatch control just made shows a photo of the point whose file is there.
        [Fact]
        public void NewSwatchControlShowsAPhotoThatExists()
        {
            var photo = System.IO.Path.GetTempFileName();
            try
            {
                var gcp = new GroundControlPoint { ImageSwatches = new List<string> { photo } };
                var vm = new GcpSwatchControlViewModel(null);

                vm.SetControlSwatch(gcp, photo);

                Assert.True(vm.IsShowGcpSwatch);
            }
            finally
            {
                System.IO.File.Delete(photo);
            }
        }

        // The pop-out window makes its swatch view model from the point and photo it was given, and
        // hands a later photo on to it.
        [Fact]
        public void SwatchWindowHandsItsPhotoToTheSwatchViewModel()
        {
            var gcp = new GroundControlPoint { ImageSwatches = new List<string> { "a.jpg", "b.jpg" } };
            var window = new ControlPointSwatchWindowViewModel(gcp, "a.jpg");

            Assert.Same(gcp, window.ControlPointSwatchVm.Gcp);
            Assert.Equal("a.jpg", window.ControlPointSwatchVm.CurrentControlSwatch);

            window.SwatchPath = "b.jpg";
            Assert.Equal("b.jpg", window.ControlPointSwatchVm.CurrentControlSwatch);
        }

        // A share item whose output has no data is turned off and unselected when it is refreshed.
        [Fact]
        public async Task ShareItemOfAnOutputWithoutDataIsDisabledAndUnselectedOnRefresh()
        {
            IProjectOutput output = new ProjectAreaOutput();
            var item = new OutputProductShareItem(output) { IsSelectedForShare = true };
            var enabledChanges = 0;
            item.IsEnabledChanged += (s, e) => enabledChanges++;

            await item.RefreshAsync();

            Assert.False(item.IsEnabled);
            Assert.False(item.IsSelectedForShare);
            Assert.Equal(1, enabledChanges);
        }
    }
}
