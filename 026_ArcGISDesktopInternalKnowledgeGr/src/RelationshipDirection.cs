namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Direction of the relationships an aggregated result row stands for.
    /// </summary>
    public enum RelationshipDirection
    {
        OriginToDestination,
        DestinationToOrigin,
        Undirected
    }
}
