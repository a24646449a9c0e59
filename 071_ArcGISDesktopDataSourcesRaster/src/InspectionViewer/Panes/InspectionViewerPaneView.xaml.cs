/*
 * Code-behind of the inspection viewer pane's view; the constructor only loads its XAML content.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Panes
{
    /// <summary>The inspection viewer pane's view.</summary>
    internal partial class InspectionViewerPaneView : UserControl
    {
        public InspectionViewerPaneView()
        {
            InitializeComponent();
        }
    }
}
