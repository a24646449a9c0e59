/*
 * Menu, ribbon and context-menu command handlers for geoprocessing work, paired with Can-prefixed
 * properties that decide whether each command is enabled. Most raster and mosaic commands open a
 * tool dialog through OpenRasterToolDialog, seeded with the item under the catalog context menu.
 * Toolbox creation has two paths: NewToolboxInFolderInternal builds a unique default name inside
 * the right-clicked folder or geodatabase, and NewToolbox asks for a save location through a
 * browse dialog. Both call GeoprocessingModule.CreateToolboxAsync and show a message when it
 * returns no path. The remaining handlers activate panes, dialogs or option sheets, or launch
 * external applications through the data interop service.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Operations;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;
using System.Xml.Linq;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using Properties = ArcGIS.Desktop.Internal.GeoProcessing.Properties;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using IProjectWindow = ArcGIS.Desktop.Core.IProjectWindow;

namespace ArcGIS.Desktop.GeoProcessing
{
    internal partial class Commands
    {

        /// <summary>
        /// Enables the export-paths command only while exactly one mosaic dataset is selected; the
        /// mosaic commands below use the same test.
        /// </summary>
        internal static bool CangdbMDExportPaths
        {
            get { return IsSingleMosaicDatasetSelected; }
        }
        internal static void gdbMDExportPaths()
        {
            OpenRasterToolDialog("management.ExportMosaicDatasetPaths");
        }

        internal static bool CangdbMDCreateReferencedMD
        {
            get { return IsSingleMosaicDatasetSelected; }
        }
        internal static void gdbMDCreateReferencedMD()
        {
            OpenRasterToolDialog("management.CreateReferencedMosaicDataset");
        }

        internal static bool CangdbMDExportItems
        {
            get { return IsSingleMosaicDatasetSelected; }
        }
        internal static void gdbMDExportItems()
        {
            OpenRasterToolDialog("management.ExportMosaicDatasetItems");
        }

        internal static bool CangdbMDBuildStereoModel
        {
            get { return IsSingleMosaicDatasetSelected; }
        }
        internal static void gdbMDBuildStereoModel()
        {
            OpenRasterToolDialog("management.BuildStereoModel");
        }

        internal static bool CangdbMDBuildMdInfo
        {
            get { return IsSingleMosaicDatasetSelected; }
        }

        internal static void gdbMDBuildMdInfo()
        {
            OpenRasterToolDialog("management.BuildMultidimensionalInfo");
        }

        internal static bool CangdbAddTrajectory
        {
            get { return IsSingleMosaicDatasetSelected; }
        }

        internal static void gdbAddTrajectory()
        {
            OpenRasterToolDialog("management.AddDataToTrajectoryDataset");
        }

        internal static void gdbTrajectoryRepair()
        {
            OpenRasterToolDialog("management.RepairTrajectoryDatasetPaths");
        }

        /// <summary>
        /// Takes the tool's input from the catalog context-menu item. It is async void so handlers
        /// can call it without awaiting, so any exception after an await is not returned to the
        /// caller.
        /// </summary>
        private static async void OpenRasterToolDialog(string toolName)
        {
            var selectedItem = GeoprocessingModule.InternalCoreModule.GetContextMenuProjectItem();
            // For raster removal, the layer selected in the table of contents is preferred over
            // the catalog item, but only when both point at the same data.
            if (toolName == "management.RemoveRastersFromMosaicDataset")
            {
                var mapSelectionLayer = GeoprocessingModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer;

                // A selected footprint or image sublayer is replaced by its parent mosaic layer,
                // so the comparison and the tool input use the whole mosaic.
                if (mapSelectionLayer is Mapping.FeatureMosaicSubLayer ||
                    mapSelectionLayer is Mapping.ImageMosaicSubLayer)
                    mapSelectionLayer = mapSelectionLayer.Parent as Mapping.MosaicLayer;
                var datasetDataConnection = await ItemInfoHelper.GetDataConnectionFromItemInfoValueAsync(
                    await ItemInfoHelper.GetItemInfoValue2Async(selectedItem.Path, selectedItem.Type));

                // With no mosaic layer selected this stays empty, so the equality test below
                // normally fails and the catalog item is used.
                var dataConnection = string.Empty;
                if (mapSelectionLayer != null && mapSelectionLayer is Mapping.MosaicLayer)
                {
                    // The layer's data connection is read inside QueuedTask.Run because layer
                    // properties are read on the worker thread in this framework. It is then
                    // serialized to XML so it can be compared as text with the dataset's
                    // connection.
                    dataConnection = await QueuedTask.Run(() => ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(((Mapping.MapMember)mapSelectionLayer).GetDataConnection()));
                }

                // Matching XML means the selected layer and the catalog item refer to the same
                // dataset, so the layer is passed and the tool works on it.
                if (datasetDataConnection == dataConnection)
                    ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing.OpenToolDialog(toolName, ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing.MakeValueArray(mapSelectionLayer));
                else
                    ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing.OpenToolDialog(toolName, ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing.MakeValueArray(selectedItem));
            }
            else if (toolName == "management.Mosaic")
            {
                // The item goes in the second parameter slot and the first slot is left empty.
                ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing.OpenToolDialog(toolName, ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing.MakeValueArray(null, selectedItem));
            }
            else
            {
                ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing.OpenToolDialog(toolName, ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing.MakeValueArray(selectedItem));
            }
        }

        /// <summary>
        /// Enabled for any single selected item, not only mosaic datasets.
        /// </summary>
        internal static bool CangdbRasterCalculateStatistics
        {
            get { return IsSingleItemSelected; }
        }
        internal static void gdbRasterCalculateStatistics()
        {
            OpenRasterToolDialog("management.CalculateStatistics");
        }

        internal static bool CangdbRasterExportToDifferentFormat
        {
            get { return IsSingleItemSelected; }
        }
        internal static void gdbRasterExportToDifferentFormat()
        {
            OpenRasterToolDialog("management.CopyRaster");
        }

        internal static bool CangdbRasterBuildPyramids
        {
            get { return IsSingleItemSelected; }
        }
        internal static void gdbRasterBuildPyramids()
        {
            OpenRasterToolDialog("management.BuildPyramids");
        }

        internal static bool CangdbRasterLoadData
        {
            get { return IsSingleItemSelected; }
        }
        internal static void gdbRasterLoadData()
        {
            // The load-data command opens the Mosaic tool, which reaches the second-slot branch of
            // OpenRasterToolDialog.
            OpenRasterToolDialog("management.Mosaic");
        }

        internal static void ShowMoreMdimAnalysisTools()
        {
            GeoprocessingModule.LocateTool("ia.AggregateMultidimensionalRaster");
        }

        internal static void ShowMoreMdimDataManagementTools()
        {
            GeoprocessingModule.LocateTool("md.ManageMultidimensionalRaster");
        }

        internal static void ShowGPOptions()
        {
            GeoprocessingModule.InternalCoreModule.ShowOptionsSheet("esri_geoprocessing_optionsPropertyPage");
        }

        internal static void ShowMBOptions()
        {
            GeoprocessingModule.InternalCoreModule.ShowOptionsSheet("esri_mb_optionsPropertyPage");
        }

        /// <summary>
        /// Entry point with an untyped argument. The argument is cast to XElement; a non-XElement
        /// arrives as null and the overload throws when it reads child elements. Every exception is
        /// caught here because it would otherwise escape an async void method.
        /// </summary>
        internal static async void NewToolbox(object arg)
        {
            try
            {
                await NewToolbox(arg as System.Xml.Linq.XElement);
            }
            catch (System.Exception)
            {
            }
        }

        internal static void OnOpenToolFromRibbon()
        {
            // Acts only when the context item is a geoprocessing item whose info marks it
            // executable. A missing GPItemInfo counts as not executable through the
            // null-coalescing false.
            var selItem = GetContextItem() as GeoprocessingProjectItem;
            if (selItem != null)
            {
                if (selItem.GPItemInfo?.IsExecutable ?? false)
                {
                    GeoprocessingModule.Current.openToolDialogLocal(selItem.GPItemInfo, null, null);
                }
            }
        }

        internal static bool CanNewToolboxInFolder
        {
            get
            {
                var selected = GeoprocessingModule.InternalCoreModule.GetContextMenuProjectItem();
                // Allowed for general folders and for file, enterprise or mobile geodatabases, the
                // same type IDs that NewToolboxInFolderInternal treats as databases.
                return selected != null && (selected.TypeID == "folder_general" || selected.TypeID == "database_fgdb" || selected.TypeID == "database_egdb" || selected.TypeID == "database_mgdb");
            }
        }

        internal async void NewToolboxInFolder()
        {
            try
            {
                await NewToolboxInFolderInternal("tbx");
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// True for a real folder but not a well-known folder. The same test decides the atbx and
        /// Python toolbox commands.
        /// </summary>
        static bool is_ContextMenuProjectItem_folder()
        {
            var item = (GeoprocessingModule.InternalCoreModule.GetContextMenuProjectItem());
            return ArcGIS.Desktop.Internal.Core.FolderHelper.IsFolder(item, false) && (item.TypeID != "folder_wellknown");
        }

        internal bool CanNewToolboxAtbxInFolder
        {
            get
            {
                var retval = false;
                if (is_ContextMenuProjectItem_folder())
                {
                    // The atbx command also requires that the toolbox type can be shown in the
                    // browse dialog.
                    retval = ProjectUtil.IsTypeValidInBrowseDialog("toolbox");
                }
                return retval;
            }
        }
        internal async void NewToolboxAtbxInFolder()
        {
            try
            {
                await NewToolboxInFolderInternal("atbx");
            }
            catch (System.Exception)
            {
            }
        }

        internal static bool CanNewPythonToolboxInFolder
        {
            get
            {
                return is_ContextMenuProjectItem_folder();
            }
        }

        internal async void NewPythonToolboxInFolder()
        {
            try
            {
                await NewToolboxInFolderInternal("pyt");
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Returns the first match in this order: the context-menu data context item, a single
        /// selection whose TypeID equals selectionTypeID (only when includeSelection is set), then
        /// the view's current item. A window that is not a project view returns its first selected
        /// item. With no active catalog window the result is null.
        /// </summary>
        internal static Item GetItem(bool includeSelection = false, string selectionTypeID = "")
        {
            IProjectWindow window = Project.GetActiveCatalogWindow();
            if (window == null)
                return null;

            IProjectView view = window as IProjectView;

            if (view != null)
            {
                var item = FrameworkApplication.ContextMenuDataContext as ArcGIS.Desktop.Core.Item;
                if (item != null)
                    return item;

                if (includeSelection && window.SelectionCount == 1)
                {
                    var selected = window.SelectedItems.FirstOrDefault();
                    if (selected.TypeID == selectionTypeID)
                        return selected;
                }

                return view.CurrentItem;
            }

            return window.SelectedItems.FirstOrDefault();
        }

        /// <summary>
        /// Returns null when more than one item is selected. One selection returns that item. With
        /// no selection it returns the project view's current item, or null if the window is not a
        /// project view.
        /// </summary>
        internal static Item GetContextItem()
        {
            IProjectWindow window = Project.GetActiveCatalogWindow();
            if (window == null)
                return null;

            int cnt = window.SelectionCount;

            Item item = null;
            if (cnt > 1)
                return null;

            if (cnt == 1)
                item = window.SelectedItems.FirstOrDefault();
            else if (window is IProjectView)
                item = (window as IProjectView).CurrentItem;

            return item;
        }

        /// <summary>
        /// Appends a counter until no child of parent matches case-insensitively. For example, "New
        /// Toolbox.tbx" with that name and "New Toolbox (1).tbx" already present gives "New Toolbox
        /// (2).tbx". A name with no extension, as used inside geodatabases, becomes "NewToolbox1",
        /// "NewToolbox2" and so on.
        /// </summary>
        static string MakeToolboxUniqueName(Item parent, string name)
        {
            try
            {
                string ext = System.IO.Path.GetExtension(name);
                string pre = System.IO.Path.GetFileNameWithoutExtension(name);
                Item[] children = ((IItemInternal)parent).Children;

                int i = 1;
                while (children.Any((child) => string.Compare(child.Name, name, true) == 0))
                {
                    // Each candidate is rebuilt from the original stem, so counters never pile up
                    // as "(1) (2)".
                    name = string.IsNullOrEmpty(ext) ? $"{pre}{i}" : $"{pre} ({i}){ext}";
                    i = i + 1;
                }
            }
            catch { }

            return name;
        }

        internal static async Task NewToolboxInFolderInternal(string ext)
        {
            var parent = GeoprocessingModule.InternalCoreModule.GetContextMenuProjectItem();
            if (parent == null)
                return;

            // Geodatabase toolboxes get the resource title with spaces removed and no file
            // extension. In a folder, a pyt toolbox gets the Python toolbox title plus ".pyt", and
            // other toolboxes get the toolbox title plus the requested extension.
            var name = (parent.TypeID == "database_fgdb" || parent.TypeID == "database_egdb" || parent.TypeID == "database_mgdb") ?
                Properties.Resources.NewToolboxTitle.Replace(" ", "") :
                ((ext == "pyt")? Properties.Resources.NewPythonToolboxTitle + ".pyt" : Properties.Resources.NewToolboxTitle + "." + ext);

            name = MakeToolboxUniqueName(parent, name);

            var parentPath = parent.Path;
            // A project geoprocessing container, or a parent with no path, has no folder to write
            // to, so the toolbox is created in the project home folder.
            if (parent is GeoprocessingContainer || string.IsNullOrEmpty(parentPath))
                parentPath = Project.Current.HomeFolderPath;

            // An empty or null result means creation failed; the user is told and nothing is added
            // to the catalog.
            string newTbxPath = await GeoprocessingModule.CreateToolboxAsync(System.IO.Path.Combine(parentPath, name), false);
            if (string.IsNullOrEmpty(newTbxPath))
            {
                DialogManager.ShowMessageBox(GpResources.CreateToolboxFailed, "");
                return;
            }

            // The name is re-read from the returned path because the created toolbox may not have
            // exactly the requested path.
            name = System.IO.Path.GetFileName(newTbxPath);
            // Falls back to a new container when the project has none, so an item prototype can
            // still be built. AddAndSelectNewFolderItemAsync then adds it under parent and selects
            // it in the active catalog window.
            var gpContainer = GeoprocessingModule.GetProjectContainer(true) ?? new GeoprocessingContainer();
            if (gpContainer != null)
            {
                var newgpItemPM = gpContainer.CreateItemPrototype(name, newTbxPath);
                var window = Project.GetActiveCatalogWindow();
                await ProjectUtil.AddAndSelectNewFolderItemAsync(newgpItemPM, parent, window);
            }
        }

        /// <summary>
        /// Each optional child element of arg (default_extension, browse_filter, browse_title) is
        /// looked up in arg's own namespace. A missing browse filter or title falls back to a
        /// default.
        /// </summary>
        internal static async Task NewToolbox(XElement arg)
        {
            //get the absolute file name for the new gp tbx
            string default_ext = arg.Element(arg.Name.Namespace + "default_extension")?.Value;
            string browse_filter = arg.Element(arg.Name.Namespace + "browse_filter")?.Value;
            if (browse_filter == null)
                browse_filter = "esri_browseDialogFilters_toolboxes";

            string browse_title = arg.Element(arg.Name.Namespace + "browse_title")?.Value;
            if (browse_title == null)
                browse_title = Properties.Resources.NewToolboxTitle;

            var current_project_folder = Project.Current?.HomeFolderPath ?? string.Empty;
            // Opens in save mode with one selection, starting in the project home folder, or with
            // no initial location when there is no project.
            var be = new BrowseEnvironment(browse_filter)
            {
                InitialLocation = current_project_folder,
                Title = browse_title,
                IsMultipleSelect = false,
                IsSaveMode = true
            };
            var dialogres = BrowseDialog.ShowDialog(be);
            if (!dialogres.GetValueOrDefault())
                return;

            // The typed text is the name unless an existing item was picked, in which case that
            // item's file name is used and the item must be deleted first.
            string itemName = be.SelectedText;
            var parent = be.SelectedParent;
            var selected = be.SelectedItems.FirstOrDefault();
            if (selected != null)
            {
                itemName = System.IO.Path.GetFileName(selected.Path);

                // The project's default toolbox is never replaced; choosing it stops with a
                // message.
                if (Project.Current != null && selected.Path == Project.Current.DefaultToolboxPath)
                {
                    DialogManager.ShowMessageBox(GpResources.CannotOverwriteToolbox, "");
                    return;
                }

                if (DialogManager.ShowMessageBox(string.Format(GpResources.ReplaceToolboxPrompt, selected.Path), GpResources.ConfirmCreateNewToolboxPrompt, System.Windows.MessageBoxButton.YesNo) != System.Windows.MessageBoxResult.Yes)
                    return;

                // The existing toolbox is removed with the Delete geoprocessing tool. Any non-zero
                // error code shows the tool messages and stops before anything is created.
                var gpRes = await Geoprocessing.ExecuteToolAsync("management.Delete", new string[] { selected.Path },
                    flags: GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.AddToHistory);
                if (gpRes.ErrorCode != 0)
                {
                    Geoprocessing.ShowMessageBox(gpRes.Messages, Properties.Resources.DeleteFailed, GPMessageBoxStyle.Error);
                    return;
                }
            }

            // Overwrite is allowed because any chosen existing item has already been confirmed and
            // deleted.
            var overwrite = true;

            string parentPath;
            string parentTypeId;
            // A null parent means the project root was chosen. Its empty type ID makes the
            // extension check below apply.
            if (parent == null) //root of a project .. so grab the current project folder
            {
                parentPath = current_project_folder;
                parentTypeId = string.Empty;
            }
            else
            {
                parentTypeId = parent.TypeID;
                if (parent is GeoprocessingContainer)
                {
                    parentPath = current_project_folder;
                    // Under the project geoprocessing container the toolbox goes into the home
                    // folder, so any path part of the typed text is dropped.
                    itemName = System.IO.Path.GetFileName(itemName);
                }
                else
                    parentPath = parent.Path;
            }

            if (string.IsNullOrEmpty(parentPath))
                parentPath = current_project_folder;

            // Geodatabase toolboxes have no file extension. Elsewhere, a name without .tbx, .pyt
            // or .atbx (checked in any case) gets default_extension appended. For example, "Tools"
            // with "atbx" becomes "Tools.atbx", while "Tools.TBX" is kept as typed.
            if (parentTypeId != "database_fgdb" && parentTypeId != "database_egdb" && parentTypeId != "database_mgdb")
            {
                var et = System.IO.Path.GetExtension(itemName).ToLower();
                if ((et != ".tbx") && (et != ".pyt") && (et != ".atbx"))
                    itemName = itemName + "." + default_ext;
            }

            parentPath = System.IO.Path.Combine(parentPath, itemName);
            parentPath = await GeoprocessingModule.CreateToolboxAsync(parentPath, overwrite, false);

            if (string.IsNullOrEmpty(parentPath))
                DialogManager.ShowMessageBox(GpResources.CreateToolboxFailed, "");
        }

        /// <summary>
        /// Adds toolboxes chosen in a multi-select browse dialog to the project's geoprocessing
        /// container. Nothing happens when the project has no container.
        /// </summary>
        internal static async void AddToolbox()
        {
            var gpContainer = GeoprocessingModule.GetProjectContainer(true);
            if (gpContainer == null)
                return;

            var be = new BrowseEnvironment("esri_browseDialogFilters_composite_toolboxes");
            be.Title = GpResources.AddToolboxTitle;
            be.IsMultipleSelect = true;
            be.SaveLocation = true;
            var br = BrowseDialog.ShowDialog(be);
            if (!br.GetValueOrDefault())
                return;

            GeoprocessingProjectItem[] selectedItems;

            try
            {
                // Keeps only geoprocessing items with a non-blank path that the container does not
                // already hold, so duplicates are skipped. An exception while testing one item
                // excludes that item, and a failure while enumerating ends the command.
                selectedItems = be.SelectedItems.Where((it) =>
                {
                    try
                    {
                        return it is GeoprocessingProjectItem && !string.IsNullOrWhiteSpace(it.Path) && gpContainer[it.Path] == null;
                    }
                    catch
                    {
                        return false;
                    }

                }).Cast<GeoprocessingProjectItem>().ToArray();
            }
            catch
            {
                return;
            }

            // All adds run on the worker thread. Each item is wrapped in its own try, so one
            // failure does not stop the rest.
            await QueuedTask.Run(() =>
            {
                foreach (var gpItem in selectedItems)
                {
                    try
                    {
                        var title = gpItem.Name;
                        ((IItemInternal)gpItem).Fetch(BrowseConcerns.Default);
                        if (!gpItem.IsInvalid)
                            title = gpItem.GPItemInfo.Title;
                        // Registers the toolbox path under the "GP" project container with the
                        // chosen title.
                        ProjectOperationHelpers.AddProjectItem("GP", gpItem.Path, title);
                    }
                    catch { }
                }
            });
        }

        internal static void ShowPythonWindow()
        {
            var dockpane = FrameworkApplication.DockPaneManager.Find("esri_geoprocessing_pythonWindow");
            if (dockpane != null)
            {
                dockpane.Activate();
            }
        }

        internal static void ShowNotebookWindow()
        {
            // The notebook ribbon tab is activated only when a pane was created.
            var pane = ProNotebookPaneViewModel.CreatePane();
            if (pane != null)
            {
                pane.Activate();
                FrameworkApplication.ActivateTab("esri_geoprocessing_proNotebookPane");
            }
        }

        internal static void InterruptPythonNotebook()
        {
            // The notebook commands act only when the active pane is a notebook pane; otherwise
            // they do nothing.
            var pane = FrameworkApplication.Panes.ActivePane as ProNotebookPaneViewModel;
            if (pane != null)
            {
                pane.InterruptKernel();
            }
        }

        internal static void ExportNotebookToPython()
        {
            var pane = FrameworkApplication.Panes.ActivePane as ProNotebookPaneViewModel;
            if (pane != null)
            {
                pane.ExportNotebookToPython();
            }
        }

        internal static void ExportNotebookToHtml()
        {
            var pane = FrameworkApplication.Panes.ActivePane as ProNotebookPaneViewModel;
            if (pane != null)
            {
                pane.ExportNotebookToHtml();
            }
        }

        internal static void SavePythonNotebook()
        {
            var pane = FrameworkApplication.Panes.ActivePane as ProNotebookPaneViewModel;
            if (pane != null)
            {
                pane.Save();
            }
        }

        internal static void AddOpenNewNotebook()
        {
            // Delegates to the geodatabase module if it is loaded and implements the notebook
            // helper; otherwise nothing happens.
            var m = FrameworkApplication.FindModule("esri_geodatabase_module") as IGeodatabaseNotebookOpHelper;
            m?.AddOpenNewNotebook();
        }

        internal static async void ShowEnvironments()
        {
            // Builds an environments object over the geoprocessing service so the dialog can read
            // and edit environment settings.
            var ge = new ArcGIS.Desktop.Internal.GeoProcessing.Environments(GeoprocessingModule.getIGPService() as IGPEnvironmentService);

            var vm = new EnvironmentsViewModel();
            // Initialization is started before the dialog is shown and awaited afterwards, so the
            // dialog is not held back by loading and any exception from the load still surfaces.
            Task initTask = vm.initAsync(ge, false);
            DialogManager.ShowDialog(vm);

            await initTask;
        }

        internal static void ShowTools()
        {
            var cw = FrameworkApplication.DockPaneManager.Find("esri_geoprocessing_toolBoxes") as GPDocPaneViewModel;
            if (cw != null)
            {
                cw.Activate();
                // Activates the tools dock pane and switches it to its main page.
                cw.ActivateMainPage(true);
            }
        }

        internal static void ShowToolHistory()
        {
            var m = FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;
            // Opens the history view identified by the geoprocessing history view model's ID.
            m.ShowHistory(GPHistoryViewModel.c_id);
        }

        internal static void NewScriptTool()
        {
        }

        internal static void NewModel()
        {
            // Creates a model pane with empty arguments, then shows it and its home ribbon tab.
            var mbvm = ModelBuilderPaneViewModel.CreatePane("", "");
            mbvm.Activate();
            FrameworkApplication.ActivateTab("esri_geoprocessing_MBHomeTab");
        }

        internal static void CustomizeGallery()
        {
            GalleryCustomizeViewModel customizedialog = new GalleryCustomizeViewModel();
            DialogManager.ShowDialog(customizedialog);
        }

        /// <summary>
        /// Expects a params child whose toolPath and name attributes identify the tool. Without
        /// params nothing opens. The flags add outputs to the map, record history, refresh project
        /// items and inherit geoprocessing options.
        /// </summary>
        internal static void ExecuteGPToolButton(XElement args)
        {
            XElement paramsxml = args.Element("params");
            if (paramsxml != null)
                GeoprocessingModule.Current.openToolDialogLocal(paramsxml.Attribute("toolPath")?.Value, paramsxml.Attribute("name")?.Value, null, null, false, null, true, 
                    GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.AddToHistory | GPExecuteToolFlags.RefreshProjectItems | GPExecuteToolFlags.InheritGPOptions);
        }
        /// <summary>
        /// Launches the named external application through the data interop service. It does
        /// nothing when the service is not registered, and any exception is swallowed, as in the
        /// two launchers below.
        /// </summary>
        internal static void StartWorkBench()
        {
            try
            {
                var intOp = ArcGIS.Desktop.Internal.Framework.Utilities.ServiceManager.Find<IDataInteropService>();
                if (intOp == null)
                    return;

                intOp.LaunchFMEApplication("fmeworkbench.exe");
            }
            catch
            {
            }
        }
        internal static void StartDataInspector()
        {
            try
            {
                var intOp = ArcGIS.Desktop.Internal.Framework.Utilities.ServiceManager.Find<IDataInteropService>();
                if (intOp == null)
                    return;

                intOp.LaunchFMEApplication("fmedatainspector.exe");
            }
            catch
            {
            }
        }
        internal static void StartQuickTranslator()
        {
            try
            {
                var intOp = ArcGIS.Desktop.Internal.Framework.Utilities.ServiceManager.Find<IDataInteropService>();
                if (intOp == null)
                    return;

                intOp.LaunchFMEApplication("fmequicktranslator.exe");
            }
            catch
            {
            }
        }
    }
}
