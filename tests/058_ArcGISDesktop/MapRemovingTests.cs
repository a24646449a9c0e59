using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ESRI.ArcGIS.ItemIndex;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class MapRemovingTests
  {
    // Job: a map item leaving the project tells the parts that track its map (link charts,
    // validation results) first that it is being removed, then that it was removed, by its path.
    [Fact]
    public void RemovingAMapItemTellsItsPathBeforeTheRemovedEvent()
    {
      var heard = new List<string>();
      var removing = MapRemovingInternalEvent.Subscribe(e => { heard.Add("removing " + e.MapPath); return Task.CompletedTask; }, true);
      var removed = MapRemovedEvent.Subscribe(e => heard.Add("removed " + e.MapPath), true);
      try
      {
        var item = new MapProjectItem(new ItemInfoValue { catalogPath = "CIMPATH=map1.xml", name = "Map1", type = "Map" });
        item.OnRemoveFromProject();
        Assert.Equal(new[] { "removing " + item.Path, "removed " + item.Path }, heard);
      }
      finally
      {
        MapRemovingInternalEvent.Unsubscribe(removing);
        MapRemovedEvent.Unsubscribe(removed);
      }
    }
  }
}
