using ArcGIS.Desktop.Internal.Core.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Properties;
using Newtonsoft.Json;
using System.IO;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.Core.Operations;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Core
{
  public sealed class FavoritesManager
  {
    #region Nested classes
    internal class FavoriteItemDeserializeObject
    {
      public string TypeId { get; set; }
      public string Path { get; set; }
      public string Id { get; set; }
      public string url { get; set; }
      public string name { get; set; }
      public bool persistFavorite { get; set; }
    }

    internal class FavoritesDeserializeObject
    {
      public FavoritesDeserializeObject()
      {
        Items = new List<FavoriteItemDeserializeObject>();
      }

      public List<FavoriteItemDeserializeObject> Items { get; set; }
    }
    #endregion

    #region Private fields
    private string _favoritesPath;
    private FileSystemWatcher _logFileWatcher;
    private static FavoritesManager _this;

    private ProjectDockPaneVM _projectDPVM;
    private DateTime _readTime = DateTime.Now;
    private bool _initiatedHere;

    private object _favoritesLock = new object();
    private bool _loadingFavorites;

    #endregion 

    /// <summary>
    /// Internal constructor to ensure that <see cref="FavoritesManager"/> cannot be instantiated outside the add-in.
    /// </summary>
    internal FavoritesManager()
    {
      SetFavoritesPathAndWatcher();
      _this = this;
    }

    public static FavoritesManager Current
    {
      get { return _this; }
    }

    private ProjectDockPaneVM ProjectDPVM
    {
      get
      {
        if (_projectDPVM == null)
          _projectDPVM = FrameworkApplication.DockPaneManager.Find("esri_core_projectDockPane") as ProjectDockPaneVM;
        return _projectDPVM;
      }
    }

    #region Internal methods
    internal IEnumerable<string> ModifyContextMenu(string[] cmdIDs)
    {
      var ret = new List<string>();
      foreach (var item in cmdIDs)
      {
        // These commands are dropped from the favourites context menu. Separators are placed
        // before Copy and after Remove Favorite.
        if (item == "esri_core_addToProject" || //Add To Project
            item == "esri_mapping_importFileStylxButton" || //Add Style to Project
            item == "esri_addFavoriteButton" || //Add As Favorite
            item == "esri_addProjectItemToNewProjectsButton" || //Add To All New Projects     
            item == "esri_core_editCutButton" || //Cut
            item == "esri_projectItemAddToProjectButton" || //Add To Project
            item == "AliasProjectItemMenu" //Project Alias Menu
            )
          continue;

        if (item == "esri_core_editCopyButton")
          ret.Add("separator");

        ret.Add(item);

        if (item == "esri_removeFavoriteButton")
          ret.Add("separator");
      }
      return ret;
    }

    /// <summary>
    /// Gets All the favorited catalog paths from favorites manager.
    /// </summary>
    /// <returns></returns>
    public IReadOnlyList<Favorite> GetFavorites()
    {
      if (!ItemCacheFactory.Current.FavoritesGraphItem.IsLoaded)
        LoadFavorites();

      return ItemCacheFactory.Current.FavoritesGraphItem.CacheItem.GetChildren().Select(x => new Favorite(x)).ToList();
    }

    public int GetFavoritesCount()
    {
      if (!ItemCacheFactory.Current.FavoritesGraphItem.IsLoaded)
        LoadFavorites();

      return ((IItemInternal)ItemCacheFactory.Current.FavoritesGraphItem.CacheItem).Count;
    }

    /// <summary>
    /// This is here to handle the source of the problem that is reported when favorites are not showing
    /// but should. Typically due to the favorites json file gets updated when the load checks are done
    /// </summary>
    public void RefreshFavorites()
    {
      SetFavoritesPathAndWatcher();
      //Clear the favorites place
      //Can't call clear - the computer can still be priming the place
      ItemCacheFactory.Current.ResetFavoriteItemPlace();
      LoadFavorites();
    }

    /// <summary>
    /// Checks if an item can be added as a favorite
    /// for the current project
    /// </summary>
    /// <param name="item"></param>
    public bool CanAddAsFavorite(Item item)
    {
      return CanAddAsFavoriteItem(item.ItemInfoValue);
    }

    /// <summary>
    /// Adds to project favorites.
    /// Excludes Add To All New Projects favorites.
    /// </summary>
    /// <param name="item">Item to be added</param>
    /// <returns>Added Favorite item</returns>
    public Favorite AddFavorite(Item item)
    {
      return AddFavorite(item, false);
    }

    /// <summary>
    /// Include Add To All New Projects favorites.
    /// </summary>
    /// <param name="item">Item to be added</param>
    /// <param name="addToAllNewProjects">
    /// Persist option for the favorite.
    /// "true" is yes and "false" is no.
    /// </param>
    /// <returns>Added Favorite item</returns>
    public Favorite AddFavorite(Item item, bool addToAllNewProjects)
    {
      if (!CanAddAsFavorite(item))
        return null;

      var op = new AddFavoritesItemOperation(item, addToAllNewProjects, -1);
      CoreModule.OperationManager.Do(op);

      return GetFavorite(op.GetResult());
    }

    /// <summary>
    /// Removes the favorited item from favorite list
    /// </summary>
    /// <param name="item"></param>
    public void RemoveFavorite(Item item)
    {
      RemoveFavoriteImpl(item);
    }

    /// <summary>
    /// Insert the favorite to a place within favorites list
    /// </summary>
    /// <param name="item"></param>
    /// <param name="index"></param>
    /// <returns>inserted item</returns>
    public Favorite InsertFavorite(Item item, int index)
    {
      return InsertFavorite(item, index, false);
    }

    /// <summary>
    /// Insert the favorite to a place within favorites list
    /// </summary>
    /// <param name="item"></param>
    /// <param name="index"></param>
    /// <returns>inserted item</returns>
    public Favorite InsertFavorite(Item item, int index, bool addToAllNewProjects)
    {
      if (!CanAddAsFavorite(item))
        return null;

      InsertFavoriteImpl(item, index, addToAllNewProjects);

      return GetFavorite(item);
    }

    /// <summary>
    /// Gets the matching Favorite item for a given item.
    /// </summary>
    /// <param name="item"></param>
    /// <returns>Favorite item or null</returns>
    public Favorite GetFavorite(Item item)
    {
      var items = GetFavoriteImpl(item);

      if (items == null)
        return null;

      return new Favorite(items);
    }

    /// <summary>
    /// Sets the persist option for the favorite item.
    /// If the favorite state set to "true" the item will be added to all new projects.
    /// </summary>
    /// <param name="item">Item</param>
    public void SetIsAddedToAllNewProjects(Item item)
    {
      ChangeFavoriteState(item, true);
    }

    /// <summary>
    /// Clears the persist option for the favorite item.
    /// If the favorite state set to "false" the item will not be added to all new projects.
    /// </summary>
    /// <param name="item">Item</param>
    public void ClearIsAddedToAllNewProjects(Item item)
    {
      ChangeFavoriteState(item, false);
    }

    #region ExportUserFavorites
    /// <summary>
    /// Save all the Favorites using a file save dialog.
    /// </summary>
    public void ExportUserFavoritesWithPrompt()
    {
      // Configure the browse patterns
      var dlgEnv = new BrowseEnvironment("esri_browseDialogFilters_json_file");
      dlgEnv.Title = Resources.ExportFavorites;
      dlgEnv.IsSaveMode = true;
      dlgEnv.SaveLocation = true;
      dlgEnv.IsMultipleSelect = false;

      var result = BrowseDialog.ShowDialog(dlgEnv);
      if (result.HasValue && result.Value)
      {
        var paths = dlgEnv.SelectedText;
        ExportUserFavorites(paths);
      }
    }

    /// <summary>
    /// Save all the Favorites using the current user profile
    /// to the specified file.
    /// </summary>
    public void ExportUserFavorites(string targetPath)
    {
      string sourcePath = Util.GetFavoritesFileLocation();
      // The ".json" extension is added unless the path already ends with it, in any case. A failed
      // copy is ignored and leaves no error.
      if (!targetPath.ToLower().EndsWith(".json"))
        targetPath += ".json";

      if (!String.IsNullOrEmpty(sourcePath))
      {
        try
        {
          File.Copy(sourcePath, targetPath, true);
        }
        catch
        {
        }
      }
    }
    #endregion
    #endregion 

    #region Internal methods
    internal void MoveFavorite(int oldIndex, int newIndex)
    {
      // Indexes outside the list, or a move to the same position, are ignored without raising any
      // error.
      if (oldIndex < 0) return;
      if (oldIndex == newIndex) return;

      var favoritesPlace = ItemCacheFactory.Current.FavoritesGraphItem.CacheItem;

      var items = favoritesPlace.GetChildren();
      if (oldIndex >= items.Count()) return;

      var item = items[oldIndex];
      if (item == null) return;
      var tempOldIndex = -1;

      MoveFavoriteImpl(item, newIndex, ref tempOldIndex);
    }

    //Used by AddFavoritesItemOperation. Don't call this directly - only if you know what you are doing..
    internal void AddFavoriteImpl(Item item, bool persist = false)
    {
      if (!ItemCacheFactory.Current.FavoritesGraphItem.IsLoaded)
        LoadFavorites();

      if (item != null)
      {
        var isFavorite = IsFavoriteItem(item);

        if (isFavorite)
        {
          // An item that is already a favourite is not added again. Only its persist state is
          // brought in line with the argument, and the file is saved only if that state changed.
          var favoriteItem = GetFavoriteImpl(item) ?? item;
          if (persist && favoriteItem.FavoriteState != FavoriteStates.Persist_Favorite)
          {
            favoriteItem.FavoriteState = FavoriteStates.Persist_Favorite;
            SaveFavorites();
          }
          else if (!persist && favoriteItem.FavoriteState == FavoriteStates.Persist_Favorite)
          {
            favoriteItem.FavoriteState = FavoriteStates.Simple_Favorite;
            SaveFavorites();
          }
        }
        else
        {
          if (ItemCacheFactory.Current?.FavoritesGraphItem?.CacheItem != null)
            ((IItemInternal)ItemCacheFactory.Current.FavoritesGraphItem.CacheItem).AddChild(item);

          item.FavoriteState = persist ? FavoriteStates.Persist_Favorite : FavoriteStates.Simple_Favorite;

          SaveFavorites();
        }
        ItemCacheFactory.Current.NotifyItemsPersistenceUpdated(item);
      }
    }

    //Used by RemoveFavoritesItemOperation. Don't call this directly - only if you know what you are doing..
    internal void RemoveFavoriteImpl(Item item, bool removeItem = true)
    {
      if (!ItemCacheFactory.Current.FavoritesGraphItem.IsLoaded)
        LoadFavorites();

      if (item != null)
      {
        // The stored favourite is removed, also when another instance of it (same path) is passed.
        item = GetFavoriteImpl(item) ?? item;
        item.FavoriteState = FavoriteStates.None_Favorite;

        ItemCacheFactory.Current.FavoritesGraphItem.CacheItem.RemoveChild(item);

        // If removeItem is false, the item stays in the item cache and is only removed from the
        // favourites place.
        if (removeItem)
        {
          ItemCacheFactory.Current.RemoveItem(item, false, false, true, true);
        }
      }

      SaveFavorites();
    }

    //Used by InsertFavoritesItemOperation. Don't call this directly - only if you know what you are doing..
    //Must call SaveChanges.
    internal void InsertFavoriteImpl(Item item, int index, bool persist = false)
    {
      if (item != null)
      {
        if (ItemCacheFactory.Current?.FavoritesGraphItem?.CacheItem != null)
        {
          var favoritesPlace = ItemCacheFactory.Current.FavoritesGraphItem.CacheItem;

          // A negative index appends the item. An index past the end is clamped to the child
          // count, so the item is appended there too.
          if (index < 0)
            ((IItemInternal)favoritesPlace).AddChild(item);
          else
          {
            var childCount = favoritesPlace.GetChildren().Count();
            if (index > childCount)
              index = childCount;

            (favoritesPlace as FavoritesPlace).InsertChild(index, item);
          }
          item.FavoriteState = persist ? FavoriteStates.Persist_Favorite : FavoriteStates.Simple_Favorite;
          SaveFavorites();
          ItemCacheFactory.Current.NotifyItemsPersistenceUpdated(item);
        }
      }
    }

    //Used by MoveFavoritesItemOperation. Don't call this directly - only if you know what you are doing..
    //Must call SaveChanges.
    internal void MoveFavoriteImpl(Item item, int index, ref int oldIndex)
    {
      if (index < 0) return;
      if (item == null) return;

      if (item != null)
      {
        oldIndex = -1;
        var items = ItemCacheFactory.Current.FavoritesGraphItem.CacheItem.GetChildren();
        // The old index is looked up by reference equality and is returned through the ref
        // parameter, so that undo can restore the previous position.
        for (int i = 0; i < items.Count(); i++)
        {
          var fav = items.ElementAt(i);
          if (fav != null && fav == item)
          {
            oldIndex = i;
            break;
          }
        }
        // An item that is not in the list, or that is already at the target index, is left in
        // place and nothing is saved.
        if (oldIndex < 0 || oldIndex == index)
          return;

        ItemCacheFactory.Current.FavoritesGraphItem.CacheItem.RemoveChild(item);
        ItemCacheFactory.Current.RemoveItem(item, false, false, true, true);
        //Correct insertion index only when old index position is forward direction.
        //When moved backward, no need of any adjustment.
        (ItemCacheFactory.Current.FavoritesGraphItem.CacheItem as FavoritesPlace).InsertChild(oldIndex < index ? (index - 1) : index, item);
      }

      SaveFavorites();
    }

    internal void ChangeFavoriteState(Item item, bool addAsProjectItemToAllNewProjects)
    {
      Item favoriteItem = GetFavoriteImpl(item);

      if (favoriteItem != null)
      {
        bool isOperationAllowed = false;

        // A state change is applied only when it is a real transition: Simple to Persist, or
        // Persist to Simple. A request that matches the current state does nothing.
        if (favoriteItem.FavoriteState == FavoriteStates.Simple_Favorite & addAsProjectItemToAllNewProjects)
        {
          isOperationAllowed = true;
        }
        else if (favoriteItem.FavoriteState == FavoriteStates.Persist_Favorite & !addAsProjectItemToAllNewProjects)
        {
          isOperationAllowed = true;
        }

        if (isOperationAllowed)
        {
          favoriteItem.FavoriteState = addAsProjectItemToAllNewProjects ? FavoriteStates.Persist_Favorite : FavoriteStates.Simple_Favorite;

          SaveFavorites();
          ItemCacheFactory.Current.NotifyItemsPersistenceUpdated(item);
        }
      }
    }

    //Used by undo
    internal void UnDoMoveFavorite(Item item, int oldIndex)
    {
      //Does not raise any events for UI update - as none of the items are displayed
      //Remove from heirarchy and re-insert at oldIndex.
      ItemCacheFactory.Current.RemoveItem(item, false, false, true, true);
      ItemCacheFactory.Current.FavoritesGraphItem.CacheItem.RemoveChild(item);
      // If the old index is past the end of the shrunken list, the item is appended instead.
      if (oldIndex >= ItemCacheFactory.Current.FavoritesGraphItem.CacheItem.GetChildren().Count())
      {
        ((IItemInternal)ItemCacheFactory.Current.FavoritesGraphItem.CacheItem).AddChild(item);
        SaveFavorites();
        return;
      }
      (ItemCacheFactory.Current.FavoritesGraphItem.CacheItem as FavoritesPlace).InsertChild(oldIndex, item);
      SaveFavorites();
    }
    //Used by DragDrop
    internal void PersistFavorite(Item item, bool persist = true)
    {
      if (!ItemCacheFactory.Current.FavoritesGraphItem.IsLoaded)
        LoadFavorites();

      if (item == null)
        return;

      item.FavoriteState = persist ? FavoriteStates.Persist_Favorite : FavoriteStates.Simple_Favorite;
      SaveFavorites();
      ItemCacheFactory.Current.NotifyItemsPersistenceUpdated(item);
    }


    //Used by AddFavoritesItemOperation. Don't call this directly - only if you know what you are doing..
    //Assumes that .ElraVo.Favorites.json exists with valid content and was read in by Favorites InitialFavoritesItems method
    internal void SaveFavorites()
    {
      SaveFavoritesToJson();
      FavoritesChangedEvent.Publish(new EventArgs());
    }

    internal void SaveFavoritesToJson()
    {
      // The flag tells the next LoadFavorites call to skip the reload triggered by this save.
      // Write errors are swallowed, but the has-items status is always updated.
      _initiatedHere = true;
      var serializedFavorites = string.Empty;
      var sourceFavorites = new FavoritesDeserializeObject();
      var favoritesChildren = ItemCacheFactory.Current.FavoritesGraphItem.CacheItem.GetChildren();
      var haveFavorites = favoritesChildren.Count() > 0;

      foreach (var item in favoritesChildren)
      {
        var newFav = new FavoriteItemDeserializeObject();
        newFav.TypeId = item.TypeID;
        newFav.Path = item.Path;
        newFav.Id = item.Guid;
        newFav.url = item.Url;
        newFav.name = item.Name;
        newFav.persistFavorite = item.FavoriteState == FavoriteStates.Persist_Favorite;
        sourceFavorites.Items.Add(newFav);
      }

      try
      {
        serializedFavorites = System.Text.Json.JsonSerializer.Serialize(sourceFavorites);
        File.WriteAllText(_favoritesPath, serializedFavorites);
      }
      catch (Exception)
      { }
      finally
      {
        UpdateFavoritesHasItemStatus(haveFavorites);
      }
    }

    /// <summary>
    /// Do not call me directly - use the Core catalog
    /// </summary>
    internal void LoadFavorites()
    {
      //If this call was initiated by the save method, just leave - no need to re-initialize from the file
      if (_initiatedHere && ItemCacheFactory.Current.FavoritesGraphItem.IsLoaded)
      {
        _initiatedHere = false;
        return;
      }

      // The flag is tested and set under the lock so that watcher callbacks and callers arriving
      // together start only one load. A second caller returns at once without waiting, even if the
      // list is not loaded yet.
      lock (_favoritesLock)
      {
        if (_loadingFavorites)
          return;

        _loadingFavorites = true;
      }

      // Both load paths are async void and return at their first await, so the flag can be cleared
      // here while the read is still running.
      if (!ItemCacheFactory.Current.FavoritesGraphItem.IsLoaded)
        InitialFavoritesItems();
      else
      {
        UpdateFavoritesItems();
      }

      lock (_favoritesLock)
      {
        _loadingFavorites = false;
      }
    }

    internal async Task AddPersistFavoritesToProject()
    {
      var project = Project.Current;

      if (project == null)
        return;

      if (!ItemCacheFactory.Current.FavoritesGraphItem.IsLoaded)
      {
        await QueuedTask.Run(() =>
        {
          this.LoadFavorites();
        });
      }

      try
      {
        var items = ItemCacheFactory.Current.FavoritesGraphItem.CacheItem.GetChildren();

        foreach (var item in items)
        {
          // Only persisted favourites are added to the project. Each one is added on the queued
          // thread, and OnAddToProject is then called on the calling thread.
          if (item.FavoriteState == FavoriteStates.Persist_Favorite)
          {
            try
            {
              var projectItem = item as IProjectItem;

              await QueuedTask.Run(() =>
              {
                project.AddItem(projectItem);
              });

              projectItem.OnAddToProject();
            }
            catch (Exception)
            {
            }
          }
        }
      }
      catch (Exception)
      {
        //catch if tasks returns an empty Task
      }
    }

    /// <summary>
    /// Returns whether the passed in item is marked as a favorite
    /// </summary>
    internal Item GetFavoriteImpl(Item item)
    {
      if (item == null)
        return null;

      if (!ItemCacheFactory.Current.FavoritesGraphItem.IsLoaded)
        LoadFavorites();

      var items = ItemCacheFactory.Current.FavoritesGraphItem.CacheItem.GetChildren();
      Item value = items.FirstOrDefault(x => x == item);

      if (value == null && item is IDesktopItem2)
      {
        {
          // Desktop items that are not the same instance are matched by path, ignoring case.
          value = value = items.FirstOrDefault(x => string.Equals(x.Path, item.Path, StringComparison.OrdinalIgnoreCase));
        }

      }
      return value;
    }

    internal bool IsFavoriteItem(Item item, bool isProjectFavorite = false)
    {
      if (item == null)
        return false;

      Item favoriteItem = GetFavoriteImpl(item);

      if (favoriteItem == null)
        return false;

      // The flag isProjectFavorite excludes simple favourites. Persisted favourites count in both
      // modes.
      if (favoriteItem.FavoriteState == FavoriteStates.Simple_Favorite & !isProjectFavorite)
        return true;

      if (favoriteItem.FavoriteState == FavoriteStates.Simple_Favorite & isProjectFavorite)
        return false;

      if (favoriteItem.FavoriteState == FavoriteStates.Persist_Favorite)
        return true;

      return false;
    }


    internal bool CanAddAsFavoriteItem(ItemInfoValue iiv)
    {
      return ItemTraits.GetTraits(iiv.typeID).Capabilities.CanAddAsFavorite;
    }
    #endregion 

    #region Functions
    private void OnCreated(object sender, FileSystemEventArgs e)
    {
      if (FrameworkApplication.TestMode)
        return;
      LoadFavorites();
    }

    private void OnChanged(object sender, FileSystemEventArgs e)
    {
      if (FrameworkApplication.TestMode)
        return;
      var lastWriteTime = File.GetLastWriteTime(e.FullPath);
      // A write only reloads when the file's timestamp is more than one second (10,000,000 ticks)
      // past the last reload. Writes inside that window, such as the one SaveFavoritesToJson just
      // made, are taken as our own and only clear the _initiatedHere flag.
      if (lastWriteTime.Subtract(_readTime).Ticks > 10000000)
      {
        _readTime = lastWriteTime;
        LoadFavorites();
      }
      else
        _initiatedHere = false;
    }


    private void UpdateFavoritesHasItemStatus(bool hasItem)
    {
      if (ProjectDPVM != null)
        ProjectDPVM.UpdateFavoritesHasItemStatus(hasItem);
    }

    private async void InitialFavoritesItems()
    {
      FavoritesDeserializeObject response = null;

      // When there is no favourites path, or the file does not exist, the list is marked loaded
      // with no items. Any other read or parse error leaves it unloaded, so the next access tries
      // again.
      if (String.IsNullOrEmpty(_favoritesPath))
      {
        UpdateFavoritesHasItemStatus(false);
        ItemCacheFactory.Current.FavoritesGraphItem.IsLoaded = true; // all done
        return;
      }

      try
      {
        string sourceFavorites = string.Empty;
        sourceFavorites = File.ReadAllText(_favoritesPath);
        response = JsonConvert.DeserializeObject<FavoritesDeserializeObject>(sourceFavorites);
      }
      catch (Exception ex)
      {
        if (ex is FileNotFoundException)
        {
          UpdateFavoritesHasItemStatus(false);
          ItemCacheFactory.Current.FavoritesGraphItem.IsLoaded = true; // all done
        }
        return;
      }

      UpdateFavoritesHasItemStatus(response != null && response.Items.Count > 0);

      if (response == null)
        return;

      var favoritesPlace = ItemCacheFactory.Current.FavoritesGraphItem.CacheItem as Item;
      favoritesPlace.ClearChildren();

      List<Item> newitems = new List<Item>();
      for (int i = 0; i < response.Items.Count; i++)
      {
        var newItem = ItemInfoHelper.GetItemInfoValue(response.Items[i].Path, response.Items[i].TypeId);

        Item item;
        // An entry whose source cannot be resolved is still kept, built from the saved fields and
        // marked invalid, so that it stays visible in the list.
        if (newItem == null)
        {
          item = ItemCacheFactory.Current.CreateCachedProjectItem(new ItemInfoValue
          {
            name = response.Items[i].name,
            catalogPath = response.Items[i].Path,
            typeID = response.Items[i].TypeId,
            url = response.Items[i].url
          });

          item.IsInvalid = true;
        }
        else
        {

          //Need to use the name in the favorite and not the actual name.
          var updatedInfoValue = newItem.Value;
          updatedInfoValue.name = response.Items[i].name;

          //Workaround -> For well known folders like toolboxes, Mobile offline areas, Maps, tasks and geodatabases dont have catalog path
          if (updatedInfoValue.typeID == "folder_general")
          {
            string fullPath = updatedInfoValue.catalogPath;
            string wellKnownName;
            if (IO.Folder.IsRootFolder(fullPath) || IO.Folder.IsWellKnownFolder(fullPath, out wellKnownName))
            {
              updatedInfoValue.typeID = "folder_wellknownchild";
              updatedInfoValue.guid = fullPath;
            }
          }
          //Workaround -> For MSD + MXD well known folder treat the catalog path as the guid
          else if (updatedInfoValue.typeID == "folder_wellknownchild")
          {
            updatedInfoValue.guid = updatedInfoValue.catalogPath;
          }

          item = ItemCacheFactory.Current.CreateCachedProjectItem(updatedInfoValue);
          item.IsInvalid = false;
        }

        // Items that implement IDesktopItem2 are initialised and always treated as valid, even
        // when they were built from saved fields only.
        if (item is IDesktopItem2 favItem2)
        {
          favItem2.Init();
          item.IsInvalid = false;
        }

        item.FavoriteState = response.Items[i].persistFavorite ? FavoriteStates.Persist_Favorite : FavoriteStates.Simple_Favorite;

        newitems.Add(item);
      }

      // All items are added in one call after the loop, so the place is never partly filled while
      // the loop runs.
      favoritesPlace.AddRangeToChildren(newitems);
      ItemCacheFactory.Current.FavoritesGraphItem.IsLoaded = true;
    }

    private bool IsOneDrivePath(string path)
    {
      var optedOneDrive = Settings.Default.OptInOneDrive;
      if (!optedOneDrive)
        return false;

      return Util.IsOneDrivePath(path);
    }

    private async void UpdateFavoritesItems()
    {
      FavoritesDeserializeObject response = null;
      bool continueRead = true;
      int readCount = 0;
      // The file may still be held open by the writer, so the read is tried up to five times,
      // waiting 300 ms before each retry. A missing file stops at once and leaves the current
      // items in place.
      while (continueRead)
      {
        if (readCount > 0)
          await Task.Delay(300);

        try
        {
          readCount++;
          var sourceFavorites = string.Empty;
          sourceFavorites = File.ReadAllText(_favoritesPath);

          response = JsonConvert.DeserializeObject<FavoritesDeserializeObject>(sourceFavorites);
          continueRead = false;
        }
        catch (Exception ex)
        {
          if (ex is FileNotFoundException)
          {
            UpdateFavoritesHasItemStatus(false);
            return;
          }

          if (readCount >= 5)
            return;
        }
      }


      UpdateFavoritesHasItemStatus((response?.Items != null && response.Items.Count > 0));

      var favoritesPlace = ItemCacheFactory.Current.FavoritesGraphItem.CacheItem;
      var previousItems = favoritesPlace.GetChildren();

      //Perform removal of favorites which are no longer in .json file.
      for (int i = previousItems.Count() - 1; i >= 0; i--)
      {
        if (response?.Items != null && response.Items.Find(x => x.Path == previousItems[i].Path && x.TypeId == previousItems[i].TypeID) == null)
        {
          favoritesPlace.RemoveChild(previousItems[i]);
          ItemCacheFactory.Current.RemoveItem(previousItems[i], false, false, true, false);
        }
      }

      //Perform add/update/reposition
      if (response?.Items != null)
      {
        for (int i = 0; i < response.Items.Count; i++)
        {
          // The children are fetched again on each pass because earlier passes insert and remove
          // items, which shifts positions. Position i is then made to match entry i of the file.
          previousItems = favoritesPlace.GetChildren();

          Item matchingItem = previousItems.FirstOrDefault(x => x.TypeID == response.Items[i].TypeId && x.Path == response.Items[i].Path); // save this
          // A renamed entry is rebuilt rather than edited in place, because the favourite keeps
          // the name saved in the file, not the item's actual name.
          if (matchingItem == null || matchingItem.Name != response.Items[i].name)
          {
            if (matchingItem != null)
            {
              favoritesPlace.RemoveChild(matchingItem);
              ItemCacheFactory.Current.RemoveItem(matchingItem, false, false, true, false);
            }

            Item item;
            var newItem = ItemInfoHelper.GetItemInfoValue(response.Items[i].Path, response.Items[i].TypeId);

            if (newItem == null)
            {
              item = ItemCacheFactory.Current.CreateCachedProjectItem(new ItemInfoValue
              {
                name = response.Items[i].name,
                catalogPath = response.Items[i].Path,
                typeID = response.Items[i].TypeId,
                url = response.Items[i].url
              });
              item.IsInvalid = true;
            }
            else
            {
              //Need to use the name in the favorite and not the actual name.
              var updatedInfoValue = newItem.Value;
              updatedInfoValue.name = response.Items[i].name;
              item = ItemCacheFactory.Current.CreateCachedProjectItem(updatedInfoValue);
            }

            item.FavoriteState = response.Items[i].persistFavorite ? FavoriteStates.Persist_Favorite : FavoriteStates.Simple_Favorite;

            if (previousItems.Count() <= i)
              ((IItemInternal)favoritesPlace).AddChild(item);
            else
              favoritesPlace.InsertChild(i, item);

            ItemCacheFactory.Current.NotifyItemInValidStateChanaged(item);
          }
          else
          {
            // Here "changed" is true when the state already matches the file. The state is
            // rewritten and a persistence notice is raised only when it differs.
            var changed = matchingItem.FavoriteState == (response.Items[i].persistFavorite ? FavoriteStates.Persist_Favorite : FavoriteStates.Simple_Favorite);
            if (!changed)
              matchingItem.FavoriteState = response.Items[i].persistFavorite ? FavoriteStates.Persist_Favorite : FavoriteStates.Simple_Favorite;

            // The item is moved only when slot i holds a different entry. For example, if the file
            // lists B, A and the cache holds A, B, then at i = 0 item B is removed and inserted at
            // index 0.
            if (previousItems.Count() <= i ||
                previousItems[i].TypeID != response.Items[i].TypeId ||
                previousItems[i].Path != response.Items[i].Path)
            {
              favoritesPlace.RemoveChild(matchingItem);
              ItemCacheFactory.Current.RemoveItem(matchingItem, false, false, true, false);
              if (previousItems.Count() <= i)
                ((IItemInternal)favoritesPlace).AddChild(matchingItem);
              else
                favoritesPlace.InsertChild(i, matchingItem);
            }

            if (!changed)
            {
              ItemCacheFactory.Current.NotifyItemsPersistenceUpdated(matchingItem);
            }

            var tempItem = ItemInfoHelper.GetItemInfoValue(response.Items[i].Path, response.Items[i].TypeId);
            if (tempItem == null)
              matchingItem.IsInvalid = true;
            else
              matchingItem.IsInvalid = false;
            ItemCacheFactory.Current.NotifyItemInValidStateChanaged(matchingItem);
          }
        }
      }

      ItemCacheFactory.Current.FavoritesGraphItem.IsLoaded = true;
    }

    //Gets the favorites full path and creates a file watcher for it
    private void SetFavoritesPathAndWatcher()
    {
      var updatedFavPath = Util.GetFavoritesFileLocation();
      // The watcher is rebuilt only when the favourites path has changed, so repeated refreshes
      // keep the same watcher. Writes to that single file and its creation raise events.
      if (updatedFavPath != _favoritesPath)
      {
        // delete the existing link file directory watcher if there is one
        if (_logFileWatcher != null)
          _logFileWatcher.Dispose();
        _favoritesPath = updatedFavPath;
        _logFileWatcher = new FileSystemWatcher();
        _logFileWatcher.Path = Path.GetDirectoryName(_favoritesPath);
        _logFileWatcher.Filter = Path.GetFileName(_favoritesPath);
        _logFileWatcher.NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.FileName;
        _logFileWatcher.Created += OnCreated;
        _logFileWatcher.Changed += OnChanged;
        _logFileWatcher.EnableRaisingEvents = true;
      }
    }
    #endregion

  }
}
