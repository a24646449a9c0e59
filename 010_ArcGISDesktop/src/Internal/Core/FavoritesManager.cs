/*
 * Keeps the user's favourites in step between a JSON file in the per-user application data folder
 * and the child list of the favourites cache item. Public methods change that child list and each
 * item's favourite state, then call SaveFavorites, which rewrites the whole file. A file watcher
 * reacts to writes of that file by calling LoadFavorites, which builds the list on first load and
 * otherwise reconciles it with the file. The _initiatedHere flag and a one-second timestamp window
 * stop a reload after the manager's own writes, and _loadingFavorites, guarded by a lock, turns
 * away overlapping loads.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Core
{
  public sealed class FavoritesManager
  {
    /// <summary>
    /// One favourite as stored in the JSON file; the serializer maps property names to JSON keys,
    /// so renaming a property changes the file format. Path and TypeId together identify an entry
    /// when the file is reconciled with the list.
    /// </summary>
    internal class FavoriteItemDeserializeObject
    {
      public string TypeId { get; set; }
      public string Path { get; set; }
      public string Id { get; set; }

      public string url { get; set; }

      public string name { get; set; }

      /// <summary>
      /// On load, true becomes Persist_Favorite and false becomes Simple_Favorite.
      /// </summary>
      public bool persistFavorite { get; set; }
    }

    internal class FavoritesDeserializeObject
    {
      /// <summary>
      /// Starting with an empty list lets SaveFavorites append entries without a null check.
      /// </summary>
      public FavoritesDeserializeObject()
      {
        Items = new List<FavoriteItemDeserializeObject>();
      }

      public List<FavoriteItemDeserializeObject> Items { get; set; }
    }

    #region Private Members
    /// <summary>
    /// Full path of Favorites.json, fixed in the constructor and used for every read and write.
    /// </summary>
    private string _favoritesPath;
    /// <summary>
    /// Watches only the favourites file in its folder; its handlers run on the watcher's
    /// thread-pool threads, not on the UI thread.
    /// </summary>
    private System.IO.FileSystemWatcher _logFileWatcher;
    /// <summary>
    /// Set at the end of the constructor, so Current returns the most recently constructed
    /// instance.
    /// </summary>
    private static FavoritesManager _this = null;
    /// <summary>
    /// Cached after the first successful lookup; while the pane is not found, every access searches
    /// again.
    /// </summary>
    private ProjectDockPaneVM _projectDPVM;
    /// <summary>
    /// Write time of the last change that caused a reload; OnChanged reloads only for a write more
    /// than one second after it.
    /// </summary>
    private DateTime _readTime = DateTime.Now;
    /// <summary>
    /// Set by SaveFavorites just before it writes, and cleared by the next LoadFavorites or
    /// OnChanged, so the event caused by this instance's own write does not reread the file.
    /// </summary>
    private bool _initiatedHere = false;
    private object _favoritesLock = new object();
    /// <summary>
    /// True while a load runs; a concurrent LoadFavorites returns at once instead of waiting.
    /// </summary>
    private bool _loadingFavorites = false;
    #endregion
    internal FavoritesManager()
    {
      // Directory.CreateDirectory also creates any missing parent folders.
      string localApplicationPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Esri\\" + ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID + "\\Favorites");
      if (!Directory.Exists(localApplicationPath))
      {
        Directory.CreateDirectory(localApplicationPath);
      }
      _favoritesPath = System.IO.Path.Combine(localApplicationPath, "Favorites.json");
      _logFileWatcher = new FileSystemWatcher();
      _logFileWatcher.Path = localApplicationPath;
      _logFileWatcher.Filter = System.IO.Path.GetFileName(_favoritesPath);
      _logFileWatcher.NotifyFilter = NotifyFilters.LastWrite;
      // The watcher is enabled before _this is set, so an event can reach the handlers while the
      // constructor is still finishing.
      _logFileWatcher.Created += new FileSystemEventHandler(OnCreated);
      _logFileWatcher.Changed += new FileSystemEventHandler(OnChanged);
      _logFileWatcher.EnableRaisingEvents = true;
      _this = this;
    }

    internal static FavoritesManager Current => _this;

    private ProjectDockPaneVM ProjectDPVM
    {
      get
      {
        if (_projectDPVM == null)
        {
          _projectDPVM = FrameworkApplication.DockPaneManager.Find("esri_core_projectDockPane") as ProjectDockPaneVM;
        }

        return _projectDPVM;
      }
    }
    /// <summary>
    /// Returns false only when the user cancels the warning. Items that are not server connections
    /// or enterprise geodatabases return true at once. For example, a non-favourite connection file
    /// at C:\Data\a.ags outside the favourites folder shows the warning outside test mode, and
    /// Cancel returns false; UNC paths, files already in the favourites folder, items already
    /// favoured and test mode all return true.
    /// </summary>
    internal bool IsServerConnectionAndAllowCopy(Item item)
    {
      if (item.TypeID == "serverConnection_ags" || item.TypeID == "serverConnection_wcs"
        || item.TypeID == "serverConnection_wms" || item.TypeID == "serverConnection_wfs"
        || item.TypeID == "serverConnection_wmts" || item.TypeID == "database_egdb")
      {
        // PathHint takes priority when it is non-empty.
        string serverConnectionPath = string.IsNullOrEmpty(((IItemInternal)item).PathHint) ? item.Path : ((IItemInternal)item).PathHint;
        // The path must be absolute, because Uri throws UriFormatException for a relative string.
        Uri uri = new Uri(serverConnectionPath);
        if (!uri.IsUnc)
        {
          string currentDirectory = Directory.GetParent(serverConnectionPath).FullName;
          // This is the same folder the constructor builds, compared ignoring case.
          string targetDirctory = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Esri\\" + ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID + "\\Favorites");
          if (!currentDirectory.Equals(targetDirctory, StringComparison.CurrentCultureIgnoreCase) &&
            item.FavoriteState == FavoriteStates.None_Favorite)
          {
            if (!ArcGIS.Desktop.Internal.Framework.FrameworkApplication.TestMode)
            {
              if (ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(Resources.AddToFavoritesForLocalConnectionFilesMsg,
                Resources.Warning, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) != MessageBoxResult.OK)
              {
                return false;
              }
            }
          }
        }
      }

      return true;
    }

    /// <summary>
    /// An item that is already a favourite can only be raised to persistent here and is never
    /// lowered to simple. A new item is added as a child of the favourites cache item before its
    /// state is set and the file saved. The persistence notification is sent in both branches, even
    /// when nothing changed.
    /// </summary>
    public void AddFavorite(Item item, bool persist = false)
    {
      if (!ItemCacheFactory.Current.FavoritesGraphItem.IsLoaded)
      {
        LoadFavorites();
      }

      if (item != null)
      {
        if (IsFavoriteItem(item))
        {
          if (persist && item.FavoriteState != FavoriteStates.Persist_Favorite)
          {
            item.FavoriteState = FavoriteStates.Persist_Favorite;
            SaveFavorites();
          }
        }
        else
        {
          if (ItemCacheFactory.Current?.FavoritesGraphItem?.CacheItem != null)
          {
            ((IItemInternal)ItemCacheFactory.Current.FavoritesGraphItem.CacheItem).AddChild(item);
          }

          // Invalid items get their children refreshed and an invalid-state notification before
          // they are saved.
          if (item.IsInvalid)
          {
            ((IItemInternal)item).RefreshChildren(null);
            ItemCacheFactory.Current.NotifyItemInValidStateChanaged((Item)item);
          }

          item.FavoriteState = persist ? FavoriteStates.Persist_Favorite : FavoriteStates.Simple_Favorite;
          SaveFavorites();
        }
        ItemCacheFactory.Current.NotifyItemsPersistenceUpdated(item);
      }
    }

    /// <summary>
    /// Clears the item's state and removes it from the list and the cache. The file is saved even
    /// when item is null, which rewrites it unchanged.
    /// </summary>
    public void RemoveFavorite(Item item)
    {
      if (!ItemCacheFactory.Current.FavoritesGraphItem.IsLoaded)
      {
        LoadFavorites();
      }

      if (item != null)
      {
        item.FavoriteState = FavoriteStates.None_Favorite;
        ItemCacheFactory.Current.FavoritesGraphItem.CacheItem.RemoveChild(item);
        ItemCacheFactory.Current.RemoveItem(item, false, false, true, true);
      }
      SaveFavorites();
    }

    //For undo use
    public void InsertFavorite(int index, Item item)
    {
      if (item != null)
      {
        if (ItemCacheFactory.Current?.FavoritesGraphItem?.CacheItem != null)
        {
          if (index < 0)
          {
            ((IItemInternal)ItemCacheFactory.Current.FavoritesGraphItem.CacheItem).AddChild(item);
          }
          else
          {
            (ItemCacheFactory.Current.FavoritesGraphItem.CacheItem as FavoritesPlace).InsertChild(index, item);
          }
        }
      }

      SaveFavorites();
    }

    /// <summary>
    /// oldIndex is set to -1 before the search, so the caller sees -1 when the item is not in the
    /// list. If the item is missing, the index is negative or the item is already at index, nothing
    /// is saved. Otherwise the item is removed and then inserted at index, or at index - 1 when it
    /// moves down, because removing it shifts later items back. For example, with A,B,C,D, moving A
    /// from 0 to 3 removes A (B,C,D) and inserts at 2, giving B,C,A,D; moving D from 3 to 1 gives
    /// A,D,B,C.
    /// </summary>
    public void MoveFavorite(Item item, int index, ref int oldIndex)
    {
      if (index < 0 || item == null)
      {
        return;
      }

      if (item != null)
      {
        oldIndex = -1;
        for (int i = 0; i < ItemCacheFactory.Current.FavoritesGraphItem.CacheItem.GetChildren().Count(); i++)
        {
          Item subItem = ItemCacheFactory.Current.FavoritesGraphItem.CacheItem.GetChildren().ElementAt(i);
          // Matches by reference, the same as IsFavoriteItem.
          if (subItem != null && subItem == item)
          {
            oldIndex = i;
            break;
          }
        }

        if (oldIndex < 0 || oldIndex == index)
        {
          return;
        }

        ItemCacheFactory.Current.FavoritesGraphItem.CacheItem.RemoveChild(item);
        ItemCacheFactory.Current.RemoveItem(item, false, false, true, false);

        (ItemCacheFactory.Current.FavoritesGraphItem.CacheItem as FavoritesPlace).InsertChild(oldIndex < index ?
          index - 1 : index, item);
      }

      SaveFavorites();
    }

    /// <summary>
    /// Reverses MoveFavorite. If oldIndex is now beyond the end, the item is appended. The restored
    /// order is saved to the file.
    /// </summary>
    public void UnDoMoveFavorite(Item item, int oldIndex)
    {
      ItemCacheFactory.Current.FavoritesGraphItem.CacheItem.RemoveChild(item);

      // The count is taken after the removal, so an oldIndex equal to the remaining count appends.
      // Undoing the move of A in B,C,A,D to 0 removes A (B,C,D) and inserts it at 0, giving
      // A,B,C,D.
      if (oldIndex >= ItemCacheFactory.Current.FavoritesGraphItem.CacheItem.GetChildren().Count())
      {
        ((IItemInternal)ItemCacheFactory.Current.FavoritesGraphItem.CacheItem).AddChild(item);
      }
      else
      {
        (ItemCacheFactory.Current.FavoritesGraphItem.CacheItem as FavoritesPlace).InsertChild(oldIndex, item);
      }

      SaveFavorites();
    }

    /// <summary>
    /// Does not check that the item is in the list; it saves and notifies anyway, but SaveFavorites
    /// writes only the list's children, so the state of a non-member never reaches the file.
    /// </summary>
    public void PersistFavorite(Item item, bool persist = true)
    {
      if (!ItemCacheFactory.Current.FavoritesGraphItem.IsLoaded)
      {
        LoadFavorites();
      }
      if (item == null)
      {
        return;
      }
      item.FavoriteState = persist ? FavoriteStates.Persist_Favorite : FavoriteStates.Simple_Favorite;
      SaveFavorites();
      ItemCacheFactory.Current.NotifyItemsPersistenceUpdated(item);
    }

    /// <summary>
    /// Sets _initiatedHere before writing, so the watcher event from this write is treated as our
    /// own. A failed write is rethrown, and the UI "has items" flag is still updated from the list
    /// held in memory.
    /// </summary>
    public void SaveFavorites()
    {
      _initiatedHere = true;
      string jsonString = string.Empty;
      FavoritesDeserializeObject items = new FavoritesDeserializeObject();
      bool hasFavorites = ItemCacheFactory.Current.FavoritesGraphItem.CacheItem.GetChildren().Count() > 0;
      foreach (Item item in ItemCacheFactory.Current.FavoritesGraphItem.CacheItem.GetChildren())
      {
        FavoriteItemDeserializeObject favoriteItemDeserializeObject = new FavoriteItemDeserializeObject();
        favoriteItemDeserializeObject.TypeId = item.TypeID;
        favoriteItemDeserializeObject.Path = item.Path;
        favoriteItemDeserializeObject.Id = item.Guid;
        favoriteItemDeserializeObject.url = item.Url;
        favoriteItemDeserializeObject.name = item.Name;
        // Only persistence is stored; any other state is written as false and read back as
        // Simple_Favorite.
        favoriteItemDeserializeObject.persistFavorite = item.FavoriteState == FavoriteStates.Persist_Favorite;
        items.Items.Add(favoriteItemDeserializeObject);
      }

      try
      {
        // Serialize uses the default MaxJsonLength, while both readers raise the limit to
        // int.MaxValue.
        jsonString = new JavaScriptSerializer().Serialize(items);
        // WriteAllText replaces the whole file, and this write raises the watcher's Changed event.
        System.IO.File.WriteAllText(_favoritesPath, jsonString);
      }
      catch (Exception)
      {
        _initiatedHere = false;
        throw;
      }
      finally
      {
        UpdateFavoritesHasItemStatus(hasFavorites);
      }
    }

    public void LoadFavorites()
    {
      // After this instance's own save, the list in memory already matches the file, so the flag
      // is used up and the file is not reread; the next external change then reloads normally.
      if (_initiatedHere && ItemCacheFactory.Current.FavoritesGraphItem.IsLoaded)
      {
        _initiatedHere = false;
        return;
      }
      // The lock guards only the check and set of _loadingFavorites; the load itself runs outside
      // it.
      lock (_favoritesLock)
      {
        if (_loadingFavorites)
        {
          return;
        }
        _loadingFavorites = true;
      }

      // Both loaders are async void and return here at their first await, the retry delay, so the
      // flag below is cleared while a retry may still be running.
      if (!ItemCacheFactory.Current.FavoritesGraphItem.IsLoaded)
      {
        InitialFavoritesItems();
      }
      else
      {
        UpdateFavoritesItems();
      }

      lock (_favoritesLock)
      {
        _loadingFavorites = false;
      }
    }

    /// <summary>
    /// Adds every persistent favourite to the current project. An item that fails is skipped and the
    /// rest are still added.
    /// </summary>
    public async Task AddPersistFavoritesToProject()
    {
      if (!ItemCacheFactory.Current.FavoritesGraphItem.IsLoaded)
      {
        // Loading runs on the queued task thread, and the loop waits for it to finish.
        await QueuedTask.Run(() =>
        {
          LoadFavorites();
        });
      }
      // GetChildren is taken once, so the loop walks a snapshot of the list taken at this point.
      foreach (Item cachedProjectItem in ItemCacheFactory.Current.FavoritesGraphItem.CacheItem.GetChildren())
      {
        if (cachedProjectItem.FavoriteState == FavoriteStates.Persist_Favorite)
        {
          try
          {
            IProjectItem projectItem = cachedProjectItem as IProjectItem;
            await QueuedTask.Run(() =>
            {
              Project.Current.AddItem(projectItem);
            });
            // Runs after the await, on the continuation, not on the queued task.
            projectItem.OnAddToProject();
          }
          catch (Exception)
          {
          }
        }
      }
    }

    /// <summary>
    /// Looks the item up by reference in the favourites list. Persist_Favorite is always true;
    /// Simple_Favorite is true only when isProjectFavorite is false; any other state or an item not
    /// in the list is false. For example, a simple favourite checked with isProjectFavorite true
    /// returns false.
    /// </summary>
    public bool IsFavoriteItem(Item item, bool isProjectFavorite = false)
    {
      if (item == null)
      {
        return false;
      }

      if (!ItemCacheFactory.Current.FavoritesGraphItem.IsLoaded)
      {
        LoadFavorites();
      }

      Item favoriteItem = ItemCacheFactory.Current.FavoritesGraphItem.CacheItem.GetChildren().FirstOrDefault(x => x == item);
      if (favoriteItem == null)
      {
        return false;
      }

      if (favoriteItem.FavoriteState == FavoriteStates.Simple_Favorite && !isProjectFavorite)
      {
        return true;
      }

      if (favoriteItem.FavoriteState == FavoriteStates.Simple_Favorite && isProjectFavorite)
      {
        return false;
      }

      if (favoriteItem.FavoriteState == FavoriteStates.Persist_Favorite)
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// This method is used to determine if a given type can be added as a favorite item.
    /// </summary>
    public bool CanAddAsFavoriteItem(ItemInfoValue iiv)
    {
      // Matching is exact and case-sensitive; any other string, including null, falls to default
      // and returns false.
      switch (iiv.typeID)
      {
        case "folder_general":
        case "database_fgdb":
        case "database_sqlite":
        case "database_mgdb":
        case "database_oledb":
        case "database_egdb":
        case "serverConnection_ags":
        case "serverConnection_wcs":
        case "serverConnection_wms":
        case "serverConnection_wfs":
        case "serverConnection_wmts":
        case "statisticalDataCollections_sdcx":
        case "segmentationProfile_sgprofile":
        case "targetGroup_sgtargetgroup":
        case "huffModel_huffmodel":
        case "file_stylx":
        case "toolbox":
        case "toolbox_pyt":
        case "variableList_variablelist":
          return true;
        default:
          return false;
      }
    }

    #region Private Methods
    /// <summary>
    /// Skipped in test mode; otherwise every creation of the file triggers a load.
    /// </summary>
    private void OnCreated(object sender, FileSystemEventArgs e)
    {
      if (!ArcGIS.Desktop.Internal.Framework.FrameworkApplication.TestMode)
      {
        LoadFavorites();
      }
    }

    private void OnChanged(object sender, FileSystemEventArgs e)
    {
      if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.TestMode)
      {
        return;
      }
      DateTime lastWriteTime = System.IO.File.GetLastWriteTime(e.FullPath);
      // 10,000,000 ticks is one second. The watcher often raises several Changed events for one
      // write, and this window merges them: with _readTime at 10:00:00.0, a write time of
      // 10:00:00.5 (5,000,000 ticks) does not reload, while one at 10:00:02 reloads and moves
      // _readTime forward.
      if (lastWriteTime.Subtract(_readTime).Ticks > 10000000)
      {
        _readTime = lastWriteTime;
        LoadFavorites();
      }
      else
      {
        // A change inside the window still clears the own-write flag, so the next LoadFavorites
        // rereads the file.
        _initiatedHere = false;
      }
    }

    /// <summary>
    /// Does nothing while the project dock pane cannot be found.
    /// </summary>
    private void UpdateFavoritesHasItemStatus(bool hasItem)
    {
      if (ProjectDPVM != null)
      {
        ProjectDPVM.UpdateFavoritesHasItemStatus(hasItem);
      }
    }

    /// <summary>
    /// Tries the read up to five times, 300 ms apart, because the file may be locked while another
    /// process writes it; the first try runs at once. A missing file sets the status to false and
    /// returns, and failing five times returns silently; either way IsLoaded stays false, so the
    /// next public call tries again. Each entry is resolved by path and type; when no info is
    /// found, a placeholder is built from the stored fields and marked invalid. The stored name
    /// always overrides the resolved name.
    /// </summary>
    private async void InitialFavoritesItems()
    {
      FavoritesDeserializeObject response = null;
      bool continueRead = true;
      int readCount = 0;
      while (continueRead)
      {
        if (readCount > 0)
        {
          await Task.Delay(300);
        }
        try
        {
          readCount++;
          string jsonString = string.Empty;
          jsonString = System.IO.File.ReadAllText(_favoritesPath);
          var serializer = new JavaScriptSerializer() { MaxJsonLength = int.MaxValue };
          response = serializer.Deserialize<FavoritesDeserializeObject>(jsonString);
          continueRead = false;
        }
        catch (Exception exc)
        {
          if (exc is FileNotFoundException)
          {
            UpdateFavoritesHasItemStatus(false);
            return;
          }
          if (readCount >= 5)
          {
            return;
          }
        }
      }
      UpdateFavoritesHasItemStatus(response != null && response.Items.Count > 0);
      // A file that holds the JSON literal null deserializes to null; the list is then left
      // untouched and IsLoaded stays false.
      if (response == null)
      {
        return;
      }
      Item parentItem = ItemCacheFactory.Current.FavoritesGraphItem.CacheItem;
      // Clearing first keeps a repeated initial load from adding the same items twice.
      parentItem.ClearChildren();
      List<Item> items = new List<Item>();
      for (int i = 0; i < response.Items.Count; i++)
      {
        Item item;
        ItemInfoValue? itemInfo = ItemInfoHelper.GetItemInfoValue(response.Items[i].Path, response.Items[i].TypeId);
        if (!itemInfo.HasValue)
        {
          ItemInfoValue iiv = new ItemInfoValue();
          iiv.name = response.Items[i].name;
          iiv.catalogPath = response.Items[i].Path;
          iiv.typeID = response.Items[i].TypeId;
          iiv.url = response.Items[i].url;
          item = ItemCacheFactory.Current.CreateCachedProjectItem(iiv);
          item.IsInvalid = true;
        }
        else
        {
          ItemInfoValue iiv = itemInfo.Value;
          iiv.name = response.Items[i].name;
          item = ItemCacheFactory.Current.CreateCachedProjectItem(iiv);
        }

        item.FavoriteState = response.Items[i].persistFavorite ? FavoriteStates.Persist_Favorite : FavoriteStates.Simple_Favorite;
        items.Add(item);
      }

      parentItem.AddRangeToChildren(items);
      // IsLoaded is set only after every child has been added.
      ItemCacheFactory.Current.FavoritesGraphItem.IsLoaded = true;
    }

    /// <summary>
    /// Uses the same five-try read as InitialFavoritesItems, then reconciles in place. It first
    /// removes children whose Path and TypeID are not in the file. Then, for each file entry in
    /// order, it rebuilds the child when it is missing or renamed, or else updates its state and
    /// validity and moves it to the entry's position. For example, children A,B,C and file C,A: B
    /// is removed (A,C); at i=0, C is found but A sits there, so C is moved to 0 (C,A); at i=1, A
    /// already fits.
    /// </summary>
    private async void UpdateFavoritesItems()
    {
      FavoritesDeserializeObject response = null;
      bool continueRead = true;
      int readCount = 0;
      while (continueRead)
      {
        if (readCount > 0)
        {
          await Task.Delay(300);
        }
        try
        {
          readCount++;
          string jsonString = string.Empty;
          jsonString = System.IO.File.ReadAllText(_favoritesPath);
          var serializer = new JavaScriptSerializer() { MaxJsonLength = int.MaxValue };
          response = serializer.Deserialize<FavoritesDeserializeObject>(jsonString);
          continueRead = false;
        }
        catch (Exception exc)
        {
          if (exc is FileNotFoundException)
          {
            UpdateFavoritesHasItemStatus(false);
            return;
          }
          if (readCount >= 5)
          {
            return;
          }
        }
      }
      UpdateFavoritesHasItemStatus(response != null && response.Items != null && response.Items.Count > 0);
      Item parentItem = ItemCacheFactory.Current.FavoritesGraphItem.CacheItem;
      Item[] previousItems = parentItem.GetChildren();
      // Walking backwards keeps the indices of children not yet checked valid as others are
      // removed.
      for (int i = previousItems.Count() - 1; i >= 0; i--)
      {
        // When the file deserialized to null, nothing is removed.
        if (response != null && response.Items != null &&
          response.Items.Find(x => x.Path == previousItems[i].Path && x.TypeId == previousItems[i].TypeID) == null)
        {
          parentItem.RemoveChild(previousItems[i]);
          ItemCacheFactory.Current.RemoveItem(previousItems[i], false, false, true, false);
        }
      }

      if (response != null && response.Items != null)
      {
        for (int i = 0; i < response.Items.Count; i++)
        {
          // The snapshot is refreshed on each pass because earlier passes change the children.
          previousItems = parentItem.GetChildren();
          Item childItem = previousItems.FirstOrDefault(x => x.TypeID == response.Items[i].TypeId && x.Path == response.Items[i].Path);
          // A name change in the file replaces the item rather than renaming it.
          if (childItem == null || childItem.Name != response.Items[i].name)
          {
            if (childItem != null)
            {
              parentItem.RemoveChild(childItem);
              ItemCacheFactory.Current.RemoveItem(childItem, false, false, true, false);
            }
            Item item;
            ItemInfoValue? itemInfo = ItemInfoHelper.GetItemInfoValue(response.Items[i].Path, response.Items[i].TypeId);
            if (!itemInfo.HasValue)
            {
              ItemInfoValue iiv = new ItemInfoValue();
              iiv.name = response.Items[i].name;
              iiv.catalogPath = response.Items[i].Path;
              iiv.typeID = response.Items[i].TypeId;
              iiv.url = response.Items[i].url;
              item = ItemCacheFactory.Current.CreateCachedProjectItem(iiv);
              item.IsInvalid = true;
            }
            else
            {
              ItemInfoValue iiv = itemInfo.Value;
              iiv.name = response.Items[i].name;
              item = ItemCacheFactory.Current.CreateCachedProjectItem(iiv);
            }

            item.FavoriteState = response.Items[i].persistFavorite ? FavoriteStates.Persist_Favorite : FavoriteStates.Simple_Favorite;
            // When fewer children exist than i, the new item is appended instead of inserted.
            if (previousItems.Count() <= i)
            {
              ((IItemInternal)parentItem).AddChild(item);
            }
            else
            {
              parentItem.InsertChild(i, item);
            }

            ItemCacheFactory.Current.NotifyItemInValidStateChanaged(item);
          }
          else
          {
            // persistFavoriteChangeOnly is true when the stored state already matches the file;
            // when it is false, the state is updated and a persistence notification is sent.
            bool persistFavoriteChangeOnly = childItem.FavoriteState == (response.Items[i].persistFavorite ? FavoriteStates.Persist_Favorite : FavoriteStates.Simple_Favorite);
            if (!persistFavoriteChangeOnly)
            {
              childItem.FavoriteState = response.Items[i].persistFavorite ? FavoriteStates.Persist_Favorite : FavoriteStates.Simple_Favorite;
            }
            // Compares the snapshot's entry at position i; if it is not this entry, the child is
            // moved to i, or appended when the list is shorter.
            if (previousItems.Count() <= i || previousItems[i].TypeID != response.Items[i].TypeId || previousItems[i].Path != response.Items[i].Path)
            {
              parentItem.RemoveChild(childItem);
              ItemCacheFactory.Current.RemoveItem(childItem, false, false, true, false);
              if (previousItems.Count() <= i)
              {
                ((IItemInternal)parentItem).AddChild(childItem);
              }
              else
              {
                parentItem.InsertChild(i, childItem);
              }
            }
            if (!persistFavoriteChangeOnly)
            {
              ItemCacheFactory.Current.NotifyItemsPersistenceUpdated(childItem);
            }
            // Validity is checked again on every reload, so an item whose data has reappeared
            // becomes valid again.
            if (!ItemInfoHelper.GetItemInfoValue(response.Items[i].Path, response.Items[i].TypeId).HasValue)
            {
              childItem.IsInvalid = true;
            }
            else
            {
              childItem.IsInvalid = false;
            }

            ItemCacheFactory.Current.NotifyItemInValidStateChanaged(childItem);
          }
        }
      }

      // Set even when the file deserialized to null, unlike in the initial load.
      ItemCacheFactory.Current.FavoritesGraphItem.IsLoaded = true;
    }
    #endregion

  }
}
