using ArcGIS.Desktop.Internal.TaskAssistant;

namespace ArcGIS.Desktop.TaskAssistant
{
  internal sealed partial class TaskAssistantModule
  {
    private SessionManager _sessionManager;

    /// <summary>
    /// The module's session manager (one for the module): it tracks the task steps run, for undo, on the task
    /// assistant pane's undo stack and on the maps and layouts of the session. Null while the module is not loaded.
    /// </summary>
    internal static SessionManager SessionManager => Current?.Sessions;

    private SessionManager Sessions
    {
      get
      {
        if (_sessionManager == null)
        {
          _sessionManager = new SessionManager();
          _sessionManager.Init(GetTaskAssistantViewModel()?.OperationManager);
        }
        return _sessionManager;
      }
    }
  }
}
