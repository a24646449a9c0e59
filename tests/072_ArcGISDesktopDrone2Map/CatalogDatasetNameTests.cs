using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset;
using Xunit;

namespace Tests.Drone2Map
{
    public class CatalogDatasetNameTests
    {
        // Naming a new catalog dataset: the typed name becomes a valid feature class name, a name of
        // one invalid character is refused (the last one stays), and the path is the geodatabase's.
        [Fact]
        public void TypedCatalogNameIsMadeValidAndGivesThePathInTheGeodatabase()
        {
            var vm = new CreateEditCatalogDatasetViewModelBase { GDBPath = @"C:\data\survey.gdb" };

            vm.CatalogName = "2024 site-A";
            Assert.Equal("_2024_site_A", vm.CatalogName);
            Assert.True(vm.CatalogNameValid);

            vm.CatalogName = "-";
            Assert.Equal("_2024_site_A", vm.CatalogName);
            Assert.Equal(System.IO.Path.Combine(@"C:\data\survey.gdb", "_2024_site_A"), vm.CatalogPath);
        }
    }
}
