using System.Collections.Generic;
using ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  internal abstract partial class SuitabilityBase
  {
    /// <summary>
    /// Submits the suitability model's raster function (its chain and output item in the tool's parameters) as a raster
    /// analysis job of the active portal; the job makes the image service of the output item.
    /// </summary>
    internal static SAMJob PerformToolExecute(ProgressDialog progDlg, Dictionary<string, string> toolParams, string fxName, string fxCategoryID, dynamic outputWebItemInfo)
    {
      return SubmitRasterAnalysisJob("GenerateRaster", toolParams, (string)outputWebItemInfo.ImageServiceURL);
    }

    /// <summary>Submits the locate regions task (its parameters as text) as a raster analysis job of the active portal.</summary>
    internal static SAMJob SubmitLocateRegionsJob(INativePropertySet toolParamsPS, Dictionary<string, string> toolParams, string fxName, string fxCategoryID)
    {
      string itemId = JObject.Parse(toolParams["outputName"])["itemId"]?.ToString();
      return SubmitRasterAnalysisJob("LocateRegions", toolParams, SAModelsUtil.GetOutputServiceURL(itemId));
    }

    private static SAMJob SubmitRasterAnalysisJob(string taskName, Dictionary<string, string> toolParams, string imageServiceURL)
    {
      string portalURL = ArcGIS.Desktop.Core.ArcGISPortalManager.Current.GetActivePortal()?.PortalUri?.ToString();
      string jobID = DataSourcesRasterModule.SubmitJob(portalURL, esriRemoteTaskType.RasterAnalysis, taskName, toolParams);
      return new SAMJob(jobID, imageServiceURL);
    }
  }
}
