using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Represents the KnowledgeGraphLayerProjectItem.
    /// </summary>
    public sealed class KnowledgeGraphLayerProjectItem : ArcGIS.Desktop.Internal.Catalog.OnlineItemInternal
    {
        /// <summary>
        /// Only the catalog layer can build these items from index info.
        /// </summary>
        internal KnowledgeGraphLayerProjectItem(ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv) : base(iiv)
        {
            //This is set as default to enable the Edit menu
            ContextMenuID = KnowledgeGraphConstants.KnowledgeGraphLayerMenuID;

        }
    }
}
