/*
 * Runs catalog copy, cut, paste, paste special, duplicate, copy path and delete for selected graph
 * items, handing the real work to an IProjectItemContainer that GetContainer finds from the first
 * item or its ancestors. UpdateCopyStatus and UpdatePasteTarget store enablement flags that the
 * Can* properties expose. UpdatePasteTarget also records the target that PasteAsync and
 * PasteSpecialAsync read, so it must run before either paste. Cut items are kept in a static array
 * shared by every instance, so the item cache can be told when cut mode ends. Clipboard entries
 * carry cut or move markers in Data and Operation, and pasting such entries clears the system
 * clipboard afterwards.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using Microsoft.Win32;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Threading.Tasks;
using System.Threading.Tasks;
using System.Windows.Threading;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Core.DragDrop;
using ArcGIS.Desktop.Internal.Core.Properties;
using TreeView = ArcGIS.Desktop.Internal.Framework.Controls.TreeView;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Core
{
  internal class CopyPasteHelper
  {
    #region Fields

    /// <summary>
    /// These cached flags all start false and only change when UpdateCopyStatus or
    /// UpdatePasteTarget runs; the Can* properties below just read them.
    /// </summary>
    private bool _canDeleteItemStatus = false;
    private bool _canCopyItemStatus = false;
    private bool _canPasteItemStatus = false;
    private bool _canPasteSpecialItemStatus = false;
    private bool _canCopyPathItemStatus = false;
    private bool _canCutItemStatus = false;
    private bool _canDuplicateItemStatus = false;
    /// <summary>
    /// Paste target recorded by UpdatePasteTarget; both paste methods return at once while it is
    /// null, and each reapplies it after pasting to refresh the paste flags.
    /// </summary>
    private GraphItem _targetPasteGraphItem = null;
    /// <summary>
    /// Static, so a cut started through one helper instance is still visible to ClearCutModeItem on
    /// any other instance; CutAsync replaces the array on each cut.
    /// </summary>
    static GraphItem[] InCutModeItems = null;

    #endregion

    #region Public Properties

    internal bool CanCopyItem => _canCopyItemStatus;
    internal bool CanCopyPathItem => _canCopyPathItemStatus;
    internal bool CanPasteItem => _canPasteItemStatus;
    internal bool CanPasteSpecialItem => _canPasteSpecialItemStatus;
    internal bool CanDeleteItem => _canDeleteItemStatus;

    internal bool CanCutItem => _canCutItemStatus;
    internal bool CanDuplicateItem => _canDuplicateItemStatus;

    /// <summary>
    /// The copy and copy-path flags are set synchronously, but the delete and cut flags are set
    /// only after their awaits finish, so a reader that checks the properties right after this call
    /// can still see the earlier delete and cut values. CanCutItems repeats the copy and delete
    /// checks on its own.
    /// </summary>
    internal async void UpdateCopyStatus(List<GraphItem> graphItems)
    {
      _canCopyItemStatus = CanCopyItems(graphItems);
      _canCopyPathItemStatus = CanCopyPathItems(graphItems);
      _canDeleteItemStatus = await CanDeleteItemsAsync(graphItems);
      _canCutItemStatus = await CanCutItems(graphItems);
      _canDuplicateItemStatus = CanDuplicateItems(graphItems);
    }

    /// <summary>
    /// Paste and paste special always share the same result, computed against the current clipboard
    /// contents.
    /// </summary>
    internal void UpdatePasteTarget(GraphItem targetItem)
    {
      _targetPasteGraphItem = targetItem;
      _canPasteItemStatus = _canPasteSpecialItemStatus = IsItemPasteable(targetItem);
    }

    #endregion

    #region Copy & Paste & Delete

    /// <summary>
    /// Only the first item is tested for being a top-level container and for having a container.
    /// Every item whose cache item has an ItemInfoValue is wrapped in a ClipboardItem, and items
    /// without one are dropped. The final answer comes from the first item's container.
    /// </summary>
    internal bool CanCopyItems(List<GraphItem> graphItems)
    {
      if (graphItems == null || graphItems.Count == 0)
      {
        return false;
      }
      var graphItem = graphItems.FirstOrDefault();
      if (graphItem == null)
      {
        return false;
      }

      if (graphItem.CacheItem is IProjectItemContainer)
      {
        return false; // top level containers cannot be copied
      }
      var destinationContainer = GetContainer(graphItem);

      if (destinationContainer == null)
      {
        return false;
      }

      var clipboardItems = new List<ClipboardItem>();
      foreach (var item in graphItems)
      {
        var clip = new ClipboardItem();

        if (item?.CacheItem?.ItemInfoValue != null)
        {
          clip.ItemInfoValue = item.CacheItem.ItemInfoValue;
          clipboardItems.Add(clip);
        }
      }

      return destinationContainer.CanCopy(clipboardItems);
    }

    /// <summary>
    /// Cutting needs both copy and delete to be allowed. An item whose parent is a favorites place
    /// or a top-level project container is refused before either check, and CanCopyItems is checked
    /// first so the async delete check only runs when copying is possible.
    /// </summary>
    internal async Task<bool> CanCutItems(List<GraphItem> graphItems)
    {
      var graphItem = graphItems.FirstOrDefault();
      if (graphItem == null)
      {
        return false;
      }

      if (graphItem.Parent != null)
      {
        if (graphItem.Parent.CacheItem is FavoritesPlace) // favorite items cannot be cut
        {
          return false;
        }
        if (graphItem.Parent.CacheItem is IProjectItemContainer)
        {
          return false;
        }
      }

      var canCopy = CanCopyItems(graphItems);
      if (canCopy)
      {
        canCopy = await CanDeleteItemsAsync(graphItems);
      }
      return canCopy;
    }

    /// <summary>
    /// Reads the proxy clipboard when no entries are passed in; drag and drop can pass its own
    /// entries and tooltip instead. The container is looked up with isPasteOperation true, so the
    /// favorites redirect in GetContainer is skipped. Any exception from CanPaste gives false.
    /// </summary>
    internal bool IsItemPasteable(GraphItem targetGraphItem, List<ClipboardItem> clipboardItems = null, DragDropTooltip dragTooltip = null)
    {
      if (targetGraphItem == null)
      {
        return false;
      }

      //check clipboard if not passed in proj items
      clipboardItems ??= ProxyClipboard.Get();
      if (clipboardItems == null)
      {
        return false;
      }

      // get the correct destination container in the case where the target is a non-container item (eg layer in a map)
      var destinationContainer = GetContainer(targetGraphItem, true);
      if (destinationContainer == null)
      {
        return false;
      }

      if (targetGraphItem.CacheItem is IProjectItemContainer)
      {
        // One cut-marked entry is enough. When the target is a top-level project container, cut
        // items may only be pasted into the one whose catalogPath is Map, Layout, Report or Task;
        // any other top-level container refuses them.
        if (clipboardItems.FirstOrDefault(x => x.Data == "IsCut" || x.Operation == OperationMode.Cut) != null)
        {
          var item = targetGraphItem.CacheItem;
          if (item != null)
          {
            if (item.ItemInfoValue.catalogPath != "Map" && item.ItemInfoValue.catalogPath != "Layout" && item.ItemInfoValue.catalogPath != "Report" && item.ItemInfoValue.catalogPath != "Task")
            {
              return false;
            }
          }
        }
      }

      var canPaste = false;
      try
      {
        canPaste = destinationContainer.CanPaste(clipboardItems, targetGraphItem.CacheItem, dragTooltip);
      }
      catch
      {
        return false;
      }

      return canPaste;
    }

    /// <summary>
    /// Builds a single entry from the first item only, even when several are selected, and asks
    /// that item's own container whether it can paste into itself. The container is cast to Item as
    /// the target, which yields null when the container is not an Item.
    /// </summary>
    internal bool CanDuplicateItems(List<GraphItem> graphItems)
    {
      var canCopy = CanCopyItems(graphItems);
      if (!canCopy)
      {
        return false;
      }

      var graphItem = graphItems.FirstOrDefault();
      if (graphItem == null)
      {
        return false;
      }

      var clipboardItems = new List<ClipboardItem>();
      var clip = new ClipboardItem();
      clip.ItemInfoValue = graphItem.CacheItem.ItemInfoValue;
      clipboardItems.Add(clip);
     
      var destinationContainer = GetContainer(graphItem);
      if (destinationContainer == null)
      {
        return false;
      }

      var canPaste = false;
      try
      {
        canPaste = destinationContainer.CanPaste(clipboardItems, destinationContainer as Item, null); //passing null as drag tooltip not required here.
      }
      catch
      {
        return false;
      }

      return canPaste;
    }
    /// <summary>
    /// Ends any earlier cut before starting this one, tells the item cache about each newly cut
    /// item, and stores them so ClearCutModeItem can undo the notifications. The copy itself then
    /// runs with the cut markers set.
    /// </summary>
    internal Task<List<ClipboardItem>> CutAsync(List<GraphItem> selectedGraphItems, bool putOnClipboard)
    {
      ClearCutModeItem();

      var itemCache = ItemCacheFactory.Current;
      if (itemCache != null)
      {
        foreach (var selectedGraphItem in selectedGraphItems)
        {
          itemCache.NotifyItemsCut(selectedGraphItem);
        }
      }

      InCutModeItems = selectedGraphItems.ToArray();
      return CopyCutAsync(selectedGraphItems, putOnClipboard, true);
    }

    /// <summary>
    /// Sends a clear notification to the item cache for every item stored by the last cut; does
    /// nothing if nothing has been cut yet.
    /// </summary>
    internal void ClearCutModeItem()
    {
      if (InCutModeItems == null)
      {
        return;
      }

      var itemCache = ItemCacheFactory.Current;
      if (itemCache != null)
      {
        foreach (var selectedGraphItem in InCutModeItems)
        {
          itemCache.NotifyClearCutModeItems(selectedGraphItem);
        }
      }
    }

    /// <summary>
    /// A plain copy also ends any pending cut, so cut markers on earlier items do not linger once
    /// the user copies something else.
    /// </summary>
    internal Task<List<ClipboardItem>> CopyAsync(List<GraphItem> selectedGraphItems, bool putOnClipboard)
    {
      ClearCutModeItem();
      return CopyCutAsync(selectedGraphItems, putOnClipboard, false);
    }

    /// <summary>
    /// The container comes from the first item only. Each entry is marked as a cut, or as a move
    /// when it is not going to the clipboard and the item sits inside a folder connection or
    /// favorites and is not a default item. For example, a non-default file under a folder
    /// connection copied with putOnClipboard false becomes IsMove. The entry list is returned even
    /// when there is no container or the copy fails; null is returned only for an empty selection,
    /// a first item with no cache item, or an exception from the container's copy.
    /// </summary>
    private async Task<List<ClipboardItem>> CopyCutAsync(List<GraphItem> selectedGraphItems, bool putOnClipboard, bool isCut)
    {
      if (selectedGraphItems.Count == 0)
      {
        return null;
      }
      var graphItem = selectedGraphItems.FirstOrDefault();

      if (graphItem.CacheItem != null)
      {
        var destinationContainer = GetContainer(graphItem);

        var success = false;
        var items = new List<Item>();
        var clipboardItems = new List<ClipboardItem>();
        foreach (var item in selectedGraphItems)
        {
          items.Add(item.CacheItem);
          var clip = new ClipboardItem();
          clip.ItemInfoValue = item.CacheItem.ItemInfoValue;
          if (isCut)
          {
            clip.Data = "IsCut";
            clip.Operation = OperationMode.Cut;
          }
          else if (!putOnClipboard && IsWithinFolderConnection(item) && item.CacheItem != null && !item.CacheItem.IsDefault)
          {
            clip.Data = "IsMove";
            clip.Operation = OperationMode.Move;
          }
          // Every entry records the id of the current process.
          clip.ProcessID = Process.GetCurrentProcess().Id;
          clipboardItems.Add(clip);
        }

        if (destinationContainer != null)
        {
          try
          {
            success = await destinationContainer.CopyAsync(items, clipboardItems);
            foreach (var clipboardItem in clipboardItems)
            {
              if (clipboardItem != null && clipboardItem.Data != null)
              {
                // The hash is taken from whatever Data holds after the container's copy, which may
                // differ from the marker set above.
                clipboardItem.HashCode = clipboardItem.Data.GetHashCode();
              }
            }
          }
          catch
          {
            return null;
          }

          // saving to clipboard - we need to do copy for cut items but the clipboard is marked as move.
          if (success && putOnClipboard)
          {
            try
            {
              ProxyClipboard.Put(clipboardItems);
              ArcGIS.Desktop.Internal.Core.Events.ClipboardChangedEvent.Publish(EventArgs.Empty);
            }
            catch{}
          }
        }
        return clipboardItems;
      }

      return null;
    }

    /// <summary>
    /// Only the first clipboard entry decides whether the clipboard is cleared after pasting, so a
    /// move or cut marker on that entry clears it for the whole batch. The busy flag on the
    /// target's view model is set around the container paste.
    /// </summary>
    internal async Task PasteAsync(List<ClipboardItem> clipBoardItems)
    {
      if (_targetPasteGraphItem == null || clipBoardItems == null)
      {
        return;
      }

      var item = _targetPasteGraphItem.CacheItem;
      if (item == null)
      {
        return;
      }

      var clipFirst = clipBoardItems.FirstOrDefault();
      var needClearClipboard = false;
      if (clipFirst.Data == "IsMove" || clipFirst.Data == "IsCut" || clipFirst.Operation == OperationMode.Move || clipFirst.Operation == OperationMode.Cut)
      {
        needClearClipboard = true;
      }

      // get the correct destination container in the case where the target is a non-container item (eg layer in a map)
      var destinationContainer = GetContainer(_targetPasteGraphItem, true);
      if (destinationContainer != null)
      {
        var currentRootVM = CoreModule.Current.GetTargetVMOnActiveWindow(_targetPasteGraphItem);
        if (currentRootVM != null)
        {
          currentRootVM.IsBusy = true;
        }
        await destinationContainer.PasteAsync(clipBoardItems, item);
        if (currentRootVM != null)
        {
          currentRootVM.IsBusy = false;
        }

        if (needClearClipboard)
        {
          Clipboard.Clear();
        }
        // Recomputing the paste flags here makes them follow the clipboard as it is after the
        // paste, including when it was just cleared for a move or cut.
        UpdatePasteTarget(_targetPasteGraphItem);
        ClearCutModeItem();
      }
    }

    /// <summary>
    /// The container and the duplicate target both come from the first selected item, while all
    /// selected items are passed on. The busy flag goes on the selected item of the selected pane,
    /// not on the target.
    /// </summary>
    internal async Task DuplicateAsync(List<GraphItem> selectedGraphItems)
    {
      if (selectedGraphItems.Count == 0)
      {
        return;
      }

      var graphItem = selectedGraphItems.FirstOrDefault();
      if (graphItem == null)
      {
        return;
      }

      var destinationContainer = GetContainer(graphItem);
      if (destinationContainer == null)
      {
        return;
      }

      var items = new List<Item>();
      foreach (var item in selectedGraphItems)
      {
        items.Add(item.CacheItem);
      }
      var currentRootVM = CoreModule.Current.GetSelectedItem(true, useSelectedPane: true);
      if (currentRootVM != null)
      {
        currentRootVM.IsBusy = true;
      }

      await destinationContainer.DuplicateAsync(items, graphItem.CacheItem);

      if (currentRootVM != null)
      {
        currentRootVM.IsBusy = false;
      }
    }

    /// <summary>
    /// Same sequence as PasteAsync, except that the container's paste special is called and the
    /// busy flag goes on the selected item of the selected pane instead of the target's view model.
    /// </summary>
    internal async Task PasteSpecialAsync(List<ClipboardItem> clipBoardItems)
    {
      if (_targetPasteGraphItem == null || clipBoardItems == null)
      {
        return;
      }

      var item = _targetPasteGraphItem.CacheItem;
      if (item == null)
      {
        return;
      }

      var clipFirst = clipBoardItems.FirstOrDefault();
      var needClearClipboard = false;
      if (clipFirst.Data == "IsMove" || clipFirst.Data == "IsCut" || clipFirst.Operation == OperationMode.Move || clipFirst.Operation == OperationMode.Cut)
      {
        needClearClipboard = true;
      }

      // get the correct destination container in the case where the target is a non-container item (eg layer in a map)
      var destinationContainer = GetContainer(_targetPasteGraphItem, true);
      if (destinationContainer != null)
      {
        var currentRootVM = CoreModule.Current.GetSelectedItem(true, useSelectedPane: true);
        if (currentRootVM != null)
        {
          currentRootVM.IsBusy = true;
        }
        await destinationContainer.PasteSpecialAsync(clipBoardItems, item);
        if (currentRootVM != null)
        {
          currentRootVM.IsBusy = false;
        }

        if (needClearClipboard)
        {
          Clipboard.Clear();
        }
        UpdatePasteTarget(_targetPasteGraphItem);
        ClearCutModeItem();
      }
    }

    /// <summary>
    /// Walks up the parent chain and returns true when a parent's path is FolderConnection or,
    /// unless folderOnly is set, when a parent is a favorites place. With recursive false only the
    /// direct parent is tested. The walk stops with false at the first parent that has no cache
    /// item.
    /// </summary>
    internal bool IsWithinFolderConnection(GraphItem graphItem, bool recursive = true, bool folderOnly = false)
    {
      if (graphItem != null)
      {
        var parentItem = graphItem.Parent;
        if (parentItem?.CacheItem != null)
        {
          if (parentItem.CacheItem.Path == "FolderConnection" ||
            (!folderOnly && parentItem.CacheItem is FavoritesPlace))
            return true;
          if (recursive)
            return IsWithinFolderConnection(parentItem, recursive, folderOnly);
        }
      }
      return false;
    }

    /// <summary>
    /// Always walks the whole chain and also accepts the Computer browse place as a folder.
    /// Favorites count here with no option to exclude them.
    /// </summary>
    internal bool IsWithinFolder(GraphItem graphItem)
    {
      if (graphItem != null)
      {
        var parentItem = graphItem.Parent;
        if (parentItem?.CacheItem != null)
        {
          if (parentItem.CacheItem.Path == "FolderConnection" ||
            parentItem.CacheItem.TypeID == "esri_browsePlaces_Computer" || parentItem.CacheItem is FavoritesPlace)
            return true;
          else
            return IsWithinFolder(parentItem);
        }
      }
      return false;
    }
    /// <summary>
    /// Online items can always have their path copied without looking up a container. For other
    /// items the first item's container decides, using entries built from every item that has an
    /// ItemInfoValue.
    /// </summary>
    internal bool CanCopyPathItems(List<GraphItem> graphItems)
    {
      if (graphItems == null || graphItems.Count == 0)
      {
        return false;
      }
      var graphItem = graphItems.FirstOrDefault();
      if (graphItem == null)
      {
        return false;
      }
      var cacheItem = graphItem.CacheItem;
      if (cacheItem is IProjectItemContainer)
      {
        return false;
      }
      if (cacheItem is IOnlineItem || cacheItem is Portal.OnlineItem)
      {
        return true;
      }

      var destinationContainer = GetContainer(graphItem);

      if (destinationContainer == null)
      {
        return false;
      }

      var clipboardItems = new List<ClipboardItem>();
      foreach (var item in graphItems)
      {
        var clip = new ClipboardItem();

        if (item?.CacheItem?.ItemInfoValue != null)
        {
          clip.ItemInfoValue = item.CacheItem.ItemInfoValue;
          clipboardItems.Add(clip);
        }
      }

      return destinationContainer.CanCopyPath(clipboardItems);
    }

    /// <summary>
    /// Returns an empty string for an empty selection, a first item with no cache item, or no
    /// container. The online check uses the first item only, and when it passes the local CopyPath
    /// joins every selected item's path.
    /// </summary>
    internal Task<string> CopyPathAsync(List<GraphItem> selectedGraphItems)
    {
      if (selectedGraphItems.Count == 0)
      {
        return Task.FromResult("");
      }

      ClearCutModeItem();

      var graphItem = selectedGraphItems.FirstOrDefault();
      var item = graphItem.CacheItem;
      if (item != null)
      {
        var items = new List<Item>();
        foreach (var itemX in selectedGraphItems)
        {
          items.Add(itemX.CacheItem);
        }

        //if item is an online item, then the path is just the item's path
        if (item is IOnlineItem || item is Portal.OnlineItem)
        {
          return Task.FromResult(CopyPath(items));
        }

        var destinationContainer = GetContainer(graphItem);

        if (destinationContainer != null)
        {
          return destinationContainer.CopyPathAsync(items);
        }
      }
      return Task.FromResult("");
    }

    /// <summary>
    /// Joins paths with Environment.NewLine and no trailing separator; for paths A and B the result
    /// is A, a line break, then B. An empty sequence gives an empty string.
    /// </summary>
    private string CopyPath(IEnumerable<Item> items)
    {
      var path = string.Empty;
      var i = 0;
      foreach (var x in items)
      {
        if (i > 0)
        {
          path += Environment.NewLine;
        }

        path += x.Path;
        i++;
      }
      return path;
    }
    /// <summary>
    /// Top-level containers and places can never be deleted. With no container the decision falls
    /// to CheckItemsAsync. Otherwise any invalid item refuses the whole selection, items with no
    /// cache item are skipped, and the container's CanDelete decides for the rest.
    /// </summary>
    internal async Task<bool> CanDeleteItemsAsync(List<GraphItem> graphItems)
    {
      if (graphItems == null || graphItems.Count == 0)
      {
        return false;
      }
      var graphItem = graphItems.FirstOrDefault();
      if (graphItem == null)
      {
        return false;
      }

      var cacheItem = graphItem.CacheItem;
      if (cacheItem is IProjectItemContainer || cacheItem is ItemPlace)
      {
        return false;
      }

      var destinationContainer = GetContainer(graphItem);
      if (destinationContainer == null)
      {
        return await CheckItemsAsync(graphItems);
      }

      var itemsList = new List<Item>();
      foreach (var item in graphItems)
      {
        if (item?.CacheItem != null)
        {
          if (item.CacheItem.IsInvalid)
            return false;
          itemsList.Add(item.CacheItem);
        }
      }

      return destinationContainer.CanDelete(itemsList);
    }

    /// <summary>
    /// Uses the active catalog window, or failing that the active pane if it is a project window;
    /// with neither, deletion is refused. In a project view, online user content allows deletion
    /// while groups, featured items, Living Atlas, favorites and organization roots refuse it. The
    /// root's parent is checked the same way, without the favorites and organization cases. Items
    /// that do not implement IItemManagement are allowed.
    /// </summary>
    private async Task<bool> CheckItemsAsync(List<GraphItem> graphItems)
    {
      var activeWin = Project.GetActiveCatalogWindow();
      if (activeWin == null)
      {
        activeWin = FrameworkApplication.Panes.ActivePane as IProjectWindow;
        if (activeWin == null)
          return false;
      }

      if (activeWin is IProjectVM)
      {
        var vm = activeWin as IProjectVM;
        if (vm.CurrentRoot != null)
        {
          if (vm.CurrentRoot.ItemTypeID == @"esri_browsePlaces_Online_UserContent")
            return true;
          if (vm.CurrentRoot.ItemTypeID == @"esri_browsePlaces_Online_UserGroups")
            return false;
          if (vm.CurrentRoot.ItemTypeID == @"esri_browsePlaces_Online_FeaturedItems")
            return false;
          if (vm.CurrentRoot.ItemTypeID == @"esri_browsePlaces_OnlineLivingAtlasPlace")
            return false;
          if (vm.CurrentRoot.ItemTypeID == @"esri_browsePlaces_Online_MyFavorites")
            return false;
          if (vm.CurrentRoot.ItemTypeID == @"esri_browsePlaces_Online_MyOrganization")
            return false;

          var group = vm.CurrentRoot.Parent as ItemBaseVM;
          if (group != null)
          {
            if (group.ItemTypeID == @"esri_browsePlaces_Online_UserContent")
              return true;
            if (group.ItemTypeID == @"esri_browsePlaces_Online_UserGroups")
              return false;
            if (group.ItemTypeID == @"esri_browsePlaces_Online_FeaturedItems")
              return false;
            if (group.ItemTypeID == @"esri_browsePlaces_OnlineLivingAtlasPlace")
              return false;
          }
        }
      }

      foreach (var graphItem in graphItems)
      {
        if (graphItem?.CacheItem != null)
        {
          if (graphItem.CacheItem is IItemManagement)
          {
            var itemMgt = graphItem.CacheItem as IItemManagement;
            var status = false;
            // CanDelete runs on a background task, and the loop stops at the first item that
            // refuses.
            await BackgroundTask.Run(default(TaskPriority), () =>
            {
              status = itemMgt.CanDelete();
            }, BackgroundProgressor.None, TaskContinuationOptions.None);

            if (!status)
              return false;
          }
        }
      }
      return true;
    }

    /// <summary>
    /// Deletes, on one background task, every manageable item that still reports it can be deleted.
    /// Items that refuse or are not manageable are skipped without notice. The progressor callback
    /// does nothing.
    /// </summary>
    private Task DeleteItemsAsync(IEnumerable<GraphItem> graphItems)
    {
      var bkgndPrefs = new BackgroundProgressorSource(prog =>
      {
      });
      return BackgroundTask.Run(default(TaskPriority), () =>
      {
        foreach (var graphItem in graphItems)
        {
          if (graphItem?.CacheItem != null)
          {
            if (graphItem.CacheItem is IItemManagement)
            {
              var itemMgt = graphItem.CacheItem as IItemManagement;
              if (itemMgt.CanDelete())
                itemMgt.Delete();
            }
          }
        }
      }, bkgndPrefs.Progressor, TaskContinuationOptions.None);
    }

    /// <summary>
    /// Nothing happens for a null sequence, a first item with no cache item, or a top-level
    /// container. The container path deletes through the container. The other path asks for
    /// confirmation and then deletes item by item through IItemManagement.
    /// </summary>
    internal async Task DeleteAsync(IEnumerable<GraphItem> graphItems)
    {
      if (graphItems == null)
        return;

      GraphItem graphItem = graphItems.FirstOrDefault();
      var cacheItem = graphItem?.CacheItem;
      if (cacheItem == null || cacheItem is IProjectItemContainer)
        return;

      var destinationContainer = GetContainer(graphItem);
      if (destinationContainer == null)
      {
        var message = string.Empty;
        // The message is chosen in order: a portal folder gets its own text, else one item gets a
        // message naming it, else the multiple-items text is used. So two portal folders still get
        // the portal folder text.
        if (!string.IsNullOrEmpty(cacheItem.TypeID) && cacheItem.TypeID == "portal_folder")
        {
          message = Resources.Delete_Confirm_Message_PortalFolder;
        }
        else
          if (graphItems.Count() == 1)
        {
          message = string.Format(Resources.Delete_Confirm_Message_Item, graphItem.CacheItem.Name);
        }
        else
        {
          message = Resources.Delete_ConfirmMultiple_Message;
        }
        var response = DialogManager.ShowMessageBox(message, Resources.Delete_Confirm_Title, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question);
        if (response != System.Windows.MessageBoxResult.Yes)
        {
          return;
        }

        // Only the first item's type is checked. A portal item that refuses deletion shows a
        // message and stops the whole delete after the user has already confirmed.
        if (!string.IsNullOrEmpty(cacheItem.TypeID) && cacheItem.TypeID.StartsWith("portal_"))
        {
          if (cacheItem is IItemManagement)
          {
            var item = cacheItem as IItemManagement;
            if (cacheItem == null || !item.CanDelete())
            {
              DialogManager.ShowMessageBox(Resources.UseServerManagerToDeleteMsg, Resources.FailedToDeleteTitle, MessageBoxButton.OK, MessageBoxImage.Question);
              return;
            }
          }
        }

        await DeleteItemsAsync(graphItems);
        return;
      }
      var items = new List<Item>();
      foreach (var item in graphItems)
      {
        items.Add(item.CacheItem);
      }

      // The parent of the selected item is the view model marked busy during the delete, not the
      // selected item itself.
      var currentRootVM = CoreModule.Current.GetSelectedItem(true, useSelectedPane: true);
      if (currentRootVM != null)
      {
        currentRootVM = currentRootVM.Parent as ItemBaseVM;
      }

      if (currentRootVM != null)
      {
        currentRootVM.IsBusy = true;
      }
      if (currentRootVM != null)
      {
        currentRootVM.IsBusy = true;
      }
      await destinationContainer.DeleteAsync(items);
      if (currentRootVM != null)
      {
        currentRootVM.IsBusy = false;
      }
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// The order of checks matters. An item that is itself a container is returned as is. For
    /// copies, a child of a general folder or favorites place is sent to the FolderConnection
    /// container. Otherwise the item's container type is used. When it is empty, a parent that is a
    /// container is used, else the parent's type; if that is also empty the search repeats from the
    /// parent. An item with no type and no parent is looked up with an empty type.
    /// </summary>
    internal IProjectItemContainer GetContainer(GraphItem graphItem, bool isPasteOperation = false)
    {
      var cacheItem = graphItem.CacheItem;
      if (cacheItem == null)
      {
        return null;
      }

      if (cacheItem is IProjectItemContainer)
      {
        return cacheItem as IProjectItemContainer;
      }

      // Special cases for FolderConnection and Favorite Places for Copy Operation
      // need to force use of Connection and not that of favorites (as it is by default).
      if (!isPasteOperation && graphItem.Parent != null)
      {
        // Paste skips this redirect so the target's own container is used.
        if (graphItem.Parent.CacheItem.TypeID == "folder_general" || graphItem.Parent.CacheItem is FavoritesPlace)
        {
          return ItemCacheFactory.Current.GetProjectItemContainer2("FolderConnection");
        }
      }
      var containerType = GetContainerType(cacheItem);
      if (string.IsNullOrEmpty(containerType) && graphItem.Parent != null)
      {
        if (graphItem.Parent.CacheItem is IProjectItemContainer)
        {
          // The parent is used only when the item has no container type of its own.
          return graphItem.Parent.CacheItem as IProjectItemContainer;// for parent favorites we want to use that instead of the child connection folder/connection to database.
        }
        containerType = GetContainerType(graphItem.Parent.CacheItem);
        if (string.IsNullOrEmpty(containerType))
        {// in the case of a generic parent we want to move on and look upwards...
          return GetContainer(graphItem.Parent, isPasteOperation);
        }
      }
      return ItemCacheFactory.Current.GetProjectItemContainer2(containerType);
    }

    /// <summary>
    /// The item's own ContainerType wins, and the item cache's mapping from its typeID is used only
    /// when that is null or empty.
    /// </summary>
    private string GetContainerType(Item item)
    {
      var containerType = item.ContainerType;
      if (string.IsNullOrEmpty(containerType))
      {
        containerType = ItemCacheFactory.Current.GetContainerType(item.ItemInfoValue.typeID);
      }
      return containerType;
    }

    #endregion
  }
}
