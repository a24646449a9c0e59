/*
 * An attached property that scrolls a ListView so the item assigned to it is visible. The callback
 * runs only when the value changes, so assigning the same item again does not scroll again.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.TerritoryDesign.Controls
{
    public static class ListViewScrollExtension
    {
        public static readonly DependencyProperty ScrollToSelectedItemProperty =
           DependencyProperty.RegisterAttached("ScrollToSelectedItem", typeof(object), typeof(ListViewScrollExtension),
           new FrameworkPropertyMetadata(null,
           FrameworkPropertyMetadataOptions.AffectsArrange,
           ScrollToSelectedItemPropertyChanged));

        /// <summary>
        /// Get ScrollToSelectedItem
        /// </summary>
        public static object GetScrollToSelectedItem(DependencyObject obj)
        {
            return obj.GetValue(ScrollToSelectedItemProperty);
        }

        /// <summary>
        /// Set ScrollToSelectedItem
        /// </summary>
        public static void SetScrollToSelectedItem(DependencyObject obj, object value)
        {
            obj.SetValue(ScrollToSelectedItemProperty, value);
        }

        private static void ScrollToSelectedItemPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Assigning null clears the value without scrolling.
            if (e.NewValue != null)
            {
                // Targets other than a ListView are ignored.
                if (d as UIElement is ListView _listView)
                {
                    _listView.ScrollIntoView(e.NewValue);
                }
            }
        }
    }
}
