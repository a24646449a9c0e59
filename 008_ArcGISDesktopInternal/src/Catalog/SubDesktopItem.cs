/*
 * A nested variant of DesktopItem. Fetch takes the shell route when Path is empty or UseShell is
 * set, and otherwise routes through Dragnet or the base fetch exactly as DesktopItem does. Its own
 * GetShellItems turns every folder child into a general-folder item, with no sorting, filtering or
 * shortcut resolution. It keeps a scanner field separate from the private one in DesktopItem.
 */
using System.Collections.Generic;

using ESRI.ArcGIS.ItemIndex;
using QuaneniaSoftware.Shell;
using System.Windows;

using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Catalog.Models;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Core.CIM;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.IO;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.Internal.Catalog
{ 
    internal class SubDesktopItem : DesktopItem
    {
        private Dragnet _dragnet;

        public SubDesktopItem(ItemInfoValue iiv) : base(iiv)
        {
        }

        /// <summary>
        /// Unlike DesktopItem, the shell route here does not re-read the shell's children on
        /// refresh.
        /// </summary>
        protected internal override void Fetch(BrowseConcerns concerns)
        {
            if (string.IsNullOrEmpty(Path) || UseShell)
            {
                ClearChildren();
                GetShellItems();
                return;
            }

            if (CoreModule.UseDragnet)
            {
                if (_dragnet == null)
                    _dragnet = new Dragnet(this);
                ClearChildren();

                var browsingFileMode = false;
                var blockFileId = false;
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
                // DesktopItem.Fetch, reached here with a non-empty path and UseShell off, passes
                // the call on to its own base. On refresh it also requests the index refresh.
                base.Fetch(concerns);
            }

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

        /// <summary>
        /// Walks the shell object's children directly, which needs Init to have run. Non-folders
        /// are skipped, and each folder gets the general type and is initialised with its shell
        /// object.
        /// </summary>
        internal void GetShellItems()
        {
            var itemPath = string.Empty;
            var labelText = string.Empty;
            var list = new List<Item>();

            foreach (var child in _shellObject.Children)
            {
                if (child.IsFolder)
                {
                    itemPath = child.FileSystemPath;
                    labelText = child.Name;
                    var iiv = new ItemInfoValue() { guid = child.ParsingName, name = labelText, title = labelText, catalogPath = itemPath, typeID = "folder_general" };

                    var item = ItemCacheFactory.Current.CreateCachedProjectItem(iiv);
                    if (item is DesktopItem)
                        (item as DesktopItem).Init(child);

                    list.Add(item);
                }
            }
            AddRangeToChildren(list);
        }
    }
}
