using System;
using System.Windows.Input;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Feedback
{
  /// <summary>
  /// Viewer feedback that only shows a tool's cursor over the view: the tool takes the mouse and
  /// keys itself. The cursor is the tool's own unless one is set.
  /// </summary>
  public class CursorFeedback : IViewerFeedback
  {
    private readonly Tool _tool;

    public CursorFeedback(Tool tool)
    {
      _tool = tool;
      Cursor = tool?.Cursor as Cursor;
    }

    #region IViewerFeedback members
    public Cursor Cursor { get; set; }

    public void Activate() { }

    public void Deactivate() { }

    public void OnKeyDown(char key, IntPtr lParam) { }

    public void OnMouseDown(ViewerMouseButtonEventArgs e) { }
    #endregion
  }
}
