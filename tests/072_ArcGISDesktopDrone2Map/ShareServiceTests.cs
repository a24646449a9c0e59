using System;
using ArcGIS.Desktop.Drone2Map.Sharing.GaussianSplats;
using ArcGIS.Desktop.Drone2Map.Sharing.GaussianSplats.Model;
using Xunit;

namespace Tests.Drone2Map
{
    public class ShareServiceTests
    {
        // A share service names the service it publishes after the share's title and the item's
        // label, in the characters a service name may hold.
        [Fact]
        public void ServiceNameIsTitleAndLabelInServiceNameCharacters()
        {
            var parameters = new GaussianSplatsShareItemParameters(null, new Uri("https://portal.example.com/portal/"), false)
            {
                Title = "Farm survey-2024"
            };

            Assert.Equal("Farm_survey_2024_Product", GaussianSplatsShareService.Instance.GetServiceName(null, parameters));
        }
    }
}
