/*
 * Attaches to a search TextBox. Down moves focus into the first list found in the box's enclosing
 * Grid and selects its first entry, Escape closes the owning window, and focusing the box puts the
 * caret after its text.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows;
using Microsoft.Xaml.Behaviors;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.GeoProcessing
{
    internal class SearchTextBoxKeyDown : Behavior<DependencyObject>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            (AssociatedObject as TextBox).PreviewKeyDown += SearchTextBoxKeyDown_KeyDown;
            (AssociatedObject as TextBox).GotFocus += TextBoxGotFocus;
        }

        /// <summary>
        /// Moves the caret to the end, for example index 5 for five characters of text, so that
        /// typing continues the existing query.
        /// </summary>
        private void TextBoxGotFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            (AssociatedObject as TextBox).CaretIndex = (AssociatedObject as TextBox).Text.Length;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            (AssociatedObject as TextBox).PreviewKeyDown -= SearchTextBoxKeyDown_KeyDown;
            (AssociatedObject as TextBox).GotFocus -= TextBoxGotFocus;
        }
        private void SearchTextBoxKeyDown_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                // Finds the nearest Grid ancestor and then its first Selector descendant, which is
                // used as a ListBox.
                var target = UIHelper.FindVisualChild<Selector>(UIHelper.FindVisualParent<Grid>(sender as TextBox));
                (target as ListBox).Focus();
                (target as ListBox).SelectedIndex = 0;
                return;
            }
            if (e.Key == Key.Escape)
            {
                // Walks up from the box to its window; if none is found, Escape does nothing.
                var wnd = UIHelper.FindVisualParent<Window>(AssociatedObject as TextBox);
                wnd?.Close();
            }
        }
    }
}
