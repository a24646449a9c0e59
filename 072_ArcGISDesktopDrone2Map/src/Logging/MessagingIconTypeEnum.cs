namespace ArcGIS.Desktop.Drone2Map.Logging
{
    /// <summary>
    /// The icon shown beside a processing status message.
    /// </summary>
    public enum MessagingIconTypeEnum
    {
        Info,
        Tool,
        Uploading,
        Publishing,
        Group
    }
}
