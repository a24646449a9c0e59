namespace ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses
{
  internal partial class Logger
  {
    /// <summary>The level of the workflow pane's timing messages (its mini-map's loading), written at the debug level.</summary>
    internal enum LogCategory
    {
      Performance = LogMessageType.Debug
    }
  }

  /// <summary>The same levels under the name that the query filter rows use.</summary>
  internal static class Level
  {
    public const int Error = LogMessageType.ERROR;
  }
}
