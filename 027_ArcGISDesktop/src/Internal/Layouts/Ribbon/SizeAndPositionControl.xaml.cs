/*
 * Code-behind for a ribbon control that edits X, Y, width and height. Its key handler moves focus
 * to the next element on Return, and on Escape first resets the four values from the view model's
 * Placement.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
    /// <summary>
    /// Interaction logic for SizeAndPositionControl.xaml
    /// </summary>
    internal partial class SizeAndPositionControl : UserControl
    {
        public SizeAndPositionControl()
        {
            InitializeComponent();
        }

        private void UIElement_OnKeyDown(object sender, KeyEventArgs e)
        {
            // If the DataContext is not this view model, Escape does nothing, while Return still
            // moves focus.
            SizeAndPositionControlViewModel viewModel = DataContext as SizeAndPositionControlViewModel;
            if (e.Key == Key.Return)
            {
                UIElement element = Keyboard.FocusedElement as UIElement;
                element?.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                return;
            }
            if (e.Key == Key.Escape)
            {
                if (viewModel != null)
                {
                    // Escape overwrites all four edited values with the stored placement,
                    // discarding whatever was typed.
                    viewModel.X.Value = viewModel.Placement.x;
                    viewModel.Y.Value = viewModel.Placement.y;
                    viewModel.Width.Value = viewModel.Placement.width;
                    viewModel.Height.Value = viewModel.Placement.height;

                    UIElement element = Keyboard.FocusedElement as UIElement;
                    element?.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
                // Other keys fall through, and e.Handled is never set here.
                return;
            }
        }
    }
}
