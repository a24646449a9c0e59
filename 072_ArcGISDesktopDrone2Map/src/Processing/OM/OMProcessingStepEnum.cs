namespace ArcGIS.Desktop.Drone2Map.Processing.OM
{
    /// <summary>
    /// The steps of a processing run, in the order they run.
    /// </summary>
    public enum OMProcessingStepEnum
    {
        AdjustImages,
        DenseMatching,
        Products2d,
        Products3d
    }
}
