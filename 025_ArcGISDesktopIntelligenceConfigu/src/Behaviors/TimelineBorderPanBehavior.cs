/*
 * Gives a TimelineBorder drag-to-pan and click-to-show-popup behavior once the attached
 * IsPanEnabled property is set to true. Pressing the button records the start and previous points,
 * captures the mouse and switches the view model's cursor to the panning cursor. Each move raises
 * a pan event carrying the offset since the last move and the border's actual size. A release at
 * exactly the press point counts as a click: it hit-tests the unfiltered SelectableBorders at that
 * point, groups their OIDs by layer URI and raises a show-popup event. Every left release then
 * clears the static drag state, releases capture and restores the open-hand cursor.
 */
using ArcGIS.Desktop.Intelligence.Configuration.Controls;
using ArcGIS.Desktop.Intelligence.Configuration.Controls.TimelinePanel;
using ArcGIS.Desktop.Intelligence.Configuration.Models;
using ArcGIS.Desktop.Intelligence.Configuration.ViewModels;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.Configuration.Helpers;
using static ArcGIS.Desktop.Intelligence.Services.CoreService;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.Intelligence.Configuration.Behaviors
{
  internal static class TimelineBorderPanBehavior
  {
    /// <summary>
    /// Defaults to false, and each change of value runs OnIsPanEnabled, which adds or removes the
    /// mouse handlers.
    /// </summary>
    public static readonly DependencyProperty IsPanEnabled =
        DependencyProperty.RegisterAttached(
        "IsPanEnabled",
        typeof(bool),
        typeof(TimelineBorderPanBehavior),
        new UIPropertyMetadata(false, OnIsPanEnabled));

    public static bool GetPanEnabled(DependencyObject obj)
    {
      return (bool)obj.GetValue(IsPanEnabled);
    }

    public static void SetPanEnabled(DependencyObject obj, bool value)
    {
      obj.SetValue(IsPanEnabled, value);
    }

    public static void OnIsPanEnabled(object sender, DependencyPropertyChangedEventArgs args)
    {
      var uiElement = sender as UIElement;
      if (uiElement == null)
        return;

      if ((bool)args.NewValue)
      {
        uiElement.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Element_PreviewMouseLeftButtonDown);
        uiElement.MouseLeftButtonUp += new MouseButtonEventHandler(Element_MouseLeftButtonUp);
        uiElement.MouseMove += new MouseEventHandler(Element_MouseMove);
      }
      else
      {
        uiElement.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(Element_PreviewMouseLeftButtonDown);
        uiElement.MouseLeftButtonUp -= new MouseButtonEventHandler(Element_MouseLeftButtonUp);
        uiElement.MouseMove -= new MouseEventHandler(Element_MouseMove);
      }
    }

    /// <summary>
    /// Returns null when the walk stops at a TimelinePanel first (unless T is TimelinePanel), and
    /// only exact type matches count.
    /// </summary>
    private static T FindVisualParent<T>(DependencyObject obj) where T : DependencyObject
    {
      var parent = VisualTreeHelper.GetParent(obj);

      while (parent != null && parent.GetType() != typeof(T) && parent.GetType() != typeof(TimelinePanel))
      {
        parent = VisualTreeHelper.GetParent(parent);
      }

      return parent as T;
    }

    /// <summary>
    /// Null when no pan is in progress, so moves are ignored until a press sets it.
    /// </summary>
    private static Point? myDragStartPoint { get; set; }

    /// <summary>
    /// Offsets are measured from this point, not from the start, so each pan event carries only the
    /// step since the last move.
    /// </summary>
    private static Point? myPreviousDragPoint { get; set; }

    private static void Element_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      var element = sender as UIElement;
      if (element == null)
        return;

      if (e.ChangedButton != MouseButton.Left)
        return;

      //Make sure that the mouse button wasn't pressed over the thumb of the scroll bar.
      if (null != FindVisualParent<ScrollBar>(e.OriginalSource as DependencyObject))
        return;

      myDragStartPoint = e.GetPosition(element);
      // Starting both points at the press point makes the first move's offset relative to the
      // press.
      myPreviousDragPoint = myDragStartPoint;

      element.CaptureMouse();

      if (element is TimelineBorder timelineBorder)
      {
        // The cursor changes only when the DataContext is a TimelineControlViewModel.
        if (timelineBorder.DataContext is TimelineControlViewModel viewModel)
          viewModel.CurrentCursor = CursorHelper.CachedPanningCursor.Value;
      }
    }

    private static void Element_MouseMove(object sender, MouseEventArgs e)
    {
      var element = sender as UIElement;
      if (element == null)
        return;

      if (myDragStartPoint.HasValue == false)
        return;
      var dragPoint = e.GetPosition(element);

      // For example, a previous point of (200,10) and a current point of (185,12) give an offset
      // of (-15,2).
      var deltaX = dragPoint.X - myPreviousDragPoint.Value.X;
      var deltaY = dragPoint.Y - myPreviousDragPoint.Value.Y;

      // For an element that isn't a TimelineBorder no event is raised, but the previous point
      // still advances.
      var myRect = element as TimelineBorder;
      (myRect)?.RaiseEvent(
        new TimelinePanRoutedEventArgs(
          TimelineBorder.OnPanEvent,
          new Point(deltaX, deltaY),
          myRect.ActualWidth,
          myRect.ActualHeight));

      myPreviousDragPoint = dragPoint;
    }

    private static void Element_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      var element = sender as UIElement;
      if (element == null)
        return;

      if (e.ChangedButton != MouseButton.Left)
        return;

      // Points are compared exactly, so any movement between press and release makes it a pan with
      // no popup.
      if (myDragStartPoint != null && myDragStartPoint.Value.Equals(e.GetPosition(element)))
      {
        var selectedUIElements = element.FindVisualChildren<SelectableBorder>()
          .Where(p => p.DataContext is TemporalItem { IsFilteredBy: TimelineFilteredByEnum.None });

        var listOfSelectedTemporalItems = new Dictionary<string, List<long>>();

        foreach (var selectableBorder in selectedUIElements)
        {
          if (selectableBorder.DataContext is not TemporalItem temporalItem)
            continue;

          var selectableBorderRectTransform = selectableBorder as FrameworkElement;
          var borderRect = selectableBorderRectTransform.TransformToVisual(element).TransformBounds(LayoutInformation.GetLayoutSlot(selectableBorderRectTransform));

          // A 1x1 rectangle at the press point selects the borders that lie under the click.
          var rect = new Rect(myDragStartPoint.Value, new Size(1, 1));

          var temporalItemIsSelected = rect.IntersectsWith(borderRect);

          if (!temporalItemIsSelected)
            continue;

          // Grouped by layer URI; each OID is kept once per layer, even when several borders are
          // bound to it.
          if (listOfSelectedTemporalItems.ContainsKey(temporalItem.LayerInfo.URI))
          {
            if (!listOfSelectedTemporalItems[temporalItem.LayerInfo.URI].Contains(temporalItem.OID))
              listOfSelectedTemporalItems[temporalItem.LayerInfo.URI].Add(temporalItem.OID);
            continue;
          }
          listOfSelectedTemporalItems.Add(temporalItem.LayerInfo.URI, new List<long>() { temporalItem.OID });
        }

        // The popup event is raised only when at least one item was hit and the element is a
        // TimelineBorder.
        if (listOfSelectedTemporalItems.Any())
          (element as TimelineBorder)?.RaiseEvent(new TimelinePopupRoutedEventArgs(
            TimelineBorder.OnShowPopupEvent,
            listOfSelectedTemporalItems));
      }

      // Cleared on every left release, whether or not a popup was raised.
      myDragStartPoint = null;

      element.ReleaseMouseCapture();

      if (element is TimelineBorder timelineBorder)
      {
        if (timelineBorder.DataContext is TimelineControlViewModel viewModel)
          viewModel.CurrentCursor = CursorHelper.CachedOpenHandPanCursor.Value;
      }
    }
  }
}
