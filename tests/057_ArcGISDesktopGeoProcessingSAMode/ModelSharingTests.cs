using System.IO;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.GeoProcessing.SAModels;
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.ArcGISDesktopGeoProcessingSAModels
{
  public class ModelSharingTests
  {
    private static string Connection(string workspace) => ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(
      new CIMStandardDataConnection { WorkspaceConnectionString = workspace, Dataset = "elevation" });

    private static JObject Model(string workspace, int transformCategory) => new JObject
    {
      ["Suitability"] = new JObject
      {
        ["CriteriaNames"] = new JArray("elevation"),
        ["TransformCategory"] = new JArray(transformCategory),
        ["XmlDataConns"] = new JArray(Connection(workspace)),
      }
    };

    // Job: before a model runs on the portal, its model file is checked: only a model whose criteria are all image
    // services, one of them transformed, may run; otherwise the reason is given.
    [Fact]
    public void ModelFromFile_RunsOnThePortalOnlyWithTransformedImageServiceCriteria()
    {
      var path = Path.GetTempFileName();
      try
      {
        File.WriteAllText(path, new JObject
        {
          ["SAModels"] = new JObject
          {
            ["Served"] = Model("URL=https://example.invalid/arcgis/rest/services/elevation/ImageServer", 0),
            ["Untransformed"] = Model("URL=https://example.invalid/arcgis/rest/services/elevation/ImageServer", -1),
            ["Local"] = Model(@"DATABASE=C:\data\site.gdb", 0),
          }
        }.ToString());
        var util = new SAModelsUtil();

        Assert.Equal(string.Empty, util.ValidateModelForSharing(path, "Served").Result);
        Assert.Equal(SaModelsResources.ModelInvalidShareNoCrit, util.ValidateModelForSharing(path, "Untransformed").Result);
        Assert.Equal(SaModelsResources.ModelInvalidShareNoIS, util.ValidateModelForSharing(path, "Local").Result);
        Assert.Equal(SaModelsResources.ModelInvalidShareNoModel, util.ValidateModelForSharing(path, "Other").Result);
      }
      finally
      {
        File.Delete(path);
      }
    }
  }
}
