namespace ArcGIS.Desktop.Internal.Catalog
{
  // What sharing reads of a provider that the find service describes: whether it is a view that filters a locator or a
  // geodata source (such a view can't be overwritten as a service), as the description gives it.
  public partial class FindProvider
  {
    public bool IsFilterLocator { get; set; }

    public bool IsFilterGeodata { get; set; }
  }
}
