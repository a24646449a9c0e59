using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.GeoProcessing;
using Xunit;

namespace Tests.ArcGISDesktopGeoProcessing
{
  public class FiltersUtilTests
  {
    // A browse for a parameter whose filters are all unset gets no filter, the browse dialog's default.
    [Fact]
    public void OnlyUnsetFilters_GiveNoFilter()
    {
      Assert.Null(FiltersUtil.composeFilters(new BrowseProjectFilter[] { null, null }));
    }
  }
}
