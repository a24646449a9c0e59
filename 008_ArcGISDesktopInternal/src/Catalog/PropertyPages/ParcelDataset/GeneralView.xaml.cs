/*
 * Code-behind for a WPF user control; its constructor loads the XAML layout.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.ParcelDataset
{
    public partial class GeneralView : UserControl
    {
        public GeneralView()
        {
            InitializeComponent();
        }
    }
}
