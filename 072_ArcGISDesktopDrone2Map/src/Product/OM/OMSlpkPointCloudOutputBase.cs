/*
 * Defines the shared base for OM scene-layer-package point cloud outputs, which turn a source
 * point cloud into an .slpk file by running geoprocessing tools. Subclasses supply two folder
 * names, and GetBackupDirectory combines them with the OM project's surface reconstruction results
 * directory. CopySourceOutputFileAsync only does work for geoprocessing projects. It sets
 * OutputPath only when the tool run succeeds.
 */
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Interfaces;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using Newtonsoft.Json;
using ServiceContracts;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
    internal abstract class OMSlpkPointCloudOutputBase : SlpkPointCloudOutput, ICustomBackupDirectoryOutput
    {
        [JsonIgnore]
        public abstract string PointCloudFolder { get; }

        [JsonIgnore]
        public abstract string ResultsFolder { get; }
        /// <summary>
        /// Returns the auxiliary file path unchanged, so aux files are copied from their source
        /// location as-is.
        /// </summary>
        protected override string OnBeforeCopyAuxFile(IDroneProject project, string sourceAuxPath)
        {
            return sourceAuxPath;
        }

        public string GetBackupDirectory(IDroneProject project)
        {
            // Non-OM projects and projects without a results directory get an empty string rather
            // than a relative path.
            if (project is not IOMDroneProject omDroneProject || string.IsNullOrWhiteSpace(omDroneProject.SurfaceReconResultsDirectory))
            {
                return string.Empty;
            }

            // For example, results directory R, ResultsFolder "X" and PointCloudFolder "Y" give
            // R\X\backup\Y.
            return Path.Combine(omDroneProject.SurfaceReconResultsDirectory, ResultsFolder, "backup", PointCloudFolder);
        }

        protected override async Task<bool> CopySourceOutputFileAsync(IDroneProject project, string outputFile)
        {
            // The source product may be a folder or a single file, so either counts as present.
            if (project == null || string.IsNullOrWhiteSpace(outputFile) || (!Directory.Exists(SourceProductPath) && !File.Exists(SourceProductPath)))
                return false;

            var success = false;
            if (project is IGeoprocessingProject geoProject)
            {
                // The using block disposes the temporary .slpk handle when the method finishes,
                // whichever branch runs.
                using (var tempFile = Drone2MapModule.Instance.GetTempFile(".slpk"))
                {
                    IList<ArcGIS.Desktop.Drone2Map.GP.GPToolInfo> toolInfos = PrepareLasToSlpkGpToolInfos(project, SourceProductPath, outputFile);
                    // A null tool list skips processing, and the method returns false.
                    if (toolInfos != null)
                    {
                        if (await geoProject.ExecuteGPToolsAsync(toolInfos,
                                 ArcGIS.Desktop.Core.Geoprocessing.GPExecuteToolFlags.RefreshProjectItems))
                        {
                            OutputPath = outputFile;
                            success = true;
                        }
                        else if (File.Exists(tempFile.Path) && !File.Exists(outputFile))
                        {
                            try
                            {
                                Drone2MapLogger.Info($"Attempting to copy file {tempFile.Path} to {outputFile}");
                                OutputProductUtils.Instance.CopyFile(tempFile.Path, outputFile, true);
                            }
                            catch (System.Exception copyException)
                            {
                                var strError = $"Could not copy file {tempFile.Path} to {outputFile} for slpk generation";
                                Drone2MapLogger.Error(copyException, nameof(OMSlpkPointCloudOutputBase),
                                     nameof(CopySourceOutputFileAsync));
                                Drone2MapLogger.Error(strError, nameof(OMSlpkPointCloudOutputBase),
                                     nameof(CopySourceOutputFileAsync));
                                project.Log(strError, ProjectWorkflowCategory.Processing, ProjectLogLevel.Basic, MessageType.Error);
                            }
                        }
                    }
                }
            }
            return success;
        }
    }
}
