namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
    /// <summary>
    /// The surface reconstruction folder of a project (the dense matching's working folder).
    /// </summary>
    internal class OMSurfaceReconstructionOutput : FolderOutput
    {
        internal OMSurfaceReconstructionOutput()
        {
            Type = ProjectProductTypeEnum.OMSurfaceReconstruction;
            Flags = ProjectOutputFlags.ManagedInternalOutput | ProjectOutputFlags.DoNotAddToMaps | ProjectOutputFlags.AlwaysCreateInPlace;
        }
    }
}
