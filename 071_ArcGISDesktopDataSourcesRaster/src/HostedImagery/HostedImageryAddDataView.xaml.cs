/*
 * Code-behind for a WPF user control whose constructor only loads the layout defined in its XAML.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
    /// <summary>
    /// Interaction logic for HostedImageryAddDataView.xaml
    /// </summary>
    internal partial class HostedImageryAddDataView : UserControl
    {
        public HostedImageryAddDataView()
        {
            InitializeComponent();
        }
    }
}
