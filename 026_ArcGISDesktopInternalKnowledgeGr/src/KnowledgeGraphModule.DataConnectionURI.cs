/*
 * Finds the service URI of the knowledge graph the user is working with, and creates an empty data
 * loading configuration for an investigation. GetDataConnectionURI checks the active window or
 * pane, depending on whether the command came from a context menu or the ribbon. It finds a
 * selected knowledge graph item, view or layer, gets its CIM data connection and turns that into a
 * URI string through Utilities.DataConnectionHelper. AddNewDataLoadingConfig takes an
 * investigation URI from the selected catalog item, the project pane's current parent item, or its
 * argument in test mode. Then, on the QueuedTask thread, it picks an unused name, stores a
 * configuration, publishes an Added event and marks the project dirty. Defining TRACE keeps the
 * Trace.TraceError call compiled in.
 */
#define TRACE

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Module = ArcGIS.Desktop.Framework.Contracts.Module;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public sealed partial class KnowledgeGraphModule : Module, IInternalKnowledgeGraphModule, IKnowledgeGraphSync, IKnowledgeLinkChartServiceSync
    {
        #region Asynchronous methods

        /// <summary>
        /// The branches are tried in order and the first window or pane type that matches decides
        /// the source. The result stays an empty string when nothing matches or the selection has
        /// no knowledge graph.
        /// </summary>
        internal async Task<string> GetDataConnectionURI(ClickedFrom clickedFrom)
        {
            string dataConnectionURI = string.Empty;

            switch (clickedFrom)
            {
                case ClickedFrom.ContextMenu:

                    if (FrameworkApplication.ActiveWindow is SearchAndFilterPaneVM searchAndFilterPaneVM)
                    {
                        // The null-conditional chain lets a pane with no dataset manager or no
                        // selected dataset pass a null connection on to the helper instead of
                        // throwing here.
                        var cimDataConnection = searchAndFilterPaneVM.DatasetManagement?.SelectedDisplayDataset?.DataConnection;

                        dataConnectionURI = Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(cimDataConnection);
                    }
                    else if (FrameworkApplication.ActiveWindow is ContentsDockPaneViewModel contentsDockPaneViewModel && contentsDockPaneViewModel.Contents != null)
                    {
                        if (contentsDockPaneViewModel.Contents.ContentsView is ProjectTOC projectTOC && projectTOC.ViewModel != null)
                        {
                            // Only the first KnowledgeGraphProjectItem in a multi-selection is
                            // used; any further selected graphs are ignored.
                            var selectedItem = projectTOC.ViewModel.SelectedItems.FirstOrDefault(p => p is KnowledgeGraphProjectItem);

                            if (selectedItem != null)
                            {
                                // Items with the knowledge graph TypeID keep an investigation URI
                                // in their item info, which must be resolved to a CIM data
                                // connection first. Other KnowledgeGraphProjectItems use their
                                // catalogPath directly as the URI.
                                if ((selectedItem as KnowledgeGraphProjectItem).TypeID.Equals(KnowledgeGraphConstants.KnowledgeGraphTypeID))
                                {
                                    var itemInfoValue = selectedItem.ItemInfoValue;

                                    var cimDataConnection = await Utilities.DataConnectionHelper.GetDataConnectionFromInvestigationCimPath(ItemInfoHelper.GetPropertyValue(ref itemInfoValue, KnowledgeGraphConstants.IIV_investigationURI));

                                    dataConnectionURI =  Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(cimDataConnection);
                                }
                                else
                                {
                                    dataConnectionURI = selectedItem.ItemInfoValue.catalogPath;
                                }
                            }
                            else
                            {
                                // Runs only when no KnowledgeGraphProjectItem is selected, so a
                                // selected investigation item is the second choice.
                                var selectedKGInvestigationProjectItem = projectTOC.ViewModel.SelectedItems.FirstOrDefault(p => p is KnowledgeGraphInvestigationProjectItem);

                                if (selectedKGInvestigationProjectItem != null)
                                {
                                    var cimDataConnection = await Utilities.DataConnectionHelper.GetDataConnectionFromInvestigationCimPath((selectedKGInvestigationProjectItem as KnowledgeGraphInvestigationProjectItem).InvestigationCimPath);

                                    dataConnectionURI = Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(cimDataConnection);
                                }
                            }

                        }
                        else if (contentsDockPaneViewModel.Contents.ContentsView is TOCControl &&
                            contentsDockPaneViewModel.Contents.ContentsViewModel is KnowledgeGraphViewVM contentsKnowledgeGraphViewVM)
                        {
                            // Contents pane showing a TOCControl for a knowledge graph view: the
                            // view model already holds the data connection, so no lookup is
                            // awaited.
                            dataConnectionURI = Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(contentsKnowledgeGraphViewVM.DataConnection);
                        }
                    }
                    else if (FrameworkApplication.ActiveWindow is KnowledgeGraphViewVM knowledgeGraphView)
                    {
                        dataConnectionURI = Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(knowledgeGraphView.DataConnection);
                    }
                    else if (FrameworkApplication.ActiveWindow is ProjectPaneVM || FrameworkApplication.ActiveWindow is ProjectDockPaneVM)
                    {
                        // Starts as an empty list so the variable is assigned before the
                        // pane-specific branch below fills it.
                        IEnumerable<Item> projectSelectedItems = new List<Item>();
                        if (FrameworkApplication.ActiveWindow is ProjectPaneVM)
                        {
                            projectSelectedItems = (FrameworkApplication.ActiveWindow as ProjectPaneVM).CatalogVM.GetMultiSelectItems();
                        }
                        else
                        {
                            // The dock pane's items come from its static Current instance, not
                            // from the active window object.
                            projectSelectedItems = ProjectDockPaneVM.Current.GetMultiSelectItems();
                        }

                        // Same resolution as the Contents pane branch: first a knowledge graph
                        // item, with its TypeID check, then an investigation item as fallback.
                        var selectedItem = projectSelectedItems.FirstOrDefault(p => p is KnowledgeGraphProjectItem);

                        if (selectedItem != null)
                        {
                            if ((selectedItem as KnowledgeGraphProjectItem).TypeID.Equals(KnowledgeGraphConstants.KnowledgeGraphTypeID))
                            {
                                var itemInfoValue = selectedItem.ItemInfoValue;

                                var cimDataConnection = await Utilities.DataConnectionHelper.GetDataConnectionFromInvestigationCimPath(ItemInfoHelper.GetPropertyValue(ref itemInfoValue, KnowledgeGraphConstants.IIV_investigationURI));

                                dataConnectionURI = Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(cimDataConnection);
                            }
                            else
                            {
                                dataConnectionURI = selectedItem.ItemInfoValue.catalogPath;
                            }
                        }
                        else
                        {
                            var selectedKGInvestigationProjectItem = projectSelectedItems.FirstOrDefault(p => p is KnowledgeGraphInvestigationProjectItem);

                            if (selectedKGInvestigationProjectItem != null)
                            {
                                var cimDataConnection = await Utilities.DataConnectionHelper.GetDataConnectionFromInvestigationCimPath((selectedKGInvestigationProjectItem as KnowledgeGraphInvestigationProjectItem).InvestigationCimPath);

                                dataConnectionURI = Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(cimDataConnection);
                            }
                        }
                    }
                    break;
                case ClickedFrom.Ribbon:
                    // Ribbon commands look at the active pane first, since the ribbon itself may
                    // hold focus rather than a pane window.
                    var activePane = FrameworkApplication.Panes?.ActivePane;

                    if (activePane is KnowledgeGraphViewVM knowledgeGraphViewVM)
                    {
                        // Waits for the view's internal load so that DataConnection is read only
                        // after loading has completed.
                        await knowledgeGraphViewVM?.WaitUntilInternallyLoaded();

                        dataConnectionURI = Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(knowledgeGraphViewVM.DataConnection);
                    }
                    else if (FrameworkApplication.ActiveWindow is IMapPane mapPane)
                    {
                        // Picks the layer in three steps. Exactly one selected knowledge graph
                        // layer in the active TOC wins. Otherwise the map must hold exactly one
                        // non-null knowledge graph layer in its flattened list. Otherwise the
                        // result is null. Example: two selected graph layers in a map with three
                        // gives null, and the URI stays empty.
                        var knowledgeGraphLayer = MappingInternal.ActiveTOC.SelectedLayers.OfType<KnowledgeGraphLayer>().Count() == 1
                          ? MappingInternal.ActiveTOC?.SelectedLayers.OfType<KnowledgeGraphLayer>().FirstOrDefault()
                          : (MappingInternal?.ActiveMapView?.Map)?.GetLayersAsFlattenedList()?.OfType<KnowledgeGraphLayer>()?.Safe()?.Where(l => l != null)?.Count() == 1
                            ? (MappingInternal?.ActiveMapView?.Map)?.GetLayersAsFlattenedList()?.OfType<KnowledgeGraphLayer>()?.Safe()?.Where(l => l != null)?.First()
                            : null;

                        // GetDataConnection runs on the QueuedTask thread. A null layer gives a
                        // null connection without entering the call.
                        var cimDataConnection = await QueuedTask.Run(() =>knowledgeGraphLayer?.GetDataConnection());

                        // Only knowledge graph data connections are converted; any other
                        // connection type leaves the URI empty.
                        if (cimDataConnection is CIMKnowledgeGraphDataConnection knowledgeGraphDataConnection)
                            dataConnectionURI = Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(knowledgeGraphDataConnection);
                    }
                    break;
                default:
                    break;
            }
            // Callers get an empty string, never null, when no source matched, including the
            // default case.
            return dataConnectionURI;
        }

        /// <summary>
        /// The testInvestigationUri argument is used only when FrameworkApplication.TestMode is on.
        /// Otherwise the URI comes from the UI selection.
        /// </summary>
        public async Task AddNewDataLoadingConfig(string testInvestigationUri)
        {
            string investigationUri = string.Empty;

            if (!FrameworkApplication.TestMode)
            {
                // The selected catalog item takes precedence. Its item info must carry the
                // investigation URI property.
                ItemBaseVM selectedItem = CoreModule.Current.GetSelectedItem(blockUntillInitializationComplete: false, waitUntilLoaded: true);

                if (selectedItem != null && selectedItem.ProjectItem?.ItemInfoValue != null)
                {
                    var itemInfoValue = selectedItem.ProjectItem.ItemInfoValue;
                    investigationUri = ItemInfoHelper.GetPropertyValue(ref itemInfoValue, KnowledgeGraphConstants.IIV_investigationURI);
                }
                else
                if (FrameworkApplication.Panes.ActivePane is ProjectPaneVM projectPaneVM)
                {
                    // Fallback for the project pane when browsing inside a data loading
                    // configurations folder: the folder item itself carries the investigation URI.
                    if (projectPaneVM.CurrentParentItem is KnowledgeGraphDataLoadingConfigurationsProjectItem selectedParentItem)
                    {
                        var itemInfoValue = selectedParentItem.ItemInfoValue;
                        investigationUri = ItemInfoHelper.GetPropertyValue(ref itemInfoValue, KnowledgeGraphConstants.IIV_investigationURI);
                    }
                }
            }
            else
            {
                investigationUri = testInvestigationUri;
            }

            // Nothing is created when no investigation URI was found or no project is open.
            if (!string.IsNullOrEmpty(investigationUri) && Project.Current is { } project)
            {
                await QueuedTask.Run(() =>
                {
                    try
                    {
                        // Existing names are scoped to this project and investigation, so the same
                        // default name may exist under other investigations.
                        var allConfigNames = KGService_GetAllLoadDataConfigNames(project.ID, investigationUri);

                        string newConfigName = Properties.Resources.Ltp_DefaultLoadDataConfigurationName;

                        // Appends 1, 2, … directly to the default name until unused. Example: if
                        // the default name and the name with 1 appended both exist, the loop stops
                        // at the one ending in 2.
                        for (int i = 1; allConfigNames.Contains(newConfigName); ++i)
                        {
                            newConfigName = $"{Properties.Resources.Ltp_DefaultLoadDataConfigurationName}{i}";
                        }

                        var cimKGDataLoadingConfig = new CIMKnowledgeGraphDataLoadingConfiguration();

                        cimKGDataLoadingConfig.Name = newConfigName;

                        // Empty arrays, not null, give the new configuration an explicit empty
                        // entity and relationship list.
                        cimKGDataLoadingConfig.Entities = new CIMKnowledgeGraphDataLoadingEntity[0];

                        cimKGDataLoadingConfig.Relationships= new CIMKnowledgeGraphDataLoadingRelationship[0];
                       
                        // The configuration is stored as XML. The event is published only after
                        // the add succeeds, so listeners see the stored configuration, and the
                        // dirty flag follows.
                        KGService_AddLoadDataConfig(project.ID, investigationUri, cimKGDataLoadingConfig.ToXml());
                        DataLoadingConfigurationChangedEvent.Publish(new DataLoadingConfigurationChangedEventArgs(investigationUri, CRUDOperation.Added,new string[] { newConfigName }));
                        Project.Current?.SetDirty(true);
                    }
                    catch (Exception ee)
                    {
                        // Any failure is traced and swallowed, so the returned task completes
                        // normally. Steps after the failing call, such as the event or dirty flag,
                        // are skipped.
                        Trace.TraceError(ee.Message);
                    }
                }
                );
            }
        }

        #endregion Asynchronous methods
    }
}
