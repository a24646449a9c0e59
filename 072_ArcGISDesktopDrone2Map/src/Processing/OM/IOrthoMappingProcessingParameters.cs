namespace ArcGIS.Desktop.Drone2Map.Processing.OM
{
    /// <summary>
    /// The parameters a processing task takes from the project's processing options.
    /// </summary>
    internal interface IOrthoMappingProcessingParameters
    {
    }
}
