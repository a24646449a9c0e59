/*
 * A button that exports the metadata of a single selected item. OnUpdate enables it only when
 * exactly one item is selected, of any type. OnClick repeats that check, then loads the item's
 * metadata and stops with a message box if the metadata is empty or fails Utils.IsValidMetadata.
 * Only when both checks pass does it open ExportMetadataDialogViewModel for the item.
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
    internal class MetadataExportCmd : Button
    {
        public MetadataExportCmd()
        {

        }

        protected override void OnUpdate()
        {
            var selectedItems = Utils.GetSelection();
            Enabled = selectedItems.Count() == 1;
        }

        protected override async void OnClick()
        {
            var selectedItems = Utils.GetSelection();
            var numItemsSelected = selectedItems.Count();
            // The selection may have changed since the last OnUpdate, so the single-item rule is
            // checked again here.
            if (numItemsSelected != 1)
                return;

            // Get the only currently selected item
            var selectedItem = selectedItems.FirstOrDefault() as Item;
            
            var metaData = await ItemInfoHelper.GetMetadataAsync((selectedItem as IItemInternal).ItemInfoValue);
            // Both null and "" end here with the export message, before any validation runs.
            if (string.IsNullOrEmpty(metaData))
            {
                DialogManager.ShowMessageBox(Resources.EXPORT_MD_MESSAGE, Resources.EXPORT_MD_CAPTION, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                return;
            }

            var temp = string.Empty;
            var isKML = false;
            // On failure, temp holds the text shown to the user; isKML is filled in but not used
            // by this command.
            if (!Utils.IsValidMetadata(metaData, out temp, out isKML))
            {
                DialogManager.ShowMessageBox(temp, Resources.EXPORT_MD_CAPTION, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                return;
            }

            DialogManager.ShowDialog(new ExportMetadataDialogViewModel(selectedItem));
            base.OnClick();
        }
    }
}
