namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// What an aggregation banner counts.
    /// </summary>
    public enum ShowAggregationBannerType
    {
        Relationship,
        Provenance,
        Document
    }
}
