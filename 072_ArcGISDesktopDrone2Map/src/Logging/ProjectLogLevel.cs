namespace ArcGIS.Desktop.Drone2Map.Logging
{
    /// <summary>
    /// How much detail a project log line belongs to: Basic lines are always shown, Detailed
    /// lines only in the detailed log.
    /// </summary>
    public enum ProjectLogLevel
    {
        Basic,
        Detailed
    }
}
