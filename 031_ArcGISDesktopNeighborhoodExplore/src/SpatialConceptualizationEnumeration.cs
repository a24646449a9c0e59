namespace ArcGIS.Desktop.NeighborhoodExplorer
{
    /// <summary>
    /// Ways of building a neighborhood, named as the general functions list them; no file gives
    /// their numbers, so they follow that list's order.
    /// </summary>
    internal enum SpatialConceptualizationEnumeration
    {
        fixed_distance,
        inverse_distance,
        knn,
        contiguity_edges_only,
        contiguity_edges_corner,
        delaunay_triangulation,
        swm,
        manual
    }
}
