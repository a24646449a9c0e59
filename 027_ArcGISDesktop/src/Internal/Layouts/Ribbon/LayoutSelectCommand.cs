/*
 * Provides a ribbon button that activates the rectangle-select tool for reports or layouts, plus a
 * family of element-selection tools. The button picks a tool ID from the active view on each
 * update and mirrors that tool's enabled and checked state. LayoutSelectTool sets up element
 * selection with a rectangle sketch, a context menu and a cursor. Its enablement comes from
 * GetIsEnabled, which both OnUpdate and OnActivePaneChanged use. The sealed subclasses only swap
 * the sketch type and cursor after the base constructor runs. Activation records IsActive and,
 * when it becomes true, initialises snapping on the active layout view.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Internal.Reports;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;


namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  internal class LayoutSelectCommand : Button
  {
    /// <summary>
    /// Default used until the first OnUpdate chooses an ID.
    /// </summary>
    private string _toolID = "esri_layouts_selectByRectangleTool";
    private IPlugInWrapper _wrapper;

    protected override void OnUpdate()
    {
      // A report view selects the reports tool; any other view, or no pane at all, selects the
      // layouts tool.
      _toolID = (FrameworkApplication.Panes?.ActivePane as ViewerPaneViewModel)?.GetActiveView() is ReportViewInternal ? "esri_reports_selectByRectangleTool" : "esri_layouts_selectByRectangleTool";
      // Looked up on every update so the wrapper that supplies Enabled matches the current tool ID.
      _wrapper = FrameworkApplication.GetPlugInWrapper(_toolID, true);

      // With no wrapper the button is disabled and unchecked.
      if (_wrapper != null)
      {
        Enabled = _wrapper.Enabled;
        IsChecked = (FrameworkApplication.CurrentTool == _toolID);
      }
      else
      {
        Enabled = false;
        IsChecked = false;
      }
    }

    protected override void OnClick()
    {
      // Not awaited; the click returns before the tool switch completes.
      FrameworkApplication.SetCurrentToolAsync(_toolID);
    }
  }

  internal class LayoutSelectTool : SelectTool
  {
    /// <summary>
    /// These defaults apply to every subclass, and each subclass constructor overwrites the sketch
    /// type and cursor after this runs.
    /// </summary>
    public LayoutSelectTool() : base()
    {
      _selectionType = SelectionType.ElementSelection;
      _sketchType = SketchGeometryType.Rectangle;
      base.InitContextMenu("esri_layouts_layoutContextMenu", string.Empty, LayoutsModule.ContextMenuSelector);
      _cursorFile = @"/ArcGIS.Desktop.Resources;component/Cursors/LayoutRectangleSelectTool32.cur";
    }

    /// <summary>
    /// Setting the menu re-initialises it with the current toolbar and a null selector, whereas the
    /// constructor passes LayoutsModule.ContextMenuSelector.
    /// </summary>
    public string ContextMenuID
    {
      get { return this.ContextMenu; }
      set
      {
        this.ContextMenu = value;
        base.InitContextMenu(value, base.ContextToolbar, null);
      }
    }

    /// <summary>
    /// Setting the toolbar re-initialises with the current menu and a null selector, as
    /// ContextMenuID does.
    /// </summary>
    public string ContextToolbarID
    {
      get { return base.ContextToolbar; }
      set
      {
        base.ContextToolbar = value;
        base.InitContextMenu(this.ContextMenu, value, null);
      }
    }

    bool _isActive = false;

    public bool IsActive
    {
      get { return _isActive; }
      // SetProperty raises the change notification for IsActive only when the value actually
      // changes.
      private set { SetProperty(ref _isActive, value, () => IsActive); }
    }

    /// <summary>
    /// Snapping is initialised only on activation; deactivation only clears the flag.
    /// </summary>
    protected void SetIsActive(bool active)
    {
      IsActive = active;
      if (IsActive)
      {
        // Reset property as this cannot be set until we get down here, when the MapToolHostControl has been loaded.
        LayoutsModule.ActiveLayoutView?.InitSnapping();
      }
    }

    public SketchGeometryType SketchType
    {
      get { return _sketchType; }
      set
      {
        // SetProperty returns false when the value is unchanged, so assigning the same sketch type
        // neither clears the sketch nor calls the hook.
        if (SetProperty(ref _sketchType, value, () => SketchType))
        {
          ClearSketch();
          SketchTypeChanged();
        }
      }
    }
    /// <summary>
    /// Empty hook that subclasses may override to react after the sketch has been cleared.
    /// </summary>
    public virtual void SketchTypeChanged()
    {
    }

    /// <summary>
    /// Runs synchronously and returns a completed task.
    /// </summary>
    protected Task StartSketch()
    {
      // Lets make sure the cursor is the correct one now the sketch type may have changed.
      LayoutsModule.ActiveElementView?.Feedback?.Activate();
      return Task.CompletedTask;
    }

    protected virtual void ClearSketch()
    {
      LayoutsModule.ActiveElementView?.ClearEditSketch();
    }

    protected override Task OnActivateAsync(bool active)
    {
      // IsActive and snapping are set before the base activation runs.
      SetIsActive(active);
      return base.OnActivateAsync(active);
    }

    protected override void OnDoubleClick(MouseButtonEventArgs e)
    {
      LayoutsModule.DoubleClickElement();
    }
    protected override Task OnKeyDownAsync(System.Windows.Input.KeyEventArgs k, System.Windows.Point p)
    {
      k.Handled = LayoutsModule.OnKeyDown(k.Key, k.KeyboardDevice.Modifiers);
      return Task.FromResult(0);
    }

    /// <summary>
    /// A Layout container always enables the tool; a Map enables it only when the pane's state
    /// contains the graphics-layers state; anything else, including a null pane or view, disables
    /// it.
    /// </summary>
    internal static bool GetIsEnabled(Pane activePane)
    {
      IElementContainer container = (activePane as ViewerPaneViewModel)?.View?.ElementContainer;
      switch (container)
      {
        case Layout _:
          return true;
        case Map _:
          return activePane?.State.Contains("esri_mapping_graphicsLayersExistState") ?? false;
        default:
           return false;
      }
    }

    protected override void OnUpdate()
    {
      // Enabled is set first so that the base update runs after it.
      Enabled = GetIsEnabled(FrameworkApplication.Panes.ActivePane);
      base.OnUpdate();
    }

    protected override bool? OnActivePaneChanged(Pane pane)
    {
      // Reports the same enablement rule for the newly active pane.
      return GetIsEnabled(pane);
    }
  }

  internal sealed class LayoutSelectByPolygonTool : LayoutSelectTool
  {
    /// <summary>
    /// Keeps element selection but switches the inherited rectangle sketch and cursor to the
    /// polygon ones.
    /// </summary>
    private LayoutSelectByPolygonTool() : base()
    {
      _selectionType = SelectionType.ElementSelection;
      _sketchType = SketchGeometryType.Polygon;
      _cursorFile = @"/ArcGIS.Desktop.Resources;component/Cursors/LayoutPolygonSelectTool32.cur";
    }
  }

  internal sealed class LayoutSelectByCircleTool : LayoutSelectTool
  {
    private LayoutSelectByCircleTool() : base()
    {
      _selectionType = SelectionType.ElementSelection;
      _sketchType = SketchGeometryType.Circle;
      _cursorFile = @"/ArcGIS.Desktop.Resources;component/Cursors/LayoutCircleSelectTool32.cur";
    }
  }

  internal sealed class LayoutSelectByLassoTool : LayoutSelectTool
  {
    private LayoutSelectByLassoTool() : base()
    {
      _selectionType = SelectionType.ElementSelection;
      _sketchType = SketchGeometryType.Lasso;
      _cursorFile = @"/ArcGIS.Desktop.Resources;component/Cursors/LayoutLassoSelectTool32.cur";
    }
  }

  internal sealed class LayoutSelectByLineTool : LayoutSelectTool
  {
    private LayoutSelectByLineTool() : base()
    {
      _selectionType = SelectionType.ElementSelection;
      _sketchType = SketchGeometryType.Line;
      _cursorFile = @"/ArcGIS.Desktop.Resources;component/Cursors/LayoutLineSelectTool32.cur";
    }
  }
}
