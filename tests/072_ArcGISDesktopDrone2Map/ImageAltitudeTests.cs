using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Image.Model.OM;
using ArcGIS.Desktop.Drone2Map.ImageAltitude.Model;
using Xunit;

namespace Tests.Drone2Map
{
    public class ImageAltitudeTests
    {
        private static List<ProjectImageInfo> Images() => new List<ProjectImageInfo>
        {
            new OMDroneProjectImage { Path = @"C:\flight\DJI_0001.JPG", Altitude = 500, RelativeAltitude = 98 },
            new OMDroneProjectImage { Path = @"C:\flight\DJI_0002.JPG", Altitude = 503 },
        };

        // The job of adjusting the images' altitudes to a take-off point of known elevation: each image
        // gets the take-off elevation plus the flight altitude, whatever its recorded altitude.
        [Fact]
        public async Task ImagesAdjustedToAConstantTakeOffElevationGetItPlusTheFlightAltitude()
        {
            var images = Images();
            var adjuster = new AltitudeAdjuster(120, 50, false, CancellationToken.None);

            var response = await adjuster.GetAdjustedAltitudesFromConstantElevationAsync(null, images, null, false, CancellationToken.None);

            Assert.Equal(new double?[] { 170, 170 }, images.Select(x => x.AdjustedAltitude));
            Assert.Equal(images, response.AdjustedImages);
            Assert.Empty(response.UnadjustedImages);
            Assert.Equal(170, ((OMDroneProjectImage)images[0]).AdjustedAltitude);
        }

        // With the metadata's heights above take-off, an image gets the take-off elevation plus its own
        // height, and one without a height is left without an adjusted altitude.
        [Fact]
        public async Task ImagesAdjustedByTheirHeightAboveTakeOffKeepNoAltitudeWithoutOne()
        {
            var images = Images();
            var adjuster = new AltitudeAdjuster(null, 50, true, CancellationToken.None);

            await adjuster.GetAdjustedAltitudesFromConstantElevationAsync(null, images, null, true, CancellationToken.None);

            Assert.Equal(new double?[] { 148, null }, images.Select(x => x.AdjustedAltitude));
        }
    }
}
