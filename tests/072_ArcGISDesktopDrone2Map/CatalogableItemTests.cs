using System.Collections.Generic;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model;
using Newtonsoft.Json;
using Xunit;

namespace Tests.Drone2Map
{
    public class CatalogableItemTests
    {
        // A project's flight data goes into a catalog under its own name; a project saved by an older
        // version keeps the older form, prefixed with the project's name made valid.
        [Fact]
        public void FlightDataIsPrefixedWithTheProjectNameOnlyForAProjectOfAnOlderVersion()
        {
            var current = new OMDroneProject { Name = "Site 1" };
            var older = new OMDroneProject { Name = "Site 1" };
            JsonConvert.PopulateObject("{\"version\":\"2.4\"}", older);

            var currentItem = new CatalogableFlightDataItem(current, new List<IProjectOutput>());
            var olderItem = new CatalogableFlightDataItem(older, new List<IProjectOutput>());

            Assert.Equal(OutputProjectGdbNames.FlightData, currentItem.ItemName);
            Assert.Equal("Site_1_" + OutputProjectGdbNames.FlightData, olderItem.ItemName);
            Assert.Equal("Site_1_" + OutputProjectGdbNames.FlightData, currentItem.ItemTitle);
            Assert.Equal(Strings.FlightData, currentItem.Label);
        }
    }
}
