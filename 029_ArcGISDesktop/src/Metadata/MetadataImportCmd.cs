/*
 * A button that imports metadata into one selected item. OnUpdate enables it only when exactly one
 * item is selected and that item is not a local package. OnClick checks the count again, asks
 * ItemInfoHelper whether the item's metadata can be edited, and then loads and validates the
 * current metadata. The import dialog opens only after every check passes; any failure ends with a
 * message box and no dialog.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Metadata;
using ArcGIS.Desktop.Internal.Metadata.Properties;
using System.Linq;

namespace ArcGIS.Desktop.Metadata
{
    internal class MetadataImportCmd : Button
    {
        public MetadataImportCmd()
        {

        }

        protected override void OnUpdate()
        {            
            var selectedItems = Utils.GetSelection();

            var numItemsSelected = selectedItems.Count();
            // Both zero and two or more selected items disable the button.
            if (numItemsSelected != 1)
            {
                Enabled = false;
                return;
            }

            // check if the selected item is an MPK or a zip file
            if (Utils.IsLocalPackageTypeID(selectedItems.First().TypeID))
            {
                Enabled = false;
                return;
            }
            Enabled = true;
        }

        protected override async void OnClick()
        {
            var selectedItems = Utils.GetSelection();
            var numItemsSelected = selectedItems.Count();
            // Only the count is checked again on click; the local-package check made in OnUpdate
            // is not repeated here.
            if (numItemsSelected != 1)
                return;

            // Get the only currently selected item
            var selectedItem = selectedItems.FirstOrDefault() as Item;
            // The same ItemInfoValue is used for the edit-permission check and the metadata read,
            // so the item is unwrapped only once.
            var itemInfo = (selectedItem as IItemInternal).ItemInfoValue;

            // The edit permission is checked before the metadata is fetched, so a read-only item
            // never reaches validation.
            if (!(await ItemInfoHelper.GetCanEditMetadataAsync(itemInfo)))
            {
                DialogManager.ShowMessageBox(Resources.IMPORT_MD_MESSAGE, Resources.IMPORT_MD_CAPTION, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                return;
            }

            var metaData = await ItemInfoHelper.GetMetadataAsync(itemInfo);
            var temp = string.Empty;
            var isKML = false;
            // Unlike the export command, there is no separate empty check; whatever
            // GetMetadataAsync returns goes straight to IsValidMetadata, and its message in temp
            // is shown on failure.
            if (!Utils.IsValidMetadata(metaData, out temp, out isKML))
            {
                DialogManager.ShowMessageBox(temp, Resources.IMPORT_MD_CAPTION, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                return;
            }

            DialogManager.ShowDialog(new ImportMetadataDialogViewModel(selectedItem));
            base.OnClick();
        }
    }
}
