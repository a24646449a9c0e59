using System.Linq;
using System.Xml.Linq;
using ArcGIS.Desktop.Drone2Map.BrowseFilter;
using Xunit;

namespace Tests.Drone2Map
{
    public class BrowseFilterCustomizationTests
    {
        private static readonly XNamespace Registry = "http://schemas.esri.com/DADF/Registry";

        private static XElement Filter(string id, string include) =>
            new XElement(Registry + "filter", new XAttribute("id", id),
                new XElement(Registry + "content", new XAttribute("displayName", "Projects"), new XAttribute("include", include)));

        private static string IncludeOf(XElement filters, string id) =>
            (string)filters.Elements().Single(e => (string)e.Attribute("id") == id).Element(Registry + "content").Attribute("include");

        // Saving a project browses with the filter of the application's project extension: the
        // drone app makes it from the system's project filter when it reads the system filters.
        [Fact]
        public void DroneProjectFilterIsMadeFromTheSystemProjectFilter()
        {
            var filters = new XElement(Registry + "filters", Filter("esri_browseDialogFilters_projects_aprx", "file_aprx,folder"));

            var result = BrowseFilterCustomization.Execute(filters);

            Assert.Equal("file_d2mx,folder", IncludeOf(result, "esri_browseDialogFilters_projects_d2mx"));
            Assert.Equal("file_aprx,folder", IncludeOf(result, "esri_browseDialogFilters_projects_aprx"));
        }

        // A filter the system file already gives for drone projects is kept as it is; no file read, no filters.
        [Fact]
        public void GivenDroneProjectFilterIsKeptAndUnreadFileGivesNone()
        {
            var filters = new XElement(Registry + "filters",
                Filter("esri_browseDialogFilters_projects_aprx", "file_aprx"),
                Filter("esri_browseDialogFilters_projects_d2mx", "file_d2mx,file_other"));

            var result = BrowseFilterCustomization.Execute(filters);

            Assert.Equal(2, result.Elements().Count());
            Assert.Equal("file_d2mx,file_other", IncludeOf(result, "esri_browseDialogFilters_projects_d2mx"));
            Assert.Null(BrowseFilterCustomization.Execute(null));
        }
    }
}
