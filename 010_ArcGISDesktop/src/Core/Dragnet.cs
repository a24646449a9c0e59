using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.IO;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using Microsoft.Win32;
using ArcGIS.Desktop.Internal.Core.Properties;

namespace ArcGIS.Desktop.Core
{
    /// <summary>
    /// Dragnet is a Single usage object to perform asynchronous searches using the IDragnetService.
    /// </summary>
    /// <remarks>
    /// Dragnet listens for incoming FileInfos in Callback... methods.
    /// It assumes invokation of a synchronous blocker wait call elsewhere to prevent the Dragnet object from being garbage collected.
    /// </remarks>
    internal sealed class Dragnet : IDragnetFolderQueryCallback
    {
        /// <summary>
        /// Shared by all instances and by the static helpers. Each entry point looks it up lazily
        /// if it is still null.
        /// </summary>
        private static IDragnetService _dragnetService;
        /// <summary>
        /// Parent item whose children are being retrieved.
        /// </summary>
        private Item _item;
        /// <summary>
        /// Children found but not yet added to the parent item.
        /// </summary>
        private List<Item> _tempChildren;
        /// <summary>
        /// The number of children reported so far. It decides when batches are flushed to the
        /// parent.
        /// </summary>
        private int _count;
        /// <summary>
        /// To avoid adding duplicate item.  uint is id from IDragnet.
        /// </summary>
        private System.Collections.Generic.Dictionary<uint, Item> _children;

        /// <summary>
        /// Whether the system has canceled Dragnet operation retrieving files.
        /// </summary>
        private bool _isCancelled = false;
        /// <summary>
        /// Whether the system is done retrieving files from Dragnet.
        /// </summary>
        /// <remarks>Does not mean that processing is completed.  Does mean that we are waiting on completion of pending HANDLERs.</remarks>
        private bool _isDoneRetrieving = false;
        /// <summary>
        /// If true, Group item has been reclassified as FGDB or TABLE.  This allows the itemcache
        /// to raise notification on this item to know it has probably incorrectly had its Items prematurely 
        /// cleared as Feature Datasets.
        /// </summary>
        private bool _didReclassifyFolder = false;
        /// <summary>
        /// Whether the Dragnet query result will include all filetypes or a subset as determined by the combination of
        /// filetypes requested by the user and the filetypes not covered by an extension.  All filetypes (*) includes 
        /// more than just known filetypes.
        /// </summary>
        private bool _isAllFiles = false;
        /// <summary>
        /// A lot of COM objects are involved with marshalling, so this Token ensures that we know which client queried and
        /// to avoid column slips with an accidental extra return.
        /// </summary>
        private uint _token;
        /// <summary>
        /// Each Dragnet object has a unique ID value.
        /// </summary>
        private static int _id;

        /// <summary>
        /// Initialization of members.
        /// </summary>
        /// <param name="item">Item that was extended this Dragnet operation.</param>
        internal Dragnet(Item item)
        {
            // A process-wide counter gives each instance a distinct token, so callbacks and
            // cancellations go to the right query. The value is positive, so the conversion to
            // uint does not throw until the counter overflows.
            var id = Interlocked.Increment(ref _id);
            _token = Convert.ToUInt32(id);
            _item = item;

            if (_dragnetService == null)
                _dragnetService = ServiceManager.Find<IDragnetService>();

            // Registered on every construction so that shortcut files are reported by the service.
            _dragnetService.RegisterCustomExtension(".lnk");
        }

        #region Interface Implementation: IDragnetFolderQueryCallback

        /// <summary>
        /// Long-standing implementation implemented. Reports the presence of items to the Dragnet object.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="done"></param>
        public void OnItemReported([In, MarshalAs(UnmanagedType.Struct)] ref FileInfoTransport info, bool done)
        {
            // After OnCancel, all further reports, including the done signals, are dropped.
            if (_isCancelled)
            {
                return;
            }

            // The second done report finishes the query. Children that arrived after the first
            // done signal count as a reclassification of the folder, and the lookup tables are
            // released.
            if (done && _isDoneRetrieving)
            {
                if ((_tempChildren?.Count ?? 0) > 0)
                {
                    AddRange();
                    _didReclassifyFolder = true;
                }
                // If the folder has been reclassified as a fgdb or table then we need to 
                // raise the progress on this item so that the cache knows that 
                // it has incorrectly cleared feature datasets.
                if (_didReclassifyFolder)
                {
                    // Tells the cache the item is fully loaded. Only needed when the contents
                    // changed after the partial load.
                    ItemCacheFactory.Current.NotifyItemLoaded(_item);
                }
                if (_children != null)
                {
                    _children.Clear();
                    _children = null;
                }
                _tempChildren?.Clear();
                _tempChildren = null;
            }
            else if (done)
            {
                // The first done report means retrieval has ended but pending handlers may still
                // report. Children are flushed and the item is marked as partially loaded.
                _isDoneRetrieving = true;
                AddRange();
                ItemCacheFactory.Current.NotifyItemPartiallyLoaded(_item);
            }
            else
            {
                // A second report with the same id is an update for an item already added, such as
                // a reclassified shapefile or folder, and not a new child. This throws if GetFiles
                // has not run, because _children is then null.
                if (_children.ContainsKey(info.id))
                {
                    UpdateItem(ref info);
                }
                else
                {
                    var itemInfo = new ItemInfoValue();
                    if (info.fileType == "file_3dz")
                    {
                        // Scene layer packages should show the folder name, not the 3dz extension.
                        itemInfo.name = Path.GetFileName(Path.GetDirectoryName(info.catalogPath));
                    }
                    else
                    {
                        itemInfo.name = Path.GetFileName(info.fileName);
                    }
                    // modifiedTime is a Windows FILETIME, counted in 100 ns ticks since 1601 UTC.
                    // It is converted to local time and formatted with the current culture.
                    var dt = DateTime.FromFileTime(info.modifiedTime);
                    itemInfo.lastModifiedTime = dt.ToString();
                    itemInfo.catalogPath = info.catalogPath;
                    itemInfo.physicalPath = string.Empty;
                    itemInfo.guid = string.Empty;
                    itemInfo.isContainer = Convert.ToString(info.container);
                    itemInfo.browseDialogOnly = Convert.ToString(info.browseDialogOnly);
                    itemInfo.type = info.displayName;
                    itemInfo.typeID = info.fileType;

                    if (itemInfo.typeID == "custom")
                    {
                        ItemCacheFactory.EstablishCustomItem(ref itemInfo);
                    }
                    else if (itemInfo.typeID == "folder_lnk")
                    {
                        // Because the follow link query only goes one level down, all files are presented 
                        // as if they are links, even so the are normaol unnamed folders.
                        if (!ShellItem.IsFolder(ref itemInfo))
                        {
                            // Entries that resolve to something other than a folder are dropped
                            // without being counted.
                            return;
                        }
                    }

                    Item child = ItemCacheFactory.Current.CreateCachedProjectItem(itemInfo, false);
                    // Items that the cache declines are skipped and never recorded by id, so a
                    // later report with the same id is treated as new.
                    if (child == null)
                        return;

                    var initItem = child as IDesktopItem2;
                    initItem?.Init();

                    child.FileSize = info.file_size;
                    // The id is recorded before the child is batched, so later updates with this
                    // id find it.
                    _children.Add(info.id, child);
                    _count++;
                    if (_tempChildren == null)
                        _tempChildren = new List<Item>();
                    _tempChildren.Add(child);
                    // The first batch is flushed at 50 so that the view fills quickly. After that,
                    // flushes happen every 500 items, for example at 500, 1000 and 1500. Anything
                    // left over is flushed on the done report.
                    if (_count == 50 || (_count % 500 == 0))
                        AddRange();
                }
            }
        }

        private void AddRange()
        {
            if (_tempChildren != null)
            {
                // _isAllFiles tells the parent whether the list covers every file type or only a
                // filtered subset.
                _item.AddRangeToChildren(_tempChildren, _isAllFiles);
            }

            _tempChildren?.Clear();
        }

        /// <summary>
        /// Maps a shapefile geometry type code to a type ID. Codes that share a result belong to
        /// the same geometry family. Unknown codes fall back to the general shapefile type.
        /// </summary>
        private string ConvertShapefile(int type)
        {
            switch (type)
            {
                case 0:
                    return "shapefile_general";
                case 1:
                case 11:
                case 21:
                    return "shapefile_point";
                case 5:
                case 15:
                case 25:
                    return "shapefile_polygon";
                case 3:
                case 13:
                case 23:
                    return "shapefile_line";
                case 31:
                    return "shapefile_multipatch";
                case 8:
                case 18:
                case 28:
                    return "shapefile_multipoint";
            }

            return "shapefile_general";
        }

        #endregion IDragnetFolderQueryCallback

        #region Static methods

        /// <summary>
        /// Null or empty paths return false without asking the service.
        /// </summary>
        internal static bool IsFolder(string path)
        {
            if (_dragnetService == null)
                _dragnetService = ServiceManager.Find<IDragnetService>();
            if (string.IsNullOrEmpty(path))
                return false;
            return _dragnetService.TestFolder(path);
        }

        /// <summary>
        /// Returns 0 for a null or empty path, and also for a folder that is empty.
        /// </summary>
        internal static ulong GetFolderSize(string path)
        {
            if (_dragnetService == null)
                _dragnetService = ServiceManager.Find<IDragnetService>();
            if (string.IsNullOrEmpty(path))
                return 0;
            return _dragnetService.FolderSize(path);
        }
        #endregion

        /// <summary>
        /// Starts an asynchronous folder query. Results arrive through OnItemReported, and this
        /// method returns before they do. An empty path starts nothing.
        /// </summary>
        internal void GetFiles(string path, ScanType scanType = ScanType.normal)
        {
            if (string.IsNullOrEmpty(path))
                return;
            _children = new Dictionary<uint, Item>();
            _tempChildren = new System.Collections.Generic.List<Item>();
            // Single layer file and tab scans count as covering all file types. Every other scan
            // type is run as a normal scan.
            if (scanType == ScanType.STMSingleLayerFile || scanType == ScanType.STMTab)
                _isAllFiles = true;
            else
                _isAllFiles = false;

            (bool showHiddenFilesAndFolders, bool showSuperHiddenFilesAndFolders) = IsShowHiddenFilesEnabled();

            if (_dragnetService == null)
                _dragnetService = ServiceManager.Find<IDragnetService>();
            // Flags are reset so that the same instance can be queried again.
            _isCancelled = false;
            _isDoneRetrieving = false;
            _didReclassifyFolder = false;
            _count = 0;
            _tempChildren.Clear();
            // Each flag that is added excludes that class of entries. When Explorer shows both
            // kinds of entry, only Normal stays set.
            HiddenType filter = HiddenType.Normal;
            if (!showHiddenFilesAndFolders)
            {
                filter |= HiddenType.Hidden;
            }
            if (!showSuperHiddenFilesAndFolders)
            {
                filter |= HiddenType.SuperHidden;
            }
            if (scanType == ScanType.STMSingleLayerFile)
                _dragnetService.QueryFolder(path, _token, ScanType.STMSingleLayerFile, filter, this);
            else if (scanType == ScanType.STMTab)
                _dragnetService.QueryFolder(path, _token, ScanType.STMTab, filter, this);
            else
                _dragnetService.QueryFolder(path, _token, ScanType.STMNormal, filter, this);
        }

        internal void OnCancel()
        {
            // Set before cancelling so that any callbacks still in flight are ignored.
            _isCancelled = true;
            if (_dragnetService != null)
                _dragnetService.CancelQuery(_token);
            // The parent is reset so it can be loaded again, which discards children that were
            // only partly added.
            ItemCacheFactory.Current.ResetItem(_item);
        }
        #region Private Members

        /// <summary>
        /// This takes a newly queried Item and replaces its FileType property with the
        /// correct value, reclassifying the item, and adding the latest children.
        /// </summary>
        /// <param name="info"></param>
        private void UpdateItem(ref FileInfoTransport info)
        {
            // An updated FileInfo
            var item = _children[info.id];

            // Reclassifies an item reported earlier. For file geodatabases only the size changes.
            // For other types the context menu and cached type are refreshed.
            if (item != null)
            {
                // Edits the item's stored info in place through a ref, not through a copy.
                ref var value = ref item.GetItemInfoValue();
                value.isContainer = Convert.ToString(info.container);
                // Duplicate of the usage of the ItemInfoValue is managed via ItemInfo setter.
                item.IsContainer = info.container;
                if (info.fileType == "shapefile_general")
                {
                    string typeID = ConvertShapefile(info.shpFileGeoType);
                    value.typeID = typeID;
                }
                else if (info.fileType == "database_fgdb")
                {
                    item.FileSize = info.file_size;
                    // A file geodatabase update only carries a size, so the type, the menu and the
                    // reclassification flag stay as they are.
                    return;
                }
                else
                {
                    value.isContainer = Convert.ToString(info.container);
                    value.browseDialogOnly = Convert.ToString(info.browseDialogOnly);
                    value.type = info.displayName;
                    value.typeID = info.fileType;
                    // If we have reclassified a folder, we need to set the didReclassify flag so
                    // that itemcache can update the indicator that loading has finished.
                    _didReclassifyFolder = true;
                }
                ItemCacheFactory.Current.SetContextMenu(item, value.typeID);
                // This can result in the item being replaced if 
                // it is cached already by a different type.
                // But with all its other properties intact.
                var cachedItem = ItemCacheFactory.Current.NotifyItemsTypeIDChanged(item);
                // The cache may return a different object for the new type ID. That object
                // replaces the old one among the parent's children.
                if ((cachedItem != null) && (cachedItem != item))
                {
                    // If the return item was replaced, the file size will
                    // not be the same. We need to copy it just
                    // so that filter searches don't get messed up.
                    cachedItem.FileSize = item.FileSize;
                    _item.ReplaceChild(item, cachedItem);
                }
            }
        }

        /// <summary>
        /// Check Windows File Explorer Hidden File settings
        /// </summary>
        private (bool showHiddenFilesAndFolders, bool showSuperHiddenFilesAndFolders) IsShowHiddenFilesEnabled()
        {
            // When the key or a value is missing or unreadable, hidden and super-hidden entries
            // stay excluded.
            bool isHiddenFileEnabled = false;
            bool isSuperHiddenFileEnabled = false;

            try
            {
                using (RegistryKey HiddenFileKey = Registry.CurrentUser.OpenSubKey(
                                @"Software\Microsoft\Windows\CurrentVersion\Explorer\Advanced"))
                {
                    if (HiddenFileKey != null)
                    {
                        // Hidden Files and Folders : Show/Don't Show
                        var hiddenFileValue = HiddenFileKey.GetValue("Hidden");
                        if (hiddenFileValue != null && int.TryParse(hiddenFileValue.ToString(), out int result))
                        {
                            // Explorer stores 1 for "show" and other values for "don't show".
                            isHiddenFileEnabled = (result == 1) ? true : false;
                        }

                        // Super Hidden Files and Folders : Show/Don't Show
                        var superHiddenFileValue = HiddenFileKey.GetValue("ShowSuperHidden");
                        if (superHiddenFileValue != null && int.TryParse(superHiddenFileValue.ToString(), out int superHiddenSetting))
                        {
                            isSuperHiddenFileEnabled = (superHiddenSetting == 1) ? true : false;
                        }
                    }
                }
            }
            catch
            {
                // Handle any registry access issues
            }

            return (isHiddenFileEnabled, isSuperHiddenFileEnabled);
        }

        /// <summary>
        /// Read once when the type is first used. Later changes to this setting are not picked up.
        /// </summary>
        private static bool _optInOneDrive = Settings.Default.OptInOneDrive;
        #endregion Private Members
    }
}
