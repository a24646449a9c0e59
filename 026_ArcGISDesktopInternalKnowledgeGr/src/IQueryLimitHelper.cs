namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Helper interface for dealing with query limits for queries
    /// </summary>
    interface IQueryLimitHelper
    {
        /// <summary>
        /// Defines the query limit for query
        /// </summary>
        int QueryLimit { get; set; }
    }
}
