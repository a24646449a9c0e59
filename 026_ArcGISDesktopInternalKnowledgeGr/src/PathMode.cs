namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Which paths a filtered find paths run keeps between an origin and a destination.
    /// </summary>
    public enum PathMode
    {
        Shortest,
        All,
        LeastCost
    }
}
