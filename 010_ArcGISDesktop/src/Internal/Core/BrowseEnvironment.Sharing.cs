using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Core
{
  public partial class BrowseEnvironment
  {
    /// <summary>The name of the browse's filter; setting it takes the configuration's filter of that name, as the constructor does.</summary>
    public string FilterName
    {
      get => Filter?.Name;
      set => Filter = BrowseProjectFilter.GetFilter(value) ?? new BrowseProjectFilter(value);
    }
  }
}
