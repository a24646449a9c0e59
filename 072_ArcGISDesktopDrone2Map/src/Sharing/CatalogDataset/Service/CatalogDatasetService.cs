using System;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model;
using ArcGIS.Desktop.Drone2Map.UI;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Service
{
    /// <summary>
    /// The catalog dataset in use, the catalog path format of a project and the creation of a new
    /// catalog dataset through its dialog.
    /// </summary>
    internal class CatalogDatasetService
    {
        private static readonly Lazy<CatalogDatasetService> _instance = new Lazy<CatalogDatasetService>(() => new CatalogDatasetService(), true);

        internal static CatalogDatasetService Instance => _instance.Value;

        private CatalogDatasetService()
        {
        }

        /// <summary>
        /// The catalog dataset that items are shared to: the one the log service reports on.
        /// </summary>
        public Model.CatalogDataset CurrentCatalog => CatalogDatasetLogService.Instance.CurrentCatalog;

        /// <summary>
        /// True when catalog items are named and placed in the updated form (a catalog item keeps its
        /// own name in "&lt;catalog&gt;.gdb"); a project saved by an older version keeps the older form
        /// (names with a project prefix under "&lt;project&gt;\&lt;project&gt;.gdb"). Without a project the
        /// running version's form is used.
        /// </summary>
        public bool UseUpdatedCatalogPathFormat(IDroneProject project = null)
        {
            if (project == null)
                return true;
            return System.Version.TryParse(project.Version, out var version)
                && System.Version.TryParse(Constants.c_CurrentDrone2MapProjectFileVersionString, out var current)
                && version >= current;
        }

        /// <summary>
        /// Opens the new catalog dataset dialog with the type preset and gives the new catalog's path;
        /// null when the dialog is cancelled. With <paramref name="showWarning"/> a catalog created
        /// with the other type is refused with the mismatch message.
        /// </summary>
        public string CreateCatalogDataset(CatalogDatasetTypeEnum type, bool showWarning)
        {
            var vm = new CreateNewCatalogDatasetViewModel();
            vm.CatalogType = type == CatalogDatasetTypeEnum.Local ? CatalogDatasetStrings.Local : CatalogDatasetStrings.Web;

            DialogManager.ShowDialog(vm, null, (sender, e) => (sender as IDisposable)?.Dispose());

            if (vm.IsCancelled || !vm.IsCompletedSuccessfully || string.IsNullOrEmpty(vm.NewCatalogPath))
                return null;

            var createdType = vm.CatalogType == CatalogDatasetStrings.Local ? CatalogDatasetTypeEnum.Local : CatalogDatasetTypeEnum.Web;
            if (showWarning && createdType != type)
            {
                UIUtils.ShowMessageBox($"{Strings.CannotImport} {vm.CatalogType} {Strings.Catalog}",
                    type == CatalogDatasetTypeEnum.Local ? CatalogDatasetStrings.DefaultLocalCatalog : CatalogDatasetStrings.DefaultWebCatalog,
                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return null;
            }
            return vm.NewCatalogPath;
        }
    }
}
