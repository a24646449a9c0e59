namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// An item shown as a removable tag in a TagControl.
    /// </summary>
    public interface ITagItem
    {
    }
}
