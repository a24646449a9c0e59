namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>
  /// Names of the task file: the archive ends with TaskFileExtWithDot and holds its task document
  /// in an entry whose name ends with TaskFileExt + ".xml".
  /// </summary>
  internal static class TaskConstants
  {
    internal const string TaskFileExt = "esriTask";
    internal const string TaskFileExtWithDot = "." + TaskFileExt;
    internal const string TaskFileFilter = "*" + TaskFileExtWithDot;
  }
}
