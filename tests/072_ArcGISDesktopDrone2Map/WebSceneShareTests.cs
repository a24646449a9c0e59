using System;
using ArcGIS.Desktop.Drone2Map.Sharing.Base;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.WebScene;
using Xunit;

namespace Tests.Drone2Map
{
    public class WebSceneShareTests
    {
        // A web scene's item is defined by the layers of the services its children published,
        // over the basemap layers read from the project's scene, as a global scene.
        [Fact]
        public void WebSceneDefinitionHoldsPublishedLayersOverTheSceneBasemap()
        {
            var parameters = new WebSceneShareItemParameters(new WebMapShareItem(), new Uri("https://portal.example.com/portal/"));
            parameters.BaseMapInfos.Add(new WebLayerStub { Id = "basemap_0", LayerType = "ArcGISTiledMapServiceLayer", Url = "https://tiles.example.com/MapServer" });
            var layers = new[]
            {
                new WebLayerStub { Id = "Site_Mesh_0", LayerType = "IntegratedMeshLayer", Url = "https://services.example.com/SceneServer", ItemId = "abc" }
            };

            var definition = WebSceneShareService.Instance.CreateItemDefinition(layers, parameters);

            Assert.Equal("global", (string)definition["viewingMode"]);
            Assert.Equal("IntegratedMeshLayer", (string)definition["operationalLayers"][0]["layerType"]);
            Assert.Equal("abc", (string)definition["operationalLayers"][0]["itemId"]);
            Assert.Equal("basemap_0", (string)definition["baseMap"]["baseMapLayers"][0]["id"]);
        }
    }
}
