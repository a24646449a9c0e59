/*
 * Runs a replica card's operations (validate schema, refresh, rename, unregister, add datasets to
 * a map) by handing the item's ItemInfoValue and the replica GUID to ItemInfoHelper and awaiting
 * its result. It also switches a framework state on or off by id. Every item method checks the
 * item first, so a null item gives null or false without calling the helper. ReplicaViewModel
 * builds one of these when no other model is passed to it.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas
{
    /// <summary>
    /// The replica card's operations through the item info helper; an item without item info gives null or false.
    /// </summary>
    public class ReplicaExternalDependencyModel : IReplicaDependencyModel
    {
        public async Task<INativePropertySet> ValidateReplicaSchemaFromItemInfoAsync(Item projectItem, string replicaGUID)
        {
            IItemInternal parentItem = projectItem;
            // The null check keeps ItemInfoValue from being read on a null item; otherwise the
            // helper's result is returned unchanged.
            return parentItem == null ? null : await ItemInfoHelper.ValidateReplicaSchemaFromItemInfo(parentItem.ItemInfoValue, replicaGUID);
        }

        public async Task<INativePropertySet> RefreshReplicaFromItemInfoAsync(Item projectItem, string replicaGUID)
        {
            IItemInternal parentItem = projectItem;
            return parentItem == null ? null : await ItemInfoHelper.RefreshReplicaFromItemInfoAsync(parentItem.ItemInfoValue, replicaGUID);
        }

        public async Task<bool> RenameReplicaFromItemInfoAsync(Item projectItem, string ReplicaGUID, string newName)
        {
            IItemInternal parentItem = projectItem;
            // && short-circuits, so a null item never reaches the helper and returns false, and
            // the card then puts back its old name.
            return parentItem != null && await ItemInfoHelper.RenameReplicaFromItemInfoAsync(parentItem.ItemInfoValue, ReplicaGUID, newName);
        }

        public void FrameworkApplicationSet(bool activate, string id)
        {
            // true activates the state id and false deactivates it.
            if (activate)
                FrameworkApplication.State.Activate(id);
            else
                FrameworkApplication.State.Deactivate(id);
        }

        public async Task<bool> UnregisterReplicaFromItemInfoAsync(Item projectItem, string replicaGUID)
        {
            IItemInternal parentItem = projectItem;
            // False means the card raises no ReplicaUnregistered notice, so it stays in the pane.
            return parentItem != null && await ItemInfoHelper.UnregisterReplicaFromItemInfoAsync(parentItem.ItemInfoValue, replicaGUID);
        }

        public async Task<string[]> AddReplicaDatasetsToMapAsync(Item projectItem, string replicaGUID, string mapUri, int projectID)
        {
            IItemInternal parentItem = projectItem;
            // A null item gives a null array, not an empty one; mapUri and projectID pass through
            // unchanged.
            return parentItem == null ? null : await ItemInfoHelper.AddReplicaDatasetsToMapAsync(parentItem.ItemInfoValue, replicaGUID, mapUri, projectID);
        }
    }
}
