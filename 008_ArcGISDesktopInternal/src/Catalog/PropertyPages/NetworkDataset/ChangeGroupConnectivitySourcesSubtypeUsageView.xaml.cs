/*
 * Code-behind for the subtype usage window; besides loading its XAML, it turns mouse-wheel input
 * into scrolling of the scroll viewer so the grid inside can be scrolled.
 */
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public sealed partial class ChangeGroupConnectivityNetworkSourcesSubtypeUsageView : MetroWindow
    {
        public ChangeGroupConnectivityNetworkSourcesSubtypeUsageView()
            : base()
        {
            InitializeComponent();
        }

        // scroll viewer containing a data grid that does not scroll with mouse wheel by default.
        private void ScrollViewer_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scrollViewer = sender as System.Windows.Controls.ScrollViewer;
            if (scrollViewer == null)
                return;

            if (!scrollViewer.IsVisible)
                return;

            // Scrolling happens only when the vertical bar is Visible or Auto; with Hidden or
            // Disabled the event is left untouched.
            if (scrollViewer.VerticalScrollBarVisibility != System.Windows.Controls.ScrollBarVisibility.Visible
                && scrollViewer.VerticalScrollBarVisibility != System.Windows.Controls.ScrollBarVisibility.Auto)
                return;

            // Delta is positive when the wheel rolls away from the user, so subtracting it moves
            // the content up. Marking the event handled stops the inner grid from consuming it.
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
            e.Handled = true;
        }
    }
}
