using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class MapCanAddTests
  {
    // Job: which catalog items a map or scene takes; geodatabase data goes into either, scene
    // content only into scenes, and unknown items nowhere.
    [Fact]
    public void GeodatabaseDataGoesIntoAnyMapAndSceneContentOnlyIntoScenes()
    {
      Assert.True(Map.CanAdd("fgdb_fc_polygon", MapType.Map, MapViewingMode.Map, null));
      Assert.True(Map.CanAdd("egdb_table", MapType.Scene, MapViewingMode.SceneLocal, null));
      Assert.True(Map.CanAdd("mgdb_utility_network", null, null, null));
      Assert.False(Map.CanAdd("fgdb_relationship", MapType.Map, MapViewingMode.Map, null));
      Assert.False(Map.CanAdd("portal_url_sceneservice_Point", MapType.Map, MapViewingMode.Map, null));
      Assert.True(Map.CanAdd("portal_url_sceneservice_Point", MapType.Scene, MapViewingMode.SceneLocal, null));
      Assert.False(Map.CanAdd("portal_url_sceneservice_Voxel", MapType.Scene, MapViewingMode.SceneLocal, null));
    }

    // Job: an item with no type id and an unknown item type is refused, not failed on.
    [Fact]
    public void ItemWithoutTypeIDOfAnUnknownTypeIsRefused()
    {
      Assert.False(Map.CanAdd(null, MapType.Map, MapViewingMode.Map, "Notebook"));
      Assert.True(Map.CanAdd(null, MapType.Map, MapViewingMode.Map, "Map Service"));
    }
  }
}
