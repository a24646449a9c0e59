/*
 * Restricts edits and selections to a job's location while a map locked to a job is being edited.
 * MapEditStarted subscribes once to selection, row and active-pane events, then has
 * CacheJobLocation fetch the job's geometry through LocationHelper, buffer it by the configured
 * distance, project it into the map's spatial reference and store it per map URI. mapURI and
 * jobLocationExtent hold the map and geometry that the handlers currently check against.
 * OnRowChanged cancels creates, changes and deletes of features outside that geometry, and
 * OnMapSelectionChanged removes outside features from the selection. MapEditsCompleted drops cache
 * entries for finished maps, and Dispose clears state and unsubscribes.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Workflow.Client;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Internal.Workflow.Client.Steps;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using ILocationHelper = ArcGIS.Desktop.Workflow.Client.Steps.ILocationHelper;

namespace ArcGIS.Desktop.Workflow.Client.Models.SupportClasses
{
    /// <summary>
    /// Holds three event subscriptions, so Dispose must be called to stop its handlers from running
    /// once the instance is no longer wanted.
    /// </summary>
    internal class EditValidator : IDisposable
    {
        /// <summary>
        /// Guards RegisterEventHandlers so repeated MapEditStarted calls subscribe only once;
        /// Dispose does not reset it, so a disposed instance does not subscribe again.
        /// </summary>
        private bool registeredEventHandlers = false;
        private SubscriptionToken paneChangedToken = null;
        private SubscriptionToken mapSelectionToken = null;
        private SubscriptionToken rowChangedToken = null;
        /// <summary>
        /// Current URI of Map
        /// </summary>
        private string mapURI = null;
        /// <summary>
        /// Location geometry per map URI, filled by CacheJobLocation; a value can be null when the
        /// location could not be resolved, buffered or projected, and a cached null means edits on
        /// that map are not restricted.
        /// </summary>
        private Dictionary<string, Geometry> cachedMapJobLocations = new Dictionary<string, Geometry>();
        /// <summary>
        /// Extent of current JobLocation of Map
        /// </summary>
        private Geometry jobLocationExtent = null;
        /// <summary>
        /// Job Location.
        /// </summary>
        private JobLocation jobLocation = null;
        /// <summary>
        /// Guid of the last row event that OnRowChanged acted on; later rows carrying the same Guid
        /// are let through unchecked.
        /// </summary>
        private Guid currentEditID = Guid.Empty;
        /// <summary>
        /// Counts area requests, so only the latest one may set the current map and area.
        /// </summary>
        private int cacheRequestID = 0;
        private Tuple<long, string> lastCreatedFeature = null;
        /// <summary>
        /// Dictionary by project item path, containing dictionaries by OID, containing table names.
        /// </summary>
        private Dictionary<string, Dictionary<long, List<string>>> lastSelectedFeatures = new Dictionary<string, Dictionary<long, List<string>>>();

        /// <summary>
        /// Chooses the test in IsFeatureOutsideOfJobLocation: Intersect rejects features disjoint
        /// from the location, CompletelyWithin rejects features the location does not contain, and
        /// any other value rejects nothing.
        /// </summary>
        private RestrictEditsOperator restrictEditsOperator = RestrictEditsOperator.Intersect;
        /// <summary>
        /// Taken from RestrictEdits and treated as meters; zero or a negative value means the
        /// location is used unbuffered.
        /// </summary>
        private double restrictJobLocationBuffer = 0;
        /// <summary>
        /// Buffering is skipped if this is esriUnknownUnits.
        /// </summary>
        private esriUnits restrictJobLocationBufferUnits = esriUnits.esriMeters;

        /// <summary>
        /// Used to show the notification when outside features are dropped from a selection;
        /// settable so it can be replaced.
        /// </summary>
        public IProjectHelper projectHelper { get; set; }
        private ILocationHelper locationHelper = null;
        /// <summary>
        /// Created on first get unless a setter supplied one, so a replacement must be set before
        /// the first CacheJobLocation call to take effect.
        /// </summary>
        internal ILocationHelper LocationHelper
        {
            get
            {
                if (locationHelper == null)
                {
                    locationHelper = new LocationHelper();
                }
                return locationHelper;
            }
            set
            {
                locationHelper = value;
            }
        }

        /// <summary>
        /// restrictEdits must not be null; only its operator and buffer distance are kept, and the
        /// geometry itself is resolved later, per map, in CacheJobLocation.
        /// </summary>
        internal EditValidator(RestrictEdits restrictEdits, JobLocation location)
        {
            projectHelper = new ProjectHelper();
            jobLocation = location;

            restrictEditsOperator = restrictEdits.Operator;
            restrictJobLocationBuffer = restrictEdits.BufferDistance;
        }

        /// <summary>
        /// Clears cached state before unsubscribing; registeredEventHandlers stays true, so calling
        /// MapEditStarted afterwards caches a location but installs no handlers.
        /// </summary>
        public void Dispose()
        {
            Utilities.Logger.Log(() => $"EditValidator: Dispose()", SystemMessageType.Debug, "Dispose");
            cachedMapJobLocations.Clear();
            lastCreatedFeature = null;
            lastSelectedFeatures.Clear();
            jobLocationExtent = null;
            currentEditID = Guid.Empty;
            mapURI = null;

            if (mapSelectionToken != null)
                MapSelectionChangedEvent.Unsubscribe(mapSelectionToken);

            if (rowChangedToken != null)
                RowEvent.Unsubscribe(rowChangedToken);

            if (paneChangedToken != null)
                ActivePaneChangedEvent.Unsubscribe(paneChangedToken);
        }

        /// <summary>
        /// A null map is ignored. CacheJobLocation is async void, so this returns before the
        /// geometry is ready, and until it completes the handlers use whatever jobLocationExtent
        /// held before.
        /// </summary>
        public void MapEditStarted(Map map)
        {
            if (map != null)
            {
                RegisterEventHandlers();

                CacheJobLocation(map);
            }
        }

        /// <summary>
        /// For each finished map, drops its cache entry; if it is the current map, also clears
        /// mapURI and jobLocationExtent so nothing further is restricted for it. Null or empty
        /// input does nothing.
        /// </summary>
        public void MapEditsCompleted(IEnumerable<string> mapPaths)
        {
            if (mapPaths != null && mapPaths.Count() > 0)
            {
                foreach (var mapPath in mapPaths)
                {
                    cachedMapJobLocations.Remove(mapPath);
                    if (mapURI == mapPath)
                    {
                        mapURI = null;
                        jobLocationExtent = null;
                    }
                }
            }
        }

        #region Event Handling

        private void RegisterEventHandlers()
        {
            if (!registeredEventHandlers)
            {
                // Each of the three handlers does nothing while jobLocationExtent is null.
                mapSelectionToken = MapSelectionChangedEvent.Subscribe(OnMapSelectionChanged);

                rowChangedToken = RowEvent.Subscribe(OnRowChanged);

                paneChangedToken = ActivePaneChangedEvent.Subscribe(OnPaneChanged);

                registeredEventHandlers = true;

                Utilities.Logger.Log(() => $"EditValidator: Registered change event handlers.", SystemMessageType.Debug, "RegisterEventHandlers");

            }
        }

        /// <summary>
        /// Activating a map pane retargets the checks to that pane's map; other pane types leave
        /// the current map and extent unchanged.
        /// </summary>
        private void OnPaneChanged(PaneEventArgs args)
        {
            if (args.IncomingPane is IMapPane mp && mp.MapView != null)
            {
                UpdateJobLocation(mp.MapView.Map);
            }
        }

        /// <summary>
        /// Returns early when no location is active. An empty selection forgets the outside
        /// features remembered for that map; a non-empty one is checked on the MCT because the
        /// check reads layer selections and cursors.
        /// </summary>
        private async void OnMapSelectionChanged(MapSelectionChangedEventArgs args)
        {
            if (jobLocationExtent == null || args.Selection == null)
            {
                return;
            }

            var selection = args.Selection.ToDictionary();

            if (selection.Count < 1)
            {
                var mapPath = args.Map?.URI;
                if (mapPath != null && lastSelectedFeatures.TryGetValue(mapPath, out Dictionary<long, List<string>> currentSelections))
                {
                    if (currentSelections != null)
                    {
                        currentSelections.Clear();
                        lastSelectedFeatures.Remove(mapPath);
                    }
                }

                return;
            }

            //selection test are we currently in code landing within the job location

            await QueuedTask.Run(() =>
            {
                ShowOnlyFeaturesWithinJobLocation(selection, args.Map);
            });
        }

        /// <summary>
        /// Only Feature rows are checked, and with no active location every edit is accepted;
        /// features with no shape or an empty shape are never rejected.
        /// </summary>
        private void OnRowChanged(RowChangedEventArgs args)
        {
            var feature = args.Row != null ? args.Row as Feature : null;
            if (feature == null || jobLocationExtent == null)
            {
                return;
            }

            //make sure we don't get some weird recursion where you can't cancel, therefore
            //the row just keeps undoing thinking it'll work the next time
            if (feature != null && IsFeatureOutsideOfJobLocation(feature) && currentEditID != args.Guid)
            {
                // A rejected create shows a modal error and clears the active map view's sketch; a
                // rejected change or delete is cancelled with a message. Any other edit type is
                // not cancelled, yet its Guid is still recorded below.
                switch (args.EditType)
                {
                    case EditType.Create:
                        {
                            //cancel and message that you can't create there
                            args.CancelEdit(async () =>
                            {
                                ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(Resources.CreatedFeatureOutsideJobLocationError, Resources.EditValidationFailed, MessageBoxButton.OK, MessageBoxImage.Error);
                                await MapView.Active.ClearSketchAsync();
                                return false;
                            });
                            break;
                        }
                    case EditType.Change:
                        {
                            //cancel and message that you can't modify there
                            args.CancelEdit(Resources.ModifiedFeatureOutsideJobLocationError, false);
                            break;
                        }
                    case EditType.Delete:
                        {
                            //cancel and message that you can't delete there
                            args.CancelEdit(Resources.DeletedFeatureOutsideJobLocationError, false);
                            break;
                        }
                }

                // Set after the switch for any edit type that reached it, so the remaining rows of
                // the same operation are not checked or cancelled again.
                currentEditID = args.Guid;
            }
        }

        #endregion

        #region Helpers

        private void ClearJobLocation()
        {
            mapURI = null;
            jobLocationExtent = null;
        }

        /// <summary>
        /// Updates JobLocation based on the Map, using a cached version if possible.
        /// </summary>
        /// <param name="map"></param>
        private void UpdateJobLocation(Map map)
        {
            // Bumping the counter makes any CacheJobLocation still awaiting treat itself as stale,
            // so its result is only cached. Example: map A's cache call takes request 1, a pane
            // switch to cached map B raises the counter to 2, and A's result then lands only in
            // cachedMapJobLocations while B stays current.
            cacheRequestID++;
            if (map == null || string.IsNullOrEmpty(map.URI))
            {
                ClearJobLocation();
                return;
            }

            string uri = map.URI;
            // A map with no lock descriptor has no job, so it becomes current with a null extent
            // and all its edits are accepted; any old cache entry for it is discarded.
            if (WorkflowClientModule.MapLocker.GetMapLockDescriptor(uri) == null)
            {
                cachedMapJobLocations.Remove(uri);
                mapURI = uri;
                jobLocationExtent = null;
                //simple to accept edit
                return;
            }

            // A cached value, even null, is used as is without fetching again.
            if (cachedMapJobLocations.TryGetValue(uri, out var cachedExtent))
            {
                mapURI = uri;
                jobLocationExtent = cachedExtent;
                return;
            }

            CacheJobLocation(map);
        }

        /// <summary>
        /// Caches the JobLocation and updates <see cref="mapURI"/> and <see cref="jobLocationExtent"/> for the map.
        /// Should only be called on MCT. Awaiting context is lost.
        /// </summary>
        /// <param name="map"></param>
        private async void CacheJobLocation(Map map)
        {
            // Later calls here or in UpdateJobLocation raise the counter, letting the check after
            // the awaits tell whether this request is still the newest one.
            int requestID = ++cacheRequestID;
            //check null
            if (map == null || string.IsNullOrEmpty(map.URI))
            {
                mapURI = null;
                jobLocationExtent = null;
                return;
            }

            MapLockDescriptor lockDescriptor = WorkflowClientModule.MapLocker.GetMapLockDescriptor(map.URI);
            if (lockDescriptor == null)
            {
                mapURI = map.URI;
                jobLocationExtent = null;
                return;
            }

            var jobId = lockDescriptor.JobId;

            // Other pane changes can run while this awaits, which is why the result is compared
            // against cacheRequestID before it is applied.
            var result = await LocationHelper.GetLocationGeometry(jobId, jobLocation, map);
            var jobLocationGeometry = result;

            if (jobLocationGeometry != null)
            {
                //do any buffering
                if (restrictJobLocationBuffer > 0 && restrictJobLocationBufferUnits != esriUnits.esriUnknownUnits)
                {
                    Utilities.Logger.Log(() => $"Buffering Job Location ...", SystemMessageType.Debug, "CacheJobLocation");
                    double bufferDistance = 0;
                    //CONVERT UNITS
                    Unit bufferUnits = jobLocationGeometry.SpatialReference.Unit;
                    // A linear unit converts meters into the location's own unit; for example 100
                    // meters in an international-foot reference becomes about 328.08.
                    if (bufferUnits.UnitType == UnitType.Linear)
                    {
                        bufferDistance = LinearUnit.CreateLinearUnit(bufferUnits.FactoryCode).ConvertFromMeters(restrictJobLocationBuffer);
                    }
                    else if (bufferUnits.UnitType == UnitType.Angular)
                    {
                        //expects degrees
                        if (bufferUnits == AngularUnit.Degrees)
                        {
                            //convert meters to degrees
                            //ONE degree = 111,194.872231 meters
                            //assumes good maths in 0 lat and lon at the equator
                            bufferDistance = restrictJobLocationBuffer / 111194.872231d;
                        }
                        else
                        {
                            Utilities.Logger.Log(() => $"Buffer could not be converted to {bufferUnits} from meters. No buffer will be added to location.", SystemMessageType.Debug, "CacheJobLocation");
                        }
                    }
                    // Example for degrees: 1000 meters gives about 0.008993. Any other angular
                    // unit, or a unit that is neither linear nor angular, leaves the distance at
                    // zero, so the geometry is kept unbuffered.
                    if (bufferDistance != 0d)
                    {
                        jobLocationGeometry = GeometryEngine.Instance.Buffer((Geometry)jobLocationGeometry, bufferDistance);
                    }
                    if (jobLocationGeometry == null)
                    {
                        Utilities.Logger.Log(() => $"No buffered Job Location returned", SystemMessageType.Debug, "CacheJobLocation");
                    }
                }
                //project to the active view's spatial reference if any different
                if (jobLocationGeometry != null)
                {
                    // Projecting into the map's reference means the later spatial tests usually
                    // work in the map's coordinates, so fewer feature shapes need projecting.
                    SpatialReference mapSpatialReference = await QueuedTask.Run(() =>
                    {
                        return map.SpatialReference;
                    });
                    if (jobLocationGeometry != null && mapSpatialReference != null && !jobLocationGeometry.SpatialReference.Equals(mapSpatialReference))
                    {
                        Utilities.Logger.Log(() => $"EditValidator: Projecting JobLocation feature class from {jobLocationGeometry.SpatialReference.Name} to {mapSpatialReference.Name}", SystemMessageType.Debug, "CacheJobLocation");
                        jobLocationGeometry = GeometryEngine.Instance.Project(jobLocationGeometry, mapSpatialReference);
                    }
                }
            }

            if (requestID != cacheRequestID)
            {
                //another map is current now, so only cache for lookup
                cachedMapJobLocations[map.URI] = jobLocationGeometry;
                return;
            }

            // Only the newest request sets the current map and extent, and a null geometry is
            // stored the same way, which turns restriction off for this map.
            mapURI = map.URI;
            jobLocationExtent = jobLocationGeometry;
            //cache for lookup
            if (cachedMapJobLocations.ContainsKey(mapURI))
                cachedMapJobLocations[mapURI] = jobLocationExtent;
            else
                cachedMapJobLocations.Add(mapURI, jobLocationExtent);
        }

        /// <summary>
        /// Returns false, meaning the edit is allowed, when no location is active or the feature
        /// has no usable shape. The feature's shape is projected to the location's reference first,
        /// with the comparison ignoring vertical coordinate systems.
        /// </summary>
        private bool IsFeatureOutsideOfJobLocation(Feature feature)
        {
            if (jobLocationExtent == null || feature == null || feature.GetShape() == null || feature.GetShape().IsEmpty)
            {
                return false;
            }

            var featureGeo = feature.GetShape();
            //any spatial ref transformations?
            if (!featureGeo.SpatialReference.IsEqual(jobLocationExtent.SpatialReference, false))
            {
                featureGeo = GeometryEngine.Instance.Project(featureGeo, jobLocationExtent.SpatialReference);
            }

            bool result = false;

            switch (restrictEditsOperator)
            {
                case RestrictEditsOperator.CompletelyWithin:
                    result = !GeometryEngine.Instance.Contains(jobLocationExtent, featureGeo);
                    break;
                case RestrictEditsOperator.Intersect:
                    result = GeometryEngine.Instance.Disjoint(jobLocationExtent, featureGeo);
                    break;
                default:
                    {
                        result = false;
                        break;
                    }
            }

            return result;
        }

        /// <summary>
        /// Modifies map selection to only contain selected features within the job location, if any.
        /// Should only be called on MCT.
        /// </summary>
        /// <param name="selections"></param>
        private void ShowOnlyFeaturesWithinJobLocation(Dictionary<MapMember, List<long>> selections, Map map)
        {
            if (selections == null || selections.Count() < 1)
            {
                return;
            }

            //true if the provided selection isn't entirely within job location, so we should call SetSelectionAsync
            bool editSelection = true;
            // foundSelections gathers outside OIDs per layer for removal; selectedFeatures maps
            // each outside OID to the table names it was found in, because one OID can occur in
            // several layers.
            Dictionary<MapMember, List<long>> foundSelections = new Dictionary<MapMember, List<long>>();
            Dictionary<long, List<string>> selectedFeatures = new Dictionary<long, List<string>>();

            try
            {
                //find any selected feature outside of the extent
                foreach (var kvp in selections)
                {
                    // Only feature layers are checked, and each layer's current selection is read
                    // again rather than using the OIDs held in selections.
                    if (kvp.Key is FeatureLayer fLayer)
                    {
                        using (var selection = fLayer.GetSelection())
                        using (var cursor = selection.Search())
                        {
                            Feature feature = null;

                            while (cursor.MoveNext())
                            {
                                feature = cursor.Current as Feature;
                                //skip empty shape selections
                                //same operator intricacies
                                if (IsFeatureOutsideOfJobLocation(feature))
                                {
                                    if (editSelection)
                                    {
                                        //found a selected feature outside the job location
                                        if (foundSelections.TryGetValue(fLayer, out var oids))
                                            oids.Add(feature.GetObjectID());
                                        else
                                            foundSelections.Add(fLayer, new List<long>() { feature.GetObjectID() });
                                    }

                                    //for the message
                                    var oid = feature.GetObjectID();
                                    if (selectedFeatures.ContainsKey(oid))
                                        selectedFeatures[oid].Add(feature.GetTable().GetName());
                                    else
                                        selectedFeatures.Add(oid, new List<string>() { feature.GetTable().GetName() });
                                }
                                // Each cursor row is disposed after it has been checked.
                                feature?.Dispose();
                            }
                        }
                    }
                }

                //assume the worst...
                var mapPath = map?.URI;
                // Replaces rather than merges what is remembered for this map, even when no
                // outside features were found.
                if (!string.IsNullOrEmpty(mapPath))
                {
                    if (lastSelectedFeatures.ContainsKey(mapPath))
                        lastSelectedFeatures[mapPath] = selectedFeatures;
                    else
                        lastSelectedFeatures.Add(mapPath, selectedFeatures);
                }

                if (editSelection)
                {
                    if (foundSelections.Count > 0)
                    {
                        //now, remove them from the selection...
                        map.SetSelection(SelectionSet.FromDictionary(foundSelections), SelectionCombinationMethod.Remove);

                        // The notification is shown once per check, however many features were
                        // removed.
                        projectHelper.ShowNotification(Resources.JobLocation, Resources.SelectedFeatureOutsideJobLocationError, "Map32");
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, including one from SetSelection, is only logged, and the selection
                // is left as it was at that point.
                Utilities.Logger.Log(() => $"Failed to only show features inside the AOI: " + e.Message, SystemMessageType.Debug, "ShowOnlyFeaturesWithinJobLocation");
            }
        }

        #endregion
    }
}
