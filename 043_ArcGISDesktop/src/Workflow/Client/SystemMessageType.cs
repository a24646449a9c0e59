namespace ArcGIS.Desktop.Workflow.Client
{
    /// <summary>
    /// The message kinds that the map helpers give the client's logger; each stands for a log level
    /// (lower numbers are more important), so Debug is written only at a level above Info's 5.
    /// </summary>
    internal enum SystemMessageType { Debug = 6 }
}
