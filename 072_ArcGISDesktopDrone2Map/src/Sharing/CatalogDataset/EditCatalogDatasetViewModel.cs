/*
 * Drives the dialog that edits an existing catalog dataset. The constructor builds the OK and
 * Cancel commands and copies the dataset's geodatabase path, name, shared-storage state, folder
 * and type into bindable properties. OK is enabled only when a name is present, the shared-storage
 * status is valid and shared-storage changes have been flagged. Accepting writes the folder and
 * then the chosen type back to the dataset, marks success, invokes the close action and closes the
 * parenting window. Cancel runs only the two closing steps.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;

using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model;

using Newtonsoft.Json;

using CatalogDatasetStrings = ArcGIS.Desktop.Drone2Map.Properties.CatalogDatasetStrings;

namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset
{
    internal class EditCatalogDatasetViewModel : CreateEditCatalogDatasetViewModelBase
    {
        public RelayCommand OkCommand { get; set; }

        public RelayCommand CancelCommand { get; set; }

        public EditCatalogDatasetViewModel(Model.CatalogDataset catalog)
        {
            // Commands
            OkCommand = new RelayCommand(HandleOk, EnableOk, true, true);
            CancelCommand = new RelayCommand(HandleCancel, () => true, true, true);

            // Initialize properties
            Initialize(catalog);
        }

        ~EditCatalogDatasetViewModel()
        {
            // Disconnects both commands before dropping the references and calling Dispose.
            OkCommand?.Disconnect();
            CancelCommand?.Disconnect();
            OkCommand = null;
            CancelCommand = null;
            Dispose();
        }

        private void Initialize(Model.CatalogDataset catalog)
        {
            _catalogDataset = catalog;
            if (_catalogDataset != null)
            {
                GDBPath = _catalogDataset.GDBPath;
                CatalogName = _catalogDataset.Name;
                // Turns the dataset's boolean flag into the two-state enum that the shared-storage
                // choice binds to.
                SharedStorageStatus = _catalogDataset.IsSharedStorageEnabled ? CatalogableSharedStorageEnum.Enabled : CatalogableSharedStorageEnum.Disabled;
                SharedStorageFolder = _catalogDataset.SharedStorageFolder;
                // The type is held as a localized display string. HandleOk maps it back by
                // comparing with the same Local string, so any other value is saved as Web.
                CatalogType = _catalogDataset.CatalogType == CatalogDatasetTypeEnum.Local ? CatalogDatasetStrings.Local : CatalogDatasetStrings.Web;
            }

            // Runs even when catalog is null, so an empty or missing folder is replaced by the
            // settings default.
            if (string.IsNullOrEmpty(SharedStorageFolder))
            {
                SharedStorageFolder = Service.CatalogDatasetSettingsUtils.Instance.DefaultSharedStorageFolder;
            }
        }

        private bool EnableOk()
        {
            // All three conditions must hold. With a valid name and status but no flagged
            // shared-storage change, OK stays disabled.
            if (!string.IsNullOrEmpty(CatalogName) && IsSharedStorageStatusValid() && _hasSharedStorageChanges)
            {
                return true;
            }
            return false;
        }

        private async void HandleOk()
        {
            if (SharedStorageStatus == CatalogableSharedStorageEnum.Enabled)
            {
                await _catalogDataset.SetSharedStorageFolderAsync(SharedStorageFolder);
            }
            else
            {
                // Disabled shared storage is saved as an empty folder path. This clears any folder
                // the dataset had before.
                await _catalogDataset.SetSharedStorageFolderAsync("");
            }

            Model.CatalogDatasetTypeEnum selectedCatalogType = CatalogType == CatalogDatasetStrings.Local ? CatalogDatasetTypeEnum.Local : CatalogDatasetTypeEnum.Web;
            // Runs after the folder update has been awaited, so the two writes happen in order.
            await _catalogDataset.SetCatalogTypeAsync(selectedCatalogType);

            // Set only on this path. HandleCancel leaves it unchanged.
            IsCompletedSuccessfully = true;

            CloseAction?.Invoke();

            // close dialog
            var win = Internal.Framework.DialogManager.FindParentingWindow(this);
            win?.Close();
        }

        public void HandleCancel()
        {
            CloseAction?.Invoke();

            // close dialog
            var win = Internal.Framework.DialogManager.FindParentingWindow(this);
            win?.Close();
        }
    }
}
