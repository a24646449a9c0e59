/*
 * Defines an attached bool? property. When it is set to true on an element, the ancestor
 * ItemsControl returned by FindVisualParent scrolls that element's data item into view, and the
 * property then resets itself to false.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Sharing
{
    internal static class ScrollIntoViewBehavior
    {
        public static readonly DependencyProperty ScrollIntoViewProperty =
            DependencyProperty.RegisterAttached("ScrollIntoView", typeof(bool?), typeof(ScrollIntoViewBehavior),
                new FrameworkPropertyMetadata(new PropertyChangedCallback(OnScrollIntoViewBindingPropertyChanged)));

        public static void SetScrollIntoView(DependencyObject d, bool? value)
        {
            d.SetValue(ScrollIntoViewProperty, value);
        }

        public static bool? GetScrollIntoView(DependencyObject d)
        {
            return (bool?)d.GetValue(ScrollIntoViewProperty);
        }

        private static void OnScrollIntoViewBindingPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (FrameworkElement)d;

            // Null and false are ignored, and this includes the reset to false below when it
            // raises this callback again.
            if (e.NewValue != null && (bool)e.NewValue == true)
            {
                var parent = element.FindVisualParent<ItemsControl>();
                if (parent != null)
                    parent.ScrollIntoView(element.DataContext);

                // Resetting to false lets a later true trigger another scroll, because setting
                // true while the value is already true raises no change.
                SetScrollIntoView(d, false);
            }
        }
    }
}
