/*
 * Attached property that turns an element into a drag surface. A left-button drag draws a
 * rubber-band rectangle in an adorner and, on release, selects the timeline items it covers, while
 * a middle-button drag pans the timeline. Setting the property to true subscribes three mouse
 * handlers, and setting it to false removes them. Mouse down records the start point and captures
 * the mouse, mouse move updates the rectangle or raises pan events, and mouse up applies the
 * selection and resets the state. The drag state lives in static fields, so every element using
 * the behavior shares it and only one drag is tracked at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels;
using static ArcGIS.Desktop.Intelligence.Services.CoreService;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Models;
using ArcGIS.Desktop.Intelligence.Configuration.Controls.TimelinePanel;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Behaviors
{
    internal static class ItemsControlBoundingBoxSelectionBehavior
    {
        public static readonly DependencyProperty IsBoundingBoxSelectionEnabled = DependencyProperty.RegisterAttached("IsBoundingBoxSelectionEnabled", typeof(bool),
          typeof(ItemsControlBoundingBoxSelectionBehavior),  new UIPropertyMetadata(false, OnIsBoundingBoxSelectionEnabled));

        /// <summary>
        /// Adorner for the current left-button drag; it is null when no rectangle is being drawn.
        /// </summary>
        private static MyBoundingBoxAdorner myAdorner { get; set; } = null;
        /// <summary>
        /// Where the current drag began, in the sender's coordinates; null means no drag, which
        /// MouseMove uses to ignore plain hovering.
        /// </summary>
        private static Point? myDragStartPoint { get; set; } = null;
        /// <summary>
        /// Last point seen during a middle-button drag, so each pan event carries only the movement
        /// since the previous MouseMove.
        /// </summary>
        private static Point? myPreviousDragPoint { get; set; } = null;

        public static bool GetBoundingBoxSelectionEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsBoundingBoxSelectionEnabled);
        }

        public static void SetBoundingBoxSelectionEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsBoundingBoxSelectionEnabled, value);
        }

        public static void OnIsBoundingBoxSelectionEnabled(object sender, DependencyPropertyChangedEventArgs args)
        {
            var element = sender as UIElement;
            if (element == null)
                return;

            // The handlers are static methods, so unsubscribing with the same method groups
            // removes exactly what was added.
            if ((bool)args.NewValue)
            {
                element.PreviewMouseDown += Element_PreviewMouseDown;
                element.MouseUp += Element_MouseUp;
                element.MouseMove += Element_MouseMove;
            }
            else
            {
                element.PreviewMouseDown -= Element_PreviewMouseDown;
                element.MouseUp -= Element_MouseUp;
                element.MouseMove -= Element_MouseMove;
            }
        }

        /// <summary>
        /// Walks up from the parent of obj, not obj itself, and returns the first ancestor whose
        /// runtime type is exactly T; subclasses of T do not match. The walk stops at a
        /// TimelinePanel, so anything above it is ignored and null is returned unless the panel is
        /// itself a T.
        /// </summary>
        private static T FindVisualParent<T>(DependencyObject obj) where T : DependencyObject
        {
            var parent = VisualTreeHelper.GetParent(obj);
            while (parent != null && parent.GetType() != typeof(T) && parent.GetType() != typeof(TimelinePanel))
                parent = VisualTreeHelper.GetParent(parent);
            return parent as T;
        }

        private static void Element_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var senderAsUIElement = sender as UIElement;
            if (senderAsUIElement == null)
                return;

            if (e.ChangedButton == MouseButton.Left)
            {
                if (FindVisualParent<ScrollBar>(e.OriginalSource as DependencyObject) != null)
                    return; // prevent hiding timelines while dragging TimelinePanel vertical scroll bar.

                // Without an adorner layer no rectangle can be drawn, so the drag is not started
                // and myDragStartPoint stays null.
                var layer =  AdornerLayer.GetAdornerLayer(senderAsUIElement);
                if (layer == null)
                    return;

                myAdorner = new MyBoundingBoxAdorner(senderAsUIElement);
                layer.Add(myAdorner);

                myDragStartPoint = e.GetPosition(senderAsUIElement);
                // Capture keeps MouseMove and MouseUp arriving here even after the pointer leaves
                // the element during the drag.
                senderAsUIElement.CaptureMouse();
            }
            else if (e.ChangedButton == MouseButton.Middle)
            {
                if (FindVisualParent<ScrollBar>(e.OriginalSource as DependencyObject) != null)
                    return; // prevent hiding timelines while dragging TimelinePanel vertical scroll bar.

                myDragStartPoint = e.GetPosition(senderAsUIElement);
                // Seeding the previous point with the start point makes the first pan delta equal
                // to the movement since the button went down.
                myPreviousDragPoint = myDragStartPoint;
                senderAsUIElement.CaptureMouse();

                if (senderAsUIElement is ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls.TimelineBorder timelineBorder && timelineBorder.DataContext is TimelineMapPaneViewModel context)
                    context.CurrentCursor = CursorHelper.CachedPanningCursor.Value;
            }
        }

        private static void Element_MouseMove(object sender, MouseEventArgs e)
        {
            var senderAsUIElement = sender as UIElement;
            if (senderAsUIElement == null)
                return;

            if (!myDragStartPoint.HasValue)
                return; // not dragging the mouse

            // Requiring the other button to be released means that holding both buttons updates
            // neither the rectangle nor the pan.
            if (e.LeftButton == MouseButtonState.Pressed && e.MiddleButton == MouseButtonState.Released)
            {
                // Rect(Point, Vector) accepts a negative vector, so dragging up or left still
                // gives a positive size; for example, start (100,100) to (40,60) gives X 40, Y 60,
                // width 60, height 40.
                var rect = new Rect(myDragStartPoint.Value, e.GetPosition(senderAsUIElement) - myDragStartPoint.Value);

                // constrain the highlighted area to the confines of the ItemsControl that we are currently hovering over
                rect.Intersect(LayoutInformation.GetLayoutSlot((FrameworkElement)senderAsUIElement));

                if (myAdorner != null)
                    myAdorner.HighlightArea = rect;
            }
            else if (e.MiddleButton == MouseButtonState.Pressed && e.LeftButton == MouseButtonState.Released)
            {
                var currentMouseDragPoint = e.GetPosition(senderAsUIElement);

                // For example, previous (10,10) and current (14,7) raise a pan of (4,-3), and
                // (14,7) then becomes the previous point.
                var deltaX = currentMouseDragPoint.X - myPreviousDragPoint.Value.X;
                var deltaY = currentMouseDragPoint.Y - myPreviousDragPoint.Value.Y;

                var timelineBorder = senderAsUIElement as ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls.TimelineBorder;
                timelineBorder?.RaiseEvent(new Controls.TimelinePanRoutedEventArgs(Intelligence.Timelines.Controls.TimelineBorder.OnPanEvent, new Point(deltaX, deltaY), timelineBorder.ActualWidth, timelineBorder.ActualHeight));

                myPreviousDragPoint = currentMouseDragPoint;
            }
        }

        private static void Element_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // The selection step and the reset of the shared drag state below run only for a
            // TimelineBorder sender.
            var senderAsTimelineBorder = sender as ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls.TimelineBorder;
            if (senderAsTimelineBorder == null)
                return;

            if (e.ChangedButton == MouseButton.Left)
            {
                if (myDragStartPoint.HasValue)
                {
                    //
                    // first select all items necessary
                    //

                    var selectedDictionary = new Dictionary<string, List<long>>();

                    // The rectangle is rebuilt from the release point instead of being read from
                    // the adorner, so it is not clipped to the layout slot as it is during
                    // MouseMove.
                    var dragRect = new Rect(myDragStartPoint.Value, e.GetPosition(senderAsTimelineBorder) - myDragStartPoint.Value);
                    myAdorner.HighlightArea = dragRect;

                    // selectedDictionary gathers, per map member key, the object IDs of items
                    // whose selection this drag changed (or, under Ctrl+Shift, kept), and it is
                    // sent with the selection event.
                    foreach (var s in senderAsTimelineBorder.GetVisibleChildSelectableBorders())
                    {
                        if (s.DataContext is TemporalItem temporalItem)
                        {
                            if (s.Visibility == Visibility.Visible && temporalItem.HasSelectableItems)
                            {
                                var selectableBorder = (FrameworkElement)s;
                                // Each border's layout slot is mapped into the TimelineBorder's
                                // coordinates so it can be compared with dragRect, and its height
                                // is then forced to the rendered height.
                                var elementRect = selectableBorder.TransformToVisual(senderAsTimelineBorder).TransformBounds(LayoutInformation.GetLayoutSlot(selectableBorder));
                                if (elementRect.Height != selectableBorder.ActualHeight)
                                    elementRect.Height = selectableBorder.ActualHeight;

                                var doesIntersect = dragRect.IntersectsWith(elementRect);

                                // Any other combination, such as one including Alt, matches no
                                // case and leaves the item unchanged.
                                switch (Keyboard.Modifiers)
                                {
                                    // A plain drag replaces the selection: each visible selectable
                                    // item ends up selected exactly when it intersects.
                                    case ModifierKeys.None:
                                        // deselect everything that we are not interested in
                                        temporalItem.IsSelected = doesIntersect;
                                        if (doesIntersect)
                                            AddTemporalItemToEventArgs(temporalItem, selectedDictionary);

                                        break;

                                    case ModifierKeys.Shift:
                                        // add to currently selected
                                        if (!temporalItem.IsSelected && doesIntersect)
                                        {
                                            temporalItem.IsSelected = true;
                                            AddTemporalItemToEventArgs(temporalItem, selectedDictionary);
                                        }
                                        break;

                                    case ModifierKeys.Control:
                                        // subtract from current selected
                                        if (temporalItem.IsSelected && doesIntersect)
                                        {
                                            temporalItem.IsSelected = false;
                                            AddTemporalItemToEventArgs(temporalItem, selectedDictionary);
                                        }
                                        break;

                                    case ModifierKeys.Control | ModifierKeys.Shift:
                                        // the equivalent of AND
                                        if (temporalItem.IsSelected && doesIntersect)
                                        {
                                            // Items that are already selected and inside the
                                            // rectangle stay selected and are reported; for
                                            // example, with A and B selected and only B inside,
                                            // just B remains.
                                            temporalItem.IsSelected = true;
                                            AddTemporalItemToEventArgs(temporalItem, selectedDictionary);
                                        }
                                        else
                                            temporalItem.IsSelected = false;

                                        break;
                                }
                            }
                            else
                            {
                                // Hidden items, and items with nothing selectable, are cleared
                                // only under the modes that redefine the whole selection (None and
                                // Ctrl+Shift); Shift alone and Ctrl alone leave them as they are.
                                if (Keyboard.Modifiers == ModifierKeys.None || Keyboard.Modifiers == (ModifierKeys.Control | ModifierKeys.Shift))
                                    temporalItem.IsSelected = false;
                            }
                        }
                    }

                    // fire an event which describes what happened on screen drag-select.
                    // .. but only do this if any of the modifier keys are pressed - i.e. there is meaningful information available
                    if (CanWeFireSelectionChangedEvent(selectedDictionary.Count != 0, Keyboard.Modifiers))
                        senderAsTimelineBorder?.RaiseEvent(new TimelineSelectionChangedRoutedEventArgs(ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls.TimelineBorder.OnSelectionChangedEvent, Keyboard.Modifiers, selectedDictionary));
                }
            }

            // This reset runs for any button release on a TimelineBorder, including the end of a
            // middle-button pan.
            myDragStartPoint = null;
            if (myAdorner != null)
            {
                myAdorner.HighlightArea = default(Rect);
                // The layer is looked up from the element the adorner was created on, because that
                // is where it was added.
                AdornerLayer.GetAdornerLayer(myAdorner.AdornedElement)?.Remove(myAdorner);
            }

            myAdorner = null;
            // Releases the capture taken in PreviewMouseDown.
            senderAsTimelineBorder.ReleaseMouseCapture();

            // The cursor returns to the rectangle-select cursor after both a selection drag and a
            // middle-button pan.
            if (senderAsTimelineBorder.DataContext is TimelineMapPaneViewModel context)
                context.CurrentCursor = CursorHelper.CachedSelectByRectangleCursor.Value;
        }

        /// <summary>
        /// A non-empty change set always fires. An empty one is suppressed only for Shift alone or
        /// Ctrl alone, so no modifier, Ctrl+Shift and other combinations still fire with an empty
        /// dictionary.
        /// </summary>
        private static bool CanWeFireSelectionChangedEvent(bool hasDictionaryItems, ModifierKeys keys)
        {
            // if some timelines were captured, then fine - we can fire the event
            if (hasDictionaryItems)
                return true;

            // if we got empty collection, of selected items, and we had an empty collection pre-execution, then
            // we don't really need to even bother firing the event
            if (keys == ModifierKeys.Control || keys == ModifierKeys.Shift)
                return false;

            // otherwise fire this event
            return true;
        }

        /// <summary>
        /// Merges an item's map-member-to-object-ID lists into the accumulated dictionary. New keys
        /// get a copy of the item's list, and existing keys gain only IDs not yet present; for
        /// example, {A:[1,2]} merged with {A:[2,3], B:[7]} becomes {A:[1,2,3], B:[7]}.
        /// </summary>
        private static void AddTemporalItemToEventArgs(TemporalItem temporalItem, Dictionary<string, List<long>> dictionaryMapMember2OIDList)
        {
            var selectableAsDictionary = temporalItem.GetSelectableAsDictionary();
            foreach (var key in selectableAsDictionary.Keys)
            {
                if (dictionaryMapMember2OIDList.ContainsKey(key))
                {
                    foreach (var value in selectableAsDictionary[key])
                        if (!dictionaryMapMember2OIDList[key].Contains(value))
                            dictionaryMapMember2OIDList[key].Add(value);
                }
                else
                    dictionaryMapMember2OIDList.Add(key, selectableAsDictionary[key].ToList());
            }
        }
    }
}
