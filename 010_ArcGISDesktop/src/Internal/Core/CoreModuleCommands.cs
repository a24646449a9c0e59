namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// The core module's commands, as other parts' command classes name them (019's Commands
  /// takes it under the alias Cmd2); no caller reaches a member of it yet.
  /// </summary>
  internal static class CoreModuleCommands
  {
  }
}
