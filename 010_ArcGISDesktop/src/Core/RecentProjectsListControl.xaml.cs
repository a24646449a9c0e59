using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Core
{
    /// <summary>
    /// Interaction logic for RecentProjectsListControl.xaml
    /// </summary>
    internal partial class RecentProjectsListControl : UserControl
    {
        public RecentProjectsListControl()
        {
            // Must run before named elements are used. It also attaches both list box handlers,
            // which mark their events handled to block right-click selection and bring-into-view
            // scrolling.
            InitializeComponent();
        }

        /// <summary>
        /// Turn off right click selection behavior.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProjectsListBox_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e) => e.Handled = true;

        /// <summary>
        /// This fix prevents horizontally scrolling the list box when the mouse wheel is used for vertical scrolling.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProjectsListBox_RequestBringIntoView(object sender, System.Windows.RequestBringIntoViewEventArgs e) => e.Handled = true;
    }
}
