/*
 * Reacts to project and map-view events for knowledge graph link charts. When the last view of a
 * link chart closes, the static handler reports it to the link chart service on the worker thread.
 * When a project opens, the module loads the project's default data models and, if an
 * investigation is set and GetKnowledgeLink is true, adds one empty filtered find paths
 * configuration under an unused name. When the active map view changes, the first knowledge graph
 * layer's link chart is looked up or created in the shared _linkCharts cache under _linkChartLock,
 * UI states are refreshed, and chronological layouts are reapplied.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public sealed partial class KnowledgeGraphModule : Module, IInternalKnowledgeGraphModule, IKnowledgeGraphSync, IKnowledgeLinkChartServiceSync
  {
    #region Members
    /// <summary>
    /// Returns quietly when there is no knowledge graph layer, map or map URI. Otherwise it queues
    /// the service notification, ignores the returned noMoreViews flag and discards any exception.
    /// </summary>
    internal static void HandleLinkChartLastMapViewClosed(object sender, MapViewEventArgs obj)
    {
      var linkChart = sender as LinkChart;
      if (sender == null)
        return;

      var kgl = linkChart?.KnowledgeGraphLayer;
      if (kgl == null)
        return;

      var map = kgl.Map;
      if (map == null)
        return;

      var mapPath = map.URI;
      if (String.IsNullOrEmpty(mapPath))
        return;

      // The project ID is read here, before queuing, so the lambda uses the value current when the
      // view closed.
      var projectID = Project.Current.ID;

      _ = QueuedTask.Run(() =>
      {
        try
        {
          var noMoreViews = false;
          KnowledgeLinkChartService.OnLastMapViewClosed(linkChart.ToLinkChartStruct(), projectID, mapPath, out noMoreViews);
        }
        catch (Exception)
        {
        }
      });
    }
    #endregion Members

    #region Modules

    /// <summary>
    /// Fills _dataModelsMap from the opened project, then takes the Investigation entry stored
    /// under the project's URI, or an empty string when there is no entry.
    /// </summary>
    private void OnProjectOpenedDataModels(ProjectEventArgs obj)
    {
      GetDefaultDataModelsFromProject(obj.Project, _dataModelsMap);

      var currentProject = obj.Project;

      var investigationUri = _dataModelsMap.TryGetValue(currentProject.URI, out var map) ? map.Investigation : string.Empty;
      if (!string.IsNullOrEmpty(investigationUri))
      {
        if (GetKnowledgeLink())
          QueuedTask.Run(() =>
          {
            try
            {
              var configNames = KGService_GetAllFilteredFindPathsConfigNames(currentProject.ID, investigationUri);

              var defaultFFPConfigName = Resources.Ffp_DefaultFilteredFindPathsConfigurationName;

              // Appends 1, 2, … until the name is free. For example, if the default name D and D1
              // are both taken, the loop tries D1 (index becomes 2), then D2 (index becomes 3),
              // and stops on D2.
              var index = 1;
              while (configNames.Contains(defaultFFPConfigName))
              {
                defaultFFPConfigName = $"{Resources.Ffp_DefaultFilteredFindPathsConfigurationName}{index}";
                ++index;
              }

              // The new configuration starts with empty arrays rather than null for entities,
              // filters and directions.
              var filteredFindPathsConfiguration = new CIMFilteredFindPathsConfiguration
              {
                Name = defaultFFPConfigName,
                OriginEntities = new CIMFilteredFindPathsEntity[0],
                DestinationEntities = new CIMFilteredFindPathsEntity[0],
                PathFilters = new CIMFilteredFindPathsPathFilter[0],
                TraversalDirections = new CIMKGTraversalDirection[0],
              };

              var project = Project.Current;
              Utilities.FFPConfigHelper.AddFFPConfigurations(project, investigationUri, new List<CIMFilteredFindPathsConfiguration> { filteredFindPathsConfiguration });
            }
            catch (Exception e)
            {
              Trace.TraceError(e.Message);
            }
          });
      }
    }

    /// <summary>
    /// Runs on the worker thread. Only the first knowledge graph layer of the map is used, and any
    /// exception is traced rather than rethrown.
    /// </summary>
    private void OnActiveMapViewChanged(MapViewEventArgs obj)
    {
      QueuedTask.Run(async () =>
      {
        try
        {
          var map = obj.MapView.Map;
          LinkChart linkChart;
          KnowledgeGraphLayer kgLayer;

          // The lock covers both the lookup and the insertion, so the cache check and the add
          // happen as one step.
          lock (_linkChartLock)
          {
            kgLayer = map?.Layers?.OfType<KnowledgeGraphLayer>()?.FirstOrDefault();
            if (kgLayer == null)
              return Task.CompletedTask;

            var dataConnection = kgLayer.GetDataConnection();

            var mapPane = FrameworkApplication.Panes.ActivePane as MapPaneViewModel;
            // Edit state is refreshed only when the active pane shows this same map.
            if (mapPane != null && mapPane.MapView.Map == map)
              SetUserCanEditServiceState(dataConnection);

            // Each layer URI gets exactly one cached link chart. It is created with default
            // settings the first time, and skipped if no service URI can be found.
            if (!_linkCharts.TryGetValue(kgLayer.URI, out linkChart))
            {
              var serviceURI = Utilities.DataConnectionHelper.GetServiceURIFromDataConnection((CIMKnowledgeGraphDataConnection)dataConnection);
              if (String.IsNullOrEmpty(serviceURI))
                return Task.CompletedTask;

              linkChart = MakeDefaultLinkChartObject(Project.Current.GetID(), map.URI, map.Name, kgLayer.URI, serviceURI);
              _linkCharts.Add(kgLayer.URI, linkChart);
            }

            //Get the list of oids so that node entity count can be updated for the new links
            string[] linkChartNames = null;
            string[] layerURIs = null;
            long[] counts = null;
            long[] OIDs = null;
            try
            {
              KnowledgeGraphService.GetAllNamesOIDsFromKGLayer(Project.Current.ID, kgLayer.URI, kgLayer.GetDataConnection().ToXml(), true, ref linkChartNames, ref layerURIs, ref counts, ref OIDs);
            }
            catch
            {
            }

            // The state is activated only when the call returned exactly two counts and the first
            // is 1. If the call threw, counts stays null and the state is deactivated.
            if (counts != null && counts.Length == 2 && counts[0] == 1)
            {
              FrameworkApplication.State.Activate(KnowledgeGraphConstants.LinkChartSingleEntitySelectedState);
            }
            else
            {
              FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.LinkChartSingleEntitySelectedState);
            }
          }

          // This runs outside the lock. A chronological layout is reapplied with the same
          // algorithm as both old and new layout, and the layout undo operations this creates are
          // then removed from the map's undo stack.
          if (GetIsLinkChartChronologicalLayout(linkChart.ActiveLayout.Algorithm))
          {
            await ApplyLayoutToLinkChartMap(kgLayer, linkChart.ActiveLayout.Algorithm, linkChart.ActiveLayout.Algorithm, false);

            foreach (var operation in map.OperationManager?.FindUndoOperations(IsLayoutOperation))
              map.OperationManager?.RemoveUndoOperation(operation);
          }
        }
        catch (Exception e)
        {
          Trace.TraceError(e.Message);
        }

        return Task.CompletedTask;
      });
    }
    #endregion Modules
  }
}
