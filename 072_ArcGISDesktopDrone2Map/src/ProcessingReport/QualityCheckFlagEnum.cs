namespace ArcGIS.Desktop.Drone2Map.ProcessingReport
{
    /// <summary>
    /// None = -1 keeps Pass, Warning and Error at 0, 1 and 2.
    /// </summary>
    public enum QualityCheckFlagEnum
    {
        // This does not exist in the .de.html
        None = -1,
        Pass,
        Warning,
        Error
    }
}
