/*
 * A project item for a map that gets its map, map type and viewing mode from the mapping module,
 * imports a map document into project items, reports its info and hands renaming to GpRenameItem.
 * Import runs on the checked thread and blocks on the mapping module's open-import call. It then
 * collects the project items whose paths match the returned paths and starts a refresh of the home
 * folder. Removing the item publishes map-removing and map-removed events for its path. The
 * viewing mode is cached only once it is set; until then each read asks the engine.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

using ESRI.ArcGIS.ItemIndex;

using ArcGIS.Core.Internal;

using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Catalog.Models;
using ArcGIS.Desktop.Internal.Core.DragDrop;
using ArcGIS.Desktop.Internal.Core.Operations;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Mapping
{
   public sealed partial class MapProjectItem : MapItem, IProjectItem, IProjectMultiItem, IProjectMultiItemEx, IProjectItemRename
    {
        public MapProjectItem(ItemInfoValue iiv)
            : base(iiv)
        {
        }

        /// <summary>
        /// Null until ViewingMode is set internally; while null, each get queries the map authoring
        /// service.
        /// </summary>
        private ArcGIS.Core.CIM.MapViewingMode? _viewingMode;

        /// <summary>The item's map; one not open yet is opened by the engine (on the worker thread).</summary>
        public Map GetMap() => MappingModule.Current.GetMap(Path);

        /// <summary>The kind of the item's map (a map when it cannot be opened).</summary>
        internal ArcGIS.Core.CIM.MapType MapType => GetMap()?.MapType ?? ArcGIS.Core.CIM.MapType.Map;

        /// <summary>The item's thumbnail, read from the thumbnail file its item info names.</summary>
        internal System.Windows.Media.ImageSource Thumbnail => ((IItemInternal)this).ThumbnailSource;

        /// <summary>
        /// How the map is viewed (map, local or global scene, stereo): as set here once the map was
        /// converted, else as the engine tells for the map of the item's path.
        /// </summary>
        public ArcGIS.Core.CIM.MapViewingMode ViewingMode
        {
            get
            {
                if (_viewingMode.HasValue)
                    return _viewingMode.Value;
                // The engine fills this through ref and it is cast to MapViewingMode as is, so if
                // the call leaves it unchanged the result is the enum's zero value.
                int viewingMode = 0;
                MappingModule.Current.MapAuthoringService.GetMapInfo(Project.Current.GetID(), Path, ref viewingMode);
                return (ArcGIS.Core.CIM.MapViewingMode)viewingMode;
            }
            internal set => _viewingMode = value;
        }

        IEnumerable<IProjectItem> IProjectMultiItemEx.Import(ImportParameters parameters)
        {
            // Stops the import when called from a thread the interop check rejects.
            Interop.ThrowOnWrongThread();
            IInternalMappingItemInfo itemInfo = ArcGIS.Desktop.Framework.FrameworkApplication.FindModule(MappingModule.ModuleID) as IInternalMappingItemInfo;

            // Returns null, not an empty list, when the mapping module lacks the item-info
            // interface or the path is blank.
            if (itemInfo == null)
                return null;

            if (string.IsNullOrWhiteSpace(Path))
                return null;

            var paths = new string[1] { Path };
            var projectItems = new List<IProjectItem>();

            try
            {
                var task = itemInfo.OpenImportMapDocumentAsync(paths, parameters);
                // Blocks until the open-import finishes; a failure surfaces as an
                // AggregateException, which the catch below rethrows unchanged.
                task.Wait();
                // Only the first entry of the result's third element is read, matching the single
                // path passed in.
                var pathItems = task.Result.Item3[0];

                foreach (var path in pathItems)
                {
                    foreach (var item in Project.Current.Items)
                    {
                        // Paths are compared case-insensitively; if one path matches several
                        // project items, each of them is added.
                        if (item is IProjectItem && string.Compare(item.Path, path, true) == 0)
                        {
                            projectItems.Add(item as IProjectItem);
                        }
                    }
                }

                // The refresh is started without awaiting, so the returned list reflects the
                // project items found before it ran.
                var project = Project.Current;
                (project as Project).GetInternal().RefreshProjectItemsAsync(project.HomeFolderPath);
            }
            catch (System.Exception) { throw; }

            return projectItems;
        }

        IEnumerable<IProjectItem> IProjectMultiItem.Import()
        {
            return (this as IProjectMultiItemEx).Import(ImportParameters.Default());
        }

        public ProjectItemInfo GetInfo()
        {
            ProjectItemInfo info = new ProjectItemInfo();
            info.Name = this.Name;
            // A non-empty container type overrides the item type in the reported info, and Data is
            // always empty.
            string typeIgnored = this.Type;
            if (!string.IsNullOrEmpty(this.ContainerType))
                typeIgnored = this.ContainerType;
            info.Type = typeIgnored;
            info.Path = this.Path;
            info.Data = string.Empty;
            return info;
        }

        #region IProjectItem Members

        public void OnAddToProject()
        {
        }

        public void OnRemoveFromProject()
        {
            // Both removing events are published asynchronously without awaiting, while
            // MapRemovedEvent is published directly.
            ArcGIS.Desktop.Internal.Mapping.Events.MapRemovingInternalEvent.PublishAsync(new ArcGIS.Desktop.Internal.Mapping.Events.MapRemovingInternalEventArgs(Path));
            Events.MapRemovingEvent.PublishAsync(new Events.MapRemovingEventArgs(Path));
            Events.MapRemovedEvent.Publish(new Events.MapRemovedEventArgs(Path));
        }


        #endregion IProjectItem Members


        #region IProjectItemRename Members

        public bool CanRename => true;

        /// <summary>
        /// Previews pass the item info value to GpRenameItem, while the renames below pass the item
        /// itself.
        /// </summary>
        public Task<ItemInfoValue> PreviewRenameAsync(string newName)
        {
            return GpRenameItem.PreviewRenameAsync(ItemInfoValue, newName);
        }

        public ItemInfoValue PreviewRename(string newName)
        {
            return GpRenameItem.PreviewRename(ItemInfoValue, newName);
        }

        public Task RenameAsync(string newName)
        {
            return GpRenameItem.RenameAsync(this, newName);
        }

        public void Rename(string newName)
        {
            GpRenameItem.Rename(this, newName);
        }

        #endregion IProjectItemRename Members
    }
}
