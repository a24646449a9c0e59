/*
 * Adds the knowledge graph module's data model design commands. These apply a designer's pending
 * schema changes to the server, and create, open, import or delete data model visualization
 * configurations. They also show the designer's radial menu and pass layout and save commands to
 * the active designer pane. Methods that face the user check state and ask for confirmation on the
 * calling thread, then move service work into QueuedTask.Run. That work goes through the
 * KGService_* and KGEditService_* wrappers. Each wrapper checks its thread first and turns a
 * COMException into the module's own exception through TranslateCOMException.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelDesigner;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Search;
using ArcGIS.Desktop.KnowledgeGraph;
using quaraRel;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;
using ArcGIS.Desktop.Framework.Utilities;
using Geometry = ArcGIS.Core.Geometry;
using static ArcGIS.Core.Internal.Interop;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using yWorks.Controls;
using yWorks.Graph.Styles;
using Tasks = System.Threading.Tasks;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Data.Realtime;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using Point = System.Windows.Point;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Module initialize/uninitialize logic is metadata driven. (see Config.daml)
    /// </summary>
    /// <remarks>
    /// Within the Module constructor, it is prudent to avoid referencing other Module instances as they may not be loaded yet.
    /// Future framework versions will assert if accessing an external instance from inside our own constructor is not allowed.
    /// </remarks>
    public sealed partial class KnowledgeGraphModule : Module, IInternalKnowledgeGraphModule, IKnowledgeGraphSync, IKnowledgeLinkChartServiceSync
    {
        private readonly Dictionary<string, KnowledgeGraphModel> _knowledgeGraphs = new Dictionary<string, KnowledgeGraphModel>();
        private readonly object _knowledgeGraphsDictionary_LOCK = new object();

        private Dictionary<string, LinkChart> _linkCharts = new Dictionary<string, LinkChart>();

        private Dictionary<long, Progressor> _updaters = new Dictionary<long, Progressor>();

        private string _cachedCustomBasemapId = string.Empty;

        #region Module Design Methods

        //
        // Apply a sync plan to the active investigation (data model design)
        //
        internal async static Task ApplyDesign()
        {
            // When no designer pane is active, the whole method does nothing.
            DataModelDesignerViewModel activeDataModelDesigner = GetActiveDataModelDesigner();
            if (activeDataModelDesigner != null)
            {
                // Applying needs edit permission and a service known to be ArcGIS-managed. A null
                // IsArcGisManaged counts as unmanaged, so an unknown management state also blocks
                // the apply.
                if (!activeDataModelDesigner.UserCanEdit ||
                    !activeDataModelDesigner.IsArcGisManaged.HasValue ||
                    !activeDataModelDesigner.IsArcGisManaged.Value)
                {
                    // In test mode the warning is skipped, but the method still returns without
                    // applying anything.
                    if (!FrameworkApplication.TestMode)
                    {
                        // The message starts with the general warning, then adds one paragraph for
                        // each failed condition. A read-only, unmanaged service gets both the
                        // read-only line and the editing-disabled line.
                        string message = Properties.Resources.DataModel_ApplyDesignWarningMessage + Environment.NewLine;
                        if (!activeDataModelDesigner.UserCanEdit)
                        {
                            message = message + Environment.NewLine + Properties.Resources.ReadOnlyService;
                        }
                        if (!activeDataModelDesigner.IsArcGisManaged.HasValue ||
                            !activeDataModelDesigner.IsArcGisManaged.Value)
                        {
                            message = message + Environment.NewLine + Properties.Resources.KnowledgeGraphServicePage_ServiceConfig_EditingDisabledInfo;
                        }
                        DialogManager.ShowMessageBox(message, Properties.Resources.DataModel_ApplyDataModelChangesCaption, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    return;
                }

                // This list is handed to SynchronizeWithServer together with the project and the
                // property names below.
                List<MessageInfoModel> logs = new List<MessageInfoModel>();
                //Set all designers and sub-designer services to read only
                activeDataModelDesigner.IsSynchronizingDataModel = true;

                // The flag is already set at this point, so if the user declines the dialog
                // listing types marked as deleted, the flag must be cleared by hand. The
                // try/finally that clears it later has not been entered yet.
                if (!FrameworkApplication.TestMode)
                {
                    var deletedTypes = activeDataModelDesigner.CurrentConfiguration.GetTypesMarkedAsDeleted();
                    var result = ApplyDesignChangesViewModel.ShowDialog(deletedTypes);
                    if (!result)
                    {
                        activeDataModelDesigner.IsSynchronizingDataModel = false;
                        return;
                    }
                }

                #region Get the internal system generated property names to filter them out when looking for changes
                // These are property names the server maintains itself: global ID, object ID, the
                // four editor tracking fields and the default spatial property. They are gathered
                // so the synchronization can ignore them when it compares the design with the
                // server schema.
                List<string> systemGeneratedPropertyNames = new List<string>();

                var globalIdPropertyInfo = activeDataModelDesigner.GlobalIdPropertyInfo;
                var oidPropertyInfo = activeDataModelDesigner.OIDPropertyInfo;
                var createDatePropertyInfo = activeDataModelDesigner.EditorTrackingCreateDatePropertyInfo;
                var createPropertyInfo = activeDataModelDesigner.EditorTrackingCreatorPropertyInfo;
                var editDatePropertyInfo = activeDataModelDesigner.EditorTrackingEditDatePropertyInfo;
                var editPropertyInfo = activeDataModelDesigner.EditorTrackingEditorPropertyInfo;

                // Each info is an optional tuple whose Item1 is the property name. A field the
                // service does not define is simply left out of the list.
                if (globalIdPropertyInfo.HasValue)
                    systemGeneratedPropertyNames.Add(globalIdPropertyInfo.Value.Item1);
                if (oidPropertyInfo.HasValue)
                    systemGeneratedPropertyNames.Add(oidPropertyInfo.Value.Item1);
                if (createDatePropertyInfo.HasValue)
                    systemGeneratedPropertyNames.Add(createDatePropertyInfo.Value.Item1);
                if (createPropertyInfo.HasValue)
                    systemGeneratedPropertyNames.Add(createPropertyInfo.Value.Item1);
                if (editDatePropertyInfo.HasValue)
                    systemGeneratedPropertyNames.Add(editDatePropertyInfo.Value.Item1);
                if (editPropertyInfo.HasValue)
                    systemGeneratedPropertyNames.Add(editPropertyInfo.Value.Item1);

                // The default spatial property name is always added, whether or not the other
                // system fields exist.
                systemGeneratedPropertyNames.Add(KnowledgeGraphConstants.DefaultSpatialPropertyName);
                #endregion

                // The finally block clears IsSynchronizingDataModel even when the synchronization
                // or cleanup throws, so the designers do not stay read-only after a failure.
                try
                {
                // The progress dialog is disposed when the using block ends, after cleanup
                // finishes. It is shown only outside test mode, but it is still constructed in
                // test mode.
                using (ProgressDialog progressDialog = new ProgressDialog(Properties.Resources.DataModel_ApplyingDataModelChangesMessage, false))
                {
                    if (!FrameworkApplication.TestMode)
                    {
                        progressDialog.Show();
                    }

                    string owner = null;

                    //Collect the owner information from the kg service for the access configuration section of the layer cim
                    Project currentProject = Project.Current;
                    // With no open project, neither synchronization nor cleanup runs, but the
                    // finally block still resets the flag.
                    if (currentProject != null)
                    {
                        // The owner lookup and the synchronization both run on the QueuedTask
                        // worker. The service wrappers they rely on check for that thread.
                        await QueuedTask.Run(() =>
                        {
                            owner = KnowledgeGraphService.GetPropertyValue(currentProject.ID, activeDataModelDesigner.ServiceURI, "ServiceOwner");
                            Current.SynchronizeWithServer(activeDataModelDesigner, currentProject, logs, systemGeneratedPropertyNames);
                        });

                        // Cleanup is awaited only after the worker task completes, so it sees the
                        // state left by the finished synchronization.
                        await activeDataModelDesigner.CleanupAfterSynchronizationAsync();
                    }
                }
                }
                finally
                {
                //Set all designers and sub-designer services back to read/write
                activeDataModelDesigner.IsSynchronizingDataModel = false;
                }
            }
        }

        //
        // Create a design from a selected data model visualization configuration file
        //
        internal async static void CreateDataModelDesign()
        {
            string folder = string.Empty;
            // The item dialog is filtered so that only data model design files can be picked.
            var configOpenFileDialog = new ArcGIS.Desktop.Catalog.OpenItemDialog
            {
                Title = Properties.Resources.OpenConfigurationDialogTitle,
                Filter = KnowledgeGraphConstants.KnowledgeGraphDataModelDesignFileBrowserFilter, //Filter to only knowledge graph data model visualization configuration files
            };

            CIMKGDataModelVisualization newDesign = null;
            if (configOpenFileDialog.ShowDialog() == true)
            {
                // Only the first selected item is used. If it has no path, the FileStream
                // constructor throws, and the catch below handles that like any other read
                // failure.
                string path = configOpenFileDialog.Items.FirstOrDefault()?.Path;

                try
                {
                    // FileShare.ReadWrite lets the file be read even while another process has it
                    // open for writing.
                    using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        // The "as" cast gives null when the JSON deserializes to some other CIM
                        // type. That case then skips pane creation, just like a parse failure
                        // does.
                        newDesign = CIMKGDataModelVisualization.FromJson(new StreamReader(fs).ReadToEnd(), (JsonDeserializationSettings)null) as CIMKGDataModelVisualization;
                    }
                }
                catch (Exception ex)
                {
                    // Read and parse failures only reach debug output. The user gets no message,
                    // and newDesign stays null.
                    Debug.Print($"Exception - Unable to read this data model design: {ex}");
                }
            }

            if (newDesign != null)
            {
                await DataModelDesignerViewModel.CreatePaneFromDataModelDesignAsync(newDesign); //CreatePaneFromDataModelDesignAsync calls QueuedTask
            }
        }

        //
        // Remove all child data model visualization configuration items from projitem and projection
        //
        internal async static void DeleteDataModelDesign()
        {
            // The items are the configuration entries the context menu acts on. A missing core
            // module or a null result stops the method before any prompt is shown.
            var deletionItems = InternalCoreModule?.GetContextMenuProjectItems<KnowledgeGraphDataModelVisualizationConfigurationProjectItem>()?.ToList();

            if (deletionItems == null)
            {
                return;
            }
            if (!FrameworkApplication.TestMode)
            {
                // The prompt text switches between singular and plural, based on how many items
                // were gathered.
                var message = deletionItems.Count() == 1
                              ? Properties.Resources.DeleteItemPrompt
                              : Properties.Resources.DeleteItemsPrompt;

                // Anything other than Yes cancels. Test mode skips the prompt and deletes right
                // away.
                if (DialogManager.ShowMessageBox(message, Properties.Resources.Delete,
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Warning) != MessageBoxResult.Yes)
                    return;
            }

            // An empty list passes the prompt but then removes nothing.
            if (deletionItems.Any())
            {
                var project = Project.Current;
                if (project != null)
                {
                    // Removal runs on the QueuedTask worker because KGService_RemoveDMVConfig
                    // checks its thread before calling the service.
                    await QueuedTask.Run(() =>
                    {
                        // One try wraps the whole loop. An exception leaves earlier items removed
                        // and later ones untouched, and the error only goes to the trace log.
                        try
                        {
                            //This assumes all Knoledge Graph data model visualization configuration project items are children of a knowledge graph investigation project item.
                            foreach (var item in deletionItems)
                            {
                                string itemName = item.Name;
                                var parentValue = item.ItemInfoValue;
                                // The investigation URI is read from each item's own info, so
                                // selected items can belong to different investigations. The same
                                // value keys both the removal and the change event.
                                var investigationPropertyValue = ItemInfoHelper.GetPropertyValue(ref parentValue, KnowledgeGraphConstants.IIV_investigationURI);

                                KGService_RemoveDMVConfig(project.ID, investigationPropertyValue, itemName);

                                // The event names the investigation, the operation and the removed
                                // configuration, so listeners can refresh that investigation's
                                // list.
                                DataModelVisualizationConfigurationChangedEvent.Publish(new DataModelVisualizationConfigurationChangedEventArgs(investigationPropertyValue, CRUDOperation.Deleted, [itemName]));

                                // The project is marked dirty once for each removed item. A change
                                // that is not saved here is still captured by the next project
                                // save.
                                Project.Current?.SetDirty(true);
                            }
                        }
                        catch (Exception ex)
                        {
                            Trace.TraceError(ex.Message);
                        }
                    });
                }
            }
        }

        //
        // Handles clicking on the record icon under the data model visualization configurations
        //
        internal static void OpenDataModelVisualizationFromConfiguration()
        {
            // Acts on the item currently selected in the catalog. With nothing selected, the
            // command does nothing.
            var selectedItem = CoreModule.Current.GetSelectedItem(false, true);

            if (selectedItem == null)
                return;

            // The configuration entry is a child of an investigation item, and that parent
            // supplies the service connection and CIM path.
            var parentInvestigationItem = KnowledgeGraphModule.FindInvestigationParent(selectedItem);
            if (parentInvestigationItem == null)
                return;

            // The service URI comes from the data connection, so an investigation without a
            // connection cannot open a designer.
            if (parentInvestigationItem.ProjectItem is KnowledgeGraphInvestigationProjectItem dmvConfigProjItem && dmvConfigProjItem.DataConnection != null)
            {
                var serviceURI = Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(dmvConfigProjItem.DataConnection);
                // An existing designer pane is reused when it already shows the same service URI.
                // This way repeated clicks on configurations of one service share a single pane.
                var existingDesigner = FrameworkApplication.Panes.Find(KnowledgeGraphConstants.DataModelDesignerViewID)
                    .Select(dmdp => (DataModelDesignerViewModel)dmdp)
                    .FirstOrDefault(dmdp => dmdp.ServiceURI == serviceURI);

                if (existingDesigner == null)
                {
                    //Create a new designer pane
                    existingDesigner = ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelDesigner.DataModelDesignerViewModel.CreatePane(dmvConfigProjItem.KnowledgeGraphName, dmvConfigProjItem.DataConnection);
                }
                if (existingDesigner != null)
                {
                    //Tell the designer pane the name of the configuration to load
                    existingDesigner.Activate();
                    // The request string combines the investigation's CIM path and the
                    // configuration name with a colon. Investigation path "P" and configuration
                    // "Design1" give "P:Design1".
                    existingDesigner.RequestedConfigurationToLoad = dmvConfigProjItem.InvestigationCimPath + ":" + selectedItem.Name;
                }
            }
        }

        //
        // Opens the radial menu used to search for things on the current design
        //
        internal static void OpenDataModelDesignerRadialMenu()
        {
            if (FrameworkApplication.Panes.ActivePane is DataModelDesignerViewModel dmdp)
            {
                #region Get the cursor position
                // The position stays null when the pane has no view or its view holds no
                // GraphControl.
                Point? position = default;

                if (dmdp.View != null)
                {
                    var graphControl = VisualLogicalTreeHelper.FindVisualChild<GraphControl>((UIElement)dmdp.View, true, false);
                    if (graphControl != null)
                    {
                        var mousePosition = Mouse.GetPosition(graphControl);
                        // Mouse coordinates are relative to the graph control. A negative X or Y
                        // means the pointer is left of or above it, and then the menu is centered
                        // on the control instead. For an 800 by 600 control the local point is
                        // (400, 300), converted to screen coordinates.
                        if (mousePosition.X >= 0 && mousePosition.Y >= 0)
                        {
                            position = graphControl.PointToScreen(mousePosition);
                        }
                        else
                        {
                            position = graphControl.PointToScreen(new Point(graphControl.ActualWidth / 2, graphControl.ActualHeight / 2));
                        }
                        // The chosen screen point is saved on the view model, so later actions can
                        // work with the place the menu opened.
                        dmdp.CurrentPosition = position;
                    }
                }
                #endregion
                // Without a graph control, the menu still opens, at the default point (0,0).
                if (position.HasValue)
                    RadialMenu.Show(KnowledgeGraphConstants.DataModelDesignerRadialMenuId, false, position.Value);
                else
                    RadialMenu.Show(KnowledgeGraphConstants.DataModelDesignerRadialMenuId, false, default(Point));
            }
        }

        //
        // Get data model design configuration from a `.kg2datamodelviz.json` CIM file
        //
        internal static CIMKGDataModelVisualization GetCIMDataModelDesignFromFilePath(string path)
        {
            string json = string.Empty;

            // A missing file gives null right away; the null-forgiving operator only silences the
            // nullable warning on the declared return type.
            if (!File.Exists(path))
            {
                return null!;
            }

            string fileName = path;
            try
            {
                // The file is read as UTF-8. A read failure is traced, and json stays empty.
                using (StreamReader sr = new StreamReader(fileName, Encoding.UTF8))
                {
                    json = sr.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.Message);
            }

            // An empty or unreadable file returns null before any parsing is tried.
            if (string.IsNullOrEmpty(json))
            {
                return null!;
            }

            try
            {
                // Parse errors are traced and then fall through to the final null return. Callers
                // treat null as nothing to load.
                return CIMKGDataModelVisualization.FromJson(json, (JsonDeserializationSettings)null);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.Message);
            }

            return null!;
        }

        /// <summary>
        /// Adds a <c>*.kg2datamodelviz.json</c> from the currently selected project item in the contents pane to a selected knowledge graph investigation project item in the contents drawer
        /// </summary>
        /// <remarks>
        /// The user is presented with a dialog to select the investigation project itme from inside the <c>Knowledge Graph</c> folder in the contents pane
        /// </remarks>
        internal static async void AddDataModelDesignFileToInvestigation()
        {
            var selectedItem = CoreModule.Current.GetSelectedItem(false, true);
            // The command works only when the selected item has the design file type ID. With
            // nothing selected, the chain gives null, which differs from the ID, so the method
            // returns.
            if (selectedItem?.ProjectItem?.ItemInfoValue.typeID != KnowledgeGraphConstants.KnowledgeGraphDataModelVisualizationConfigurationFileTypeID)
                return;
            // The item's catalog path serves directly as the file system path to read.
            string path = selectedItem?.ProjectItem?.ItemInfoValue.catalogPath!;
            var dataModelDesign = GetCIMDataModelDesignFromFilePath(path);
            if (dataModelDesign == null)
                return;

            // The browse dialog allows picking exactly one investigation, not saving a new one.
            var bep = new BrowseEnvironment(KnowledgeGraphConstants.KnowledgeGraphSelectInvestigationBrowseFilter)
            {
                Title = Properties.Resources.SelectInvestigation,
                IsSaveMode = false,
                IsMultipleSelect = false,
            };
            var dlgResult = BrowseDialog.ShowDialog(bep);
            // ShowDialog returns a nullable bool. Both null and false count as cancel.
            if (dlgResult != null && dlgResult.Value)
            {
                var selectedKGItem = bep.SelectedItems.FirstOrDefault();
                if (selectedKGItem is not KnowledgeGraphInvestigationProjectItem projItem)
                    return;
                // The existing configuration names are fetched on the worker thread, because the
                // service wrapper checks its thread.
                var names = await QueuedTask.Run(() =>
                    (KGService_GetAllDMVConfigNames(Project.Current.ID, projItem.InvestigationCimPath)).ToList());
                // The imported configuration is renamed when needed so it does not clash with any
                // name already in the investigation. An empty result aborts the import.
                var newName = Utilities.GenerateUniqueName(dataModelDesign.ConfigurationName, names);
                if (string.IsNullOrEmpty(newName))
                    return;

                // The new name goes into the CIM object before it is serialized, so the stored
                // configuration and the published event carry the same name.
                dataModelDesign.ConfigurationName = newName;

                bool added = await QueuedTask.Run(() => {
                    return KGService_AddDMVConfig(Project.Current.ID, projItem.InvestigationCimPath, dataModelDesign);
                });
                // If the service reports failure, no event is published and the project stays
                // clean.
                if (!added)
                    return;

                // Notify
                DataModelVisualizationConfigurationChangedEvent.Publish(new DataModelVisualizationConfigurationChangedEventArgs(projItem.InvestigationCimPath, CRUDOperation.Added, new[] { newName }));
                // Make project dirty
                Project.Current?.SetDirty(true);
            }
        }

        //
        // Methods to alter the layout of a design/layout or set the state of the design
        //

        internal static void DataModelDesignerNodeAlignmentLeft()
        {
            // This alignment command and the five after it each pass one NodeAlignment value to
            // the active designer pane. When the active pane is not a designer, they do nothing.
            if (FrameworkApplication.Panes.ActivePane is DataModelDesignerViewModel dmdp)
            {
                dmdp.SetNodeAlignment(NodeAlignment.Left);
            }
        }
        internal static void DataModelDesignerNodeAlignmentRight()
        {
            if (FrameworkApplication.Panes.ActivePane is DataModelDesignerViewModel dmdp)
            {
                dmdp.SetNodeAlignment(NodeAlignment.Right);
            }
        }
        internal static void DataModelDesignerNodeAlignmentBottom()
        {
            if (FrameworkApplication.Panes.ActivePane is DataModelDesignerViewModel dmdp)
            {
                dmdp.SetNodeAlignment(NodeAlignment.Bottom);
            }
        }
        internal static void DataModelDesignerNodeAlignmentTop()
        {
            if (FrameworkApplication.Panes.ActivePane is DataModelDesignerViewModel dmdp)
            {
                dmdp.SetNodeAlignment(NodeAlignment.Top);
            }
        }
        internal static void DataModelDesignerNodeAlignmentCenter()
        {
            if (FrameworkApplication.Panes.ActivePane is DataModelDesignerViewModel dmdp)
            {
                dmdp.SetNodeAlignment(NodeAlignment.Center);
            }
        }
        internal static void DataModelDesignerNodeAlignmentMiddle()
        {
            if (FrameworkApplication.Panes.ActivePane is DataModelDesignerViewModel dmdp)
            {
                dmdp.SetNodeAlignment(NodeAlignment.Middle);
            }
        }

        internal static void DataModelDesignerSaveDesign()
        {
            if (FrameworkApplication.Panes.ActivePane is DataModelDesignerViewModel dmdp)
            {
                // Save writes the current configuration through the designer; Save As, below, asks
                // the designer for a new name first.
                dmdp.SaveConfiguration();
            }
        }
        internal static void DataModelDesignerSaveDesignAs()
        {
            if (FrameworkApplication.Panes.ActivePane is DataModelDesignerViewModel dmdp)
            {
                dmdp.SaveConfigurationAs();
            }
        }
        internal static void DataModelDesignerReloadDesign()
        {
            if (FrameworkApplication.Panes.ActivePane is DataModelDesignerViewModel dmdp)
            {
                // Reload passes to the designer and does not wait for it, so the command returns
                // while the reload may still be running.
                dmdp.ReloadConfigurationAsync();
            }
        }
        internal static void DataModelDesignerNewDesign()
        {
            if (FrameworkApplication.Panes.ActivePane is DataModelDesignerViewModel dmdp)
            {
                // The new-design command resets the designer's configuration rather than opening
                // another pane.
                dmdp.ResetConfigurationAsync();
            }
        }
        internal static void DataModelDesignerImportArrowsFile()
        {
            if (FrameworkApplication.Panes.ActivePane is DataModelDesignerViewModel dmdp)
            {
                // Importing an Arrows JSON file is left entirely to the active designer.
                dmdp.ImportArrowsJsonFileAsync();
            }
        }

        #endregion Module Design Methods

        #region Knowledge Graph Service Access
        /// <summary>
        /// Gets a list of the names of all of the knowledge graph data model visualization configurations in the specified investigation
        /// </summary>
        /// <param name="repoID"></param>
        /// <param name="investigationURI"></param>
        /// <returns></returns>
        internal static string[] KGService_GetAllDMVConfigNames(int repoID, string investigationURI)
        {
            // The thread check runs before any service access. Callers in this file call these
            // wrappers only inside QueuedTask.Run.
            ThrowOnWrongThread();

            try
            {
                // Sort the string list
                return KnowledgeGraphService.GetAllDMVConfigNames(repoID, investigationURI).OrderBy(name => name).ToArray();
            }
            catch (COMException ex)
            {
                // Only COM failures are translated. Any other exception passes to the caller
                // unchanged.
                throw TranslateCOMException(ex);
            }
        }

        /// <summary>
        /// Retrieve a CIM configuration from the specified investigation by configuration name
        /// </summary>
        /// <param name="repoID"></param>
        /// <param name="investigationURI"></param>
        /// <param name="dmvConfigName"></param>
        /// <returns></returns>
        internal static CIMKGDataModelVisualization KGService_GetDMVConfig(int repoID, string investigationURI, string dmvConfigName)
        {
            ThrowOnWrongThread();

            try
            {
                // The configuration travels as JSON and is turned into CIM here. A deserialization
                // error is not a COMException, so it is not translated.
                return CIMKGDataModelVisualization.FromJson(KnowledgeGraphService.GetDMVConfigJSON(repoID, investigationURI, dmvConfigName), (JsonDeserializationSettings)null);
            }
            catch (COMException ex)
            {
                throw TranslateCOMException(ex);
            }
        }

        /// <summary>
        /// Attempts to add a data model visualization configuration to the knowledge graph investigation denoted `investigationURI`.
        /// </summary>
        /// <param name="repoID"></param>
        /// <param name="investigationURI">The uri of the investigation where we will store this configuration</param>
        /// <param name="config"></param>
        /// <returns><c>true</c> if the operation succeeds <c>false</c> if it fails.</returns>
        internal static bool KGService_AddDMVConfig(int repoID, string investigationURI, CIMKGDataModelVisualization config)
        {
            ThrowOnWrongThread();

            try
            {
                // The configuration is serialized with default settings. The service's boolean
                // result is returned as is, so callers decide what a false means.
                return KnowledgeGraphService.AddDMVConfig(repoID, investigationURI, config.ToJson(null));
            }
            catch (COMException ex)
            {
                throw TranslateCOMException(ex);
            }
        }

        /// <summary>
        /// Attempts to update a data model visualization service configuration in the specified investigation by its configuration name
        /// </summary>
        /// <param name="repoID"></param>
        /// <param name="investigationURI"></param>
        /// <param name="config"></param>
        /// <returns><c>true</c> if the operation succeeds <c>false</c> if it fails.</returns>
        internal static bool KGService_UpdateDMVConfig(int repoID, string investigationURI, CIMKGDataModelVisualization config)
        {
            ThrowOnWrongThread();

            try
            {
                // Update sends the whole serialized configuration, and the configuration's own
                // name inside the JSON identifies which stored entry to replace.
                return KnowledgeGraphService.UpdateDMVConfig(repoID, investigationURI, config.ToJson(null));
            }
            catch (COMException ex)
            {
                throw TranslateCOMException(ex);
            }
        }

        /// <summary>
        /// Attempts to delete a data model visualization configuration in the specified investigation by the configuration name
        /// </summary>
        /// <param name="repoID"></param>
        /// <param name="investigationURI"></param>
        /// <param name="dmvConfigName"></param>
        /// <returns><c>true</c> if the operation succeeds <c>false</c> if it fails.</returns>
        internal static bool KGService_RemoveDMVConfig(int repoID, string investigationURI, string dmvConfigName)
        {
            ThrowOnWrongThread();

            try
            {
                // Removal is by name only, within the given investigation and repository.
                return KnowledgeGraphService.RemoveDMVConfig(repoID, investigationURI, dmvConfigName);
            }
            catch (COMException ex)
            {
                throw TranslateCOMException(ex);
            }
        }
        #endregion Knowledge Graph Service Access

        #region Knowledge Graph Editing Service Access
        /// <summary>
        /// Deletes the named types from the knowledge graph of the workspace connection
        /// </summary>
        private static bool KGEditService_DeleteTypes(int repoID, CIMWorkspaceConnection workspaceConnection, List<string> types)
        {
            ThrowOnWrongThread();

            try
            {
                // The workspace connection is sent as XML, and the type list is copied to an array
                // for the service call.
                return KnowledgGrapheEditingService.DeleteTypes(repoID, XmlUtil.ToXml<CIMWorkspaceConnection>(workspaceConnection), types.ToArray());
            }
            catch (COMException ex)
            {
                throw TranslateCOMException(ex);
            }
        }

        /// <summary>
        /// Adds new types and their properties to the knowledge graph of the workspace connection
        /// </summary>
        private static bool KGEditService_AddNewTypes(int repoID, CIMWorkspaceConnection workspaceConnection, NewType[] newTypes, int newTypesCount, NewProp[] newProperties)
        {
            ThrowOnWrongThread();

            try
            {
                // The count of new types is passed apart from the array, so it is the caller's job
                // to keep it consistent with newTypes.
                return KnowledgGrapheEditingService.AddNewTypes(repoID, XmlUtil.ToXml<CIMWorkspaceConnection>(workspaceConnection), newTypes, newTypesCount, newProperties);
            }
            catch (COMException ex)
            {
                throw TranslateCOMException(ex);
            }
        }

        /// <summary>
        /// Adds new properties to the named types
        /// </summary>
        private static bool KGEditService_AddNewProperties(int repoID, CIMWorkspaceConnection workspaceConnection, string[] typeNames, NewProp[] newProperties, int newPropertiesCount)
        {
            ThrowOnWrongThread();

            try
            {
                // Each named type is handed the same new property definitions, and the caller
                // supplies the property count separately.
                return KnowledgGrapheEditingService.AddNewProperties(repoID, XmlUtil.ToXml<CIMWorkspaceConnection>(workspaceConnection), typeNames, newProperties, newPropertiesCount);
            }
            catch (COMException ex)
            {
                throw TranslateCOMException(ex);
            }
        }

        /// <summary>
        /// Deletes the named properties from the named types
        /// </summary>
        private static bool KGEditService_DeleteProperties(int repoID, CIMWorkspaceConnection workspaceConnection, string[] typeNames, string[] propertyNames)
        {
            ThrowOnWrongThread();

            try
            {
                // The type and property name arrays are passed straight through, with no checking
                // of their lengths or contents here.
                return KnowledgGrapheEditingService.DeleteProperties(repoID, XmlUtil.ToXml<CIMWorkspaceConnection>(workspaceConnection), typeNames, propertyNames);
            }
            catch (COMException ex)
            {
                throw TranslateCOMException(ex);
            }
        }

        /// <summary>
        /// Updates the definition of a property of a type
        /// </summary>
        private static bool KGEditService_UpdateProperty(int repoID, CIMWorkspaceConnection workspaceConnection, string typeName, string propertyName, NewProp newProperty, esriGraphPropertyUpdateMask newDefinitionMask = esriGraphPropertyUpdateMask.esriGraphPropertyUpdateMask_Alias | esriGraphPropertyUpdateMask.esriGraphPropertyUpdateMask_DefaultValue | esriGraphPropertyUpdateMask.esriGraphPropertyUpdateMask_Editable | esriGraphPropertyUpdateMask.esriGraphPropertyUpdateMask_DefaultVisibility)
        {
            ThrowOnWrongThread();

            try
            {
                // By default the mask updates the alias, default value, editable flag and default
                // visibility. Other parts of newProperty are applied only if the caller passes a
                // wider mask, which goes to the service as an int.
                return KnowledgGrapheEditingService.UpdateProperty(repoID, XmlUtil.ToXml<CIMWorkspaceConnection>(workspaceConnection), typeName, propertyName, newProperty, (int)newDefinitionMask);
            }
            catch (COMException ex)
            {
                throw TranslateCOMException(ex);
            }
        }

        /// <summary>
        /// Adds new indexes to the knowledge graph of the workspace connection
        /// </summary>
        private static void KGEditService_AddNewIndexes(int repoID, CIMWorkspaceConnection workspaceConnection, NewIndex[] newIndexes)
        {
            ThrowOnWrongThread();

            try
            {
                // Unlike the type and property wrappers, this one takes the index count from the
                // array length, and it returns nothing. A service failure shows only as a
                // translated exception.
                KnowledgGrapheEditingService.AddNewIndexes(repoID, XmlUtil.ToXml<CIMWorkspaceConnection>(workspaceConnection), newIndexes, newIndexes.Length);
            }
            catch (COMException ex)
            {
                throw TranslateCOMException(ex);
            }
        }

        /// <summary>
        /// Deletes the named indexes from the knowledge graph of the workspace connection
        /// </summary>
        private static void KGEditService_DeleteIndexes(int repoID, CIMWorkspaceConnection workspaceConnection, TypedIndexNames[] typedIndexNames)
        {
            ThrowOnWrongThread();

            try
            {
                // The index count again comes from the array length, and failures show only as a
                // translated exception, since there is no boolean result.
                KnowledgGrapheEditingService.DeleteIndexes(repoID, XmlUtil.ToXml<CIMWorkspaceConnection>(workspaceConnection), typedIndexNames, typedIndexNames.Length);
            }
            catch (COMException ex)
            {
                throw TranslateCOMException(ex);
            }
        }
        #endregion Knowledge Graph Editing Service Access
    }
}
