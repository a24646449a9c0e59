/*
 * Keeps a registry of maps and layouts that an executing workflow step has locked, and uses it to
 * veto framework events that would close or remove them. Keys are map URIs for map locks and
 * project paths for layout locks. A layout lock is a LayoutLockDescriptor listing the URIs of its
 * maps, so lookups by map URI fall back to scanning layout locks for one that contains the URI.
 * The constructor subscribes handlers that all read the shared lockedMaps dictionary, which the
 * lock, unlock and location methods update. In test mode no events are subscribed and only the
 * registry is active.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Workflow.Client.Models.SupportClasses
{
    /// <summary>
    /// Monitors maps that have an active step to keep them from being closed.
    /// </summary>
    internal class MapLocker : IMapLocker, IDisposable
    {
        /// <summary>
        /// These tokens stay null in test mode, and Dispose skips unsubscribing under the same
        /// test-mode condition.
        /// </summary>
        SubscriptionToken mapClosingToken = null;
        SubscriptionToken removingMapToken = null;
        SubscriptionToken removingLayoutToken = null;
        SubscriptionToken projectClosingToken = null;
        SubscriptionToken appClosingToken = null;
       
        //<Map Uri, MapDescriptor>
        private ConcurrentDictionary<string, MapLockDescriptor> lockedMaps = new ConcurrentDictionary<string, MapLockDescriptor>();

        /// <summary>
        /// errorAction receives the user-facing message when a map or layout removal, or a project
        /// or application close, is refused; the map closing handler does not call it.
        /// </summary>
        public MapLocker(Action<string> errorAction)
        {
            if (!FrameworkApplication.TestMode) {
                // Closing is cancelled only when CanClose returns false, which happens only for a
                // locked map whose descriptor acts as a close guard and refuses.
                mapClosingToken = ArcGISMapClosingEvents.Subscribe(e => {
                    e.Cancel = !CanClose(e.MapView.Map.URI);
                }, false);

                removingMapToken = MapRemovingEvent.Subscribe(e => {
                    // Removal is blocked only when the map path is itself a key in lockedMaps;
                    // maps listed inside a layout lock are not checked here.
                    if (lockedMaps.ContainsKey(e.MapPath))
                    {
                        errorAction.Invoke(Resources.StepExecutingNoRemoveMap);
                        e.Cancel = true;
                    }

                    return Task.CompletedTask;
                }, false);

                removingLayoutToken = ProjectItemRemovingEvent.Subscribe(e => {
                    // Each removed item is checked by its project path, which is the key a layout
                    // lock is stored under. Items with no info have no path and are skipped.
                    var layouts = e?.ProjectItems?.OfType<IProjectItem>()?.Select(i => i.GetInfo()?.Path).Where(p => p != null);
                    if (layouts != null && layouts.Any())
                    {
                        // Each locked layout in the batch reports its own error, so removing two
                        // locked layouts invokes errorAction twice before the whole removal is
                        // cancelled.
                        foreach (var layout in layouts)
                        {
                            if (lockedMaps.ContainsKey(layout))
                            {
                                errorAction.Invoke(Resources.StepExecutingNoRemoveLayout);
                                e.Cancel = true;
                            }
                        }
                    }

                    return Task.CompletedTask;
                }, false);

                projectClosingToken = ProjectClosingEvent.Subscribe(async e => {
                    // Cancel is set before the first await, so it is already in place when the
                    // async handler yields back to the publisher; the job names for the message
                    // are looked up afterwards.
                    if (!lockedMaps.IsEmpty)
                    {
                        e.Cancel = true;
                        List<string> jobIds = lockedMaps.Values.Select(i => i.JobId).ToList();
                        string message = await WorkflowClientModule.ProjectLocker.GetProjectClosingMessage(jobIds);
                        errorAction.Invoke(message);
                    }
                }, false);

                // Applies the same check as project closing, but when the whole application is
                // closing.
                appClosingToken = ApplicationClosingEvent.Subscribe(async e => {
                    if (!lockedMaps.IsEmpty)
                    {
                        e.Cancel = true;
                        List<string> jobIds = lockedMaps.Values.Select(i => i.JobId).ToList();
                        string message = await WorkflowClientModule.ProjectLocker.GetProjectClosingMessage(jobIds);
                        errorAction.Invoke(message);
                    }
                }, false);
            }
        }

        public void Dispose()
        {
            // Every handler subscribed in the constructor, including map closing, is unsubscribed
            // here.
            if (!FrameworkApplication.TestMode) {
                ArcGISMapClosingEvents.Unsubscribe(mapClosingToken);
                ProjectItemRemovingEvent.Unsubscribe(removingLayoutToken);
                MapRemovingEvent.Unsubscribe(removingMapToken);

                ProjectClosingEvent.Unsubscribe(projectClosingToken);
                ApplicationClosingEvent.Unsubscribe(appClosingToken);
            }
        }

        /// <summary>
        /// Locks a map.
        /// </summary>
        /// <param name="mapURI">The map's URI.</param>
        public bool LockMap(string mapURI, MapLockDescriptor mapDescriptor)
        {
            // The indexer overwrites any existing lock for the same URI instead of failing, so the
            // result is always true.
            lockedMaps[mapURI] = mapDescriptor;
            return true;
        }

        /// <summary>
        /// Returns a map to its normal unlocked state.
        /// </summary>
        /// <param name="mapURI">The map's URI.</param>
        public bool UnlockMap(string mapURI)
        {
            // A direct lock on the URI is removed first; otherwise the first layout lock whose
            // Maps list contains the URI is removed as a whole, which unlocks every map of that
            // layout.
            if (lockedMaps.TryRemove(mapURI, out MapLockDescriptor _))
                return true;

            foreach (var mapKvp in lockedMaps)
            {
                if (mapKvp.Value is LayoutLockDescriptor layoutDescriptor)
                {
                    if (layoutDescriptor?.Maps?.Contains(mapURI) == true)
                        return lockedMaps.TryRemove(mapKvp.Key, out MapLockDescriptor _);
                }
            }

            return false;
        }

        /// <summary>
        /// Gets map lock descriptor from uri
        /// </summary>
        public MapLockDescriptor GetMapLockDescriptor(string mapURI)
        {
            // Example: with a layout lock whose Maps contain "mapA", a lookup of "mapA" misses the
            // direct key and returns that layout descriptor; a URI found nowhere returns null.
            if (lockedMaps.TryGetValue(mapURI, out MapLockDescriptor md))
                return md;

            foreach (var mapKvp in lockedMaps)
            {
                if (mapKvp.Value is LayoutLockDescriptor layoutDescriptor)
                {
                    if (layoutDescriptor?.Maps?.Contains(mapURI) == true)
                        return mapKvp.Value;
                }
            }

            return null;
        }

        public IReadOnlyCollection<MapLockDescriptor> GetMapLockDescriptors()
        {
            // Returns a new list, so later additions or removals of locks do not change it, though
            // its descriptors are the same objects the registry holds.
            return lockedMaps.Values.ToList();
        }

        /// <summary>
        /// Adds location URI to an existing map lock.
        /// </summary>
        public bool AddLocationURIToMap(string mapURI, string locationURI, string bookamrkName)
        {
            // Only a direct map lock accepts a location, and its descriptor is changed in place; a
            // map covered only by a layout lock, or not locked at all, yields false.
            if (lockedMaps.TryGetValue(mapURI, out MapLockDescriptor md))
            {
                md.LocationLayerURI = locationURI;
                md.BookmarkName = bookamrkName;
                return true;
            }

            foreach (var mapKvp in lockedMaps)
            {
                if (mapKvp.Value is LayoutLockDescriptor layoutDescriptor)
                {
                    if (layoutDescriptor?.Maps?.Contains(mapURI) == true)
                        return false; //Not allowed to set location like this
                }
            }

            return false;
        }

        /// <summary>
        /// Adds the location map URIs to an existing layout lock.
        /// </summary>
        /// <param name="locationURIs">MapURI -> LocationURI</param>
        /// <param name="bookmarkName">Name of the bookmark to reset to when making edits to the locations</param>
        public bool AddLocationURIToLayout(string mapURI, Dictionary<string, string> locationURIs, string bookmarkName)
        {
            // Here mapURI names a map inside a layout, not the layout key, so a URI that is itself
            // a direct lock key is rejected, as is a null or empty one.
            if (string.IsNullOrEmpty(mapURI) ||
                lockedMaps.TryGetValue(mapURI, out _))
                return false;

            foreach (var mapKvp in lockedMaps)
            {
                if (mapKvp.Value is LayoutLockDescriptor layoutDescriptor)
                {
                    if (layoutDescriptor?.Maps?.Contains(mapURI) == true)
                    {
                        // The location dictionary of the first layout lock containing the map is
                        // replaced as a whole, not merged.
                        layoutDescriptor.MapLocationURIs = locationURIs;
                        layoutDescriptor.BookmarkName = bookmarkName;
                        // TryUpdate compares against the same descriptor object, so it succeeds
                        // while the entry still holds it and fails only if that layout lock was
                        // removed or replaced meanwhile.
                        return lockedMaps.TryUpdate(mapKvp.Key, layoutDescriptor, layoutDescriptor);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns maps that match predicate
        /// </summary>
        public IEnumerable<KeyValuePair<string, MapLockDescriptor>> GetLockedMaps(Func<KeyValuePair<string, MapLockDescriptor>, bool> predicate)
        {
            // Evaluated lazily over the live dictionary, so the predicate runs only when the
            // caller enumerates and sees the locks present at that time.
            return lockedMaps.Where(kvp => predicate(kvp));
        }

        /// <summary>
        /// Returns the URI for a locked map using the job id and step id
        /// </summary>
        public IEnumerable<string> GetMapsLockedByJobIdStepId(string jobId, string stepId)
        {
            // The returned keys can be map URIs or layout paths, depending on how each lock was
            // added, and are also produced lazily.
            return lockedMaps.Where(kvp => kvp.Value.JobId == jobId && kvp.Value.StepId == stepId)
                             .Select(kvp => kvp.Key);
        }

        /// <summary>
        /// Returns all maps to their normal unlocked state.
        /// </summary>
        public bool UnlockAllMaps()
        {
            try
            {
                // Removes direct and layout locks alike; false is returned only if Clear throws.
                lockedMaps.Clear();
            } 
            catch
            {
                return false;
            }
            return true;
        }

        internal bool CanClose(string mapURI)
        {
            MapLockDescriptor map = GetMapLockDescriptor(mapURI);
            // A URI with no lock, or a descriptor that does not implement IMapLockCloseGuard,
            // allows the close; only a guard such as LocationMapLockDescriptor decides through its
            // CloseItem result.
            return (map as IMapLockCloseGuard)?.CloseItem(mapURI, map) ?? true;
        }
    }

    /// <summary>
    /// Holds per-lock state for one job step: JobId and StepId are fixed at construction, while
    /// location, bookmark and reset settings can be set after the lock is stored, as
    /// AddLocationURIToMap does.
    /// </summary>
    internal class MapLockDescriptor
    {
        public string JobId { get; }
        public string StepId { get; }

        public string LocationLayerURI { get; set; }

        /// <summary>
        /// Name of the bookmark that should be navigated to when making edits to feature(s) in the map
        /// </summary>
        public string BookmarkName { get; set; }

        public List<string> ResetDatastores { get; set; }

        /// <summary>
        /// Set to ProMapping by this constructor; LocationMapLockDescriptor overwrites it with
        /// DefineLocation.
        /// </summary>
        public Internal.Workflow.Client.Steps.StepType StepType { get; protected set; }

        /// <summary>
        /// Starts as true and can be changed only from within this assembly.
        /// </summary>
        public bool CloseOnUnlock { get; internal set; } = true;

        public MapLockDescriptor(string jobId, string stepId)
        {
            JobId = jobId;
            StepId = stepId;
            StepType = Internal.Workflow.Client.Steps.StepType.ProMapping;
        }
    }

    internal class LayoutLockDescriptor : MapLockDescriptor
    {
        /// <summary>
        /// These are URIs of the maps the layout uses; MapLocker lookups by map URI scan this list,
        /// and unlocking any one of them removes the whole layout lock.
        /// </summary>
        public List<string> Maps { get; internal set; }

        //MapURI -> LocationURI
        public Dictionary<string, string> MapLocationURIs { get; set; }

        public LayoutLockDescriptor(string jobId, string stepId, List<string> maps) : base(jobId, stepId)
        {
            Maps = maps;
        }
    }

    /// <summary>
    /// Lets the map closing handler ask a callback whether a locked location map may close;
    /// CloseItem returns the callback's answer unchanged.
    /// </summary>
    internal class LocationMapLockDescriptor : MapLockDescriptor, IMapLockCloseGuard
    {
        private Func<string, MapLockDescriptor, bool> closeItemCallback;

        public ArcGIS.Core.Geometry.GeometryType GeometryType { get; internal set; }

        public LocationMapLockDescriptor(string jobId, string stepId, ArcGIS.Core.Geometry.GeometryType geometryType, 
                                         Func<string, MapLockDescriptor, bool> closeItemCallback) : base(jobId, stepId)
        {
            GeometryType = geometryType;
            this.closeItemCallback = closeItemCallback;
            StepType = Internal.Workflow.Client.Steps.StepType.DefineLocation;
        }

        public bool CloseItem(string mapUri, MapLockDescriptor mapLock) => closeItemCallback.Invoke(mapUri, mapLock);
    }
}
