/*
 * Catalog ribbon and context-menu commands. Each class overrides OnUpdate to set Enabled from the
 * current selection, pane or tab, and OnClick to do the work. BaseCmd supplies the selected-item
 * and catalog-pane helpers. The geodatabase and LAS dataset commands act on the context-menu
 * project item. The LAS dataset command creates the dataset on the queued task, then inserts,
 * selects and renames the new item. The favorites export command runs one routine for both the
 * enablement check and the export. The dynamic menu adds its entries each time it opens.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Windows;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Internal.Catalog
{
    /// <summary>
    /// Default enablement is true only when the selected item exists and reports IsInvalid; every
    /// subclass shown replaces OnUpdate.
    /// </summary>
    class BaseCmd : ArcGIS.Desktop.Framework.Contracts.Button
    {

        protected override void OnUpdate()
        {
            bool enabled = false;
            var selItem = GetSelectedItem();
            if (selItem != null && selItem.IsInvalid)
            {
                enabled = true;
            }
            else
            {
                enabled = false;
            }
            Enabled = enabled;
        }

        protected ItemBaseVM GetSelectedItem()
        {
            return CoreModule.Current.GetSelectedItem(true, true);
        }

        protected CatalogViewModel GetCatalogVM()
        {
            var activePane = FrameworkApplication.Panes.ActivePane;

            // Returns null for no active pane or any pane type other than ProjectPaneVM; otherwise
            // the pane's CatalogVM.
            if (activePane == null || !(activePane is ProjectPaneVM))
                return null;

            return (activePane as ProjectPaneVM).CatalogVM;
        }
    }



    /// <summary>
    /// Always enabled; a click passes null to AddFolderConnection through Util.NonAwaitCall.
    /// </summary>
    internal class AddFolderConnectionCmd : BaseCmd
    {
        protected override void OnUpdate()
        {
            Enabled = true;
        }

        protected override void OnClick()
        {
            Util.NonAwaitCall(() => GeoDatabaseModule.AddFolderConnection(null));
        }
    }

    internal class CreateFileGeodatabaseCmd : BaseCmd
    {
        protected override void OnUpdate()
        {
            bool enabled = false;

            // Any missing link in the null-conditional chain gives null, which leaves the command
            // disabled.
            Item sItem = GetSelectedItem()?.GraphItem?.CacheItem;
            if (sItem != null && !sItem.IsInvalid && IsParentValid(sItem))
            {
                enabled = true;
            }
            if (enabled)
            {
                //check only if necessary (so as not to sometimes present modal dialogs)
                enabled = GeoDatabaseModule.Current.CanCreateFileGeodatabase;
            }
            Enabled = enabled;
        }

        /// <summary>
        /// A desktop item qualifies when it is not a special folder; any other item qualifies only
        /// by TypeID "folder_general" or "folder_wellknownchild". A desktop item that is a special
        /// folder returns false without its TypeID being checked.
        /// </summary>
        private bool IsParentValid(Item item)
        {
            if (item is IDesktopItem)
            {
                if (!(item as IDesktopItem).IsSpecialFolder)
                {
                    return true;
                }
            }
            else
            {
                if (item.TypeID == "folder_general" || item.TypeID == "folder_wellknownchild")
                {
                    return true;
                }
            }
            return false;
        }

        protected override void OnClick()
        {
            // The target comes from the context-menu project item, while the busy indicator goes
            // on the separately selected view model.
            var projectItem = GeoDatabaseModule.InternalCoreModule.GetContextMenuProjectItem();
            var itemVM = GetSelectedItem();
            // The busy flag is set only when a project item exists, so the continuation below
            // always clears it.
            if (itemVM != null && projectItem != null)
                itemVM.IsBusy = true;

            if (projectItem != null)
            {
                // ContinueWith without options runs on any completion, including faults, and
                // QueuedTask.UIScheduler puts the IsBusy reset on the UI thread.
                GeoDatabaseModule.CreateFileGeodatabase(projectItem)
                    .ContinueWith(t2 =>
                    {
                        if (itemVM != null)
                            itemVM.IsBusy = false;
                    }, QueuedTask.UIScheduler);
            }
        }
    }

    /// <summary>
    /// Same enablement rule as the file geodatabase command, with the module's mobile capability as
    /// the final check; the click shows no busy indicator.
    /// </summary>
    internal class CreateMobileGeodatabaseCmd : BaseCmd
    {
        protected override void OnUpdate()
        {
            bool enabled = false;

            Item sItem = GetSelectedItem()?.GraphItem?.CacheItem;
            if (sItem != null && !sItem.IsInvalid && IsParentValid(sItem))
            {
                enabled = true;
            }
            if (enabled)
            {
                //check only if necessary (so as not to sometimes present modal dialogs)
                enabled = GeoDatabaseModule.Current.CanCreateMobileGeodatabase;
            }
            Enabled = enabled;
        }

        private bool IsParentValid(Item item)
        {
            if (item is IDesktopItem)
            {
                if (!(item as IDesktopItem).IsSpecialFolder)
                {
                    return true;
                }
            }
            else
            {
                if (item.TypeID == "folder_general" || item.TypeID == "folder_wellknownchild")
                {
                    return true;
                }
            }
            return false;
        }

        protected override void OnClick()
        {
            var projectItem = GeoDatabaseModule.InternalCoreModule.GetContextMenuProjectItem();

            if (projectItem != null)
            {
                Util.NonAwaitCall(() => GeoDatabaseModule.CreateMobileGeodatabase(projectItem));
            }
        }
    }

    internal class CreateLasDatasetCmd : BaseCmd
    {
        protected override void OnUpdate()
        {
            Item sItem = GetSelectedItem()?.GraphItem?.CacheItem;
            // Enabled only when FolderHelper.IsFolder accepts the selected cache item; a null item
            // comes from any missing link in the chain.
            Enabled = FolderHelper.IsFolder(sItem, false);
        }

        /// <summary>
        /// Returns without a message when there is no context-menu item, no active catalog window
        /// or no existing directory; missing write access gets a message.
        /// </summary>
        protected override async void OnClick()
        {
            var projectItem = GeoDatabaseModule.InternalCoreModule.GetContextMenuProjectItem();
            if (projectItem == null)
                return;

            var projectWindow = Project.GetActiveCatalogWindow();
            if (projectWindow == null)
                return;

            var security = new CurrentUserSecurity();
            if (!Directory.Exists(projectItem.Path))
                return;

            var dirInfo = new DirectoryInfo(projectItem.Path);
            // AppendData on the directory is the right tested before creating the dataset; the
            // message includes the folder path.
            if (!security.HasAccess(dirInfo, System.Security.AccessControl.FileSystemRights.AppendData))
            {
                MessageBox.Show(String.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.AccessError, projectItem.Path));
                return;
            }

            // The selection is cleared first so that only the new item is selected later.
            projectWindow.ClearSelection();

            var iiv = new ESRI.ArcGIS.ItemIndex.ItemInfoValue();
            // CreateDataset fills iiv through ref; any exception is caught, so the empty
            // catalogPath check below is what reports failure.
            await QueuedTask.Run(() =>
            {
                try
                {
                    GeoDatabaseModule.ItemInfoService.CreateDataset(projectItem.Path, "file_lasd", ref iiv);
                }
                catch {
                }
            });

            if (string.IsNullOrEmpty(iiv.catalogPath))
            {
                MessageBox.Show(WizardsRes.FailedCreatingLASDataset, "", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // This cached item is the one selected, renamed and published. The loaded-graph branch
            // adds a second item built from the same iiv to the folder's children.
            var newItem = ItemCacheFactory.Current.CreateCachedProjectItem(iiv);
            if (newItem == null)
                return;

            var cached = ItemCacheFactory.Current.GetGraphItems(projectItem);
            if ((cached != null)&& (cached.Count >= 1))
            {
                var dGraph = cached[0];
                // An unloaded graph is initialized instead of being given the item directly.
                if (!dGraph.IsLoaded)
                {
                    await dGraph.InitializeAsync();
                }
                else
                {
                    var lItems = new List<Item>();
                    lItems.Add(ItemCacheFactory.Current.CreateCachedProjectItem(iiv));
                    projectItem.AddRangeToChildren(lItems, false);
                }
                // Selection and rename happen only when the folder has at least one graph item.
                // The change event below is published either way.
                await projectWindow.SelectItemAsync(newItem, true, false, ItemCacheFactory.Current.FolderContainer as Item);
                projectWindow.RenameItem(newItem);
            }
            ProjectItemsChangedEvent.Publish(new ProjectItemsChangedEventArgs(NotifyCollectionChangedAction.Add, newItem, true));
        }
    }

    /// <summary>
    /// OnUpdate and OnClick share ExportFavoritesCommandBase, with performExport false and true.
    /// The button is therefore enabled exactly when a click would export. From a favorites or
    /// system favorites context menu no tab check applies; otherwise the home tab must also be
    /// active.
    /// </summary>
    internal class ExportFavoritesCmd : BaseCmd
    {
        protected override void OnUpdate()
        {
            if (ArcGIS.Desktop.Framework.FrameworkApplication.ContextMenuDataContext is FavoritesVM || ArcGIS.Desktop.Framework.FrameworkApplication.ContextMenuDataContext is SystemFavoritesVM)
                Enabled = ExportFavoritesCommandBase(false);
            else
                Enabled = ExportFavoritesCommandBase(false) && ArcGIS.Desktop.Framework.FrameworkApplication.ActiveTab == "esri_core_homeTab";
        }

        protected override void OnClick()
        {
            ExportFavoritesCommandBase(true);
        }

        /// <summary>
        /// The checks run in a fixed order: the catalog pane root, then a TOC with exactly one
        /// selected item, then the catalog dock pane root. The first match returns true. At each
        /// place, user favorites are checked before system favorites, and an empty collection does
        /// not match.
        /// </summary>
        private bool ExportFavoritesCommandBase(bool performExport)
        {
            var catalogView = Project.GetActiveCatalogWindow();
            if (catalogView != null)
            {
                if(catalogView is ProjectPaneVM)//Catalog pane
                {
                    var projectPaneVM = catalogView as ProjectPaneVM;
                    if (projectPaneVM.CurrentRoot.ItemTypeID == "esri_browsePlaces_Favorites" && FavoritesManager.Current.GetFavoritesCount() > 0)
                    {
                        if (performExport)
                            FavoritesManager.Current.ExportUserFavoritesWithPrompt();
                        return true;
                    }

                    if (projectPaneVM.CurrentRoot.ItemTypeID == "esri_browsePlaces_SystemFavorites" && SystemFavoritesManager.Current.GetSystemFavoritesCount() > 0)
                    {
                        if (performExport)
                            SystemFavoritesManager.Current.ExportSystemFavoritesWithPrompt();
                        return true;
                    }
                }
                // A ProjectPaneVM that matched neither root falls through to these checks, which
                // need a ProjectTOCVM.
                var projectTOCVM = catalogView as ProjectPaneVM.ProjectTOCVM;
                if (projectTOCVM != null && projectTOCVM.SelectionCount == 1)
                {
                    var item = projectTOCVM.SelectedItem;
                    if (item != null && item.ItemTypeID == "esri_browsePlaces_Favorites" && FavoritesManager.Current.GetFavoritesCount() > 0)
                    {
                        if (performExport)
                            FavoritesManager.Current.ExportUserFavoritesWithPrompt();
                        return true;
                    }

                    if (item.ItemTypeID == "esri_browsePlaces_SystemFavorites" && SystemFavoritesManager.Current.GetSystemFavoritesCount() > 0)
                    {
                        if (performExport)
                            SystemFavoritesManager.Current.ExportSystemFavoritesWithPrompt();
                        return true;
                    }
                }
                var projDockPaneVM = catalogView as ProjectDockPaneVM;
                if (projDockPaneVM != null)//Catalog dock pane (ctrl+shift+c)
                {
                    if (projDockPaneVM.CurrentRoot.ItemTypeID == "esri_browsePlaces_Favorites" && FavoritesManager.Current.GetFavoritesCount() > 0)
                    {
                        if (performExport)
                            FavoritesManager.Current.ExportUserFavoritesWithPrompt();
                        return true;
                    }
                    if (projDockPaneVM.CurrentRoot.ItemTypeID == "esri_browsePlaces_SystemFavorites" && SystemFavoritesManager.Current.GetSystemFavoritesCount() > 0)
                    {
                        if (performExport)
                            SystemFavoritesManager.Current.ExportSystemFavoritesWithPrompt();
                        return true;
                    }
                }
            }
            return false;
        }
    }

    /// <summary>
    /// The listed references are added on every popup.
    /// </summary>
    internal class InsertToFavoritesDynamicMenu : DynamicMenu
    {
        protected override void OnPopup()
        {
            CreateMenuItems();
        }

        private void CreateMenuItems()
        {
            AddReference("esri_geodatabase_addFolderConnectionToFavoritesButton");
            AddReference("esri_insertToFavoritesMenu_Database");
            AddReference("esri_insertToFavoritesMenu_Toolbox");
            AddReference("esri_insertToFavoritesMenu_Server");
            AddReference("esri_insertToFavoritesMenu_Style");
            AddReference("esri_mapping_AddExistingStatisticalDataCollectionToFavoritesButton");
        }

        /// <summary>
        /// Enabled when the catalog pane or dock pane root is Favorites, or a TOC's selected item
        /// is Favorites. Only the first of those pane types that the window matches is examined.
        /// </summary>
        protected override void OnUpdate()
        {
            bool enabled = false;
            var catalogView = Project.GetActiveCatalogWindow();
            if (catalogView != null)
            {
                //Catalog pane
                var projectPaneVM = catalogView as ProjectPaneVM;
                if (projectPaneVM != null)
                {
                    if (projectPaneVM.CurrentRoot.ItemTypeID == "esri_browsePlaces_Favorites")
                        enabled = true;
                }
                else
                {
                    //Catalog dock pane (ctrl+shift+c)
                    var projDockPaneVM = catalogView as ProjectDockPaneVM;
                    if (projDockPaneVM != null)
                    {
                        if (projDockPaneVM.CurrentRoot.ItemTypeID == "esri_browsePlaces_Favorites")
                            enabled = true;
                    }
                    else
                    {
                        var projectWindowVM = catalogView as ProjectPaneVM.ProjectTOCVM;
                        if (projectWindowVM != null)
                        {
                            var item = projectWindowVM.SelectedItem;
                            if (item != null && item.ItemTypeID == "esri_browsePlaces_Favorites")
                                enabled = true;
                        }
                    }
                }
            }
            // The insert tab enables the menu whatever the catalog window shows, including when
            // there is none.
            if (ArcGIS.Desktop.Framework.FrameworkApplication.ActiveTab == "esri_core_insertTab")
                enabled = true;

            Enabled = enabled;
        }
    }
}
