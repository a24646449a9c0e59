using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  /// <summary>
  /// Base of the tools that work in a viewer pane (map, scene, layout and timeline views). Over the
  /// framework's tool it keeps where the last click in the view was, makes a left click a click
  /// and a right click the tool's context menu, hands keys on with where the mouse is, and lets the
  /// tool switch itself off.
  /// </summary>
  public abstract class ViewerPaneToolBase : Tool
  {
    /// <summary>The cursor the tool shows over the view.</summary>
    protected Cursor _cursor;

    /// <summary>The pack path of the tool's cursor file.</summary>
    protected string _cursorFile;

    private Func<Point, Task<Tuple<string, string>>> _contextMenuSelector;

    protected ViewerPaneToolBase()
    {
    }

    /// <summary>Where the last mouse button went down, in the active pane's view.</summary>
    protected internal Point ClickLocation { get; protected set; }

    /// <summary>The ID of the tool's context menu.</summary>
    protected string ContextMenu { get; set; }

    /// <summary>Whether a right click opens the tool's context menu (the layout's inline edit tool turns it on).</summary>
    protected bool ContextMenuEnabled { get; set; } = true;

    /// <summary>The ID of the tool's context toolbar.</summary>
    protected string ContextToolbar { get; set; }

    /// <summary>
    /// Sets the tool's context menu and toolbar; the selector, when given, chooses them anew at each
    /// right click from where the click was.
    /// </summary>
    protected void InitContextMenu(string contextMenu, string contextToolbar, Func<Point, Task<Tuple<string, string>>> selector = null)
    {
      ContextMenu = contextMenu;
      ContextToolbar = contextToolbar;
      _contextMenuSelector = selector;
    }

    /// <summary>Called when the tool is deactivated, for the subclass to let go of what it holds.</summary>
    protected virtual Task OnDeactivateImpl()
    {
      return Task.CompletedTask;
    }

    /// <summary>Switches the tool off: the explore tool becomes current in its place.</summary>
    protected Task DeactivateTool()
    {
      if (FrameworkApplication.ActiveTool != this)
        return OnDeactivateImpl();
      return FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploreTool");
    }

    /// <summary>Shows the tool's context menu at the last click; false when the tool has none.</summary>
    protected virtual async Task<bool> ShowContextMenu()
    {
      if (!ContextMenuEnabled)
        return false;
      string menuID = ContextMenu;
      if (_contextMenuSelector != null)
      {
        var ids = await _contextMenuSelector(ClickLocation);
        if (ids != null)
          menuID = ids.Item1;
      }
      if (string.IsNullOrEmpty(menuID))
        return false;
      var element = ViewElement;
      var location = ClickLocation;
      var menu = FrameworkApplication.CreateContextMenu(menuID, () =>
        element != null && PresentationSource.FromVisual(element) != null ? element.PointToScreen(location) : (Point?)null);
      if (menu == null)
        return false;
      menu.IsOpen = true;
      return true;
    }

    /// <summary>A left click in the view.</summary>
    protected virtual void OnClick() { }

    /// <summary>A double click of the left button in the view.</summary>
    protected virtual void OnDoubleClick(MouseButtonEventArgs e) { }

    protected virtual Task OnKeyDownAsync(KeyEventArgs k, Point p)
    {
      return Task.CompletedTask;
    }

    protected virtual Task OnKeyUpAsync(KeyEventArgs k, Point p)
    {
      return Task.CompletedTask;
    }

    /// <summary>Keeps where the button went down; a second left click is a double click.</summary>
    protected override async void OnMouseDown(MouseButtonEventArgs e)
    {
      var element = ViewElement;
      if (element != null)
        ClickLocation = e.GetPosition(element);
      if (e.ChangedButton == MouseButton.Left && e.ClickCount == 2)
      {
        OnDoubleClick(e);
        await OnDoubleClickAsync(e, ClickLocation);
      }
      else
        await OnMouseDownAsync(e, ClickLocation);
    }

    /// <summary>A mouse button pressed in the view, with where (in the view).</summary>
    protected virtual Task OnMouseDownAsync(MouseButtonEventArgs e, Point p) => Task.CompletedTask;

    /// <summary>A mouse button released in the view, with where; the base click follows unless it is handled.</summary>
    protected virtual Task OnMouseUpAsync(MouseButtonEventArgs e, Point p) => Task.CompletedTask;

    /// <summary>The mouse moved in the view, with where.</summary>
    protected virtual void OnMouseMoveAsync(MouseEventArgs e, Point p) { }

    /// <summary>A double click of the left button in the view, with where.</summary>
    protected virtual Task OnDoubleClickAsync(MouseButtonEventArgs e, Point p) => Task.CompletedTask;

    protected override void OnMouseMove(MouseEventArgs e) => OnMouseMoveAsync(e, MousePosition());

    /// <summary>A left button released is a click, a right one opens the context menu.</summary>
    protected override async void OnMouseUp(MouseButtonEventArgs e)
    {
      await OnMouseUpAsync(e, MousePosition());
      if (e.Handled)
        return;
      if (e.ChangedButton == MouseButton.Left)
        OnClick();
      else if (e.ChangedButton == MouseButton.Right)
        await ShowContextMenu();
    }

    protected override async void OnKeyDown(KeyEventArgs k)
    {
      await OnKeyDownAsync(k, MousePosition());
    }

    protected override async void OnKeyUp(KeyEventArgs k)
    {
      await OnKeyUpAsync(k, MousePosition());
    }

    /// <summary>The element the active pane shows its view in.</summary>
    private static UIElement ViewElement => FrameworkApplication.Panes?.ActivePane?.Content as UIElement;

    private static Point MousePosition()
    {
      var element = ViewElement;
      return element == null ? default(Point) : Mouse.GetPosition(element);
    }
  }
}
