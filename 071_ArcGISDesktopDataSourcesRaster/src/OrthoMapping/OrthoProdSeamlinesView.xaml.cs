/*
 * Code-behind for a WPF user control whose constructor only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    /// <summary>
    /// Interaction logic for OrthoProdSeamlinesView.xaml
    /// </summary>
    internal partial class OrthoProdSeamlinesView : UserControl
    {
        public OrthoProdSeamlinesView()
        {
            // Elements named in the XAML stay null until this call completes.
            InitializeComponent();
        }
    }
}
