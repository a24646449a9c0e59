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
