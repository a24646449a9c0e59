using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>
  /// The current tool's input: while a tool is current it takes the mouse and keys of the active
  /// pane's view, and a change of the active pane is handed to it.
  /// </summary>
  public static partial class FrameworkApplication
  {
    private static UIElement _toolInputElement;

    /// <summary>Hands the current tool the input of the active pane's view (none without a tool), letting go of the one before.</summary>
    internal static void AttachToolInput()
    {
      var element = CurrentTool == null ? null : _panes?.ActivePane?.Content as UIElement;
      if (ReferenceEquals(element, _toolInputElement))
        return;
      if (_toolInputElement != null)
      {
        _toolInputElement.PreviewMouseDown -= ToolInput_MouseDown;
        _toolInputElement.PreviewMouseUp -= ToolInput_MouseUp;
        _toolInputElement.PreviewMouseMove -= ToolInput_MouseMove;
        _toolInputElement.PreviewKeyDown -= ToolInput_KeyDown;
        _toolInputElement.PreviewKeyUp -= ToolInput_KeyUp;
      }
      _toolInputElement = element;
      if (_toolInputElement != null)
      {
        _toolInputElement.PreviewMouseDown += ToolInput_MouseDown;
        _toolInputElement.PreviewMouseUp += ToolInput_MouseUp;
        _toolInputElement.PreviewMouseMove += ToolInput_MouseMove;
        _toolInputElement.PreviewKeyDown += ToolInput_KeyDown;
        _toolInputElement.PreviewKeyUp += ToolInput_KeyUp;
      }
    }

    /// <summary>
    /// Tells the current tool that the pane became active (null: no pane is left). When the tool
    /// leaves it to the framework, the tool moves off the old pane and onto the new one.
    /// </summary>
    internal static async void OnActivePaneChangedForTool(Pane pane)
    {
      Tool tool = CurrentTool;
      if (tool != null && !tool.OnActivePaneChanged(pane).HasValue)
      {
        await tool.OnPaneActivateAsync(false);
        if (CurrentTool == tool)
          await tool.OnPaneActivateAsync(true);
      }
      AttachToolInput();
    }

    private static void ToolInput_MouseDown(object sender, MouseButtonEventArgs e) => CurrentTool?.OnMouseDown(e);

    private static void ToolInput_MouseUp(object sender, MouseButtonEventArgs e) => CurrentTool?.OnMouseUp(e);

    private static void ToolInput_MouseMove(object sender, MouseEventArgs e) => CurrentTool?.OnMouseMove(e);

    private static void ToolInput_KeyDown(object sender, KeyEventArgs e) => CurrentTool?.OnKeyDown(e);

    private static void ToolInput_KeyUp(object sender, KeyEventArgs e) => CurrentTool?.OnKeyUp(e);
  }
}
