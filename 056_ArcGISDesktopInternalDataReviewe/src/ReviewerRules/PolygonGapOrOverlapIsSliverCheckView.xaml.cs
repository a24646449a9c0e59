/*
 * Code-behind for the polygon gap or overlap sliver check view; the constructor only loads the
 * layout defined in XAML.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    /// <summary>
    /// Interaction logic for PolygonGapOrOverlapIsSliverCheckView.xaml
    /// </summary>
    internal partial class PolygonGapOrOverlapIsSliverCheckView : UserControl
    {
        public PolygonGapOrOverlapIsSliverCheckView()
        {
            InitializeComponent();
        }
    }
}
