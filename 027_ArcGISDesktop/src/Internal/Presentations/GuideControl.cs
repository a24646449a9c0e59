/*
 * Draws a presentation page's guides as WPF lines over its map view, turning each guide's page
 * position into screen pixels. A guide refresh event for the matching presentation stores the drag
 * range, the snap positions and the orientation, and sets visibility. The first refresh that shows
 * guides hooks the view's draw and property events and starts a timer, which redraws on each tick
 * while the view is drawing. OnRender reads the view extent each time and draws the dragged guide
 * first at its new position. It skips guides outside the extent or on a snap line, then draws the
 * snap lines when no drag is in progress.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Presentations;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Threading;
using System.Windows.Threading;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Presentations
{
  internal partial class GuideControl : UserControl
  {
    // In app move
    private double From { get; set; } = double.NaN;
    private double To { get; set; } = double.NaN;
    (double fromPos, double toPos, int guideIndex) MovedGuide = (double.NaN, double.NaN, -1);
    /// <summary>
    /// Snap line offsets from the page center, in the units left after dividing by UnitScaling; NaN
    /// means no snap line on that axis.
    /// </summary>
    private double SnappedX { get; set; } = double.NaN;
    private double SnappedY { get; set; } = double.NaN;

    public GuideControl()
    {
      InitializeComponent();
      InternalPresentationEvent.Subscribe(OnPresentationEventFired);
    }
    private PresentationViewModel VM => DataContext as PresentationViewModel;

    private Timer ViewDrawSyncTimer { get; set; }
    private bool IsViewDrawing { get; set; }
    private bool IsVertical { get; set; }

    /// <summary>
    /// Drawing events may arrive off the UI thread, so the final redraw after drawing ends is
    /// posted to it.
    /// </summary>
    private void ViewDrawingCompleted(object sender, EventArgs e)
    {
      IsViewDrawing = false;
      Utilities.RunOnUIThread(() => InvalidateVisual());
    }

    private void ViewDrawingStarted(object sender, EventArgs e)
    {
      IsViewDrawing = true;
    }


    /// <summary>
    /// Timer callback, fired every 10 ms; it only redraws while the view is drawing. If the view is
    /// gone or closing, the flag is cleared so later ticks do nothing.
    /// </summary>
    private void OnViewDrawSync(object state)
    {
      if (IsViewDrawing)
        Utilities.RunOnUIThread(() =>
        {
          if (VM?.MapView == null || VM.MapView.IsClosing || !VM.MapView.IsInitialized)
          {
            IsViewDrawing = false;
            return;
          }
          try
          {
            InvalidateVisual();
          }
          catch (System.Exception)
          {
            //Swallow exceptions that can occur due to mouse move during additional threads
          }
        });
    }

    private void OnPresentationEventFired(InternalPresentationEventArgs eventArgs)
    {
      var guideArgs = eventArgs as PresentationGuideRefreshEventArgs;
      // Events for other presentations are ignored by comparing URIs.
      if (guideArgs != null && VM?.Presentation != null && guideArgs.URI == VM.Presentation.URI)
      {
        Utilities.RunOnUIThread(() =>
        {
          var vis = this.Visibility;
          // Guides stay collapsed while presenting or when the page settings do not turn
          // ShowGuides on.
          var skipVis = VM.IsPresenting || VM.Presentation.PageSettings?.ShowGuides != true ? Visibility.Collapsed : Visibility.Visible;
          IsVertical = guideArgs.IsVertical;
          From = guideArgs.From;
          To = guideArgs.To;
          SnappedX = guideArgs.SnappedX;
          SnappedY = guideArgs.SnappedY;
          // Drag and snap values are stored before this check, so a hide still records them.
          if (!guideArgs.Show || VM?.MapView == null) //hide guides
          {
            this.Visibility = skipVis;
            return;
          }
          // Hooking and the timer happen only once, on the first refresh that shows guides with a
          // map view; the timer starts at once and repeats every 10 ms.
          if (ViewDrawSyncTimer == null)
          {
            VM.MapView.ViewerDrawingStarted += ViewDrawingStarted;
            VM.MapView.ViewerDrawingCompleted += ViewDrawingCompleted;
            VM.MapView.PropertyChanged += MapView_PropertyChanged;
            ViewDrawSyncTimer = new Timer(OnViewDrawSync, null, 0, 10);
          }
          Visibility = skipVis;
          // When visibility is unchanged, the assignment alone does not request a render, so the
          // new drag and snap values are forced onto the screen here.
          if (vis == skipVis)
            InvalidateVisual();
        });
      }
    }

    private void MapView_PropertyChanged(object sender, PropertyChangedEventArgs e)//zoom or pan or camera changed redraw
    {
      Utilities.StartOnUIThread(() =>
      {
        // Only zoom and camera changes move guides on screen, so other property changes cause no
        // redraw.
        if (VM?.MapView != null && (e.PropertyName == "ZoomScale" || e.PropertyName == "Camera") && !VM.IsPresenting)
        {
          if (VM.Presentation?.PageSettings?.ShowGuides == true)
            InvalidateVisual();
        }
      }, DispatcherPriority.Normal, true);
    }

    /// <summary>
    /// Horizontal positions add to the origin and vertical ones subtract, so a larger page Y lands
    /// higher on screen. For example, origin.Y 10 and pagePos 4 give round(px(10)) minus px(4),
    /// rounded again.
    /// </summary>
    protected double PageToScreen(Point origin, bool isVertical, double pagePos)
    {
      var mapLoc = isVertical ? origin.X : origin.Y;
      var sign = isVertical ? 1 : -1;
      return Math.Round(Math.Round(((ILayoutViewInternal)VM).ToPixels(mapLoc, 109008)) + sign * ((ILayoutViewInternal)VM).ToPixels(pagePos, 109008));
    }

    protected override void OnRender(DrawingContext drawingContext)
    {
      var presentation = VM?.Presentation;
      var viewer = VM?.MapView?.PresentationViewer as IViewer;
      if (presentation == null || viewer == null || VM.IsPresenting || !VM.MapView.IsInitialized || VM.MapView.IsClosing)
        return;

      // Aliased edges keep the one-pixel guide lines sharp.
      RenderOptions.SetEdgeMode(this, EdgeMode.Aliased);
      base.OnRender(drawingContext);
      var guides = presentation.PageSettings?.Guides ?? new CIMGuide[] { };
      var pageW = presentation.CoordinateSystem.PageWidth;
      var pageH = presentation.CoordinateSystem.PageHeight;
      var dpiScale = PresentationUtils.GetDPIScaling();

      var hPageCenter = new Point(pageW * 0.5, pageH * 0.5);
      double mapMinX = 0.0;
      double mapMinY = 0.0;
      double mapMaxX = 0.0;
      double mapMaxY = 0.0;
      viewer.GetExtent(ref mapMinX, ref mapMinY, ref mapMaxX, ref mapMaxY);
      var mapBounds = new Rect(mapMinX, mapMinY, mapMaxX - mapMinX, mapMaxY - mapMinY);
      var mapMid = new Point((mapMaxX + mapMinX) * 0.5, (mapMaxY + mapMinY) * 0.5);
      // With a page 10 wide and an extent minX of -5, X is -(-5 + 5) = 0. A guide at page x 0 then
      // becomes -5 after centering, equal to minX, and PageToScreen draws it at pixel 0, the left
      // edge.
      var screenCoords = new Point(-(mapMinX + hPageCenter.X), (mapMaxY + hPageCenter.Y));

      var from = From;
      var to = To;
      var isMoving = !double.IsNaN(from) && !double.IsNaN(to);
      // Once the drag ends, the tracked guide is forgotten.
      if (!isMoving)//if we were moving and stopped then drop out
        MovedGuide = (double.NaN, double.NaN, -1);

      var selectedAxis = IsVertical;
      var color = VM.GuideColor;
      // Dividing by the DPI scale keeps lines one device pixel wide; at 1.5 scaling the thickness
      // is about 0.67.
      var pen = new Pen(new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)color.R, (byte)color.G, (byte)color.B)), 1 / dpiScale);
      var drawOrder = new System.Collections.Generic.List<(int guideIdx, CIMGuide oGuide)>();
      for (int ii = 0; ii < guides.Length; ii++)//build guide list with index
        drawOrder.Add((ii, guides[ii]));
      // The dragged guide is drawn first, so it is matched before another guide at the same
      // position can be.
      if (MovedGuide.guideIndex >= 0 && MovedGuide.guideIndex < guides.Length)
      {
        drawOrder.RemoveAt(MovedGuide.guideIndex);//put the moving guide first...
        drawOrder.Insert(0, (MovedGuide.guideIndex, guides[MovedGuide.guideIndex]));
      }
      for (int ii = 0; ii < guides.Length; ii++)
      {
        var tuple = drawOrder[ii];
        var oGuide = tuple.oGuide;
        var idx = tuple.guideIdx;
        var pos = oGuide.Position;

        var isVert = oGuide.Orientation == ArcGIS.Core.CIM.Orientation.Vertical;
        // Only guides on the dragged axis can be the one moving.
        if (isMoving && selectedAxis == isVert)
        {
          if (MovedGuide.guideIndex < 0 || MovedGuide.guideIndex == idx)//set the last moved pos
          {
            // A guide already moved earlier in this drag stays at its target; float casts let
            // doubles with tiny differences match.
            if (!double.IsNaN(MovedGuide.fromPos) && (float)pos == (float)MovedGuide.fromPos)
            {
              pos = MovedGuide.toPos;
            }
            // The first guide found at the start position takes the target and becomes the tracked
            // guide.
            if ((float)pos == (float)from)
            {
              pos = to;
              MovedGuide = (oGuide.Position, to, idx);
            }
          }
        }

        // Scaled and centered so the position can be tested against the extent and compared with
        // the snap offsets.
        pos /= presentation.CoordinateSystem.UnitScaling;
        if (isVert)
        {
          pos -= hPageCenter.X;
          // A guide on the snap line is skipped because the dashed snap line is drawn over it
          // below; guides outside the extent are skipped too.
          if ((!isMoving && !double.IsNaN(SnappedX) && (float)pos == (float)SnappedX) || !mapBounds.Contains(new Point(pos, mapMid.Y)))
            continue;
          pos += hPageCenter.X;
          pos = PageToScreen(screenCoords, true, pos);
          drawingContext.DrawLine(pen, new Point(pos, 0), new Point(pos, ActualHeight));
        }
        else
        {
          pos -= hPageCenter.Y;
          if ((!isMoving && !double.IsNaN(SnappedY) && (float)pos == (float)SnappedY) || !mapBounds.Contains(new Point(mapMid.X, pos)))
            continue;
          pos += hPageCenter.Y;
          pos = PageToScreen(screenCoords, false, pos);
          drawingContext.DrawLine(pen, new Point(0, pos), new Point(ActualWidth, pos));
        }
      }
      if (!isMoving)
      {
        // A solid white line under the dashed coloured one keeps the gaps visible on any
        // background.
        var viewPen = new Pen(System.Windows.Media.Brushes.White, pen.Thickness);
        pen = new Pen(pen.Brush, pen.Thickness);
        pen.DashStyle = new DashStyle(new double[] { 5, 5 }, 0);
        //draw snapped lines, if snapping is off this will be NaN
        if (!double.IsNaN(SnappedY))
        {
          var top = PageToScreen(screenCoords, false, SnappedY + hPageCenter.Y);
          var start = new Point(0, top);
          var end = new Point(ActualWidth, top);
          drawingContext.DrawLine(viewPen, start, end);
          drawingContext.DrawLine(pen, start, end);
        }
        if (!double.IsNaN(SnappedX))
        {
          var left = PageToScreen(screenCoords, true, SnappedX + hPageCenter.X);
          var start = new Point(left, 0);
          var end = new Point(left, ActualHeight);
          drawingContext.DrawLine(viewPen, start, end);
          drawingContext.DrawLine(pen, start, end);
        }
      }
    }
  }
}
