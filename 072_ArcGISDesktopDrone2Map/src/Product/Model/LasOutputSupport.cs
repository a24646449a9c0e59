/*
 * Builds pyramids for a LAS dataset output by running the BuildLasDatasetPyramid geoprocessing
 * tool. It returns the normalized paths of the files found afterwards in the folder named after
 * the output path plus ".slas". The list is empty when the project cannot run geoprocessing, when
 * the output path is blank or not a .lasd file, or when the tool does not succeed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product.OM;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Interfaces;
using ArcGIS.Desktop.Drone2Map.Properties;
using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    internal static class LasOutputSupport
    {
        internal static async Task<List<string>> BuildLasDPyramidsAsync(IDroneProject droneProject, ILASPointCloudOutput output)
        {
            var auxFilesCreated = new List<string>();
            // Projects that are not geoprocessing projects get an empty list back.
            if (droneProject is IGeoprocessingProject proj)
            {
                // The suffix test ignores case: C:\data\cloud.LASD passes, while C:\data\cloud.las
                // does not.
                if (!string.IsNullOrWhiteSpace(output?.OutputPath) &&
                    output.OutputPath.EndsWith(".lasd", StringComparison.InvariantCultureIgnoreCase))
                {
                    try
                    {
                        // The two "#" entries leave the tool's optional parameters at their
                        // defaults.
                        var pyramidParams = Geoprocessing.MakeValueArray(
                            output.OutputPath, "#", "#");
                        var packageGPResult = await proj.ExecuteGPToolAsync(new GPToolInfo(
                            GeoprocessingLabels.BuildingPyramids,
                            "management.BuildLasDatasetPyramid",
                            ProjectWorkflowCategory.Product,
                            pyramidParams,
                            GPExecuteToolFlags.RefreshProjectItems,
                            null));
                        // A null result or a failed run collects nothing.
                        if (packageGPResult?.Success ?? false)
                        {
                            // For C:\data\cloud.lasd the folder is C:\data\cloud.lasd.slas.
                            var slasFolderName = output.OutputPath + ".slas";
                            if (Directory.Exists(slasFolderName))
                            {
                                // Only files directly in the folder are listed, not those in
                                // subfolders.
                                var files = Directory.GetFiles(slasFolderName);
                                foreach (var f in files)
                                {
                                    // Normalizing before the Contains check keeps duplicate
                                    // spellings of one path out of the list.
                                    var normalizedFileName = FileUtils.Instance.NormalizePath(f);
                                    if (!auxFilesCreated.Contains(normalizedFileName))
                                    {
                                        auxFilesCreated.Add(normalizedFileName);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures are logged, and whatever was collected before the error is
                        // returned.
                        Drone2MapLogger.Error(ex,nameof(OMLasPointCloudOutput),nameof(BuildLasDPyramidsAsync));
                    }
                }
            }

            return auxFilesCreated;
        }
    }
}
