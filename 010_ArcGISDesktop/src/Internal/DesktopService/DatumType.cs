namespace ArcGIS.Desktop.Internal.DesktopService
{
    /// <summary>
    /// Values are implicit, GeoidBased 0 and SpheroidEllipsoidBased 1.
    /// </summary>
    public enum DatumType
    {
        GeoidBased,
        // The name that the coordinate system editor's datum type row uses (the next member stays 1).
        GeoidModelBased = GeoidBased,
        SpheroidEllipsoidBased
    }
}
