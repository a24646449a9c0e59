using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class MapRemovingTests
  {
    // Job: a map item leaving the project tells the parts that track its map (link charts,
    // validation results) that it is being removed, by its path.
    [Fact]
    public void RemovingAMapItemTellsItsPath()
    {
      var heard = new List<string>();
      var removing = MapRemovingInternalEvent.Subscribe(e => { heard.Add("removing " + e.MapPath); return Task.CompletedTask; }, true);
      try
      {
        var item = new MapProjectItem(new ItemInfoValue { catalogPath = "CIMPATH=map1.xml", name = "Map1", type = "Map" });
        item.OnRemoveFromProject();
        Assert.Equal(new[] { "removing " + item.Path }, heard);
      }
      finally
      {
        MapRemovingInternalEvent.Unsubscribe(removing);
      }
    }
  }
}
