/*
 * Fills the 3D-products section of the processing report from the project. Every flag and time is
 * first reset to false or empty. "Exists" flags then test the project's produced outputs, and
 * "Create" flags test its enabled output product types. Both processing times come from
 * ProcessingReportUtils. Any exception is logged and swallowed, so fields set before the failure
 * keep their values and the rest keep the reset defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.UI;
using ArcGIS.Desktop.Drone2Map.Processing;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Contracts;
using ServiceContracts;
using System.Windows.Media.Animation;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core.Portal;
using System.Diagnostics;
using System.Windows.Media.Media3D;
using System.Web;

namespace ArcGIS.Desktop.Drone2Map.ProcessingReport
{
    partial class ReportContents
    {

        #region  Product Settings - 3D Products


        /// <summary>
        /// Writes only to ProductSettings3D and returns nothing.
        /// </summary>
        private void InitializeProductSettings3D(IDroneProject project, ReportContentsJSON report)
        {
            // The resets come before the try block so that any field not reached because of an
            // exception holds false or an empty string.
            ProductSettings3D.Mesh3DExists = false;
            ProductSettings3D.DSMMeshExists = false;
            ProductSettings3D.GaussianSplatsExists = false;
            ProductSettings3D.Mesh3DProcessingTime = "";
            ProductSettings3D.DSMMeshProcessingTime = "";
            ProductSettings3D.CreatePointCloud = false;
            ProductSettings3D.MergeLASTiles = false;
            ProductSettings3D.CreateDSMTexturedMesh = false;
            ProductSettings3D.Create3DTexturedMesh = false;
            ProductSettings3D.CreateGaussianSplats = false;
            try
            {
                // Each list groups the formats of one product kind, so an "Exists" flag is true
                // when any output matches any format in its group. For example, a project whose
                // only output is OBJMeshDSM gets DSMMeshExists true and Mesh3DExists false.
                List<ProjectProductTypeEnum> _mesh3DTypes = new List<ProjectProductTypeEnum>() { ProjectProductTypeEnum.ThreeDTilesMesh, ProjectProductTypeEnum.OBJMesh3D, ProjectProductTypeEnum.OSGBMesh3D, ProjectProductTypeEnum.SlpkMesh3D };
                List<ProjectProductTypeEnum> _dsmMeshTypes = new List<ProjectProductTypeEnum>() { ProjectProductTypeEnum.ThreeDTilesMeshDSM, ProjectProductTypeEnum.OBJMeshDSM, ProjectProductTypeEnum.OSGBMeshDSM, ProjectProductTypeEnum.SlpkMeshDSM };
                List<ProjectProductTypeEnum> _gaussianSplatsTypes = new List<ProjectProductTypeEnum>() { ProjectProductTypeEnum.Ply3DGaussianSplats, ProjectProductTypeEnum.ThreeDTiles3DGaussianSplats };
                ProductSettings3D.Mesh3DExists = project.ProjectOutputs.Any(x => _mesh3DTypes.Contains(x.Type));
                ProductSettings3D.DSMMeshExists = project.ProjectOutputs.Any(x => _dsmMeshTypes.Contains(x.Type));
                ProductSettings3D.GaussianSplatsExists = project.ProjectOutputs.Any(x => _gaussianSplatsTypes.Contains(x.Type));
                // Each time is looked up by its own advanced-parameter key on the project.
                ProductSettings3D.Mesh3DProcessingTime = ProcessingReportUtils.Instance.GetProcessingTime(project,
                                                                                                          AdvancedProjectParametersEnum.LastMesh3DProcessingTime);
                ProductSettings3D.DSMMeshProcessingTime = ProcessingReportUtils.Instance.GetProcessingTime(project,
                                                                                                          AdvancedProjectParametersEnum.LastDSMMeshProcessingTime);
                // Enabling either the LAS or the SLPK point cloud type turns this flag on.
                ProductSettings3D.CreatePointCloud = project.EnabledOutputProductTypes.Any(x => x.Type == ProjectProductTypeEnum.LasPointCloud ||
                                                                                                x.Type == ProjectProductTypeEnum.SlpkPointCloud);
                ProductSettings3D.MergeLASTiles = project.EnabledOutputProductTypes.Any(x => x.Type == ProjectProductTypeEnum.MergedLasPointCloud);
                // Unlike the "Exists" flags, these two mesh flags match only the SLPK type. An
                // enabled OBJMeshDSM alone leaves CreateDSMTexturedMesh false.
                ProductSettings3D.CreateDSMTexturedMesh = project.EnabledOutputProductTypes.Any(x => x.Type == ProjectProductTypeEnum.SlpkMeshDSM);
                // Reuses the Gaussian splats group, so either the PLY or the 3D tiles type counts.
                ProductSettings3D.CreateGaussianSplats = project.EnabledOutputProductTypes.Any(x => _gaussianSplatsTypes.Contains(x.Type));
                ProductSettings3D.Create3DTexturedMesh = project.EnabledOutputProductTypes.Any(x => x.Type == ProjectProductTypeEnum.SlpkMesh3D);
            }
            catch (Exception ex)
            {
                // Breaks into the debugger only when one is attached; otherwise the error is only
                // logged.
                if (Debugger.IsAttached)
                    Debugger.Break();
                // Logs the exception and then a general message, and does not rethrow, so report
                // building goes on.
                Drone2MapLogger.Error(ex, "ReportContents", nameof(InitializeProductSettings3D), ApplicationLoggerType.Main);
                Drone2MapLogger.Error("Error building report contents", "ReportContents", nameof(InitializeProductSettings3D), ApplicationLoggerType.Main);
            }
        }
        #endregion
    }
}
