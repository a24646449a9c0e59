using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>
  /// The current tool's input: while a tool is current it takes the mouse and keys of the active
  /// pane's view, and a change of the active pane is handed to it (before the change, so that it
  /// leaves the pane still active).
  /// </summary>
  public static partial class FrameworkApplication
  {
    /// <summary>The element whose input the current tool takes (a UIElement), or null.</summary>
    private static object _toolInputElement;

    /// <summary>Hands the current tool the input of the active pane's view (none without a tool), letting go of the one before.</summary>
    internal static void AttachToolInput()
    {
      try
      {
        AttachToolInputElement();
      }
      catch (System.IO.FileNotFoundException)
      {
        // No WPF runtime here: no view takes input.
      }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void AttachToolInputElement()
    {
      var element = CurrentTool == null ? null : _panes?.ActivePane?.Content as UIElement;
      if (ReferenceEquals(element, _toolInputElement))
        return;
      if (_toolInputElement is UIElement previous)
      {
        previous.PreviewMouseDown -= ToolInput_MouseDown;
        previous.PreviewMouseUp -= ToolInput_MouseUp;
        previous.PreviewMouseMove -= ToolInput_MouseMove;
        previous.PreviewKeyDown -= ToolInput_KeyDown;
        previous.PreviewKeyUp -= ToolInput_KeyUp;
      }
      _toolInputElement = element;
      if (element != null)
      {
        element.PreviewMouseDown += ToolInput_MouseDown;
        element.PreviewMouseUp += ToolInput_MouseUp;
        element.PreviewMouseMove += ToolInput_MouseMove;
        element.PreviewKeyDown += ToolInput_KeyDown;
        element.PreviewKeyUp += ToolInput_KeyUp;
      }
    }

    private static Tool _toolMovingPanes;
    private static Task _toolLeavingPane;

    /// <summary>
    /// Before another pane becomes active (null: no pane is left): the current tool is told of the
    /// incoming pane; when it leaves it to the framework, it moves off the pane still active.
    /// </summary>
    internal static void OnActivePaneChangingForTool(Pane incomingPane)
    {
      Tool tool = CurrentTool;
      if (tool == null || _toolMovingPanes == tool || tool.OnActivePaneChanged(incomingPane).HasValue)
        return;
      _toolMovingPanes = tool;
      _toolLeavingPane = tool.OnPaneActivateAsync(false);
    }

    /// <summary>After the active pane changed: the tool moving panes moves onto the pane now active, and takes its view's input.</summary>
    internal static async void OnActivePaneChangedForTool()
    {
      Tool tool = _toolMovingPanes;
      Task leaving = _toolLeavingPane;
      _toolMovingPanes = null;
      _toolLeavingPane = null;
      if (tool != null)
      {
        await leaving;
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
