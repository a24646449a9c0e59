/*
 * Panel for opening a project that gives the pinned-projects list focus once loaded and scrolls
 * its outer viewer directly from the mouse wheel. Bring-into-view requests from the
 * recent-projects list are ignored unless a list key press just set a flag, which the request then
 * clears, so arrow keys still scroll but mouse clicks do not move the view.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Core
{
    /// <summary>
    /// Interaction logic for StartPageOpenProjectCotent.xaml
    /// </summary>
    public partial class StartPageOpenProjectCotent : UserControl
    {
        /// <summary>
        /// Set by a list key press and cleared by the next bring-into-view request.
        /// </summary>
        bool _isKeyDown = false;

        public StartPageOpenProjectCotent()
        {
            InitializeComponent();

            // Focus waits for Loaded because the list cannot take focus before it is in the visual
            // tree.
            this.Loaded += StartPageOpenProjectCotent_Loaded;
        }

        private void StartPageOpenProjectCotent_Loaded(object sender, RoutedEventArgs e)
        {
            PinndProjectsListBox.Focus();
        }

        private void OuterScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var SV = sender as ScrollViewer;
            //Set the new scrollviewer position
            SV.ScrollToVerticalOffset(SV.VerticalOffset - e.Delta);
            // Marking the preview event handled stops inner list boxes from also scrolling; a
            // Delta of -120 raises the offset by 120.
            e.Handled = true;
        }

        private void RecentProjectsListBox_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Without a preceding key press the request is swallowed, so the scroll viewer never
            // sees it.
            if (!_isKeyDown)
                e.Handled = true;
            // Cleared every time, so one key press allows only one scroll.
            _isKeyDown = false;
        }

        private void ListBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            _isKeyDown = true;
        }
    }

}
