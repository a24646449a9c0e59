/*
 * Builds the top-level Computer browse node out of shell objects and keeps part of it current.
 * Fetch runs GetShellItems once, and again only after a refresh marks the node stale.
 * GetShellItems filters the Computer folder's children, turns each remaining folder into a cached
 * catalog item and adds the items as children. It then calls itself for the desktop entry with
 * that entry's shell object. _shellItems maps each shell object to its item and is shared with
 * handlers that run on pool threads, so every access to it is locked. Watching network folders
 * starts and stops on the UI dispatcher, and ShellItem_Changed adds newly appearing objects under
 * a mapped parent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;

using ESRI.ArcGIS.ItemIndex;
using QuaneniaSoftware.Shell;
using System.Windows;

using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Catalog.Models;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Core.CIM;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Core.Properties;
using System.Runtime.InteropServices.ComTypes;
using Microsoft.Win32;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Catalog
{
    internal class BrowseComputerModel : ItemPlace
    {
        /// <summary>
        /// Set to the item created for a child of the network-folder kind.
        /// </summary>
        private Item _networkItem = null;
        /// <summary>
        /// Starts true so that the first Fetch enumerates; a refresh sets it back to true.
        /// </summary>
        private bool _isStale = true;
        /// <summary>
        /// Keys are the shell objects whose events must resolve back to their items. The map is
        /// cleared on each top-level rebuild and read from pool threads, so it is always used under
        /// its own lock.
        /// </summary>
        private Dictionary<IShellObject, Item> _shellItems = new Dictionary<IShellObject, Item>();

        public BrowseComputerModel(ItemInfoValue iiv) : base(PrepareItemInfoValue())
        {

        }
        public BrowseComputerModel() : base(PrepareItemInfoValue())
        {

        }
        /// <summary>
        /// Fixed descriptor for the root node: catalog path "Computer", a container flag stored as
        /// the string form of true, and this node's type id.
        /// </summary>
        private static ItemInfoValue PrepareItemInfoValue()
        {
            ItemInfoValue iiv = new ItemInfoValue();
            iiv.typeID = "esri_browsePlaces_Computer";
            iiv.catalogPath = "Computer";
            iiv.isContainer = true.ToString();
            return iiv;
        }
        protected internal override void Fetch(BrowseConcerns concerns)
        {
            if (concerns.IsRefresh)
                _isStale = true;

            if (!_isStale)
                return;
            // Cleared before enumerating. Any exception from GetShellItems is swallowed below, so
            // a failed build is not retried until the next refresh.
            _isStale = false;

            try
            {
                GetShellItems(this, null);
            }
            catch
            {
            }
        }
        /// <summary>
        /// A null parentShellObject marks the top-level call for this node. A non-null one is the
        /// recursive call for the desktop entry, which attaches its results to that entry's item.
        /// </summary>
        private void GetShellItems(Item parentItem, IShellObject parentShellObject)
        {
            string itemPath = string.Empty;
            string labelText = string.Empty;
            List<Item> list = new List<Item>();
            // False only at top level. There the children keep shell order with the libraries
            // folder first; recursive calls sort instead.
            bool isDefaultShellObject = true;
            IShellObject userFolders = null;
            if (parentShellObject == null)
            {
                var wss = new WindowsShellService();
                parentShellObject = wss.CreateSpecialFolder(SpecialFolderKind.Computer);
                userFolders = wss.CreateSpecialFolder(SpecialFolderKind.UsersLibraries);
                wss.Dispose();
                isDefaultShellObject = false;
                List<IShellObject> oldWatched;
                // Takes the network-folder keys under the lock and clears the map, then unhooks
                // them on the dispatcher, the thread where watching was started.
                lock (_shellItems)
                {
                    oldWatched = _shellItems.Keys.Where(k => k.SpecialFolderKind == SpecialFolderKind.NetworkFolder).ToList();
                    _shellItems.Clear();
                }
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    foreach (var old in oldWatched)
                    {
                        old.Changed -= ShellItem_Changed;
                        old.StopWatching();
                    }
                }));
            }
            // A copy, so that the removals and the insert below leave the shell object's own
            // collection untouched.
            List<IShellObject> computerItems = new List<IShellObject>(parentShellObject.Children);
            bool optInOneDrive = Settings.Default.OptInOneDrive;
            bool regKeyStatus = IsOneDriveRegKeyEnabled;
            List<IShellObject> itemsToRemove = new List<IShellObject>();
            foreach (var item in computerItems)
            {
                // Children whose relative parsing name contains this fragment are always dropped.
                if (item.RelativeParsingName.Contains("018D5C66-4533"))
                    itemsToRemove.Add(item);

                if (item.RelativeParsingName.Contains("04271989-C4D2") || item.RelativeParsingName.Contains("04271989-4A69") || item.RelativeParsingName.Contains("04271989-D000") || item.RelativeParsingName.Contains("04271989-28DF"))
                {
                    // Reduces to "drop unless the registry flag and the setting are both on". With
                    // the registry flag true and the setting false the item is dropped; with the
                    // registry flag false it is dropped whatever the setting.
                    if (!regKeyStatus || (regKeyStatus && !optInOneDrive))
                        itemsToRemove.Add(item);
                }
            }
            // Removal happens after the scan because removing from a list inside its own foreach
            // throws.
            foreach (var item in itemsToRemove)
            {
                computerItems.Remove(item);
            }
            if (isDefaultShellObject)
            {
                using (ShellObjectSortComparer osc = new ShellObjectSortComparer(parentShellObject, null, QuaneniaSoftware.Windows.Controls.Grids.ColumnSortDirection.Ascending))
                {
                    computerItems.Sort(osc);
                }
            }
            else
            {
                // The libraries folder goes in front and then passes through the same folder
                // checks as the other children.
                computerItems.Insert(0, userFolders);
            }
            foreach (var child in computerItems)
            {
                if (child.IsFolder)
                {
                    // Skips virtual plain folders that have no special kind, and below, the Recent
                    // and ChangeExisting folders.
                    if (child.IsVirtual && child.Kind == ShellObjectKind.Folder && child.SpecialFolderKind == SpecialFolderKind.None)
                        continue;

                    if (child.SpecialFolderKind == SpecialFolderKind.Recent || child.SpecialFolderKind == SpecialFolderKind.ChangeExisting)
                        continue;

                    itemPath = child.FileSystemPath;
                    labelText = child.Name;
                    var iiv = new ItemInfoValue() { guid = child.ParsingName, name = labelText, title = labelText, catalogPath = itemPath, typeID = "folder_wellknownchild" };

                    Item item;
                    // A shortcut is replaced by its target path, and a shortcut that resolves to
                    // nothing is left out entirely.
                    if (child.IsLink)
                    {
                        string path = ShortcutResolver.GetPath(iiv.catalogPath);
                        if (string.IsNullOrEmpty(path)) continue;
                        iiv.catalogPath = path;
                    }

                    // Direct children of this node start as well-known folders, but the checks
                    // below can still downgrade them to general folders.
                    if (parentItem is BrowseComputerModel)
                        iiv.typeID = "folder_wellknown";
                    if (child.Kind == ShellObjectKind.Library && child.SpecialFolderKind == SpecialFolderKind.Other)
                        iiv.typeID = "folder_general";
                    else if (child.Kind == ShellObjectKind.Folder && !string.IsNullOrEmpty(itemPath))
                    {
                        // A null RelativeParsingName makes this null rather than false, so such
                        // children skip the root test. Names starting with "::{" skip it too.
                        if (child.RelativeParsingName?.StartsWith("::{") == false)
                        {
                            try
                            {
                                // if not rooted and not a special case, i.e. the folder is normal, just use it
                                string fullPath = System.IO.Path.GetFullPath(itemPath);
                                string rootPath = System.IO.Path.GetPathRoot(fullPath);
                                // A folder that is not a drive root becomes a general folder. For
                                // example, "C:\Data" differs from its root "C:\" and becomes
                                // general, while "D:\" equals its own root and keeps the earlier
                                // type. If GetFullPath throws, the type is left as it was.
                                if (!string.Equals(fullPath, rootPath, StringComparison.OrdinalIgnoreCase))
                                {
                                    iiv.typeID = "folder_general";
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    item = ItemCacheFactory.Current.CreateCachedProjectItem(iiv);

                    if (item is DesktopItem)
                    {
                        DesktopItem di = item as DesktopItem;
                        di.Init(child);
                        // An object with no file-system path gets its name as its path, and
                        // UseShell is set so that DesktopItem.Fetch browses it through the shell
                        // instead of scanning a path.
                        if (string.IsNullOrEmpty(item.Path))
                        {
                            item.InternalSetPath(item.Name);
                            di.UseShell = true;
                        }
                    }
                    // Dictionary.Add throws if an equal key is already present. At top level that
                    // exception ends the whole build inside Fetch's empty catch.
                    lock (_shellItems)
                        _shellItems.Add(child, item);
                    if (child.SpecialFolderKind == SpecialFolderKind.NetworkFolder)
                    {
                        _networkItem = item;
                        // Subscribing and starting the watch on the dispatcher pairs with the
                        // unhooking above, which also runs there.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            child.Changed += ShellItem_Changed;
                            child.StartWatching();
                        }));
                    }

                    list.Add(item);
                }
            }
            // All items are added in one call after the loop, so a skipped child never leaves a
            // partial entry.
            parentItem.AddRangeToChildren(list);

            // Second pass: only items of the desktop kind are expanded, recursively. IsFetching is
            // reset in finally even when the recursion throws.
            foreach (var item in list)
            {
                if (item is DesktopItem)
                {
                    DesktopItem cd = item as DesktopItem;
                    if (cd.Kind == SpecialFolderKind.Desktop)
                    {
                        item.IsFetching = true;
                        try
                        {
                            GetShellItems(item, cd.GetShellObject());
                        }
                        finally
                        {
                            item.IsFetching = false;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// True unless the value exists and converts to something other than 1. A missing key, a
        /// missing value or any exception counts as enabled. For example, 0 gives false, "1" gives
        /// true, and "abc" throws a FormatException, which is caught, so the result is true.
        /// </summary>
        private bool IsOneDriveRegKeyEnabled
        {
            get
            {
                //Regkey: HKCU\Software\ESRI\<FrameworkApplication.ProductID>\Settings\IsOneDriveEnabled
                try
                {
                    using (RegistryKey skey = Registry.CurrentUser.OpenSubKey($"Software\\ESRI\\{ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID}\\Settings"))
                    {
                        if (skey != null)
                        {
                            var value = skey.GetValue("IsOneDriveEnabled");
                            skey.Close();
                            if (value != null)
                            {
                                int intValue = Convert.ToInt32(value);
                                if (intValue != 1)
                                    return false;
                            }
                        }
                    }
                }
                catch
                {
                }
                return true;
            }
        }
        /// <summary>
        /// On a ParsingName change, a pool task looks up the sender's item. It updates the item's
        /// name and path, renames the item in the cache, and restarts the watch on the dispatcher.
        /// </summary>
        private void Child_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ParsingName")
            {
                System.Threading.Tasks.Task.Run(() =>
                {
                    Item parent = null;
                    if (!(sender is IShellObject parentShellObject))
                        return;
                    bool found;
                    lock (_shellItems)
                        found = _shellItems.TryGetValue(parentShellObject, out parent);
                    if (found)
                    {
                        parent.Name = parentShellObject.Name;
                        parent.InternalSetPath(parentShellObject.FileSystemPath);
                        ItemCacheFactory.Current.RenameItem(parent);
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            parentShellObject.StopWatching();
                            parentShellObject.StartWatching();
                        }));
                    }
                });
            }
        }
        /// <summary>
        /// Builds one item the way the main loop does, but without the filters or type downgrades.
        /// It returns null for a shortcut that cannot be resolved and marks virtual objects as
        /// special after Init.
        /// </summary>
        private Item CreateItem(IShellObject child)
        {
            string itemPath = child.FileSystemPath;
            string labelText = child.Name;
            var iiv = new ItemInfoValue
            {
                guid = child.ParsingName, name = labelText, title = labelText,
                catalogPath = itemPath, typeID = "folder_wellknownchild"
            };

            if (child.IsLink)
            {
                var path = ShortcutResolver.GetPath(iiv.catalogPath);
                if (string.IsNullOrEmpty(path)) 
                    return null;
                iiv.catalogPath = path;
            }
            
            var item = ItemCacheFactory.Current.CreateCachedProjectItem(iiv);
            if (item is DesktopItem desktopItem)
            {
                desktopItem.Init(child);
                if (child.IsVirtual)
                {
                    desktopItem.FlagAsSpecial();
                }
            }
            
            return item;
        }
        /// <summary>
        /// Runs off the UI thread. Only added objects under a mapped parent are handled. The new
        /// item, when one is created, is added to the parent. Under the libraries folder it is also mapped and
        /// added to this node's own children.
        /// </summary>
        private void ShellItem_Changed(object? sender, ShellObjectChangedEventArgs e)
        {
            if (e.Kind == ShellObjectChangeKind.ObjectAdded)
            {
                System.Threading.Tasks.Task.Run(() =>
                {
                    Item parent = null;
                    if (!(sender is IShellObject parentShellObject))
                        return;
                    bool found;
                    lock (_shellItems)
                        found = _shellItems.TryGetValue(parentShellObject, out parent);
                    if (found)
                    {
                        IShellObject child = e.ChildShellObject;

                        // this creates a catalog item, which will create a matching DesktopItem
                        var item = CreateItem(child);
                        // Null here means the new object was a shortcut with no resolvable target.
                        if (item == null)
                            return;
                        var list = new List<Item>
                        {
                            item
                        };

                        // The new item goes to its parent at once, before the libraries check.
                        parent.AddRangeToChildren(list);

                        if (parentShellObject.SpecialFolderKind == SpecialFolderKind.UserLibraries)
                        {
                            lock (_shellItems)
                                _shellItems.Add(child, item);
                            AddRangeToChildren(list);
                        }
                    }
                });
            }
        }
    }
}
