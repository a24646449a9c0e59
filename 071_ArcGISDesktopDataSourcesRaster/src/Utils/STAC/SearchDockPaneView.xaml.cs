/*
 * Code-behind for the search dock pane view; its constructor only loads the XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.STAC
{
    /// <summary>
    /// Interaction logic for SearchDockPaneView.xaml
    /// </summary>
    internal partial class SearchDockPaneView : UserControl
    {
        public SearchDockPaneView()
        {
            InitializeComponent();
        }
    }
}
