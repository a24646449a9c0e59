/*
 * Provides one shared instance that turns folders of LAS or LAZ point files into LAS datasets,
 * using the conversion.ConvertLas geoprocessing tool run through the project.
 * ConvertLasToLasDataset empties the output file's folder and stages the points in a temp
 * directory, decompressing LAZ through ConvertLazToLas or copying plain LAS. It then builds the
 * dataset in that temp directory. ConvertSourceToOutput empties the same kind of folder and calls
 * ConvertLas to write points and dataset straight into it. Both public methods return the folder
 * holding the result, or an empty string on any failure.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Interfaces;
using ArcGIS.Desktop.Drone2Map.Project.Model;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Service;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json;
using FieldDescription = ArcGIS.Core.Data.DDL.FieldDescription;
using MapView = ArcGIS.Desktop.Mapping.MapView;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
    internal class OMLasConversionSupport
    {
        #region Singleton implementation
        /// <summary>
        /// Lazy creates the instance on first access to Instance, in its default thread-safe mode,
        /// so only one instance is ever built.
        /// </summary>
        private static readonly Lazy<OMLasConversionSupport> _instance = new Lazy<OMLasConversionSupport>(() => new OMLasConversionSupport());

        internal static OMLasConversionSupport Instance => _instance.Value;
        private OMLasConversionSupport()
        { }
        #endregion

        /// <summary>
        /// Returns the temp directory holding the dataset, not the folder of outputFile; only the
        /// file name of outputFile is used.
        /// </summary>
        public async Task<string> ConvertLasToLasDataset(IDroneProject project, IProjectOutput output, string sourceFolder, string outputFile)
        {
            // Returns an empty string unless project is an IGeoprocessingProject, outputFile is
            // non-blank and sourceFolder exists.
            if (project == null || string.IsNullOrWhiteSpace(outputFile) || !Directory.Exists(sourceFolder) || project is not IGeoprocessingProject geoprocessingProject)
                return string.Empty;

            try
            {
                //first we clear pre-existing files from the destination directory
                var tempDir = Drone2MapModule.Instance.GetEmptyTempDirectory(true);
                // Only top-level files are deleted and subfolders remain. A failed delete is
                // logged, and conversion continues.
                var destDirectory = Path.GetDirectoryName(outputFile);
                if (Directory.Exists(destDirectory))
                {
                    try
                    {
                        foreach (var file in Directory.GetFiles(destDirectory))
                        {
                            File.Delete(file);
                        }
                    }
                    catch (Exception ex)
                    { 
                        Drone2MapLogger.Error(ex, nameof(OMLasConversionSupport), nameof(ConvertLasToLasDataset));
                    }                    
                }
                // If the source folder holds no LAS or LAZ related files, the method returns an
                // empty string.
                var files = FileUtils.Instance.GetLasAndLazRelatedFilesInFolder(sourceFolder);
                if (!files.Any())
                    return string.Empty;

                //if no laz files then just copy the las files
                if (files.FirstOrDefault(x => x.EndsWith(".laz", StringComparison.OrdinalIgnoreCase)) == null)
                {
                    // Reached only when no file ends in .laz, compared case-insensitively. Every
                    // listed file is then copied into the temp directory under its own name.
                    foreach (var file in files)
                    {
                        OutputProductUtils.Instance.CopyFile(file, Path.Combine(tempDir, Path.GetFileName(file)), true);
                    }
                }
                else 
                {
                    //starting point is LAZ (our output format if 3DL is selected), we expand (decompress) that data based on LAZ/LAS CRS
                    if (!await ConvertLazToLas(geoprocessingProject, sourceFolder, tempDir))
                        return string.Empty;
                }
                // For example, outputFile C:\out\points.lasd gives points.lasd, and the dataset is
                // created in tempDir under that name.
                var outputFileName = Path.GetFileName(outputFile);
                if (await OutputProductUtils.Instance.CreateLasDataset(geoprocessingProject, tempDir, outputFileName))
                {
                    // A false result from CreateLasDataset falls through to the empty-string
                    // return.
                    return tempDir;
                }
            }
            catch (Exception e)
            {
                Drone2MapLogger.Error(e, nameof(OM3DLasPointCloudOutput), nameof(ConvertLasToLasDataset));
            }
            return string.Empty;
        }

        public async Task<string> ConvertSourceToOutput(IDroneProject project, IProjectOutput output, string sourceFolder, string outputFile, string compression)
        {
            Drone2MapLogger.Debug("ZLasOutput CopySourceOutputFileAsync");
            // Same guard as ConvertLasToLasDataset: an empty string unless project supports
            // geoprocessing, outputFile is non-blank and sourceFolder exists.
            if (project == null || string.IsNullOrWhiteSpace(outputFile) || !Directory.Exists(sourceFolder) || project is not IGeoprocessingProject geoprocessingProject)
                return string.Empty;

            try
            {
                //clear files from output folder first
                var outputDirectory = Path.GetDirectoryName(outputFile);
                if (Directory.Exists(outputDirectory))
                {
                    try
                    {
                        // Non-recursive. Delete failures are logged, and conversion still writes
                        // into this directory.
                        foreach (var file in Directory.GetFiles(outputDirectory))
                        {
                            File.Delete(file);
                        }
                    }
                    catch (Exception ex)
                    {
                        Drone2MapLogger.Error(ex, nameof(OMLasConversionSupport), nameof(ConvertSourceToOutput));
                    }
                }
                // For C:\out\points.lasd, points are written to C:\out and the dataset is named
                // points.lasd there. C:\out is also the path returned on success.
                var outputFileName = Path.GetFileName(outputFile);
                if (await Instance.ConvertLas(geoprocessingProject, sourceFolder, outputDirectory, outputFileName, compression))
                {
                    return outputDirectory;
                }
            }
            catch (Exception e)
            {
                Drone2MapLogger.Error(e, nameof(OM3DLasPointCloudOutput), nameof(ConvertSourceToOutput));
            }
            return string.Empty;
        }

        /// <summary>
        /// Succeeds only for DroneProject instances; any other IGeoprocessingProject gets false
        /// without running the tool.
        /// </summary>
        internal async Task<bool> ConvertLazToLas(IGeoprocessingProject project, string sourceLazDir, string outDirectory)
        {
            if (project is not DroneProject p)
                return false;

            try
            {
                // Arguments are the LAZ source folder, the target folder, SAME_AS_INPUT, "#" for
                // the next two parameters so they take tool defaults, and REARRANGE_POINTS. No LAS
                // dataset path is passed here.
                var args = Geoprocessing.MakeValueArray(sourceLazDir, outDirectory, "SAME_AS_INPUT", "#", "#", "REARRANGE_POINTS");
                GPToolInfo convLas = new GPToolInfo(GeoprocessingLabels.ConvertLAS, "conversion.ConvertLas", ProjectWorkflowCategory.Product, args);
                // Returns the tool result's Success flag; exceptions are logged and turned into
                // false.
                return (await project.ExecuteGPToolAsync(convLas)).Success;
            }
            catch (Exception e)
            {
                Drone2MapLogger.Error(e, nameof(OMLasConversionSupport), nameof(ConvertLazToLas));
            }
            return false;
        }

        /// <summary>
        /// Unlike ConvertLazToLas, any non-null project is accepted. The caller's compression value
        /// and an output LAS dataset path are passed, so one tool run writes both the points and
        /// the dataset.
        /// </summary>
        internal async Task<bool> ConvertLas(IGeoprocessingProject project, string sourceLasDir, string outDirectory, string lasdFileName, string compression)
        {
            if (project == null)
                return false;

            try
            {
                var outLasdFile = Path.Combine(outDirectory, lasdFileName);
                // outLasdFile joins outDirectory and lasdFileName; for example, C:\out and
                // points.lasd give C:\out\points.lasd.
                var args = Geoprocessing.MakeValueArray(sourceLasDir, outDirectory, "SAME_AS_INPUT", "#", compression, "REARRANGE_POINTS", outLasdFile);
                GPToolInfo convLas = new GPToolInfo(GeoprocessingLabels.ConvertLAS, "conversion.ConvertLas", ProjectWorkflowCategory.Product, args);
                return (await project.ExecuteGPToolAsync(convLas)).Success;
            }
            catch (Exception e)
            {
                Drone2MapLogger.Error(e, nameof(OMLasConversionSupport), nameof(ConvertLas));
            }
            return false;
        }
    }
}
