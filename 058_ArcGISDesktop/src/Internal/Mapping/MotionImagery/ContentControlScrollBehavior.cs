/*
 * Lets a ContentControl pass mouse-wheel input to a ScrollViewer above it, switched on through the
 * AllowScroll attached property. Setting the property to true hooks the control's
 * PreviewMouseWheel event and setting it to false unhooks it. The handler looks upward from the
 * element that raised the event, using Utilities.FindVisualParent, and moves that viewer's
 * vertical offset itself.
 */
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

#nullable enable

namespace ArcGIS.Desktop.Internal.Mapping.MotionImagery
{
    public class ContentControlScrollBehavior
    {
        // Using a DependencyProperty as the backing store for AllowScroll. 
        public static readonly DependencyProperty AllowScrollProperty = DependencyProperty.RegisterAttached(
            "AllowScroll", typeof(bool), typeof(ContentControlScrollBehavior),
            new UIPropertyMetadata(false, OnAllowScrollChanged));

        public static bool GetAllowScroll(ContentControl ContentControl)
        {
            return (bool)ContentControl.GetValue(AllowScrollProperty);
        }

        public static void SetAllowScroll(ContentControl ContentControl, bool value)
        {
            ContentControl.SetValue(AllowScrollProperty, value);
        }

        /// <summary>
        /// WPF calls this only when the stored value actually changes, so setting true twice in a
        /// row subscribes the handler just once. Objects that are not ContentControls, and values
        /// that are not bool, are ignored.
        /// </summary>
        private static void OnAllowScrollChanged(DependencyObject? depObj, DependencyPropertyChangedEventArgs e)
        {
            if (depObj is not ContentControl contentControl)
                return;

            if (e.NewValue is not bool)
                return;

            if ((bool)e.NewValue)
                contentControl.PreviewMouseWheel += ContentControl_PreviewMouseWheel;
            else
                contentControl.PreviewMouseWheel -= ContentControl_PreviewMouseWheel;
        }

        private static void ContentControl_PreviewMouseWheel(object? sender, MouseWheelEventArgs e)
        {
            // The search starts at e.Source, the element that raised the wheel event, not at the
            // control that holds the property. If Source is not a UIElement, null is passed on.
            var scrollParent = Utilities.FindVisualParent<ScrollViewer>(e.Source as UIElement);

            if (scrollParent == null)
                return;

            // Delta is positive when the wheel turns away from the user. For example, a Delta of
            // 120 at offset 300 scrolls to 180, which moves the view up.
            scrollParent.ScrollToVerticalOffset(scrollParent.VerticalOffset - e.Delta);
            // Marking the preview event handled also stops the matching bubbling MouseWheel event,
            // so inner controls do not scroll the same input a second time.
            e.Handled = true;
        }
    }
}
