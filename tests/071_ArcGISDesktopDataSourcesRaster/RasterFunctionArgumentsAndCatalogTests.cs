using System.Collections.Generic;
using ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.DataSourcesRaster.Utils.STAC;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class RasterFunctionArgumentsAndCatalogTests
  {
    // The editors set the arguments of a copy of a system function's definition: the registry's
    // definition keeps its default values and data types.
    [Fact]
    public void ArgumentsSetOnADefinitionCopyLeaveTheRegistrysDefinitionAlone()
    {
      var definition = new RFxDefinition
      {
        URI = "esri_rfx_Slope",
        ArgumentsInfo = new RFxArgumentsInfo
        {
          ArgumentInfos = new[]
          {
            new RFxArgumentInfo { Name = "ZFactor", DefaultValue = "1", DataType = new RFxArgumentDataType { TypeID = "double", Attributes = "acceptsScalar" } },
          },
        },
      };

      var copy = definition.CloneX();
      copy.ArgumentsInfo.ArgumentInfos[0].DefaultValue = "2.5";
      copy.ArgumentsInfo.ArgumentInfos[0].DataType.Attributes = string.Empty;

      Assert.NotSame(definition, copy);
      Assert.Equal("esri_rfx_Slope", copy.URI);
      Assert.Equal("1", definition.ArgumentsInfo.ArgumentInfos[0].DefaultValue);
      Assert.True(definition.ArgumentsInfo.ArgumentInfos[0].DataType.AcceptsScalar());
    }

    // A STAC catalog's child, item and search links are read by relation (case ignored), relative
    // addresses resolved against the catalog's own; links without an address are skipped, and
    // members the catalog lacks stay empty.
    [Fact]
    public void CatalogLinksAreReadByRelationAndResolved()
    {
      var json = PortalUtils.ToJSONObject(
        "{\"id\":\"root\",\"title\":\"Imagery\",\"links\":[" +
        "{\"rel\":\"child\",\"href\":\"./sentinel/catalog.json\",\"title\":\"Sentinel\"}," +
        "{\"rel\":\"Child\",\"href\":\"https://other.example/landsat.json\"}," +
        "{\"rel\":\"child\"}," +
        "{\"rel\":\"item\",\"href\":\"items/a.json\"}," +
        "{\"rel\":\"self\",\"href\":\"https://stac.example/catalog.json\"}]}");

      var info = new STACCatalogInfo(new Dictionary<string, object>(json), "https://stac.example/data/catalog.json");

      Assert.Equal("root", info.ID);
      Assert.Equal("Imagery", info.Title);
      Assert.Equal(string.Empty, info.Description);
      Assert.Equal(2, info.ChildLinks.Count);
      Assert.Equal("https://stac.example/data/sentinel/catalog.json", info.ChildLinks[0].Item1);
      Assert.Equal("Sentinel", info.ChildLinks[0].Item2);
      Assert.Equal("https://other.example/landsat.json", info.ChildLinks[1].Item1);
      Assert.Equal(string.Empty, info.ChildLinks[1].Item2);
      Assert.Equal("https://stac.example/data/items/a.json", Assert.Single(info.ItemLinks).Item1);
      Assert.False(info.HasSearchLinks);
    }

    // A STAC item's assets take their role from their roles (the first known one, case ignored);
    // the thumbnail's address is resolved against the item's, and only data assets are counted.
    [Fact]
    public void ItemAssetsTakeTheirRolesAndResolveTheirAddresses()
    {
      var feature = new Dictionary<string, object>(PortalUtils.ToJSONObject(
        "{\"assets\":{" +
        "\"B04\":{\"href\":\"B04.tif\",\"roles\":[\"reflectance\",\"DATA\"]}," +
        "\"preview\":{\"href\":\"./preview.png\",\"roles\":[\"thumbnail\"]}," +
        "\"info\":{\"href\":\"info.xml\",\"roles\":[\"other\"]}}}"));

      var assets = new STACItemAssets("https://stac.example/items/a.json", feature, null, new System.Uri("https://stac.example/items/a.json"), false);

      Assert.Equal(1, assets.GetDataAssetCount());
      Assert.Equal("https://stac.example/items/preview.png", assets.ThumbnailHref);
    }
  }
}
