namespace ArcGIS.Desktop.Drone2Map
{
    /// <summary>
    /// When the application asks whether running work may stop.
    /// </summary>
    internal enum StopProcessingCheckMode
    {
        Shutdown
    }
}
