namespace ArcGIS.Desktop.Internal.DesktopService
{
    /// <summary>
    /// The lowercase member names are kept as they are, and the values are implicit,
    /// show_horizontal 0 and show_vertical 1.
    /// </summary>
    public enum CoordSystemShowType
    {
        show_horizontal,
        show_vertical
    }
}
