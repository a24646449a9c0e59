/*
 * An attached bool property that, once true on a UI element, turns left-button drags on it into a
 * horizontal rubber-band zoom selection. Mouse down adds a bounding-box adorner, records the start
 * point and captures the mouse. Mouse move updates the adorner's highlight rectangle. Mouse up
 * raises a zoom routed event and then clears all drag state. The drag state lives in static
 * members, so every element using the behavior shares one adorner and one start point, and only
 * one drag can be in progress at a time.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.Intelligence.Configuration.Controls;
using ArcGIS.Desktop.Intelligence.Configuration.Controls.TimelinePanel;

namespace ArcGIS.Desktop.Intelligence.Configuration.Behaviors
{
    internal static class TimelineZoomToolBehavior
    {
        /// <summary>
        /// Defaults to false. WPF calls OnIsBoundingBoxZoomEnabled only when the value actually
        /// changes, so setting true twice does not subscribe the handlers twice.
        /// </summary>
        public static readonly DependencyProperty IsBoundingBoxZoomEnabled =
            DependencyProperty.RegisterAttached("IsBoundingBoxZoomEnabled", typeof(bool), typeof(TimelineZoomToolBehavior),
                                                new UIPropertyMetadata(false, OnIsBoundingBoxZoomEnabled));

        /// <summary>
        /// Set on mouse down only when an adorner layer exists, and nulled on mouse up; move and up
        /// check it before use.
        /// </summary>
        private static MyBoundingBoxAdorner myAdorner { get; set; }
        /// <summary>
        /// Null means no drag is in progress; mouse move does nothing until mouse down sets it.
        /// </summary>
        private static Point? myDragStartPoint { get; set; }

        public static bool GetBoundingBoxZoomEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsBoundingBoxZoomEnabled);
        }

        public static void SetBoundingBoxZoomEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsBoundingBoxZoomEnabled, value);
        }

        /// <summary>
        /// True subscribes the three mouse handlers and false unsubscribes them; senders that are
        /// not a UIElement are ignored.
        /// </summary>
        public static void OnIsBoundingBoxZoomEnabled(object sender, DependencyPropertyChangedEventArgs args)
        {
            if (!(sender is UIElement element))
                return;

            if ((bool)args.NewValue)
            {
                element.PreviewMouseLeftButtonDown += Element_PreviewMouseLeftButtonDown;
                element.MouseLeftButtonUp += Element_MouseLeftButtonUp;
                element.MouseMove += Element_MouseMove;
            }
            else
            {
                element.PreviewMouseLeftButtonDown -= Element_PreviewMouseLeftButtonDown;
                element.MouseLeftButtonUp -= Element_MouseLeftButtonUp;
                element.MouseMove -= Element_MouseMove;
            }
        }

        /// <summary>
        /// Walks up the visual tree until it meets a parent whose exact type is T (subclasses do
        /// not match) or a TimelinePanel, or runs out of parents. It returns null when the walk
        /// stops at the root or at a TimelinePanel that is not a T.
        /// </summary>
        private static T FindVisualParent<T>(DependencyObject obj) where T : DependencyObject
        {
            DependencyObject parent = VisualTreeHelper.GetParent(obj);
            while (parent != null && parent.GetType() != typeof(T) && parent.GetType() != typeof(TimelinePanel))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            return parent as T;
        }

        private static void Element_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is UIElement element) || e.ChangedButton != MouseButton.Left)
                return;

            // If we are over a scrollbar, don't bother trying to draw the bounding box
            if (FindVisualParent<ScrollBar>(e.OriginalSource as DependencyObject) != null)
                return;

            // If no adorner layer is found, no box is drawn, but the start point is still
            // recorded, so mouse up still raises the zoom event.
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(element as Visual);
            if (null != layer)
            {
                myAdorner = new MyBoundingBoxAdorner(element);
                layer.Add(myAdorner);
            }

            myDragStartPoint = e.GetPosition(element);
            // Y is forced to 0 so the band always starts at the element's top edge; only the
            // horizontal extent matters for the zoom.
            myDragStartPoint = new Point(myDragStartPoint.Value.X, 0);

            // Capturing keeps move and up events coming to this element even after the pointer
            // leaves it.
            element.CaptureMouse();
        }

        private static void Element_MouseMove(object sender, MouseEventArgs e)
        {
            if (!(sender is UIElement element))
                return;

            if (!myDragStartPoint.HasValue)
                return;

            // Building a Rect from a point and a vector normalizes a leftward drag: a start X of
            // 200 and a current X of 120 give X 120 and width 80.
            Rect highlightArea = new Rect(myDragStartPoint.Value, e.GetPosition(element) - myDragStartPoint.Value);

            if (myAdorner == null)
                return;

            // Makes the box at least as tall as the element. If the pointer is above the element,
            // Y is negative and the height grows: Y -20 on a 100-high element gives 120. Intersect
            // then clips the box to the element's layout slot.
            highlightArea.Height = Math.Max(element.RenderSize.Height, element.RenderSize.Height - highlightArea.Y);
            highlightArea.Intersect(LayoutInformation.GetLayoutSlot(element as FrameworkElement));
            myAdorner.HighlightArea = highlightArea;
        }

        private static void Element_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is UIElement element) || e.ChangedButton != MouseButton.Left)
                return;

            if (myDragStartPoint.HasValue)
            {
                // The band is built the same way as in mouse move, so its X is the left edge
                // whichever way the drag went.
                var rubberBand = new Rect(myDragStartPoint.Value, e.GetPosition(element) - myDragStartPoint.Value);
                // An adorner exists only if mouse down found an adorner layer.
                if (myAdorner != null)
                    myAdorner.HighlightArea = rubberBand;

                // raise event
                (element as TimelineBorder)?.RaiseEvent(new TimelineZoomRoutedEventArgs(TimelineBorder.OnZoomToolEvent,
                                                                                        new Point(rubberBand.X, 0),
                                                                                        rubberBand.Width,
                                                                                        element.RenderSize.Width));
            }
            // Resetting runs even when no drag was started, so a stray button-up leaves the state
            // clean.
            myDragStartPoint = null;
            if (myAdorner != null)
            {
                // The highlight is emptied before the adorner is removed from its layer.
                myAdorner.HighlightArea = new Rect();
                AdornerLayer.GetAdornerLayer(myAdorner.AdornedElement)?.Remove(myAdorner);
            }
            myAdorner = null;
            // Releases the capture taken on mouse down.
            element.ReleaseMouseCapture();
        }
    }
}
