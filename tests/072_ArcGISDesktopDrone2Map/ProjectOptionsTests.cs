using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Products;
using Xunit;

namespace Tests.Drone2Map
{
    public class ProjectOptionsTests
    {
        // The 3D product options tell a pending edit from the loaded state until it is applied.
        [Fact]
        public void The_3D_product_options_report_an_edit_as_a_change_until_it_is_applied()
        {
            var vm = new OM3DProductOptionsViewModel(null);
            vm.Initialize();
            Assert.False(vm.HasChange());

            ((OMProducts3DParameters)vm.Parameters).EnhanceMesh = true;
            Assert.True(vm.HasChange());

            vm.SetAppliedAsync().Wait();
            Assert.False(vm.HasChange());
        }
    }
}
