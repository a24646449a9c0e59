using System.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.LocalResources;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.Services;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using static ArcGIS.Desktop.Framework.Utilities.EventLog;
using ArcGIS.Desktop.Intelligence.yFiles.Events;
using ArcGIS.Desktop.Intelligence.yFiles.Extensions;
using ArcGIS.Desktop.Internal.Intelligence.Events;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Net.Security;
using System.Threading.Channels;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;
using yWorks.Algorithms.Util;
using yWorks.Canvas;
using yWorks.Geometry;
using yWorks.Graph;
using yWorks.Layout;
using yWorks.Layout.Organic;
using yWorks.Layout.Radial;
using yWorks.Utils;
using yWorks.Configuration;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Intelligence.Common;
using yWorks.Controls;
using Microsoft.Win32;
using yWorks.Controls.Input;
using Newtonsoft.Json.Linq;
using System.Windows.Threading;
using yWorks.Graph.Styles;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Intelligence.ViewModels
{
    internal partial class LinkChartMapPaneViewModel
    {
        /// <summary>
        /// The event handler for map member property changes. Keeps the pane caption in sync
        /// with the link chart name and refreshes the status bar and links shown on the map.
        /// </summary>
        /// <param name="obj"></param>
        protected async void OnMapMemberPropertiesChangedEvent(MapMemberPropertiesChangedEventArgs obj)
        {
            var mapMembers = obj.MapMembers.ToList();
            var eventHints = obj.EventHints.ToList();

            if (Configuration.Helpers.ExtensionsForMapMemberPropertiesChangedEventArgs.GetMapMemberWithHint(obj, LinkChartUri, MapMemberEventHint.Name) is LinkChart linkChart)
            {
                // A blank or whitespace name is ignored, so the caption keeps its previous value.
                if (!string.IsNullOrWhiteSpace(linkChart.Name))
                    Caption = linkChart.Name;

                // A change that touches only the link chart's own name needs nothing beyond the
                // caption update.
                if (mapMembers.Count == 1)
                    return;
            }

            // A single member whose first hint is in this list returns before the status bar is
            // refreshed. When there is exactly one member, only the first hint is checked.
            if (mapMembers.Count == 1)
            {
                switch (eventHints[0])
                {
                    case MapMemberEventHint.Name:
                    case MapMemberEventHint.Expansion:
                    case MapMemberEventHint.Editability:
                    case MapMemberEventHint.ShowPopups:
                    case MapMemberEventHint.LabelVisibility:
                    case MapMemberEventHint.LabelClasses:
                        return;
                }
            }

            TriggerNotifyPropertyChangedForStatusBar();

            // With no diagram loaded or no entities, there are no map layers to sync links to.
            if (!IsDiagramLoaded || LinkChartMapping?.Entities?.Any() != true)
                return;

            var linkChartMapMemberUris = LinkChartMapping.GetAllMapMemberUris();
            // Links on the map are recomputed only when a layer belonging to this link chart
            // changed with hint 39 or 20. Any other change just refreshes the status bar.
            if (mapMembers.Where(x => x is Layer && linkChartMapMemberUris.Contains(x.URI)).ToList().Count > 0
                && eventHints.Any(p => p == MapMemberEventHint.DefinitionQuery || p == MapMemberEventHint.Visibility))
            {
                await UpdateShowLinksOnMapAsync();
                TriggerNotifyPropertyChangedForStatusBar();
            }
            else
            {
                TriggerNotifyPropertyChangedForStatusBar();
            }
        }

        /// <summary>
        /// The event handler for handling the SelectionChanged event and updating 
        /// the hostPane to indicate "hasUnsavedChanges" as appropriate.
        /// </summary>
        /// <param name="args"></param>
        protected async void OnMapSelectionChangedEvent(MapSelectionChangedEventArgs args)
        {
            // Selection changes on other maps are ignored. When LinkChartMapping or its Map is
            // null, Equals gets null and returns false.
            if (args.Map.URI.Equals(LinkChartMapping?.Map?.URI))
            {
                // Unsubscription needed to prevent the LinkChartSelectionChanged event handler from
                // running, which would prematurely trigger toggling the Show of the Map Layer(s) containing the
                // Link Chart Entity layers and the Map Entity Source layer(s) that the Link Chart was created from
                LinkChartSelectionChangedEvent.Unsubscribe(_linkChartSelectionChangedEventToken);

                // clear any yFiles selection
                GraphSelection.Clear();
                // Node view model selection is cleared as well as the graph selection, so nodes
                // left out of the new map selection do not stay highlighted.
                LinkChartService.yFilesService.ClearSelectionOnAllLinkChartNodeViewModels(FullGraph);

                // process ArcGIS Pro Map to Link Chart map selection                
                foreach (var kvp in args.Selection.ToDictionary())
                {
                    var selectedOIDs = kvp.Value;
                    var mapMemberUri = kvp.Key.URI;

                    // Each selected layer is matched to the entities built from it by layer URI. A
                    // layer with no matching entities yields an empty list.
                    await LinkChartService.yFilesService.UpdateEntitySourceMapSelectedItems(
                        LinkChartMapping?.Entities?.Where(sm => sm.LayerURI.Equals(mapMemberUri)).ToList(),
                        FilteredGraph,
                        GraphSelection,
                        LinkChartNodeMapper,
                        selectedOIDs
                        );
                }

                // auto-toggle map member on if there's at least one selected feature being synced to the link chart
                await UpdateShowLinksOnMapAsync();

                // Resubscription to the LinkChartSelectionChanged event handler
                _linkChartSelectionChangedEventToken = LinkChartSelectionChangedEvent.Subscribe(OnLinkChartSelectionChangedEvent);

                // ensure Status Bar is informational about selected links
                TriggerNotifyPropertyChangedForStatusBar();

                UpdateLinkChartSelectionState();
            }
        }

        protected async Task OnProjectSavingEvent(ProjectEventArgs args)
        {
            await LinkChartMapping.UpdateLinkChartViewportAsync(YWorksGraphControl);

            // Process Filtering now if filtering links is enabled for this Link Chart
            await LinkChartMapping.UpdateLinkChartLinkFilteringAsync(LinkChartFilterByLinksVM);

            // The viewport and link filtering above are stored even for backup saves. Only the
            // GraphML snapshot is skipped for backups.
            if (args.IsSavingBackup)
                return;

            try
            {
                // The default graph is rebuilt on the UI thread, since it reads graph control
                // state, before its binary reference is written into the mapping.
                await Utilities.RunOnUIThread(UpdateIntelDefaultGraph);
                await LinkChartMapping.UpdateGraphMLBinaryReferenceAsync(IntelDefaultGraph);
            }
            catch (Exception ex)
            {
                ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Error, $"OnProjectSavingEvent: Failed to save link chart GraphML.");
                ProDiagnosticsEventLogger.Instance?.EventLogException(ex, "OnProjectSavingEvent");
            }
        }

        /// <summary>
        /// Stop the active graph layout algorithm that may be running and wait for it to stop.
        /// </summary>
        internal async Task StopLayoutExecutor()
        { 
            // Does nothing when no executor exists or it has already finished, so it is safe to
            // call repeatedly.
            if (_layoutExecutor != null && _layoutExecutor.IsRunning)
            {
                _layoutExecutor.Stop();
                AnimationMessage = LinkChartMapPaneViewRes.MsgCanceling;

                await Dispatcher.Yield(DispatcherPriority.Background); // allows display update to "AnimationMessage" above

                // Stopwatch timestamps are monotonic, so the 15000 ms limit below is unaffected by
                // changes to the wall clock.
                long startTimestamp = Stopwatch.GetTimestamp();
                while (IsRunningLayout)
                {
                    ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Warning, "Waiting for link chart layout to stop.");

                    // After 15 seconds the wait gives up and escalates from Stop to Cancel. With
                    // polls every 500 ms plus a yield, that is about 30 checks before the loop
                    // breaks.
                    if (Stopwatch.GetElapsedTime(startTimestamp).TotalMilliseconds > 15000)
                    {
                        if (_layoutExecutor?.IsRunning == true)
                        {
                            _layoutExecutor?.Cancel(); // nudge it
                            AnimationMessage = LinkChartMapPaneViewRes.MsgStopping;
                            // Nothing here reads this flag. It records that the layout may have
                            // been left half-applied after a forced cancel.
                            _rebuildLayouts = true; // indicate that we tried to cancel an active layout that may not have cleanly stopped
                        }
                        ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Warning, "Exceeded timeout for link chart layout to stop, trying cancel.");
                        // The method can return while IsRunningLayout is still true, so callers
                        // cannot assume the layout has finished.
                        break; // timeout probably because graph is very large and stop/break needs more time.
                    }

                    // Yielding at Background priority lets the UI thread process the work that
                    // clears IsRunningLayout. Without it, the loop could hold the dispatcher and
                    // never see the layout end.
                    await Dispatcher.Yield(DispatcherPriority.Background);
                    await Task.Delay(500);
                }
            }


        }


    }
}
