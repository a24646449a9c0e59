/*
 * Collects a name and a location for a deep learning model. The location may be a local .dlpk file
 * or a portal item URL. CanAdd is AddCmd's enable check, and it parses the path. For a non-file
 * URI it pulls out an item id and rewrites ModelPath to the portal's sharing REST item address.
 * InvokeAdd only sets DialogResult to true. BrowseCmd opens a .dlpk file browser and copies the
 * chosen file's full path into ModelPath.
 */
using System;
using System.Linq.Expressions;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.MotionImagery.LocalResources;
using System.IO;
using System.Web;

namespace ArcGIS.Desktop.Internal.MotionImagery.ObjectTracking
{
    internal class AddDLMFromPathViewModel : ViewModelBase
    {
        private bool? _dialogResult;
        private string _modelName = "";
        private string _modelpath = "";

        /// <summary>
        /// Set by CanAdd as a side effect: the portal item id parsed from ModelPath, or empty for
        /// file paths and unparsable input.
        /// </summary>
        public string PortalItem { get; protected set; } = string.Empty;

        public AddDLMFromPathViewModel()
        {
            // Browsing is always allowed.
            BrowseCmd = new RelayCommand(InvokeBrowse, () => true);
            // CanAdd runs each time the command's enable state is queried, so it also refreshes
            // PortalItem and may rewrite ModelPath.
            AddCmd = new RelayCommand(InvokeAdd, CanAdd);
        }

        public string ModelName
        {
            get => _modelName;
            set => SetProperty(ref _modelName, value, () => ModelName);
        }

        public string ModelPath
        {
            get => _modelpath;
            set => SetProperty(ref _modelpath, value, () => ModelPath);
        }

        public bool? DialogResult
        {
            get => _dialogResult;
            set => SetProperty(ref _dialogResult, value, () => DialogResult);
        }

        #region Add DLM

        public RelayCommand AddCmd { get; private set; }

        private void InvokeAdd()
        {
            // No checks here; AddCmd runs only once CanAdd has returned true.
            DialogResult = true;
        }

        private bool CanAdd()
        {
            // Reset first so an id from an earlier path never counts for the current one.
            PortalItem = string.Empty;
            try
            {
                // A relative or empty path throws here and the catch returns false; a rooted
                // Windows path such as C:\m.dlpk parses as a file URI and skips the portal branch.
                Uri modelData = new Uri(ModelPath);
                if(!modelData.IsFile)
                {
                    PortalItem = HttpUtility.ParseQueryString(modelData.Query).Get("id");
                    if (string.IsNullOrEmpty(PortalItem))
                    {
                        var segments = modelData.Segments;
                        // Fallback: for /sharing/rest/content/items/abc/ the segments end in
                        // "items/" then "abc/", so the id becomes abc once the slash is trimmed;
                        // starting at 1 keeps i-1 in range.
                        for (int i = 1; i < segments.Length; i++)
                        {
                            if(segments[i-1] == "items/")
                            {
                                PortalItem = segments[i].TrimEnd('/');
                                break;
                            }
                        }
                    }
                    if(!string.IsNullOrEmpty(PortalItem))
                    {
                        // Only the scheme, host and id are kept, so a port or other path parts are
                        // not carried over. Running CanAdd on the rewritten URL finds the same id
                        // through its items/ segment, so the rewrite is stable.
                        ModelPath = $"{modelData.Scheme}://{modelData.Host}/sharing/rest/content/items/{PortalItem}";
                    }
                }
                // A portal item needs a name and an id; a local path must also exist on disk.
                return !string.IsNullOrEmpty(ModelName)
                    && !string.IsNullOrEmpty(ModelPath)
                    && (!string.IsNullOrEmpty(PortalItem) || File.Exists(ModelPath));
            }
            catch
            {
                // Any parsing failure, such as an empty ModelPath, disables the command.
                return false;
            }
        }

        #endregion

        #region Browse

        public RelayCommand BrowseCmd { get; private set; }

        /// <summary>
        /// Loops until the user picks a file whose name passes Utilities.IsValidName or cancels. An
        /// invalid name shows an error and reopens the browser. Cancel returns an empty string, and
        /// a valid pick returns SelectedText.
        /// </summary>
        private static string BrowseToFileName(BrowseEnvironment browseEnvironment)
        {
            string fileName = null;
            while (fileName == null)
            {
                if (BrowseDialog.ShowDialog(browseEnvironment).Value)
                {
                    string outputName = Path.GetFileNameWithoutExtension(browseEnvironment.SelectedText);
                    if (Utilities.IsValidName(outputName, true))
                    {
                        fileName = browseEnvironment.SelectedText;
                    }
                    else
                    {
                        DialogManager.ShowMessageBox(
                            ExceptionAndWarningRes.ExportPathError_Message_Invalid + ":" + outputName,
                            ExceptionAndWarningRes.ExportPathError_Title, System.Windows.MessageBoxButton.OK,
                            System.Windows.MessageBoxImage.Error);
                    }
                }
                else
                {
                    fileName = string.Empty;
                }
            }

            return fileName;
        }

        private void InvokeBrowse()
        {
            // Limits the browser to .dlpk files.
            BrowseProjectFilter browseFilter = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_browseFiles");
            browseFilter.BrowsingFilesMode = true;
            browseFilter.Name = "*.dlpk";
            browseFilter.FileExtension = "*.dlpk";
            browseFilter.BrowsingFilesMode = true;
            // A selection counts as an existing file only when it ends in .dlpk and is on disk.
            Func<string, bool> outputFileExists = (filepath) => filepath.EndsWith(".dlpk") && File.Exists(filepath);
            BrowseEnvironment browseEnvironment = new BrowseEnvironment(browseFilter)
            {
                Title = VideoObjectTrackingRes.Add + " " + VideoObjectTrackingRes.DeepLearningModel,
                InitialLocation = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
                IsMultipleSelect = false,
                OverwritePrompt = false,
                IsSaveMode = false,
                ActionButtonAltText = "Add",
                OutputFileExists = outputFileExists,
            };
            try
            {
                // Cancel leaves ModelPath unchanged.
                if (string.IsNullOrEmpty(BrowseToFileName(browseEnvironment)))
                    return;
                // Joins the browser's current folder and the selected name with a backslash,
                // giving a local path that CanAdd checks with File.Exists.
                ModelPath = $"{browseEnvironment.CurrentRootPath}\\{browseEnvironment.SelectedText}";
            }
            catch (Exception e)
            {
                // Exceptions from browsing go to Utilities.NotifyOnExportPathException instead of
                // leaving the command.
                Utilities.NotifyOnExportPathException(e);
            }
        }

        #endregion
    }
}
