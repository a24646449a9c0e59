/*
 * Code-behind for the topology errors grid that turns Shift plus the vertical wheel into
 * horizontal scrolling. The preview wheel handler checks Shift and passes the delta to
 * OnMouseHWheel, which moves the grid's inner ScrollViewer and reports whether the grid was under
 * the pointer.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using ArcGIS.Desktop.Internal.Catalog.Properties;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Topology
{
    /// <summary>
    /// Interaction logic for ErrorsView.xaml
    /// </summary>
    public partial class ErrorsView : System.Windows.Controls.UserControl
    {
        public ErrorsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The delta is subtracted from the offset, so an offset of 300 with a delta of 120 becomes
        /// 180. It returns true only while the pointer is over the grid, which is what lets the
        /// handler mark the event handled.
        /// </summary>
        public bool OnMouseHWheel(int wheelDelta)
        {
            if (ErrorsGrid.IsMouseOver)
            {
                var scrollViewer = Helper.GetVisualChild<ScrollViewer>(ErrorsGrid);
                if (scrollViewer != null)
                    scrollViewer.ScrollToHorizontalOffset(scrollViewer.HorizontalOffset - wheelDelta);
            }
            return ErrorsGrid.IsMouseOver;
        }

        private void ErrorsGrid_OnPreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            if (Helper.IsShiftDown() && OnMouseHWheel(e.Delta))
                e.Handled = true;
        }
    }
}
