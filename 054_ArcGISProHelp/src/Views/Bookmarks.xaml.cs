/*
 * Shows the bookmark list and opens the bookmark the user picks. Building the view registers it as
 * MainWindow.CurrentView. A mouse-up on a bookmark's border, or Enter while it has keyboard focus,
 * sends that element to Navigate. Navigate uses the element's DataContext to find the
 * BookmarkViewModel to open.
 */
using System.Runtime.CompilerServices;

using System.Windows.Input;

namespace ArcGIS.Pro.Help.Views
{
    /// <summary>
    /// Interaction logic for Bookmarks.xaml
    /// </summary>
    public partial class Bookmarks : System.Windows.Controls.UserControl
    {

        public Bookmarks()
        {
            InitializeComponent();
            MainWindow.CurrentView = this;
        }

        private void Navigate(System.Windows.FrameworkElement element)
        {
            // The sender can be null when it is not a FrameworkElement, so nothing happens in that
            // case.
            if (element == null)
                return;
            object dc = element.DataContext;
            // Only a BookmarkViewModel data context navigates. Any other data context, or none, is
            // ignored without an error.
            if (dc is BookmarkViewModel)
            {
                (dc as BookmarkViewModel).Navigate();
            }
        }

        private void Border_MouseUp(object sender, MouseButtonEventArgs e)
        {
            System.Windows.FrameworkElement element = sender as System.Windows.FrameworkElement;
            Navigate(element);
        }

        private void outerBorder_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter opens the bookmark. Other keys are not marked handled, so they continue
            // to normal processing.
            if (e.Key == Key.Enter)
            {
                System.Windows.FrameworkElement element = sender as System.Windows.FrameworkElement;
                Navigate(element);
            }
        }
    }
}
