namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// This interface is for helping allow logic for adding new items while dealing with new instances or existing instances
    /// </summary>
    interface INewItemSelectionHelper
    {
        /// <summary>
        /// Represents the new item is handling
        /// </summary>
        object NewItem { get; set; }
    }
}
