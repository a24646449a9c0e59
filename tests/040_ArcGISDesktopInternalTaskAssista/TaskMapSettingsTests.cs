/*
 * Checks a map's settings in a step, read from a map element with two layersSettings blocks.
 * Renaming the map rewrites every member's map prefix and keeps the other attributes. Removing
 * layers drops a settings block once it has no members left.
 */
using System.Linq;
using System.Xml.Linq;
using ArcGIS.Desktop.Internal.TaskAssistant;
using Xunit;

namespace Tests.ArcGISDesktopTaskAssistant
{
  public class TaskMapSettingsTests
  {
    /// <summary>
    /// The first block holds two members and is visible; the second holds one and is hidden. The
    /// tests rely on this split.
    /// </summary>
    private static TaskAssistantMap ReadMap() => new TaskAssistantMap(XElement.Parse(
      "<map name=\"Map\" active=\"true\">" +
      "<layersSettings visible=\"true\"><mapMember>Map/Parcels</mapMember><mapMember>Map/Roads</mapMember></layersSettings>" +
      "<layersSettings visible=\"false\"><mapMember>Map/Lots</mapMember></layersSettings>" +
      "</map>"));

    [Fact]
    public void RenamingAStepsMapCarriesItsLayerSettingsToTheNewMapInTheTaskFile()
    {
      TaskAssistantMap map = ReadMap();

      // The old name is given as lower-case "map" against the element's "Map", and the rename is
      // still expected to apply to the map and to all three members.
      map.ChangeResource("map", "Map2", layersTablesOnly: false);

      XElement written = map.AsXElement();
      Assert.Equal("Map2", written.Attribute("name").Value);
      Assert.Equal("true", written.Attribute("active").Value);
      Assert.Equal(new[] { "Map2/Parcels", "Map2/Roads", "Map2/Lots" },
        written.Elements("layersSettings").SelectMany(s => s.Elements("mapMember")).Select(m => m.Value));
    }

    [Fact]
    public void RemovingALayerFromTheProjectDropsTheSettingsItEmptiedAndKeepsTheRest()
    {
      TaskAssistantMap map = ReadMap();

      map.RemoveLayerResource("Map/Lots");
      map.RemoveLayerResource("Map/Roads");

      // Removing Map/Lots empties the hidden block, so it goes. Removing Map/Roads leaves
      // Map/Parcels, so the visible block stays.
      TaskAssistantLayerSettings remaining = Assert.Single(map.Layers);
      Assert.Equal(new[] { "Map/Parcels" }, remaining.MapMembers);
      Assert.True(remaining.Visible);
    }
  }
}
