namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    /// <summary>
    /// Category of a travel mode; a travel mode's category keyword is parsed into it by name, ignoring case.
    /// </summary>
    public enum TravelModeCategoryType
    {
        Other,
        Automobile,
        Walk,
        Truck,
    }
}
