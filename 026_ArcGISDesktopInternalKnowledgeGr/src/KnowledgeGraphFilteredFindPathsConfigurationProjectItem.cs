using ArcGIS.Desktop.KnowledgeGraph;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// One saved filtered find paths configuration under the investigation's filtered find paths configurations folder item. Its item info carries the
    /// graph name and the investigation path as properties (its catalog path is a fresh GUID), so
    /// both are read from there.
    /// </summary>
    public sealed class KnowledgeGraphFilteredFindPathsConfigurationProjectItem : KnowledgeGraphBaseProjectItem
    {
        public KnowledgeGraphFilteredFindPathsConfigurationProjectItem(ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoValue) : base(CleanItemInfo(itemInfoValue))
        {
            DisplayType = Properties.Resources.ProjectItem_DisplayType_FilteredFindPathsConfiguration;
            InvestigationCimPath = ArcGIS.Desktop.Internal.Core.ItemInfoHelper.GetPropertyValue(ref itemInfoValue, KnowledgeGraphConstants.IIV_investigationURI);
            KnowledgeGraphName = ArcGIS.Desktop.Internal.Core.ItemInfoHelper.GetPropertyValue(ref itemInfoValue, KnowledgeGraphConstants.IIV_graphName);
        }

        /// <summary>A configuration is a leaf: it never holds children.</summary>
        private static ESRI.ArcGIS.ItemIndex.ItemInfoValue CleanItemInfo(ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv)
        {
            iiv.isContainer = bool.FalseString;
            return iiv;
        }
    }
}
