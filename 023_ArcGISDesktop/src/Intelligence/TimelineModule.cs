/*
 * Maintains timelines built from time-enabled layers and standalone tables in the map, and keeps
 * them in step with changes to those map members. Framework events for properties, time
 * definitions, added or removed layers and tables, TOC selection and active map view flow into
 * handlers that either refresh a UI state flag or find every swimlane referencing the affected map
 * members and apply a swimlane property update per timeline. Creation requests pass validation and
 * a feature-count warning, get a unique name from the active map, build a CIM timeline and add it
 * to the map on the queued task. Open requests reuse an existing pane showing the same timeline
 * URI or create a new one.
 */
#nullable enable
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Helpers;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Services;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Operations;
using ArcGIS.Desktop.Internal.Mapping.Timelineing;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Intelligence.Common.Models;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Common;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.Models;
using System;
using System.Linq;
using ArcGIS.Desktop.Intelligence.Configuration.Helpers;
using ProHelper = ArcGIS.Desktop.Intelligence.Helpers.ProHelper;
using ImageSourceUtilities = ArcGIS.Desktop.Intelligence.Models.ImageSourceUtilities;


namespace ArcGIS.Desktop.Intelligence
{
    /// <summary>
    /// Get module instance in Config.daml using AddInId.
    /// </summary>
    internal class TimelineModule : Module
    {

        #region STPM

        private static TimelineModule _this = null;

        /// <summary>
        /// Retrieve the singleton instance to this module here
        /// </summary>
        public static TimelineModule Instance
        {
            get
            {
                // The module is looked up once by its DAML ID and cached in the static field, so
                // later calls skip the framework lookup.
                return _this ?? (_this = (TimelineModule)FrameworkApplication.FindModule("esri_intel_timeline_module"));
            }
        }
        #endregion STPM


        #region Module Life Cycle

        protected override bool Initialize()
        {
            // Returning false when the capability state is absent means the module stays
            // uninitialized, so no events are hooked and no default symbols are built.
            if (!FrameworkApplication.State.Contains("esri_intel_timeline_TimelineCapabilityIsEnabledState"))
                return false;

            // Building the default symbols is started without awaiting, so Initialize returns
            // before the symbol XML and image are ready.
            ProHelper.NonAwaitCall(SetDefaultSymbolsAsync);


            // Outside test mode the map and TOC events are subscribed; Uninitialize unhooks them
            // again.
            if (!FrameworkApplication.TestMode)
                HookEvents(true);
            return true;
        }

        protected override void Uninitialize()
        {
            HookEvents(false);
        }

        private SubscriptionToken? _mapMemberPropertiesChangedEventToken;
        private SubscriptionToken? _layerTimeDefinitionChangedEventToken;
        private SubscriptionToken? _layersAddedEventToken;
        private SubscriptionToken? _layersRemovedEventToken;
        private SubscriptionToken? _standaloneTablesAddedEventToken;
        private SubscriptionToken? _standaloneTablesRemovedEventToken;

        private SubscriptionToken? _tocSelectionChangedEventToken;
        private SubscriptionToken? _activeMapViewChangedEventToken;


        /// <summary>
        /// Every token is released first and replaced with the helper's return value, so calling
        /// this twice with hook true does not leave duplicate subscriptions, and hook false only
        /// clears them.
        /// </summary>
        private void HookEvents(bool hook = true)
        {
            //Ensure that we always unhook the events regardless of the state of the button.
            _mapMemberPropertiesChangedEventToken = WPFHelper.UnsubscribeToken(_mapMemberPropertiesChangedEventToken, MapMemberPropertiesChangedEvent.Unsubscribe);
            _layerTimeDefinitionChangedEventToken = WPFHelper.UnsubscribeToken(_layerTimeDefinitionChangedEventToken, LayerTimeDefinitionChangedEvent.Unsubscribe);

            _layersAddedEventToken = WPFHelper.UnsubscribeToken(_layersAddedEventToken, LayersAddedEvent.Unsubscribe);
            _layersRemovedEventToken = WPFHelper.UnsubscribeToken(_layersRemovedEventToken, LayersRemovedEvent.Unsubscribe);

            _standaloneTablesAddedEventToken = WPFHelper.UnsubscribeToken(_standaloneTablesAddedEventToken, StandaloneTablesAddedEvent.Unsubscribe);
            _standaloneTablesRemovedEventToken = WPFHelper.UnsubscribeToken(_standaloneTablesRemovedEventToken, StandaloneTablesRemovedEvent.Unsubscribe);


            _tocSelectionChangedEventToken = WPFHelper.UnsubscribeToken(_tocSelectionChangedEventToken, TOCSelectionChangedEvent.Unsubscribe);
            _activeMapViewChangedEventToken = WPFHelper.UnsubscribeToken(_activeMapViewChangedEventToken, ActiveMapViewChangedEvent.Unsubscribe);


            // With hook false the method stops here, after all subscriptions have been released.
            if (!hook)
                return;

            _mapMemberPropertiesChangedEventToken = MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertiesChangedEvent, false);
            _layerTimeDefinitionChangedEventToken = LayerTimeDefinitionChangedEvent.Subscribe(OnLayerTimeDefinitionChangedEvent, false);

            _layersAddedEventToken = LayersAddedEvent.Subscribe(OnLayersAddedEvent, false);
            _layersRemovedEventToken = LayersRemovedEvent.Subscribe(OnLayersRemovedEvent, false);

            _standaloneTablesAddedEventToken = StandaloneTablesAddedEvent.Subscribe(OnStandaloneTablesAddedEvent, false);
            _standaloneTablesRemovedEventToken = StandaloneTablesRemovedEvent.Subscribe(OnStandaloneTablesRemovedEvent, false);


            _tocSelectionChangedEventToken = TOCSelectionChangedEvent.Subscribe(OnTOCSelectionChangedEvent, false);
            _activeMapViewChangedEventToken = ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChangedEvent, false);
        }



        #endregion Module Life Cycle

        #region Public API

        private string defaultSymbolReferenceXml = string.Empty;
        #endregion


        #region New

        internal TimelineMapPaneViewModel? LastActiveTimelineMapPane;


        /// <summary>
        /// Adds a new map member to the given timeline.
        /// </summary>
        /// <param name="timeline"></param>
        /// <param name="mapMember"></param>
        /// <returns></returns>
        internal async Task AddMapMemberToTimelineAsync(Timeline? timeline, MapMember? mapMember)
        {
            // Only feature layers and standalone tables are accepted; other map members and null
            // fall through and nothing is added.
            if (mapMember is FeatureLayer || mapMember is StandaloneTable)
            {
                if (!await mapMember.IsTimeEnabledAsync())
                    return;

                if (timeline is null)
                    return;

                var mapMembers = timeline.GetMapMemberURIsAsHashSet();
                // When the user has not switched off the threshold reminder, the candidate URI
                // joins the timeline's URIs so the row count covers existing members plus the new
                // one; a URI already present leaves the set unchanged.
                if (!_dontRemindMeAboutTheTimelineThreshold)
                {
                    mapMembers.Add(mapMember.URI);
                    var featureCount = await mapMembers.GetRowCountForMapMemberURIsAsync();
                    // Only a false answer stops the insert, so the swimlane is added whenever the
                    // warning does not explicitly decline.
                    var shouldContinue = TimelineService.HandleWarnUserOfFeatureCount(featureCount);
                    if (shouldContinue == false)
                        return;
                }

                // The swimlane is built from the map member and inserted through the internal
                // timeline interface.
                var internalSwimlaneLayer = CIMCreationHelpers.GetCIMTimelineSwimlane(mapMember);
                await ((IInternalTimeline)timeline).InsertTimelineSwimlaneAsync(internalSwimlaneLayer);
            }
        }


        #region AddTimeline

        /// <summary>
        /// Wraps the synchronous overload in QueuedTask.Run so callers on the UI thread can await
        /// it.
        /// </summary>
        internal Task<Timeline?> AddTimelineToMapAsync(Map map, CIMTimeline internalTimeline) =>
            QueuedTask.Run(() => AddTimelineToMap(map, internalTimeline), TaskCreationOptions.None);

        internal Timeline? AddTimelineToMap(Map map, CIMTimeline internalTimeline)
        {
            // Must run on the queued task thread; a call from another thread throws before the map
            // is touched.
            Interop.ThrowOnWrongThread();
            if (map is null)
                return null;

            if (internalTimeline is null)
                return null;
            var m = (IInternalMap)map;
            // The name returned by AddTimeline is then used to look the new timeline up, so the
            // result is null if that lookup finds nothing.
            var name = m.AddTimeline(map.URI, internalTimeline);
            var timeline = m.FindTimeline(name);
            return timeline;
        }


        #endregion AddTimeline

        /// <summary>
        /// Opens all the selected timelines in a timeline map pane.
        /// </summary>
        internal void OpenSelectedTimelineButton()
        {
            {

                // Any null along the chain of mapping module, active TOC or selection ends the
                // method; each selected timeline is opened without awaiting, so panes open
                // independently.
                var list = Modules.InternalMappingModule?.ActiveTOC?.SelectedTimelines?.ToList();
                if (list == null)
                    return;
                foreach (var timeline in list)
                    ProHelper.NonAwaitCall(OpenTimelineAsync(timeline));
            }
        }

        #region OpenTimelineNextGen

        /// <summary>
        /// Open a timeline in a timeline map pane, or activate the pane that already shows it.
        /// </summary>
        /// <param name="internalTimeline"></param>
        internal async Task<TimelineMapPaneViewModel?> OpenTimelineAsync(Timeline internalTimeline)
        {
            // Matching is by timeline URI ignoring case, and panes with a blank URI never match.
            var timelineMapPane = FrameworkApplication.Panes.FirstOrDefault(p => p is TimelineMapPaneViewModel vm && !String.IsNullOrWhiteSpace(vm.TimelineUri) && vm.TimelineUri.Equals(internalTimeline.URI, StringComparison.OrdinalIgnoreCase)) as TimelineMapPaneViewModel;

            //if pane exists, activate and return
            if (timelineMapPane is not null)
            {
                timelineMapPane.Activate();
                return timelineMapPane;
            }

            var map = internalTimeline.Map;
            if (map is null)
                return null;

            // No existing pane shows this timeline, so a new pane is created for the timeline's
            // map.
            var pane = await TimelineMapPaneViewModel.CreatePane(map, internalTimeline);
            return pane;
        }




        #endregion OpenTimelineNextGen
        #region Find Timeline

        internal Timeline? FindTimelineInternal(string timelineUri)
        {
            Interop.ThrowOnWrongThread();
            // A blank URI yields null without a lookup; a found object that is not a Timeline also
            // yields null through the as cast.
            return !String.IsNullOrWhiteSpace(timelineUri) ? timelineUri.GetTimelineFromURI() as Timeline : null;
        }

        internal Timeline? FindTimelineInternal(Map? map, string timelineUri)
        {
            if (map is null)
                return null;

            if (String.IsNullOrWhiteSpace(timelineUri))
                return null;

            // Unlike the one-argument overload, this one looks up by the given string on the given
            // map and does not check the calling thread.
            var timeline = ((IInternalMap)map).FindTimeline(timelineUri) as Timeline;
            return timeline;
        }



        #endregion Find Timeline

        #endregion Public API
        #region New Stuff

        /// <summary>
        /// Invalidates the swimlane caches of the map member whose time definition changed.
        /// </summary>
        /// <param name="obj"></param>
        internal void OnLayerTimeDefinitionChangedEvent(LayerTimeDefinitionChangedEventArgs obj)
        {
            // Wraps the single changed map member so the shared invalidation path can be reused.
            var mapMembers = new List<MapMember>(1) { obj.MapMember };
            InvalidateSwimlaneCacheOfMapMembers(mapMembers);
        }


        /// <summary>
        /// Invalidates the swimlane caches of the given map members.
        /// </summary>
        /// <param name="mapMembers"></param>
        private static void InvalidateSwimlaneCacheOfMapMembers(List<MapMember> mapMembers)
        {
            // For each changed member this walks its map's timelines, their swimlanes and timeline
            // layers, keeps data source URIs equal to the member's URI and yields (timeline,
            // (swimlane, URI)); Distinct drops repeats, for example when two timeline layers of
            // one swimlane use the same member.
            var distinctMapMembers = mapMembers.SelectMany(mapMember => mapMember.Map.InternalTimelines.SelectMany(t =>
                                    t.InternalSwimlanes.SelectMany(sl => sl.InternalTimelineLayers.SelectMany(tl => tl.InternalDataSourceMapMembers(true)
                                        .Where(mm => string.Equals(mm, mapMember.URI))
                                        .Select(mm => (t, (sl, mm))))))).Distinct();

            // we need to group by the timeline and keep all swimlanes of the same timeline together
            var timelinesToUpdateSwimlanes = distinctMapMembers.ToLookup(x => x.t, x => x.Item2);

            // No swimlane references any of the members, so no operation is created.
            if (timelinesToUpdateSwimlanes.Count == 0)
                return;

            // go through all timelines that might potentially contain swimlanes for any of these map members
            // and invalidate the cache of these swimlanes so that they are recomputed with the updated information
            // from the map member
            foreach (var timelineSwimlanePairs in timelinesToUpdateSwimlanes)
            {
                if (timelineSwimlanePairs.Key is { } timeline)
                {
                    // The three arrays are aligned by index: for a timeline T whose swimlanes S1
                    // and S2 both use layer L, one call gets swimlanes [S1, S2], properties
                    // [CacheKey, CacheKey] and values [L.URI, L.URI].
                    var swimlanes = timelineSwimlanePairs.Select(x => x.Item1).ToArray();
                    var nameOrUri = timelineSwimlanePairs.Select(x => x.Item2 as object).ToArray();
                    var property = Enumerable.Repeat(TimelineSwimlaneProperty.CacheKey, swimlanes.Length).ToArray();
                    // The asynchronous operation is not awaited, so the handler returns before the
                    // cache update has been applied.
                    UpdateTimelineSwimlanePropertiesOperation.CreateAndApplyOperationAsync(timeline, swimlanes, property, nameOrUri, false);
                }
            }
        }


        /// <summary>
        /// Handles the <see cref="MapMemberPropertiesChangedEvent"/> event, which is triggered
        /// when properties of map members (e.g., layers) change.  
        /// Performs two key actions:
        /// <list type="bullet">
        /// <item>
        /// <description>
        /// Invalidates the swimlane caches for the affected map members
        /// if the <see cref="MapMemberEventHint.Renderer"/>, <see cref="MapMemberEventHint.Theme"/>
        /// or <see cref="MapMemberEventHint.TimeDefinition"/> hint is present.
        /// </description>
        /// </item>
        /// <item>
        /// <description>
        /// Updates the `TimelineSwimlaneProperty.Name` for swimlanes that
        /// reference the updated map members if the
        /// <see cref="MapMemberEventHint.Name"/> hint is present.
        /// </description>
        /// </item>
        /// </list>
        /// </summary>
        /// <param name="obj">
        /// The <see cref="MapMemberPropertiesChangedEventArgs"/> object containing:
        /// <list type="bullet">
        /// <item>
        /// <description>
        /// <see cref="MapMemberPropertiesChangedEventArgs.MapMembers"/> – The collection of changed map members.
        /// </description>
        /// </item>
        /// <item>
        /// <description>
        /// <see cref="MapMemberPropertiesChangedEventArgs.EventHints"/> – Metadata about what properties were changed.
        /// </description>
        /// </item>
        /// </list>
        /// </param>
        internal void OnMapMemberPropertiesChangedEvent(MapMemberPropertiesChangedEventArgs obj)
        {
            // The time-enabled selection state is refreshed on every property change, whatever the
            // hints are, as long as a map view is active.
            var activeMapView = MapView.Active;
            if (activeMapView is not null)
            {
                ProHelper.NonAwaitCall(SetMapMemberIsTimeEnabledState(activeMapView));
            }

            // If the hint is about changing the renderer of the layer and the layer is in use by a timeline, in 
            // order to obtain the correct stops we should invalidate the chached stop collection for those map members
            if (obj.EventHints.Contains(MapMemberEventHint.Renderer) ||
                obj.EventHints.Contains(MapMemberEventHint.Theme) ||
                obj.EventHints.Contains(MapMemberEventHint.TimeDefinition))
            {
                InvalidateSwimlaneCacheOfMapMembers(obj.MapMembers.ToList());
            }


            // Swimlane names are touched only when the change carries the Name hint.
            if (!obj.EventHints.Contains(MapMemberEventHint.Name))
                return;

            // The URI set is built from every changed member, while the timelines searched come
            // only from members reported with the Name hint, each counted once by URI.
            var mapMemberUris = obj.MapMembers.Select(mm => mm.URI).Distinct().ToHashSet();

            var timelines2UpdatedSwimlanes =
                obj.GetMapMembersWithHint<MapMember>(MapMemberEventHint.Name).DistinctBy(fl => fl.Item1.URI).SelectMany(fl => fl.Item1.Map.InternalTimelines.SelectMany(t =>
                    t.InternalSwimlanes.SelectMany(sl => sl.InternalTimelineLayers.SelectMany(tl => tl.InternalDataSourceMapMembers(true)
                        .Where(mapMemberUris.Contains)
                                .Select(u => (t, (sl, u)))
                            ))))
                        .Distinct().ToLookup(x => x.t, x => x.Item2);

            // With no swimlane referencing a renamed member, no queued work is scheduled.
            if (timelines2UpdatedSwimlanes.Count is 0)
                return;

            // The updates run in one queued task using the synchronous operation call; the task is
            // not awaited, so the event handler returns at once.
            QueuedTask.Run(() =>
            {
                foreach (var timelineSwimlanePairs in timelines2UpdatedSwimlanes)
                {
                    if (timelineSwimlanePairs.Key is { } timeline)
                    {
                        var swimlanes = timelineSwimlanePairs.Select(x => x.Item1).ToArray();
                        var nameOrUri = timelineSwimlanePairs.Select(x => x.Item2 as object).ToArray();
                        // Each swimlane's Name property is given the referencing map member URI as
                        // its value, index-aligned with the swimlane array.
                        var property = Enumerable.Repeat(TimelineSwimlaneProperty.Name, swimlanes.Length).ToArray();
                        UpdateTimelineSwimlanePropertiesOperation.CreateAndApplyOperation(timeline, swimlanes, property, nameOrUri, false);
                    }
                }
            });
        }

        /// <summary>
        /// Adding and removing layers or tables both invalidate the caches of swimlanes that
        /// reference them, so their data is recomputed.
        /// </summary>
        private static void OnLayersAddedEvent(LayerEventsArgs obj) => OnMapMembersAddedOrRemovedImpl(obj.Layers);
        private static void OnLayersRemovedEvent(LayerEventsArgs obj) => OnMapMembersAddedOrRemovedImpl(obj.Layers);

        private static void OnStandaloneTablesAddedEvent(StandaloneTableEventArgs obj) => OnMapMembersAddedOrRemovedImpl(obj.Tables);
        private static void OnStandaloneTablesRemovedEvent(StandaloneTableEventArgs obj) => OnMapMembersAddedOrRemovedImpl(obj.Tables);

        /// <summary>
        /// invalidates the swimlane caches of the given map members.
        /// </summary>
        /// <param name="mapMembers"></param>
        private static void OnMapMembersAddedOrRemovedImpl(IEnumerable<MapMember> mapMembers) => InvalidateSwimlaneCacheOfMapMembers(mapMembers.ToList());


        private static void OnTOCSelectionChangedEvent(MapViewEventArgs obj)
        {
            // A null event argument passes a null view through, which leaves the state
            // deactivated.
            ProHelper.NonAwaitCall(SetMapMemberIsTimeEnabledState(obj?.MapView));
        }



        private static void OnActiveMapViewChangedEvent(ActiveMapViewChangedEventArgs obj)
        {
            // The state is recomputed only when the event asks for a refresh.
            if (obj is null || !obj.Refresh)
                return;

            ProHelper.NonAwaitCall(SetMapMemberIsTimeEnabledState(obj.IncomingView));
        }

        /// <summary>
        /// Sets the map member is time enabled state.
        /// </summary>
        /// <param name="mapView"></param>
        /// <returns></returns>
        private static async Task SetMapMemberIsTimeEnabledState(MapView? mapView)
        {
            // Starts false so that a null view, a null selection or a failed check deactivates the
            // state.
            var isEnabled = false;
            var mapMembers = mapView?.GetSelectedLayersAndStandaloneTablesAsMapMembers();
            if (mapMembers != null)
                isEnabled = await mapMembers.IsSingleMapMemberSelectedAndTimeEnabledAsync();

            // The state stays active only while exactly one time-enabled layer or table is
            // selected, as the check's name states; any other selection clears it.
            if (isEnabled)
                FrameworkApplication.State.Activate("esri_intel_mapping_timeEnabledMapMemberSelectedState");
            else
                FrameworkApplication.State.Deactivate("esri_intel_mapping_timeEnabledMapMemberSelectedState");
        }

        #endregion New Stuff


        internal static ConcurrentDictionary<string, Timeline> Timelines { get; } = new ConcurrentDictionary<string, Timeline>();
        /// <summary>
        /// When true, both the add-member and create paths skip the row count and the warning
        /// dialog.
        /// </summary>
        internal static bool _dontRemindMeAboutTheTimelineThreshold = false;


        #region NextGen Timeline Stuff



        /// <summary>
        /// Opens the selected timeline in the package UI.
        /// </summary>
        internal void OpenSelectedTimelineNextGenButton()
        {
            {
                // Any null in the TOC chain stops the method; each selected timeline is opened in
                // the next-gen view in turn.
                var list = Modules.InternalMappingModule?.ActiveTOC?.SelectedTimelines?.ToList();
                if (list == null)
                    return;
                foreach (var timeline in list)
                    OpenTimelineViewNextGen(timeline);
            }
        }



        /// <summary>
        /// Creates a new empty timeline in the map, then opens it in the next gen timeline view.
        /// </summary>
        /// <param name="map"></param>
        /// <returns></returns>
        internal static async Task CreateAndOpenTimelineViewNextGenAsync(Map map) =>
            OpenTimelineViewNextGen(await CreateTimelineInternalAsync(map, [], true, false));

        /// <summary>
        /// Opens a new <see cref="TimelineNextGenView"/> and sets the <see cref="TimelineNextGenViewModel"/> with the provided timeline.
        /// </summary>
        /// <param name="timeline"></param>
        internal static void OpenTimelineViewNextGen(Timeline? timeline)
        {
            // A null timeline, for example from a failed creation, leaves the UI unchanged.
            if (timeline is null)
                return;

            //if pane exists, activate and return
            if (FrameworkApplication.Panes?.Find("esri_intel_timeline_nextGen_paneView")?
                .FirstOrDefault(p => p is TimelineNextGenViewModel vm && !string.IsNullOrWhiteSpace(vm.TimelineUri) &&
                                     vm.TimelineUri.Equals(timeline.URI, StringComparison.OrdinalIgnoreCase)) is TimelineNextGenViewModel pane)
            {
                pane.Activate();
                return;
            }
            TimelineNextGenViewModel timelinepkg = TimelineNextGenViewModel.CreatePane(timeline.URI, timeline.Name);

            // The null-conditional call keeps a failed pane creation from throwing.
            timelinepkg?.Activate();
        }


        internal string GetTimelineUniqueName()
        {
            // Starts with the format filled by an empty suffix, then tries " 1", " 2" and so on;
            // if the base name and the " 1" name both exist, the loop returns the name formatted
            // with " 2".
            var newName = string.Format(LocalResources.TimelineRes.TimelineNameFormat, string.Empty);
            var counter = 0;
            IInternalMap? map = MapView.Active?.Map;
            // Without an active map view the base name is returned unchecked.
            if (map is null)
            {
                return newName;
            }

            // Uniqueness is checked against the active view's map, not against any map passed by a
            // caller.
            while (map.FindTimelines(newName).Count > 0)
            {
                ++counter;
                newName = string.Format(LocalResources.TimelineRes.TimelineNameFormat, $" {counter}");
            }
            return newName;
        }




        /// <summary>
        /// SetProperty stores the value and raises the change notification so bindings pick up the
        /// symbol XML once it is built.
        /// </summary>
        internal string DefaultSymbolReferenceXml { get => defaultSymbolReferenceXml; private set => SetProperty(ref defaultSymbolReferenceXml, value); }

        /// <summary>
        /// Holds the null image until SetDefaultSymbolsAsync finishes, so readers always get a
        /// non-null item.
        /// </summary>
        private ImageSourceCacheItem defaultSymbolimageSources = ImageSourceUtilities.NullImageSource;
        internal ImageSourceCacheItem DefaultSymbolImageSources
        {
            get
            {
                return defaultSymbolimageSources;
            }
            private set
            {
                SetProperty(ref defaultSymbolimageSources, value);
            }
        }


        private async Task SetDefaultSymbolsAsync()
        {
            try
            {
                {
                    // The default point symbol reference is serialized on the queued task, and its
                    // XML then drives the image lookup below.
                    DefaultSymbolReferenceXml = await QueuedTask.Run(() => SymbolFactory.Instance.DefaultPointSymbol.MakeSymbolReference().ToXml());
                    // GetValueOrDefault supplies the default item when the lookup returns no
                    // value.
                    DefaultSymbolImageSources = (await ImageSourceUtilities.GetSymbolImageSourceFromSymbolReferenceXmlForIntelAsync(DefaultSymbolReferenceXml)).GetValueOrDefault();
                }
            }
            catch (Exception e)
            {
                // Any failure in either step is logged and swallowed, leaving the previous symbol
                // values in place.
                ProDiagnosticsEventLogger.Instance?.EventLogException(e);
            }
        }


        #region CreateTimelineInternal

        internal static Task<Timeline?> CreateTimelineInternalAsync(Map map, MapMember mapMember, bool createEmptyTimeline = false, bool handleFeatureCountWarning = true)
        {
            // Layers and standalone tables are forwarded as a one-item list; any other member gets
            // an already completed null result.
            if (mapMember is StandaloneTable || mapMember is Layer)
            {
                return CreateTimelineInternalAsync(map, [mapMember], createEmptyTimeline, handleFeatureCountWarning);
            }
            return Task.FromResult<Timeline?>(null);
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="map"></param>
        /// <param name="mapMembers"></param>
        /// <param name="createEmptyTimeline"></param>
        /// <returns></returns>
        internal static async Task<Timeline?> CreateTimelineInternalAsync(Map map, IList<MapMember> mapMembers, bool createEmptyTimeline = false, bool handleFeatureCountWarning = true)
        {
            // A null map always returns null, even for an empty timeline.
            if (map is null)
                return null;

            // Validation applies only when members are to be added: the list must be non-null,
            // non-empty and all from one map, and the first member must be time-enabled.
            if (!createEmptyTimeline)
            {
                if (mapMembers is null)
                    return null;

                if (mapMembers.Count is 0)
                    return null;

                // Members from two different maps give two distinct map URIs, so the request
                // returns null.
                if (mapMembers.DistinctBy(x => x.Map.URI).Count() is not 1)
                    return null;

                if (!await mapMembers[0].IsTimeEnabledAsync())
                    return null;

                // The count warning uses only the first member's row count, and only for feature
                // layers and tables when the caller asks for it and the reminder is not switched
                // off.
                if (!_dontRemindMeAboutTheTimelineThreshold && mapMembers[0] is (FeatureLayer or StandaloneTable) && handleFeatureCountWarning)
                {
                    var featureCount = await mapMembers[0].GetRowCountAsync();
                    var shouldContinue = TimelineService.HandleWarnUserOfFeatureCount(featureCount);
                    if (shouldContinue == false)
                        return null;
                }
            }
            var timelineName = Instance.GetTimelineUniqueName();
            var mapURI = map.URI;
            // An empty timeline ignores the passed members and is built with an empty list.
            IList<MapMember> mapMembers2Add = !createEmptyTimeline ? mapMembers : new List<MapMember>();
            var timeline = CIMCreationHelpers.GetCIMTimeline(timelineName, mapURI, mapMembers2Add);

            // Adding the timeline runs on the queued task; its result, possibly null, is returned
            // to the caller.
            var newTimeline = Instance.AddTimelineToMapAsync(map, timeline);

            return await newTimeline;
        }
        #endregion CreateTimelineInternal

        #endregion
    }
}
