namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection
{
  internal sealed partial class DataCollections
  {
    /// <summary>
    /// Drops the data browser model of the custom data collections, so that the next read asks the
    /// data source service again (after a sign-in change or a share).
    /// </summary>
    public static void ClearCustomDCCache()
    {
      Instance._customDataCollections = null;
    }

    /// <summary>
    /// Drops the geoenrichment countries' model; GECountries builds it anew on the next read.
    /// </summary>
    public static void ClearGeoenrichmentDCCache()
    {
      Instance._geCountries = null;
    }

    private IDataBrowserModel _customDataCollections;
  }
}
