using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    // The catalog's items under a knowledge graph connection, as its context menus hand them to the module: each
    // reaches its connection through its parents. Written from the module's callers (KnowledgeGraphModule.NamedObjectSelection);
    // nothing in this version's catalog makes them yet.

    internal class CatalogCIMKnowledgeGraphDataConnectionItemDataItem
    {
        public CIMKnowledgeGraphDataConnection CIMKnowledgeGraphDataConnection { get; set; }
    }

    internal class CatalogKnowledgeGraphFolderDataItem
    {
        public CatalogCIMKnowledgeGraphDataConnectionItemDataItem ParentConnectionItem { get; set; }
    }

    internal class CatalogKnowledgeGraphItemDataItem
    {
        public CatalogCIMKnowledgeGraphDataConnectionItemDataItem ParentConnectionItem { get; set; }
    }

    internal class CatalogKnowledgeGraphInvestigationDataItem
    {
        public CatalogCIMKnowledgeGraphDataConnectionItemDataItem ParentConnectionItem { get; set; }
    }

    internal class CatalogKnowledgeGraphInvestigationFolderDataItem
    {
        public CatalogKnowledgeGraphInvestigationDataItem ParentInvestigationItem { get; set; }
    }

    internal class CatalogKnowledgeGraphInvestigationItemDataItem
    {
        public CatalogKnowledgeGraphInvestigationFolderDataItem ParentInvestigationFolder { get; set; }
    }
}
