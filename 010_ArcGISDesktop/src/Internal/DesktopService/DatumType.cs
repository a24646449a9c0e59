namespace ArcGIS.Desktop.Internal.DesktopService
{
    /// <summary>
    /// Values are implicit, GeoidBased 0 and SpheroidEllipsoidBased 1.
    /// </summary>
    public enum DatumType
    {
        GeoidBased,
        SpheroidEllipsoidBased
    }
}
