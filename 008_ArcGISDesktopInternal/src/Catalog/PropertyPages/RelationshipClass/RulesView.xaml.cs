using System.Windows.Controls;
using System.Windows.Input;


namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.RelationshipClass {
    /// <summary>
    /// Interaction logic for RulesView.xaml
    /// </summary>
    public partial class RulesView : System.Windows.Controls.UserControl {
      
        /// <summary>
        /// The constructor detailing what is to happen on creation of this view
        /// </summary>
        public RulesView() {

            InitializeComponent();
        }

        /// <summary>
        /// Mouse horizontal scroll handler
        /// </summary>
        /// <param name="wheelDelta"></param>
        public bool OnMouseHWheel(int wheelDelta) {
            // Returns true whenever the pointer is over the grid, even if no ScrollViewer is
            // found, so the wheel event is then consumed without scrolling.
            if (RulesGrid.IsMouseOver) {
                ScrollViewer scrollViewer = Topology.Helper.GetVisualChild<ScrollViewer>(RulesGrid);
                // Subtracting the delta makes a positive wheel delta move the view left.
                scrollViewer?.ScrollToHorizontalOffset(scrollViewer.HorizontalOffset - wheelDelta);

                return true;
            }

            return false;
        }

        private void RulesGrid_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e) {
            // Shift turns the vertical wheel into horizontal scrolling; without Shift, or away
            // from the grid, the event passes on.
            if (Topology.Helper.IsShiftDown()) {
                if (OnMouseHWheel(e.Delta))
                    e.Handled = true;
            }
        }
    }
}
