namespace ServiceContracts
{
    /// <summary>
    /// Where a catalog entry's details come from: a drone project; any other value is a portal
    /// item. No file gives the number, so it is taken from this part's own range.
    /// </summary>
    internal enum CatalogDatasetType
    {
        PROJECT = 3761
    }
}
