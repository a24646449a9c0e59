using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.PropertyPages
{
  /// <summary>Base of the map property sheet's pages: they edit the maps through the sheet's one <see cref="Views.PropertyPage.MapPropertiesManager"/>.</summary>
  public class MapPropertyPage : Page
  {
    public MapPropertyPage()
    {
      IsEnabled = false;
    }

    public MapPropertiesManager MapPropertiesManager { get; protected set; }

    public bool IsSingleMap => MapPropertiesManager?.Maps?.Count == 1;

    /// <summary>Takes the sheet's manager from its data (the first one) and loads it.</summary>
    protected override async Task InitializeAsync()
    {
      if (MapPropertiesManager == null)
        MapPropertiesManager = Data?.OfType<MapPropertiesManager>().FirstOrDefault();
      if (MapPropertiesManager != null)
        await MapPropertiesManager.InitializeAsync();
      IsEnabled = true;
      IsInitialized = true;
    }

    protected override void Uninitialize()
    {
      base.Uninitialize();
      if (IsSelected && MapPropertiesManager != null)
        MapPropertiesManager.LastSelectedPageId = ID;
    }
  }

  /// <summary>Base of the standalone table property sheet's pages: they edit the tables through the sheet's one manager.</summary>
  public class StandaloneTablePropertyPage : Page
  {
    public StandaloneTablePropertyPage()
    {
      IsEnabled = false;
    }

    public MapMemberPropertiesManager<StandaloneTable> MapMemberPropertiesManager { get; protected set; }

    public bool IsSingleMapMember => MapMemberPropertiesManager?.MapMembers?.Count == 1;

    /// <summary>Takes the sheet's manager from its data (the first one) and loads it.</summary>
    protected override async Task InitializeAsync()
    {
      if (MapMemberPropertiesManager == null)
        MapMemberPropertiesManager = Data?.OfType<MapMemberPropertiesManager<StandaloneTable>>().FirstOrDefault();
      if (MapMemberPropertiesManager != null)
        await MapMemberPropertiesManager.InitializeAsync();
      IsEnabled = true;
      IsInitialized = true;
    }

    protected override void Uninitialize()
    {
      base.Uninitialize();
      if (IsSelected && MapMemberPropertiesManager != null)
        MapMemberPropertiesManager.LastSelectedPageId = ID;
    }
  }
}
