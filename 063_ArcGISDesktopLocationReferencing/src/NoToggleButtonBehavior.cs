/*
 * Keeps a checked ToggleButton from being clicked off. The attached nullable bool NoToggle hooks a
 * PreviewMouseDown handler when it goes from null to a value and unhooks it when it goes back to
 * null. The handler marks the press as handled while NoToggle is true and the button is checked.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ArcGIS.Desktop.LocationReferencing
{
    /// <summary>
    /// Avoid a button to be toggled by setting attached dependency property to true
    /// </summary>
    internal class NoToggleButtonBehavior
    {
        public static readonly DependencyProperty NoToggleProperty =
        DependencyProperty.RegisterAttached("NoToggle", typeof(bool?),
        typeof(NoToggleButtonBehavior), new FrameworkPropertyMetadata(null,
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnNoToggleBindingPropertyChanged));

        public static void SetNoToggle(FrameworkElement element, bool? value)
        {
            element.SetValue(NoToggleProperty, value);
        }

        public static bool? GetNoToggle(UIElement element)
        {
            return ((bool?)element.GetValue(NoToggleProperty));
        }

        private static void OnNoToggleBindingPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is ToggleButton tButton))
                return;

            // Only null to non-null and non-null to null changes alter the subscription, so a
            // change from true to false keeps the handler (it rereads the value) and the handler
            // is never added twice.
            if (e.OldValue == null)
            {
                if (e.NewValue != null)
                {
                    tButton.PreviewMouseDown += toggleButton_PreviewMouseDown;
                }
            }
            else if (e.NewValue == null)
            {
                tButton.PreviewMouseDown -= toggleButton_PreviewMouseDown;
            }
        }

        private static void toggleButton_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is ToggleButton tButton)) return;
            // A null NoToggle or IsChecked counts as false; for example NoToggle true with
            // IsChecked false lets the press through.
            if (ToBool(GetNoToggle(sender as UIElement)) && ToBool(tButton.IsChecked))
                e.Handled = true;
        }

        private static bool ToBool(bool? nullable)
        {
            if (nullable == null)
                return false;
            return nullable.Value;
        }
    }
}
