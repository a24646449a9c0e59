using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.OM;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.WebScene;
using Xunit;

namespace Tests.Drone2Map
{
    public class WebSceneShareTests
    {
        private class WebScenePane : ShareAsWebSceneViewModel
        {
            public Task<IShareItem> ItemFor(IProjectOutput output) => CreateShareItemFromOutputAsync(null, output);

            public Task<IList<IShareItem>> Finalize(IList<IShareItem> items) => FinalizeShareItemsAsync(null, items);
        }

        // The web scene pane shares a point cloud as a point cloud scene layer and, when the
        // project holds both its scene layer package and its LAS file, only the package.
        [Fact]
        public async Task SlpkPointCloudIsSharedInsteadOfItsLas()
        {
            var pane = new WebScenePane();
            var las = await pane.ItemFor(new OM3DLasPointCloudOutput());
            var slpk = await pane.ItemFor(new OMSlpkPointCloudOutput());

            var items = await pane.Finalize(new List<IShareItem> { las, slpk });

            Assert.IsType<SceneLayerPointCloudShareItem>(las);
            Assert.IsType<SceneLayerPointCloudShareItem>(slpk);
            Assert.Equal(new[] { slpk }, items);
        }
    }
}
