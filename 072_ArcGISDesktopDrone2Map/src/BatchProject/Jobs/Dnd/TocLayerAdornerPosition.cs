namespace ArcGIS.Desktop.Drone2Map.BatchProject.Jobs.Dnd
{
    /// <summary>
    /// The edge of an entry where a drop line is drawn.
    /// </summary>
    internal enum TocLayerAdornerPosition
    {
        Top,
        Bottom
    }
}
