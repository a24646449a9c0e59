/*
 * The exported mosaic items table, a ".csv" file of type MosaicItemImages that keeps no
 * project-name prefix and is never backed up.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
    internal class OMMosaicItemImagesExportOutput : ProjectOutput, IManagedInternalOutput
    {
        internal OMMosaicItemImagesExportOutput()
        {
            DefaultExtension = ".csv";
            PrependProjectNameToOutput = false;
            Label = OutputName = OutputProductNames.Export;
            Type = ProjectProductTypeEnum.MosaicItemImages;
            DataType = ProjectProductDataTypeEnum.File;
            BackupType = BackupType.SkipBackup;
        }

        protected override Task<bool> CopyToAsync(IDroneProject droneProject, bool overwrite = true,
            bool deleteSource = false)
        {
            // Used in place: OutputPath becomes the source path, and the result is true only if a
            // file exists there.
            OutputPath = SourceProductPath;
            return Task.FromResult(File.Exists(OutputPath));
        }

        public override Task DeleteFromDiskAsync(IDroneProject project)
        {
            try
            {
                string outputDirectory = Path.GetDirectoryName(OutputPath);
                // Removes the whole folder containing OutputPath, not just the file, when
                // IsDirectoryDeleteSafe allows it. Exceptions are logged rather than thrown, so
                // callers always get a completed task.
                if (IsDirectoryDeleteSafe(project, outputDirectory))
                    Directory.Delete(outputDirectory, true);
            }
            catch (Exception exception)
            {
                Drone2MapLogger.Error(exception, this, nameof(DeleteFromDiskAsync));
            }

            return Task.FromResult(true);
        }
    }
}
