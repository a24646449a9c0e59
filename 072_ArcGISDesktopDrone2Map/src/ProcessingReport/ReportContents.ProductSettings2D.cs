/*
 * Fills the 2D product section of a processing report from a drone project: which products already
 * exist and which product types are enabled for creation. All flags are first cleared and then set
 * inside a try block, so an exception keeps the flags set so far, leaves the rest false, and is
 * logged rather than thrown.
 */
using System;
using System.Linq;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using Newtonsoft.Json;
using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.ProcessingReport
{
    internal partial class ReportContents
    {
        private void InitializeProductSettings2D(IDroneProject project, ReportContentsJSON report)
        {
            // Clearing up front means a repeated call or a midway failure never keeps values from
            // an earlier project.
            ProductSettings2D.DSMPCExists = false;
            ProductSettings2D.DSMExists = false;
            ProductSettings2D.PCCExists = false;
            ProductSettings2D.DTMExists = false;
            ProductSettings2D.OrthoExists = false;
            ProductSettings2D.CreateOrthomosaic = false;
            ProductSettings2D.CreateDigitalSurfaceModel = false;
            ProductSettings2D.CreateDigitalTerrainModel = false;
            ProductSettings2D.MergeTiles = false;
            try
            {

                // The Exists flags test products already present in ProjectOutputs, while the
                // Create flags below test EnabledOutputProductTypes, so a product can be enabled
                // but not yet produced, or the reverse.
                ProductSettings2D.DSMPCExists = project.ProjectOutputs.Any(x => x.Type == ProjectProductTypeEnum.DSMPointCloud);
                ProductSettings2D.DSMExists = project.ProjectOutputs.Any(x => x.Type == ProjectProductTypeEnum.Dsm);
                // Classification counts as done when the project has the last classification
                // processing time parameter, not when an output entry exists.
                ProductSettings2D.PCCExists = project.HasAdvancedProjectParameter(ArcGIS.Desktop.Drone2Map.Project.AdvancedProjectParametersEnum.LastPointCloudClassificationProcessingTime); 
                ProductSettings2D.DTMExists = project.ProjectOutputs.Any(x => x.Type == ProjectProductTypeEnum.Dtm); 
                ProductSettings2D.OrthoExists = project.ProjectOutputs.Any(x => x.Type == ProjectProductTypeEnum.Orthomosaic);

                ProductSettings2D.CreateOrthomosaic = project.EnabledOutputProductTypes.Any(x => x.Type == ProjectProductTypeEnum.Orthomosaic);
                ProductSettings2D.CreateDigitalSurfaceModel = project.EnabledOutputProductTypes.Any(x => x.Type == ProjectProductTypeEnum.Dsm);
                ProductSettings2D.CreateDigitalTerrainModel = project.EnabledOutputProductTypes.Any(x => x.Type == ProjectProductTypeEnum.Dtm);

                // Only OM projects are read here, from the boolean "mosaicTiles" setting of the
                // orthomosaic product; for any other project type MergeTiles stays false.
                if (project is OMDroneProject omProject)
                    ProductSettings2D.MergeTiles = omProject.GetOutputProductSetting<bool>(
                        ProjectProductTypeEnum.Orthomosaic, "mosaicTiles");
            }
            catch (Exception ex)
            {
                // With no debugger attached, the failure is only logged twice: once with the
                // exception and once with a summary message.
                if (System.Diagnostics.Debugger.IsAttached)
                    System.Diagnostics.Debugger.Break();
                Drone2MapLogger.Error(ex, "ReportContents", "InitializeProductSettings2D", ApplicationLoggerType.Main);
                Drone2MapLogger.Error("Error building report contents", "ReportContents",  "InitializeProductSettings2D", ApplicationLoggerType.Main);
            }
        }
    }
}
