namespace ArcGIS.Desktop.Drone2Map.Processing
{
    /// <summary>
    /// What a processing task reports back when it has run.
    /// </summary>
    internal interface IDrone2MapProcessingTaskResponse
    {
    }
}
