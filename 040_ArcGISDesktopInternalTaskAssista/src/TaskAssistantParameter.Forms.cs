namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  internal partial class TaskAssistantParameter
  {
    /// <summary>The symbol table's form: the description and the parent map's key under these names.</summary>
    internal TaskAssistantParameter(string key, string type, string path, string name, object description, bool isInCurrentProject = false, string parent = "")
      : this(key, type, path, name, description?.ToString(), isInCurrentProject, parent)
    {
    }
  }
}
