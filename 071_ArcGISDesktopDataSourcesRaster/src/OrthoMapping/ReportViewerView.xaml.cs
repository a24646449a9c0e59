/*
 * Code-behind for a WPF user control that only builds its XAML-defined content when constructed.
 */
using ArcGIS.Desktop.Framework.Controls;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    /// <summary>
    /// Interaction logic for ReportViewerView.xaml
    /// </summary>
    internal partial class ReportViewerView : UserControl
    {
        public ReportViewerView()
        {
            // Named elements from the XAML exist only after this call.
            InitializeComponent();
        }
    }
}
