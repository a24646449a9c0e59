/*
 * Turns the reality-mapping products chosen in the ortho products wizard into geoprocessing tool
 * entries and product item URIs. PrepareRMProductsProcessingInfoAsync decides which products are
 * enabled from the wizard mode or the custom flags and joins their keywords into one
 * semicolon-separated string. It then fills the caller's toolInfos and prodURIs lists. In remote
 * mode that is a single reconstruct-surface task, with raster items made through
 * CreateAndSharePSAIS. In local mode it is a reconstruct-surface tool followed by per-product
 * tools. Finally it runs the PrepareReconStatusInfoEntities command on the workspace.
 */
#nullable disable
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal partial class OrthoMapper : _IOrthoMappingServiceCallback
  {
    private partial class OrthoMapperSession : IOrthoMapperSession, IBlockGeoreferencingSupport, IFiducialSupport, IInspectionViewerConfigProvider
    {
      /// <summary>
      /// Results are appended to the caller's lists. It returns false when the session is not
      /// reality mapping, or when a remote item cannot be created, which can leave the lists partly
      /// filled. It returns true otherwise, even when no product is selected.
      /// </summary>
      private async Task<bool> PrepareRMProductsProcessingInfoAsync(
        IOrthoProductsWizardData prodsWzData,
        List<GPToolInfo> toolInfos,
        List<OrthoMapper.OrthoMapperSession.WksProdItemURI> prodURIs)
      {
        if (!this.IsRealityMapping)
          return false;
        // The parameters are dynamic, so their members are resolved at run time. Because of &&
        // short-circuiting, they are only read in custom mode.
        dynamic customizationParameters = prodsWzData.CustomizationParameters;
        bool isCustom = prodsWzData.WizardMode == esriOrthoProductsWizardMode.Custom;
        // && binds tighter than ||, so a product is on when the wizard mode is that product alone,
        // or the mode is custom and its flag is set. For example, DTM mode sets only
        // doDTMProcessing.
        var doDSMProcessing = prodsWzData.WizardMode == esriOrthoProductsWizardMode.DSM || isCustom && customizationParameters.DSMProcessingIsEnabled;
        var doDTMProcessing = prodsWzData.WizardMode == esriOrthoProductsWizardMode.DTM || isCustom && customizationParameters.DTMProcessingIsEnabled;
        var doDSMOrthoProcessing = prodsWzData.WizardMode == esriOrthoProductsWizardMode.DSMOrthomosaic || isCustom && customizationParameters.DSMOrthomosaicProcessingIsEnabled;
        var doDSMMeshProcessing = prodsWzData.WizardMode == esriOrthoProductsWizardMode.DSMMesh || isCustom && customizationParameters.DSMMeshProcessingIsEnabled;
        var do3DPointCloudProcessing = prodsWzData.WizardMode == esriOrthoProductsWizardMode.ThreeDPointCloud || isCustom && customizationParameters.ThreeDPointCloudProcessingIsEnabled;
        var do3DMeshProcessing = prodsWzData.WizardMode == esriOrthoProductsWizardMode.ThreeDMesh || isCustom && customizationParameters.ThreeDMeshProcessingIsEnabled;
        var doGaussianSplatsProcessing = prodsWzData.WizardMode == esriOrthoProductsWizardMode.GaussianSplats || isCustom && customizationParameters.GaussianSplatsProcessingIsEnabled;
        string realityProducts = string.Empty;
        // In local mode a DTM is interpolated from the DSM's LAS output, so DTM alone still
        // requests "DSM" here; in remote mode "DTM" is requested directly. For example, local DTM
        // mode gives realityProducts "DSM".
        if (doDSMProcessing || doDTMProcessing && !this.IsRemoteProcessingMode)
          this.AppendRealityProduct("DSM", ref realityProducts);
        if (doDTMProcessing && this.IsRemoteProcessingMode)
          this.AppendRealityProduct("DTM", ref realityProducts);
        if (doDSMOrthoProcessing)
          this.AppendRealityProduct("True_Ortho", ref realityProducts);
        // The DSM mesh is skipped for oblique collections. Point cloud, mesh and Gaussian splats
        // are skipped for satellite workspaces, and splats are also skipped in remote mode.
        if (!this.IsObliqueCollection && doDSMMeshProcessing)
          this.AppendRealityProduct("DSM_Mesh", ref realityProducts);
        bool isSatellite = WorkspaceInfo.GetType() == esriOrthoWksType.Satellite;
        if (!isSatellite && do3DPointCloudProcessing)
          this.AppendRealityProduct("Point_Cloud", ref realityProducts);
        if (!isSatellite && do3DMeshProcessing)
          this.AppendRealityProduct("Mesh", ref realityProducts);
        if (!isSatellite && doGaussianSplatsProcessing && !this.IsRemoteProcessingMode)
          this.AppendRealityProduct("GAUSSIAN_SPLATS", ref realityProducts);
        // With no product enabled, nothing is added to either list and the status command is not
        // run.
        if (!string.IsNullOrEmpty(realityProducts))
        {
          // The `as` cast yields null for any other wizard data type, which then fails on
          // ProcessingParameters.
          var processingParams = (prodsWzData as OrthoProductsWizardData).ProcessingParameters;
          INativePropertySet genDTMParams1 = (INativePropertySet) null;
          if (doDTMProcessing)
          {
            genDTMParams1 = OrthoUtils.GetValue<INativePropertySet>(processingParams, "DTMGenerationParameters", null);
            INativePropertySet propertySet = OrthoUtils.GetValue<INativePropertySet>(processingParams, "SharedAdvancedProductGenerationParameters", null);
            // The DTM mask becomes the shared product boundary, or null when the shared parameters
            // are absent.
            string productBoundary = propertySet != null ? OrthoUtils.GetValue<string>(propertySet, "ProductBoundary", "") : (string) null;
            genDTMParams1.SetValue("Mask", (object) productBoundary);
          }
          if (this.IsRemoteProcessingMode)
          {
            // Keywords split in the order they were appended, so prodURIs gets one entry per
            // keyword in that same order.
            string[] products = realityProducts.Split(";");
            for (int i = 0; i < products.Length; ++i)
            {
              esriOrthoWksItemType productItemType = this.GetProductItemType(products[i]);
              if (productItemType == esriOrthoWksItemType.ProductDSM || productItemType == esriOrthoWksItemType.ProductDTM || productItemType == esriOrthoWksItemType.ProductDSMOrthomosaic)
              {
                // DSM, DTM and true-ortho items come from CreateAndSharePSAIS; a null result
                // aborts with false. Other products get a placeholder URI with empty strings.
                OrthoMapper.OrthoMapperSession.WksProdItemURI wksProdItemURI = await this.CreateAndSharePSAIS(products[i]);
                if (wksProdItemURI == null)
                  return false;
                prodURIs.Add(wksProdItemURI);
              }
              else
                prodURIs.Add(new OrthoMapper.OrthoMapperSession.WksProdItemURI("", productItemType, ""));
            }
            // The task is built only after every URI is collected, because it receives prodURIs.
            toolInfos.Add(this.PrepareReconstructSurfaceTaskInfo(realityProducts, processingParams, prodURIs));
          }
          else
          {
            // The reconstruct tool is added first; the per-product tools added after it use its
            // results, such as the DSM LAS folder below.
            toolInfos.Add(this.PrepareReconstructSurfaceToolInfo(realityProducts, processingParams));
            if (doDTMProcessing)
            {
              string span = Path.Combine(OrthoUtils.GetRMResultsFolderPath(WorkspaceInfo), "DSM", "las");
              // The extent is awaited before the interpolation tool is built. The jobInfo it
              // returns becomes the DTM item's URI.
              string outputExtent = await this.GetOutputExtentAsync(genDTMParams1);
              string jobInfo;
              toolInfos.Add(this.PrepareInterpolateProductDEMFromPointCloudToolInfo(genDTMParams1, false, span, outputExtent, out jobInfo));
              prodURIs.Add(new OrthoMapper.OrthoMapperSession.WksProdItemURI(jobInfo, esriOrthoWksItemType.ProductDTM, ""));
            }
            // The lists and parameters are passed by ref to the helper, which appends to them.
            if (doDSMProcessing)
              this.AddRasterProductInfo("DSMGenerationParameters", "DSM", esriOrthoWksItemType.ProductDSM, ref toolInfos, ref prodURIs, ref processingParams);
            if (doDSMOrthoProcessing)
              this.AddRasterProductInfo("DSMOrthomosaicGenerationParameters", "True_Ortho", esriOrthoWksItemType.ProductDSMOrthomosaic, ref toolInfos, ref prodURIs, ref processingParams);
            if (!this.IsObliqueCollection && doDSMMeshProcessing)
              this.AddSceneProductInfo(esriOrthoWksItemType.ProductDSMMesh, ref toolInfos, ref prodURIs, ref processingParams);
            if (!isSatellite && do3DMeshProcessing)
              this.AddSceneProductInfo(esriOrthoWksItemType.ProductMesh, ref toolInfos, ref prodURIs, ref processingParams);
            if (!isSatellite && doGaussianSplatsProcessing)
              this.AddSceneProductInfo(esriOrthoWksItemType.ProductGaussianSplats, ref toolInfos, ref prodURIs, ref processingParams);
            // The point cloud needs no extra tool; only its path inside the results folder is
            // recorded.
            if (!isSatellite && do3DPointCloudProcessing)
            {
              string productPathWithinResultsFolder = OrthoUtils.GetRMProductPathWithinResultsFolder(WorkspaceInfo, esriOrthoWksItemType.ProductPointCloud, "");
              prodURIs.Add(new OrthoMapper.OrthoMapperSession.WksProdItemURI(productPathWithinResultsFolder, esriOrthoWksItemType.ProductPointCloud, ""));
            }
          }
          // This runs in both modes, after all tool and URI entries are in place.
          await DataSourcesRasterModule.OrthoMapper.ExecuteAsync(esriOrthoWksCommand.PrepareReconStatusInfoEntities, WorkspaceInfo);
        }
        return true;
      }
    }
  }
}
