namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Which side follows a selection made in the data model visualization: the contents tree or the view.
    /// </summary>
    public enum SelectionSynchronizationDirection
    {
        ToToc,
        ToView
    }
}
