/*
 * Layout tool tied to a selected picture element, and enabled only while the active element view's
 * selection is a PictureElement. Activation stores the active view and its selected element, and
 * subscribes to the sketch-complete event when both exist. Deactivation clears both and
 * unsubscribes. Switching panes hands control to the select-by-rectangle tool. CancelAsync sets a
 * flag that the next sketch-complete callback consumes. CanDeleteVertex reports whether the
 * current edit sketch keeps enough points after its selected vertices are removed.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using System;
using System.Windows;
using System.Windows.Input;
using View = ArcGIS.Desktop.Internal.Mapping.View;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  internal class CropPictureTool : ViewerPaneToolBase
  {
    #region overrides
    internal static string ToolID
    {
      get
      {
        return "esri_layouts_cropPictureTool";
      }
    }

    private View _attachedView { get; set; }
    private Element _attachedElement = null;
    private bool _cancelled = false;

    internal static bool IsEnabled
    {
      get
      {
        // A null at any step, or a selection of another type, yields false.
        return LayoutsModule.ActiveElementView?.ElementContainerInternal?.SelectedElement as IElementInternal is PictureElement;
      }
    }
    protected override void OnUpdate()
    {
      Enabled = IsEnabled;
    }

    protected override bool? OnActivePaneChanged(Pane incomingPane)
    {
      // Leaving the pane deactivates this tool by making the select-by-rectangle tool current.
      FrameworkApplication.CurrentTool = "esri_layouts_selectByRectangleTool";
      return false;
    }

    protected async override System.Threading.Tasks.Task OnActivateAsync(bool active)
    {
      await base.OnActivateAsync(active);
      if (active)
      {
        _attachedView = LayoutsModule.ActiveElementView;
        // The element is read through the view, so a non-null element implies a non-null view and
        // a subscription made just below.
        _attachedElement = _attachedView?.ElementContainerInternal?.SelectedElement as Element;
        if (_attachedElement != null && _attachedView != null)
        {
          View.ViewSketchCompleteEvent.Subscribe(OnSketchFinished);
        }
      }
      else
      {
        if (_attachedView != null)
        {
          _attachedView = null;
        }

        // Unsubscribing is keyed on the stored element, which is non-null exactly when activation
        // subscribed.
        if (_attachedElement != null)
        {
          View.ViewSketchCompleteEvent.Unsubscribe(OnSketchFinished);
          _attachedElement = null;
        }
      }
    }

    protected override System.Threading.Tasks.Task OnKeyDownAsync(KeyEventArgs k, Point p)
    {
      return base.OnKeyDownAsync(k, p);
    }
    #endregion

    #region private methods

    /// <summary>
    /// Only consumes a pending cancel: the first completion after CancelAsync returns early and
    /// resets the flag, and other completions do nothing here.
    /// </summary>
    protected void OnSketchFinished(View.ViewSketchCompleteEventArgs e)
    {
      if (_cancelled)
      {
        _cancelled = false;
        return;
      }
    }
    #endregion

    #region static tool methods
    private System.Threading.Tasks.Task CancelAsync()
    {
      // The flag is set before the cancel request, so a completion raised by cancelling is already
      // marked as cancelled.
      _cancelled = true;
      _attachedView?.CancelEditSketch(true);
      return System.Threading.Tasks.Task.FromResult(0);
    }

    /// <summary>
    /// True when removing the selected vertices still leaves enough points for the element's shape.
    /// </summary>
    internal static bool CanDeleteVertex
    {
      get
      {
        Element element = LayoutsModule.ActiveElementView?.ElementContainerInternal?.SelectedElement as Element;
        if (element == null)
          return false;

        int VertexCount = LayoutsModule.ActiveElementView.GetEditSketchVertexSelectionCount();
        // With no vertex selected, the count is taken as one, so one spare point is still
        // required.
        if (VertexCount == 0)
          VertexCount = 1;

        var polygon = LayoutsModule.ActiveElementView.GetEditSketchGeometry<ArcGIS.Core.Geometry.Polygon>();
        if (polygon != null)
        {
          // Line-type elements need more than one point left. Other types need more than three;
          // for example, 5 points with none selected gives 5 - 1 = 4 > 3, so deletion is allowed,
          // while 4 points gives 3, which fails.
          switch (element.ElementType)
          {
            case LayoutElementType.Line:
            case LayoutElementType.Polyline:
            case LayoutElementType.LineGraphic:
            case LayoutElementType.PolylineGraphic:
              return polygon.PointCount - VertexCount > 1;
            default:
              return polygon.PointCount - VertexCount > 3;
          }
        }

        var polyline = LayoutsModule.ActiveElementView.GetEditSketchGeometry<ArcGIS.Core.Geometry.Polyline>();
        // With no sketch geometry the result is true. A polyline needs more than one point left: 3
        // points with 1 selected gives 2 > 1.
        return polyline == null || polyline.PointCount - VertexCount > 1;
      }
    }
    #endregion
  }
}
