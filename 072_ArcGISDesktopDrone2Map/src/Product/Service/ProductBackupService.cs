using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.Product.Service
{
    /// <summary>
    /// Keeps copies of products before they are removed or replaced: in the project's backup folder
    /// (or the folder an output names for its backups), in a folder of the given name or of the
    /// time of the backup.
    /// </summary>
    internal class ProductBackupService
    {
        public static ProductBackupService Instance { get; } = new ProductBackupService();

        /// <summary>
        /// Copies the output and its auxiliary files to the backup folder; false when the output had
        /// nothing on disk or outputs of its kind are not backed up.
        /// </summary>
        public Task<bool> BackupOutputAsync(IDroneProject project, IProjectOutput output, bool onlyAuxFiles = false, string backupFolderName = null)
        {
            return Task.Run(() =>
            {
                if (project == null || output == null || output.HasFlag(ProjectOutputFlags.BlockBackups)
                    || (output as ProjectOutput)?.BackupType == BackupType.SkipBackup)
                    return false;
                onlyAuxFiles |= output.HasFlag(ProjectOutputFlags.BackupOnlyAuxFiles);
                var root = (output as ICustomBackupDirectoryOutput)?.GetBackupDirectory(project);
                if (string.IsNullOrWhiteSpace(root))
                    root = Path.Combine(project.ProductsFolder, Constants.c_FolderBackup);
                var folder = Path.Combine(root, string.IsNullOrWhiteSpace(backupFolderName) ? DateTime.Now.ToString("yyyyMMdd_HHmmss") : backupFolderName, output.Type.ToString());
                var paths = (onlyAuxFiles ? Enumerable.Empty<string>() : new[] { output.OutputPath }).Concat(output.AuxFiles ?? Enumerable.Empty<string>())
                    .Where(x => !string.IsNullOrWhiteSpace(x) && (File.Exists(x) || Directory.Exists(x))).ToList();
                if (paths.Count == 0)
                    return false;
                try
                {
                    Directory.CreateDirectory(folder);
                    foreach (var path in paths)
                        Copy(path, Path.Combine(folder, Path.GetFileName(path.TrimEnd('\\', '/'))));
                    D2MOutputProductBackedUpEvent.Publish(project, output);
                    return true;
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    Drone2MapLogger.Error(ex, nameof(ProductBackupService), nameof(BackupOutputAsync));
                    return false;
                }
            });
        }

        private static void Copy(string source, string target)
        {
            if (File.Exists(source))
            {
                File.Copy(source, target, true);
                return;
            }
            Directory.CreateDirectory(target);
            foreach (var file in Directory.GetFiles(source))
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            foreach (var directory in Directory.GetDirectories(source))
                Copy(directory, Path.Combine(target, Path.GetFileName(directory)));
        }
    }
}
