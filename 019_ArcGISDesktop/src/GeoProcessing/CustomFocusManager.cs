/*
 * Attached bool property that moves keyboard focus to an element when a binding or setter flips
 * the value from false to true.
 */
using System.Windows;

namespace ArcGIS.Desktop.GeoProcessing
{
    internal static class CustomFocusManager
    {
        public static readonly DependencyProperty IsFocusedProperty =
                     DependencyProperty.RegisterAttached("IsFocused", typeof(bool), typeof(CustomFocusManager),
             new PropertyMetadata
             {
                 PropertyChangedCallback = (obj, e) =>
                 {
                     // Focus is requested only on a false-to-true change, so setting true while it
                     // is already true does nothing; the value must return to false before it can
                     // refocus.
                     if ((bool)e.NewValue == true && (bool)e.OldValue == false && obj is IInputElement)
                     {
                         ((IInputElement)obj).Focus();
                     }
                 }
             });

        public static bool GetIsFocused(UIElement element)
        {
            return (bool)element.GetValue(IsFocusedProperty);
        }

        public static void SetIsFocused(UIElement element, bool value)
        {
            element.SetValue(IsFocusedProperty, value);
        }
    }
}
