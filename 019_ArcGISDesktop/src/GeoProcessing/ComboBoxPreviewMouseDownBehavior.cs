/*
 * Clears a combo box's selection whenever the left mouse button goes down on it, and on Down or
 * Enter also opens its drop-down before clearing. It attaches to any FrameworkElement but acts
 * only when that element is a ComboBox. Preview events tunnel, so these handlers run before the
 * control's own handling.
 */
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.GeoProcessing
{
    internal class ComboBoxPreviewMouseDownBehavior : Behavior<FrameworkElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.PreviewMouseLeftButtonDown += AssociatedObject_PreviewMouseLeftButtonDown;
            this.AssociatedObject.PreviewKeyDown += AssociatedObject_PreviewKeyDown;
        }

        void AssociatedObject_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down || e.Key == Key.Enter)
            {
                if (sender is ComboBox)
                {
                    (sender as ComboBox).IsDropDownOpen = true;
                    (sender as ComboBox).SelectedItem = null;
                }
            }
        }

        void AssociatedObject_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is ComboBox)
            {
                (sender as ComboBox).SelectedItem = null;
            }
        }
    }
}
