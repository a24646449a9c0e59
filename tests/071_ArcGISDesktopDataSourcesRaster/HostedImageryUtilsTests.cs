using System.Collections.Generic;
using ArcGIS.Desktop.DataSourcesRaster.HostedImagery;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class HostedImageryUtilsTests
  {
    // A local path is made safe for the cloud store: drive colons, share dollars, a UNC prefix and
    // .acs extensions are spelled out, and /vsi prefixes are escaped; a UNC prefix is replaced before
    // the /vsi escape runs, so \\vsi stays unescaped.
    [Fact]
    public void LocalPathsAreSpelledOutForTheCloudStore()
    {
      Assert.Equal(@"C_LM\data\dem.tif", HostedImageryUtils.SanitizePathForCloud(@"C:\data\dem.tif"));
      Assert.Equal(@"RM_server_RD\share\conn_acs\img.tif", HostedImageryUtils.SanitizePathForCloud(@"\\server$\share\conn.acs\img.tif"));
      Assert.Equal(@"d\vsi_s3/vsi_az", HostedImageryUtils.SanitizePathForCloud(@"d\vsis3/vsiaz"));
      Assert.Equal(@"RM_vsis3", HostedImageryUtils.SanitizePathForCloud(@"\\vsis3"));
    }

    // Publishing a satellite collection as one mosaicked layer: the raster type's product, template,
    // stretch, pansharpening and constant elevation go to the remote task under their task names.
    [Fact]
    public void SatelliteCollectionSendsItsProcessingSettings()
    {
      dynamic props = new ObservableDynamicObject();
      props.RasterTypeName = "WorldView-3";
      props.ProductType = "Multispectral";
      props.ProcessingTemplate = "Pansharpen";
      props.ApplyDefaultStretchToEachItem = false;
      props.SupportsPansharpening = true;
      props.PansharpenType = 4;
      props.PSSharpenFilterType = 1;
      props.PSBandWeights = "0.2 0.3 0.5";
      props.SupportsOrthorectification = true;
      props.OrthoElevSourceType = RasterResources.ConstantZ;
      props.OrthoConstZ = 12.5;

      var param = HostedImageryUtils.BuildRemoteTaskRasterTypeInfoParam(props, true);

      Assert.Equal("WorldView-3", param["rasterTypeName"]);
      var p = (Dictionary<string, object>)param["rasterTypeParameters"];
      Assert.Equal("Multispectral", p["productType"]);
      Assert.Equal("Pansharpen", p["processingTemplate"]);
      Assert.Equal("None", p["stretchType"]);
      Assert.Equal("Gram-Schmidt", p["pansharpenType"]);
      Assert.Equal("Sharpen", p["filter"]);
      Assert.Equal(12.5, p["constantZ"]);
      Assert.False(p.ContainsKey("dem"));
    }

    // A scientific vector field template sends its two variables and their kinds, and the template as
    // plain "Vector Field"; a tiled imagery layer source is named as a raster dataset.
    [Fact]
    public void VectorFieldSendsItsVariables()
    {
      dynamic props = new ObservableDynamicObject();
      props.RasterTypeName = "NetCDF";
      props.ProductType = "";
      props.ProcessingTemplate = VFConsts.VectorFieldUV;
      props.VFMagUVarName = "u";
      props.VFDirVVarName = "v";

      var p = (Dictionary<string, object>)HostedImageryUtils.BuildRemoteTaskRasterTypeInfoParam(props, true)["rasterTypeParameters"];

      Assert.Equal("u;v", p["variables"]);
      Assert.Equal("u:Vector-U;v:Vector-V", p["variableTypes"]);
      Assert.Equal("Vector Field", p["processingTemplate"]);

      props.RasterTypeName = HostedImageryUtils.RTNameTiledImageryLayer;
      Assert.Equal(HostedImageryUtils.RTNameRasterDataset, HostedImageryUtils.BuildRemoteTaskRasterTypeInfoParam(props)["rasterTypeName"]);
    }
  }
}
