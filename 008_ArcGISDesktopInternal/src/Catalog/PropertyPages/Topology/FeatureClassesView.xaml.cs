/*
 * Code-behind for the feature classes grid that maps Shift plus the vertical wheel to horizontal
 * scrolling. The preview handler forwards the wheel delta to OnMouseHWheel when Shift is down, and
 * marks the event handled only if the grid was under the pointer and took the scroll.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using ArcGIS.Desktop.Internal.Catalog.Properties;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Topology
{
    /// <summary>
    /// Interaction logic for FeatureClassesView.xaml
    /// </summary>
    public partial class FeatureClassesView : System.Windows.Controls.UserControl
    {
        public FeatureClassesView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A positive delta moves left, for example an offset of 200 with a delta of 120 becomes
        /// 80. The return value is true only when the pointer is over the grid.
        /// </summary>
        public bool OnMouseHWheel(int wheelDelta)
        {
            if (FeatureClassesGrid.IsMouseOver)
            {
                var scrollViewer = Helper.GetVisualChild<ScrollViewer>(FeatureClassesGrid);
                if (scrollViewer != null)
                    scrollViewer.ScrollToHorizontalOffset(scrollViewer.HorizontalOffset - wheelDelta);
            }
            return FeatureClassesGrid.IsMouseOver;
        }

        private void FeatureClassesGrid_OnPreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            if (Helper.IsShiftDown() && OnMouseHWheel(e.Delta))
                e.Handled = true;
        }
    }
}
