/*
 * OSGB folder product that is moved, not copied, into the project's output location. Any existing
 * target folder is deleted first, the source directory is moved, and OutputPath is set to the
 * target. The main OSGB file inside is then renamed after the project. Tasks are returned already
 * completed. The result is false for a null project, a source that is not a directory, or a failed
 * delete or move.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Interfaces;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Util;
using System;
using System.Threading.Tasks;
using System.IO;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
    internal class OMOsgbOutput : OsgbOutput
    {
        public override string OutputName => "Osgb";
        /// <summary>
        /// Auxiliary file paths are passed through unchanged.
        /// </summary>
        protected override string OnBeforeCopyAuxFile(IDroneProject project, string sourceAuxPath)
        {
            return sourceAuxPath;
        }

        /// <summary>
        /// The overwrite and deleteSource arguments are not read. The source folder is always
        /// moved, so it no longer exists at its old path afterwards.
        /// </summary>
        protected override Task<bool> CopyToAsync(IDroneProject droneProject, bool overwrite = true, bool deleteSource = false)
        {
            if (droneProject == null)
                return Task.FromResult(false);


            if (Directory.Exists(this.SourceProductPath))
            {
                string outputTarget = droneProject.GetOutputProductPath(this);
                if (Directory.Exists(outputTarget))
                {
                    try
                    {
                        // A recursive delete clears the destination first, because Directory.Move
                        // throws when the target already exists.
                        Directory.Delete(outputTarget, true);
                    }
                    catch(Exception ex)
                    {
                        droneProject.Log("Could not delete existing osgb folder", 
                            ProjectWorkflowCategory.Product,
                            Logging.ProjectLogLevel.Basic, 
                            Logging.MessageType.Error);
                        Drone2MapLogger.Error(ex, nameof(OMOsgbOutput), nameof(CopyToAsync));
                        return Task.FromResult(false);
                    }
                }
                try
                {
                    // OutputPath is set only after the move succeeds, so a failed move leaves it
                    // unchanged.
                    Directory.Move(SourceProductPath, outputTarget);
                    OutputPath = outputTarget;

                    string osgbFilePath = Path.Combine(OutputPath, OsgbFileName);

                    // Both paths are normalized, so the equality check below compares like with
                    // like.
                    osgbFilePath = FileUtils.Instance.NormalizePath(osgbFilePath);
                    if (File.Exists(osgbFilePath))
                    {
                        // For a project named "Site", the OSGB file becomes OutputPath\Site.osgb.
                        // A rename failure is swallowed and the method still reports success.
                        try
                        {
                            string convertedFilePath = Path.Combine(OutputPath, droneProject.Name + ".osgb");
                            convertedFilePath = FileUtils.Instance.NormalizePath(convertedFilePath);
  
                            //If both paths are the same there is no need to move
                            if (osgbFilePath != convertedFilePath)
                                File.Move(osgbFilePath, convertedFilePath);
                        }
                        catch { }
                    }
         
                    return Task.FromResult(true);
                }
                catch(Exception ex)
                {
                    // The project log gets the target path, and the exception itself goes only to
                    // the application log.
                    droneProject.Log($"Could not move osgb folder to target {outputTarget}",
                        ProjectWorkflowCategory.Product,
                        Logging.ProjectLogLevel.Basic,
                        Logging.MessageType.Error);
                    Drone2MapLogger.Error(ex, nameof(OMOsgbOutput), nameof(CopyToAsync));
                    return Task.FromResult(false);
                }
            }
            else
            {
                return Task.FromResult(false);
            }
        }
    }
}
