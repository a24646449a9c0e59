using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal static partial class Utilities
    {
        /// <summary>
        /// Whether the user is signed in to the portal that the connection's knowledge graph
        /// service belongs to; null where the connection names no portal (not a service, or not
        /// traceable), which the callers take as not connected.
        /// </summary>
        internal static async Task<bool?> IsConnectedToAssociatedPortal(string dataConnectionXML)
        {
            if (string.IsNullOrEmpty(dataConnectionXML))
                return null;
            var portalUrl = await QueuedTask.Run(() =>
            {
                try
                {
                    return KnowledgeGraphModule.KnowledgeGraphService.GetPortalURL(dataConnectionXML);
                }
                catch
                {
                    return null;
                }
            });
            if (string.IsNullOrEmpty(portalUrl))
                return null;
            return KnowledgeGraphModule.InternalCoreModule.GetSignOn().GetIsSignedIn(portalUrl, true);
        }
    }
}
