using System.Linq;
using ArcGIS.Desktop.Internal.Indoors;
using Xunit;

namespace Tests.ArcGISDesktop.Indoors
{
  public class AppLaunchActionManagerTests
  {
    // The launch actions the pane reads back: one lacking its description is skipped; an action's target
    // layers keep their URL and map service id lists paired with the layer URIs, empty URIs kept as "".
    [Fact]
    public void ParseLaunchActionsJSON_SkipsIncompleteActionsAndPairsTargets()
    {
      const string json = @"{ ""launchActions"": [
        { ""actionId"": ""6f1c2f0e-0000-4000-8000-000000000001"", ""label"": ""Open"", ""description"": ""Opens the unit"",
          ""webUrl"": ""https://host/app?id={UNIT_ID}"", ""isWebUrlEnabled"": true, ""layerUris"": [""CIMPATH=map/units.xml"", """"],
          ""categories"": [ { ""id"": ""6f1c2f0e-0000-4000-8000-000000000009"", ""name"": ""Rooms"" } ] },
        { ""actionId"": ""6f1c2f0e-0000-4000-8000-000000000002"", ""label"": ""Broken"" } ] }";

      var actions = AppLaunchActionManager.ParseLaunchActionsJSON(json, null);

      var open = Assert.Single(actions);
      Assert.Equal("Open", open.LaunchActionLabel);
      Assert.True(open.IsWebUrlEnabled);
      Assert.False(open.IsMobileUrlEnabled);
      Assert.Equal(new[] { "CIMPATH=map/units.xml", "" }, open.LayerUris.ToArray());
      Assert.Equal(new[] { "", "" }, open.LayerUrls.ToArray());
      Assert.Equal(new[] { AppLaunchActionItem.MissingMapServiceLayerId, AppLaunchActionItem.MissingMapServiceLayerId }, open.MapServiceLayerIds.ToArray());
      Assert.Single(open.LaunchActionCategories);
    }

    // An action whose second target has an empty URI and name: the third layer's URI, name, URL and map
    // service id stay at the same index.
    [Fact]
    public void DeserializeJSON_EmptyLayerUriKeepsTargetsPaired()
    {
      const string json = @"{ ""actionId"": ""6f1c2f0e-0000-4000-8000-000000000003"", ""label"": ""Open"", ""description"": ""Opens the unit"",
        ""layerUris"": [""CIMPATH=map/units.xml"", """", ""CIMPATH=map/details.xml""], ""layerNames"": [""Units"", """", ""Details""],
        ""layerUrls"": [""https://host/units"", ""https://host/levels"", ""https://host/details""], ""mapServiceLayerIds"": [1, 2, 3] }";

      var item = new AppLaunchActionItem();
      Assert.True(item.DeserializeJSON(json));

      int details = item.LayerUris.IndexOf("CIMPATH=map/details.xml");
      Assert.Equal("Details", item.LayerNames[details]);
      Assert.Equal("https://host/details", item.LayerUrls[details]);
      Assert.Equal(3, item.MapServiceLayerIds[details]);
    }
  }
}
