/*
 * Drives the dialog that creates a catalog dataset inside a file geodatabase. The user picks the
 * geodatabase, coordinate system and shared storage before confirming. The constructor fills
 * defaults from the current project and saved settings, then starts name validation without
 * awaiting it. HandleOk validates the name again, then creates, initializes and configures the
 * dataset in background tasks, checking IsCancelled between steps. Cancel either closes at once
 * or, while IsWorking is true, asks for confirmation and only sets IsCancelled, so HandleOk can
 * stop and delete the feature class it already created.
 */
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Geometry;
using ArcGIS.Desktop.Drone2Map.Project.Options.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Service;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.UI;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.IO;
using ArcGIS.Desktop.Drone2Map.Properties;

namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset
{
    internal class CreateNewCatalogDatasetViewModel : CreateEditCatalogDatasetViewModelBase
    {
        /// <summary>
        /// Backing field for CoordinateSystemInfo; ChooseSpatialReference replaces only its
        /// HorizontalCoordinateSystem, not the whole object.
        /// </summary>
        private CoordinateSystemParameters _coordinateSystemInfo;
        public RelayCommand OkCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }
        /// <summary>
        /// Set by Cancel; HandleOk reads it between its background steps, so a cancel during work
        /// takes effect at the next check.
        /// </summary>
        public bool IsCancelled { get; set; }
        public string NewCatalogPath { get; set; }
        public RelayCommand ChooseSpatialReferenceCommand { get; private set; }

        public CoordinateSystemParameters CoordinateSystemInfo
        {
            get
            {
                return _coordinateSystemInfo;
            }

            set
            {
                SetProperty(ref _coordinateSystemInfo, value, () => CoordinateSystemInfo);
            }
        }

        public RelayCommand BrowseToGDBCommand { get; private set; }

        public RelayCommand CreateNewGDBCommand { get; private set; }

        public CreateNewCatalogDatasetViewModel() : base()
        {
            // Defaults to the current project's data geodatabase; it is null when no project is
            // open, until the user browses to or creates a geodatabase.
            GDBPath = Drone2MapModule.Instance.D2MService.CurrentD2MProject?.ProjectDataGdbPath;

            OkCommand = new RelayCommand(() => HandleOk(), () => IsOkEnabled(), true, true);
            CancelCommand = new RelayCommand(() => Cancel(), () => { return true; }, true, true);
            BrowseToGDBCommand = new RelayCommand(() => BrowseForGDB(), () => { return true; }, true, true);
            CreateNewGDBCommand = new RelayCommand(() => CreateGDB(), () => { return true; }, true, true);
            ChooseSpatialReferenceCommand = new RelayCommand(() => ChooseSpatialReference(), () => true, true, true);

            // Saved settings win; when they are absent or can't be parsed, fall back to Web
            // Mercator horizontal with the vertical identifier passed as the second argument.
            if (!LoadDefaultCoordinateSystemFromSettings())
            {
                CoordinateSystemInfo = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateEngineCoordinateSystemParameters();
                CoordinateSystemInfo.HorizontalCoordinateSystem = ArcGIS.Core.Geometry.SpatialReferenceBuilder.CreateSpatialReference(ArcGIS.Core.Geometry.SpatialReferences.WebMercator.Wkid, 5773);
            }

            SharedStorageFolder = CatalogDatasetSettingsUtils.Instance.DefaultSharedStorageFolder;

            // Not awaited, so the constructor returns at once; HandleOk awaits the same validation
            // again before creating anything.
            Drone2MapModule.NonAwaitCall(ValidateCatalogNameAsync);
        }
        ~CreateNewCatalogDatasetViewModel()
        {
            //GC has reached this rooted viewmodel - disconnect stuff...
            OkCommand?.Disconnect();
            CancelCommand?.Disconnect();
            BrowseToGDBCommand?.Disconnect();
            ChooseSpatialReferenceCommand?.Disconnect();

            OkCommand = null;
            CancelCommand = null;
            BrowseToGDBCommand = null;
            ChooseSpatialReferenceCommand = null;
            this.Dispose();
        }
        /// <summary>
        /// IsWorking is checked first so OK is disabled during creation; otherwise the path, the
        /// name, the name's validity and the shared storage state must all pass.
        /// </summary>
        private bool IsOkEnabled()
        {
            if (IsWorking)
                return false;
            if (!string.IsNullOrEmpty(CatalogPath) && !String.IsNullOrEmpty(CatalogName) && this.CatalogNameValid && this.IsSharedStorageStatusValid())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// async void because it runs from a command; failures inside the try are logged and leave
        /// the dialog open, since only the success and cancel paths close it.
        /// </summary>
        protected async void HandleOk()
        {
            // Validates again in case the name changed since the last check; a name already in use
            // stops here with a message.
            await ValidateCatalogNameAsync();

            if (IsCancelled)
            {
                CloseAction?.Invoke();
                return;
            }

            if (!CatalogNameValid)
            {
                UIUtils.ShowMessageBox(String.Format(Messages.CatalogNameExistsTemplate, CatalogName), Strings.CatalogExists, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return;
            }

            try
            {
                ICatalogDataset catalogDataset = null;

                IsWorking = true;

                // Create catalog dataset
                if (!IsCancelled)
                {
                    await ArcGIS.Core.Threading.Tasks.BackgroundTask.Run(() =>
                    {
                        // The sanitized name is written back, so the path built below and the
                        // delete on cancel both use it rather than what the user typed.
                        CatalogName = DatasetUtils.Instance.SanitizeFeatureClassName(this.CatalogName, CatalogDatasetService.Instance.UseUpdatedCatalogPathFormat());
                        Drone2MapModule.Instance.D2MService.Drone2MapNativeService.CreateCatalogDataset(GDBPath, CatalogName, CoordinateSystemInfo.HorizontalCoordinateSystem.ToXml(), CatalogType == Drone2Map.Properties.CatalogDatasetStrings.Web);
                    });

                    string newCatalogPath = Path.Combine(GDBPath, CatalogName);
                    catalogDataset = new Model.CatalogDataset(newCatalogPath);

                    await catalogDataset.InitializeAsync();
                }

                // Set shared storage folder
                if (!IsCancelled && this.SharedStorageEnabled)
                {
                    await ArcGIS.Core.Threading.Tasks.BackgroundTask.Run(async () =>
                    {
                        await catalogDataset.SetSharedStorageFolderAsync(this.SharedStorageFolder);
                    });
                }

                if (!this.IsCancelled)
                {
                    await ArcGIS.Core.Threading.Tasks.BackgroundTask.Run(async () =>
                    {
                        // The Local string maps to Local and anything else maps to Web, matching
                        // the Web check passed to CreateCatalogDataset.
                        await catalogDataset.SetCatalogTypeAsync(this.CatalogType == Drone2Map.Properties.CatalogDatasetStrings.Local ? CatalogDatasetTypeEnum.Local : CatalogDatasetTypeEnum.Web);
                    });
                }

                IsWorking = false;

                // A cancel confirmed during work removes the feature class created above, then
                // closes through CloseAction if set, otherwise through the parent window.
                if (IsCancelled)
                {
                    Drone2MapModule.Instance.D2MService.Drone2MapNativeService.DeleteFeatureClass(GDBPath, CatalogName);

                    if (this.CloseAction != null)
                    {
                        this.CloseAction();
                    }
                    else
                    {
                        DialogManager.FindParentingWindow(this)?.Close();
                    }
                    return;
                }

                // Set before closing so the caller can read IsCompletedSuccessfully and
                // NewCatalogPath afterwards.
                IsCompletedSuccessfully = true;

                this.NewCatalogPath = catalogDataset.CatalogPath;

                if (this.CloseAction != null)
                {
                    this.CloseAction();
                }
                else
                {
                    DialogManager.FindParentingWindow(this)?.Close();
                }
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, this, nameof(HandleOk));
            }
            finally
            {
                // Runs on every path, including after an exception, so OK can be enabled again.
                IsWorking = false;
            }
        }

        /// <summary>
        /// While work runs, a Yes only sets IsCancelled and HandleOk does the cleanup and closing;
        /// when idle, the name is cleared and the dialog closes at once.
        /// </summary>
        public void Cancel()
        {
            if (IsWorking)
            {
                var result = UIUtils.ShowMessageBox(Messages.AreYouSureYouWantToCancel, Strings.Cancel, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question);
                if (result != System.Windows.MessageBoxResult.Yes)
                    return;
                IsCancelled = true;
            }
            else
            {
                this.CatalogName = string.Empty;
                IsCancelled = true;

                if (this.CloseAction != null)
                {
                    this.CloseAction();
                }
                else
                {
                    DialogManager.FindParentingWindow(this)?.Close();
                }
            }
        }

        private void BrowseForGDB()
        {
            string selectedPath = FileUtils.Instance.Browse("esri_browseDialogFilters_geodatabases_file",
                Drone2Map.Properties.CatalogDatasetStrings.BrowseToGDB, string.Empty);
            if (!string.IsNullOrEmpty(selectedPath))
            {
                this.GDBPath = selectedPath;
            }
        }

        /// <summary>
        /// Opens the new file geodatabase dialog in the project folder; on close, GDBPath takes
        /// that dialog's path only if it wasn't cancelled and has a name, and the sender is
        /// disposed if it is IDisposable.
        /// </summary>
        private void CreateGDB()
        {
            CreateNewFGDBViewModel vm = new CreateNewFGDBViewModel();
            vm.FGDBFolder = Drone2MapModule.Instance.D2MService.CurrentD2MProject?.ProjectFolder;

            DialogManager.ShowDialog(vm, null, (sender, e) =>
            {
                if (!vm.IsCancelled && !string.IsNullOrWhiteSpace(vm.FGDBName))
                {
                    GDBPath = vm.FGDBPath;
                }

                (sender as IDisposable)?.Dispose();
            });
        }

        /// <summary>
        /// Returns true only when saved coordinate system JSON exists and parses; a parse failure
        /// is logged and returns false, so the constructor uses its default.
        /// </summary>
        protected virtual bool LoadDefaultCoordinateSystemFromSettings()
        {
            if (!string.IsNullOrWhiteSpace(Settings.Default.ProjectCoordinateSystem))
            {
                try
                {
                    CoordinateSystemInfo = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateEngineCoordinateSystemParametersFromJson(Settings.Default.ProjectCoordinateSystem);
                    return true;
                }
                catch (Exception ex)
                {
                    Drone2MapLogger.Error(ex, this, nameof(LoadDefaultCoordinateSystemFromSettings));
                }
            }

            return false;
        }

        /// <summary>
        /// Starts the picker at the current horizontal system; a null result keeps that system, and
        /// any exception is swallowed, which also leaves it unchanged.
        /// </summary>
        private void ChooseSpatialReference()
        {
            try
            {
                var newSpatialReference = CoordinateSystemPickerUtils.Instance.ChooseSpatialReference(CoordinateSystemInfo.HorizontalCoordinateSystem, true, true, true, false).Item1;
                if (newSpatialReference != null)
                    CoordinateSystemInfo.HorizontalCoordinateSystem = newSpatialReference;
            }
            catch
            {

            }
        }
    }
}
