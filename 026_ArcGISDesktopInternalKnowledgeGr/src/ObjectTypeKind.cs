namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Kind of graph object type a filter or histogram works on.
    /// </summary>
    public enum ObjectTypeKind
    {
        Entity,
        Relationship,
        Provenance
    }
}
