namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products.DenseMatching
{
    /// <summary>
    /// How elevation models are made from the dense point cloud: the interpolation of its points and
    /// the smoothing of the result.
    /// </summary>
    internal interface IDenseMatchingProductParameters
    {
        DEMInterpolationMethodEnum InterpolationMethod { get; }

        DEMSmoothingMethodEnum SmoothingMethod { get; }
    }

    /// <summary>
    /// The interpolations of elevation models from points, in the order of their names (no file
    /// gives their numbers).
    /// </summary>
    internal enum DEMInterpolationMethodEnum
    {
        IDW,
        NATURAL_NEIGHBOR,
        TRIANGULATION
    }

    /// <summary>
    /// The smoothing of elevation models, in the order of their names (no file gives their numbers).
    /// </summary>
    internal enum DEMSmoothingMethodEnum
    {
        GAUSS3x3,
        GAUSS5x5,
        NONE
    }
}
