/*
 * Buttons that upgrade one selected item's metadata to the standard given by an MDUpgradeOption;
 * the two sealed subclasses only fix that option. OnClick loads the metadata through
 * GetMetadataAsync2 and runs a chain of checks: the metadata must be present, valid or KML, in
 * need of an upgrade and not read-only. The first failed check stops the command with a message
 * box. UpgradeMetadataAsync then runs the upgrade on the QueuedTask worker and, once that work
 * ends, clears MetadataModule._lastMD.xml and publishes a MetadataEditEvent on the UI thread.
 * OnUpdate enables the button only for a single selected item that is not a local package.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Metadata.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Metadata
{
    internal sealed class MetadataUpgradeEsriISOCmd : MetadataUpgradeCmdBase
    {
        public MetadataUpgradeEsriISOCmd() : base(MDUpgradeOption.esriUpgradeEsriIso)
        {

        }
    }

    internal sealed class MetadataUpgradeFGDCCmd : MetadataUpgradeCmdBase
    {
        public MetadataUpgradeFGDCCmd() : base(MDUpgradeOption.esriUpgradeFgdcCsdgm)
        {
        }
    }

    internal class MetadataUpgradeCmdBase : Button
    {
        /// <summary>
        /// Set once in the constructor and read inside the queued work for every item.
        /// </summary>
        private MDUpgradeOption _option;
        public MetadataUpgradeCmdBase(MDUpgradeOption option)
        {
            _option = option;
        }

        /// <summary>
        /// Returns runTask itself, not the continuation, so awaiting it waits for the upgrade but
        /// not for the event that is published afterward.
        /// </summary>
        private Task UpgradeMetadataAsync(IEnumerable<Item> items)
        {
            var runTask = QueuedTask.Run(() =>
            {
                foreach (var item in items)
                {
                    // Null entries are skipped without error.
                    if (item != null)
                    {
                        var iiv = (item as ArcGIS.Desktop.Internal.Core.IItemInternal).ItemInfoValue;
                        // iiv is passed by ref, so any replacement the call makes lands in this
                        // local variable.
                        ItemInfoHelper.UpgradeMetadata(ref iiv, _option);
                    }
                }
            });

            // No continuation options are given, so this runs whether runTask succeeded or
            // faulted, and the edit event is published in both cases.
            runTask.ContinueWith((r) =>
            {
                // BeginInvoke queues the work on the dispatcher without waiting, which adds a
                // further asynchronous step after the UIScheduler continuation.
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    // Only the first item is named in the event, which matches the single-item
                    // list that OnClick passes in.
                    var eventArgs = new MetadataEditEventArgs(items.FirstOrDefault(), MetadataEditEventAction.Edited)
                    {
                        IsFromEditor = false
                    };
                    // The cached xml is cleared before Publish, so it is already empty when
                    // subscribers run.
                    MetadataModule._lastMD.xml = string.Empty;
                    MetadataEditEvent.Publish(eventArgs);
                }));
            }, QueuedTask.UIScheduler);
            return runTask;
        }

        protected override async void OnClick()
        {
            var selectedItems = Utils.GetSelection();

            var numItemsSelected = selectedItems.Count();
            if (numItemsSelected != 1)
                return;

            // Get the only currently selected item
            var selectedItem = selectedItems.FirstOrDefault() as Item;

            // GetMetadataAsync2 returns the xml together with the needUpgrade and isReadOnly
            // flags, so one read feeds all the checks below.
            var metaDataInfo = await ItemInfoHelper.GetMetadataAsync2((selectedItem as IItemInternal).ItemInfoValue);
            // A missing result and empty xml both end here, before any validation is done.
            if (!metaDataInfo.HasValue || string.IsNullOrEmpty(metaDataInfo.Value.xml))
            {
                DialogManager.ShowMessageBox(Resources.UPGRADE_MD_MESSAGE, Resources.UPGRADE_MD_CAPTION, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                return;
            }

            var temp = string.Empty;
            var isKML = false;
            // Metadata that fails validation still passes if it was flagged as KML; only metadata
            // that is invalid and not KML is rejected.
            if (!Utils.IsValidMetadata(metaDataInfo.Value.xml, out temp, out isKML) && !isKML)
            {
                DialogManager.ShowMessageBox(temp, Resources.UPGRADE_MD_CAPTION, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                return;
            }

            // The "not needed" check comes before the read-only check, so read-only metadata that
            // is already current shows the "not needed" message.
            if (!metaDataInfo.Value.needUpgrade)
            {
                DialogManager.ShowMessageBox(Resources.UPGRADE_MD_NOTNEEDED_MESSAGE, Resources.UPGRADE_MD_CAPTION, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                return;
            }

            if (metaDataInfo.Value.isReadOnly)
            {
                DialogManager.ShowMessageBox(Resources.CAN_NOT_EDIT_MD, Resources.UPGRADE_MD_CAPTION, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                return;
            }

            // Any exception from the queued upgrade surfaces at this await, and its message is
            // shown under the failure title.
            try
            {
                await UpgradeMetadataAsync(new List<Item>() { selectedItem });
            }
            catch (Exception ex)
            {
                var errorMsg = Resources.MDUpgradeMetadataFailureTitle;                
                DialogManager.ShowMessageBox(ex.Message, errorMsg, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);                
            }
            // This is reached after either success or a caught failure, so base.OnClick runs in
            // both cases.
            base.OnClick();
        }

        protected override void OnUpdate()
        {
            var selectedItems = Utils.GetSelection();

            var numItemsSelected = selectedItems.Count();
            // Both zero and two or more selected items disable the button, matching the check in
            // OnClick.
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
    }
}
