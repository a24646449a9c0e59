/*
 * Helpers for the block adjustment DSM: choosing a new file path for it, and removing an existing
 * one from the project. GetBlockAdjustmentDSMOutputPath creates a randomly named subfolder under
 * the DSM output's folder and returns a normalized path to DSM.tif inside it.
 * RemoveExistingBlockAdjustmentDSMAsync first clears the DSM from the workspace mosaic dataset,
 * then removes the OrthorectificationDsm output and saves the project file.
 */
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.OM;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Services;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Logging;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    internal class DSMToMosaicDatasetSupport
    {
        private static string GetRandomFolderName()
        {
            // Removing the hyphens from a GUID string leaves 32 hex digits for the folder name.
            return Guid.NewGuid().ToString().Replace("-", string.Empty);
        }
        internal static string GetBlockAdjustmentDSMOutputPath(IOMDroneProject project, OrthorectificationDsmOutput demOutput)
        {
            // A null argument yields an empty path, and no folder is created.
            if (project == null || demOutput == null)
            {
                return string.Empty;
            }

            string outputFolder = project.GetOutputProductPath(demOutput);
            string newFolder = Path.Combine(outputFolder, GetRandomFolderName());
            // The loop draws at most 501 candidates while each one already exists. If every check
            // hits an existing folder, the name drawn last is used without being checked.
            int count = 500;
            for (; count >= 0; count--)
            {
                if (!Directory.Exists(newFolder))
                {
                    break;
                }
                else
                {
                    newFolder = Path.Combine(outputFolder, GetRandomFolderName());
                }
            }

            // The folder is created here, so the caller can write DSM.tif straight away.
            FileUtils.Instance.EnsureDirectoryExists(newFolder);

            var path = Path.Combine(newFolder, "DSM.tif");
            // The returned path is put through FileUtils.NormalizePath rather than left as
            // Path.Combine built it.
            return FileUtils.Instance.NormalizePath(path);
        }

        internal static async Task RemoveExistingBlockAdjustmentDSMAsync(IOMDroneProject project)
        {
            if (project == null)
            {
                return;
            }
            // Only the first output of each type is looked up, and only those are cleared or
            // removed.
            var blockAdjustDsm = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.OrthorectificationDsm);
            var mosaicDatasetOutput = project.ProjectOutputs.FirstOrDefault(x =>
                x.Type == ProjectProductTypeEnum.OMWorkspaceMosaicDataset) as OMWorkspaceMosaicDatasetOutput;
            if (mosaicDatasetOutput != null)
            {
                //only clear if it exists
                await Drone2MapProcessingService.Instance.ClearDSMFromMosaicDatasetAsync(project, mosaicDatasetOutput);
            }

            //if it was removed from the mosaic dataset, there is still a risk that that product is pointed to
            //by the mosaic dataset.  Pointing to this product will result in the output being deleted when the
            //product itself is removed.

            if (blockAdjustDsm != null)
            {
                project.Log(OMProcessingTasks.ClearingBlockAdjustmentDSM, ProjectWorkflowCategory.Processing, ProjectLogLevel.Basic);
                await project.RemoveOutputAsync(blockAdjustDsm);
            }
            // The project file is saved even when neither output was found.
            project.SaveProjectFile();
        }
    }
}
