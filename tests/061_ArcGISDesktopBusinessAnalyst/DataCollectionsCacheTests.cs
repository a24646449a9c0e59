/*
 * Checks that the shared data collections instance hands out one countries model on repeated
 * reads, and a different one once the geoenrichment cache has been cleared.
 */
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using Xunit;

namespace Tests.ArcGISDesktopBusinessAnalyst
{
  public class DataCollectionsCacheTests
  {
    [Fact]
    public void ClearingTheGeoenrichmentCacheMakesTheCountriesModelAnew()
    {
      var before = DataCollections.Instance.GECountries;
      Assert.Same(before, DataCollections.Instance.GECountries);

      DataCollections.ClearGeoenrichmentDCCache();

      Assert.NotSame(before, DataCollections.Instance.GECountries);
    }
  }
}
