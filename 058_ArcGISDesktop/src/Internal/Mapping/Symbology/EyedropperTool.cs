/*
 * A map tool that picks a color from the screen. When activated on an initialized viewer pane, it
 * puts the active view into eyedropper state with a cursor feedback and subscribes to window, pane
 * and element-selection events. A left click, without C held, converts the cursor position to the
 * parent view's client coordinates, captures the color there on the queued task, hands the result
 * to the static ToolUpdateColorCallback, and switches back to the tool that was current before.
 * Escape, a window change or an element selection change also switch back. Deactivation undoes the
 * view state and unsubscribes.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Feedback;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Win32;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public class EyedropperTool : Tool
  {
    private static readonly string CursorResource = "/ArcGIS.Desktop.Resources;component/Cursors/EyeDropperCursor.cur";
    private View _activeView;
    private View _parentView;
    private const string EyedropperToolId = @"esri_mapping_eyedropperTool";
    /// <summary>
    /// OnUpdate records this. An empty value or the eyedropper's own id makes
    /// ResetPreviousToolAsync fall back to the explore tool.
    /// </summary>
    private string _previousTool = string.Empty;

    public EyedropperTool()
    {
      Cursor = new System.Windows.Input.Cursor(System.Windows.Application.GetResourceStream(new Uri(EyedropperTool.CursorResource, UriKind.Relative)).Stream);
    }

    /// <summary>
    /// Static, so every instance shares one callback. It is skipped when null.
    /// </summary>
    internal static IToolUpdateColorCallback ToolUpdateColorCallback { get; set; }

    protected override void OnUpdate()
    {
      // The framework updates a tool just before making it current, so the tool current then is
      // the one ResetPreviousToolAsync restores.
      if (FrameworkApplication.CurrentTool != EyedropperToolId)
        _previousTool = FrameworkApplication.CurrentTool;
      base.OnUpdate();
    }

    /// <summary>
    /// Every path returns a completed task without awaiting the base call. Activation stops early,
    /// before subscribing to anything, when there is no viewer pane, the pane is not initialized,
    /// or either view is missing or not yet created.
    /// </summary>
    protected override Task OnActivateAsync(bool active)
    {      
      base.OnActivateAsync(active);
      if (active)
      {
        //get the active map view.
        if (!(FrameworkApplication.Panes.ActivePane is ViewerPaneViewModel viewPane))
          return Task.CompletedTask;

        if (!viewPane.IsViewerPaneInitialized)
          return Task.CompletedTask;

        _activeView = viewPane.GetActiveView();
        _parentView = viewPane.View;
        if (_activeView == null || !_activeView.IsViewerCreated || _parentView == null || !_parentView.IsViewerCreated)
          return Task.CompletedTask;
        _parentView.Focus();  //guarantees we have keyboard events

        _activeView.UserInputMode = UserInputMode.Default;
        _activeView.Feedback = new CursorFeedback(this);
        _parentView.StartEyedropperState();

        ActiveWindowChangedEvent.Subscribe(OnActiveWindowChanged, false);
        ActivePaneChangingEvent.Subscribe(OnActivePaneChanging, false);
        ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged, false);
      }
      else
      {        
        // Deactivation can follow an activation that stopped early, so each view is null-checked.
        // The unsubscribe calls run in every case.
        if (_activeView != null)
        {
          _activeView.ResetUserInputMode();
          _activeView.Feedback = null;
        }
        _parentView?.EndEyedropperState();
        ActiveWindowChangedEvent.Unsubscribe(OnActiveWindowChanged);
        ActivePaneChangingEvent.Unsubscribe(OnActivePaneChanging);
        ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);
      }

      return Task.CompletedTask;
    }

    private void OnActiveWindowChanged(WindowEventArgs obj)
    {
      ArcGIS.Desktop.Internal.Models.Utilities.Util.NonAwaitCall(() => ResetPreviousToolAsync());
    }

    private void OnActivePaneChanging(PaneEventArgs e)
    {
      // Before another pane becomes active, the view is put back into default input mode with the
      // eyedropper cursor, and focus returns to the parent view.
      if (_activeView != null)
      {
        _activeView.UserInputMode = UserInputMode.Default;
        _activeView.Feedback = new CursorFeedback(this);
      }
      _parentView?.Focus();
    }

    private void OnElementSelectionChanged(ElementSelectionChangedEventArgs obj)
    {
      ArcGIS.Desktop.Internal.Models.Utilities.Util.NonAwaitCall(() => ResetPreviousToolAsync());
    }

    protected override bool? OnActivePaneChanged(Pane pane)
    {
      return false;
    }

    protected override async void OnMouseDown(MouseButtonEventArgs e)
    {
      if (e == null)
        return;
      // Only left clicks pick a color. Holding C returns before the event is marked handled, so
      // the click goes on to other handlers.
      if ((e.ChangedButton != MouseButton.Left) || (Keyboard.IsKeyDown(Key.C)))
        return;
      e.Handled = true;

      if (_parentView == null)
        return;

      // GetCursorPos gives screen coordinates, and ScreenToClient converts them against the parent
      // view's window handle to get the point the capture uses.
      nint hwnd = _parentView.GetWindowHandle(IntPtr.Zero);

      POINT outPoint;
      Win32Helper.GetCursorPos(out outPoint);
      Win32Helper.ScreenToClient(hwnd, out outPoint);
      WKSPoint clientPoint = new WKSPoint{X = outPoint.X, Y = outPoint.Y};
      string colorXML = string.Empty;

      // The capture runs on the queued task. A COMException is swallowed, leaving colorXML at its
      // initial value, and the callback and tool reset still run.
      await QueuedTask.Run(async () =>
      {
        try
        {       
          colorXML = await MappingModule.Current.CaptureColorAtPosition(_parentView.ViewerID, clientPoint, Progressor.None);          
        }
        catch (System.Runtime.InteropServices.COMException)
        {
        }  
      });

      // send selected color back to color ui
      ToolUpdateColorCallback?.SetSelectedColor(CIMColor.GetColorObject(colorXML));

      await ResetPreviousToolAsync(); // because the tool ran once - activate the explore tool

    }

    protected override async void OnKeyDown(KeyEventArgs k)
    {
      // Keys other than Escape go to the base handler unchanged. Escape is marked handled, and the
      // previous tool is restored before the base call.
      if (k.Key != Key.Escape)
      {
        base.OnKeyDown(k);
        return;
      }
      k.Handled = true;

      await ResetPreviousToolAsync(); // because the tool ran once - activate the explore tool
      base.OnKeyDown(k);
    }

    /// <summary>
    /// Example: if tool A was current when the eyedropper was chosen, A's id is restored. With no
    /// remembered id, the explore tool id is used.
    /// </summary>
    private Task ResetPreviousToolAsync()
    {    
      string resetToolId = "esri_mapping_exploreTool";
      if (!string.IsNullOrEmpty(_previousTool) && (_previousTool != EyedropperToolId))
        resetToolId = _previousTool;

      return ArcGIS.Desktop.Framework.FrameworkApplication.SetCurrentToolAsync(resetToolId);
    }
  }
}
