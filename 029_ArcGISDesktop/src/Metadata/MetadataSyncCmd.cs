using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Metadata.Properties;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Core.Events;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Metadata
{
	/// <summary>
	/// Metadata sync button command: syncs an item's metadata with its data
	/// using ItemInfoHelper.Synchronize.
	/// </summary>
  internal class MetadataSyncCmd : Button
  {
    public MetadataSyncCmd()
      : base()
    {
    }

    protected override void OnUpdate()
    {
      var selectedItems = Utils.GetSelection();
      // Enabled only for exactly one selected item that is not a local package type; zero or
      // several items disable the button.
      if (selectedItems.Count() != 1 ||
        Utils.IsLocalPackageTypeID(selectedItems.First().TypeID))
        this.Enabled = false;
      else
        this.Enabled = true;
    }

    private Task SyncMetadataAsync(IEnumerable<Item> items)
    {
      // A null or empty sequence yields an already completed task, so callers can always await the
      // result.
      if (items == null ||
        items.Count() == 0)
        return Task.FromResult(0);

      string syncedMD = String.Empty;
      string lastPath = String.Empty;
      // Synchronize runs on the queued worker thread; the captured syncedMD and lastPath are read
      // later on the UI thread after this task ends.
      Task task = QueuedTask.Run(() =>
      {
        try
        {
          //Keep track of the last item along with the potentially synced md
          foreach (var item in items)
          {
            // Null entries are skipped, so syncedMD and lastPath keep the values of the last
            // non-null item.
            if (item == null)
              continue;
            var iiv = item.ItemInfoValue;
            syncedMD = ItemInfoHelper.Synchronize(ref iiv);
            lastPath = iiv.catalogPath;
            // Only project items mark the project dirty; other catalog items leave the project
            // state unchanged.
            if (Utils.IsProjectItem(item))
              Project.Current.SetDirty(true);
          }
        }
        catch
        {
          throw;
        }
      });
      //only raise the metadata edit event if syncing a single item
      if (items.Count() == 1)
      {
        //Raise Metadata edit event on UI thread
        task.ContinueWith((r) =>
        {
          if (r.IsFaulted)
            return;
          Application.Current.Dispatcher.BeginInvoke(new Action(() =>
          {
            MetadataEditEventArgs args = new MetadataEditEventArgs(items.FirstOrDefault(), MetadataEditEventAction.Update);
            // When sync produced no metadata, a plain Update event is still published, without the
            // sync payload.
            if (!String.IsNullOrEmpty(syncedMD))
            {
              args.Metadata = syncedMD;
              args.Path = lastPath;
              args.IsFromSync = true;
              args.Sender = MetadataEditEventArgs.SenderEnum.MetadataSynchronize;
            }
            MetadataEditEvent.Publish(args);
          }), null);
        }, QueuedTask.UIScheduler);
      }
      return task;
    }

    protected override async void OnClick()
    {
      //Check that the selected item's metadata can be edited and is valid
      var arrItems = Utils.GetSelection();
      if (arrItems.Count() == 0)
        return;

      Item item = arrItems.FirstOrDefault();
      var iiv = ((IItemInternal)item).ItemInfoValue;
      // The edit check runs before validity so read-only items get the edit warning rather than a
      // validation message.
      if (!await ItemInfoHelper.GetCanEditMetadataAsync(iiv))
      {
        DialogManager.ShowMessageBox(Resources.SYNC_MD_MESSAGE, Resources.SYNC_MD_CAPTION, MessageBoxButton.OK, MessageBoxImage.Warning);
        return;
      }

      string message = String.Empty;
      bool useArcFMXML = false;
      // The useArcFMXML out value is not read after this call.
      if (!Utils.IsValidMetadata(await ItemInfoHelper.GetMetadataAsync(iiv), out message, out useArcFMXML))
      {
        DialogManager.ShowMessageBox(message, Resources.SYNC_MD_CAPTION, MessageBoxButton.OK, MessageBoxImage.Warning);
        return;
      }

      //Sync
      try
      {
        // Any exception inside the queued work faults the returned task, so this catch sees
        // failures from that loop as well.
        await SyncMetadataAsync(arrItems.ToArray());
      }
      catch (Exception ex)
      {
        String strCaption = Resources.MDSyncMetadataFailureTitle;
        DialogManager.ShowMessageBox(ex.Message, strCaption, MessageBoxButton.OK, MessageBoxImage.Warning);
      }

      base.OnClick();
    }
  }
}
