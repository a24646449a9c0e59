namespace ArcGIS.Desktop.GeoProcessing
{
    /// <summary>
    /// A tool in the data engineering queue, known by its place in the queue.
    /// </summary>
    internal interface IIdToolQueue
    {
        int ToolIndex { get; }
    }
}
