/*
 * Keeps an in-memory list of system favorites in step with a JSON file on disk, and adds two small
 * dialog view models. SystemFavoritesManager finds the file location and watches it with a
 * FileSystemWatcher. Outside test mode, file events reload the entries into the children of the
 * item cache's system favorites graph item. The first load builds those children from scratch.
 * Later loads compare the file with the existing children and remove, insert or move them,
 * retrying the read while the file is briefly unreadable. A lock-guarded busy flag keeps loads
 * from overlapping, and both view models close their dialogs by setting DialogResult.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
namespace ArcGIS.Desktop.Core {
    /// <summary>
    /// Process-wide singleton: the internal constructor stores itself in _this, and Current asks
    /// the core module for the instance when none is stored yet.
    /// </summary>
    public sealed class SystemFavoritesManager {
        /// <summary>Current System Favorites Manager.</summary>
        /// <returns>System Favorites Manager.</returns>
        public static SystemFavoritesManager Current {
            get {
                // The core module is asked only once; after that the stored instance is returned,
                // which the constructor also sets.
                if (_this == null)
                    _this = ((IInternalCoreModule)CoreModule.Current).GetSystemFavoritesManager();
                return _this;
            }
        }
        /// <summary>
        /// Outside test mode, a newly created favorites file triggers a load. If the cache is
        /// already loaded, that load takes the update path in UpdateSystemFavoritesItems.
        /// </summary>
        private void OnCreated(object sender, FileSystemEventArgs e) {
            if (FrameworkApplication.TestMode)
                return;
            LoadSystemFavorites();
        }
        private void OnChanged(object sender, FileSystemEventArgs e) {
            if (FrameworkApplication.TestMode)
                return;
            DateTime lastModified = File.GetLastWriteTime(e.FullPath);
            // The watcher can raise several Changed events for one save, so a refresh runs only
            // when the write time is more than 10,000,000 ticks (one second) after _readTime. For
            // example, a write 0.4 s after the last recorded read is ignored, while one 1.5 s
            // after it moves _readTime forward and refreshes.
            if ((lastModified.Subtract(_readTime)).Ticks > 10000000L) {
                _readTime = lastModified;
                RefreshSystemFavorites();
            }
            else {
                // A change inside that one-second window only clears _initiatedHere, so the next
                // LoadSystemFavorites call is not cut short by its early exit.
                _initiatedHere = false;
            }
        }
        private void OnDeleted(object sender, FileSystemEventArgs e) {
            if (FrameworkApplication.TestMode)
                return;
            // Deletions go through the full refresh, so the path and watcher are resolved again
            // before the load.
            RefreshSystemFavorites();
        }
        private void OnRenamed(object sender, RenamedEventArgs e) {
            if (FrameworkApplication.TestMode)
                return;
            // A rename is handled like a deletion: the path and watcher are resolved again, then
            // the favorites reload.
            RefreshSystemFavorites();
        }
        /// <summary>
        /// Full path of the watched favorites file. It stays null until a configured location
        /// exists on disk, and InitialSystemFavoritesItems treats null or empty as having no
        /// favorites.
        /// </summary>
        private string _systemFavoritesPath;
        /// <summary>
        /// Watches only the favorites file's name inside its directory. It is disposed and replaced
        /// whenever the resolved path changes.
        /// </summary>
        private FileSystemWatcher _logFileWatcher;
        private static SystemFavoritesManager _this;
        private ProjectDockPaneVM _projectDPVM;
        /// <summary>
        /// When set and the cache is already loaded, the next LoadSystemFavorites call only clears
        /// this flag and returns without reading the file.
        /// </summary>
        private bool _initiatedHere;
        /// <summary>
        /// Busy flag guarded by _systemFavoritesLock, so watcher events arriving together do not
        /// start overlapping loads. Every load path clears it when it finishes or gives up.
        /// </summary>
        private bool _loadingSystemFavorites;
        /// <summary>
        /// Write time of the last file version acted on by OnChanged. It starts at the construction
        /// time, so the first change must be more than a second later than that.
        /// </summary>
        private DateTime _readTime = DateTime.Now;
        private object _systemFavoritesLock = new object();
        /// <summary>
        /// Resolves the path and starts the watcher before publishing itself as the singleton.
        /// Whether the admin setting exists is read once here and is not read again on refresh.
        /// </summary>
        internal SystemFavoritesManager() {
            SetSystemFavoritesPathAndWatcher();
            _this = this;
            AdminSettingExists = ArcGIS.Desktop.Internal.Models.Utilities.Util.DoesSystemFavoritesAdminSettingExist();
        }
        private ProjectDockPaneVM ProjectDPVM {
            get {
                // Looked up lazily from the dock pane manager. If the pane is not found or has
                // another type, the field stays null and the lookup is repeated on the next
                // access.
                if (_projectDPVM == null)
                    _projectDPVM = FrameworkApplication.DockPaneManager.Find("esri_core_projectDockPane") as ProjectDockPaneVM;
                return _projectDPVM;
            }
        }
        /// <summary>If the admin setting is defined or not.</summary>
        /// <returns>If the admin setting is defined or not.</returns>
        internal bool AdminSettingExists { get; private set; }
        /// <summary>
        /// Filters a context menu command list for system favorite items. Seven command IDs are
        /// dropped, a separator goes before the copy command and another after the remove-favorite
        /// command. For example {copy, removeFavorite, cut} becomes {separator, copy,
        /// removeFavorite, separator}.
        /// </summary>
        internal IEnumerable<string> ModifyContextMenu(string[] cmdIDs) {
            List<string> items = new List<string>();
            foreach (string item in cmdIDs) {
                if (!(item == "esri_core_addToProject") && !(item == "esri_mapping_importFileStylxButton") && !(item == "esri_addFavoriteButton") && !(item == "esri_addProjectItemToNewProjectsButton") && !(item == "esri_core_editCutButton") && !(item == "esri_projectItemAddToProjectButton") && !(item == "AliasProjectItemMenu")) {
                    if (item == "esri_core_editCopyButton")
                        items.Add("separator");
                    items.Add(item);
                    if (item == "esri_removeFavoriteButton")
                        items.Add("separator");
                }
            }
            return items;
        }

        /// <summary>Get the list of System Favorites.</summary>
        /// <returns>Retrieves a list of the System Favorite locations.</returns>
        /// <remarks>Reads the favorites from the System Favorite json file.</remarks>
        public IReadOnlyList<Favorite> GetSystemFavorites() {
            // Loads on first access. Each call wraps the cached children in new Favorite objects
            // and returns them in a new list.
            if (!ItemCacheFactory.Current.SystemFavoritesGraphItem.IsLoaded)
                LoadSystemFavorites();
            return ItemCacheFactory.Current.SystemFavoritesGraphItem.CacheItem.GetChildren().Select(x => new Favorite(x)).ToList();
        }
        /// <summary>Gets the number of Favorites in the system favorites file</summary>
        /// <returns>The number of Favorites in the system favorites file.</returns>
        public int GetSystemFavoritesCount() {
            if (!ItemCacheFactory.Current.SystemFavoritesGraphItem.IsLoaded)
                LoadSystemFavorites();
            // Reads the count through the internal item interface, without creating Favorite
            // wrappers.
            return ((IItemInternal)ItemCacheFactory.Current.SystemFavoritesGraphItem.CacheItem).Count;
        }

        /// <summary>Refreshes the contents of the System Favorites.</summary>
        public void RefreshSystemFavorites() {
            // Order matters: the path and watcher are resolved again first, then the cache resets
            // the graph item's placement, then the load runs against it. The load chooses between
            // a full build and an update by the graph item's IsLoaded flag.
            SetSystemFavoritesPathAndWatcher();
            ItemCacheFactory.Current.ResetSystemFavoriteItemPlace();
            LoadSystemFavorites();
        }
        /// <summary>Find the corresponding System Favorite, if it exists, for the passed in Favorite.</summary>
        /// <param name="item">Favorite that might exist as a System Favorite.</param>
        public Favorite GetSystemFavorite(Item item) {
            // Returns null when the item is null or not among the system favorites; otherwise the
            // matching cached child is wrapped.
            Item systemFavorite = GetSystemFavoriteImpl(item);
            if (systemFavorite == null)
                return null;
            return new Favorite(systemFavorite);
        }
        /// <summary>
        /// Entry point for all loading. The busy flag is tested and set inside one lock, so a
        /// second caller returns at once while a load runs. An unloaded graph item gets a full
        /// build; a loaded one is compared with the file.
        /// </summary>
        internal void LoadSystemFavorites() {
            if (_initiatedHere && ItemCacheFactory.Current.SystemFavoritesGraphItem.IsLoaded) {
                _initiatedHere = false;
                return;
            }
            lock (_systemFavoritesLock) {
                if (_loadingSystemFavorites)
                    return;
                _loadingSystemFavorites = true;
            }
            if (!ItemCacheFactory.Current.SystemFavoritesGraphItem.IsLoaded) {
                // InitialSystemFavoritesItems contains no await, so it has run to completion
                // before the busy flag is cleared here.
                InitialSystemFavoritesItems();
                lock (_systemFavoritesLock)
                    _loadingSystemFavorites = false;
            }
            else {
                // The update is async void and returns at its first await, so it clears the busy
                // flag itself when it finishes.
                UpdateSystemFavoritesItems();
            }
        }
        /// <summary>
        /// Matches first with the == comparison and then, for IDesktopItem2 items, by path ignoring
        /// case. A separately created item for the same location can therefore still find its
        /// favorite.
        /// </summary>
        internal Item GetSystemFavoriteImpl(Item item) {
            if (item == null)
                return null;
            if (!ItemCacheFactory.Current.SystemFavoritesGraphItem.IsLoaded)
                LoadSystemFavorites();
            Item[] items = ItemCacheFactory.Current.SystemFavoritesGraphItem.CacheItem.GetChildren();
            Item favorite = items.FirstOrDefault((Item x) => x == item);
            if (favorite == null && item is IDesktopItem2) 
                favorite = items.FirstOrDefault((Item x) => string.Equals(x.Path, item.Path, StringComparison.OrdinalIgnoreCase));
            return favorite;
        }
        internal bool IsSystemFavoriteItem(Item item) {
            if (item == null)
                return false;
            return GetSystemFavoriteImpl(item) != null;
        }
        internal bool CanAddAsSystemFavoriteItem(ItemInfoValue iiv) {
            // Decided only by the traits of the item's type ID; its path and the current favorites
            // are not consulted.
            return ItemTraits.GetTraits(iiv.typeID).Capabilities.CanAddAsFavorite;
        }

        /// <summary>Brings up the browse dialog to allow users to specify where to save the system favorites.</summary>
        public void ExportSystemFavoritesWithPrompt() {
            // Save-mode browse dialog, filtered to JSON files and limited to a single selection.
            BrowseEnvironment browseEnvironment = new BrowseEnvironment("esri_browseDialogFilters_json_file") {
                Title = ArcGIS.Desktop.Internal.Core.Properties.Resources.ExportSystemFavorites,
                IsSaveMode = true,
                SaveLocation = true,
                IsMultipleSelect = false
            };
            bool? dialogResult = BrowseDialog.ShowDialog(browseEnvironment);
            // Only an explicit true result exports; a false or null dialog result does nothing.
            if (dialogResult.HasValue && dialogResult.GetValueOrDefault()) {
                string selectedText = browseEnvironment.SelectedText;
                ExportSystemFavorites(selectedText);
            }
        }
        /// <summary>Exports the system favorites file to the given location.</summary>
        /// <param name="targetPath">Location to save the system favorites file.</param>
        public void ExportSystemFavorites(string targetPath) {
            string systemFavoritesFileLocation = ArcGIS.Desktop.Internal.Models.Utilities.Util.GetSystemFavoritesFileLocation();
            // The suffix check is case-insensitive, so "favs" is written as "favs.json" while
            // "favs.JSON" is kept as it is.
            if (!targetPath.ToLower().EndsWith(".json"))
                targetPath = targetPath + ".json";
            // With no configured favorites location there is no source file, so nothing is copied.
            if (string.IsNullOrEmpty(systemFavoritesFileLocation))
                return;
            try {
                // An existing file at the target is overwritten. Exceptions from the copy are
                // caught and ignored, so the method returns normally either way.
                File.Copy(systemFavoritesFileLocation, targetPath, true);
            }
            catch {
            }
        }
        private void UpdateSystemFavoritesHasItemStatus(bool hasItem) {
            // Tells the project dock pane whether any favorites exist; nothing happens when the
            // pane is not found.
            if (ProjectDPVM == null)
                return;
            ProjectDPVM.UpdateSystemFavoritesHasItemStatus(hasItem);
        }
        /// <summary>
        /// Builds the children from scratch. With no resolved path, or a missing file, the graph
        /// item is marked loaded with no children so later calls do not retry. Other read or parse
        /// errors return with the graph item still unloaded, so the next access tries again.
        /// </summary>
        private async void InitialSystemFavoritesItems() {
            SystemFavoritesManager.SystemFavoritesDeserializeObject response = null;
            if (string.IsNullOrEmpty(_systemFavoritesPath)) {
                UpdateSystemFavoritesHasItemStatus(false);
                ItemCacheFactory.Current.SystemFavoritesGraphItem.IsLoaded = true;
            }
            else {
                try {
                    response = JsonConvert.DeserializeObject<SystemFavoritesManager.SystemFavoritesDeserializeObject>(File.ReadAllText(_systemFavoritesPath));
                }
                catch (Exception ex) {
                    if (ex is FileNotFoundException) {
                        UpdateSystemFavoritesHasItemStatus(false);
                        ItemCacheFactory.Current.SystemFavoritesGraphItem.IsLoaded = true;
                    }
                    return;
                }
                // An explicit null Items value in the JSON replaces the constructor's empty list.
                // Restoring an empty list lets the count check and loop below run.
                if (response != null && response.Items == null)
                    response.Items = new List<SystemFavoriteItemDeserializeObject>();
                UpdateSystemFavoritesHasItemStatus(response != null && response.Items.Count > 0);
                // A null deserialization result reports no items but leaves the graph item
                // unloaded and its children untouched.
                if (response != null) {
                    Item systemFavoritesItem = ItemCacheFactory.Current.SystemFavoritesGraphItem.CacheItem;
                    // Existing children are cleared first, so a repeated initial build does not
                    // duplicate entries.
                    systemFavoritesItem.ClearChildren();
                    List<Item> items = new List<Item>();
                    // Each entry becomes a cached project item, in file order. When the path and
                    // type no longer resolve, a placeholder is built from the stored name, path,
                    // type ID and url and marked invalid.
                    for (int i = 0; i < response.Items.Count; ++i) {
                        ItemInfoValue? foundIiv = ItemInfoHelper.GetItemInfoValue(response.Items[i].Path, response.Items[i].TypeId);
                        Item item;
                        if (foundIiv.HasValue == false) {
                            ItemInfoValue tmpIiv = new ItemInfoValue() {
                                name = response.Items[i].name,
                                catalogPath = response.Items[i].Path,
                                typeID = response.Items[i].TypeId,
                                url = response.Items[i].url
                            };
                            item = ItemCacheFactory.Current.CreateCachedProjectItem(tmpIiv, false);
                            item.IsInvalid = true;
                        }
                        else {
                            ItemInfoValue iiv = foundIiv.Value;
                            iiv.name = response.Items[i].name;
                            // A general folder that is a root folder is recast as a well-known
                            // child folder, with its path as guid; well-known child folders also
                            // use their path as guid. MatchesType depends on this recasting when
                            // the file is read again.
                            if (iiv.typeID == "folder_general") {
                                string catalogPath = iiv.catalogPath;
                                if (ArcGIS.Desktop.Core.IO.Folder.IsRootFolder(catalogPath)) {
                                    iiv.typeID = "folder_wellknownchild";
                                    iiv.guid = catalogPath;
                                }
                            }
                            else if (iiv.typeID == "folder_wellknownchild")
                                iiv.guid = iiv.catalogPath;
                            item = ItemCacheFactory.Current.CreateCachedProjectItem(iiv, false);
                            item.IsInvalid = false;
                        }
                        // Items implementing IDesktopItem2 are initialised and counted valid, even
                        // when the info lookup failed and the item was marked invalid above.
                        IDesktopItem2 desktopItemInternal = item as IDesktopItem2;
                        if (desktopItemInternal != null) {
                            desktopItemInternal.Init();
                            item.IsInvalid = false;
                        }
                        item.FavoriteState = FavoriteStates.Simple_Favorite;
                        items.Add(item);
                    }

                    // Children are added in one batch after the loop, and only then is the graph
                    // item marked loaded.
                    systemFavoritesItem.AddRangeToChildren(items, false);

                    ItemCacheFactory.Current.SystemFavoritesGraphItem.IsLoaded = true;
                }

            }
        }
        /// <summary>
        /// Brings the existing children in line with the file. The read is tried up to five times,
        /// 300 ms apart, because the file may still be partway written or held. A missing file, or
        /// a fifth failure, clears the busy flag and stops with the children unchanged.
        /// </summary>
        private async void UpdateSystemFavoritesItems() {
            SystemFavoritesManager.SystemFavoritesDeserializeObject response = null;
            bool continueRead = true;
            int readCount = 0;
            while (continueRead) {
                if (readCount > 0)
                    await Task.Delay(300);
                try {
                    ++readCount;
                    string contents = String.Empty;
                    contents = File.ReadAllText(_systemFavoritesPath);

                    response = JsonConvert.DeserializeObject<SystemFavoritesManager.SystemFavoritesDeserializeObject>(contents);
                    continueRead = false;
                }
                catch (Exception ex) {
                    if (ex is FileNotFoundException) {
                        UpdateSystemFavoritesHasItemStatus(false);
                        lock (_systemFavoritesLock)
                            _loadingSystemFavorites = false;
                        return;
                    }
                    if (readCount >= 5) {
                        lock (_systemFavoritesLock)
                            _loadingSystemFavorites = false;
                        return;
                    }
                }
            }
            // The dock pane's has-item status is updated from the freshly read entries before any
            // child is changed.
            UpdateSystemFavoritesHasItemStatus(response != null && response.Items != null && response.Items.Count > 0);
            Item systemFavoritesItem = ItemCacheFactory.Current.SystemFavoritesGraphItem.CacheItem;
            Item[] previousItems = systemFavoritesItem.GetChildren();
            // Walking backwards, each child with no file entry of the same path and matching type
            // is removed from both the parent and the item cache. Nothing is removed when the
            // result or its Items is null.
            for (int i = previousItems.Count() - 1; i >= 0; --i) {
                if (response != null && response.Items != null && response.Items.Find((Predicate<SystemFavoriteItemDeserializeObject>)(x => x.Path == previousItems[i].Path && MatchesType(previousItems[i], x))) == null) {
                    systemFavoritesItem.RemoveChild(previousItems[i]);
                    ItemCacheFactory.Current.RemoveItem(previousItems[i], false, false, true, false);
                }
            }
            if (response != null && response.Items != null) {
                // Entries are then placed in file order. The child list is read again on each pass
                // because earlier passes insert and remove children, so index i always reflects
                // the current order.
                for (int i = 0; i < response.Items.Count; ++i) {
                    previousItems = systemFavoritesItem.GetChildren();
                    Item checkItem = previousItems.FirstOrDefault((x => MatchesType(x, response.Items[i]) && x.Path == response.Items[i].Path));
                    // A missing match, or a match whose name changed, gets a freshly built item; a
                    // renamed child is removed first. Example: file [A,B], children [B]. At i=0, A
                    // is new and inserted at 0, giving [A,B]. At i=1, B already sits at index 1,
                    // so only its validity is checked again.
                    if (checkItem == null || checkItem.Name != response.Items[i].name) {
                        if (checkItem != null) {
                            systemFavoritesItem.RemoveChild(checkItem);
                            ItemCacheFactory.Current.RemoveItem(checkItem, false, false, true, false);
                        }
                        Item item;
                        ItemInfoValue? foundIiv = ItemInfoHelper.GetItemInfoValue(response.Items[i].Path, response.Items[i].TypeId);
                        if (foundIiv.HasValue == false) {
                            ItemInfoValue tmpIiv = new ItemInfoValue() {
                                name = response.Items[i].name,
                                catalogPath = response.Items[i].Path,
                                typeID = response.Items[i].TypeId,
                                url = response.Items[i].url
                            };
                            item = ItemCacheFactory.Current.CreateCachedProjectItem(tmpIiv, false);
                            item.IsInvalid = true;
                        }
                        else {
                            ItemInfoValue iiv = foundIiv.Value;
                            iiv.name = response.Items[i].name;
                            if (iiv.typeID == "folder_general") {
                                string catalogPath = iiv.catalogPath;
                                if (ArcGIS.Desktop.Core.IO.Folder.IsRootFolder(catalogPath)) {
                                    iiv.typeID = "folder_wellknownchild";
                                    iiv.guid = catalogPath;
                                }
                            }
                            else if (iiv.typeID == "folder_wellknownchild")
                                iiv.guid = iiv.catalogPath;
                            item = ItemCacheFactory.Current.CreateCachedProjectItem(iiv, false);
                        }
                        IDesktopItem2 desktopItemInternal = item as IDesktopItem2;
                        if (desktopItemInternal != null) {
                            desktopItemInternal.Init();
                            item.IsInvalid = false;
                        }
                        item.FavoriteState = FavoriteStates.Simple_Favorite;
                        // Appends when i is past the end of the child list read at the start of
                        // this pass; otherwise inserts at position i.
                        if (previousItems.Count() <= i)
                            ((IItemInternal)systemFavoritesItem).AddChild(item);
                        else
                            systemFavoritesItem.InsertChild(i, item);
                        ItemCacheFactory.Current.NotifyItemInValidStateChanaged(item);
                    }
                    else {
                        // A matching child found at another index is moved to i by removing it
                        // from the parent and the item cache and then adding it again at i.
                        if (previousItems.Count() <= i || !MatchesType(previousItems[i], response.Items[i]) || previousItems[i].Path != response.Items[i].Path) {
                            systemFavoritesItem.RemoveChild(checkItem);
                            ItemCacheFactory.Current.RemoveItem(checkItem, false, false, true, false);
                            if (previousItems.Count() <= i)
                                ((IItemInternal)systemFavoritesItem).AddChild(checkItem);
                            else
                                systemFavoritesItem.InsertChild(i, checkItem);
                        }
                        // Validity is evaluated again on every pass, since the target may have
                        // appeared or vanished since the last read. Listeners are notified either
                        // way.
                        if (ArcGIS.Desktop.Internal.Core.ItemInfoHelper.GetItemInfoValue(response.Items[i].Path, response.Items[i].TypeId).HasValue == false)
                            checkItem.IsInvalid = true;
                        else
                            checkItem.IsInvalid = false;
                        ItemCacheFactory.Current.NotifyItemInValidStateChanaged(checkItem);
                    }
                }
            }
            // Marked loaded and the busy flag cleared only after every entry has been placed.
            ItemCacheFactory.Current.SystemFavoritesGraphItem.IsLoaded = true;
            lock (_systemFavoritesLock)
                _loadingSystemFavorites = false;
        }
        /// <summary>
        /// Types match when they are equal, or when the child was recast from a root general folder
        /// to a well-known child folder, as both load paths do. Without this, such folders would be
        /// removed and rebuilt on every update.
        /// </summary>
        private static bool MatchesType(Item item, SystemFavoriteItemDeserializeObject entry) {
            if (item.TypeID == entry.TypeId)
                return true;
            return item.TypeID == "folder_wellknownchild" && entry.TypeId == "folder_general" && ArcGIS.Desktop.Core.IO.Folder.IsRootFolder(entry.Path);
        }
        private void SetSystemFavoritesPathAndWatcher() {
            string systemFavoritesFileLocation = ArcGIS.Desktop.Internal.Models.Utilities.Util.GetSystemFavoritesFileLocation();
            // Nothing changes when no location is configured, when it equals the current path, or
            // when the file does not exist yet. In that last case the previous path and watcher,
            // if any, stay active.
            if (string.IsNullOrEmpty(systemFavoritesFileLocation) || !(systemFavoritesFileLocation != _systemFavoritesPath) || !File.Exists(systemFavoritesFileLocation))
                return;
            if (_logFileWatcher != null)
                _logFileWatcher.Dispose();
            _systemFavoritesPath = systemFavoritesFileLocation;
            _logFileWatcher = new FileSystemWatcher();
            // The watcher covers the file's directory, filtered to the file's own name.
            _logFileWatcher.Path = Path.GetDirectoryName(_systemFavoritesPath);
            _logFileWatcher.Filter = Path.GetFileName(_systemFavoritesPath);
            // LastWrite and FileName are watched, so the Created, Deleted and Renamed handlers are
            // raised along with Changed.
            _logFileWatcher.NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.FileName;
            _logFileWatcher.Created += new FileSystemEventHandler(OnCreated);
            _logFileWatcher.Changed += new FileSystemEventHandler(OnChanged);
            _logFileWatcher.Deleted += new FileSystemEventHandler(OnDeleted);
            _logFileWatcher.Renamed += new RenamedEventHandler(OnRenamed);
            _logFileWatcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Shape of one JSON entry. Newtonsoft matches property names case-insensitively when
        /// deserializing, and Id is not used when building items.
        /// </summary>
        internal class SystemFavoriteItemDeserializeObject {
            public string TypeId { get; set; }
            public string Path { get; set; }
            public string Id { get; set; }
            public string url { get; set; }
            public string name { get; set; }
        }

        /// <summary>
        /// Root JSON object. Items defaults to an empty list, so an object without an Items
        /// property yields no favorites.
        /// </summary>
        internal class SystemFavoritesDeserializeObject {
            public SystemFavoritesDeserializeObject() {
                Items = new List<SystemFavoriteItemDeserializeObject>();
            }
            public List<SystemFavoriteItemDeserializeObject> Items { get; set; }
        }
    }
}
namespace ArcGIS.Desktop.Core {
    /// <summary>
    /// Dialog view model supporting user input of a new alias for an edit session.  
    /// </summary>
    class EditSessionAliasViewModel : ViewModelBase {
        private string _oldName;
        private bool _isFocused = true;
        /// <summary>
        /// NewName starts equal to the old name, so IsChanged is false until the user enters a
        /// different, non-blank name.
        /// </summary>
        public EditSessionAliasViewModel(string oldName) {
            this._oldName = oldName;
            NewName = oldName;
        }
        /// <summary>
        /// A new alias
        /// </summary>
        public string NewName {
            get { return _newName; }
            set {
                SetProperty(ref _newName, value, () => NewName);
                NotifyPropertyChanged("IsChanged"); //trigger the change notification on the OK button when the user changes the edit session name
            }
        }
        /// <summary>
        /// Returns true if name has changed and isn't whitespace
        /// </summary>
        public bool IsChanged {
            get {
                // The comparison is case-sensitive: with old name "Edit1", "edit1" counts as
                // changed, while "   " or an unchanged "Edit1" does not.
                return (NewName != _oldName && !String.IsNullOrWhiteSpace(NewName));
            }
        }
        /// <summary>
        /// Helper property to auto focus
        /// </summary>
        public bool IsFocused {
            get {
                return _isFocused;
            }
            set {
                // only used one-way so that dialog auto-focusses text box
                SetProperty(ref _isFocused, value, () => IsFocused);
            }
        }
        private string _newName;
        private bool? _dialogResult;
        /// <summary>
        /// Null until OK is pressed; the view watches its change notification to close.
        /// </summary>
        public bool? DialogResult {
            get { return _dialogResult; }
            set { SetProperty(ref _dialogResult, value, () => DialogResult); }
        }
        /// <summary>
        /// OK button behavior
        /// </summary>
        public void OnOK() {
            // just set DialogResult - that will trigger the Window
            // to close view binding (testable with no window)
            this.DialogResult = true;
        }
    }
}
namespace ArcGIS.Desktop.Core {
    /// <summary>
    /// Backs the license expiry message box. ShowWarningsCheckBox starts true, which keeps expiry
    /// warnings on unless the user clears it.
    /// </summary>
    internal class LicenseExpireMessageBoxViewModel : ViewModelBase {
        private bool _showWarningsCheckBox = true;
        public LicenseExpireMessageBoxViewModel(string caption, string message) {
            Caption = caption;
            Message = message;
        }
        /// <summary>
        /// Dialog caption.
        /// </summary>
        public string Caption {
            get { return _caption; }
            set { SetProperty(ref _caption, value, () => Caption); }
        }
        private string _caption;
        /// <summary>
        /// Dialog message.
        /// </summary>
        public string Message {
            get {
                return _message;
            }
            set {
                SetProperty(ref _message, value, () => Message);
            }
        }
        private string _message;
        /// <summary>
        /// Do not show license warnings.
        /// </summary>
        public bool ShowWarningsCheckBox {
            get {
                return _showWarningsCheckBox;
            }
            set {
                SetProperty(ref _showWarningsCheckBox, value, () => ShowWarningsCheckBox);
            }
        }
        /// <summary>
        /// Returns true when the user clicks "OK".
        /// </summary>
        public bool? DialogResult {
            get {
                return _dialogResult;
            }
            set {
                SetProperty(ref _dialogResult, value, () => DialogResult);
            }
        }
        private bool? _dialogResult;
        /// <summary>
        /// OK Button behavior.
        /// </summary>
        private void OnOK() {
            // Clearing the checkbox turns off the expire warnings setting and saves it at once, so
            // it persists into later sessions. Leaving it ticked changes no settings.
            if (!ShowWarningsCheckBox) {
                Internal.Core.Properties.Settings.Default.ShowExpireWarnings = false;
                Internal.Core.Properties.Settings.Default.Save();
            }
            // Setting DialogResult will force the dialog to close
            DialogResult = true;
        }
        private ICommand _okCmd;
        /// <summary>
        /// Created on first access and reused afterwards. It is the only route to the private OnOK
        /// method.
        /// </summary>
        public ICommand OkCommand => _okCmd ?? (_okCmd = new RelayCommand(() => OnOK()));
    }

}
