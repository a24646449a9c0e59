namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Kind of item a knowledge graph tree, project item or selection stands for.
    /// </summary>
    public enum KnowledgeGraphItemType
    {
        None,
        Graph,
        FileKnowledgeGraph,
        Geodatabase,
        Investigation,
        EntityFolder,
        RelationshipFolder,
        MetaFolder,
        CollectionsFolder,
        QueriesFolder,
        Entity,
        Relationship,
        Provenance,
        ProvenanceGroup,
        ProvenanceSource,
        QueryDefinition,
        FilteredFindPathsConfiguration
    }
}
