/*
 * Abstract base for merged LAS tile outputs that subclasses parameterize with a group type,
 * dependencies and a result folder. Producing the output runs the 3D TileLas geoprocessing tool on
 * SourceProductPath, which writes into the output file's folder. Every file in that folder is then
 * renamed to the output's base name, keeping its own extension. The .las file becomes OutputPath
 * and the rest are recorded as auxiliary files. The backup directory is resolved only for OM
 * projects, under their surface reconstruction results folder.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Interfaces;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Util;
using Newtonsoft.Json;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
    internal abstract class OMMergedLasOutputBase : PointCloudOutput, IProductGroup, IDerivedOutput, IDependencyOutput, ICustomBackupDirectoryOutput
    {
        [JsonIgnore]
        internal abstract string ResultFolderName { get; }
        public abstract ProjectProductTypeEnum GroupType { get; }
        public abstract ProductDependencySet SourceDependencySet { get; }
        public abstract IReadOnlyList<ProductDependencySet> CreationDependencies { get; }

        public OMMergedLasOutputBase()
        {
            // Merged tiles are flagged as unsupported in 2D maps. The label set here is a default
            // that subclass constructors may overwrite.
            Flags |= ProjectOutputFlags.No2DMapSupport;
            DefaultExtension = ".las";
            Label = OutputProductNames.MergedLasTiles;
        }

        /// <summary>
        /// Declares that this output is removed along with its source product.
        /// </summary>
        public bool RemoveOnSourceRemoved => true;

        /// <summary>
        /// Returns an empty string when the project is not an IOMDroneProject or has a blank
        /// results directory. Otherwise, for a subclass whose ResultFolderName is "DSM", it returns
        /// &lt;results&gt;\DSM\backup\las_merged.
        /// </summary>
        public string GetBackupDirectory(IDroneProject project)
        {
            if (project is not Project.OM.IOMDroneProject omProject || 
                string.IsNullOrWhiteSpace(omProject.SurfaceReconResultsDirectory))
                return string.Empty;
            return Path.Combine(omProject.SurfaceReconResultsDirectory, ResultFolderName, "backup", "las_merged");
        }

        /// <summary>
        /// Returns false without side effects for a null project, a blank output path, a source
        /// path that is not an existing file, or a project that cannot run geoprocessing.
        /// </summary>
        protected async override Task<bool> CopySourceOutputFileAsync(IDroneProject project, string outputFile)
        {
            if (project == null)
                return false;
            if (string.IsNullOrWhiteSpace(outputFile)) return false;
            if (!File.Exists(SourceProductPath))
                return false;
            bool success = false;
            if (project is IGeoprocessingProject gpProject)
            {
                // The temp file is disposed when this block ends. Its path is read only by the
                // fallback branch below.
                using (var tempFile = Drone2MapModule.Instance.GetTempFile(".las"))
                {
                    IList<GPToolInfo> infos = PrepareLasTileGpToolInfos(project, SourceProductPath, outputFile);
                    // Null means the source dataset was missing. That case has already been logged
                    // and leaves success false.
                    if (infos != null)
                    {
                        if (await gpProject.ExecuteGPToolsAsync(infos, GPExecuteToolFlags.GPThread))
                        {
                            string baseFilename = Path.GetFileNameWithoutExtension(outputFile);
                            bool renamed = true;
                            // Every file in the output directory is renamed, not only those the
                            // tool wrote. For example, with outputFile C:\out\merged.las, the
                            // files a.las and a.lasx become merged.las and merged.lasx.
                            foreach(var file in Directory.GetFiles(Path.GetDirectoryName(outputFile)))
                            {
                                string folder = Path.GetDirectoryName(file);
                                string ext = Path.GetExtension(file);
                                try
                                {
                                    string newPath = Path.Combine(folder, baseFilename);
                                    // ChangeExtension appends ext to the bare base name, for
                                    // example "C:\out\merged" plus ".lasx" gives
                                    // "C:\out\merged.lasx".
                                    newPath = Path.ChangeExtension(newPath, ext);
                                    // File.Move throws if the target name already exists. The
                                    // catch then logs it, leaves that file unrenamed and fails the run.
                                    File.Move(file, newPath);
                                    // The comparison is ordinal, so a file ending in ".LAS" is
                                    // filed as an auxiliary file rather than becoming OutputPath.
                                    if(ext == ".las")
                                    {
                                        OutputPath = newPath;
                                    }
                                    else
                                    {
                                        _auxFiles.Add(newPath);
                                    }

                                }
                                catch (Exception me)
                                {
                                    Drone2MapLogger.Error(me, nameof(OMMergedLasOutput), nameof(CopySourceOutputFileAsync));
                                    // One failed rename marks the whole run as failed, but the
                                    // loop still tries the remaining files.
                                    renamed = false;
                                }
                            }

                            // Success means the tool ran and every file was renamed.
                            success = renamed;
                        }
                        else if (File.Exists(tempFile.Path) && !File.Exists(outputFile))
                        {

                            // Fallback when the tool run fails: the temp file is copied over the
                            // output path only if it exists and the output does not. The method
                            // still returns false even when this copy succeeds.
                            try
                            {
                                Drone2MapLogger.Info($"Attempting to copy file {tempFile.Path} to {outputFile}");
                                OutputProductUtils.Instance.CopyFile(tempFile.Path, outputFile, true);
                            }
                            catch (Exception ce)
                            {
                                string message = $"Could not copy file {tempFile.Path} to {outputFile} for merged LAS generation";
                                Drone2MapLogger.Error(ce, nameof(OMMergedLasOutput), nameof(CopySourceOutputFileAsync));
                                Drone2MapLogger.Error(message, nameof(OMMergedLasOutput), nameof(CopySourceOutputFileAsync));
                                // The failure goes to both the application log and the project's
                                // processing log, so the user sees it as well.
                                project.Log(message, ProjectWorkflowCategory.Processing, ProjectLogLevel.Basic, MessageType.Error);       
                            }
                        }


                    }
                }
            }
            // Stays false unless the tool ran and every rename succeeded.
            return success;
        }

        /// <summary>
        /// Builds a one-entry list for the 3d.TileLas tool. The source may be a file or a
        /// directory. If it is neither, the error is logged, and also written to the project log
        /// when a project is given, and null is returned.
        /// </summary>
        protected IList<GPToolInfo> PrepareLasTileGpToolInfos(IDroneProject project, string sourceLasDataset, string outputLas)
        {
            List<GPToolInfo> infos = new List<GPToolInfo>();
            Drone2MapLogger.Debug($"PrepareLasToSlpkGpToolInfos starting for file {sourceLasDataset}");
            if (!File.Exists(sourceLasDataset) && !Directory.Exists(sourceLasDataset))
            {
                string message = $"Cannot create las point cloud. source las dataset {sourceLasDataset} does not exist";
                Drone2MapLogger.Error(message, nameof(OMMergedLasOutput), nameof(PrepareLasTileGpToolInfos));
                if(project != null)
                    project.Log(message, ProjectWorkflowCategory.Product, ProjectLogLevel.Basic, MessageType.Error);
                return null;
            }

            Drone2MapLogger.Debug($"PrepareLasTileGpToolInfos making value array");
            // Any exception here is swallowed, so the method then returns an empty list rather
            // than null.
            try
            {
                // Positional arguments: the input dataset, the output directory, and the base name
                // without extension, then "#" defaults for nine parameters. The next two
                // parameters both get the fixed value "80470 Meters", and a final "#" default
                // follows.
                var valueArray = Geoprocessing.MakeValueArray(sourceLasDataset, Path.GetDirectoryName(outputLas),
                    Path.GetFileNameWithoutExtension(outputLas), "#", "#", "#", "#", "#", "#", "#", "#", "#",
                    "80470 Meters", "80470 Meters", "#");
                Drone2MapLogger.Debug($"PrepareLasTileGpToolInfos value array {string.Join(",", valueArray)}");
                infos.Add(new GPToolInfo(GeoprocessingLabels.MergingLasTiles, "3d.TileLas",
                    ProjectWorkflowCategory.Product, valueArray,
                    ArcGIS.Desktop.Core.Geoprocessing.GPExecuteToolFlags.GPThread));
            }
            catch { }
            return infos;
        }

    }
}
