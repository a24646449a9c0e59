/*
 * Copies ground control point photo swatches from a user-chosen folder into the project's
 * per-point swatch folders. Browsing sets the input folder path. The path's setter rechecks that
 * the directory exists, and that check is what enables the OK command. On OK, each ground control
 * point gets a file name built from its name and, optionally, an extension. If that file is in the
 * input folder, it is copied under the project's swatch folder in a subfolder named for the
 * point's Id and registered on the point, unless the control point service says the photo already
 * exists. The import counts then pick which message to show and whether to save and close.
 */
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints
{
    /// <summary>
    /// Interaction logic for ImportControlPhotosView.xaml
    /// </summary>
    public partial class ImportControlPhotosView : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow
    {
        public ImportControlPhotosView()
        {
            InitializeComponent();
        }
    }

    internal class ImportControlPhotosViewModel : ViewModelBase, IDisposable
    {
        private string _gcpSwatchesInputFolderPath = string.Empty;
        private bool _isExtensionInLabel = true;
        private IDroneProject _project;
        private string _swatchExtension = string.Empty;
        private bool _hasValidSwatchDirectory = false;
        /// <summary>
        /// Static, so every instance of this view model shares it; a later dialog starts browsing
        /// in the folder chosen by an earlier one.
        /// </summary>
        protected static string _lastGcpSwatchesFolder = string.Empty;

        public IList<string> GcpPhotoExtensions => Drone2MapSettings.CommonImageExtensions;
        public RelayCommand OkCommand { get; private set; }

        public RelayCommand CancelCommand { get; private set; }

        public RelayCommand BrowseForGcpSwatchesFolderCommand { get; private set; }

        public ImportControlPhotosViewModel(IDroneProject project)
        {
            _project = project;
            // OK stays disabled until SyncHasSwatchDirectorySet has confirmed that the current
            // path is an existing directory.
            this.OkCommand = new RelayCommand(() => HandleImportControlPhotosAsync(),
                                              () => this._hasValidSwatchDirectory == true, true, true);
            this.CancelCommand = new RelayCommand(() => this.Close(), true);
            this.BrowseForGcpSwatchesFolderCommand = new RelayCommand(BrowseForGcpSwatchesFolder, true);
        }

        ~ImportControlPhotosViewModel()
        {
            Dispose();
        }

        public void Dispose()
        {
            this.OkCommand?.Disconnect();
            this.CancelCommand?.Disconnect();
            this.BrowseForGcpSwatchesFolderCommand?.Disconnect();

            this.BrowseForGcpSwatchesFolderCommand = null;
            this.OkCommand = null;
            this.CancelCommand = null;
        }

        public bool IsExtensionInLabel
        {
            get
            {
                return _isExtensionInLabel;
            }
            set
            {
                SetProperty(ref _isExtensionInLabel, value);
            }
        }

        public string SwatchExtension
        {
            get
            {
                // Falls back to "jpg" and writes it into the field directly, so no change
                // notification is raised for that default.
                if (string.IsNullOrWhiteSpace(_swatchExtension))
                    _swatchExtension = "jpg";

                return _swatchExtension;

            }
            set
            {
                SetProperty(ref _swatchExtension, value);
            }
        }

        public string GcpSwatchesInputFolderPath
        {
            get
            {
                return _gcpSwatchesInputFolderPath;
            }
            set
            {
                SetProperty(ref _gcpSwatchesInputFolderPath, value);
                // Revalidation runs after every assignment, including the empty string set when
                // browsing is cancelled, so the OK command's enabled state tracks the latest path.
                SyncHasSwatchDirectorySet();
            }
        }

        private void SyncHasSwatchDirectorySet()
        {
            // Cleared first so that an empty path, a missing directory or an exception during the
            // check all leave the flag false.
            _hasValidSwatchDirectory = false;
            try
            {
                if (!string.IsNullOrWhiteSpace(_gcpSwatchesInputFolderPath)
                    && System.IO.Directory.Exists(_gcpSwatchesInputFolderPath))
                {
                    _hasValidSwatchDirectory = true;
                }
            }
            catch
            {
            }
        }

        private void BrowseForGcpSwatchesFolder()
        {
            var browseTitle = Properties.Strings.BrowseForImageFolder;
            // Set up for choosing a single existing folder, not for saving.
            var browseDialog = new ArcGIS.Desktop.Internal.Core.BrowseEnvironment("esri_browseDialogFilters_folders")
            {
                Title = browseTitle,
                IsSaveMode = false,
                IsMultipleSelect = false,
                SaveLocation = true
            };

            // The remembered folder is reused only if it still exists on disk.
            if (!string.IsNullOrWhiteSpace(_lastGcpSwatchesFolder)
                && System.IO.Directory.Exists(_lastGcpSwatchesFolder))
            {
                browseDialog.InitialLocation = _lastGcpSwatchesFolder;
            }
            // The project home folder is used only when no remembered last folder is available.
            else if (ArcGIS.Desktop.Core.Project.Current is { } && !string.IsNullOrWhiteSpace(ArcGIS.Desktop.Core.Project.Current.HomeFolderPath))
            {
                browseDialog.InitialLocation = ArcGIS.Desktop.Core.Project.Current.HomeFolderPath;
            }

            ArcGIS.Desktop.Internal.Core.BrowseDialog.ShowDialog(browseDialog);
            var item = browseDialog.SelectedItems?.FirstOrDefault();
            // Directory.Exists returns false for a null path, so a cancelled dialog or an empty
            // selection lands in the else branch and clears the input path.
            if (System.IO.Directory.Exists(item?.Path))
            {
                try
                {
                    _lastGcpSwatchesFolder = item.Path;
                    // Assigning through the property rather than the field triggers revalidation
                    // and change notification.
                    GcpSwatchesInputFolderPath = item.Path;
                }
                catch
                {
                }
            }
            else
            {
                GcpSwatchesInputFolderPath = string.Empty;
            }
        }

        public Task HandleImportControlPhotosAsync()
        {
            int countImported = 0;
            int countAlreadyExists = 0;
            int countFound = 0;

            try
            {
                // Rechecked here because the folder may have been deleted or renamed since it was
                // selected.
                SyncHasSwatchDirectorySet();
                // Because the SwatchExtension getter never returns blank, the condition's second
                // test is false and this always yields ".".
                var extensionString = (!IsExtensionInLabel && string.IsNullOrWhiteSpace(SwatchExtension)) ? string.Empty : ".";
                if (_hasValidSwatchDirectory)
                {
                    //Add files to photos collection (copy from source, if they match the "gcp" pattern)
                    foreach (var pt in _project.ControlPointCollection.Points)
                    {
                        if (pt is GroundControlPoint gcp)
                        {
                            // Each point gets its own subfolder under the project's swatch folder,
                            // named by its Id.
                            var targetImageDir = System.IO.Path.Combine(_project.GcpSwatchesFolder, pt.Id);
                            // For example, a point named GCP1 gives "GCP1.jpg" when
                            // IsExtensionInLabel is false and SwatchExtension is "jpg". When
                            // IsExtensionInLabel is true, the name is used unchanged, since it is
                            // expected to already carry its extension.
                            var pattern = System.IO.Path.Combine(GcpSwatchesInputFolderPath, IsExtensionInLabel
                                ? gcp.Name : gcp.Name + extensionString + SwatchExtension);
                            if (System.IO.File.Exists(pattern))
                            {
                                ++countFound;
                                // Create the ControlPhotos directory and copy the file to it.
                                try
                                {
                                    FileSystem.FileUtils.Instance.EnsureDirectoryExists(targetImageDir);
                                    // If the folder still does not exist after the ensure call,
                                    // the point is skipped without counting as imported or already
                                    // present.
                                    if (!System.IO.Directory.Exists(targetImageDir))
                                    {
                                        continue;
                                    }
                                    // Checked before copying so a photo the point already has is
                                    // counted separately and is not copied again.
                                    if (Drone2MapModule.Instance.WorkspaceEngineInterface.ControlPointService
                                        .ControlPhotoExistsForControPoint(pattern, gcp))
                                    {
                                        ++countAlreadyExists;
                                        continue;
                                    }
                                    var targetPath = System.IO.Path.Combine(targetImageDir, System.IO.Path.GetFileName(pattern));
                                    // Overwrites any file of the same name already in the target
                                    // folder.
                                    System.IO.File.Copy(pattern, targetPath, true);
                                    // The point records the path of the project copy, not the
                                    // source file.
                                    gcp.AddImageSwatch(targetPath);
                                    ++countImported;
                                }
                                catch (Exception e)
                                {
                                    Logging.Drone2MapLogger.Error(e, "ImportControlPhotosViewModel",
                                        nameof(HandleImportControlPhotosAsync));
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logging.Drone2MapLogger.Error(e, "ImportControlPhotosViewModel",
                    nameof(HandleImportControlPhotosAsync));
            }

            // With 3 photos found and 3 already present, the second branch shows the "already
            // exist" warning. With 3 found, 2 already present and 0 imported (for example because
            // of per-point errors), the final "not found" message is shown. Any successful import
            // takes the first branch.
            if (countImported > 0)
            {
                ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(Properties.Strings.ControlPhotosSuccessfullyImported, Properties.Strings.ImportControlPhotos,
                    MessageBoxButton.OK, MessageBoxImage.Information);
                // Ground control is saved only when something was imported. Only this branch
                // closes the dialog, so after a warning the user can pick another folder.
                _project.SaveGroundControl();
                Close();
            }
            else if (countAlreadyExists > 0
                && countFound == countAlreadyExists)
            {
                ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(Properties.Messages.ControlPhotosAlreadyExistInProject,
                            Properties.Strings.ImportControlPhotos, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {
                ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(Properties.Messages.NoControlPhotosWereFoundInTheSpecifiedDirectory,
                            Properties.Strings.ImportControlPhotos, MessageBoxButton.OK, MessageBoxImage.Warning);
            }

            // All work runs synchronously on the calling thread; the task is returned already
            // completed.
            return Task.CompletedTask;
        }

        private void Close()
        {
            // If no parenting window is found, nothing is closed.
            ArcGIS.Desktop.Internal.Framework.DialogManager.FindParentingWindow(this)?.Close();
        }

    }
}
