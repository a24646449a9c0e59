using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Workflow.Client.Models.SupportClasses
{
    /// <summary>
    /// Keeps the maps and layouts that a job's step holds open, each under a lock descriptor, by the item's uri.
    /// </summary>
    internal interface IMapLocker
    {
        bool LockMap(string mapURI, MapLockDescriptor mapDescriptor);
        bool UnlockMap(string mapURI);
        MapLockDescriptor GetMapLockDescriptor(string mapURI);
        IReadOnlyCollection<MapLockDescriptor> GetMapLockDescriptors();
        bool AddLocationURIToMap(string mapURI, string locationURI, string bookamrkName);
        bool AddLocationURIToLayout(string mapURI, Dictionary<string, string> locationURIs, string bookmarkName);
        IEnumerable<KeyValuePair<string, MapLockDescriptor>> GetLockedMaps(Func<KeyValuePair<string, MapLockDescriptor>, bool> predicate);
        IEnumerable<string> GetMapsLockedByJobIdStepId(string jobId, string stepId);
        bool UnlockAllMaps();
    }

    /// <summary>
    /// A lock whose map asks before it is closed; the answer says whether it may close.
    /// </summary>
    internal interface IMapLockCloseGuard
    {
        bool CloseItem(string mapUri, MapLockDescriptor mapLock);
    }
}
