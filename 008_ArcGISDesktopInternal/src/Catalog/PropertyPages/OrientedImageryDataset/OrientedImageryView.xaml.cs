/*
 * Code-behind for a WPF user control; its constructor loads the XAML-defined layout.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.OrientedImageryDataset
{
    public partial class OrientedImageryView : UserControl
    {
        public OrientedImageryView()
        {
            InitializeComponent();
        }
    }
}
