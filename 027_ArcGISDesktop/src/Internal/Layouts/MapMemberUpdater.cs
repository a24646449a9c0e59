/*
 * Gathers changes to map members and sends layout refresh requests grouped by refresh hint and
 * map. Event handlers for removed standalone tables, moved layers, legend class changes, field
 * description changes and map member property changes each pick a RefreshMapHint and call
 * FireRefresh. FireRefresh merges the members' URIs into the shared _updates batch on the UI
 * thread. It then passes a copy to RefreshAsync, which clears the batch and calls
 * LayoutService.RefreshMap on the queued task. Separately, changes to the project's HasEdits
 * property refresh the active map once editing ends. The handler for that is attached to the
 * current project in Connect and to newly opened projects in OnProjectOpen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ServiceContracts;

namespace ArcGIS.Desktop.Internal.Layouts
{
    class MapMemberUpdater
    {
        /// <summary>
        /// Set when HasEdits turns true and cleared when it turns false, so the map refresh runs
        /// only on a true-to-false transition.
        /// </summary>
        private bool _editStarted;
        #region Update information

        /// <summary>
        /// Pending batch: hint, then map URI, then the member URIs without duplicates; null when no
        /// batch is being collected.
        /// </summary>
        private Dictionary<RefreshMapHint, Dictionary<string, List<string>>> _updates;

        internal void Connect()
        {
            StandaloneTablesRemovingEvent.Subscribe(OnRemovingStandaloneTables);
            LayersMovedEvent.Subscribe(OnLayersMoved);
            LegendClassChangedEvents.Subscribe(OnLegendClassChanged);
            LayerFieldDescriptionChangedEvents.Subscribe(OnLayerFieldDescriptionChanged);
            StandaloneTableFieldDescriptionChangedEvents.Subscribe(OnTableFieldDescriptionChanged);
            MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertiesChanged);
            ChartEvent.Subscribe(OnChartEvent);
            ProjectOpenedEvent.Subscribe(OnProjectOpen);
            // When no project is open at Connect time, OnProjectOpen attaches this handler later.
            if (Project.Current != null)
                Project.Current.PropertyChanged += OnProjectPropertiesChanged;
        }
        internal void Disconnect()
        {
            LegendClassChangedEvents.Unsubscribe(OnLegendClassChanged);
            LayersMovedEvent.Unsubscribe(OnLayersMoved);
            StandaloneTablesRemovingEvent.Unsubscribe(OnRemovingStandaloneTables);
            LayerFieldDescriptionChangedEvents.Unsubscribe(OnLayerFieldDescriptionChanged);
            StandaloneTableFieldDescriptionChangedEvents.Unsubscribe(OnTableFieldDescriptionChanged);
            MapMemberPropertiesChangedEvent.Unsubscribe(OnMapMemberPropertiesChanged);
            ChartEvent.Unsubscribe(OnChartEvent);
            ProjectOpenedEvent.Unsubscribe(OnProjectOpen);
            if (Project.Current != null)
                Project.Current.PropertyChanged -= OnProjectPropertiesChanged;
        }

        private void OnProjectOpen(ProjectEventArgs args)
        {
            if (Project.Current != null)
                Project.Current.PropertyChanged += OnProjectPropertiesChanged;
        }

        private async void OnProjectPropertiesChanged(object sender, PropertyChangedEventArgs e)
        {
            //Sync to properly refresh after edits.
            if (e?.PropertyName != nameof(Project.HasEdits))
                return;

            // Example: HasEdits becomes true and sets the flag; it later becomes false, the flag
            // is cleared and the active map is refreshed. A false value with no earlier true does
            // nothing.
            if (Project.Current.HasEdits)
            {
                _editStarted = true;
                return;
            }

            if (!_editStarted)
                return;
            _editStarted = false;

            // Only the active map view's map is refreshed, and a missing view or map stops here.
            var mapUri = LayoutsModule.MappingInternal.ActiveMapView?.Map?.URI;
            if (string.IsNullOrEmpty(mapUri))
                return;

            await QueuedTask.Run(() =>
            {
                try
                {
                    // A null member list with the MapUpdated hint asks for the whole map, not
                    // specific members; exceptions are discarded.
                    LayoutsModule.LayoutService.RefreshMap(Project.Current.GetID(),
                        mapUri, null, RefreshMapHint.MapUpdated);
                }
                catch (Exception)
                {
                }
            });
        }

        /// <summary>
        /// FireRefresh is async void and is not awaited, so the completed task returns while the
        /// merge may still be pending.
        /// </summary>
        private Task OnRemovingStandaloneTables(StandaloneTablesRemovingEventArgs e)
        {
            // Null event args or a null table list reach FireRefresh as null, which it ignores.
            FireRefresh(e?.Tables?.ToArray(), RefreshMapHint.LayerRemoved);

            return Task.FromResult(0);
        }

        private void OnLayersMoved(LayerEventsArgs e)
        {
            FireRefresh(e?.Layers?.ToArray(), RefreshMapHint.LayerMoved);
        }
        private void OnLegendClassChanged(LegendClassChangedEventArgs e)
        {
            // A null parent layer is skipped inside FireRefresh, because its map URI is empty.
            FireRefresh(new[] { e.ParentLayer }, RefreshMapHint.LayerLegendUpdated);
        }
        private void OnTableFieldDescriptionChanged(StandaloneTableFieldDescriptionChangedEventsArgs obj)
        {
            FireRefresh(new[] { obj.Table }, RefreshMapHint.LayerUpdated);
        }
        private void OnLayerFieldDescriptionChanged(LayerFieldDescriptionChangedEventsArgs obj)
        {
            FireRefresh(new[] { obj.ParentLayer }, RefreshMapHint.LayerUpdated);
        }
        private void OnMapMemberPropertiesChanged(MapMemberPropertiesChangedEventArgs args)
        {
            if (args?.EventHints == null)
                return;

            if (args.MapMembers == null)
                return;

            // Each check returns only when every hint is of one ignored kind. Mixed hints such as
            // Expanded plus Visibility go on to refresh, and an empty hint list returns here,
            // because All is true on an empty sequence.
            if (args.EventHints.All(h => h == MapMemberEventHint.Expanded))
                return;

            if (args.EventHints.All(h => h == MapMemberEventHint.Selected))
                return;

            //doesn't actually have any impact on the layout or any other open view
            if (args.EventHints.All(h => h == MapMemberEventHint.CIM))
                return;

            //group layers with this don't effect the legend, currently no ability to disable.
            if (args.EventHints.All(h => h == MapMemberEventHint.LayerDefinition))
                return;

            if (args.EventHints.All(h => h == MapMemberEventHint.LabelVisibility))
                return;

            // LayerUpdated is the default. Example: hints {Visibility} give LayerVisibility,
            // {Name} give LayerLegendUpdated, and {Name, Visibility} stay LayerUpdated.
            RefreshMapHint hint = RefreshMapHint.LayerUpdated;
            if (args.EventHints.All(h => h == MapMemberEventHint.Visibility))
                hint = RefreshMapHint.LayerVisibility;
            else if (args.EventHints.All(h => h == MapMemberEventHint.Name))
                hint = RefreshMapHint.LayerLegendUpdated;

            FireRefresh(args.MapMembers.ToArray(), hint);
        }

        private void OnChartEvent(ChartEventArgs e)
        {
            
        }

        internal async void FireRefresh(MapMember[] mapMembers, RefreshMapHint hint)
        {
            // Nothing is recorded while Updaters.SuspendEvents is set, so such changes are not
            // queued for later either.
            if (Updaters.SuspendEvents)
                return;

            if (mapMembers == null || !mapMembers.Any())
                return;

            // The batch is created and merged inside the UI-thread delegate, and the task returned
            // from RefreshAsync is awaited.
            await Mapping.Utilities.StartOnUIThread(() =>
            {
                
                if (_updates == null)
                {
                    _updates = new Dictionary<RefreshMapHint, Dictionary<string, List<string>>>();
                }
                if (!_updates.ContainsKey(hint))
                {
                    _updates[hint] = new Dictionary<string, List<string>>();
                }
                foreach (var mapMember in mapMembers)
                {
                    var mapUri = mapMember?.Map?.URI;
                    // Members with no map, or whose map has an empty URI, are dropped; duplicate
                    // member URIs for the same hint and map are added once.
                    if (string.IsNullOrEmpty(mapUri))
                        continue;
                    if (!_updates[hint].ContainsKey(mapUri))
                    {
                        _updates[hint][mapUri] = new List<string>() { mapMember.URI };
                    }
                    else if (!_updates[hint][mapUri].Contains(mapMember.URI))
                    {
                        _updates[hint][mapUri].Add(mapMember.URI);
                    }
                }

                // Only the outer dictionary is copied. Because RefreshAsync then sets _updates to
                // null, later events build new inner dictionaries and do not alter the ones being
                // refreshed.
                return RefreshAsync(new Dictionary<RefreshMapHint, Dictionary<string, List<string>>>(_updates));
            });
        }

        internal Task RefreshAsync(Dictionary<RefreshMapHint, Dictionary<string, List<string>>> updates)
        {
            // If no hint's map set has entries, nothing is refreshed and _updates is kept.
            if (updates is null || !updates.Values.Any(v => v.Any()))
                return Task.FromResult(0);

            // Clearing before the queued work starts makes any change that arrives later begin a
            // new batch.
            _updates = null;

            return QueuedTask.Run(() =>
            {
                try
                {
                    // One RefreshMap call is made per hint per map. Example: LayerMoved on map M
                    // with L1 and L2, plus LayerUpdated on M with L3, gives two calls. An
                    // exception ends the remaining calls and is discarded.
                    foreach (var hint in updates.Keys)
                    {
                        foreach (var mapUri in updates[hint].Keys)
                        {
                            LayoutsModule.LayoutService.RefreshMap(Project.Current.GetID(),
                                mapUri, updates[hint][mapUri].ToArray(), hint);
                        }
                    }
                }
                catch (Exception)
                {
                }
            });
        }

        #endregion
    }
}
