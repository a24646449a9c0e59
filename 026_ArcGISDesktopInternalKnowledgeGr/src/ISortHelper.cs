namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Helper interface for dealing with sort information
    /// </summary>
    interface ISortHelper
    {
        /// <summary>
        /// Defines the sorting information
        /// </summary>
        SortInformation SortInformation { get; set; }
    }
}
