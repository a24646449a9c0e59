/*
 * Places WPF controls over the active layout view at page coordinates, using a transparent Canvas
 * registered as an overlay on that view. Init must run first: it builds the canvas and attaches
 * it, and AddControl, AddButton and NumControls do nothing useful until it has succeeded.
 * AddControl turns a page point into client pixels through the view, then into device-independent
 * units, and centers the control on that point. Clear detaches the canvas and drops its children,
 * after which Init must be called again before adding controls.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using ArcGIS.Desktop.Internal.Framework.DragDrop;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
  public class LayoutOverlay
  {
    /// <summary>
    /// The overlay canvas; null before Init and after Clear.
    /// </summary>
    Canvas _drawingCanvas;
    /// <summary>
    /// The layout view the canvas was attached to; Clear does not reset it.
    /// </summary>
    LayoutViewInternal _layoutView;

    public bool Init()
    {
      // in case someone called init more than once, remove any existing class_drawingCanvas first
      if (_drawingCanvas != null && _layoutView != null)
      {
        // Detaches any canvas from an earlier Init so repeated calls do not leave stale overlays
        // on the view.
        _drawingCanvas.Children.Clear();
        _layoutView.RemoveOverlayControl(_drawingCanvas);
      }
      _drawingCanvas = new Canvas();
      // With no active view, false is returned and the new canvas is never attached.
      if (LayoutsModule.ActiveLayoutView == null)
        return false;

      _layoutView = LayoutsModule.ActiveLayoutView;

      _drawingCanvas.HorizontalAlignment = HorizontalAlignment.Stretch;
      _drawingCanvas.VerticalAlignment = VerticalAlignment.Stretch;
      _drawingCanvas.FlowDirection = FlowDirection.LeftToRight;

      LayoutsModule.ActiveLayoutView.AddOverlayControl(_drawingCanvas, false);
      return true;
    }

    public void Clear()
    {
      if (_layoutView != null)
        _layoutView.RemoveOverlayControl(_drawingCanvas);
      if (_drawingCanvas != null)
      {
        _drawingCanvas.Children.Clear();
        _drawingCanvas = null;
      }
    }

    public int NumControls()
    {
      // Returns 0 before Init or after Clear, since the canvas is null then.
      if ((_layoutView == null) || (_drawingCanvas == null))
        return 0;
      return _drawingCanvas.Children.Count;
    }

    public int AddControl(double xPage, double yPage, System.Windows.Controls.Control overlayControl)
    {
      // Returns -1 when there is no attached canvas; otherwise the index from Children.Add.
      if ((_layoutView == null) || (_drawingCanvas == null))
        return -1;

      var width = overlayControl.Width;
      // A Width that is unset (NaN) or not positive falls back to ActualWidth, which is 0 until
      // the control has been laid out.
      if (Double.IsNaN(width) || (width <= 0.0))
        width = overlayControl.ActualWidth;
      var height = overlayControl.Height;
      if (Double.IsNaN(height) || (height <= 0.0))
        height = overlayControl.ActualHeight;

      double xClient = 0.0, yClient = 0.0;
      // Converts the page point to client pixels of the view before scaling to device-independent
      // units.
      _layoutView.WorldToClient(xPage, yPage, ref xClient, ref yClient);
      var pt = TransformFromPixels(_drawingCanvas, xClient, yClient);

      // HACK - for dialogs that have been dragged and zoomed, need take into account the offset
      var visual = _drawingCanvas.GetVisualAncestor<Grid>();
      if (visual != null)
      {
        var scaleFactor = (visual as UIElement).RenderTransform as ScaleTransform;
        if (scaleFactor != null)
        {
          // Undoes a ScaleTransform on the nearest ancestor Grid; for example, with ScaleX 2 a
          // point at X 100 becomes 50.
          pt.X = pt.X / scaleFactor.ScaleX;
          pt.Y = pt.Y / scaleFactor.ScaleY;
        }
      }

      // Centers the control on the point: a 40-wide control at X 100 gets a left edge of 80.
      Canvas.SetLeft(overlayControl, pt.X - (width / 2.0));
      Canvas.SetTop(overlayControl, pt.Y - (height / 2.0));
      return _drawingCanvas.Children.Add(overlayControl);
    }

    public int AddButton(double xPage, double yPage, int buttonWidth, int buttonHeight, string label, string tooltip, object dataContext, bool? isChecked,
                       Action commandAction, object commandParam = null)
    {
      // A null isChecked makes a plain Button; any true or false value makes a ToggleButton
      // starting in that state.
      if (isChecked == null)
      {
        var button = new Button()
        {
          Content = label,
          FontWeight = System.Windows.FontWeights.Bold,
          DataContext = dataContext,
          ToolTip = tooltip,
          Height = buttonHeight,
          Width = buttonWidth,
          HorizontalAlignment = HorizontalAlignment.Left,
          VerticalAlignment = VerticalAlignment.Top,
          CommandParameter = commandParam,
          Command = new ArcGIS.Desktop.Framework.RelayCommand(commandAction, true)
        };
        return this.AddControl(xPage, yPage, button);
      }

      var toggleButton = new ToggleButton()
      {
        Content = label,
        FontWeight = System.Windows.FontWeights.Bold,
        DataContext = dataContext,
        ToolTip = tooltip,
        Height = buttonHeight,
        Width = buttonWidth,
        IsChecked = isChecked,
        HorizontalAlignment = HorizontalAlignment.Left,
        VerticalAlignment = VerticalAlignment.Top,
        CommandParameter = commandParam,
        Command = new ArcGIS.Desktop.Framework.RelayCommand(commandAction, true)
      };
      return this.AddControl(xPage, yPage, toggleButton);
    }

    /// <summary>
    /// Transform from device independent pixels
    /// </summary>
    /// <param name="visual"></param>
    /// <param name="unitX"></param>
    /// <param name="unitY"></param>
    /// <returns></returns>
    Point TransformFromPixels(Visual visual, double unitX, double unitY)
    {
      Matrix matrix;
      var source = PresentationSource.FromVisual(visual);
      // When the visual is not yet in a presentation source, a temporary HwndSource is created and
      // disposed just to read the device transform.
      if (source != null)
        matrix = source.CompositionTarget.TransformFromDevice;
      else
        using (var src = new System.Windows.Interop.HwndSource(new System.Windows.Interop.HwndSourceParameters()))
          matrix = src.CompositionTarget.TransformFromDevice;

      var pixelsX = matrix.M11 * unitX;
      var pixelsY = matrix.M22 * unitY;

      return new Point(pixelsX, pixelsY);
    }
  }
}
