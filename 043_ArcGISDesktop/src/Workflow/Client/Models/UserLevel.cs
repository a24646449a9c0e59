namespace ArcGIS.Desktop.Workflow.Client.Models
{
    /// <summary>
    /// A portal user's level as the portal gives it (its "level" number); Unknown when it gives none the client knows.
    /// </summary>
    internal enum UserLevel { Unknown = 0, Level1 = 1, Level2 = 2 }
}
