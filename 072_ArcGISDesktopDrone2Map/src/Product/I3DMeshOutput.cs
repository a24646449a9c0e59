namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// A 3D textured mesh (the mesh of the scene, not the DSM mesh).
    /// </summary>
    internal interface I3DMeshOutput : IProjectOutput
    {
    }
}
