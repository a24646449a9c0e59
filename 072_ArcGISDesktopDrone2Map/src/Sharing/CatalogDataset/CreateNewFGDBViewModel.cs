/*
 * Backs the dialog that creates a new file geodatabase. The user types a name and can browse to a
 * folder, and FGDBPath combines them as Folder\Name.gdb. Setting FGDBName cleans and validates it
 * again, and so does choosing a folder through BrowseToFolder. HandleOk checks the path length,
 * creates the geodatabase in a background task unless that folder already exists, and closes the
 * window. Cancel clears the name and sets IsCancelled so the opener ignores the result.
 */
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.UI;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using System;
using System.IO;
using System.Linq;
using System.Windows;

namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset
{
    internal class CreateNewFGDBViewModel : ArcGIS.Desktop.Framework.Contracts.ViewModelBase, IDisposable
    {
        private string _fgdbName;
        private bool _fgdbNameExists;
        private string _fgdbFolder;
        private bool _isWorking;

        private bool _fgdbNameValid = true;

        /// <summary>
        /// Shared by all instances; looked up once through ServiceManager on first use, then
        /// cached.
        /// </summary>
        static IProjectService _projectService;
        internal static IProjectService ProjectService
        {
            get
            {
                if (_projectService == null)
                    _projectService = ServiceManager.Find<IProjectService>();
                return _projectService;
            }
        }

        public RelayCommand OkCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }
        public RelayCommand BrowseToFolderCommand { get; set; }

        /// <summary>
        /// Computed on each read from FGDBFolder and FGDBName, e.g. folder C:\Data and name Survey
        /// give C:\Data\Survey.gdb.
        /// </summary>
        public string FGDBPath
        {
            get
            {
                return Path.Combine(this.FGDBFolder, this.FGDBName + ".gdb");
            }
        }

        public bool IsWorking
        {
            get
            {
                return _isWorking;
            }
            set
            {
                SetProperty(ref _isWorking, value, () => IsWorking);
            }
        }

        public string FGDBName
        {
            get
            {
                return _fgdbName;
            }
            set
            {
                // Trims the value, replaces invalid file name characters, then validates again on
                // every set, even when the value is unchanged.
                SetProperty(ref _fgdbName, CleanupFileName(value?.Trim() ?? string.Empty), () => FGDBName);
                ValidateFGDBName();
            }
        }
        public bool FGDBNameValid
        {
            get
            {
                return _fgdbNameValid;
            }
            set
            {
                SetProperty(ref _fgdbNameValid, value, () => FGDBNameValid);
            }
        }
        public bool FGDBNameExists
        {
            get
            {
                return _fgdbNameExists;
            }
            set
            {
                SetProperty(ref _fgdbNameExists, value, () => FGDBNameExists);
            }
        }

        public string FGDBFolder
        {
            get
            {
                return _fgdbFolder;
            }
            set
            {
                SetProperty(ref _fgdbFolder, value, () => FGDBFolder);
            }
        }

        public bool IsCancelled { get; private set; }

        public CreateNewFGDBViewModel() : base()
        {
            OkCommand = new RelayCommand(() => HandleOk(), () => IsOkEnabled(), true, true);
            CancelCommand = new RelayCommand(() => Cancel(), () => { return true; }, true, true);
            BrowseToFolderCommand = new RelayCommand(() => BrowseToFolder(), () => { return true; }, true, true);
        }

        private bool IsOkEnabled()
        {
            if (IsWorking)
                return false;

            if (!string.IsNullOrEmpty(this.FGDBName) && this.FGDBNameValid )
            {
                return true;
            }
            return false;
        }
        protected async void HandleOk()
        {
            if (FGDBNameValid)
            {
                string fgdbPath = Path.Combine(this.FGDBFolder, this.FGDBName + ".gdb");
                // Limit of 215 characters on the full path; e.g. a 200-character folder plus a
                // separator, a 12-character name and ".gdb" gives 217, which is rejected with both
                // numbers shown.
                if (fgdbPath.Length > 215)
                {
                    UIUtils.ShowMessageBox(String.Format(Messages.FileGeodatabasePathTooLong, 215, fgdbPath.Length),
                                   Strings.Error, System.Windows.MessageBoxButton.OK,
                                   System.Windows.MessageBoxImage.Error);
                    return;
                }

                this.IsWorking = true;

                // An existing geodatabase at that path is reused rather than created again.
                if (!Directory.Exists(fgdbPath))
                {
                    await ArcGIS.Core.Threading.Tasks.BackgroundTask.Run(() =>
                    {
                        ProjectService.CreateGDB(this.FGDBFolder, this.FGDBName);
                    });
                }
            }

            DialogManager.FindParentingWindow(this)?.Close();

        }

        protected void Close()
        {
            DialogManager.FindParentingWindow(this)?.Close();
        }
        /// <summary>
        /// Clearing the name as well as setting IsCancelled means a caller checking either one
        /// skips the result.
        /// </summary>
        public void Cancel()
        {
            this.FGDBName = string.Empty;
            IsCancelled = true;
            DialogManager.FindParentingWindow(this)?.Close();

        }

        public void BrowseToFolder()
        {
            string selectedPath = FileUtils.Instance.Browse("esri_browseDialogFilters_folders",
                Drone2Map.Properties.CatalogDatasetStrings.BrowseToFolder, string.Empty);
            // Only an existing directory is accepted; validation runs again because FGDBPath and
            // FGDBNameExists depend on the folder.
            if (!string.IsNullOrWhiteSpace(selectedPath))
            {
                if (Directory.Exists(selectedPath))
                {
                    this.FGDBFolder = selectedPath;
                    ValidateFGDBName();
                }
            }
        }

        /// <summary>
        /// Splits on invalid characters, drops empty pieces, joins the rest with underscores and
        /// trims trailing dots; e.g. "my:site." becomes "my_site" and "a::b" becomes "a_b". Blank
        /// input is returned as it is, and null becomes empty.
        /// </summary>
        private string CleanupFileName(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName))
                return fileName ?? string.Empty;

            char[] invalidFileNameChars = Path.GetInvalidFileNameChars();
            return string.Join("_", fileName.Split(invalidFileNameChars, StringSplitOptions.RemoveEmptyEntries)).TrimEnd('.');
        }

        private void ValidateFGDBName()
        {
            // An empty name or folder counts as valid so no error shows while the form is
            // incomplete; IsOkEnabled still blocks an empty name.
            if (string.IsNullOrEmpty(this.FGDBName) || string.IsNullOrEmpty(this.FGDBFolder))
            {
                this.FGDBNameValid = true;
                return;
            }

            bool nameOk = !string.IsNullOrEmpty(this.FGDBName) && this.FGDBName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
            // FGDBNameExists only reports whether a geodatabase folder already exists there; it
            // does not affect FGDBNameValid.
            this.FGDBNameExists = !string.IsNullOrEmpty(this.FGDBName) && Directory.Exists(this.FGDBPath);
            this.FGDBNameValid = !string.IsNullOrEmpty(this.FGDBName) && nameOk ;
        }

        /// <summary>
        /// Disconnects the three commands created in the constructor.
        /// </summary>
        public void Dispose()
        {
            OkCommand?.Disconnect();
            CancelCommand?.Disconnect();
            BrowseToFolderCommand?.Disconnect();
        }
    }
}
