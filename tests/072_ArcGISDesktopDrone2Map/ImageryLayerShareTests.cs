using System;
using ArcGIS.Desktop.Drone2Map.Sharing.ImageryLayer;
using ArcGIS.Desktop.Drone2Map.Sharing.ImageryLayer.Model;
using Xunit;

namespace Tests.Drone2Map
{
    public class ImageryLayerShareTests
    {
        // An imagery layer is staged from a manifest of a new image service that copies the raster
        // to the server, with the portal item's title, summary and tags from the share's parameters.
        [Fact]
        public void ImageryManifestCopiesTheRasterToANewImageService()
        {
            var parameters = new ImageryLayerShareItemParameters(null, new Uri("https://portal.example.com/portal/")) { Title = "Farm", Summary = "Ortho of the farm" };
            parameters.Tags.Add("drone");

            var manifest = ImageryLayerShareService.CreateManifest("Farm_Ortho", "/data/ortho.tif", parameters);

            Assert.Equal("ImageServer", manifest.Configurations[0].TypeName);
            Assert.Equal("/data/ortho.tif", manifest.Resources[0].OnPremisePath);
            Assert.False(manifest.ByReference);
            Assert.Equal("Ortho of the farm", manifest.ItemInfo.Snippet);
            Assert.Equal(new[] { "drone" }, manifest.ItemInfo.Tags);
        }
    }
}
