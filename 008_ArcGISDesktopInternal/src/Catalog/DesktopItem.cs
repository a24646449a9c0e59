/*
 * A catalog folder item backed by a shell object. Init stores the object and derives the icons and
 * the special-folder flag from it. Fetch browses children by one of three routes: the shell
 * (GetShellItems) when UseShell is set or there is no path, a Dragnet scan of Path when CoreModule
 * enables scanning, or otherwise the base folder-connection fetch. After a refresh on either
 * path-based route, a loaded search module is asked to refresh its index for Path without being
 * awaited. The rest exposes the images, IDesktopItem flags and project info.
 */
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Catalog.Models;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ESRI.ArcGIS.ItemIndex;
using QuaneniaSoftware.Shell;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media;
using Microsoft.Xaml.Behaviors;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Catalog
{
    internal class DesktopItem : FolderConnectionProjectItem, IProjectItemImage, IDesktopItem, IDesktopItem2
    {
        private bool _isSpecialFolder;
        private ImageSource _largeImageSource;
        private ImageSource _smallImageSource;

        /// <summary>
        /// Protected so that SubDesktopItem can enumerate it. It stays null until Init, and Kind,
        /// IsLink and the shell route of Fetch dereference it without a check.
        /// </summary>
        protected IShellObject _shellObject = null;

        public DesktopItem(ItemInfoValue iiv) : base(iiv)
        {
        }

        internal IShellObject GetShellObject()
        {
            return _shellObject;
        }
        /// <summary>
        /// Needs Init to have set the shell object first; otherwise it throws.
        /// </summary>
        internal SpecialFolderKind Kind => _shellObject.SpecialFolderKind;
        public bool IsFolder
        {
            get
            {
                if (_shellObject == null)
                    return false;

                if (_shellObject.Kind == ShellObjectKind.Folder)
                    return true;

                return false;
            }
        }
        /// <summary>
        /// Search is turned off only for paths that Util.IsOneDrivePath accepts.
        /// </summary>
        protected override bool IsSearchable 
        { 
            get
            {
                var rtn = true;
                if (Util.IsOneDrivePath(Path))
                    rtn = false;
                return rtn;
            } 
        }
        /// <summary>
        /// Lazily creates the shell object from Path. It does nothing if an object is already set
        /// or the path is empty. A null result or any exception leaves _shellObject null, and the
        /// failure is swallowed.
        /// </summary>
        public void Init()
        {
            try
            {
                if (_shellObject == null)
                {
                    if (!string.IsNullOrEmpty(Path))
                    {
                        using (var wss = new WindowsShellService())
                        {
                            var shellObject = wss.CreateObjectForParsingName(Path);
                            if (shellObject == null)
                                return;
                            Init(shellObject);
                        }
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Icons fall back in steps. Shortcuts use fixed resources, and other objects use the
        /// shell's icons. A missing large icon becomes Folder32, and a missing small icon tries the
        /// medium icon, then Folder16. The item is always a container.
        /// </summary>
        internal void Init(IShellObject shellObject)
        {
            _shellObject = shellObject;

            var isLink = _shellObject.IsLink;
            if (isLink)
            {
                _largeImageSource = Application.Current.Resources["MoveFromFolder32"] as ImageSource;
            }
            else
            {
                _largeImageSource = shellObject.LargeIcon;
            }

            if (_largeImageSource == null)
                _largeImageSource = Application.Current.Resources["Folder32"] as ImageSource;

            if (isLink)
            {
                _smallImageSource = Application.Current.Resources["MoveFromFolder16"] as ImageSource;
            }
            else
            {
                _smallImageSource = shellObject.SmallIcon;
            }
            if (_smallImageSource == null)
                _smallImageSource = shellObject.MediumIcon; 

            if (_smallImageSource == null)
                _smallImageSource = Application.Current.Resources["Folder16"] as ImageSource;

            IsContainer = true;
            // Only folder or link objects with no special kind count as ordinary. Every other
            // kind, such as libraries or known folders, is flagged special.
            if (shellObject.Kind == ShellObjectKind.Folder || 
                shellObject.Kind == ShellObjectKind.Link)
            {
                if (shellObject.SpecialFolderKind == SpecialFolderKind.None)
                {
                    _isSpecialFolder = false;
                    return;
                }
            }
            _isSpecialFolder = true;
        }
        /// <summary>
        /// Called by BrowseComputerModel.CreateItem after Init to force the flag for virtual
        /// objects.
        /// </summary>
        internal void FlagAsSpecial()
        {
            _isSpecialFolder = true;
        }
        public bool UseShell { get; set; }
        /// <summary>
        /// True only when the item has a path and UseShell is off. For example, BrowseComputerModel
        /// gives pathless objects their name as a path and sets UseShell, so they take the shell
        /// route.
        /// </summary>
        public bool UseDragnet
        {
            get
            {
                if (UseShell)
                    return false;
                if (string.IsNullOrEmpty(Path)) 
                    return false;
                return true;
            }
        }
        private Dragnet _dragnet;

        protected internal override void Fetch(BrowseConcerns concerns)
        {
            if (!UseDragnet)
            {
                if (concerns.IsRefresh)
                {
                    // A refresh re-reads the shell's children. A network folder then returns
                    // without clearing or rebuilding, so its existing children stay.
                    _shellObject.RefreshChildren();
                    if (_shellObject.SpecialFolderKind == SpecialFolderKind.NetworkFolder)
                        return;
                }
                // The shell children replace the existing ones, so a repeated fetch adds no
                // duplicates.
                ClearChildren();
                GetShellItems();
                return;
            }

            if (CoreModule.UseDragnet)
            {
                // The scanner is created once per item and reused on later fetches.
                if (_dragnet == null)
                    _dragnet = new Dragnet(this);
                ClearChildren();

                var browsingFileMode = false;
                var blockFileId = false;
                // Concerns or the filter may be null, in which case the scan is on demand.
                // Browsing files while blocking identification selects BrowseFiles, browsing files
                // alone selects Proactive, and anything else selects OnDemand.
                if (concerns != null && concerns.BrowseFilter != null)
                {
                    browsingFileMode = concerns.BrowseFilter.BrowsingFilesMode;
                    if (browsingFileMode)
                        blockFileId = concerns.BrowseFilter.BlockAllFileIdentification;
                }
                if (browsingFileMode && blockFileId)
                    _dragnet.GetFiles(Path, ScanType.BrowseFiles);
                else if (browsingFileMode)
                    _dragnet.GetFiles(Path, ScanType.Proactive);
                else
                    _dragnet.GetFiles(Path, ScanType.OnDemand);

            }
            else
            {
                base.Fetch(concerns);
            }

            // Reached only by the two path-based routes, because the shell route returned earlier.
            if (concerns?.IsRefresh == true)
            {
                Util.NonAwaitCall(() =>
                {
                    if (FrameworkApplication.FindModule("esri_search_module") is IArcGISSearch search)
                    {
                        search.RefreshIndex(Path);
                    }
                    return Task.CompletedTask;
                });
            }
        }
        #region IProjectItemImage
        public ImageSource LargeImage
        {
            get
            {
                return _largeImageSource;
            }
        }

        /// <summary>
        /// Wraps the image cached by Init in a task that is already complete.
        /// </summary>
        public Task<ImageSource> SmallImage
        {
            get
            {
                return Task.FromResult(_smallImageSource);
            }
        }

        #endregion IProjectItemImage
        #region IDesktopItem
        public bool IsSpecialFolder
        {
            get
            {
                return _isSpecialFolder;
            }
        }
        /// <summary>
        /// Needs Init first, like Kind.
        /// </summary>
        public bool IsLink
        {
            get
            {
                if (_shellObject.Kind == ShellObjectKind.Link)
                    return true;

                return false;
            }
        }
        public bool IsVirtualShellObject
        {
            get
            {
                return _shellObject?.IsVirtual ?? false;
            }
        }
        #endregion IDesktopItem
        #region GetShellItems
        /// <summary>
        /// Children are sorted by the shell comparer except under the libraries folder, which keeps
        /// shell order. Recent and network folders are skipped.
        /// </summary>
        private void GetShellItems()
        {
            var children = new List<IShellObject>(_shellObject.Children);
            if (_shellObject.SpecialFolderKind != SpecialFolderKind.UsersLibraries)
            {
                using (ShellObjectSortComparer osc = new ShellObjectSortComparer(_shellObject, null, QuaneniaSoftware.Windows.Controls.Grids.ColumnSortDirection.Ascending))
                {
                    children.Sort(osc);
                }
            }

            var itemPath = string.Empty;
            var labelText = string.Empty;
            var list = new List<Item>();

            foreach (var child in children)
            {
                if (child.IsFolder)
                {
                    if (child.SpecialFolderKind == SpecialFolderKind.Recent || child.SpecialFolderKind == SpecialFolderKind.NetworkFolder)
                        continue;

                    itemPath = child.FileSystemPath;
                    labelText = child.Name;
                    var iiv = new ItemInfoValue
                    {
                        guid = child.ParsingName,
                        name = labelText,
                        title = labelText,
                        catalogPath = itemPath,
                        typeID = "folder_wellknownchild"
                    };
                  
                    if (child.IsLink)
                    {
                        // The resolver's result replaces the catalog path whatever it is, and the
                        // child is kept.
                        iiv.catalogPath = ShortcutResolver.GetPath(iiv.catalogPath);
                    }

                    if (child.Kind == ShellObjectKind.Library && child.SpecialFolderKind == SpecialFolderKind.Other)
                        iiv.typeID = "folder_general";
                    else if (child.Kind == ShellObjectKind.Folder && !string.IsNullOrEmpty(itemPath))
                    {
                        // A null RelativeParsingName makes this null rather than false, so the
                        // root test below is skipped. The root test works as in
                        // BrowseComputerModel: a non-root path such as "C:\Data" becomes a general
                        // folder.
                        if (child.RelativeParsingName?.StartsWith("::{") == false)
                        {
                            try
                            {
                                // if not rooted and not a special case, i.e, the folder is normal, just use it
                                string fullPath = System.IO.Path.GetFullPath(itemPath);
                                string rootPath = System.IO.Path.GetPathRoot(fullPath);
                                if (!string.Equals(fullPath, rootPath, System.StringComparison.OrdinalIgnoreCase))
                                {
                                    iiv.typeID = "folder_general";
                                }
                            }
                            catch
                            {
                            }
                        }
                    }

                    var item = ItemCacheFactory.Current.CreateCachedProjectItem(iiv);
                    if (item is DesktopItem)
                        (item as DesktopItem).Init(child);

                    list.Add(item);
                }
            }
            // Fetch clears the children before calling this, so the added range is the whole new
            // set.
            AddRangeToChildren(list);
        }
        #endregion GetShellItems
        #region IProjectItemInfo
        /// <summary>
        /// Always reports the folder-connection type with empty data, whatever kind of shell object
        /// backs the item.
        /// </summary>
        public ProjectItemInfo GetInfo()
        {
            return new ProjectItemInfo()
            {
                Path = this.Path,
                Name = this.Name,
                Type = "FolderConnection",
                Data = string.Empty
            };
        }
        #endregion IProjectItemInfo
        #region IDesktopItem2
        public void OnAddToProject()
        {
        }
        public void OnRemoveFromProject()
        {
        }
        #endregion IDesktopItem2
    }
}
