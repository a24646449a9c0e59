namespace ArcGIS.Desktop.Internal.DesktopService
{
    /// <summary>
    /// Values are implicit, so UnknownCoordinateSystem stays last at 4, and new categories must not
    /// shift the existing numbers.
    /// </summary>
    public enum CoordinateSystemCategories
    {
        GeographicCoordinateSystem,
        ProjectedCoordinateSystem,
        VerticalCoordinateSystem,
        ImageCoordinateSystem,
        UnknownCoordinateSystem,
        DERIVEDPROJECTED,
        // The short names the catalog and mapping callers use for the same categories.
        PROJECTED = ProjectedCoordinateSystem,
        VERTICAL = VerticalCoordinateSystem,
        IMAGE = ImageCoordinateSystem,
        Geographic = GeographicCoordinateSystem,
        Projected = ProjectedCoordinateSystem,
        Vertical = VerticalCoordinateSystem,
        Image = ImageCoordinateSystem,
        // The name the elevation surface source page reads the vertical category under.
        CoordinateSystemCategoryVertical = VerticalCoordinateSystem
    }
}
