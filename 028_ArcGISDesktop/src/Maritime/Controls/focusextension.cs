/*
 * Attached IsFocused property that lets a binding or style move keyboard focus: when the value
 * turns true, the element gets Focus().
 */
using System.Windows;

namespace ArcGIS.Desktop.Maritime.Controls
{
    public static class FocusExtension
    {
        public static bool GetIsFocused(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsFocusedProperty);
        }

        public static void SetIsFocused(DependencyObject obj, bool value)
        {
            obj.SetValue(IsFocusedProperty, value);
        }

        public static readonly DependencyProperty IsFocusedProperty =
             DependencyProperty.RegisterAttached("IsFocused", typeof(bool), typeof(FocusExtension), new UIPropertyMetadata(false, OnIsFocusedPropertyChanged));

        /// <summary>
        /// Runs only when the value actually changes, so setting true again while it is already
        /// true does not refocus. A false value is ignored, and a target that is not a UIElement
        /// makes the cast throw.
        /// </summary>
        private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var uie = (UIElement)d;
            if ((bool)e.NewValue)
            {
                uie.Focus();
            }
        }
    }
}
