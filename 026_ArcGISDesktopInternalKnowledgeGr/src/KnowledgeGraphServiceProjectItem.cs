/*
 * Represents a knowledge graph service as an online catalog item. Deleting it first removes the
 * item through the base class, then clears the service's workspace cache on the background queue
 * and passes the connection to a data model update.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.KnowledgeGraph;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public sealed class KnowledgeGraphServiceProjectItem : OnlineItemInternal
    {
        internal KnowledgeGraphServiceProjectItem(ItemInfoValue iiv)
          : base(iiv)
        {
            ContextMenuID = KnowledgeGraphConstants.KnowledgeGraphServiceMenuID;
        }

        public override void Delete()
        {
            base.Delete();

            // The queued task is not awaited, so Delete returns before the cleanup runs.
            QueuedTask.Run(() =>
            {
                // Any exception in the cleanup is ignored, so the item stays deleted.
                try
                {                
                    var wc = KnowledgeGraphModule.KnowledgeGraphService.GetWorkspaceConnectionFromURIorPath(this.ItemInfoValue.url);
                    // clear any of the caches that may have built up
                    KnowledgeGraphModule.KnowledgeGraphService.DeleteWorkspaceCache(wc);
                    // The connection is handled as XML text and parsed back into a
                    // CIMWorkspaceConnection.
                    DataModelHelper.DataModelUpdateAsync(XmlUtil.FromXml<CIMWorkspaceConnection>(wc));
                }
                catch { }
            });
        }
    }
}
