/*
 * Intercepts mouse-wheel input on the attached element in the tunneling preview phase. It decides
 * from the modifier keys and the pointer position how the wheel should act on the timeline. Ctrl
 * alone, or a pointer over the tree's label column, leaves the event untouched. Shift alone
 * becomes a horizontal pan raised on the first TimelineBorder below the sender. No modifier marks
 * the event handled and re-raises it as a new bubbling MouseWheel from the attached element, and
 * any other combination is swallowed.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;
using QuaneniaSoftware.Windows.Controls.Grids;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Views;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.Configuration.Helpers;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Behaviors
{
    internal sealed class BubbleScrollEventWithControlKeyModifierEvent : Behavior<UIElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.PreviewMouseWheel += AssociatedObject_PreviewMouseWheel;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.PreviewMouseWheel -= AssociatedObject_PreviewMouseWheel;

            base.OnDetaching();
        }

        private void AssociatedObject_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Returning without setting Handled lets the wheel travel on to inner elements, so
            // Ctrl+wheel and wheel over the label column keep whatever those elements do with
            // them.
            if (Keyboard.Modifiers == (ModifierKeys.Control) || IsMouseOverLabelColumn(e))
                return;

            if (Keyboard.Modifiers == ModifierKeys.Shift)
            {
                // The pan distance is a fixed 40 per wheel event; only the sign of Delta is used,
                // so a Delta of 240 pans no further than 120.
                PerformHorizontalScroll(sender, e, 40d);
                return;
            }

            // Handling the preview also marks the paired bubbling MouseWheel as handled, so only
            // the copy raised from AssociatedObject reaches ancestors, and elements below
            // AssociatedObject do not get it.
            if (Keyboard.Modifiers == ModifierKeys.None)
                ReRaiseMouseWheelEvent(AssociatedObject, e);
            else
                e.Handled = true;
        }

        /// <summary>
        /// Returns true when the pointer is over the first column of the first TreeListView inside
        /// the enclosing default or map-pane-loaded view. It also returns true when no such view or
        /// cursor position can be found. Inside a TimelineSummaryView it returns false.
        /// </summary>
        private bool IsMouseOverLabelColumn(MouseEventArgs e)
        {
            if (e.OriginalSource is TimelineSummaryView)
                return false;

            var source = e.OriginalSource as DependencyObject;

            TreeListView treeListView;
            // An ancestor TimelineSummaryView skips the whole search below and yields false.
            FrameworkElement control = WPFHelper.FindVisualParentOrSelf<TimelineSummaryView>(source);
            if (control == null)
            {
                var view = e.OriginalSource as TimelineDefaultView;
                if (view == null)
                {
                    control = WPFHelper.FindVisualParentOrSelf<TimelineDefaultView>(source);
                    if (control == null)
                    {
                        var view2 = e.OriginalSource as TimelineMapPaneLoadedView;
                        if (view2 == null)
                            control = WPFHelper.FindVisualParentOrSelf<TimelineMapPaneLoadedView>(source);
                        else
                            control = view2;
                    }
                }
                else
                    control = view;

                // With no enclosing view, the pointer is treated as over the label column, so the
                // wheel is not altered.
                if (control == null)
                    return true;

                var position = Services.TimelineService.GetCursorPositionOnMouseWheel((MouseWheelEventArgs)e, control);
                if (position == null)
                    return true;

                treeListView = ExtensionsForDependencyObject.FindVisualChildren<TreeListView>(control).FirstOrDefault();
                if (treeListView != null)
                {
                    var pos = treeListView.PointToScreen(new Point(0, 0));
                    var labelColumnWidthEnds = pos.X + treeListView.Columns[0].ActualWidth;

                    // pos.X appears on both sides, so the test reduces to position.X < column
                    // width; for example, a 200-wide column and a position.X of 150 gives true.
                    if (position.Value.X + pos.X < labelColumnWidthEnds)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// With SHIFT key on mouse wheel event we need to simulate manual panning by dragging the view in a horizontal direction.
        /// .. so we will use the public facades of the classes to perform the work.
        /// </summary>
        private static void PerformHorizontalScroll(object sender, MouseWheelEventArgs e, double scrollMultiplier)
        {
            if (!(sender is UIElement element))
                return;

            // If there is no TimelineBorder, the method returns before setting Handled, so the
            // event keeps routing as normal.
            var timelineBorder = ExtensionsForDependencyObject.FindVisualChildren<TimelineBorder>(element).FirstOrDefault();
            if (timelineBorder == null)
                return;

            e.Handled = true;

            var scrollDeltaX = e.Delta > 0 ? scrollMultiplier : -scrollMultiplier;
            timelineBorder.RaiseEvent(new TimelinePanRoutedEventArgs(TimelineBorder.OnPanEvent, new Point(scrollDeltaX, 0), timelineBorder.ActualWidth, timelineBorder.ActualHeight));
        }

        private static void ReRaiseMouseWheelEvent(UIElement element, MouseWheelEventArgs e)
        {
            e.Handled = true;

            MouseWheelEventArgs e2 = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
            {
                RoutedEvent = UIElement.MouseWheelEvent
            };
            element.RaiseEvent(e2);
        }
    }
}
