using System.Windows.Controls;

namespace ArcGIS.Desktop.GeoProcessing
{
    /// <summary>
    /// Interaction logic for ProNotebookPaneView.xaml
    /// </summary>
    internal partial class ProNotebookPaneView : UserControl
    {
        public ProNotebookPaneView() {
            // Loads the markup, which declares no children, so the pane stays empty.
            InitializeComponent();
        }
    }
}
