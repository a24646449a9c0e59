/*
 * Turns an ortho products wizard run into reality-mapping reconstruction work. It decides which
 * surface products the wizard mode or the custom parameters ask for and collects their names into
 * one delimited string. It then appends tool or task descriptions and product item URIs to lists
 * the caller owns. In remote processing mode, raster products first get image services, and a
 * single reconstruct-surface task is issued. In local mode, a reconstruct-surface tool is followed
 * by per-product tools. Last, it runs the command that prepares reconstruction status entities for
 * the workspace.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.DesktopService;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Core.Data.Raster;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal partial class OrthoMapper : ArcGIS.Desktop.Internal.DesktopService._IOrthoMappingServiceCallback
  {
    private partial class OrthoMapperSession : IInspectionViewerConfigProvider, IOrthoMapperSession, IBlockGeoreferencingSupport, IFiducialSupport
    {
      /// <summary>
      /// Returns false when the session is not reality mapping or an image service cannot be
      /// created, and true otherwise, including when no product is requested. Entries appended
      /// before a failure stay in the caller's lists.
      /// </summary>
      private async Task<bool> IssueReconSurfaceTasksIfAnyAsync(IOrthoProductsWorkflowData prodsWzData, List<ToolInfo> toolInfos, List<WksProdItemURI> prodURIs)
      {
        if (!this.IsRealityMapping)
          return false;

        dynamic customParams = prodsWzData.CustomizationParameters;
        bool isCustom = prodsWzData.WizardMode == esriOrthoProductsWizardMode.Custom;
        // Each flag is true when the wizard mode is that single product, or when the mode is
        // Custom and that product's enabled flag is set. The flags are dynamic because
        // customParams is dynamic.
        dynamic generateDSM = prodsWzData.WizardMode == esriOrthoProductsWizardMode.DSM || isCustom && customParams.DSMProcessingIsEnabled;
        dynamic generateDTM = prodsWzData.WizardMode == esriOrthoProductsWizardMode.DTM || isCustom && customParams.DTMProcessingIsEnabled;
        dynamic generateDSMOrtho = prodsWzData.WizardMode == esriOrthoProductsWizardMode.DSMOrthomosaic || isCustom && customParams.DSMOrthomosaicProcessingIsEnabled;
        dynamic generateDSMMesh = prodsWzData.WizardMode == esriOrthoProductsWizardMode.DSMMesh || isCustom && customParams.DSMMeshProcessingIsEnabled;
        dynamic generatePointCloud = prodsWzData.WizardMode == esriOrthoProductsWizardMode.ThreeDPointCloud || isCustom && customParams.ThreeDPointCloudProcessingIsEnabled;
        dynamic generateMesh = prodsWzData.WizardMode == esriOrthoProductsWizardMode.ThreeDMesh || isCustom && customParams.ThreeDMeshProcessingIsEnabled;
        dynamic generateGaussianSplats = prodsWzData.WizardMode == esriOrthoProductsWizardMode.GaussianSplats || isCustom && customParams.GaussianSplatsProcessingIsEnabled;

        string realityProducts = string.Empty;

        // && binds tighter than ||, so this reads generateDSM || (generateDTM && !remote). In
        // local mode a DTM also needs DSM reconstruction, because the DTM is interpolated from the
        // DSM las folder further down. In remote mode DTM is named as its own product.
        if (generateDSM || generateDTM && !this.IsRemoteProcessingMode)
          this.AddRealityProduct("DSM", ref realityProducts);
        if (generateDTM && this.IsRemoteProcessingMode)
          this.AddRealityProduct("DTM", ref realityProducts);
        if (generateDSMOrtho)
          this.AddRealityProduct("True_Ortho", ref realityProducts);
        // DSM mesh is skipped for oblique collections. Point cloud, mesh and Gaussian splats are
        // skipped for satellite workspaces, and splats are also skipped in remote mode.
        if (!this.IsObliqueCollection && generateDSMMesh)
          this.AddRealityProduct("DSM_Mesh", ref realityProducts);

        bool isSatellite = this.WorkspaceInfo.GetType() == esriOrthoWksType.Satellite;
        if (!isSatellite && generatePointCloud)
          this.AddRealityProduct("Point_Cloud", ref realityProducts);
        if (!isSatellite && generateMesh)
          this.AddRealityProduct("Mesh", ref realityProducts);
        if (!isSatellite && generateGaussianSplats && !this.IsRemoteProcessingMode)
          this.AddRealityProduct("GAUSSIAN_SPLATS", ref realityProducts);

        // With nothing to reconstruct, the lists are left untouched and the status command is not
        // run.
        if (string.IsNullOrEmpty(realityProducts))
          return true;

        var processingParams = (prodsWzData as OrthoProductsWizardData).ProcessingParameters;
        INativePropertySet dtmParams = null;
        if (generateDTM)
        {
          dtmParams = OrthoUtils.GetValue<INativePropertySet>(processingParams, "DTMGenerationParameters", null);
          INativePropertySet sharedParams = OrthoUtils.GetValue<INativePropertySet>(processingParams, "SharedAdvancedProductGenerationParameters", null);
          // The mask is the shared ProductBoundary value (empty by default) or null when there are
          // no shared parameters.
          string mask = sharedParams != null ? OrthoUtils.GetValue<string>(sharedParams, "ProductBoundary", "") : null;
          dtmParams.SetValue("Mask", mask);
        }

        if (this.IsRemoteProcessingMode)
        {
          // Splits the accumulated names on semicolons, giving one entry per requested product.
          string[] products = realityProducts.Split(";", StringSplitOptions.None);
          for (int i = 0; i < products.Length; i++)
          {
            esriOrthoWksItemType itemType = this.GetProductItemType(products[i]);
            // DSM, DTM and true ortho need an image service URI. The other products get a URI with
            // empty strings and only the item type.
            if (itemType == esriOrthoWksItemType.ProductDSM || itemType == esriOrthoWksItemType.ProductDTM || itemType == esriOrthoWksItemType.ProductDSMOrthomosaic)
            {
              WksProdItemURI productItemUri = await this.CreateProductImageServiceAsync(products[i]);
              if (productItemUri == null)
                return false;
              prodURIs.Add(productItemUri);
            }
            else
            {
              prodURIs.Add(new WksProdItemURI("", itemType, ""));
            }
          }
          // A single task carries every product name and all collected URIs.
          toolInfos.Add(this.PrepareReconstructSurfaceTaskInfo(realityProducts, processingParams, prodURIs));
        }
        else
        {
          // The reconstruct tool is added first because the DTM step below reads its DSM las
          // output.
          toolInfos.Add(this.PrepareReconstructSurfaceToolInfo(realityProducts, processingParams));
          if (generateDTM)
          {
            // The las folder is the DSM subfolder's las directory inside the reality-mapping
            // results folder.
            string lasFolder = Path.Combine(OrthoUtils.GetRMResultsFolderPath(this.WorkspaceInfo), "DSM", "las");
            string outputExtent = await this.GetOutputExtentAsync(dtmParams);
            toolInfos.Add(this.PrepareInterpolateProductDEMFromPointCloudToolInfo(dtmParams, false, lasFolder, outputExtent, out string dtmProductPath));
            prodURIs.Add(new WksProdItemURI(dtmProductPath, esriOrthoWksItemType.ProductDTM, ""));
          }
          if (generateDSM)
            this.AddRasterProductItem("DSMGenerationParameters", "DSM", esriOrthoWksItemType.ProductDSM, toolInfos, prodURIs, processingParams);
          if (generateDSMOrtho)
            this.AddRasterProductItem("DSMOrthomosaicGenerationParameters", "True_Ortho", esriOrthoWksItemType.ProductDSMOrthomosaic, toolInfos, prodURIs, processingParams);
          if (!this.IsObliqueCollection && generateDSMMesh)
            this.AddProductItem(esriOrthoWksItemType.ProductDSMMesh, toolInfos, prodURIs, processingParams);
          if (!isSatellite && generateMesh)
            this.AddProductItem(esriOrthoWksItemType.ProductMesh, toolInfos, prodURIs, processingParams);
          if (!isSatellite && generateGaussianSplats)
            this.AddProductItem(esriOrthoWksItemType.ProductGaussianSplats, toolInfos, prodURIs, processingParams);
          // The point cloud gets no extra tool; only its path inside the results folder is
          // recorded as a product.
          if (!isSatellite && generatePointCloud)
          {
            string pointCloudProductPath = OrthoUtils.GetRMProductPathWithinResultsFolder(this.WorkspaceInfo, esriOrthoWksItemType.ProductPointCloud, "");
            prodURIs.Add(new WksProdItemURI(pointCloudProductPath, esriOrthoWksItemType.ProductPointCloud, ""));
          }
        }

        // Runs in both modes, after the tool and URI lists are filled.
        await DataSourcesRasterModule.OrthoMapper.ExecuteAsync(esriOrthoWksCommand.PrepareReconStatusInfoEntities, this.WorkspaceInfo);
        return true;
      }
    }
  }
}
