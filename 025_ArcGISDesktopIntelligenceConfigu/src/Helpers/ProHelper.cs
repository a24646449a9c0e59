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
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
    /// <summary>
    /// Project, map and UI helpers shared by the add-in.
    /// </summary>
    internal class ProHelper
    {
        #region PromptUserWithWarningAndAskToProceed

        /// <summary>
        /// Prompts the user for a warning and whether they want to proceed
        /// </summary>
        /// <param name="msgBox">This is intentionally a delegate to an Interface, not a static class. This means that MapView + MessageBox can simply DI the static helper and it will actually work at runtime. Whereas for XAML preview it won't work at design time but then the real values will be supplied at runtime.</param>
        /// <param name="noRemind">This is a default 'Don't remind me' we can pass when we call the message box.</param>
        /// <returns>Returns true if yes</returns>
        public static bool PromptUserWithWarningAndAskToProceed(ArcGIS.Desktop.Intelligence.Configuration.Interfaces.IMessageBox msgBox, ref bool noRemind)
        {
            if (msgBox == null) { throw new NullReferenceException(); }
            // SUCCESS
            return (msgBox.ShowWithCheckBox(ref noRemind, Properties.Resources.MsgDontRemindMe ?? "") == System.Windows.MessageBoxResult.Yes);
        }

        #endregion

        #region GetAlternateThumbnailPath

        /// <summary>
        /// GetAlternateThumbnailPath
        /// </summary>
        /// <param name="layerPackageFullPath"></param>
        /// <returns></returns>
        public static string GetAlternateThumbnailPath(string layerPackageFullPath)
        {
            string tempDir = Path.GetTempPath();
            // FAIL
            if (!Directory.Exists(tempDir))
            {
                return "";
            }
            // The package path is turned into a flat file name. For example, C:\a\b.lpkx becomes
            // C~_a_b.lpkx.png in the temp folder.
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
            // If either path is blank, nothing is written and the cache path is returned
            // unchanged.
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
                        // ExtractToFile does not overwrite. If the file already exists, it throws,
                        // and the catch below then writes the fallback image.
                        zae.ExtractToFile(cachedFileFullPath);
                    }
                    else
                    {
                        // A package without the thumbnail entry returns without writing anything,
                        // so the fallback image is not used in this case.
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
                    var encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(bi));
                    // FileMode.Create overwrites any existing file with the fallback image.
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

        #region GetMapsFromMapPanes

        /// <summary>
        /// NOTE: This returns ALL the mapviews open - but only one map. If we support multiple mapviews of the same map we need to do more work here.
        /// </summary>
        public static IEnumerable<Map> GetMapsFromMapPanes()
        {
            // Panes are grouped by map URI, so several views of one map produce that map only
            // once.
            IEnumerable<IMapPane> panes = FrameworkApplication.Panes.OfType<IMapPane>().Where(p => { return (p.MapView?.Map != null); })
                                                                        .GroupBy(mp => mp.MapView.Map.URI)
                                                                        .Select(grp => grp.FirstOrDefault());

            foreach (IMapPane mp in panes)
            {
                if (mp?.MapView?.Map != null)
                {
                    {
                        yield return mp.MapView.Map;
                    }
                }
            }
        }

        #endregion

        #region NonAwaitCall

        /// <summary>
        /// The placeholders take the caller's member name, file and line, in that order.
        /// </summary>
        private const string NonAwaitExceptionString = "Exception while waiting for a Task to complete. Caller: {0}, File: {1}, Line: {2}. See the inner exception for additional information.";
        /// <summary>
        /// Provides a means for calling the method but not awaiting the completion.
        /// Similarly, if we need to pass through an action to do afterwards.
        /// </summary>
        /// <param name="function">The Task we're calling</param>
        /// <param name="afterwards">Any Action to be done afterwards</param>
        public async static void NonAwaitCall(Func<Task> function, Action afterwards = null,
        [CallerMemberName] string callerName = "",
        [CallerFilePath] string callerFile = "",
        [CallerLineNumber] int callerLine = 0)
        {
            try
            {
                if (function != null)
                {
                    // A function that returns a null Task is treated as completed.
                    var _task = function();
                    if (_task != null)
                    {
                        await _task;
                    }
                }
            }
            catch (Exception e)
            {
                // Rethrowing to embed info about actual awaitee that failed, including the awaitee's caller info if it was itself an ICAP NonAwaitCall
                throw new Exception(string.Format(NonAwaitExceptionString, callerName, callerFile, callerLine), e);
            }
            finally
            {
                if (afterwards != null)
                {
                    // This runs after both success and failure. If it throws, that exception
                    // replaces the wrapped one.
                    afterwards();
                }
            }
        }

        /// <summary>
        /// Provides a means for calling the method but not awaiting the completion.
        /// Similarly, if we need to pass through an action to do afterwards.
        /// </summary>
        /// <param name="task">The Task we're calling</param>
        /// <param name="afterwards">Any Action to be done afterwards</param>
        public async static void NonAwaitCall(Task task, Action afterwards = null,
        [CallerMemberName] string callerName = "",
        [CallerFilePath] string callerFile = "",
        [CallerLineNumber] int callerLine = 0)
        {
            try
            {
                if (task != null)
                {
                    await task;
                }
            }
            catch (Exception e)
            {
                // Rethrowing to embed info about actual awaitee that failed, including the awaitee's caller info if it was itself an ICAP NonAwaitCall
                throw new Exception(string.Format(NonAwaitExceptionString, callerName, callerFile, callerLine), e);
            }
            finally
            {
                if (afterwards != null)
                {
                    afterwards();
                }
            }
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
            // sb is appended to, not cleared, so any text already in it is logged and returned as
            // well.
            sb.AppendLine($"ErrorCode : {result.ErrorCode}");

            foreach (IGPMessage error in result.ErrorMessages)
            {
                sb.AppendLine($"{error.ErrorCode} {error.Text}");
            }

            // General messages are logged after the error messages, so errors may appear twice if
            // the result includes them in Messages.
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
                    // MultiSelect is off, so at most one item is returned. If the dialog is
                    // cancelled, the result is null.
                    return Task.FromResult(dlg.Items.FirstOrDefault());
                }
            }
            catch (Exception ex)
            {
                // Errors are shown to the user and logged, and the method returns null instead of
                // throwing.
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
            var projPath = (!string.IsNullOrWhiteSpace(args.ProjectPath)) ? args.ProjectPath : args.Project?.PhysicalPath;
            if (string.IsNullOrWhiteSpace(projPath)) { return false; }
            // This is a plain substring test, so any path containing ".backups" anywhere counts as
            // a backup.
            return projPath.Contains(backupsFolder);
        }

        private const string backupsFolder = ".backups";

        #endregion
    }
}
