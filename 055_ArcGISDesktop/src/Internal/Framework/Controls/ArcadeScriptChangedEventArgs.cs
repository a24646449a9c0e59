/*
 * Two event-argument types each carry one string, the updated script or a diagnostics message, set
 * only at construction and empty when the caller omits it.
 */
using System;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  public class ArcadeEditorScriptChangedEventArgs : EventArgs
  {
    public ArcadeEditorScriptChangedEventArgs(string script = "")
    {
      UpdatedScript = script;
    }
    public string UpdatedScript { get; private set; }
  }
  public class ArcadeEditorDiagnosticsChangedEventArgs : EventArgs
  {
    public ArcadeEditorDiagnosticsChangedEventArgs(string message = "")
    {
      Message = message;
    }
    public string Message { get; private set; }
  }
}
