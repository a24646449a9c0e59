namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection
{
  internal sealed partial class DataCollections
  {
    /// <summary>
    /// Has the data collection service drop its custom data collections, so that the next model
    /// reads them again (after a sign-in change or a share).
    /// </summary>
    public static void ClearCustomDCCache()
    {
      BAServicesManager.Instance.DataCollectionService?.ClearCustomDCCache();
    }

    /// <summary>
    /// Has the data collection service drop its geoenrichment collections and drops the countries'
    /// model; GECountries builds it anew on the next read.
    /// </summary>
    public static void ClearGeoenrichmentDCCache()
    {
      BAServicesManager.Instance.DataCollectionService?.ClearGeoenrichmentDCCache();
      Instance._geCountries = null;
    }
  }
}
