namespace ArcGIS.Desktop.Drone2Map.Logging
{
    /// <summary>
    /// The kind of a project log line.
    /// </summary>
    public enum MessageType
    {
        Info,
        Warn,
        Error
    }
}
