/*
 * Code-behind for a WPF user control; its constructor only loads the layout defined in XAML.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
    /// <summary>
    /// Interaction logic for BinningLayerSummaryStatsView.xaml
    /// </summary>
    internal partial class BinningLayerSummaryStatsView : UserControl
    {
        internal BinningLayerSummaryStatsView()
        {
            InitializeComponent();
        }
    }
}
