using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Internal.Workflow.Utilities;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using Selection = ArcGIS.Core.Data.Selection;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses
{
    internal class EditValidator : IDisposable
    {
        #region Private Members

        private Task initializationTask;
        private bool isInitialized = false;
        private object initLockObj = new object();

        private bool registeredEventHandlers = false;
        private SubscriptionToken paneChangedToken = null;
        private SubscriptionToken mapSelectionToken = null;
        private SubscriptionToken mapRemovedToken = null;
        private SubscriptionToken rowChangedToken = null;

        private Guid currentEditID = Guid.Empty;
        private string mapURI = null;
        private Polygon aoiExtent = null;
        private Tuple<long, string> lastCreatedFeature = null;

        private Dictionary<string, Polygon> cachedMapAOIs = new Dictionary<string, Polygon>();
        /// <summary>
        /// Counts AOI requests, so only the latest one may set the current map and AOI.
        /// </summary>
        private int cacheRequestID = 0;
        private Dictionary<string, Dictionary<long, List<string>>> lastSelectedFeatures = new Dictionary<string, Dictionary<long, List<string>>>();

        private WeakReference<WorkflowConnectionInternal> connection;
        internal WorkflowConnectionInternal Connection
        {
            get
            {
                WorkflowConnectionInternal result;
                this.connection.TryGetTarget(out result);
                return result;
            }
        }

        private bool restrictAOIEdits = false;

        private enum RestrictAOIOption
        {
            Off,
            Warn,
            NoSelect
        }
        private RestrictAOIOption restrictAOIOption = RestrictAOIOption.Off;

        private enum RestrictAOIOperator
        {
            Disjoint,
            Contains
        }
        private RestrictAOIOperator restrictAOIOperator = RestrictAOIOperator.Disjoint;
        private bool invertOperator = false;
        private double restrictAOIBuffer = 0;
        private esriUnits restrictAOIBufferUnits = esriUnits.esriMeters;

        #endregion

        #region Constructor/Initializer

        internal EditValidator(WorkflowConnectionInternal conn)
        {
            this.connection = new WeakReference<WorkflowConnectionInternal>(conn);
        }

        // Only call this method after the model injection point has been fired and the lock service is available for use.
        internal async Task InitializeAsync()
        {
            if (isInitialized)
                return;

            try
            {
                // Set up our sync lock
                Task task = null;
                // Only one initialization task runs at a time. Callers that arrive while it is
                // running await the same task instead of starting another.
                lock (initLockObj)
                {
                    // Check to see if an initialization task is already running. If so, we'll wait for it. Otherwise, kick one off and us it.
                    task = this.initializationTask;
                    if (task == null)
                    {
                        initializationTask = InternalInitializeAsync();
                        task = initializationTask;
                    }
                }

                //Wait just in case we lose the race condition and end up running this method more than once.
                await task;

                isInitialized = true;
            }
            finally
            {
                // The task is cleared even on failure, so a later call can retry. After success,
                // isInitialized stops further runs.
                lock (initLockObj)
                {
                    this.initializationTask = null;
                }
            }
        }

        private async Task InternalInitializeAsync()
        {
            Logger.Log(() => { return "EditValidator: Initializing"; });

            //Check to see if the feature editing restrictions aren't off and register for events accordingly.
            await GetRestrictAOIOptionSettings();
            if (restrictAOIOption == RestrictAOIOption.Warn || restrictAOIOption == RestrictAOIOption.NoSelect)
            {
                restrictAOIEdits = true;
            }

            Logger.Log(() => { return "EditValidator: Initialized"; });
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Logger.Log(() => { return "EditValidator: Dispose()"; });

            // clear the hashed values
            cachedMapAOIs.Clear();
            lastCreatedFeature = null;
            lastSelectedFeatures.Clear();

            aoiExtent = null;
            currentEditID = Guid.Empty;
            mapURI = null;

            // Unsubscribe from the pane events
            if (paneChangedToken != null)
                ActivePaneChangedEvent.Unsubscribe(paneChangedToken);

            // Unsubscribe from the map events
            if (mapSelectionToken != null)
                MapSelectionChangedEvent.Unsubscribe(mapSelectionToken);

            // Unsubscribe from the map events
            if (mapRemovedToken != null)
                MapRemovedEvent.Unsubscribe(mapRemovedToken);

            // Unsubscribe from the row events
            if (rowChangedToken != null)
                RowEvent.Unsubscribe(rowChangedToken);

            isInitialized = false;
        }

        #endregion

        #region Public updates methods

        public void MapEditStarted(Map map)
        {
            if (restrictAOIEdits && map != null)
            {
                RegisterEventHandlers();

                // cache the map AOI
                CacheAreaOfInterest(map);
            }
        }

        public void MapEditsCompleted(IEnumerable<string> mapPaths)
        {
            // Each completed map loses its cached AOI so that the next edit session reloads it;
            // the active AOI is cleared only if it belongs to one of these maps.
            if (restrictAOIEdits && mapPaths != null && mapPaths.Count() > 0)
            {
                foreach (string mapPath in mapPaths)
                {
                    cachedMapAOIs.Remove(mapPath);

                    if (mapURI == mapPath)
                    {
                        mapURI = null;
                        aoiExtent = null;
                    }
                }
            }
        }

        #endregion

        #region Handlers

        private void RegisterEventHandlers()
        {
            // Subscribing happens lazily on the first edit session and only once; Dispose releases
            // the tokens.
            if (restrictAOIEdits && !registeredEventHandlers)
            {
                // Subscribe to pane events
                paneChangedToken = ActivePaneChangedEvent.Subscribe(OnPaneChanged, false);

                // Subscribe to map events
                mapSelectionToken = MapSelectionChangedEvent.Subscribe(OnMapSelectionChanged, false);

                // Subscribe to map events
                mapRemovedToken = MapRemovedEvent.Subscribe(OnMapRemoved, false);

                // Subscribe to row events
                rowChangedToken = RowEvent.Subscribe(OnRowChanged, false);

                registeredEventHandlers = true;
                Logger.Log(() => { return "EditValidator: Registered change event handlers."; });
            }
        }

        private void OnPaneChanged(PaneEventArgs args)
        {
            // Switching to a workflow pane drops the active AOI so that no map edits are checked
            // while it is shown.
            if (args.IncomingPane is IWorkflowPaneViewModel)
            {
                ClearAOI();
                return;
            }

            if (args.IncomingPane is IMapPane pane && pane.MapView != null)
            {
                UpdateAOI(pane.MapView.Map);
            }
        }

        private async void OnMapSelectionChanged(MapSelectionChangedEventArgs args)
        {
            // Nothing is checked when no AOI is active for the current map, for example when the
            // job is not checked out or has no AOI defined.
            if (aoiExtent == null || args.Selection == null)
                return;

            var selection = ((MapMemberIDSet)args.Selection).ToDictionary();
            // An empty selection forgets the cached selection for this map, so later edits are no
            // longer exempt from warnings.
            if (selection.Count < 1)
            {
                // Clear the last selection when no features are selected
                string mapPath = args.Map?.URI;
                if (mapPath != null
                    && lastSelectedFeatures.TryGetValue(mapPath, out var mapSelectionItem)
                    && mapSelectionItem != null)
                {
                    mapSelectionItem.Clear();
                    lastSelectedFeatures.Remove(mapPath);
                }

                return;
            }

            // There's Selection changes but it's not definitive that there's a selectable item here
            await QueuedTask.Run(() =>
            {

                // Check to see if the selected feature is one we just created because we cannot restrict the work estimator AOI
                if (IsLastCreatedFeature(selection))
                {
                    lastCreatedFeature = null;
                }
                else if (restrictAOIOption == RestrictAOIOption.Warn)
                {
                    ShowOnlyFeaturesWithinAOI(selection, args.Map, true);
                }
                else if (restrictAOIOption == RestrictAOIOption.NoSelect)
                {
                    ShowOnlyFeaturesWithinAOI(selection, args.Map);
                }
            });
        }

        /// <summary>
        /// Handle when a map is closed
        /// </summary>
        /// <param name="args"></param>
        private void OnMapRemoved(MapRemovedEventArgs args)
        {
            string mapPath = args.MapPath;
            if (!string.IsNullOrEmpty(mapPath))
            {
                cachedMapAOIs.Remove(mapPath);

                if (mapURI == mapPath)
                {
                    // if the map whose AOI got changed closed, release the lock
                    mapURI = null;
                    aoiExtent = null;
                }
            }
        }

        /// <summary>
        /// Handle updates to rows
        /// </summary>
        /// <param name="args"></param>
        private void OnRowChanged(RowChangedEventArgs args)
        {
            var feature = args.Row != null ? args.Row as Feature : null;
            if (feature == null || aoiExtent == null)
                return;

            // Don't allow feature editing if any part of the feature is outside of the AOI
            if (restrictAOIOption == RestrictAOIOption.NoSelect && feature != null && IsFeatureOutsideOfAOI(feature))
            {
                // check if the edit has been rolled back. 
                // EditingRowChanged event (which is when we register this method) seem to get fired twice, 
                // the second time should be for the rollback change.
                //NOTE: We're using the GUID to detect this instead of GetChangeTime because the times seemed to be different by milliseconds
                if (currentEditID != args.Guid)
                {
                    // handle create/modify/delete scenarios
                    switch (args.EditType)
                    {
                        case EditType.Create:
                            // Returning false from the callback keeps the create cancelled; the
                            // sketch is cleared so the user does not resubmit the same geometry.
                            args.CancelEdit(async () =>
                            {
                                MessageBox.Show(Properties.Resources.CreatedFeatureOutsideAOI_NoSelect, Properties.Resources.EditValidationFailed, MessageBoxButton.OK, MessageBoxImage.Error);
                                await MapView.Active.ClearSketchAsync();
                                return false;
                            });
                            break;
                        case EditType.Change:
                            args.CancelEdit(Properties.Resources.ModifiedFeatureOutsideAOI_NoSelect, false);
                            break;
                        case EditType.Delete:
                            args.CancelEdit(Properties.Resources.DeletedFeatureOutsideAOI_NoSelect, false);
                            break;
                    }

                    // save current edit information
                    currentEditID = args.Guid;
                }
            }
            else if (restrictAOIOption == RestrictAOIOption.Warn && feature != null && IsFeatureOutsideOfAOI(feature))
            {
                // Set the last created feature if only one feature was created using the edit tool
                // Start edit operation -> create feature -> end edit operation
                // this will trigger the selection change and ensures no AOI restriction on a new feature
                if (args.EditType == EditType.Create)
                {
                    // Remember the new feature so the selection change that follows the create is
                    // not treated as an out-of-area selection.
                    lastCreatedFeature = new Tuple<long, string>(feature.GetObjectID(), feature.GetTable().GetName());
                }

                // check if the edit has been rolled back. 
                // EditingRowChanged event (which is when we register this method) seem to get fired twice, 
                // the second time should be for the rollback change.
                //NOTE: We're using the GUID to detect this instead of GetChangeTime because the times seemed to be different by milliseconds
                if (currentEditID != args.Guid)
                {
                    // Features the user already accepted when the selection warning was shown are
                    // in the last selection, so editing them does not warn a second time.
                    if (!IsFeatureInCurrentSelection(feature))
                    {
                        // handle create/modify/delete scenarios
                        switch (args.EditType)
                        {
                            case EditType.Create:
                                args.CancelEdit(async () =>
                                {
                                    // Answering Yes returns true, which lets the create proceed
                                    // despite being outside the AOI.
                                    if (MessageBox.Show(Properties.Resources.CreatedFeatureOutsideAOI_Warning, Properties.Resources.EditValidationFailed, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                                    {
                                        return true;
                                    }
                                    await MapView.Active.ClearSketchAsync();
                                    return false;
                                });
                                break;
                            case EditType.Change:
                                // The second argument is true in Warn mode, which lets the user
                                // choose to go ahead, whereas NoSelect passes false.
                                args.CancelEdit(Properties.Resources.ModifiedFeatureOutsideAOI_Warning, true);
                                break;
                            case EditType.Delete:
                                args.CancelEdit(Properties.Resources.DeletedFeatureOutsideAOI_Warning, true);
                                break;
                        }
                    }

                    // save current edit information
                    currentEditID = args.Guid;
                }
            }
        }

        #endregion

        #region helpers

        private void ClearAOI()
        {
            mapURI = null;
            aoiExtent = null;
        }

        private void UpdateAOI(Map map)
        {
            // this method run on UI. Assumming that there's a current edit view open,
            // the map URI/AOI should already be cached.
            cacheRequestID++;

            if (map == null || string.IsNullOrEmpty(map.URI))
            {
                ClearAOI();
                return;
            }

            var mapPath = map.URI;
            var lockDescriptor = WorkflowModule.Current.MapLocker.GetMapLockDescriptor(mapPath);
            if (lockDescriptor == null)
            {
                // Job for this map is not checked out, so clear the cached map uri and aoi extent
                cachedMapAOIs.Remove(mapPath);
                // Without a lock the AOI is dropped but the URI is kept, so edits on this map are
                // not restricted.
                mapURI = mapPath;
                aoiExtent = null;
                return;
            }

            if (cachedMapAOIs.TryGetValue(mapPath, out Polygon aoi))
            {
                mapURI = mapPath;
                aoiExtent = aoi;
                return;
            }

            // There are cases where an map AOI was not cached before a feature was selected. This can happen if the
            // AOI validator is initialized after the edit was started.
            CacheAreaOfInterest(map);
        }

        private async void CacheAreaOfInterest(Map map)
        {
            int requestID = ++cacheRequestID;
            if (map == null || string.IsNullOrEmpty(map.URI))
            {
                // Map is empty, so clear the cached map uri and aoi extent
                mapURI = null;
                aoiExtent = null;
                return;
            }

            var lockDescriptor = WorkflowModule.Current.MapLocker.GetMapLockDescriptor(map.URI);
            // An AOI-type lock, like a missing lock, gives no edit restriction. The URI is still
            // recorded so that closing the map later clears its cache entry.
            if (lockDescriptor == null || (lockDescriptor != null && lockDescriptor is DefineAOIHelper.AOIMapLockDescriptor))
            {
                // Job for this map is not checked out, so clear the cached map uri and aoi extent
                mapURI = map.URI; // Still cache away the URI so we can remove the cached AOI if the map is later removed
                aoiExtent = null;
                return;
            }

            string jobID = lockDescriptor.JobID;
            var jobsViewModel = Connection.FindJobView(jobID);
            Job job = null;
            if (jobsViewModel != null)
            {
                job = jobsViewModel.Job;
            }

            Polygon aoi = null;
            if (job != null && job.IsAOIDefined)
            {
                // The buffer applies only when it is positive and its unit is known; otherwise the
                // AOI is fetched with no buffer.
                if (restrictAOIBuffer > 0 && restrictAOIBufferUnits != esriUnits.esriUnknownUnits)
                {
                    Logger.Log(() => { return "Buffering AOI ..."; });
                    aoi = await job.GetJobLOIAsync(restrictAOIBuffer, restrictAOIBufferUnits) as Polygon;
                    if (aoi == null)
                    {
                        Logger.Log(() => { return "No buffered AOI returned"; });
                    }
                }
                else
                {
                    aoi = await job.GetJobLOIAsync(0, esriUnits.esriMeters) as Polygon;
                }

                if (aoi != null)
                {
                    // Reproject the feature class to that of the map.  Using spatial operators requires that the two features
                    // are in the same spatial reference
                    SpatialReference mapSpatialReference = await QueuedTask.Run(() => { return map.SpatialReference; });
                    if (aoi != null && mapSpatialReference != null
                        && !aoi.SpatialReference.Equals(mapSpatialReference))
                    {
                        Logger.Log(() => { return $"EditValidator: Projecting AOI feature class from {aoi.SpatialReference.Name} to {mapSpatialReference.Name}"; });
                        aoi = GeometryEngine.Instance.Project(aoi, mapSpatialReference) as Polygon;
                    }
                }
            } 

            if (requestID != cacheRequestID)
            {
                // another map is current now, so only cache for lookup
                cachedMapAOIs[map.URI] = aoi;
                return;
            }

            // This runs after the awaits; a pane change during loading made a newer request, so
            // this one returned above. A null AOI is cached too, which stops the lookup from being repeated
            // for this map.
            mapURI = map.URI;
            aoiExtent = aoi;

            // add to the dictionary of cached AOIs
            if (cachedMapAOIs.ContainsKey(mapURI))
            {
                cachedMapAOIs[mapURI] = aoiExtent;
            }
            else
            {
                cachedMapAOIs.Add(mapURI, aoiExtent);
            } 
        }

        private async Task GetRestrictAOIOptionSettings()
        {
            try
            {
                // Reset every setting first so that a failure partway through, or a re-read, never
                // leaves values from an earlier configuration.
                restrictAOIEdits = false;
                restrictAOIOption = RestrictAOIOption.Off;
                restrictAOIOperator = RestrictAOIOperator.Disjoint;
                restrictAOIBuffer = 0;
                restrictAOIBufferUnits = esriUnits.esriMeters;
                invertOperator = false;
                ConfigurationManager configManager = WorkflowModule.GetManager<ConfigurationManager>(Connection.Path);

                var restrictAOIOperatorString = (await configManager.GetConfigurationPropertyAsync("RESTRICT_AOI_OPERATOR", "default")).ToLower();
                // A leading '!' inverts the spatial test; the rest names the operator. For
                // "!contains" the operator is Contains and a feature counts as outside when the
                // AOI does not contain it. An empty configured value throws here and is caught
                // below, leaving every setting at its default, so restrictions stay off.
                this.invertOperator = (restrictAOIOperatorString[0] == '!');
                if (invertOperator) { restrictAOIOperatorString = restrictAOIOperatorString.Substring(1); }

                switch (restrictAOIOperatorString)
                {
                    case "disjoint":
                        restrictAOIOperator = RestrictAOIOperator.Disjoint;
                        break;
                    case "contains":
                        restrictAOIOperator = RestrictAOIOperator.Contains;
                        break;
                    case "default":
                    default:
                        //all already done
                        break;
                }
                Logger.Log(() => { return "RESTRICT_AOI_OPERATOR: " + restrictAOIOperator.ToString(); });

                // Option names are matched case-sensitively, unlike the operator; "warn" or an
                // empty value leaves restrictions off.
                switch (await configManager.GetConfigurationPropertyAsync("RESTRICT_AOI_OPTION", string.Empty))
                {
                    case "Warn":
                        restrictAOIOption = RestrictAOIOption.Warn;
                        break;
                    case "NoSelect":
                        restrictAOIOption = RestrictAOIOption.NoSelect;
                        break;
                    default:
                        restrictAOIOption = RestrictAOIOption.Off;
                        break;
                }
                Logger.Log(() => { return "RESTRICT_AOI_OPTION: " + restrictAOIOption.ToString(); });

                if (restrictAOIOption == RestrictAOIOption.Warn || restrictAOIOption == RestrictAOIOption.NoSelect)
                {
                    string bufferStr = await configManager.GetConfigurationPropertyAsync("RESTRICT_AOI_BUFFER", "0");
                    Logger.Log(() => { return "RESTRICT_AOI_BUFFER: " + bufferStr; });

                    double bufferValue = 0;
                    // A value that fails to parse keeps the buffer at 0, so the AOI is used
                    // unbuffered. A negative value parses but is ignored later, because buffering
                    // only happens for values above 0.
                    if (double.TryParse(bufferStr, out bufferValue))
                    {
                        restrictAOIBuffer = bufferValue;
                    }
                    else
                    {
                        Logger.Log(() => { return $"Invalid value for {"RESTRICT_AOI_BUFFER"} : {bufferStr} "; });
                    }

                    string bufferUnitStr = await configManager.GetConfigurationPropertyAsync("RESTRICT_AOI_BUFFER_UNITS", ((int)esriUnits.esriMeters).ToString());
                    Logger.Log(() => { return "RESTRICT_AOI_BUFFER_UNITS: " + bufferUnitStr; });

                    int unitId = 0;
                    // The unit must be a defined enum value and also one the map utilities
                    // support; otherwise meters stays in effect.
                    if (int.TryParse(bufferUnitStr, out unitId) && Enum.IsDefined(typeof(esriUnits), unitId)
                         && MapUtilities.IsSupportedEsriUnit((esriUnits)unitId))
                    {
                        restrictAOIBufferUnits = ((esriUnits)unitId);
                    }
                    else
                    {
                        Logger.Log(() => { return $"Invalid value or unsupported unit, {"RESTRICT_AOI_BUFFER_UNITS"} : {bufferUnitStr} "; });
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(() => { return "EditValidator: Caught an exception retrieving Restrict AOI configuration: " + ex.ToString(); });
            }
        }

        /// <summary>
        /// Returns true as soon as any selected feature in any feature layer is outside; layers
        /// that are not feature layers are skipped.
        /// </summary>
        private async Task<bool> AreFeaturesOutsideOfAOI(SelectionSetInternal selectionSet)
        {
            if (SelectionSetInternal.IsNullOrEmpty(selectionSet))
                return false;

            var lySelection = selectionSet.GetLayerSelection();
            if (lySelection == null || lySelection.Count() < 1)
                return false;

            foreach (var selection in lySelection)
            {
                var layer = selection.Item1 as FeatureLayer;
                if (layer == null)
                    continue;

                var selectionOfLayer = await QueuedTask.Run(() => layer.GetSelection());
                Feature feature = null;
                using (var rc = selectionOfLayer.Search())
                {
                    while (rc.MoveNext())
                    {
                        feature = rc.Current as Feature;
                        if (IsFeatureOutsideOfAOI(feature)) return true;
                    }
                }
            }

            return false;
        }

        private bool IsFeatureOutsideOfAOI(Feature feature)
        {
            // A missing AOI, feature or shape, or an empty shape, is never treated as outside, so
            // edits go through unchecked.
            if (aoiExtent == null || feature == null || feature.GetShape() == null || feature.GetShape().IsEmpty)
                return false;

            // Set up to compare the incoming feature to the restricted AOI
            var featureGeom = feature.GetShape();
            // Spatial operators need both shapes in one spatial reference. The AOI was already
            // projected to the map's reference when it was cached, so usually only the feature is
            // projected, and only when the references differ.
            if (!featureGeom.SpatialReference.IsEqual(aoiExtent.SpatialReference, false))
            {
                featureGeom = GeometryEngine.Instance.Project(featureGeom, aoiExtent.SpatialReference);
            }

            // Use the appropriate operator
            bool result = false;

            switch (restrictAOIOperator)
            {
                case RestrictAOIOperator.Disjoint:
                    // With Disjoint, a feature that touches or overlaps the AOI in any way is
                    // treated as inside. With Contains, "true" means fully inside, so this result
                    // is normally used together with the '!' inversion.
                    result = GeometryEngine.Instance.Disjoint(aoiExtent, featureGeom);
                    break;
                case RestrictAOIOperator.Contains:
                    result = GeometryEngine.Instance.Contains(aoiExtent, featureGeom);
                    break;
                default:
                    result = false;
                    break;
            }

            // If we need to invert the resulting operator, do so here
            if (invertOperator)
            {
                result = !result;
            }

            return result;
        }

        private bool IsFeatureInCurrentSelection(Feature feature)
        {
            // Without a known map no feature can be matched to a past selection, so the edit is
            // treated as not selected and the warning applies.
            if (mapURI == null)
            {
                Logger.Log(() => { return $"{"EditValidator"}: " + $"Unable to determine what map the feature edit came from (OID = {feature.GetObjectID()})"; });
                return false;
            }

            return lastSelectedFeatures.ContainsKey(mapURI)
                && lastSelectedFeatures[mapURI].TryGetValue(feature.GetObjectID(), out var layerNames)
                && (layerNames != null && layerNames.Contains(feature.GetTable().GetName()));
        }

        private bool IsLastCreatedFeature(Dictionary<MapMember, List<long>> selection)
        {
            // Don't even bother checking for a FeatureLayer or Feature if we didn't just create one
            // AND if we just selected more than one feature
            if (lastCreatedFeature != null && selection?.Count() == 1)
            {
                if (selection.Keys.FirstOrDefault() is FeatureLayer layer)
                {
                    using (Selection layerSelection = layer.GetSelection())
                    using (var rc = layerSelection?.Search())
                    {
                        Feature selectedFeature = (rc != null && rc.MoveNext()) ? rc.Current as Feature : null;

                        if (selectedFeature != null && selectedFeature.GetObjectID() == lastCreatedFeature.Item1
                            && selectedFeature.GetTable().GetName() == lastCreatedFeature.Item2)
                        {
                            // If we get here, the layer with that name has a feature with the ID of the last feature
                            // created. It's safe enough to assume this is the feature we just created.
                            return true;
                        }
                    }
                }
                return false;
            }
            return false;
        }

        private void ShowOnlyFeaturesWithinAOI(Dictionary<MapMember, List<long>> selections, Map map, bool warnUser = false)
        {
            if (selections == null || selections.Count() < 1)
                return;

            bool performSelection = true;
            Dictionary<MapMember, List<long>> filteredSelections = new Dictionary<MapMember, List<long>>();
            Dictionary<long, List<string>> lastSelectionItem = new Dictionary<long, List<string>>();

            try
            {
                foreach (var selItem in selections)
                {
                    if (selItem.Key is FeatureLayer layer)
                    {
                        using (Selection selection = layer.GetSelection())
                        using (var rc = selection.Search())
                        {
                            Feature feature = null;

                            while (rc.MoveNext())
                            {
                                feature = rc.Current as Feature;

                                if (IsFeatureOutsideOfAOI(feature))
                                {
                                    if (warnUser)
                                    {
                                        // Report to the user once per selection change
                                        var msg = Resources.SelectedFeatures;
                                        // The question is asked once per selection change. Yes
                                        // keeps the user's full selection unchanged; No removes
                                        // the out-of-area features from the selection.
                                        if (MessageBox.Show(Properties.Resources.SelectedFeatureOutsideAOI_Warning,
                                            msg, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                                        {
                                            filteredSelections.Clear();
                                            performSelection = false;
                                        }

                                        warnUser = false;
                                    }

                                    // Stop collecting features if the ueser said to proceed with the selection
                                    if (performSelection)
                                    {
                                        if (filteredSelections.TryGetValue(layer, out List<long> layerOIDs))
                                        {
                                            layerOIDs.Add(feature.GetObjectID());
                                        }
                                        else
                                        {
                                            filteredSelections.Add(layer, new List<long>() { feature.GetObjectID() });
                                        }
                                    }

                                    // cache the last selection
                                    long oid = feature.GetObjectID();
                                    if (lastSelectionItem.ContainsKey(oid))
                                    {
                                        lastSelectionItem[oid].Add(feature.GetTable().GetName());
                                    }
                                    else
                                    {
                                        lastSelectionItem.Add(oid, new List<string>() { feature.GetTable().GetName() });
                                    }
                                }
                                feature?.Dispose();
                            }
                        }
                    }
                }

                var mapPath = map?.URI;
                if (!string.IsNullOrEmpty(mapPath))
                {
                    // save to unfiltered selection items
                    if (lastSelectedFeatures.ContainsKey(mapPath))
                    {
                        // This replaces the previous record for the map rather than merging with
                        // it, so only the latest selection counts.
                        lastSelectedFeatures[mapPath] = lastSelectionItem;
                    }
                    else
                    {
                        lastSelectedFeatures.Add(mapPath, lastSelectionItem);
                    }
                }

                // refine the selection set
                if (performSelection && filteredSelections.Count > 0)
                {
                    // The out-of-area features are removed from the selection, which raises another
                    // selection change; there only features inside the AOI are left.
                    map.SetSelection(SelectionSet.FromDictionary(filteredSelections), SelectionCombinationMethod.Subtract);

                    WorkflowModule.Current.ShowNotification(Resources.JobAOI, Resources.SelectedFeatureOutsideAOI_NoSelect, "Map32");
                }
            }
            catch (Exception ex)
            {
                Logger.Log(() => { return $"Failed to only show features inside the AOI: {ex.Message}"; });
            }
        }

        #endregion
    }
}
