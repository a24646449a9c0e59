namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// An output clipped from another output to the project's clip area; a project adds it whether
    /// or not its type is among the enabled product types.
    /// </summary>
    internal interface IClippedOutput : IProjectOutput
    {
    }

    /// <summary>
    /// A vector output clipped to the clip area.
    /// </summary>
    internal interface IClippedVectorOutput : IClippedOutput
    {
    }

    /// <summary>
    /// A mesh output clipped to the clip area.
    /// </summary>
    internal interface IClippedMeshOutput : IClippedOutput
    {
    }

    /// <summary>
    /// A raster clipped to the clip area; its tile package source is labelled as clipped.
    /// </summary>
    internal interface IClippedRasterOutput : IClippedOutput
    {
    }

    /// <summary>
    /// A virtual raster layer (a spectral index of a raster) clipped to the clip area; its tile
    /// package source is labelled as clipped.
    /// </summary>
    internal interface IClippedVirtualRasterOutput : IClippedOutput
    {
    }
}
