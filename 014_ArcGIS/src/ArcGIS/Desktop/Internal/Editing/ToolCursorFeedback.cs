using System;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Feedback;

namespace ArcGIS.Desktop.Internal.Editing
{
  /// <summary>The tool's cursor over the view, telling the tool when the view takes the feedback away.</summary>
  internal sealed class ToolCursorFeedback : CursorFeedback, ArcGIS.Desktop.Internal.Mapping.Controls.IViewerFeedback
  {
    private readonly Action _closing;

    internal ToolCursorFeedback(Tool tool, Action closing) : base(tool)
    {
      _closing = closing;
    }

    void ArcGIS.Desktop.Internal.Mapping.Controls.IViewerFeedback.Deactivate()
    {
      Deactivate();
      _closing?.Invoke();
    }
  }
}
