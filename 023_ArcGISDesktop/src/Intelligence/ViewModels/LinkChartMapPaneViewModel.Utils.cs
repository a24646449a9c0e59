/*
 * Copies the current map-layer selections into the link chart's graph selection. For each entity
 * map member of the link chart mapping, it reads that layer's selected object IDs on the queued
 * task and passes them, with the link chart entities from that layer, to the graph service that
 * updates the graph selection. Graph event handlers are unhooked for the whole loop and rehooked
 * afterwards, and then the status bar and selection state are refreshed. Nothing runs while the
 * pane is closed, the project is closing, or the application is in test mode.
 */
using ArcGIS.Desktop.Framework;
using static ArcGIS.Desktop.Framework.Utilities.EventLog;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Intelligence.Events;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.Properties;
using ArcGIS.Desktop.Intelligence.Services;
using ArcGIS.Desktop.Internal.Mapping;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.yFiles.Extensions;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Intelligence.ViewModels
{
    internal partial class LinkChartMapPaneViewModel
    {
        #region SyncSelectedOIDs

        /// <summary>
        /// Maintain link chart entities with map selections
        /// </summary>
        private async Task SyncMapSelectedOIDsWithLinkChartAsync()
        {
            if (!IsClosed && !_isProjectClosing
                && !FrameworkApplication.TestMode)
            {
                var mappingSelection = LinkChartMapping;
                var mapMembers = mappingSelection.GetEntityMapMembers();
                // No entities in the link chart to keep in sync
                if (mapMembers.Count == 0)
                    return;

                // Graph events are unhooked so that the selection changes made below are not
                // handled as graph-driven events; they are hooked again only after every member
                // has been processed.
                HookEventsForYWorks(false);

                // Entity selection set updates
                for (int i = 0; i < mapMembers.Count; i++)
                {
                    var mapMember = mapMembers[i];
                    // A null member also fails this test, so null and disconnected members are
                    // both logged as a warning and skipped.
                    if (mapMember?.ConnectionStatus != ConnectionStatus.Connected)
                    {
                        ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Warning, Properties.Resource.MsgFeatureLayerNotConnected, true);
                        continue;
                    }
                    // Only the entities whose layer URI equals this member's URI are sent with
                    // this member's selection.
                    var linkChartEntities = mappingSelection.Entities.Where(sm => sm.LayerURI.Equals(mapMember.URI)).ToList();

                    ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Information, $"Before QTRun feature layer selection : {Stopwatch.GetElapsedTime(startTimeForLog).TotalMilliseconds}");

                    // The selection is read on the queued task. The result is null when the member
                    // is not a display table or has no selection, and that null is passed on to
                    // the service unchanged.
                    var updateActionsIDs = await QueuedTask.Run(() =>
                    {
                        if (!(mapMember is IDisplayTable displayTable))
                            return null;

                        var selection = displayTable.GetSelection();
                        if (selection == null)
                            return null;

                        return selection.GetObjectIDs().ToList();
                    });

                    ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Information, $"After QTRun feature layer selection : {Stopwatch.GetElapsedTime(startTimeForLog).TotalMilliseconds}");

                    // Each member's update is awaited before the next member is read, so the
                    // updates run one after another.
                    await LinkChartService.yFilesService.UpdateEntitySourceMapSelectedItems(linkChartEntities, FilteredGraph, GraphSelection, LinkChartNodeMapper, updateActionsIDs);
                    ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Information, $"Done updating link chart selection : {Stopwatch.GetElapsedTime(startTimeForLog).TotalMilliseconds}");
                    linkChartEntities = null;
                }
                HookEventsForYWorks(true);
                TriggerNotifyPropertyChangedForStatusBar();
                // These calls run only after events are rehooked and all members are done, so they
                // reflect the final graph selection.
                UpdateLinkChartSelectionState();
            }
        }
        #endregion SyncSelectedOIDs
    }
}
