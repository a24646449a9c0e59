/*
 * Code-behind for the mobile map package view; besides loading the XAML, it only moves keyboard
 * focus after the remove-locator button is clicked.
 */
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Sharing;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Sharing.Views
{
    /// <summary>
    /// Interaction logic for MobileMapPackageView.xaml
    /// </summary>
    internal partial class MobileMapPackageView : System.Windows.Controls.UserControl
    {
        public MobileMapPackageView()
        {
            InitializeComponent();
        }

        private void removeLocatorButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The button is focused first so that MoveFocus starts from it and sends focus to the
            // next element in tab order; a sender that is not a UIElement is ignored.
            System.Windows.Input.TraversalRequest traversalRequest = new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next);
            System.Windows.UIElement uIElement = sender as System.Windows.UIElement;
            if (uIElement != null)
            {
                uIElement.Focus();
                uIElement.MoveFocus(traversalRequest);
            }
        }
    }
}
