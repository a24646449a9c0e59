/*
 * Helpers for layer package thumbnails, geoprocessing error logging, browsing for a table, the
 * default selection brush and spotting backup projects. GetAlternateThumbnailPath builds a file
 * name in the temp folder from a package path. CacheGalleryItemThumbnail fills such a path from
 * the package's embedded thumbnail or, if the package can't be read, from a built-in image. The
 * remaining methods are independent of these two and of each other.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using static ArcGIS.Desktop.Framework.Utilities.EventLog;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using WPFHelper = ArcGIS.Desktop.Intelligence.Helpers.WPFHelper;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
    internal partial class ProHelper : ArcGIS.Desktop.Intelligence.Helpers.ProHelper
    {
        #region GetAlternateThumbnailPath

        /// <summary>
        /// GetAlternateThumbnailPath
        /// </summary>
        /// <param name="layerPackageFullPath"></param>
        /// <returns></returns>
        public static string GetAlternateThumbnailPath(string layerPackageFullPath)
        {
            // Path.GetTempPath ends with a separator, so the file name is appended directly. For
            // example, "C:\Data\pkg.lpkx" gives "C~_Data_pkg.lpkx.png" inside the temp folder, one
            // name per package path. An empty string is returned if the temp folder is missing.
            string tempDir = Path.GetTempPath();
            // FAIL
            if (!Directory.Exists(tempDir))
            {
                return "";
            }
            string thumbFileName = layerPackageFullPath.Replace(":", "~").Replace(@"\", "_") + ".png";

            // SUCCESS
            return tempDir + thumbFileName;
        }

        #endregion

        #region Cache Gallery Item Thumbnails

        /// <summary>
        /// CacheGalleryItemThumbnail
        /// </summary>
        /// <param name="layerPackageFullPath"></param>
        /// <param name="cachedFileFullPath"></param>
        /// <returns></returns>
        public static string CacheGalleryItemThumbnail(string layerPackageFullPath, string cachedFileFullPath)
        {
            // Every exit returns cachedFileFullPath unchanged, so callers can't tell from the
            // result whether a file was written. Blank inputs return at once without touching the
            // disk.
            if (string.IsNullOrWhiteSpace(layerPackageFullPath)) { return cachedFileFullPath; }
            if (string.IsNullOrWhiteSpace(cachedFileFullPath)) { return cachedFileFullPath; }
            bool bRet = false;
            try
            {
                using (System.IO.Compression.ZipArchive zip = System.IO.Compression.ZipFile.OpenRead(layerPackageFullPath))
                {
                    System.IO.Compression.ZipArchiveEntry zae = zip.GetEntry("esriinfo/thumbnail/thumbnail.png");
                    if (zae != null)
                    {
                        // ExtractToFile overwrites any existing file, so caching the same package
                        // again keeps its own thumbnail.
                        zae.ExtractToFile(cachedFileFullPath, true);
                    }
                    else
                    {
                        // A readable package with no thumbnail entry returns here, which skips the
                        // built-in fallback image below; only a failure to open or extract the
                        // package reaches it.
                        return cachedFileFullPath;
                    }
                }

                bRet = true;
            }
            catch (Exception)
            {
                ModuleICAP.Instance.EventLogger.EventLogWrite(EventType.Information, $"Unable to extract thumbnail from {layerPackageFullPath}.");
            }

            // SUCCESS
            if (bRet)
            {
                return cachedFileFullPath;
            }

            // A FINAL SECOND CHANCE ATTEMPT

            try
            {
                // LOAD THE URI
                BitmapImage bi = new BitmapImage(new Uri("pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/BusinessAnalystCircle32.png"));
                if (bi != null)
                {
                    // The fallback image is re-encoded as PNG, and FileMode.Create replaces any
                    // older or partial file at the cache path; a failure here is only logged.
                    var encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(bi));
                    using (var fileStream = new System.IO.FileStream(cachedFileFullPath, System.IO.FileMode.Create))
                    {
                        encoder.Save(fileStream);
                    }
                }
                else
                {
                    return cachedFileFullPath;
                }
            }
            catch (Exception)
            {
                ModuleICAP.Instance.EventLogger.EventLogWrite(EventType.Information, $"Unable to load default thumbnail layer package gallery item.");
            }

            // SUCCESS
            return cachedFileFullPath;
        }

        #endregion

        /// <summary>
        /// Logs a GP failed result
        /// </summary>
        /// <param name="result"></param>
        /// <param name="sb"></param>
        /// <returns></returns>
        public static string LogGPFailedResult(IGPResult result, StringBuilder sb)
        {
            // The caller's builder is appended to, not cleared, so any text already in sb is part
            // of the logged and returned message. The error code line comes first, then the error
            // messages, then all messages.
            sb.AppendLine($"ErrorCode : {result.ErrorCode}");

            foreach (IGPMessage error in result.ErrorMessages)
            {
                sb.AppendLine($"{error.ErrorCode} {error.Text}");
            }

            foreach (IGPMessage message in result.Messages)
            {
                sb.AppendLine($"{message.ErrorCode} {message.Text}");
            }
            string msg = sb.ToString();
            ModuleICAP.Instance.EventLogger.EventLogWrite(EventType.Error, msg, detailed: true);
            return msg;
        }

        #region BrowseForTable

        /// <summary>
        /// This creates an open dialog and returns an item only if there's one item in the items proerty
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public static Task<Item> BrowseForTable(string filter, string path = null)
        {
            try
            {
                // With a blank path or one that is not an existing directory, the dialog opens at
                // Documents\ArcGIS\Projects. Otherwise it opens at the part of path before its
                // last backslash, so "C:\Data\Tables" opens at "C:\Data".
                var dlg = new ArcGIS.Desktop.Catalog.OpenItemDialog
                {
                    Title = Properties.Resources.CaptionBrowseDialogInputFeatures,
                    InitialLocation = (string.IsNullOrWhiteSpace(path) || !Directory.Exists(path)) ? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                        @"ArcGIS", @"Projects") : path.Substring(0, path.LastIndexOf("\\")),
                    Filter = filter,
                    MultiSelect = false,
                };

                var result = dlg.ShowDialog();
                if (result.GetValueOrDefault())
                {
                    // The dialog is modal, so the task is already complete when it is returned.
                    // With MultiSelect off this is the one chosen item, and Cancel falls through
                    // to a null result.
                    return Task.FromResult(dlg.Items.FirstOrDefault());
                }
            }
            catch (Exception ex)
            {
                // Errors are shown to the user and logged, and the method then returns a null item
                // instead of throwing.
                MessageBox.Show(string.Format(LocalResources.AlertsAndConditionsRes.ProHelper_BrowseForTable_Error, ex));
                ModuleICAP.Instance.EventLogger.EventLogWrite(EventType.Error, $"filter : {filter}, path : {path}, msg : {ex.Message}");
            }
            return Task.FromResult<Item>(null);
        }

        #endregion

        #region GetDefaultSelectionColorAsBrush

        /// <summary>
        /// Returns the default selection color as a frozen brush
        /// </summary>
        /// <returns></returns>
        internal static Brush GetDefaultSelectionColorAsBrush()
        {
            // A frozen brush cannot be changed and can be used from threads other than the one
            // that created it.
            return WPFHelper.GetSolidColorBrushAsFrozen(ModuleICAP.Instance.DefaultColor);
        }

        #endregion

        #region IsProjectEventFromBackup

        /// <summary>
        /// Determines whether the project event is a from a backup project file
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        internal static bool IsProjectEventFromBackup(ProjectEventArgs args)
        {
            if (args == null) { return false; }
            // The event's ProjectPath is preferred, and the project's PhysicalPath is used when it
            // is blank; with neither, the event is not treated as coming from a backup.
            var projPath = (!string.IsNullOrWhiteSpace(args.ProjectPath)) ? args.ProjectPath : args.Project?.PhysicalPath;
            if (string.IsNullOrWhiteSpace(projPath)) { return false; }
            // The check is a case-sensitive substring match, so "C:\Proj\.backups\a.aprx" gives
            // true but "C:\Proj\.Backups\a.aprx" gives false.
            return projPath.Contains(backupsFolder);
        }

        private const string backupsFolder = ".backups";

        #endregion
    }
}
