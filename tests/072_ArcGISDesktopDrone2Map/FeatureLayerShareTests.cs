using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.FeatureLayer;
using ArcGIS.Desktop.Drone2Map.Sharing.FeatureLayer.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Jobs.Model;
using Xunit;

namespace Tests.Drone2Map
{
    public class FeatureLayerShareTests
    {
        // The feature layer pane shares a clip area as its own feature service item, and its job
        // shares that item as a feature layer, labelled by the item, queued until it runs.
        [Fact]
        public async Task ClipAreaIsSharedAsFeatureLayerJob()
        {
            var output = new ClipAreaOutput();
            var item = await ShareAsFeatureLayerViewModel.CreateFeatureLayerShareItem(null, output);
            var job = new FeatureLayerShareJob(item, new FeatureLayerShareItemParameters(item, new Uri("https://portal.example.com/portal/")) { Title = "Farm" });

            Assert.IsType<ClipAreaShareItem>(item);
            Assert.Equal(ArcGIS.Desktop.Drone2Map.Properties.Sharing.FeatureLayer, job.SharingType);
            Assert.Equal("Farm", job.Title);
            Assert.Equal(ArcGIS.Desktop.Drone2Map.Scheduling.Model.JobState.Queued, job.JobStatus);
        }
    }
}
