/*
 * Code-behind for the monotonicity check view; the constructor only loads the layout defined in
 * XAML.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    /// <summary>
    /// Interaction logic for MonotonicityCheckView.xaml
    /// </summary>
    internal partial class MonotonicityCheckView : UserControl
    {
        public MonotonicityCheckView()
        {
            InitializeComponent();
        }
    }
}
