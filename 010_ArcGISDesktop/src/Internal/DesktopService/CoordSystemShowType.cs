namespace ArcGIS.Desktop.Internal.DesktopService
{
    /// <summary>
    /// The lowercase member names are kept as they are, and the values are implicit,
    /// show_horizontal 0 and show_vertical 1.
    /// </summary>
    public enum CoordSystemShowType
    {
        show_horizontal,
        // The transformation picker's names: the 3D query (a number of this program's own) and the horizontal one.
        CoordsysShow3D = 300,
        CoordsysShowHorizontal = show_horizontal,
        show_vertical
    }
}
