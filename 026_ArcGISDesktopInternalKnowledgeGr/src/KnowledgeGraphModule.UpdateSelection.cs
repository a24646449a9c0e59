/*
 * Builds knowledge graph state from the desktop UI. One method creates a default data model
 * visualization configuration for an investigation and registers it with the project. The other
 * methods assemble a NamedObjectSelection of chosen entity and relationship types from whichever
 * window is active. The selection path branches on the type of FrameworkApplication.ActiveWindow
 * and, for a knowledge graph view, on the context menu object. It either delegates to view model
 * helpers or walks project item trees, recording picks made at type level as type names mapped to
 * empty id lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Packaging;
using System.Linq;
using System.Reflection;
using Module = ArcGIS.Desktop.Framework.Contracts.Module;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Windows;
using ArcGIS.Core;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Analyst3D;
using ArcGIS.Core.Data.UtilityNetwork.Trace;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Editing.Events;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.KnowledgeGraph;
using quaraRel;
using Mapping = ArcGIS.Desktop.Mapping;
using ProMsgBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using yWorks.Yfiles.UI.Model;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary xmlns="">
  /// ArcGIS Pro's Internal KnowledgeGraph Module
  /// </summary>
  public sealed partial class KnowledgeGraphModule : Module, IInternalKnowledgeGraphModule, IKnowledgeGraphSync, IKnowledgeLinkChartServiceSync
  {


    /// <summary>
    /// Reads the investigation's data connection from the service, picks an unused configuration
    /// name, builds the configuration from the graph's data model (or an empty one when the
    /// connection is null), stores it, publishes an Added event and marks the project dirty. Any
    /// exception is only traced, so a failure part way through leaves no event and no dirty flag.
    /// </summary>
    private void UpdateDataModelVisualizationAfterInitializingProject(string investigationUri)
    {
      try
      {
        CIMWorkspaceConnection dataConnection = ArcGIS.Core.Internal.CIM.XmlUtil.FromXml<CIMWorkspaceConnection>(KnowledgeGraphService.GetDataConnection(Project.Current.ID, investigationUri));
        // The service URI taken from the connection seeds the configuration builder created below.
        string serviceURI = Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(dataConnection);
        Project currentProject = Project.Current;
        // Create default data model visualization
        // Get all existing default data model visualization names in the project
        string[] existingDMVConfigurationNames = KGService_GetAllDMVConfigNames(currentProject.ID, investigationUri);
        string configurationName = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.DataModel_DefaultDataModelDesignName;
        int i = 1;
        // Tries the default name first, then the default name with 1, 2, … appended; e.g. if the
        // default name and the default name plus 1 both exist, the loop ends on the default name
        // plus 2.
        while (existingDMVConfigurationNames.Contains(configurationName))
        {
          configurationName = $"{ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.DataModel_DefaultDataModelDesignName}{i}";
          i++;
        }
        DataModelVisualizationConfiguration dmvConfig = new DataModelVisualizationConfiguration(serviceURI);
        CIMKGDataModelVisualization config = null;
        if (dataConnection != null)
        {
          // add reserved property names to configuration
          List<string> reservedPropertyNames = DataModelHelper.GetReservedPropertyNames(dataConnection);
          TypeGraphInfo typeGraphInfo = DataModelHelper.GetDataModelTypeGraph(dataConnection);
          // Cleared before adding so the reserved list holds only names from this connection; a
          // null result leaves it empty.
          dmvConfig.SystemReservedPropertyNames.Clear();
          if (reservedPropertyNames != null)
          {
            dmvConfig.SystemReservedPropertyNames.AddRange(reservedPropertyNames);
          }
          // Merging with Initialize fills the builder from the type graph before it is turned into
          // a CIM configuration under the chosen name.
          dmvConfig.MergeDataModel(typeGraphInfo, DesignerRefreshOperation.Initialize);
          config = dmvConfig.GetCIMDataModelVisualizationConfiguration(configurationName);
        }
        else
        {
          // default data model visualization configuration with no entity or relationship visualization
          config = new CIMKGDataModelVisualization();
          config.ConfigurationName = configurationName;
          config.EntityTypes = new CIMKGEntityType[0];
          config.RelationshipTypes = new CIMKGRelationshipType[0];
        }
        // Add the data model visualization configuration to the set data model visualization configuration definitions
        _ = KGService_AddDMVConfig(currentProject.ID, investigationUri, config);
        // publish event for changes in data model visualization configuration
        DataModelVisualizationConfigurationChangedEvent.Publish(new DataModelVisualizationConfigurationChangedEventArgs(investigationUri, CRUDOperation.Added, new[] { configurationName }));
        // Mark the project as changed
        Project.Current?.SetDirty(true);
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.TraceError(ex.Message);
      }
    }

    /// <summary>
    /// Collects the types and ids picked in the active window into a local NamedObjectSelection.
    /// Because the method is async void, callers cannot await it, and exceptions raised after the
    /// first await do not reach them.
    /// </summary>
    internal static async void UpdateSelection(object contextMenuContext = null)
    {
      var window = FrameworkApplication.ActiveWindow;
      NamedObjectSelection selection = new NamedObjectSelection();
      if (window is KnowledgeGraphViewVM)
      {
        // Context menus opened from the details control, a relationships page or one of its
        // aggregated results take their selection from that object. Any other context falls back
        // to the view's own selection via SelectFromIV.
        if (contextMenuContext is KnowledgeGraphViewDetailsControlVM detailsVm)
        {
          selection = Utilities.GetNamedObjectSelectionFromView(detailsVm);
        }
        else if (contextMenuContext is RelationshipsDetailsPage || contextMenuContext is AggregatedResultInstance)
        {
          RelationshipsDetailsPage relationshipsPage = null;
          if (contextMenuContext is RelationshipsDetailsPage page)
          {
            relationshipsPage = page;
          }
          else if (contextMenuContext is AggregatedResultInstance aggregatedResult)
          {
            // An aggregated result contributes only through its parent page; if the parent is not
            // a RelationshipsDetailsPage, the selection stays empty.
            relationshipsPage = aggregatedResult.Parent as RelationshipsDetailsPage;
          }
          if (relationshipsPage != null)
          {
            selection = relationshipsPage.GetNamedObjectSelection();
          }
        }
        else
        {
          var output = await SelectFromIV(window as KnowledgeGraphViewVM);
          selection = output;
        }
      }
      else if (window is SearchAndFilterPaneVM)
      {
        var searchAndFilterVm = window as SearchAndFilterPaneVM;
        // An explicitly passed context takes precedence over the framework's context menu data
        // context.
        var contextData = contextMenuContext ?? FrameworkApplication.ContextMenuDataContext;
        if (contextData is HistogramItem && searchAndFilterVm != null)
        {
          // Histogram items get their selection asynchronously. The other case needs a results
          // manager with non-null selected items; otherwise the selection stays empty.
          selection = await (window as SearchAndFilterPaneVM).GetHistogramNamedObjectSelectionAsync(false);
        }
        else if (searchAndFilterVm != null &&
          searchAndFilterVm.QueryResultsMgr != null &&
          searchAndFilterVm.QueryResultsMgr.SelectedItems != null)
        {
          selection = Utilities.GetNamedObjectSelectionFromView(searchAndFilterVm);
        }
      }
      else if (window is ContentsDockPaneViewModel)
      {
        var contentPaneVm = window as ContentsDockPaneViewModel;
        // Only a contents pane showing a knowledge graph view's TOC is handled here; other
        // contents views go through the ProjectTOC branch below.
        if (contentPaneVm.Contents?.ContentsView is TOCControl tocControl && tocControl.DataContext is TOCControlViewModel tocVm && contentPaneVm.Contents?.ContentsViewModel is KnowledgeGraphViewVM kgTocVM)
        {
          selection.DataConnection = kgTocVM.DataConnection;
          bool dataModelMode = false;
          // The view type is read on the WPF dispatcher and awaited, so dataModelMode is set
          // before the loop uses it.
          await System.Windows.Application.Current.Dispatcher.BeginInvoke(
            new Action(() => { dataModelMode = tocVm.SelectedTocViewType == KnowledgeGraphTOCType.DataModel; }));

          foreach (var kgTypeObj in kgTocVM.SelectedItemInTOC)
          {
            if (kgTypeObj.Dataset == KnowledgeGraphItemType.Graph ||
              kgTypeObj.Dataset == KnowledgeGraphItemType.FileKnowledgeGraph ||
              kgTypeObj.Dataset == KnowledgeGraphItemType.Investigation)
            {
              selection.SelectionByType.Clear();

              // Outside data model mode, only types whose count collection is non-empty are
              // included; in data model mode every type key is. E.g. counts {A:3, B:0} give [A]
              // normally and [A, B] in data model mode.
              List<string> nodeList = !dataModelMode
                ? tocVm.EntitiesCount.Keys.Where(p => tocVm.EntitiesCount[p].Count != 0).ToList()
                : tocVm.EntitiesCount.Keys.ToList();

              foreach (string node in nodeList)
              {
                selection.SelectionByType[node] = new List<long>();
              }

              List<string> relationshipList = !dataModelMode
                ? tocVm.RelationshipsCount.Keys.Where(p => tocVm.RelationshipsCount[p].Count != 0).ToList()
                : tocVm.RelationshipsCount.Keys.ToList();

              foreach (string rel in relationshipList)
              {
                selection.SelectionByType[rel] = new List<long>();
              }
              // A graph, file graph or investigation item stands for the whole graph, so the
              // selection is reset to every qualifying type and any remaining selected items are
              // ignored.
              return;
            }
            else if (kgTypeObj.Dataset == KnowledgeGraphItemType.EntityFolder)
            {
              List<string> entityList = !dataModelMode
                ? tocVm.EntitiesCount.Keys.Where(p => tocVm.EntitiesCount[p].Count != 0).ToList()
                : tocVm.EntitiesCount.Keys.ToList();
              foreach (string entity in entityList)
              {
                selection.SelectionByType[entity] = new List<long>();
              }
            }
            else if (kgTypeObj.Dataset == KnowledgeGraphItemType.RelationshipFolder)
            {
              List<string> relList = !dataModelMode
                  ? tocVm.RelationshipsCount.Keys.Where(p => tocVm.RelationshipsCount[p].Count != 0).ToList()
                  : tocVm.RelationshipsCount.Keys.ToList();
              foreach (string rel in relList)
              {
                selection.SelectionByType[rel] = new List<long>();
              }
            }
            else if (kgTypeObj.Dataset == KnowledgeGraphItemType.Entity ||
                     kgTypeObj.Dataset == KnowledgeGraphItemType.Relationship)
            {
              // A single type is added by its name. Entries from several selected items
              // accumulate, and a repeated name just overwrites its entry with an empty list.
              selection.SelectionByType[kgTypeObj.Name] = new List<long>();
            }
          }
        }
        else
        {
          var projectTOC = contentPaneVm.Contents?.ContentsView as ProjectTOC;
          var tocVM = projectTOC?.ViewModel;
          if (tocVM != null)
          {
            selection = await GetTypesFromSelectedItems(Enumerable.ToList(tocVM.SelectedItems));
          }
        }
      }
      else if (window is ProjectDockPaneVM || window is ProjectPaneVM)
      {
        IEnumerable<ArcGIS.Desktop.Core.Item> items = new List<ArcGIS.Desktop.Core.Item>();
        // Multi-selected items come from the project dock pane, or otherwise from the catalog of
        // the project pane.
        if (FrameworkApplication.ActiveWindow is ProjectDockPaneVM)
        {
          items = ProjectDockPaneVM.Current.GetMultiSelectItems();
        }
        else
        {
          items = (FrameworkApplication.ActiveWindow as ProjectPaneVM).CatalogVM.GetMultiSelectItems();
        }

        foreach (var item in items)
        {
          if (item is KnowledgeGraphProjectItem kgItem)
          {
            selection.DataConnection = kgItem.DataConnection;
            // Whole-graph items are walked two levels deep (folders, then their types) through
            // QueuedTask.Run. This replaces the selection and returns at once.
            if (kgItem.Dataset == KnowledgeGraphItemType.Graph || kgItem.Dataset == KnowledgeGraphItemType.FileKnowledgeGraph)
            {
              selection.SelectionByType.Clear();
              var folderitems = await QueuedTask.Run(() => kgItem.GetItems());
              foreach(var folder in folderitems)
              {
                var entityInfo = await QueuedTask.Run(() => folder.GetItems());
                foreach (var entity in entityInfo)
                {
                  selection.SelectionByType[entity.Name] = new List<long>();
                }
              }
              return;
            }
            else if (kgItem.Dataset == KnowledgeGraphItemType.EntityFolder || kgItem.Dataset == KnowledgeGraphItemType.RelationshipFolder)
            {
              // A folder item adds the names of its direct children and leaves entries from other
              // selected items in place.
              var entityInfo = await QueuedTask.Run(() => kgItem.GetItems());
              foreach(var entity in entityInfo)
              {
                selection.SelectionByType[entity.Name] = new List<long>();
              }
            }
            else if (kgItem.Dataset == KnowledgeGraphItemType.Entity || kgItem.Dataset == KnowledgeGraphItemType.Relationship)
            {
              selection.SelectionByType[kgItem.Name] = new List<long>();
            }
            // Each knowledge graph item overwrites the data connection, so the selection keeps the
            // connection of the last one processed.
            continue;
          }
          else if (item is KnowledgeGraphInvestigationProjectItem kgipi)
          {
            // An investigation resolves its connection from its CIM path, then clears the
            // selection before walking its children.
            selection.DataConnection = await QueuedTask.Run(() => Utilities.DataConnectionHelper.GetDataConnectionFromInvestigationCimPath(kgipi.InvestigationCimPath));
            selection.SelectionByType.Clear();
            var investigationInfo = await QueuedTask.Run(() => kgipi.GetItems());
            // Only the first child is examined. If it is not a KnowledgeGraphProjectItem the loop
            // stops with nothing added; otherwise the types in its subfolders are added and the
            // loop ends.
            foreach (var folder in investigationInfo)
            {
              if (!(folder is KnowledgeGraphProjectItem kgiItem))
              {
                break;
              }
              var foldercontents = await QueuedTask.Run(() => kgiItem.GetItems());
              foreach (var subfolder in foldercontents)
              {
                var entityInfo = await QueuedTask.Run(() => subfolder.GetItems());
                foreach (var entity in entityInfo)
                {
                  selection.SelectionByType[entity.Name] = new List<long>();
                }
              }
              break;
            }
            continue;
          }
        }
      }
    }

    /// <summary>
    /// Overload for a known view model: awaits SelectFromIV for it and keeps the result in a local.
    /// </summary>
    internal static async void UpdateSelection(KnowledgeGraphViewVM kgVM)
    {
      NamedObjectSelection selection = await SelectFromIV(kgVM);
    }


  }
}
